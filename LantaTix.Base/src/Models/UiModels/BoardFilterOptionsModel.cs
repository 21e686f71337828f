/*
 * Holds the filter chosen for a board: board id, work item type, backlog category, assignee and
 * iteration. Each setting raises PropertyChanged through SetProperty when its value changes.
 * Equals compares two filters field by field so callers can tell whether the selection changed.
 * Clone lets a filter be copied before it is edited.
 */
using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class BoardFilterOptionsModel : BindableBase, System.ICloneable
    {
        private string _boardId;
        private WorkItemType _type;
        private BacklogCategory _backlogCategory;
        private TeamMemberModel _assignee;
        private string _iteration;

        public string BoardId
        {
            get => _boardId;
            set => SetProperty(ref _boardId, value);
        }

        public WorkItemType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public BacklogCategory BacklogCategory
        {
            get => _backlogCategory;
            set => SetProperty(ref _backlogCategory, value);
        }

        public TeamMemberModel Assignee
        {
            get => _assignee;
            set => SetProperty(ref _assignee, value);
        }
        public string Iteration
        {
            get => _iteration;
            set => SetProperty(ref _iteration, value);
        }


        /// <summary>
        /// Raises property changed notification to refresh Type Property in TaskPageView
        /// </summary>
        public void RefreshTypeProperty()
        {
            // Raises the event even though _type is unchanged, a case SetProperty would skip
            // because the value is equal.
            RaisePropertyChanged(nameof(Type));
        }

        public object Clone()
        {
            // Shallow copy, so the clone and the original share the same Assignee instance.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Objects of any other runtime type, subclasses included, are never equal; within this
        /// type all five settings must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != GetType()) return false;

            var secondModel = (BoardFilterOptionsModel)obj;

            if (BoardId != secondModel.BoardId)
                return false;

            if (Type != secondModel.Type)
                return false;

            if (BacklogCategory != secondModel.BacklogCategory)
                return false;

            // Assignees are matched by Id only, through null-conditional access, so two null
            // assignees are equal and so are a null assignee and one whose Id is null.
            if (Assignee?.Id != secondModel.Assignee?.Id)
                return false;

            if (Iteration != secondModel.Iteration)
                return false;

            return true;
        }
    }
}
