/*
 * Fixed lists of work item types, one list for each process template (Scrum, Agile, Basic, CMMI)
 * and bug setting, with name suffixes that follow the three TeamConfigurationBugs values. In each
 * template, the requirements list and the not-managed list both hold Bug and the template's
 * backlog type (ProductBacklogItem, UserStory or Requirement). The tasks list holds only the
 * backlog type. The fields are public, static and mutable, so a change made through one is seen by
 * every reader.
 */
using LantaTix.Base.Models.UiModels.Enums;
using System.Collections.Generic;

namespace LantaTix.Base.Helpers
{
    public static class BannedTaskboardColumnItemsHelper
    {
        #region Fields
        public static List<WorkItemType> ScrumBugsWithRequirements = new List<WorkItemType>()
        {
             WorkItemType.Bug,
             WorkItemType.ProductBacklogItem,
        };

        public static List<WorkItemType> ScrumBugsWithTasks = new List<WorkItemType>()
        {
             WorkItemType.ProductBacklogItem,
        };

        public static List<WorkItemType> ScrumBugsAreNotManaged = new List<WorkItemType>()
        {
             WorkItemType.Bug,
             WorkItemType.ProductBacklogItem,
        };

        public static List<WorkItemType> AgileBugsWithRequirements = new List<WorkItemType>()
        {
             WorkItemType.Bug,
             WorkItemType.UserStory,
        };

        public static List<WorkItemType> AgileBugsWithTasks = new List<WorkItemType>()
        {
             WorkItemType.UserStory,
        };

        public static List<WorkItemType> AgileBugsAreNotManaged = new List<WorkItemType>()
        {
             WorkItemType.Bug,
             WorkItemType.UserStory,
        };

        /// <summary>
        /// Basic has only this one list, and it holds only Issue.
        /// </summary>
        public static List<WorkItemType> BasicBugsRequirements = new List<WorkItemType>()
        {
             WorkItemType.Issue,
        };

        public static List<WorkItemType> CMMIBugsWithRequirements = new List<WorkItemType>()
        {
              WorkItemType.Bug,
              WorkItemType.Requirement,
        };

        public static List<WorkItemType> CMMIBugsWithTasks = new List<WorkItemType>()
        {
             WorkItemType.Requirement,
        };

        public static List<WorkItemType> CMMIBugsAreNotManaged = new List<WorkItemType>()
        {
             WorkItemType.Bug,
             WorkItemType.Requirement,
        };
        #endregion
    }
}
