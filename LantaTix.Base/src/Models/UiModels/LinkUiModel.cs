/*
 * Builds link groups for display. LinkGroupUiModel copies a collection of links into a new
 * observable collection and takes its title and type from the first link's RelationType.
 * LinkUiModel holds one link: the linked work item, relation type, uri, comment and two plain
 * markers, Remove and LinkIndex.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LantaTix.Base.Models.ApiModels.Enums;
using Prism.Mvvm;
using Xamarin.Forms.Internals;

namespace LantaTix.Base.Models.UiModels
{
    public class LinkGroupUiModel : ObservableCollection<LinkUiModel>
    {
        public LinkGroupUiModel(ObservableCollection<LinkUiModel> group) : base(group)
        {
            // An empty group leaves GroupTitle null and GroupType at None.
            if (group?.Count > 0)
            {
                // Only the first link is read, so later links with another relation type do not
                // change the group's title or type.
                GroupTitle = group.FirstOrDefault().RelationType?.Name;
                // A first link without RelationType also falls back to None.
                GroupType = group.FirstOrDefault().RelationType?.RelationType ?? WorkItemRelationTypeEnum.None;
            }

       }

        public string GroupTitle { get; set; }
        public WorkItemRelationTypeEnum GroupType { get; set; }
    }

    public class LinkUiModel : BindableBase, System.ICloneable
    {
        private WorkItemUiModel _linkedWorkItem;

        public WorkItemUiModel LinkedWorkItem
        {
            get => _linkedWorkItem;
            set => SetProperty(ref _linkedWorkItem, value);
        }


        public RelationTypeUiModel RelationType { get; set; }

        public string Uri { get; set; }
        public string Comment { get; set; }
        public bool Remove { get; set; }
        public int LinkIndex { get; set; }
        /// <summary>
        /// Shallow copy: the clone shares LinkedWorkItem and RelationType with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
