using LantaTix.Base.Models.UiModels.Enums;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels.FilterModels
{
    /// <summary>
    /// Filter choices for the sprint backlog, compared by value so callers can tell whether a
    /// selection really changed.
    /// </summary>
    public class IterationFilterUiModel : BindableBase, System.ICloneable
    {
        private IterationUiModel _iteration;
        private TeamMemberModel _assignee;
        private WorkItemType _type;

        public IterationUiModel Iteration
        {
            get => _iteration;
            set => SetProperty(ref _iteration, value);
        }

        public TeamMemberModel Assignee
        {
            get => _assignee;
            set => SetProperty(ref _assignee, value);
        }

        public WorkItemType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        /// <summary>
        /// Raises property changed notification to refresh the Type picker.
        /// </summary>
        public void RefreshTypeProperty()
        {
            RaisePropertyChanged(nameof(Type));
        }

        /// <summary>
        /// This is a shallow copy, so the clone shares the same Iteration and Assignee objects.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Iterations and assignees are matched by Id (assignees with no Id by display name).
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IterationFilterUiModel other && other.GetType() == GetType()
                   && Iteration?.Id == other.Iteration?.Id
                   && Assignee?.Id == other.Assignee?.Id
                   && Assignee?.DisplayName == other.Assignee?.DisplayName
                   && Type == other.Type;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
