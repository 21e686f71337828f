using System.Collections.Generic;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.FilterModels
{
    #region using

    #endregion

    /// <summary>
    /// Serialized as the body of a search request; keys starting with "$" follow the paging and
    /// ordering names the service expects.
    /// </summary>
    public class SearchOptionsApiModel
    {
        #region Properties

        /// <summary>
        /// Текст поиска для теста
        /// </summary>
        [JsonProperty("searchText")]
        public string SearchText { get; set; }

        /// <summary>
        /// Параметр для пагинации
        /// </summary>
        [JsonProperty("$skip")]
        public long Skip { get; set; }

        /// <summary>
        /// Параметр для пагинации
        /// </summary>
        [JsonProperty("$top")]
        public long Top { get; set; }

        /// <summary>
        /// Фильтры для различных полей
        /// </summary>
        [JsonProperty("filters")]
        public Filters Filters { get; set; }

        /// <summary>
        /// Each entry sorts by one field; the array order gives the sort priority.
        /// </summary>
        [JsonProperty("$orderBy")]
        public OrderBy[] OrderBy { get; set; }

        /// <summary>
        /// Актуально для поиска в Wiki. Включать ли в ответ информацию о числе записей в wiki по определенным параметрам запроса
        /// </summary>
        [JsonProperty("includeFacets")]
        public bool IncludeFacets { get; set; }

        #endregion
    }

    /// <summary>
    /// Only the state field can be filtered here; a null list is serialized as null.
    /// </summary>
    public class Filters
    {
        #region Properties

        // ReSharper disable once InconsistentNaming
        [JsonProperty("System.State")]
        public IList<string> SystemState { get; set; }

        #endregion
    }

    /// <summary>
    /// One sort clause of a search request.
    /// </summary>
    public class OrderBy
    {
        #region Properties

        [JsonProperty("field")]
        public string Field { get; set; }

        /// <summary>
        /// Принимает value or "asc" or "desc"
        /// </summary>
        [JsonProperty("sortOrder")]
        public string SortOrder { get; set; }

        #endregion
    }
}
