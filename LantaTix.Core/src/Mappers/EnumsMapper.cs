/*
 * Translates between the app's enums and the strings used elsewhere: keys sent to and read from
 * the Azure DevOps API, category reference names, field reference names and localized labels from
 * BaseStringResources. Every member is a switch expression with a fallback arm, so unmatched or
 * null input does not throw. Instead it yields an empty string, None, Unknown or All. Most
 * enum-to-key methods have a key-to-enum partner, and each pair must be edited together to stay
 * inverse. Process-dependent methods take a ProjectProcessType and pick the state list, category
 * table, backlog categories or sprint parent for that process.
 */
using System.Collections.Generic;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Resources;

namespace LantaTix.Core.Mappers
{
    /// <summary>
    /// Holds stateless static helpers, many of them extension methods. Nothing is cached, so each
    /// method that returns a list builds a new one that the caller can modify without affecting
    /// later calls.
    /// </summary>
    public static class EnumsMapper
    {
        //----Do not change Status Strings to match Azure API

        public static string ImageSizeToKey(this ImageSize imageSize)
        {
            // The enum name serves as the key. Any value outside the three named sizes gives an
            // empty string.
            return imageSize switch
            {
                ImageSize.Small => nameof(ImageSize.Small),
                ImageSize.Medium => nameof(ImageSize.Medium),
                ImageSize.Large => nameof(ImageSize.Large),
                _ => string.Empty,
            };
        }

        #region Projects

