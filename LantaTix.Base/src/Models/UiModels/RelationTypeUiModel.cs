/*
 * Pairs a display Name with a WorkItemRelationTypeEnum value, both notifying bindings.
 * LinkGroupUiModel reads both from a group's first link to set its title and type.
 */
using LantaTix.Base.Models.ApiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class RelationTypeUiModel : BindableBase
    {
        private string _name;
        private WorkItemRelationTypeEnum _relationType;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public WorkItemRelationTypeEnum RelationType
        {
            get => _relationType;
            set => SetProperty(ref _relationType, value);
        }
    }
}
