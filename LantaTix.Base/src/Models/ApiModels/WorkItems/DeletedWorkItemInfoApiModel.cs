using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// Answer to a delete: the id of the removed work item.
    /// </summary>
    public class DeletedWorkItemInfoApiModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
