/*
 * A plain option bag with no logic. Only ProjectName has a default, an empty string, so the lists
 * stay null, StartDateTime stays DateTime.MinValue and MaxPageSize stays 0 until set.
 */
using System;
using System.Collections.Generic;
using LantaTix.Base.Models.ApiModels.Enums;

namespace LantaTix.Base.Models.ApiModels.FilterModels
{
    public class WorkItemRevisionsFilterOptions
    {
        #region Properties

        public string ProjectName { get; set; } = string.Empty;

        public IList<string> Fields { get; set; }

        public WorkItemExpandParameterEnum Expand { get; set; }

        public IList<string> Types { get; set; }

        public DateTime StartDateTime { get; set; }

        public bool IncludeDeleted { get; set; }

        public bool IncludeLatestOnly { get; set; }

        public bool IncludeDiscussionChabnesOnly { get; set; }

        public int MaxPageSize { get; set; }
        #endregion
    }
}
