using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels
{
    /// <summary>
    /// A list answer of the service: the items under "value" and their number.
    /// </summary>
    public class ItemsContainerApiModel<T>
    {
        #region Properties

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("value")]
        public IList<T> Items { get; set; }

        #endregion
    }

    /// <summary>
    /// An answer holding a single value.
    /// </summary>
    public class SingleValueApiModel<T>
    {
        [JsonProperty("value")]
        public T Value { get; set; }
    }
}