        /// <summary>
        /// Produces the process name as its key, and KeyToProjectProcessType reverses it (Scrum
        /// -&gt; "Scrum" -&gt; Scrum). Unknown and any value without an arm give an empty string.
        /// </summary>
        public static string ProjectProcessTypeToKey(this ProjectProcessType processType)
        {
            return processType switch
            {
                ProjectProcessType.Agile => nameof(ProjectProcessType.Agile),
                ProjectProcessType.Basic => nameof(ProjectProcessType.Basic),
                ProjectProcessType.CMMI => nameof(ProjectProcessType.CMMI),
                ProjectProcessType.Scrum => nameof(ProjectProcessType.Scrum),
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Converts a Project Process Key to a  <see cref="ProjectProcessType"/>. 
        /// </summary>
        public static ProjectProcessType KeyToProjectProcessType(string processTypeKey)
        {
            // Matching is ordinal and case-sensitive, so "agile", an empty key or a null key all
            // fall through to Unknown rather than throwing.
            return processTypeKey switch
            {
                nameof(ProjectProcessType.Agile) => ProjectProcessType.Agile,
                nameof(ProjectProcessType.Basic) => ProjectProcessType.Basic,
                nameof(ProjectProcessType.CMMI) => ProjectProcessType.CMMI,
                nameof(ProjectProcessType.Scrum) => ProjectProcessType.Scrum,
                _ => ProjectProcessType.Unknown,
            };
        }
        #endregion

        #region WorkItem State
        public static string WorkItemStateToKey(this WorkItemState workItemState)
        {
            return workItemState switch
            {
                WorkItemState.Active => nameof(WorkItemState.Active),
                WorkItemState.Approved => nameof(WorkItemState.Approved),
                WorkItemState.Closed => nameof(WorkItemState.Closed),
                WorkItemState.Committed => nameof(WorkItemState.Committed),
                WorkItemState.Doing => nameof(WorkItemState.Doing),
                WorkItemState.Done => nameof(WorkItemState.Done),
                WorkItemState.New => nameof(WorkItemState.New),
                WorkItemState.Proposed => nameof(WorkItemState.Proposed),
                WorkItemState.Removed => nameof(WorkItemState.Removed),
                WorkItemState.Resolved => nameof(WorkItemState.Resolved),
                WorkItemState.ToDo => "To Do", // Do not change. In APi "To Do" has space
                WorkItemState.Design => nameof(WorkItemState.Design),
                WorkItemState.Ready => nameof(WorkItemState.Ready),
                WorkItemState.Open => nameof(WorkItemState.Open),
                WorkItemState.InProgress => "In Progress", // Do not change. In APi "In Progress" has space
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Matches the state to a specific process.
        /// </summary>
        public static WorkItemCategory WorkItemStateToCategory(this WorkItemState workItemState, ProjectProcessType? processType)
        {
            // Without a process type no table can be chosen, so the state gets no category. An
            // Unknown process reaches the discard arm below and gets the same result.
            if (!processType.HasValue)
            {
                return WorkItemCategory.None;
            }
            // Delegates to one per-process table, so the same state can land in different
            // categories. Example: Active with Agile gives InProgress, but Active with Scrum gives
            // None because the Scrum table has no Active arm.
            return processType switch
            {
                ProjectProcessType.Basic => StateToCategoryInBasicProcess(workItemState),
                ProjectProcessType.Agile => StateToCategoryInAgileProcess(workItemState),
                ProjectProcessType.Scrum => StateToCategoryInScrumProcess(workItemState),
                ProjectProcessType.CMMI => StateToCategoryInCmmiProcess(workItemState),
                _ => WorkItemCategory.None
            };
        }

        /// <summary>
        /// Lists the states offered for a process. Not every listed state has a category in its
        /// process table. For Agile, Design and Ready map to None. For Scrum, only New, Committed,
        /// Done and Removed get a category.
        /// </summary>
        public static List<WorkItemState> ProcessTypeToStates(this ProjectProcessType processType)
        {
            // Exits early for Unknown. The discard arm also returns an empty list, so any other
            // unnamed value behaves the same way.
            if (processType == ProjectProcessType.Unknown)
            {
                return new List<WorkItemState>();
            }
            // Each arm allocates a new list, so a caller that adds or removes items changes only
            // its own copy.
            return processType switch
            {
                ProjectProcessType.Basic => new List<WorkItemState>
                {
                    WorkItemState.ToDo,
                    WorkItemState.Doing,
                    WorkItemState.Done
                },
                ProjectProcessType.Agile => new List<WorkItemState>
                {
                    WorkItemState.New,
                    WorkItemState.Active,
                    WorkItemState.Resolved,
                    WorkItemState.Closed,
                    WorkItemState.Removed,
                    WorkItemState.Design,
                    WorkItemState.Ready
                },
                ProjectProcessType.Scrum => new List<WorkItemState>
                {
                    WorkItemState.ToDo,
                    WorkItemState.New,
                    WorkItemState.Approved,
                    WorkItemState.InProgress,
                    WorkItemState.Open,
                    WorkItemState.Committed,
                    WorkItemState.Done,
                    WorkItemState.Removed,
                    WorkItemState.Design,
                    WorkItemState.Ready
                },
                ProjectProcessType.CMMI => new List<WorkItemState>
                {
                    WorkItemState.Proposed,
                    WorkItemState.Active,
                    WorkItemState.Resolved,
                    WorkItemState.Closed,
                    WorkItemState.Removed,
                    WorkItemState.Design,
                    WorkItemState.Ready
                },
                _ => new List<WorkItemState>()
            };
        }

        /// <summary>
        /// Only the three Basic states get a category. A state from another process, such as
        /// Active, also gives None, so the result cannot tell an off-process state apart from an
        /// uncategorized one.
        /// </summary>
        public static WorkItemCategory StateToCategoryInBasicProcess(WorkItemState state)
        {
            return state switch
            {
                WorkItemState.ToDo => WorkItemCategory.Proposed,
                WorkItemState.Doing => WorkItemCategory.InProgress,
                WorkItemState.Done => WorkItemCategory.Completed,
                _ => WorkItemCategory.None,
            };
        }

        /// <summary>
        /// The Agile and CMMI tables differ only in which state means Proposed. Here it is New; in
        /// the CMMI table it is the Proposed state.
        /// </summary>
        public static WorkItemCategory StateToCategoryInAgileProcess(WorkItemState state)
        {
            return state switch
            {
                WorkItemState.New => WorkItemCategory.Proposed,
                WorkItemState.Active => WorkItemCategory.InProgress,
                WorkItemState.Resolved => WorkItemCategory.Resolved,
                WorkItemState.Closed => WorkItemCategory.Completed,
                WorkItemState.Removed => WorkItemCategory.Removed,
                _ => WorkItemCategory.None,
            };
        }

        public static WorkItemCategory StateToCategoryInScrumProcess(WorkItemState state)
        {
            return state switch
            {
                WorkItemState.New => WorkItemCategory.Proposed,
                WorkItemState.Committed => WorkItemCategory.InProgress,
                WorkItemState.Done => WorkItemCategory.Completed,
                WorkItemState.Removed => WorkItemCategory.Removed,
                _ => WorkItemCategory.None,
            };
        }

        /// <summary>
        /// Has the same shape as the Agile table except that the Proposed state replaces New. New
        /// under CMMI therefore gives None.
        /// </summary>
        public static WorkItemCategory StateToCategoryInCmmiProcess(WorkItemState state)
        {
            return state switch
            {
                WorkItemState.Proposed => WorkItemCategory.Proposed,
                WorkItemState.Active => WorkItemCategory.InProgress,
                WorkItemState.Resolved => WorkItemCategory.Resolved,
                WorkItemState.Closed => WorkItemCategory.Completed,
                WorkItemState.Removed => WorkItemCategory.Removed,
                _ => WorkItemCategory.None,
            };
        }

        /// <summary>
        /// Reverses CategoryToString for the five named categories. Any other text gives None,
        /// including "None" itself, null, or a name with different casing.
        /// </summary>
        public static WorkItemCategory StringToCategory(string category)
        {
            return category switch
            {
                nameof(WorkItemCategory.Proposed) => WorkItemCategory.Proposed,
                nameof(WorkItemCategory.InProgress) => WorkItemCategory.InProgress,
                nameof(WorkItemCategory.Resolved) => WorkItemCategory.Resolved,
                nameof(WorkItemCategory.Completed) => WorkItemCategory.Completed,
                nameof(WorkItemCategory.Removed) => WorkItemCategory.Removed,
                _ => WorkItemCategory.None,
            };
        }

        /// <summary>
        /// Falls back to the literal "None", which StringToCategory sends to its discard arm, so a
        /// round trip keeps None as None.
        /// </summary>
        public static string CategoryToString(this WorkItemCategory category)
        {
            return category switch
            {
                WorkItemCategory.Proposed => nameof(WorkItemCategory.Proposed),
                WorkItemCategory.InProgress => nameof(WorkItemCategory.InProgress),
                WorkItemCategory.Resolved => nameof(WorkItemCategory.Resolved),
                WorkItemCategory.Completed => nameof(WorkItemCategory.Completed),
                WorkItemCategory.Removed => nameof(WorkItemCategory.Removed),
                _ => "None",
            };
        }

        public static WorkItemState KeyToWorkItemState(string workItemState)
        {
            return workItemState switch
            {
                nameof(WorkItemState.Active) => WorkItemState.Active,
                nameof(WorkItemState.Approved) => WorkItemState.Approved,
                nameof(WorkItemState.Closed) => WorkItemState.Closed,
                nameof(WorkItemState.Committed) => WorkItemState.Committed,
                nameof(WorkItemState.Doing) => WorkItemState.Doing,
                nameof(WorkItemState.Done) => WorkItemState.Done,
                nameof(WorkItemState.New) => WorkItemState.New,
                nameof(WorkItemState.Proposed) => WorkItemState.Proposed,
                nameof(WorkItemState.Removed) => WorkItemState.Removed,
                nameof(WorkItemState.Resolved) => WorkItemState.Resolved,
                "To Do" => WorkItemState.ToDo, // Do not change. In APi "To Do" has space
                nameof(WorkItemState.Design) => WorkItemState.Design,
                nameof(WorkItemState.Ready) => WorkItemState.Ready,
                nameof(WorkItemState.Open) => WorkItemState.Open,
                "In Progress" => WorkItemState.InProgress, // Do not change. In APi "In Progress" has space
                _ => WorkItemState.None,
            };
        }
        #endregion

        #region Work Items
        /// <summary>
        /// Produces the API's work item type name. Four types use spaced names, and
        /// KeyToWorkItemType must mirror each of them. Values without an arm, such as All or
        /// Unknown, give an empty string.
        /// </summary>
        public static string WorkItemTypeToKey(this WorkItemType workItemType)
        {
            return workItemType switch
            {
                WorkItemType.Bug => nameof(WorkItemType.Bug),
                WorkItemType.Epic => nameof(WorkItemType.Epic),
                WorkItemType.Feature => nameof(WorkItemType.Feature),
                WorkItemType.Issue => nameof(WorkItemType.Issue),
                WorkItemType.Story => "User Story", // In APi "User Story" has space
                WorkItemType.Task => nameof(WorkItemType.Task),
                WorkItemType.TestCase => "Test Case", // In APi "Test Case" has space
                WorkItemType.ChangeRequest => "Change Request", // In APi "Change Request" has space
                WorkItemType.Impediment => nameof(WorkItemType.Impediment),
                WorkItemType.ProductBacklogItem => "Product Backlog Item", // In APi "Product Backlog Item" has spaces
                WorkItemType.Requirement => nameof(WorkItemType.Requirement),
                WorkItemType.Review => nameof(WorkItemType.Review),
                WorkItemType.Risk => nameof(WorkItemType.Risk),
                _ => string.Empty,
            };
        }
        #endregion

        #region Backlog
        /// <summary>
        /// Maps a backlog category to its API category reference name. Issues, BacklogItems and
        /// UserStories all share the Requirement key, so BacklogCategoryKeyToBacklogCategory turns
        /// any of them back into Requirements rather than the category passed in.
        /// </summary>
        public static string BacklogCategoryToBacklogCategoryKey(this BacklogCategory backlogCategory)
        {
            return backlogCategory switch
            {
                BacklogCategory.Epics => "Microsoft.EpicCategory",
                BacklogCategory.Features => "Microsoft.FeatureCategory",
                BacklogCategory.Issues => "Microsoft.RequirementCategory", // Fix Azure api weird issue
                BacklogCategory.BacklogItems => "Microsoft.RequirementCategory", // Fix Azure api weird issue
                BacklogCategory.UserStories => "Microsoft.RequirementCategory", // Fix Azure api weird issue
                BacklogCategory.Requirements => "Microsoft.RequirementCategory",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Accepts the separate Issue, ProductBacklogItem and UserStory keys, even though
        /// BacklogCategoryToBacklogCategoryKey never emits them. Any other string, including null,
        /// gives Unknown.
        /// </summary>
        public static BacklogCategory BacklogCategoryKeyToBacklogCategory(string backlogCategoryKey)
        {
            return backlogCategoryKey switch
            {
                "Microsoft.EpicCategory" => BacklogCategory.Epics,
                "Microsoft.FeatureCategory" => BacklogCategory.Features,
                "Microsoft.IssueCategory" => BacklogCategory.Issues,
                "Microsoft.ProductBacklogItemCategory" => BacklogCategory.BacklogItems,
                "Microsoft.UserStoryCategory" => BacklogCategory.UserStories,
                "Microsoft.RequirementCategory" => BacklogCategory.Requirements,
                _ => BacklogCategory.Unknown,
            };
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "Backlog items" needs a lowercase i, and the story
        /// level is named "Stories", so "Backlog Items" or "UserStories" give Unknown.
        /// </summary>
        public static BacklogCategory BacklogLevelConfigurationNameToBacklogCategory(string backlogConfigurationName)
        {
            return backlogConfigurationName switch
            {
                "Epics" => BacklogCategory.Epics,
                "Features" => BacklogCategory.Features,
                "Issues" => BacklogCategory.Issues,
                "Requirements" => BacklogCategory.Requirements,
                "Stories" => BacklogCategory.UserStories,
                "Backlog items" => BacklogCategory.BacklogItems,
                _ => BacklogCategory.Unknown,
            };
        }

        /// <summary>
        /// Takes a category key but returns a work item type, and it covers more keys than the
        /// backlog mapping, such as the Bug, Task and Risk categories. Example: UserStories -&gt;
        /// "Microsoft.RequirementCategory" from BacklogCategoryToBacklogCategoryKey -&gt;
        /// Requirement here, not Story.
        /// </summary>
        public static WorkItemType BacklogCategoryToWorkItemType(string backlogCategoryKey)
        {
            return backlogCategoryKey switch
            {
                "Microsoft.BugCategory" => WorkItemType.Bug,
                "Microsoft.EpicCategory" => WorkItemType.Epic,
                "Microsoft.FeatureCategory" => WorkItemType.Feature,
                "Microsoft.IssueCategory" => WorkItemType.Issue,
                "Microsoft.UserStoryCategory" => WorkItemType.Story,
                "Microsoft.TaskCategory" => WorkItemType.Task,
                "Microsoft.TestCaseCategory" => WorkItemType.TestCase,
                "Microsoft.ImpedimentCategory" => WorkItemType.Impediment,
                "Microsoft.ProductBacklogItemCategory" => WorkItemType.ProductBacklogItem,
                "Microsoft.ChangeRequestCategory" => WorkItemType.ChangeRequest,
                "Microsoft.RequirementCategory" => WorkItemType.Requirement,
                "Microsoft.ReviewCategory" => WorkItemType.Review,
                "Microsoft.RiskCategory" => WorkItemType.Risk,
                _ => WorkItemType.Unknown,
            };
        }

        /// <summary>
        /// Looks up the localized label for a type. The fallback returns the All label, so All,
        /// Unknown and any type without an arm are all shown as All.
        /// </summary>
        public static string WorkItemTypeToString(WorkItemType type)
        {
            return type switch
            {
                WorkItemType.Bug => BaseStringResources.Bug,
                WorkItemType.Epic => BaseStringResources.Epic,
                WorkItemType.Feature => BaseStringResources.Feature,
                WorkItemType.Issue => BaseStringResources.Issue,
                WorkItemType.Story => BaseStringResources.UserStory,
                WorkItemType.Task => BaseStringResources.Task,
                WorkItemType.TestCase => BaseStringResources.TestCase,
                WorkItemType.ChangeRequest => BaseStringResources.ChangeRequest,
                WorkItemType.Impediment => BaseStringResources.Impediment,
                WorkItemType.ProductBacklogItem => BaseStringResources.ProductBacklogItem,
                WorkItemType.Requirement => BaseStringResources.Requirement,
                WorkItemType.Review => BaseStringResources.Review,
                WorkItemType.Risk => BaseStringResources.Risk,
                _ => BaseStringResources.All,
            };
        }

        /// <summary>
        /// Looks up the localized plural label for a backlog category. Unknown and any other
        /// category without an arm give an empty string rather than a label.
        /// </summary>
        public static string BacklogCategoryToString(this BacklogCategory backlogCategory)
        {
            return backlogCategory switch
            {
                BacklogCategory.Epics => BaseStringResources.Epics,
                BacklogCategory.Features => BaseStringResources.Features,
                BacklogCategory.Issues => BaseStringResources.Issues,
                BacklogCategory.BacklogItems => BaseStringResources.BacklogItems,
                BacklogCategory.UserStories => BaseStringResources.UserStories,
                BacklogCategory.Requirements => BaseStringResources.Requirements,
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Gives the work item types a backlog level can hold. BacklogItems is the only category
        /// with two types, adding Bug beside ProductBacklogItem. A category without an arm yields a
        /// single All entry, so the result is never empty.
        /// </summary>
        public static List<WorkItemType> BacklogCategoryToSupportedWorkItemTypes(this BacklogCategory backlogCategory)
        {
            return backlogCategory switch
            {
                BacklogCategory.Epics => new List<WorkItemType> { WorkItemType.Epic },
                BacklogCategory.Features => new List<WorkItemType> { WorkItemType.Feature },
                BacklogCategory.Issues => new List<WorkItemType> { WorkItemType.Issue },
                BacklogCategory.BacklogItems => new List<WorkItemType> { WorkItemType.ProductBacklogItem, WorkItemType.Bug },
                BacklogCategory.UserStories => new List<WorkItemType> { WorkItemType.Story },
                BacklogCategory.Requirements => new List<WorkItemType> { WorkItemType.Requirement }, // Cmmi
                _ => new List<WorkItemType> { WorkItemType.All },
            };
        }

        /// <summary>
        /// Returns two backlog categories for each named process. An unrecognized process returns a
        /// list holding Unknown rather than an empty list. That single entry maps to an empty key
        /// in BacklogCategoryToBacklogCategoryKey and an empty label in BacklogCategoryToString.
        /// </summary>
        public static List<BacklogCategory> ProjectTypeToSupportedBacklogCategories(this ProjectProcessType processType)
        {
            return processType switch
            {
                ProjectProcessType.Agile => new List<BacklogCategory> { BacklogCategory.Features, BacklogCategory.UserStories },
                ProjectProcessType.Basic => new List<BacklogCategory> { BacklogCategory.Epics, BacklogCategory.Issues },
                ProjectProcessType.CMMI => new List<BacklogCategory> { BacklogCategory.Features, BacklogCategory.Requirements },
                ProjectProcessType.Scrum => new List<BacklogCategory> { BacklogCategory.Features, BacklogCategory.BacklogItems },
                _ => new List<BacklogCategory> { BacklogCategory.Unknown },
            };
        }

        /// <summary>
        /// For each named process, the result is the first supported type of the second category
        /// from ProjectTypeToSupportedBacklogCategories. Example: Scrum -&gt; BacklogItems -&gt;
        /// ProductBacklogItem, and Agile -&gt; UserStories -&gt; Story. Any other process gives
        /// All.
        /// </summary>
        public static WorkItemType ProjectTypeToSprintBacklogParent(this ProjectProcessType processType)
        {
            return processType switch
            {
                ProjectProcessType.Agile => WorkItemType.Story,
                ProjectProcessType.Basic => WorkItemType.Issue,
                ProjectProcessType.CMMI => WorkItemType.Requirement,
                ProjectProcessType.Scrum => WorkItemType.ProductBacklogItem,
                _ => WorkItemType.All,
            };
        }
        #endregion

        #region Sort Options
        /// <summary>
        /// Reverses WorkItemTypeToKey. Each spaced string here must equal the one emitted there, or
        /// that type parses to Unknown. Forms without spaces, such as "UserStory" or "TestCase",
        /// are not accepted.
        /// </summary>
        public static WorkItemType KeyToWorkItemType(string workItemType)
        {
            return workItemType switch
            {
                nameof(WorkItemType.Bug) => WorkItemType.Bug,
                nameof(WorkItemType.Epic) => WorkItemType.Epic,
                nameof(WorkItemType.Feature) => WorkItemType.Feature,
                nameof(WorkItemType.Issue) => WorkItemType.Issue,
                "User Story" => WorkItemType.Story, // Do not change. In APi "User Story" has space
                nameof(WorkItemType.Task) => WorkItemType.Task,
                "Test Case" => WorkItemType.TestCase, // Do not change. In APi "Test Case" has space
                "Change Request" => WorkItemType.ChangeRequest,
                nameof(WorkItemType.Impediment) => WorkItemType.Impediment,
                "Product Backlog Item" => WorkItemType.ProductBacklogItem, // Do not change. In APi "Product Backlog Item" has space
                nameof(WorkItemType.Requirement) => WorkItemType.Requirement,
                nameof(WorkItemType.Review) => WorkItemType.Review,
                nameof(WorkItemType.Risk) => WorkItemType.Risk,
                _ => WorkItemType.Unknown,
            };
        }

        /// <summary>
        /// Produces UI sort keys. WorkItemType and State use the shorter keys "Type" and "Status",
        /// which KeyToSortByOption must match exactly.
        /// </summary>
        public static string SortByOptionToKey(this SortByOptions sortByOptions)
        {
            return sortByOptions switch
            {
                SortByOptions.Id => nameof(SortByOptions.Id),
                SortByOptions.Title => nameof(SortByOptions.Title),
                SortByOptions.WorkItemType => "Type",
                SortByOptions.State => "Status",
                SortByOptions.AssignedTo => nameof(SortByOptions.AssignedTo),
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Any unrecognized key comes back as Unknown, including the empty string that
        /// SortByOptionToKey returns for Unknown.
        /// </summary>
        public static SortByOptions KeyToSortByOption(string sortByOptions)
        {
            return sortByOptions switch
            {
                nameof(SortByOptions.Id) => SortByOptions.Id,
                nameof(SortByOptions.Title) => SortByOptions.Title,
                "Type" => SortByOptions.WorkItemType,
                "Status" => SortByOptions.State,
                nameof(SortByOptions.AssignedTo) => SortByOptions.AssignedTo,
                _ => SortByOptions.Unknown,
            };
        }

        /// <summary>
        /// Maps each sort option to an Azure DevOps field reference name of the kind used to order
        /// a work item query. Unknown gives an empty string, which names no field.
        /// </summary>
        public static string SortByOptionToField(this SortByOptions sortByOptions)
        {
            return sortByOptions switch
            {
                SortByOptions.Id => "System.Id",
                SortByOptions.Title => "System.Title",
                SortByOptions.WorkItemType => "System.WorkItemType",
                SortByOptions.State => "System.State",
                SortByOptions.AssignedTo => "System.AssignedTo",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Reverses SortByOptionToField. Comparison is ordinal and case-sensitive, so "system.id"
        /// or a null string gives Unknown.
        /// </summary>
        public static SortByOptions FieldToSortByOption(string sortByOptions)
        {
            return sortByOptions switch
            {
                "System.Id" => SortByOptions.Id,
                "System.Title" => SortByOptions.Title,
                "System.WorkItemType" => SortByOptions.WorkItemType,
                "System.State" => SortByOptions.State,
                "System.AssignedTo" => SortByOptions.AssignedTo,
                _ => SortByOptions.Unknown,
            };
        }
        #endregion
    }
}
