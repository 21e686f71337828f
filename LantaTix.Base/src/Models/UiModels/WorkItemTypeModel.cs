/*
 * Describes one work item type: its WorkItemType, color, icon url and icon name, an IsDisabled
 * flag and the states it supports. Each property raises PropertyChanged through SetProperty when
 * its value changes.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class WorkItemTypeModel : BindableBase
    {
        private WorkItemType _type;
        /// <summary>
        /// Until set, the color is default(Color), which is Color.Empty.
        /// </summary>
        private Color _color;
        private string _iconUrl;
        private bool _isDisabled;
        /// <summary>
        /// Null until assigned; replacing it notifies, but edits inside the collection raise only
        /// its CollectionChanged.
        /// </summary>
        private ObservableCollection<WorkItemStateModel> _supportedStates;
        private string _iconName;

        public WorkItemType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public string IconUrl
        {
            get => _iconUrl;
            set => SetProperty(ref _iconUrl, value);
        }

        public bool IsDisabled
        {
            get => _isDisabled;
            set => SetProperty(ref _isDisabled, value);
        }

        public ObservableCollection<WorkItemStateModel> SupportedStates
        {
            get => _supportedStates;
            set => SetProperty(ref _supportedStates, value);
        }

        public string IconName
        {
            get => _iconName;
            set => SetProperty(ref _iconName, value);
        }
    }
}
