/*
 * Picks the template for a taskboard item. ParentTemplate is used when the item's parent work item
 * has an Id other than -1, and UnparentedTemplate otherwise.
 */
using Xamarin.Forms;
using LantaTix.Base.Models.UiModels;

namespace LantaTix.Core.Selectors
{
    public class ParentWorkItemSelector : DataTemplateSelector
    {
        public DataTemplate ParentTemplate { get; set; }
        public DataTemplate UnparentedTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var workItem = (TaskboardItemUiModel)item;
            // An Id of -1 is what marks the item as having no parent.
            if (workItem.ParentWorkItem.Id != -1)
            {
                return ParentTemplate;
            }
            return UnparentedTemplate;
        }
    }
}
