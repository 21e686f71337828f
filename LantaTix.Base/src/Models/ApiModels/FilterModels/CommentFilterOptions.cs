using LantaTix.Base.Models.ApiModels.Enums;

namespace LantaTix.Base.Models.ApiModels.FilterModels
{
    /// <summary>
    /// Options for reading comments of a work item; MaxNumber is a plain int, so zero is left as
    /// zero here.
    /// </summary>
    public class CommentFilterOptions
    {
        #region Properties

        public int MaxNumber { get; set; }

        public bool IncludeDeleted { get; set; }

        public CommentExpandParameterEnum Expand { get; set; }

        /// <summary>
        /// Задает порядок сортировки возвращаемых комментариев (сначала старые или нвоые)
        /// </summary>
        public OrderParameterrEnum Order { get; set; }
        #endregion
    }
}
