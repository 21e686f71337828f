/*
 * Drives the page for creating a new work item or editing an existing one, including its tags,
 * links, iteration, state and people fields. Navigation parameters bring in the item, plus any tag
 * or link returned from a popup, and OnNavigatedTo loads links and iterations from the data
 * managers. Local link additions and removals are collected in a pending list rather than sent at
 * once. The create command then either creates the item and posts those links, or sends an update
 * that carries them. The view model stays alive while popups are open, so state set on the first
 * visit is still there on later calls to OnNavigatedTo.
 */
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.ViewModels.Common;
using LantaTix.Core.ViewModels.Popups;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Helpers;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;
using System.Collections.ObjectModel;

namespace LantaTix.Core.ViewModels
{
    /// <summary>
    /// Bindable state for the create and edit work item page; WorkItem must be set by the first
    /// navigation before the commands, the ChosenIteration setter or the iteration step in
    /// OnNavigatedTo can run.
    /// </summary>
    public class NewWorkItemPageViewModel : BaseViewModel
    {
        private readonly IWorkItemsDataManager _workItemsDataManager;
        private readonly IIterationsDataManager _iterationsDataManager;

        private ICommand _addTagCommand;
        private ICommand _addLinkCommand;
        private ICommand _deleteTagCommand;
        private ICommand _addRelatedWorkCommand;
        private ICommand _createWorkItemCommand;

        /// <summary>
        /// Pending link changes for the next save, keyed by linked work item id. Entries with
        /// Remove set stand for deletions and the others for additions. It is sent to AddLinks
        /// after a create, or to UpdateWorkItem on an edit.
        /// </summary>
        private List<LinkUiModel> _linksSynkList;

        private ProjectModel _currentProject;
        public ProjectModel CurrentProject
        {
            get => _currentProject;

            set => SetProperty(ref _currentProject, value);
        }

        private WorkItemUiModel _workItem;
        public WorkItemUiModel WorkItem
        {
            get => _workItem;

            set => SetProperty(ref _workItem, value);
        }

        private string _fullName;
        public string FullName
        {
            get => _fullName;

            set => SetProperty(ref _fullName, value);
        }

        private List<IterationUiModel> _iterations;
        public List<IterationUiModel> Iterations
        {
            get => _iterations;

            set => SetProperty(ref _iterations, value);
        }

        /// <summary>
        /// Setting this also writes the iteration path into WorkItem. Null is ignored, so when no
        /// iteration matches, the previous choice and path stay as they were.
        /// </summary>
        private IterationUiModel _chosenIteration;
        public IterationUiModel ChosenIteration
        {
            get => _chosenIteration;

            set
            {
                if (value != null)
                {
                    WorkItem.IterationPath = value.Path;
                    SetProperty(ref _chosenIteration, value);
                }
            }
        }

        private ObservableRangeCollection<WorkItemStateModel> _availableStates;
        public ObservableRangeCollection<WorkItemStateModel> AvailableStates
        {
            get => _availableStates;

            set => SetProperty(ref _availableStates, value);
        }

        private ObservableCollection<LinkGroupUiModel> _linksGroupedList;
        public ObservableCollection<LinkGroupUiModel> LinksGroupedList
        {
            get => _linksGroupedList;

            set => SetProperty(ref _linksGroupedList, value);
        }

        private bool _isLinksListLoading;
        public bool IsLinksListLoading
        {
            get => _isLinksListLoading;

            set => SetProperty(ref _isLinksListLoading, value);
        }

        /// <summary>
        /// Opens the tag popup. The entered tag comes back through TagNavigationParameter in
        /// OnNavigatedTo.
        /// </summary>
        public ICommand AddTagCommand => _addTagCommand ?? (_addTagCommand = new SerialCommand(async () =>
        {
            await NavigationService.Navigate<AddTagPopupViewModel>();
        }));

        /// <summary>
        /// Opens the link popup. The chosen link comes back through NewLinkNavigationParameter and
        /// is added by AddNewLink.
        /// </summary>
        public ICommand AddLinkCommand => _addLinkCommand ?? (_addLinkCommand = new SerialCommand(async () =>
        {
            await NavigationService.Navigate<AddLinkPopupViewModel>();
        }));

        /// <summary>
        /// Blank or whitespace tags are ignored; any other value is removed from the item's tag
        /// list.
        /// </summary>
        public ICommand DeleteTagCommand => _deleteTagCommand ?? (_deleteTagCommand = new SerialCommand<string>((string tag) =>
        {
            if (!string.IsNullOrWhiteSpace(tag))
                WorkItem.Tags.Remove(tag);
        }));

