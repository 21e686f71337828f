/*
 * Converts iteration API models into UI models and pairs related work items into source and target
 * UI tuples for display. The single-iteration mapper never returns null, and the list mapper
 * applies it lazily through Select. The relation mapper reads the global TeamSettings and
 * CurrentProject settings to decide which target types are shown on their own as parents. It
 * returns a materialized list, unlike the lazy list mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LantaTix.Base.Extensions;
using LantaTix.Base.Models.ApiModels.Iterations;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Core.Helpers;
using static LantaTix.Base.Helpers.Settings;

namespace LantaTix.Core.Mappers
{
	public static class IterationsMapper
	{
		public static IterationUiModel ToIterationUiModel(this IterationApiModel iterationApiModel)
		{
			// Null input yields a blank IterationUiModel, so the result is never null.
			if (iterationApiModel == null)
			{
				return new IterationUiModel();
			}

			var result = new IterationUiModel
			{
				Id = iterationApiModel.Id,
				Name = iterationApiModel.Name,
				Path = iterationApiModel.Path,
				Url = iterationApiModel.Url
			};

			// Without attributes, the dates and sprint status stay at their defaults.
			if (iterationApiModel.Attributes != null)
			{
				result.FinishDate = iterationApiModel.Attributes?.FinishDate;
				result.StartDate = iterationApiModel.Attributes?.StartDate;
				result.SprintStatus = iterationApiModel.Attributes.TimeFrame.ToSprintStatusEnum();
			}

			return result;
		}

		public static IEnumerable<IterationUiModel> ToIterationUiModelList(this IEnumerable<IterationApiModel> iterationApiModels)
		{
			// Count() enumerates the source once just to test emptiness. The returned Select is
			// lazy, so each enumeration builds new UI objects.
			if (iterationApiModels != null && iterationApiModels.Count() > 0)
			{
				return iterationApiModels.Select(iterationApiModel => iterationApiModel.ToIterationUiModel());
			}

			return new List<IterationUiModel>();
		}

		/// <summary>
		/// Pairs the source and target work items of each relation as UI models, looked up among the related work items retrieved by the caller.
		/// A relation without a source yields the root item alone; a target of a type that should be a parent yields the target alone.
		/// </summary>
		public static IEnumerable<Tuple<WorkItemUiModel, WorkItemUiModel>> ToWorkItemUiModelRelations(this IEnumerable<WorkItemRelationApiModel> relations, IEnumerable<WorkItemApiModel> relatedWorkItems)
		{
			// Both inputs are copied to lists so that the repeated FirstOrDefault lookups below do
			// not re-enumerate the caller's sequences.
			var workItemApiModels = relatedWorkItems.ToList();
			var relationsList = relations.ToList();

			if (relationsList != null && relationsList.Count() > 0 && workItemApiModels?.Count() > 0)
			{
				// The list of parent-only types depends on how the team treats bugs and on the
				// project's process type.
				var itemsThatShouldBeParent = WorkItemsStatesHelper.GetBannedWorkItems(TeamSettings.BugsBehavior, CurrentProject.ProjectDetails.ProjectProcessType);

				return relationsList.Select(relation =>
					  {
						  // A relation with no source id makes its target a root, giving (root,
						  // null). Root is null if the target id is not among the retrieved items.
						  if (string.IsNullOrEmpty(relation.Source?.Id))
						  {
							  // Ids are compared as strings, because each work item's Id is
							  // converted with ToString to match the relation's string id.
							  var root = workItemApiModels.FirstOrDefault(workItem => workItem.Id.ToString() == relation.Target?.Id)
								  ?.ToWorkItemModel();

							  return new Tuple<WorkItemUiModel, WorkItemUiModel>(root, null);
						  }

						  var source = workItemApiModels.FirstOrDefault(workItem => workItem.Id.ToString() == relation.Source?.Id)
											   ?.ToWorkItemModel();
						  var target = workItemApiModels.FirstOrDefault(workItem => workItem.Id.ToString() == relation.Target?.Id)
											   ?.ToWorkItemModel();

						  // A target that was not among the retrieved items leaves the source alone.
						  if (target == null)
						  {
							  return new Tuple<WorkItemUiModel, WorkItemUiModel>(source, null);
						  }

						  // List.Find returns the first type in the list equal to the target's
						  // type. Any result other than Unspecified sends the target back alone as
						  // (target, null).
						  if (itemsThatShouldBeParent.Find(item => item == target.TypeModel.Type) != Base.Models.UiModels.Enums.WorkItemType.Unspecified)
						  {
							  return new Tuple<WorkItemUiModel, WorkItemUiModel>(target, null);
						  }
						  else if (!(target.Links?.Count > 0))
						  {
							  target.Links = new System.Collections.ObjectModel.ObservableCollection<LinkUiModel>();
							  target.Links.Add(new LinkUiModel()
							  {
								  LinkedWorkItem = source,
								  RelationType = new RelationTypeUiModel()
								  {
									  RelationType = Base.Models.ApiModels.Enums.WorkItemRelationTypeEnum.HierarchyForward
								  }
							  });
						  }

						  // Otherwise the pair is (source, target), and the source may be null if
						  // its id was not found.
						  return new Tuple<WorkItemUiModel, WorkItemUiModel>(source, target);
					  }).ToList();
			}

			return new List<Tuple<WorkItemUiModel, WorkItemUiModel>>();
		}
	}
}
