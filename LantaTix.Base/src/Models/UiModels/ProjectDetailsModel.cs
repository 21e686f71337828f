/*
 * Bindable project details: process type, work item counts, and the backlog categories, work item
 * types and members that apply. Each property except DefaultTeamId notifies through SetProperty.
 */
using System.Collections.ObjectModel;
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class ProjectDetailsModel : BindableBase
    {
        private ProjectProcessType _projectProcessType;
        private int _numberOfCreatedWorkItems;
        private int _numberOfCompletedWorkItems;
        /// <summary>
        /// The three collection fields have no initializer, so they stay null until assigned.
        /// </summary>
        private ObservableCollection<BacklogCategory> _supportedBacklogCategories;
        private ObservableCollection<WorkItemTypeModel> _supportedWorkItemsTypesModels;
        private ObservableCollection<TeamMemberModel>  _membersList;

        /// <summary>
        /// Starts as an empty string rather than null, and as an auto-property it raises no
        /// notification when set.
        /// </summary>
        public string DefaultTeamId { get; set; } = string.Empty;
        

        public ProjectProcessType ProjectProcessType
        {
            get => _projectProcessType;
            set => SetProperty(ref _projectProcessType, value);
        }

        /// <summary>
        /// SetProperty raises PropertyChanged only when the new count differs from the stored one;
        /// setting 5 twice in a row notifies once.
        /// </summary>
        public int NumberOfCreatedWorkItems
        {
            get => _numberOfCreatedWorkItems;
            set => SetProperty(ref _numberOfCreatedWorkItems, value);
        }

        public int NumberOfCompletedWorkItems
        {
            get => _numberOfCompletedWorkItems;
            set => SetProperty(ref _numberOfCompletedWorkItems, value);
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged here, but adding or removing items
        /// raises only that collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<BacklogCategory> SupportedBacklogCategories
        {
            get => _supportedBacklogCategories;
            set => SetProperty(ref _supportedBacklogCategories, value);
        }

        public ObservableCollection<WorkItemTypeModel> SupportedWorkItemsTypesModels
        {
            get => _supportedWorkItemsTypesModels;
            set => SetProperty(ref _supportedWorkItemsTypesModels, value);
        }

        public ObservableCollection<TeamMemberModel> MembersList
        {
            get => _membersList;
            set => SetProperty(ref _membersList, value);
        }
    }
}
