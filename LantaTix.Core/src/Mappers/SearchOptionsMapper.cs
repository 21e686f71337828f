/*
 * Builds the search request for the current project from the UI search options, reading the global
 * CurrentProject setting. The sort field comes from the enum mapper. The state filter comes either
 * from one explicit state or, when completed items are hidden, from every state of the project's
 * process type that is not in the Completed category.
 */
using System.Collections.Generic;
using System.Linq;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.UiModels.FilterModels;
using LantaTix.Base.Models.UiModels.Enums;
using static LantaTix.Base.Helpers.Settings;
using LantaTix.Core.Helpers;

namespace LantaTix.Core.Mappers
{
	public static class SearchOptionsMapper
	{
		public static SearchOptionsApiModel ToSearchOptionsApiModel(this SearchOptionsModel uiModel)
		{
			var projectName = CurrentProject?.Name;
			// Any SortById but Descending sorts ascending.
			var sortOrder = uiModel.SortById != SortById.Descending ? "ASC" : "DESC";
			var orderBy = new OrderBy
			{
				Field = EnumsMapper.SortByOptionToField(uiModel.SortBy),
				SortOrder = sortOrder
			};

			var filters = new Filters
			{
				SystemState = new List<string>()
			};

			// An explicit state filter overrides ShowCompletedWorkItems. If neither applies,
			// SystemState stays empty.
			if (uiModel.FilterByState != WorkItemState.Unspecified)
			{
				filters.SystemState.Add(EnumsMapper.WorkItemStateToKey(uiModel.FilterByState));
			}
			else if (uiModel.ShowCompletedWorkItems == false)
			{
				var processType = CurrentProject.ProjectDetails.ProjectProcessType;
				var states = EnumsMapper.ProcessTypeToStates(processType);

				// States are kept only when their category under the current process type is not
				// Completed, and each is added as its key.
				states.Where(v => EnumsMapper.WorkItemStateToCategory(v, processType) != WorkItemCategory.Completed)
					.ToList()
					.ForEach(state =>
					{
						filters.SystemState.Add(EnumsMapper.WorkItemStateToKey(state));
					});
			}

			// Empty search text falls back to the project name, and facets are never requested.
			return new SearchOptionsApiModel
			{
				SearchText = string.IsNullOrEmpty(uiModel.SearchText) ? projectName : uiModel.SearchText,
				Top = uiModel.Top,
				Skip = uiModel.Skip,
				OrderBy = new[] { orderBy },
				Filters = filters,
				IncludeFacets = false
			};
		}
	}
}
