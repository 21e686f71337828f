/*
 * Converts relation types and links between API and UI models, and turns UI link edits into patch
 * operations on a work item's relations. Single-item converters return a blank model on null
 * input. List converters return a fresh empty list for null or empty input, and otherwise a lazy
 * Select that repeats the conversion on each enumeration. ToOperationModel picks remove or add
 * from the link's Remove flag.
 */
using System.Collections.Generic;
using System.Linq;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using static LantaTix.Base.Helpers.Settings;

namespace LantaTix.Core.Mappers
{
	public static class RelationsDataMapper
	{
		public static RelationTypeUiModel ToRelationTypeUiModel(this RelationTypeApiModel relationTypeApiModel)
		{
			if (relationTypeApiModel == null)
			{
				return new RelationTypeUiModel();
			}

			return new RelationTypeUiModel
			{
				Name = relationTypeApiModel.Name,
				RelationType = relationTypeApiModel.Type.ToTypeEnum()
			};
		}

		public static IEnumerable<RelationTypeUiModel> ToRelationTypeUiModelList(this IEnumerable<RelationTypeApiModel> relationTypeApiModels)
		{
			// ToList copies the whole sequence only to count it.
			if (relationTypeApiModels != null && relationTypeApiModels.ToList().Count > 0)
			{
				return relationTypeApiModels.Select(apiModel => apiModel.ToRelationTypeUiModel());
			}

			return new List<RelationTypeUiModel>();
		}

		public static LinkUiModel ToLinkUiModel(this LinkApiModel linkApiModel)
		{
			if (linkApiModel == null)
			{
				return new LinkUiModel();
			}

			// The link's name comes from its Attributes, and its relation enum comes from the Type
			// string through ToTypeEnum.
			return new LinkUiModel
			{
				RelationType = new RelationTypeUiModel
				{
					Name = linkApiModel.Attributes.Name,
					RelationType = linkApiModel.Type.ToTypeEnum()
				},
				Uri = linkApiModel.Uri
			};
		}

		public static IEnumerable<LinkUiModel> ToLinkUiModelList(this IEnumerable<LinkApiModel> linkApiModels)
		{
			if (linkApiModels != null && linkApiModels.ToList().Count > 0)
			{
				return linkApiModels.Select(apiModel => apiModel.ToLinkUiModel());
			}

			return new List<LinkUiModel>();
		}

		public static OperationApiModel ToOperationModel(this LinkUiModel link)
		{
			if (link == null)
			{
				return new OperationApiModel();
			}

			var operationApiModel = new OperationApiModel();

			// A removal addresses the relation by its position: LinkIndex 2 gives the path
			// "/relations/2", with no value.
			if (link.Remove)
			{
				operationApiModel.Value = null;
				operationApiModel.Path = "/relations" + $"/{link.LinkIndex}";
				operationApiModel.Operation = "remove";
			}
			else
			{
				// In JSON Patch, "-" appends to the end of the relations array.
				operationApiModel.Path = "/relations/-";
				operationApiModel.Operation = "add";
				// The target URL is the fixed work-items URL followed by the linked item's id, so
				// id 42 ends in "/42". The relation name comes from GetTypename.
				operationApiModel.Value = new WorkItemLinkApiModel
				{
					RelationType = link.RelationType.RelationType.GetTypename(),
					WorkItemUrl = "https://dev.azure.com/_apis/wit/workitems" + $"/{link.LinkedWorkItem.Id}",
					Attributes = new Attributes
					{
						Comment = link.Comment
					}
				};
			}

			return operationApiModel;
		}

		public static IEnumerable<OperationApiModel> ToOperationApiModelList(this IEnumerable<LinkUiModel> links)
		{
			if (links != null && links.ToList().Count > 0)
			{
				// Operations keep the order of the links, which matters for index-based removals.
				return links.Select(link => link.ToOperationModel());
			}

			return new List<OperationApiModel>();
		}
	}
}
