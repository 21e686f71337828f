/*
 * Describes one work item state as a Name, a System.Drawing Color and a WorkItemCategory, each
 * notifying bindings through SetProperty when changed. Color is a struct, so the change check
 * compares values.
 */
using System.Drawing;
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class WorkItemStateModel : BindableBase
    {
        private string _name;
        private Color _color;
        private WorkItemCategory _category;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public WorkItemCategory Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }
    }
}
