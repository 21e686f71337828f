/*
 * The dates are nullable, so missing or null dates stay null and do not become DateTime.MinValue;
 * the time frame is kept as raw text.
 */
using System;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.Iterations
{
    #region using

    #endregion

    public class IterationAttributesApiModel
    {
        #region Properties

        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("finishDate")]
        public DateTime? FinishDate { get; set; }

        [JsonProperty("timeFrame")]
        public string TimeFrame { get; set; }

        #endregion
    }
}
