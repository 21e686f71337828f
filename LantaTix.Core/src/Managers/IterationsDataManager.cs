/*
 * Turns Azure-DevOps-style API data into UI models for a sprint view of an iteration. Each public
 * API-backed method first refreshes the token, then calls the iteration or work item services and
 * maps the results. GetIterationWorkItems loads the iteration's relations and then the work items
 * they point to. It places items with no resolvable parent under a placeholder with id -1, and
 * fills the shared Settings.TeamSettings once. It then groups the relations into parent/children
 * models. The other methods scan those grouped models to collect distinct assignees and work item
 * types, or to pick relations whose parent type suits the project's process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LantaTix.Base.Contracts.Managers;
using LantaTix.Base.Contracts.Services;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.FilterModels;
using LantaTix.Base.Models.ApiModels.Responses;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.Mappers;
using LantaTix.Core.Resources;

namespace LantaTix.Core.Managers
{
	public class IterationsDataManager : IIterationsDataManager
	{
		readonly IIterationsApiService _iterationsApiService;
		readonly IWorkItemsApiService _workItemsApiService;
		readonly ITokenService _tokenService;
		readonly ITeamsApiService _teamsApiService;
		readonly IProjectsApiService _projectsApiService;

		public IterationsDataManager(IIterationsApiService iterationsApiService,
		                              IWorkItemsApiService workItemsApiService,
		                              ITokenService tokenService,
		                              ITeamsApiService teamsApiService,
		                              IProjectsApiService projectsApiService)
		{
			_iterationsApiService = iterationsApiService;
			_workItemsApiService = workItemsApiService;
			_tokenService = tokenService;
			_teamsApiService = teamsApiService;
			_projectsApiService = projectsApiService;
		}

		/// <summary>
		/// On success Data is the mapped item list, and is null when the response carries no items.
		/// On failure only Code is set.
		/// </summary>
		public async Task<IResponseData<IEnumerable<IterationUiModel>>> GetIterations(string organizationName, string projectName, string teamId)
		{
			await _tokenService.RefreshToken();
			
			var response = await _iterationsApiService.GetIterations(organizationName, projectName, teamId);
			if (response.Success)
			{
				return new ResponseData<IEnumerable<IterationUiModel>>
				{
					Code = response.Code,
					Data = response.Data?.Items?.ToIterationUiModelList()
				};
			}
			return new ResponseData<IEnumerable<IterationUiModel>> { Code = response.Code };
		}

		/// <summary>
		/// An iteration with no relations gives a response with neither Code nor Data set. A failed
		/// work item fetch returns that fetch's code instead of the iteration call's code.
		/// </summary>
		public async Task<IResponseData<IEnumerable<WorkItemRelationUiModel>>> GetIterationWorkItems(string organizationName, string projectName, string teamId, string iterationId, WorkItemRevisionsFilterOptions parameters = null)
		{
			await _tokenService.RefreshToken();
			
			var response = await _iterationsApiService.GetIterationWorkItems(organizationName, projectName, teamId, iterationId);

			if (response.Success)
			{
				if (response.Data?.Items != null && response.Data.Items.Any())
				{
					// Ids come from each relation's Target, so a relation without a Target adds a
					// null id to the list. The filter options are passed through unchanged.
					var workItemsResponseResult = await _workItemsApiService.GetWorkItemsByIds(
						organizationName,
						response.Data.Items.Select(workItem => workItem.Target?.Id)
											.ToList(), parameters);

					if (!workItemsResponseResult.Success)
					{
						return new ResponseData<IEnumerable<WorkItemRelationUiModel>> { Code = workItemsResponseResult.Code };
					}

					// An item counts as unparented in two cases. In the first, its first "Parent"
					// link points at an id missing from the fetched items; for example, a link URI
					// ending in "/42" with no item 42 loaded. In the second, it has no Parent link
					// at all and no board column. A null Links collection is treated as having no
					// Parent link.
					var unparentedItems = workItemsResponseResult.Data.Items
						.Where(unparentedItem =>
						{
							var unparentedItemLinks = unparentedItem.Links?.Where(linkItem => 
								linkItem.Attributes.Name == "Parent")
								.ToList();

							if (unparentedItemLinks != null &&
								unparentedItemLinks.Any() &&
								workItemsResponseResult.Data.Items.FirstOrDefault(item =>
									item.Id.ToString() == Path.GetFileName(unparentedItemLinks.First().Uri)) == null)
							{
								return true;
							}

							return (unparentedItemLinks == null || unparentedItemLinks.Count() == 0) &&
							unparentedItem.Fields.BoardColumn == null;
						}).ToList();

					if (unparentedItems.Any())
					{
						// A placeholder relation goes at index 0 so the group headed by the
						// Unparented title comes first. The matching work item with Id -1 is
						// appended so the mapper can resolve that target. Count is incremented to
						// stay in step with Items.
						var updatedRelations = response.Data.Items.ToList();
						updatedRelations.Insert(0, new WorkItemRelationApiModel { Target = new BoardApiModel() { Id = "-1", Name = BaseStringResources.Unparented } });
						response.Data.Items = updatedRelations;

						var unparentedPlaceholder = new WorkItemApiModel
						{
							Id = -1,
							Fields = new WorkItemFieldsApiModel
							{
								Title = BaseStringResources.Unparented
							}
						};

						workItemsResponseResult.Data.Items.Add(unparentedPlaceholder);
						workItemsResponseResult.Data.Count++;

						foreach (var unparentedWorkItem in unparentedItems)
						{
							// Each unparented item's relation gets the placeholder target as its
							// Source, which moves it under the placeholder. First throws if no
							// relation targets that item's id.
							var parent = response.Data.Items.First(responseItem => responseItem.Target.Id == "-1");
							var child = response.Data.Items.First(item => item.Target.Id == unparentedWorkItem.Id.ToString());

							child.Source = parent.Target;
						}
					}

					// Retrieving the team settings
					if (Settings.TeamSettings == null)
					{
						// The team settings are cached in the shared Settings, so only the first
						// call with relations pays for this lookup. The default team id is read
						// from the project properties; if that property is missing, null is passed
						// on. A failed properties call leaves TeamSettings null, so a later call
						// tries again.
						var propertiesResult = await _projectsApiService.GetProjectProperties(Settings.CurrentProject.Id, Settings.CurrentOrganization.OrganizationName, new []
						{
							"System.Microsoft.TeamFoundation.Team.Default",
							"System.ProcessTemplateType"
						});
						if (propertiesResult.Success && propertiesResult.Data.Items != null)
						{
							var defaultTeamId = propertiesResult.Data.Items.FirstOrDefault(v => v.Name == "System.Microsoft.TeamFoundation.Team.Default")?.Value;

							Settings.TeamSettings = await _teamsApiService.GetTeamSettings(Settings.CurrentOrganization.OrganizationName, Settings.CurrentProject.Id, defaultTeamId);
						}
					}

					// The mapper yields (parent, child) tuples. These are grouped by parent id,
					// and the first tuple's parent for each key becomes Parent. Tuples with a null
					// second item add no child.
					var workItemUiRelations = response.Data.Items.ToWorkItemUiModelRelations(workItemsResponseResult.Data.Items).ToList();

					var workItemsUiGrouped = workItemUiRelations
						.GroupBy(relation => relation.Item1.Id)
						.Select(group => new WorkItemRelationUiModel
						{
							Parent = workItemUiRelations.FirstOrDefault(relation => relation.Item1.Id == group.Key)?.Item1,
							Children = group.Where(tuple => tuple.Item2 != null).Select(tuple => tuple.Item2)
						});

					return new ResponseData<IEnumerable<WorkItemRelationUiModel>>
					{
						Code = workItemsResponseResult.Code,
						Data = workItemsUiGrouped.ToList()
					};
				}

				return new ResponseData<IEnumerable<WorkItemRelationUiModel>>();
			}

			return new ResponseData<IEnumerable<WorkItemRelationUiModel>> { Code = response.Code };
		}

		/// <summary>
		/// Gathers every parent and child assignee, then keeps one member per Id, taking the first
		/// one seen. For example, three items all assigned to the member with Id "a" yield that
		/// member once. Null or empty input gives an empty list. The de-duplication runs lazily
		/// over the materialized list.
		/// </summary>
		public IEnumerable<TeamMemberModel> GetAvailableAssignees(IEnumerable<WorkItemRelationUiModel> workItemRelations)
		{
			if (workItemRelations != null && workItemRelations.Count() > 0)
			{
				var allAssignees = workItemRelations?.Select(backlog =>
				{
					var assignees = new List<TeamMemberModel>();

					if (backlog.Parent?.AssignedTo != null)
					{
						assignees.Add(backlog.Parent.AssignedTo);
					}

					if (backlog.Children?.Count() > 0)
					{
						assignees.AddRange(backlog.Children.Where(child =>
								child.AssignedTo != null)
							.Select(child => child.AssignedTo));
					}

					return assignees;
				}).SelectMany(group => group).ToList();

				return allAssignees?.Select(assignee => assignee.Id)
					.Distinct()
					.Select(id => allAssignees.FirstOrDefault(assignee => assignee.Id == id));
			}

			return new List<TeamMemberModel>();
		}

		/// <summary>
		/// Collects each parent's type and every child's type, then removes duplicates. An empty
		/// input gives an empty list.
		/// </summary>
		public IEnumerable<WorkItemType> GetAvailableWorkItemTypes(IEnumerable<WorkItemRelationUiModel> workItemRelations)
		{
			var backlogs = workItemRelations.ToList();

			if (backlogs.Any())
			{
				return backlogs.Select(backlog =>
				{
					var types = new List<WorkItemType>();

					if (backlog.Parent?.TypeModel != null)
					{
						types.Add(backlog.Parent.TypeModel.Type);
					}

					if (backlog.Children != null && backlog.Children.Any())
					{
						types.AddRange(backlog.Children.Select(child => child.TypeModel.Type));
					}

					return types;
				}).SelectMany(group => group)
				.ToList()
				.Distinct();
			}

			return new List<WorkItemType>();
		}

		/// <summary>
		/// Keeps relations whose parent type equals the sprint backlog parent type for the
		/// project's process. That type is null when no project details are loaded.
		/// </summary>
		IEnumerable<WorkItemRelationUiModel> FilterRelations(IEnumerable<WorkItemRelationUiModel> initRelations)
		{
			if (initRelations != null && initRelations.Count() > 0)
			{
				var projectDetails = Settings.CurrentProject.ProjectDetails;

				WorkItemType? supportedParentType = projectDetails == null ? null : EnumsMapper.ProjectTypeToSprintBacklogParent(projectDetails.ProjectProcessType);

				// Among those, a relation is kept if it has no children or at least one Feature or
				// UserStory child.
				var relationsInit = initRelations.Where(relation => relation.Parent.TypeModel.Type == supportedParentType)
					.Where(relation => relation.Children == null || relation.Children.Count() <= 0 || relation.Children.Any(child => child.TypeModel.Type == WorkItemType.Feature || child.TypeModel.Type == WorkItemType.UserStory))
					.ToList();

				var parentIds = relationsInit.Select(relation => relation.Parent?.Id).ToList();
				// Children of the supported parent type become relations of their own, unless the
				// same id is already a kept parent. For example, if item 5 heads a kept relation,
				// child 5 elsewhere is not added again.
				var childrenProductBacklogItems = initRelations.Select(relation => relation.Children?.Where(child => child.TypeModel.Type == supportedParentType && (!(parentIds?.Count > 0) || !parentIds.Any(id => id == child.Id))))?.SelectMany(group => group)?.Select(workItem => new WorkItemRelationUiModel { Parent = workItem });

				// When no relation passed the filters, only the promoted children are returned.
				if (relationsInit != null && relationsInit.Count() > 0)
				{
					if (childrenProductBacklogItems != null && childrenProductBacklogItems.Count() > 0)
					{
						relationsInit.AddRange(childrenProductBacklogItems);
					}

					return relationsInit;
				}

				return childrenProductBacklogItems;
			}

			return new List<WorkItemRelationUiModel>();
		}
	}
}
