using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Base.Models.UiModels.FilterModels
{
    /// <summary>
    /// One page of a work item search: text, sort, state filter and paging.
    /// </summary>
    public class SearchOptionsModel
    {
        public string SearchText { get; set; }
        public SortByOptions SortBy { get; set; }
        public SortById SortById { get; set; }
        public WorkItemState FilterByState { get; set; }
        public bool ShowCompletedWorkItems { get; set; }
        public long Skip { get; set; }
        public long Top { get; set; }
    }
}
