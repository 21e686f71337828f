/*
 * Answers two lookups keyed by a project's process type: Basic, Agile, Scrum or Cmmi.
 * GetWorkItemStatesByProcessType gives the work item states for that process, and
 * GetBannedWorkItems picks one list from BannedTaskboardColumnItemsHelper by process and the
 * team's bugs behavior string. Unknown input is treated differently: the states lookup returns an
 * empty list, while the banned lookup alerts and throws for an unknown process.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;

namespace LantaTix.Core.Helpers;

public static class WorkItemsStatesHelper
{
    /// <summary>
    /// Takes a nullable type; null and unlisted values give an empty list.
    /// </summary>
    public static List<WorkItemState> GetWorkItemStatesByProcessType(ProjectProcessType? projectProcessType)
    {
        // All four lists are built fresh on each call, so a caller may change the returned list
        // without affecting later calls.
        var basicWorkItemStates = new List<WorkItemState>
        {
            WorkItemState.ToDo,
            WorkItemState.Doing,
            WorkItemState.Done
        };

        var agileWorkItemStates = new List<WorkItemState>
        {
            WorkItemState.New,
            WorkItemState.Active,
            WorkItemState.Proposed,
            WorkItemState.Resolved,
            WorkItemState.Closed
        };

        // Some states, such as New, Proposed and Done, appear under more than one process, so a
        // state alone does not identify the process.
        var scrumWorkItemStates = new List<WorkItemState>
        {
            WorkItemState.New,
            WorkItemState.NewScrum,
            WorkItemState.Committed,
            WorkItemState.Done,
            WorkItemState.Proposed
        };

        var cmmiWorkItemStates = new List<WorkItemState>
        {
            WorkItemState.ProposedCmmi,
            WorkItemState.Active,
            WorkItemState.Resolved,
            WorkItemState.Closed
        };

        return projectProcessType switch
        {
            ProjectProcessType.Agile => agileWorkItemStates,
            ProjectProcessType.Basic => basicWorkItemStates,
            ProjectProcessType.Scrum => scrumWorkItemStates,
            ProjectProcessType.Cmmi => cmmiWorkItemStates,
            _ => new List<WorkItemState>()
        };
    }

    public static List<WorkItemType> GetBannedWorkItems(string bugsBehavior, ProjectProcessType projectProcessType)
    {
        // Starts empty, so for Scrum, Agile and Cmmi a bugsBehavior matching no case, null
        // included, returns an empty list.
        var bannedWorkItems = new List<WorkItemType>();

        switch (projectProcessType)
        {
            case ProjectProcessType.Scrum:
                // The case labels are constant strings, so matching is exact and case-sensitive.
                switch (bugsBehavior)
                {
                    case TeamConfigurationBugs.BugsWithRequirements:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.ScrumBugsWithRequirements;
                        break;
                    case TeamConfigurationBugs.BugsWithTasks:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.ScrumBugsWithTasks;
                        break;
                    case TeamConfigurationBugs.BugsAreNotManaged:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.ScrumBugsAreNotManaged;
                        break;
                }

                break;
            case ProjectProcessType.Agile:
                switch (bugsBehavior)
                {
                    case TeamConfigurationBugs.BugsWithRequirements:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.AgileBugsWithRequirements;
                        break;
                    case TeamConfigurationBugs.BugsWithTasks:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.AgileBugsWithTasks;
                        break;
                    case TeamConfigurationBugs.BugsAreNotManaged:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.AgileBugsAreNotManaged;
                        break;
                }

                break;
            case ProjectProcessType.Cmmi:
                switch (bugsBehavior)
                {
                    case TeamConfigurationBugs.BugsWithRequirements:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.CMMIBugsWithRequirements;
                        break;
                    case TeamConfigurationBugs.BugsWithTasks:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.CMMIBugsWithTasks;
                        break;
                    case TeamConfigurationBugs.BugsAreNotManaged:
                        bannedWorkItems = BannedTaskboardColumnItemsHelper.CMMIBugsAreNotManaged;
                        break;
                }

                break;
            // Basic uses one list whatever bugsBehavior says.
            case ProjectProcessType.Basic:
                bannedWorkItems = BannedTaskboardColumnItemsHelper.BasicBugsRequirements;
                break;
            // Any other process type shows the unsupported-project alert and then throws, so
            // callers get no list.
            default:
                UserDialogs.Instance.Alert(BaseStringResources.UnsupportedTypeOfProject);
                throw new Exception("Project without type, unhandled exception!");
        }

        // Apart from the empty fallback, the result is whatever the helper exposes; no copy is
        // made here.
        return bannedWorkItems;
    }
}
