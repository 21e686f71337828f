/*
 * Plain record of a column's State, name and id, plus a parent work item and a ParentChanged flag,
 * with no change notification.
 */
namespace LantaTix.Base.Models.UiModels
{
    public class TaskboardInfoModel
    {
        public string State { get; set; }
        public string ColumnName { get; set; }
        public string ColumnId { get; set; }
        public bool ParentChanged { get; set; }
        public WorkItemUiModel ParentItem { get; set; }
    }
}
