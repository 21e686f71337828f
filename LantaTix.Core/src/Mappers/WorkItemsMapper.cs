/*
 * Converts work items between three shapes: the server's read model (WorkItemApiModel with its
 * Fields), the editable WorkItemUiModel, and a list of field patch operations built from a
 * WorkItemFieldsApiModel. ToWorkItemModel turns a fetched item into the UI model and resolves its
 * type and state against the current project's supported types. ToWorkItemApiModel turns the
 * edited UI model back into a fields model. ToOperationApiModel then decides, field by field,
 * which of those values become "add" operations. The null-versus-empty choices made when reading
 * decide what the last step sends, so the three methods have to be kept in step. Tags travel as
 * one ';'-delimited string on the API side and as a collection in the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.WorkItems;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Base.Validations;

namespace LantaTix.Core.Mappers
{
    /// <summary>
    /// Holds only extension methods and keeps no state of its own. ToWorkItemModel does read the
    /// shared Settings.CurrentProject, so its result depends on which project is current when it
    /// runs.
    /// </summary>
    public static class WorkItemsMapper
    {
        #region API

        /// <summary>
        /// Builds one "add" operation for each field that has a value worth sending and returns the
        /// list. A model with nothing set yields an empty list. Each field is judged by one of four
        /// tests: IsNullOrEmpty, IsNullOrWhiteSpace, a plain null test, or a date later than
        /// DateTime.MinValue. isUpdate changes only Description and Tags, which are then sent even
        /// when empty or null. Values such as CreatedDate, ChangedBy, ClosedDate or Reason never
        /// produce an operation here, even when they are set.
        /// </summary>
        public static List<OperationApiModel> ToOperationApiModel(this WorkItemFieldsApiModel workItemApiModel, bool isUpdate = false)
        {
            // The list keeps the order of the checks below and is never sorted. Each field name is
            // tested exactly once, so no field appears twice.
            var operations = new List<OperationApiModel>();
            // Title, AreaPath, IterationPath and State are skipped when null or empty. An empty
            // value typed into one of them therefore produces no operation at all, on create and
            // on update alike.
            if (!string.IsNullOrEmpty(workItemApiModel.Title))
            {
                operations.Add(GetOperation("System.Title", workItemApiModel.Title));
            }
            if (!string.IsNullOrEmpty(workItemApiModel.AreaPath))
            {
                operations.Add(GetOperation("System.AreaPath", workItemApiModel.AreaPath));
            }
            if (!string.IsNullOrEmpty(workItemApiModel.IterationPath))
            {
                operations.Add(GetOperation("System.IterationPath", workItemApiModel.IterationPath));
            }
            if (!string.IsNullOrEmpty(workItemApiModel.State))
            {
                operations.Add(GetOperation("System.State", workItemApiModel.State));
            }
            // AssignedTo is sent as the user object whenever it is non-null. Unlike the Risk and
            // Review person fields, it has no empty-string branch, so a null assignee simply
            // produces no AssignedTo operation.
            if (workItemApiModel.AssignedTo != null)
            {
                operations.Add(GetOperation("System.AssignedTo", workItemApiModel.AssignedTo));
            }
            // On update, Description is sent even when null or empty, so an operation's Value can
            // be null. Example: with isUpdate true and Description "", the result holds path
            // /fields/System.Description with Value "".
            if (!string.IsNullOrEmpty(workItemApiModel.Description) || isUpdate)
            {
                operations.Add(GetOperation("System.Description", workItemApiModel.Description));
            }
            // Tags are one delimited string. On a create an empty string is skipped; on an update
            // it is sent, so a tag list emptied in the editor clears the server's tags.
            if (workItemApiModel.Tags?.Length > 0 || isUpdate)
            {
                operations.Add(GetOperation("System.Tags", workItemApiModel.Tags));
            }
            // Priority, Severity and the other fields tested only against null are sent with
            // whatever the model holds, whether or not it changed. Nothing here compares a value
            // with the one read from the server.
            if (workItemApiModel.Priority != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Priority", workItemApiModel.Priority));
            }
            // Resolution uses the empty test, so a null or "" Resolution is never sent.
            // ToWorkItemModel's ?? string.Empty for Resolution therefore leaves an item without
            // one unchanged.
            if (!string.IsNullOrEmpty(workItemApiModel.Resolution))
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Resolution", workItemApiModel.Resolution));
            }
            if (workItemApiModel.Severity != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Severity", workItemApiModel.Severity));
            }
            // ReproSteps, Symptom and ProposedFix are copied raw in ToWorkItemModel. A value read
            // from the server is therefore sent back on every save, and an empty string set in the
            // editor is sent as "".
            if (workItemApiModel.ReproSteps != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.TCM.ReproSteps", workItemApiModel.ReproSteps));
            }
            if (workItemApiModel.Symptom != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Symptom", workItemApiModel.Symptom));
            }
            if (workItemApiModel.ProposedFix != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ProposedFix", workItemApiModel.ProposedFix));
            }
            // These string fields are skipped when they are null, empty or whitespace. Fields
            // tested only against null are sent even when empty. Reading from the server leaves
            // those fields null when the item has no value, so only a field the user emptied is
            // sent as an empty string.
            if (!string.IsNullOrWhiteSpace(workItemApiModel.Triage))
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Triage", workItemApiModel.Triage));
            }
            if (!string.IsNullOrWhiteSpace(workItemApiModel.TaskType))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.TaskType", workItemApiModel.TaskType));
            }
            if (!string.IsNullOrWhiteSpace(workItemApiModel.RequiresReview))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiresReview", workItemApiModel.RequiresReview));
            }
            if (!string.IsNullOrWhiteSpace(workItemApiModel.RequiresTest))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiresTest", workItemApiModel.RequiresTest));
            }
            // Discipline and ImpactAssessmentHtml follow the null rule, so they appear in the list
            // only when read with a value or set in the editor.
            if (workItemApiModel.Discipline != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Discipline", workItemApiModel.Discipline));
            }
            if (workItemApiModel.ImpactAssessmentHtml != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactAssessmentHtml", workItemApiModel.ImpactAssessmentHtml));
            }
            if (workItemApiModel.Size != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.Size", workItemApiModel.Size));
            }
            // A Risk item always sends all three expert fields, set or not. A person is sent as
            // its user object when its Id differs from string.Empty. An Id of exactly "" sends an
            // empty string as the Value, while a null Id still sends the object. emptyValue is
            // typed object so both arms of each conditional share a type; with a string variable
            // the user model and string would have no common type and the line would not compile.
            if (EnumsMapper.KeyToWorkItemType(workItemApiModel.WorkItemType) == WorkItemType.Risk)
            {
                object emptyValue = string.Empty;
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.SubjectMatterExpert1", workItemApiModel.SubjectMatterExpert1.Id != string.Empty ? workItemApiModel.SubjectMatterExpert1 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.SubjectMatterExpert2", workItemApiModel.SubjectMatterExpert2.Id != string.Empty ? workItemApiModel.SubjectMatterExpert2 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.SubjectMatterExpert3", workItemApiModel.SubjectMatterExpert3.Id != string.Empty ? workItemApiModel.SubjectMatterExpert3 : emptyValue));
            }
            // A Review item always sends 25 person operations: 8 required attendees, CalledBy, 8
            // optional and 8 actual attendees. Each uses the same Id test as the Risk block. The
            // type is looked up again here, and since it maps to a single enum value, an item
            // matches at most one of the two blocks.
            if (EnumsMapper.KeyToWorkItemType(workItemApiModel.WorkItemType) == WorkItemType.Review)
            {
                object emptyValue = string.Empty;
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee1", workItemApiModel.RequiredAttendee1.Id != string.Empty ? workItemApiModel.RequiredAttendee1 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee2", workItemApiModel.RequiredAttendee2.Id != string.Empty ? workItemApiModel.RequiredAttendee2 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee3", workItemApiModel.RequiredAttendee3.Id != string.Empty ? workItemApiModel.RequiredAttendee3 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee4", workItemApiModel.RequiredAttendee4.Id != string.Empty ? workItemApiModel.RequiredAttendee4 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee5", workItemApiModel.RequiredAttendee5.Id != string.Empty ? workItemApiModel.RequiredAttendee5 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee6", workItemApiModel.RequiredAttendee6.Id != string.Empty ? workItemApiModel.RequiredAttendee6 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee7", workItemApiModel.RequiredAttendee7.Id != string.Empty ? workItemApiModel.RequiredAttendee7 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequiredAttendee8", workItemApiModel.RequiredAttendee8.Id != string.Empty ? workItemApiModel.RequiredAttendee8 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.CalledBy", workItemApiModel.CalledBy.Id != string.Empty ? workItemApiModel.CalledBy : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee1", workItemApiModel.OptionalAttendee1.Id != string.Empty ? workItemApiModel.OptionalAttendee1 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee2", workItemApiModel.OptionalAttendee2.Id != string.Empty ? workItemApiModel.OptionalAttendee2 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee3", workItemApiModel.OptionalAttendee3.Id != string.Empty ? workItemApiModel.OptionalAttendee3 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee4", workItemApiModel.OptionalAttendee4.Id != string.Empty ? workItemApiModel.OptionalAttendee4 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee5", workItemApiModel.OptionalAttendee5.Id != string.Empty ? workItemApiModel.OptionalAttendee5 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee6", workItemApiModel.OptionalAttendee6.Id != string.Empty ? workItemApiModel.OptionalAttendee6 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee7", workItemApiModel.OptionalAttendee7.Id != string.Empty ? workItemApiModel.OptionalAttendee7 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.OptionalAttendee8", workItemApiModel.OptionalAttendee8.Id != string.Empty ? workItemApiModel.OptionalAttendee8 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee1", workItemApiModel.ActualAttendee1.Id != string.Empty ? workItemApiModel.ActualAttendee1 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee2", workItemApiModel.ActualAttendee2.Id != string.Empty ? workItemApiModel.ActualAttendee2 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee3", workItemApiModel.ActualAttendee3.Id != string.Empty ? workItemApiModel.ActualAttendee3 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee4", workItemApiModel.ActualAttendee4.Id != string.Empty ? workItemApiModel.ActualAttendee4 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee5", workItemApiModel.ActualAttendee5.Id != string.Empty ? workItemApiModel.ActualAttendee5 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee6", workItemApiModel.ActualAttendee6.Id != string.Empty ? workItemApiModel.ActualAttendee6 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee7", workItemApiModel.ActualAttendee7.Id != string.Empty ? workItemApiModel.ActualAttendee7 : emptyValue));
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ActualAttendee8", workItemApiModel.ActualAttendee8.Id != string.Empty ? workItemApiModel.ActualAttendee8 : emptyValue));
            }
            // UserAcceptanceTest, RequirementType, Committed and RootCause use the whitespace
            // test, which pairs with the ?? string.Empty they get in ToWorkItemModel. A value of
            // only spaces is never sent.
            if (!string.IsNullOrWhiteSpace(workItemApiModel.UserAcceptanceTest))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.UserAcceptanceTest", workItemApiModel.UserAcceptanceTest));
            }           
            if (!string.IsNullOrWhiteSpace(workItemApiModel.RequirementType))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RequirementType", workItemApiModel.RequirementType));
            }                      
            if (!string.IsNullOrWhiteSpace(workItemApiModel.Committed))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Committed", workItemApiModel.Committed));
            }
            if (!string.IsNullOrWhiteSpace(workItemApiModel.RootCause))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.RootCause", workItemApiModel.RootCause));
            }
            // From here most fields use only the null test. ToWorkItemModel keeps them null when
            // the server has no value, so they reach the list only after being read with a value
            // or set in the editor.
            if (workItemApiModel.FoundInEnvironment != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.FoundInEnvironment", workItemApiModel.FoundInEnvironment));
            }
            if (workItemApiModel.Purpose != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Purpose", workItemApiModel.Purpose));
            }
            if (workItemApiModel.Minutes != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Minutes", workItemApiModel.Minutes));
            }
            if (workItemApiModel.Comments != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Comments", workItemApiModel.Comments));
            }
            if (workItemApiModel.HowFound != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.HowFound", workItemApiModel.HowFound));
            }
            if (workItemApiModel.Steps != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.TCM.Steps", workItemApiModel.Steps));
            }
            if (workItemApiModel.ValueArea != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.ValueArea", workItemApiModel.ValueArea));
            }
            if (workItemApiModel.Risk != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Risk", workItemApiModel.Risk));
            }
            if (workItemApiModel.Activity != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.Activity", workItemApiModel.Activity));
            }
            if (workItemApiModel.Blocked != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Blocked", workItemApiModel.Blocked));
            }
            if (workItemApiModel.AutomationStatus != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.TCM.AutomationStatus", workItemApiModel.AutomationStatus));
            }

            // RemainingWork, StoryPoints, OriginalEstimate, CompletedWork, StackRank,
            // BusinessValue and TimeCriticality are filled by ToWorkItemApiModel from the string
            // Value of ValidatableObject<string> wrappers. So they arrive here as strings or null,
            // not as numbers.
            if (workItemApiModel.RemainingWork != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.RemainingWork", workItemApiModel.RemainingWork));
            }
            if (workItemApiModel.StoryPoints != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.StoryPoints", workItemApiModel.StoryPoints));
            }
            if (workItemApiModel.OriginalEstimate != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.OriginalEstimate", workItemApiModel.OriginalEstimate));
            }
            // FoundIn, IntegrationBuild, SystemInfo and AcceptanceCriteria are copied raw in both
            // directions. A value read from the server goes back out on every save, even if the
            // user never touched it.
            if (workItemApiModel.FoundIn != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Build.FoundIn", workItemApiModel.FoundIn));
            }
            if (workItemApiModel.IntegrationBuild != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Build.IntegrationBuild", workItemApiModel.IntegrationBuild));
            }
            if (workItemApiModel.SystemInfo != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.TCM.SystemInfo", workItemApiModel.SystemInfo));
            }
            if (workItemApiModel.AcceptanceCriteria != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.AcceptanceCriteria", workItemApiModel.AcceptanceCriteria));
            }
            if (workItemApiModel.CompletedWork != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.CompletedWork", workItemApiModel.CompletedWork));
            }
            if (workItemApiModel.StackRank != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.StackRank", workItemApiModel.StackRank));
            }
            if (workItemApiModel.BusinessValue != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.BusinessValue", workItemApiModel.BusinessValue));
            }
            if (workItemApiModel.TimeCriticality != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Common.TimeCriticality", workItemApiModel.TimeCriticality));
            }

            // Dates use DateTime.MinValue, the default of DateTime, as the unset mark. A StartDate
            // equal to it produces no operation, and any later value is sent as the DateTime
            // itself. TargetDate, CalledDate and DueDate follow the same rule.
            if (workItemApiModel.StartDate > DateTime.MinValue)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.StartDate", workItemApiModel.StartDate));
            }
            if (workItemApiModel.TargetDate > DateTime.MinValue)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.TargetDate", workItemApiModel.TargetDate));
            }
            if (workItemApiModel.CalledDate > DateTime.MinValue)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.CalledDate", workItemApiModel.CalledDate));
            }
            if (workItemApiModel.DueDate > DateTime.MinValue)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.DueDate", workItemApiModel.DueDate));
            }
            // Effort comes from a ValidatableObject<string> like the scheduling fields above. Its
            // place after the dates only affects where its operation sits in the list.
            if (workItemApiModel.Effort != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.Scheduling.Effort", workItemApiModel.Effort));
            }
            if (workItemApiModel.Justification != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Justification", workItemApiModel.Justification));
            }
            if (workItemApiModel.ImpactOnArchitecture != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactOnArchitecture", workItemApiModel.ImpactOnArchitecture));
            }
            if (workItemApiModel.ImpactOnDevelopment != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactOnDevelopment", workItemApiModel.ImpactOnDevelopment));
            }
            if (workItemApiModel.ImpactOnUserExperience != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactOnUserExperience", workItemApiModel.ImpactOnUserExperience));
            }
            if (workItemApiModel.ImpactOnTest != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactOnTest", workItemApiModel.ImpactOnTest));
            }
            if (workItemApiModel.ImpactOnTechnicalPublications != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ImpactOnTechnicalPublications", workItemApiModel.ImpactOnTechnicalPublications));
            }
            // Probability and Escalate use the whitespace test. ToWorkItemModel gives Escalate ??
            // string.Empty, so an item read without one sends nothing for it.
            if (!string.IsNullOrWhiteSpace(workItemApiModel.Probability))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Probability", workItemApiModel.Probability));
            }
            if (!string.IsNullOrWhiteSpace(workItemApiModel.Escalate))
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Escalate", workItemApiModel.Escalate));
            }
            // The plan, meeting and corrective-action fields below follow the null rule. An empty
            // string set in any of them is sent as an operation whose Value is "".
            if (workItemApiModel.MitigationPlan != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.MitigationPlan", workItemApiModel.MitigationPlan));
            }
            if (workItemApiModel.MitigationTriggers != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.MitigationTriggers", workItemApiModel.MitigationTriggers));
            }
            if (workItemApiModel.MeetingType != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.MeetingType", workItemApiModel.MeetingType));
            }
            if (workItemApiModel.ContingencyPlan != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.ContingencyPlan", workItemApiModel.ContingencyPlan));
            }
            if (workItemApiModel.Analysis != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.Analysis", workItemApiModel.Analysis));
            }
            if (workItemApiModel.CorrectiveActionPlan != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.CorrectiveActionPlan", workItemApiModel.CorrectiveActionPlan));
            }
            if (workItemApiModel.CorrectiveActionActualResolution != null)
            {
                operations.Add(GetOperation("Microsoft.VSTS.CMMI.CorrectiveActionActualResolution", workItemApiModel.CorrectiveActionActualResolution));
            }

            // A new list is built on each call and handed to the caller. An empty list means no
            // field passed its test.
            return operations;
        }

        /// <summary>
        /// Every operation uses "add" with a path of "/fields/" plus the field's reference name.
        /// For example, "Microsoft.VSTS.Common.Priority" gives
        /// "/fields/Microsoft.VSTS.Common.Priority". In JSON Patch, an "add" to an existing object
        /// member replaces its value, so the same op serves both create and update. value is
        /// object, so strings, numbers, dates and user objects all pass through as they are.
        /// </summary>
        static OperationApiModel GetOperation(string fieldName, object value) => new OperationApiModel
        {
            Operation = "add",
            Path = "/fields/" + fieldName,
            Value = value
        };

        #endregion

        #region UI

        /// <summary>
        /// Maps a server work item into the editing model. A missing string field becomes an empty
        /// string, except the fields that a save sends whenever they are not null: those stay null,
        /// so a save does not send fields the item never had.
        /// </summary>
        public static WorkItemUiModel ToWorkItemModel(this WorkItemApiModel apiModel)
        {
            // When Fields is null, a blank UI model is returned without the Id from apiModel, and
            // Links are not read.
            var fields = apiModel.Fields;
            if (fields == null)
            {
                return new WorkItemUiModel();
            }
            // The type key is mapped to the enum and then matched against the current project's
            // supported types. If no project is current, it has no details, or no supported type
            // matches, itemType is null. That also leaves StateModel null, because states are
            // looked up inside that type.
            var type = EnumsMapper.KeyToWorkItemType(fields.WorkItemType);
            var itemType = Settings.CurrentProject?.ProjectDetails?.SupportedWorkItemsTypesModels.FirstOrDefault(v => v.Type == type);
            // The state is matched by exact name against the type's supported states. An unknown
            // name leaves StateModel null, while the State string still keeps the server's text.
            var state = itemType?.SupportedStates.FirstOrDefault(v => v.Name == fields.State);
            // Tags are split on ';' and trimmed, and empty entries are dropped. For example, "ui;
            // bug;" becomes "ui" and "bug".
            var tags = fields.Tags != null ? fields.Tags.Split(';').Select(tag => tag.Trim()).Where(tag => tag.Length > 0).ToList() : new List<string>();
            // Fields that ToOperationApiModel tests only for null (ReproSteps, SystemInfo,
            // Analysis and the like) are copied as they are. Fields tested for emptiness or
            // whitespace get ?? string.Empty. Keep this pairing when adding a field. The numeric
            // and scheduling fields are wrapped in ValidatableObject<string>, whose Value is what
            // ToWorkItemApiModel reads back, and person fields become team member models.
            var model = new WorkItemUiModel
            {
                Id = apiModel.Id,
                State = fields.State ?? string.Empty,
                Title = new ValidatableObject<string>(fields.Title ?? string.Empty),
                Description = fields.Description ?? string.Empty,
                Resolution = fields.Resolution ?? string.Empty,
                ReproSteps = fields.ReproSteps,
                SystemInfo = fields.SystemInfo,
                FoundIn = fields.FoundIn,
                IntegrationBuild = fields.IntegrationBuild,
                AcceptanceCriteria = fields.AcceptanceCriteria,
                Steps = fields.Steps,
                AreaPath = fields.AreaPath ?? string.Empty,
                IterationPath = fields.IterationPath ?? string.Empty,
                StateModel = state,
                TypeModel = itemType,
                AssignedTo = fields.AssignedTo.ToTeamMemberModel(),
                ChangedBy = fields.ChangedBy.ToTeamMemberModel(),
                CreatedBy = fields.CreatedBy.ToTeamMemberModel(),
                ChangedDate = fields.ChangedDate,
                CreatedDate = fields.CreatedDate,
                Priority = fields.Priority,
                ValueArea = fields.ValueArea,
                Risk = fields.Risk,
                Activity = fields.Activity,
                Severity = fields.Severity,
                AutomationStatus = fields.AutomationStatus,
                Blocked = fields.Blocked,
                Effort = new ValidatableObject<string>(fields.Effort),
                RemainingWork = new ValidatableObject<string>(fields.RemainingWork),
                StoryPoints = new ValidatableObject<string>(fields.StoryPoints),
                OriginalEstimate = new ValidatableObject<string>(fields.OriginalEstimate),
                TimeCriticality = new ValidatableObject<string>(fields.TimeCriticality),
                BusinessValue = new ValidatableObject<string>(fields.BusinessValue),
                StackRank = new ValidatableObject<string>(fields.StackRank),
                CompletedEstimate = new ValidatableObject<string>(fields.CompletedWork),
                Size = new ValidatableObject<string>(fields?.Size),
                StartDate = fields.StartDate,
                TargetDate = fields.TargetDate,
                TargetResolveDate = fields.TargetResolveDate,
                DueDate = fields.DueDate,
                ActivatedDate = fields.ActivatedDate,
                AuthorizedDate = fields.AuthorizedDate,
                CalledDate = fields.CalledDate,
                ClosedDate = fields.ClosedDate,
                ResolvedDate = fields.ResolvedDate,
                RevisedDate = fields.RevisedDate,
                TeamProjectId = fields.TeamProject,
                Tags = new ObservableCollection<string>(tags),
                BoardColumn = fields.BoardColumn,
                Analysis = fields.Analysis,
                Comments = fields.Comments,
                ContingencyPlan = fields.ContingencyPlan,
                CorrectiveActionActualResolution = fields.CorrectiveActionActualResolution,
                CorrectiveActionPlan = fields.CorrectiveActionPlan,
                Discipline = fields.Discipline,
                ImpactAssessmentHtml = fields.ImpactAssessmentHtml,
                ImpactOnArchitecture = fields.ImpactOnArchitecture,
                ImpactOnDevelopment = fields.ImpactOnDevelopment,
                ImpactOnTechnicalPublications = fields.ImpactOnTechnicalPublications,
                ImpactOnTest = fields.ImpactOnTest,
                ImpactOnUserExperience = fields.ImpactOnUserExperience,
                Justification = fields.Justification,
                Minutes = fields.Minutes,
                MitigationPlan = fields.MitigationPlan,
                ProposedFix = fields.ProposedFix,
                Reason = fields.Reason ?? string.Empty,
                HowFound = fields.HowFound,
                FoundInEnvironment = fields.FoundInEnvironment,
                Symptom = fields.Symptom,
                Committed = fields.Committed ?? string.Empty,
                Escalate = fields.Escalate ?? string.Empty,
                Probability = new ValidatableObject<string>(fields?.Probability),
                TaskType = fields.TaskType ?? string.Empty,
                MeetingType = fields.MeetingType,
                RequiresTest = fields.RequiresTest ?? string.Empty,
                RequiresReview = fields.RequiresReview ?? string.Empty,
                Triage = fields.Triage ?? string.Empty,
                UserAcceptanceTest = fields.UserAcceptanceTest ?? string.Empty,
                RootCause = fields.RootCause ?? string.Empty,
                RequirementType = fields.RequirementType ?? string.Empty,
                Purpose = fields.Purpose,
                MitigationTriggers = fields.MitigationTriggers,
                PersonId = fields.PersonId ?? string.Empty,
                ActivatedBy = fields.ActivatedBy.ToTeamMemberModel(),
                AuthorizedAs = fields.AuthorizedAs.ToTeamMemberModel(),
                CalledBy = fields.CalledBy.ToTeamMemberModel(),
                ResolvedBy = fields.ResolvedBy.ToTeamMemberModel(),
                ActualAttendee1 = fields.ActualAttendee1.ToTeamMemberModel(),
                ActualAttendee2 = fields.ActualAttendee2.ToTeamMemberModel(),
                ActualAttendee3 = fields.ActualAttendee3.ToTeamMemberModel(),
                ActualAttendee4 = fields.ActualAttendee4.ToTeamMemberModel(),
                ActualAttendee5 = fields.ActualAttendee5.ToTeamMemberModel(),
                ActualAttendee6 = fields.ActualAttendee6.ToTeamMemberModel(),
                ActualAttendee7 = fields.ActualAttendee7.ToTeamMemberModel(),
                ActualAttendee8 = fields.ActualAttendee8.ToTeamMemberModel(),
                OptionalAttendee1 = fields.OptionalAttendee1.ToTeamMemberModel(),
                OptionalAttendee2 = fields.OptionalAttendee2.ToTeamMemberModel(),
                OptionalAttendee3 = fields.OptionalAttendee3.ToTeamMemberModel(),
                OptionalAttendee4 = fields.OptionalAttendee4.ToTeamMemberModel(),
                OptionalAttendee5 = fields.OptionalAttendee5.ToTeamMemberModel(),
                OptionalAttendee6 = fields.OptionalAttendee6.ToTeamMemberModel(),
                OptionalAttendee7 = fields.OptionalAttendee7.ToTeamMemberModel(),
                OptionalAttendee8 = fields.OptionalAttendee8.ToTeamMemberModel(),
                RequiredAttendee1 = fields.RequiredAttendee1.ToTeamMemberModel(),
                RequiredAttendee2 = fields.RequiredAttendee2.ToTeamMemberModel(),
                RequiredAttendee3 = fields.RequiredAttendee3.ToTeamMemberModel(),
                RequiredAttendee4 = fields.RequiredAttendee4.ToTeamMemberModel(),
                RequiredAttendee5 = fields.RequiredAttendee5.ToTeamMemberModel(),
                RequiredAttendee6 = fields.RequiredAttendee6.ToTeamMemberModel(),
                RequiredAttendee7 = fields.RequiredAttendee7.ToTeamMemberModel(),
                RequiredAttendee8 = fields.RequiredAttendee8.ToTeamMemberModel(),
                SubjectMatterExpert1 = fields.SubjectMatterExpert1.ToTeamMemberModel(),
                SubjectMatterExpert2 = fields.SubjectMatterExpert2.ToTeamMemberModel(),
                SubjectMatterExpert3 = fields.SubjectMatterExpert3.ToTeamMemberModel(),
            };
            // Links is set only when the server sent at least one link; otherwise it keeps
            // whatever a new WorkItemUiModel starts with. ToList() is taken just to count the
            // links. A null Links gives a null count, which compares false, so the block is
            // skipped.
            if (apiModel.Links?.ToList().Count > 0)
            {
                model.Links = new ObservableCollection<LinkUiModel>(apiModel.Links.ToLinkUiModelList());
            }
            return model;
        }

        /// <summary>
        /// Reverses ToWorkItemModel, so the Fields of the result can be turned into operations. A
        /// null uiModel yields an empty WorkItemApiModel. Several values copied here, such as
        /// CreatedDate, ChangedBy, ResolvedBy, ActivatedBy, Reason and ClosedDate, have no check in
        /// ToOperationApiModel, so they are carried in the model but never become operations there.
        /// </summary>
        public static WorkItemApiModel ToWorkItemApiModel(this WorkItemUiModel uiModel)
        {
            if (uiModel == null)
            {
                return new WorkItemApiModel();
            }
            // Tags are joined with "; " and ended with ';', so ["ui", "bug"] becomes "ui; bug;".
            // ToWorkItemModel's split on ';', with trimming and dropping of empty entries, reads
            // that back as the same two tags. With a null or empty collection the string stays
            // empty, which ToOperationApiModel sends only on update.
            var tags = string.Empty;
            if (uiModel.Tags?.Count > 0)
            {
                tags = $"{string.Join("; ", uiModel.Tags?.ToArray())};";
            }
            // WorkItemType and State come from TypeModel and StateModel, not from the State
            // string. A StateModel that ToWorkItemModel left null therefore gives a null State and
            // no System.State operation, and a null TypeModel gives a null WorkItemType. Person
            // fields use ?. so an unset person stays null in the API model.
            return new WorkItemApiModel
            {
                Id = uiModel.Id,
                Fields = new WorkItemFieldsApiModel
                {
                    Title = uiModel.Title.Value,
                    AreaPath = uiModel.AreaPath,
                    IterationPath = uiModel.IterationPath,
                    WorkItemType = uiModel.TypeModel?.Type.WorkItemTypeToKey(),
                    AssignedTo = uiModel.AssignedTo?.ToUserApiModel(),
                    State = uiModel.StateModel?.Name,
                    Description = uiModel.Description,
                    Resolution = uiModel.Resolution,
                    SystemInfo = uiModel.SystemInfo,
                    AcceptanceCriteria = uiModel.AcceptanceCriteria,
                    FoundIn = uiModel.FoundIn,
                    IntegrationBuild = uiModel.IntegrationBuild,
                    TeamProject = uiModel.TeamProjectId,
                    Priority = uiModel.Priority,
                    Risk = uiModel.Risk,
                    ValueArea = uiModel.ValueArea,
                    Activity = uiModel.Activity,
                    Blocked = uiModel.Blocked,
                    RemainingWork = uiModel.RemainingWork?.Value,
                    StoryPoints = uiModel.StoryPoints?.Value,
                    OriginalEstimate = uiModel.OriginalEstimate?.Value,
                    TimeCriticality = uiModel.TimeCriticality?.Value,
                    BusinessValue = uiModel.BusinessValue?.Value,
                    CompletedWork = uiModel.CompletedEstimate?.Value,
                    Severity = uiModel.Severity,
                    ReproSteps = uiModel.ReproSteps,
                    Steps = uiModel.Steps,
                    AutomationStatus = uiModel.AutomationStatus,
                    StackRank = uiModel.StackRank?.Value,
                    Effort = uiModel.Effort?.Value,
                    StartDate = uiModel.StartDate,
                    TargetDate = uiModel.TargetDate,
                    DueDate = uiModel.DueDate,
                    Tags = tags,
                    Size = uiModel.Size.Value,
                    Analysis = uiModel.Analysis,
                    Comments = uiModel.Comments,
                    ContingencyPlan = uiModel.ContingencyPlan,
                    CorrectiveActionActualResolution = uiModel.CorrectiveActionActualResolution,
                    CorrectiveActionPlan = uiModel.CorrectiveActionPlan,
                    Discipline = uiModel.Discipline,
                    Symptom = uiModel.Symptom,
                    TargetResolveDate = uiModel.TargetResolveDate,
                    Reason = uiModel.Reason,
                    Triage = uiModel.Triage,
                    MitigationTriggers = uiModel.MitigationTriggers,
                    RootCause = uiModel.RootCause,
                    HowFound = uiModel.HowFound,
                    FoundInEnvironment = uiModel.FoundInEnvironment,
                    ActivatedDate = uiModel.ActivatedDate,
                    UserAcceptanceTest = uiModel.UserAcceptanceTest,
                    Purpose = uiModel.Purpose,                   
                    ImpactOnTest = uiModel.ImpactOnTest,
                    ImpactAssessmentHtml = uiModel.ImpactAssessmentHtml,
                    ImpactOnArchitecture = uiModel.ImpactOnArchitecture,
                    ImpactOnDevelopment = uiModel.ImpactOnDevelopment,
                    ImpactOnTechnicalPublications = uiModel.ImpactOnTechnicalPublications,
                    ImpactOnUserExperience = uiModel.ImpactOnUserExperience,
                    Justification = uiModel.Justification,
                    Probability = uiModel.Probability?.Value,
                    MitigationPlan = uiModel.MitigationPlan,
                    AuthorizedAs = uiModel.AuthorizedAs?.ToUserApiModel(),
                    CalledBy = uiModel.CalledBy?.ToUserApiModel(),
                    AuthorizedDate = uiModel.AuthorizedDate,
                    ResolvedDate = uiModel.ResolvedDate,
                    CreatedDate = uiModel.CreatedDate,
                    ChangedDate = uiModel.ChangedDate,
                    ChangedBy = uiModel.ChangedBy?.ToUserApiModel(),
                    CreatedBy = uiModel.CreatedBy?.ToUserApiModel(),
                    ResolvedBy = uiModel.ResolvedBy?.ToUserApiModel(),
                    ProposedFix = uiModel.ProposedFix,
                    Minutes = uiModel.Minutes,
                    MeetingType = uiModel.MeetingType,
                    RequiresReview = uiModel.RequiresReview,
                    RequiresTest = uiModel.RequiresTest,
                    RequirementType = uiModel.RequirementType,
                    RevisedDate = uiModel.RevisedDate,
                    TaskType = uiModel.TaskType,
                    CalledDate = uiModel.CalledDate,
                    ClosedDate = uiModel.ClosedDate,
                    Escalate = uiModel.Escalate,
                    Committed = uiModel.Committed,
                    ActivatedBy = uiModel.ActivatedBy?.ToUserApiModel(),
                    ActualAttendee1 = uiModel.ActualAttendee1?.ToUserApiModel(),
                    ActualAttendee2 = uiModel.ActualAttendee2?.ToUserApiModel(),
                    ActualAttendee3 = uiModel.ActualAttendee3?.ToUserApiModel(),
                    ActualAttendee4 = uiModel.ActualAttendee4?.ToUserApiModel(),
                    ActualAttendee5 = uiModel.ActualAttendee5?.ToUserApiModel(),
                    ActualAttendee6 = uiModel.ActualAttendee6?.ToUserApiModel(),
                    ActualAttendee7 = uiModel.ActualAttendee7?.ToUserApiModel(),
                    ActualAttendee8 = uiModel.ActualAttendee8?.ToUserApiModel(),
                    RequiredAttendee1 = uiModel.RequiredAttendee1?.ToUserApiModel(),
                    RequiredAttendee2 = uiModel.RequiredAttendee2?.ToUserApiModel(),
                    RequiredAttendee3 = uiModel.RequiredAttendee3?.ToUserApiModel(),
                    RequiredAttendee4 = uiModel.RequiredAttendee4?.ToUserApiModel(),
                    RequiredAttendee5 = uiModel.RequiredAttendee5?.ToUserApiModel(),
                    RequiredAttendee6 = uiModel.RequiredAttendee6?.ToUserApiModel(),
                    RequiredAttendee7 = uiModel.RequiredAttendee7?.ToUserApiModel(),
                    RequiredAttendee8 = uiModel.RequiredAttendee8?.ToUserApiModel(),
                    OptionalAttendee1 = uiModel.OptionalAttendee1?.ToUserApiModel(),
                    OptionalAttendee2 = uiModel.OptionalAttendee2?.ToUserApiModel(),
                    OptionalAttendee3 = uiModel.OptionalAttendee3?.ToUserApiModel(),
                    OptionalAttendee4 = uiModel.OptionalAttendee4?.ToUserApiModel(),
                    OptionalAttendee5 = uiModel.OptionalAttendee5?.ToUserApiModel(),
                    OptionalAttendee6 = uiModel.OptionalAttendee6?.ToUserApiModel(),
                    OptionalAttendee7 = uiModel.OptionalAttendee7?.ToUserApiModel(),
                    OptionalAttendee8 = uiModel.OptionalAttendee8?.ToUserApiModel(),
                    SubjectMatterExpert1 = uiModel.SubjectMatterExpert1?.ToUserApiModel(),
                    SubjectMatterExpert2 = uiModel.SubjectMatterExpert2?.ToUserApiModel(),
                    SubjectMatterExpert3 = uiModel.SubjectMatterExpert3?.ToUserApiModel(),
                }
            };
        }

        #endregion
    }
}
