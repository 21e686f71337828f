/*
 * Builds a new work item from the type the user picks and opens the new-work-item page with it.
 * The list of types arrives as a navigation parameter and is copied into WorkItemTypeList in
 * InitializeAsync. GoToDetailCommand fills in defaults for the chosen type before navigating, and
 * CancelCommand closes the popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LantaTix.Base.Extensions;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.ViewModels.Common;
using Prism.Navigation;

namespace LantaTix.Core.ViewModels.Popups
{
    public class SelectWorkItemTypePopupViewModel : BaseViewModel
    {
        private ICommand _goToDetailCommand;
        private ICommand _cancelCommand;
        private ObservableCollection<WorkItemTypeModel> _workItemTypeList;

        public SelectWorkItemTypePopupViewModel(INavigationService navigationService)
            : base(navigationService)
        {
        }

        public ObservableCollection<WorkItemTypeModel> WorkItemTypeList
        {
            get => _workItemTypeList;
            set => SetProperty(ref _workItemTypeList, value);
        }

        /// <summary>
        /// Created on first read and then cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand GoToDetailCommand => _goToDetailCommand ?? (_goToDetailCommand = new SerialCommand<WorkItemTypeModel>(async type =>
        {
            var model = new WorkItemUiModel
            {
                TypeModel = type,
                StateModel = type.SupportedStates.FirstOrDefault(v => v.Category == WorkItemCategory.Proposed),
                AreaPath = Settings.CurrentProject.Name,
                Tags = new ObservableRangeCollection<string>(),
            };
            // Defaults the priority to the second entry of AvailablePriorities, not the first.
            model.Priority = model.AvailablePriorities[1];

            // The model is handed over under ConstantHelper.WorkItemUiModel, so the new-work-item
            // page must read that same key.
            await NavigationService.Navigate<NewWorkItemPageViewModel>(new NavigationParameters { { ConstantHelper.WorkItemUiModel, model }, });
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new SerialCommand(async () =>
        {
            await NavigationService.GoBackAsync();
        }));

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // The key is the literal "ObservableCollection". If it is missing or holds another
            // type, WorkItemTypeList keeps its previous value.
            if (parameters.TryGetValue("ObservableCollection",
                out ObservableCollection<WorkItemTypeModel> workItemTypeList))
            {
                // Copies the items into a new collection, so adding or removing items here does
                // not change the caller's collection.
                WorkItemTypeList = new ObservableCollection<WorkItemTypeModel>(workItemTypeList);
            }
        }
    }
}