        public ICommand AddRelatedWorkCommand => _addRelatedWorkCommand ?? (_addRelatedWorkCommand = new SerialCommand(async () =>
        {
        }));

        /// <summary>
        /// Saves the item and goes back. An invalid item stops here before anything is sent. An Id
        /// below 1 means the item is new: it is created first, and its pending links are posted
        /// only once the server has returned an id. An existing item is sent as one update that
        /// includes the pending links. If creation fails, the page stays open.
        /// </summary>
        public ICommand CreateWorkItemCommand => _createWorkItemCommand ?? (_createWorkItemCommand = new SerialCommand(async () =>
        {
            try
            {
                if (!WorkItem.IsValid)
                    return;

                var organizationName = Settings.CurrentOrganization?.OrganizationName;
                var projectName = Settings.CurrentProject?.Name;

                IsLoading = true;

                // The Unassigned placeholder from SetMembers has no Id, so it is replaced with
                // null rather than sent as an assignee.
                if (string.IsNullOrEmpty(WorkItem.AssignedTo?.Id))
                    WorkItem.AssignedTo = null;

                if (WorkItem.Id < 1)
                {
                    var newWorkItemResponse = await MakeRequest(_workItemsDataManager.CreateWorkItem(WorkItem, organizationName, projectName));

                    if (!newWorkItemResponse.Success)
                        return;

                    WorkItem.Id = newWorkItemResponse.Data.Id;

                    await MakeRequest(_workItemsDataManager.AddLinks(organizationName, WorkItem.Id, _linksSynkList));
                }
                else
                {
                    await MakeRequest(_workItemsDataManager.UpdateWorkItem(WorkItem, organizationName, projectName, _linksSynkList));
                }

                IsLoading = false;

                await NavigationService.GoBackAsync();
            }
            catch (Exception e)
            {
                HandleError(e, e.Message);
            }
        }));

        public ICommand RemoveLinkCommand { get; }

        public ICommand LinkTappedCommand { get; }

        /// <summary>
        /// Only stores dependencies and initial state. The work item itself arrives later through
        /// OnNavigatedTo, and LinksGroupedList starts empty so AddNewLink and RemoveLink can use it
        /// before any fetch.
        /// </summary>
        public NewWorkItemPageViewModel(
            INavigationService navigationService,
            IWorkItemsDataManager workItemsDataManager,
            IIterationsDataManager iterationsDataManager) : base(navigationService)
        {
            _workItemsDataManager = workItemsDataManager;
            _iterationsDataManager = iterationsDataManager;
            _linksSynkList = new List<LinkUiModel>();

            CurrentProject = Settings.CurrentProject;
            LinksGroupedList = new ObservableCollection<LinkGroupUiModel>();

            RemoveLinkCommand = new SerialCommand<LinkUiModel>(RemoveLink);
            LinkTappedCommand = new SerialCommand<LinkUiModel>(LinkTapped);
        }

        /// <summary>
        /// Runs on the first visit and again each time a popup returns here. On the first visit the
        /// work item parameter is present: a null Title marks a new item, which gets fresh
        /// validatable fields and a title such as "New BUG". An existing item is titled with its
        /// type and id, such as "BUG 17". Later visits may carry only a tag or a link. Any
        /// exception is passed to HandleError.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                if (parameters.TryGetValue(NavigationExtention.WorkItemUiModelNavigationParameter, out WorkItemUiModel workItem))
                {
                    if (workItem.Title == null)
                    {
                        workItem.InitValidatableFields();
                        FullName = $"{BaseStringResources.C_New} {EnumsMapper.WorkItemTypeToString(workItem.TypeModel.Type).ToUpper()}";
                    }

                    // FullName is only filled in while it is still empty, so a title set earlier
                    // is kept across popup returns.
                    if (string.IsNullOrWhiteSpace(FullName))
                        FullName = $"{EnumsMapper.WorkItemTypeToString(workItem.TypeModel.Type).ToUpper()} {workItem.Id}";

                    workItem.AddValidators();

                    WorkItem = workItem;

                    SetWorkItemDetails();
                }

                if (parameters.TryGetValue(NavigationExtention.TagNavigationParameter, out string tag))
                {
                    if (!string.IsNullOrWhiteSpace(tag))
                        WorkItem.Tags.Add(tag);
                }

