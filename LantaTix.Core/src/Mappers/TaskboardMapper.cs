/*
 * Maps taskboard item info and board columns from API to UI models. Single-item mappers return
 * blank models on null input. The column list mapper returns an empty list for null or empty
 * input, and otherwise a lazy projection that repeats the mapping on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;

namespace LantaTix.Core.Mappers
{
	public static class TaskboardMapper
	{
		public static TaskboardInfoModel ToTaskboardInfoModel(this TaskboardWorkItemInfoApiModel taskboardWorkItemApiModel)
		{
			if (taskboardWorkItemApiModel == null)
			{
				return new TaskboardInfoModel();
			}

			return new TaskboardInfoModel
			{
				ColumnId = taskboardWorkItemApiModel.ColumnId,
				ColumnName = taskboardWorkItemApiModel.ColumnName,
				State = taskboardWorkItemApiModel.State
			};
		}

		public static BoardColumnModel ToBoardColumnModel(this BoardColumnApiModel boardColumnApiModel)
		{
			if (boardColumnApiModel == null)
			{
				return new BoardColumnModel();
			}

			// A column's State comes from its first mapping only. It is null when Mappings is null
			// or empty.
			return new BoardColumnModel
			{
				Name = boardColumnApiModel.Name,
				State = boardColumnApiModel.Mappings?.FirstOrDefault()?.State
			};
		}

		public static IEnumerable<BoardColumnModel> ToBoardColumnModelList(this IEnumerable<BoardColumnApiModel> boardColumnApiModels)
		{
			// Count() enumerates the sequence once just to test whether it is empty.
			if (boardColumnApiModels != null && boardColumnApiModels.Count() > 0)
			{
				return boardColumnApiModels.Select(column => column.ToBoardColumnModel());
			}

			return new List<BoardColumnModel>();
		}
	}
}