                if (parameters.TryGetValue(NavigationExtention.NewLinkNavigationParameter, out LinkUiModel link) && link != null)
                    AddNewLink(link);

                // Links are only fetched when no new link came back from the popup and no link
                // change is waiting for the save, so links added or removed locally are not
                // overwritten by the server list. The loading indicator only shows while the list
                // is still empty.
                if (!parameters.ContainsKey(NavigationExtention.NewLinkNavigationParameter) && _linksSynkList.Count == 0)
                    await FetchLinks(!(LinksGroupedList?.Count > 0));

                // Iterations are sorted by finish date, and iterations without one go last through
                // DateTime.MaxValue. For example, finish dates of day 3, none and day 1 come out
                // as day 1, day 3, none.
                var iterationsResponse = await _iterationsDataManager.GetIterations(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Name, Settings.CurrentProject.ProjectDetails.DefaultTeamId);
                Iterations = iterationsResponse.Data.OrderBy(item => item.FinishDate ?? DateTime.MaxValue).ToList();

                // A new item with no path takes the sprint marked Current. If there is none,
                // FirstOrDefault gives null, which the ChosenIteration setter ignores.
                if (WorkItem.IterationPath == null)
                {
                    ChosenIteration = Iterations.FirstOrDefault(iteration => iteration.SprintStatus == SprintStatusEnum.Current);
                }
                else
                {
                    // The item's path may not be in the team's list. In that case a placeholder
                    // entry is added, with the path used as its name, so the picker can still show
                    // it as selected.
                    if (!Iterations.Any(item => item.Path == WorkItem.IterationPath))
                    {
                        Iterations.Add(new IterationUiModel
                        {
                            Path = WorkItem.IterationPath,
                            Name = WorkItem.IterationPath
                        });

                        // A new list instance is assigned because SetProperty only raises a change
                        // when the reference differs. Adding to the existing list alone would not
                        // refresh the binding.
                        Iterations = new List<IterationUiModel>(Iterations);
                    }

                    ChosenIteration = Iterations.FirstOrDefault(iteration => iteration.Path == WorkItem.IterationPath);
                }
            }
            catch (Exception e)
            {
                HandleError(e, e.Message);
            }
        }

        /// <summary>
        /// States are filled before members; both read WorkItem, so it must already be assigned.
        /// </summary>
        private void SetWorkItemDetails()
        {
            SetStates();
            SetMembers();
        }

        /// <summary>
        /// An existing item (Id above 0) may move to any state its type supports, while a new item
        /// is offered only its current state. The state is captured first and written back after
        /// AvailableStates is replaced. This way the item keeps its state even if a bound picker
        /// resets its selection when the source changes.
        /// </summary>
        private void SetStates()
        {
            var savedState = WorkItem.StateModel;

            var states = new ObservableRangeCollection<WorkItemStateModel>();
            if (WorkItem.Id > 0)
                states.AddRange(WorkItem.TypeModel.SupportedStates);
            else
                states.Add(WorkItem.StateModel);

            AvailableStates = new ObservableRangeCollection<WorkItemStateModel>(states);
            WorkItem.StateModel = savedState;
        }

        /// <summary>
        /// Returns the project's members with a new Unassigned entry inserted at index 0.
        /// SetMembers relies on that position to find the placeholder.
        /// </summary>
        private ObservableCollection<TeamMemberModel> GetAvailableMembers()
        {
            var availableMembers = Settings.CurrentProject.ProjectDetails.MembersList;
            var unassigned = new TeamMemberModel { DisplayName = BaseStringResources.Unassigned };
            availableMembers.Insert(0, unassigned);
            return availableMembers;
        }

        /// <summary>
        /// Each people field is matched to the member with the same Descriptor and set to that
        /// member object, so the value is the same instance held in AvailableMembersList. Any field
        /// with no match falls back to the Unassigned entry at index 0. After this runs, none of
        /// these fields is null; CreateWorkItemCommand then turns an Unassigned assignee back into
        /// null.
        /// </summary>
        private void SetMembers()
        {
            var availableMembers = GetAvailableMembers();
            var unassigned = availableMembers.FirstOrDefault();
            var assignedTo = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.AssignedTo?.Descriptor);
            var calledBy = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.CalledBy?.Descriptor);
            var subjectMatterExpert1 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.SubjectMatterExpert1?.Descriptor);
            var subjectMatterExpert2 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.SubjectMatterExpert2?.Descriptor);
            var subjectMatterExpert3 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.SubjectMatterExpert3?.Descriptor);
            var requiredAttendee1 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee1?.Descriptor);
            var requiredAttendee2 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee2?.Descriptor);
            var requiredAttendee3 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee3?.Descriptor);
            var requiredAttendee4 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee4?.Descriptor);
            var requiredAttendee5 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee5?.Descriptor);
            var requiredAttendee6 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee6?.Descriptor);
            var requiredAttendee7 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee7?.Descriptor);
            var requiredAttendee8 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.RequiredAttendee8?.Descriptor);
            var optionalAttendee1 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee1?.Descriptor);
            var optionalAttendee2 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee2?.Descriptor);
            var optionalAttendee3 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee3?.Descriptor);
            var optionalAttendee4 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee4?.Descriptor);
            var optionalAttendee5 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee5?.Descriptor);
            var optionalAttendee6 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee6?.Descriptor);
            var optionalAttendee7 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee7?.Descriptor);
            var optionalAttendee8 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.OptionalAttendee8?.Descriptor);
            var actualAttendee1 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee1?.Descriptor);
            var actualAttendee2 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee2?.Descriptor);
            var actualAttendee3 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee3?.Descriptor);
            var actualAttendee4 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee4?.Descriptor);
            var actualAttendee5 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee5?.Descriptor);
            var actualAttendee6 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee6?.Descriptor);
            var actualAttendee7 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee7?.Descriptor);
            var actualAttendee8 = availableMembers.FirstOrDefault(v => v.Descriptor == WorkItem?.ActualAttendee8?.Descriptor);

            WorkItem.AvailableMembersList = new ObservableRangeCollection<TeamMemberModel>(availableMembers);
            WorkItem.AssignedTo = assignedTo ?? unassigned;
            WorkItem.CalledBy = calledBy ?? unassigned;
            WorkItem.SubjectMatterExpert1 = subjectMatterExpert1 ?? unassigned;
            WorkItem.SubjectMatterExpert2 = subjectMatterExpert2 ?? unassigned;
            WorkItem.SubjectMatterExpert3 = subjectMatterExpert3 ?? unassigned;
            WorkItem.RequiredAttendee1 = requiredAttendee1 ?? unassigned;
            WorkItem.RequiredAttendee2 = requiredAttendee2 ?? unassigned;
            WorkItem.RequiredAttendee3 = requiredAttendee3 ?? unassigned;
            WorkItem.RequiredAttendee4 = requiredAttendee4 ?? unassigned;
            WorkItem.RequiredAttendee5 = requiredAttendee5 ?? unassigned;
            WorkItem.RequiredAttendee6 = requiredAttendee6 ?? unassigned;
            WorkItem.RequiredAttendee7 = requiredAttendee7 ?? unassigned;
            WorkItem.RequiredAttendee8 = requiredAttendee8 ?? unassigned;
            WorkItem.OptionalAttendee1 = optionalAttendee1 ?? unassigned;
            WorkItem.OptionalAttendee2 = optionalAttendee2 ?? unassigned;
            WorkItem.OptionalAttendee3 = optionalAttendee3 ?? unassigned;
            WorkItem.OptionalAttendee4 = optionalAttendee4 ?? unassigned;
            WorkItem.OptionalAttendee5 = optionalAttendee5 ?? unassigned;
            WorkItem.OptionalAttendee6 = optionalAttendee6 ?? unassigned;
            WorkItem.OptionalAttendee7 = optionalAttendee7 ?? unassigned;
            WorkItem.OptionalAttendee8 = optionalAttendee8 ?? unassigned;
            WorkItem.ActualAttendee1 = actualAttendee1 ?? unassigned;
            WorkItem.ActualAttendee2 = actualAttendee2 ?? unassigned;
            WorkItem.ActualAttendee3 = actualAttendee3 ?? unassigned;
            WorkItem.ActualAttendee4 = actualAttendee4 ?? unassigned;
            WorkItem.ActualAttendee5 = actualAttendee5 ?? unassigned;
            WorkItem.ActualAttendee6 = actualAttendee6 ?? unassigned;
            WorkItem.ActualAttendee7 = actualAttendee7 ?? unassigned;
            WorkItem.ActualAttendee8 = actualAttendee8 ?? unassigned;
        }

        /// <summary>
        /// The link is added to the group whose GroupType matches its relation type, or to a new
        /// group when there is none. It is also recorded in the pending list for the next save.
        /// </summary>
        private void AddNewLink(LinkUiModel link)
        {
            var existingGroup = LinksGroupedList.FirstOrDefault(group => group.GroupType == link.RelationType.RelationType);

            FetchLinkSyncList(link);

            if (existingGroup != null)
                existingGroup.Add(link);
            else
                LinksGroupedList.Add(new LinkGroupUiModel(new ObservableCollection<LinkUiModel> { link }));
        }

        /// <summary>
        /// Only a link found in a displayed group is processed. It is flagged with Remove before it
        /// goes into the pending list, so a server-side link is sent as a deletion. A group left
        /// empty is dropped from the list.
        /// </summary>
        private void RemoveLink(LinkUiModel link)
        {
            var linkGroup = LinksGroupedList.FirstOrDefault(group => group.Contains(link));

            if (linkGroup != null)
            {
                linkGroup.Remove(link);
                link.Remove = true;

                FetchLinkSyncList(link);

                if (linkGroup.Count == 0)
                    LinksGroupedList.Remove(linkGroup);
            }
        }

        /// <summary>
        /// Toggles the pending list by linked work item id. If no entry shares the id, the link is
        /// added; if one does, that entry is removed and the new link is not stored. For example,
        /// adding a link to item 42 and then removing it before saving leaves no entry for 42, so
        /// nothing about it is sent.
        /// </summary>
        private void FetchLinkSyncList(LinkUiModel newLink)
        {
            var existingLink = _linksSynkList.FirstOrDefault(link => link.LinkedWorkItem?.Id == newLink.LinkedWorkItem.Id);

            if (existingLink != null)
                _linksSynkList.Remove(existingLink);
            else
                _linksSynkList.Add(newLink);
        }

        /// <summary>
        /// Fetches icons on the thread pool without awaiting them, so the links list appears at
        /// once. Each linked item's IconSource is set as its own request finishes.
        /// </summary>
        private void LoadWorkItemIcons(IEnumerable<WorkItemUiModel> workItems)
        {
            Task.Run(async () =>
            {
                await Task.WhenAll(
                    workItems.Select(async workItem =>
                    {
                        var iconSource = await _workItemsDataManager.GetIconSource(workItem.TypeModel.IconName, workItem.TypeModel.Color.GetHexString());
                        workItem.IconSource = iconSource.Data;
                    }));
            });
        }

        /// <summary>
        /// Opens another instance of this same page for the linked work item; a null link or a link
        /// with no linked item is ignored.
        /// </summary>
        private async void LinkTapped(LinkUiModel selectedLink)
        {
            if (selectedLink?.LinkedWorkItem != null)
            {
                await NavigationService.Navigate<NewWorkItemPageViewModel>(new NavigationParameters
                {
                    { NavigationExtention.WorkItemUiModelNavigationParameter, selectedLink.LinkedWorkItem }
                });
            }
        }

        /// <summary>
        /// Loads the item's links from the server and rebuilds the grouped list. The loading
        /// indicator is shown only when the caller asks for it. The flag is cleared both on success
        /// and after an error.
        /// </summary>
        private async Task FetchLinks(bool showLoading)
        {
            try
            {
                IsLinksListLoading = showLoading;

                var response = await _workItemsDataManager.GetWorkItemLinks(Settings.CurrentOrganization?.OrganizationName, WorkItem.Id);

                // Links are numbered in server order: 0, 1, 2 and so on.
                if (response.Data?.ToList().Count > 0)
                {
                    var count = 0;
                    foreach (var link in response.Data)
                    {
                        link.LinkIndex = count++;
                    }
                }

                // An empty or missing result leaves the current grouped list as it is. Otherwise
                // links are grouped by relation type name, and the groups are sorted by their
                // title.
                if (response?.Data?.ToList().Count > 0)
                {
                    LoadWorkItemIcons(response.Data.Select(link => link.LinkedWorkItem));

                    LinksGroupedList = new ObservableCollection<LinkGroupUiModel>(
                        response.Data.GroupBy(link => link.RelationType.Name)
                        .Select(group => new LinkGroupUiModel(new ObservableCollection<LinkUiModel>(group)))
                        .OrderBy(group => group.GroupTitle));
                }

                IsLinksListLoading = false;
            }
            catch (Exception e)
            {
                IsLinksListLoading = false;
                HandleError(e, e.Message);
            }
        }
    }
}
