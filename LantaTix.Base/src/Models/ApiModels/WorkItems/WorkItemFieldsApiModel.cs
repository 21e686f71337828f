/*
 * Maps the fields object of a work item answer onto one flat class through Newtonsoft's
 * JsonProperty attributes, one property per reference name. Under default settings, keys without a
 * matching property are ignored, and properties whose key is absent keep their type default. The
 * targets come in three kinds: text, UserApiModel identities and DateTime values. Callers reach it
 * through WorkItemApiModel.Fields. A single class serves every process, so for any one item most
 * properties stay empty.
 */
using System;
using Newtonsoft.Json;

namespace LantaTix.Base.Models.ApiModels.WorkItems
{
    /// <summary>
    /// The fields of a work item, keyed by reference name. Fields a process does not define stay null;
    /// numbers are read as text, people as identities.
    /// </summary>
    public class WorkItemFieldsApiModel
    {
        #region Properties

        /// <summary>
        /// A missing key leaves null, not an empty string. A null check therefore covers both an
        /// absent title and an item fetched without this field.
        /// </summary>
        [JsonProperty("System.Title")]
        public string Title { get; set; }

        [JsonProperty("System.AreaPath")]
        public string AreaPath { get; set; }

        [JsonProperty("System.IterationPath")]
        public string IterationPath { get; set; }

        /// <summary>
        /// The type name as text. Comparing it with WorkItemTypeApiModel.Name finds the type's
        /// color, icon and list of states.
        /// </summary>
        [JsonProperty("System.WorkItemType")]
        public string WorkItemType { get; set; }

        /// <summary>
        /// The state name as text. To get its color and Category, compare it with the Name of an
        /// entry in the matching type's AvailableStates.
        /// </summary>
        [JsonProperty("System.State")]
        public string State { get; set; }

        [JsonProperty("System.Reason")]
        public string Reason { get; set; }

        /// <summary>
        /// Null both when the key holds JSON null and when the key is absent, so this model cannot
        /// tell the two cases apart. The same holds for every UserApiModel property in this class.
        /// </summary>
        [JsonProperty("System.AssignedTo")]
        public UserApiModel AssignedTo { get; set; }

        /// <summary>
        /// DateTime is a value type, so a missing key leaves DateTime.MinValue rather than null.
        /// Test for MinValue before showing or comparing the date. Every DateTime property here
        /// behaves the same way.
        /// </summary>
        [JsonProperty("System.CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("System.CreatedBy")]
        public UserApiModel CreatedBy { get; set; }

        /// <summary>
        /// Under Newtonsoft's default date handling, a value ending in "Z" becomes a DateTime whose
        /// Kind is Utc, so it needs ToLocalTime before it is shown as local time.
        /// </summary>
        [JsonProperty("System.ChangedDate")]
        public DateTime ChangedDate { get; set; }

        [JsonProperty("System.ChangedBy")]
        public UserApiModel ChangedBy { get; set; }

        [JsonProperty("System.AuthorizedAs")]
        public UserApiModel AuthorizedAs { get; set; }

        [JsonProperty("System.AuthorizedDate")]
        public DateTime AuthorizedDate { get; set; }

        [JsonProperty("System.RevisedDate")]
        public DateTime RevisedDate { get; set; }

        [JsonProperty("System.PersonId")]
        public string PersonId { get; set; }

        [JsonProperty("System.TeamProject")]
        public string TeamProject { get; set; }

        [JsonProperty("System.Description")]
        public string Description { get; set; }

        /// <summary>
        /// All tags share one string with no parsing here. Splitting it into tags and joining them
        /// back is up to the caller, and an item sent without tags gives null.
        /// </summary>
        [JsonProperty("System.Tags")]
        public string Tags { get; set; }

        /// <summary>
        /// Read from the work item itself. TaskboardWorkItemInfoApiModel carries a separate
        /// ColumnName taken from a different answer, so the two are not synchronized by this code.
        /// </summary>
        [JsonProperty("System.BoardColumn")]
        public string BoardColumn { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Resolution")]
        public string Resolution { get; set; }

        /// <summary>
        /// Parse with int.TryParse before sorting: as strings, "10" sorts before "2". A null or
        /// empty value makes TryParse return false, so the caller needs a fallback order.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.Common.Priority")]
        public string Priority { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Severity")]
        public string Severity { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.ValueArea")]
        public string ValueArea { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Triage")]
        public string Triage { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Activity")]
        public string Activity { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Risk")]
        public string Risk { get; set; }

        /// <summary>
        /// Kept as text, so ordering by this property directly is string ordering, not numeric.
        /// Parse it first, or "100" sorts before "99".
        /// </summary>
        [JsonProperty("Microsoft.VSTS.Common.StackRank")]
        public string StackRank { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.BusinessValue")]
        public string BusinessValue { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.TimeCriticality")]
        public string TimeCriticality { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.AcceptanceCriteria")]
        public string AcceptanceCriteria { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.Discipline")]
        public string Discipline { get; set; }

        /// <summary>
        /// Like the other dates, an absent key reads as DateTime.MinValue. MinValue here only means
        /// no value was sent.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.Common.ActivatedDate")]
        public DateTime ActivatedDate { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.ActivatedBy")]
        public UserApiModel ActivatedBy { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.ClosedDate")]
        public DateTime ClosedDate { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.ResolvedDate")]
        public DateTime ResolvedDate { get; set; }

        [JsonProperty("Microsoft.VSTS.Common.ResolvedBy")]
        public UserApiModel ResolvedBy { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.Effort")]
        public string Effort { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.RemainingWork")]
        public string RemainingWork { get; set; }

        /// <summary>
        /// Parse fractional values with CultureInfo.InvariantCulture. Under a culture that uses a
        /// comma as decimal separator and a dot for grouping, double.Parse turns "1.5" into 15.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.Scheduling.StoryPoints")]
        public string StoryPoints { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.OriginalEstimate")]
        public string OriginalEstimate { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.CompletedWork")]
        public string CompletedWork { get; set; }

        /// <summary>
        /// Text like the other scheduling numbers. An empty or null value has to be handled before
        /// arithmetic such as summing sizes.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.Scheduling.Size")]
        public string Size { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.StartDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.TargetDate")]
        public DateTime TargetDate { get; set; }

        [JsonProperty("Microsoft.VSTS.Scheduling.DueDate")]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Raw text exactly as sent. This model does no conversion, so any markup inside reaches
        /// the caller unchanged and must be handled at display.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.TCM.ReproSteps")]
        public string ReproSteps { get; set; }

        [JsonProperty("Microsoft.VSTS.TCM.Steps")]
        public string Steps { get; set; }

        [JsonProperty("Microsoft.VSTS.TCM.SystemInfo")]
        public string SystemInfo { get; set; }

        [JsonProperty("Microsoft.VSTS.TCM.AutomationStatus")]
        public string AutomationStatus { get; set; }

        [JsonProperty("Microsoft.VSTS.Build.FoundIn")]
        public string FoundIn { get; set; }

        [JsonProperty("Microsoft.VSTS.Build.IntegrationBuild")]
        public string IntegrationBuild { get; set; }

        /// <summary>
        /// The flag-like CMMI fields are strings, not bool: this one, Escalate, Committed,
        /// RequiresReview and RequiresTest. Testing them is a text comparison, and null means the
        /// key was absent.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.Blocked")]
        public string Blocked { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RootCause")]
        public string RootCause { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Escalate")]
        public string Escalate { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequirementType")]
        public string RequirementType { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Committed")]
        public string Committed { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.UserAcceptanceTest")]
        public string UserAcceptanceTest { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.MeetingType")]
        public string MeetingType { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Probability")]
        public string Probability { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.TaskType")]
        public string TaskType { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiresReview")]
        public string RequiresReview { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiresTest")]
        public string RequiresTest { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Symptom")]
        public string Symptom { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ProposedFix")]
        public string ProposedFix { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Justification")]
        public string Justification { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ImpactOnArchitecture")]
        public string ImpactOnArchitecture { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ImpactOnUserExperience")]
        public string ImpactOnUserExperience { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ImpactOnTest")]
        public string ImpactOnTest { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ImpactOnDevelopment")]
        public string ImpactOnDevelopment { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ImpactOnTechnicalPublications")]
        public string ImpactOnTechnicalPublications { get; set; }

        /// <summary>
        /// Like the other text fields, this is stored as received. Nothing here strips or checks
        /// its content.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.ImpactAssessmentHtml")]
        public string ImpactAssessmentHtml { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Analysis")]
        public string Analysis { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.CorrectiveActionPlan")]
        public string CorrectiveActionPlan { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.CorrectiveActionActualResolution")]
        public string CorrectiveActionActualResolution { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.MitigationPlan")]
        public string MitigationPlan { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ContingencyPlan")]
        public string ContingencyPlan { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.MitigationTriggers")]
        public string MitigationTriggers { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.HowFound")]
        public string HowFound { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.FoundInEnvironment")]
        public string FoundInEnvironment { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Purpose")]
        public string Purpose { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Minutes")]
        public string Minutes { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.Comments")]
        public string Comments { get; set; }

        /// <summary>
        /// Absent for items that do not define this field, in which case it reads as
        /// DateTime.MinValue like every other date.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.CalledDate")]
        public DateTime CalledDate { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.TargetResolveDate")]
        public DateTime TargetResolveDate { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.CalledBy")]
        public UserApiModel CalledBy { get; set; }

        /// <summary>
        /// The three expert slots are separate properties with no collection behind them. To gather
        /// the experts, read each slot and skip nulls.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.SubjectMatterExpert1")]
        public UserApiModel SubjectMatterExpert1 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.SubjectMatterExpert2")]
        public UserApiModel SubjectMatterExpert2 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.SubjectMatterExpert3")]
        public UserApiModel SubjectMatterExpert3 { get; set; }

        /// <summary>
        /// Eight required slots bind to eight keys ending in 1 through 8. Only these keys are
        /// bound, so a ninth cannot be read through this model.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee1")]
        public UserApiModel RequiredAttendee1 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee2")]
        public UserApiModel RequiredAttendee2 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee3")]
        public UserApiModel RequiredAttendee3 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee4")]
        public UserApiModel RequiredAttendee4 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee5")]
        public UserApiModel RequiredAttendee5 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee6")]
        public UserApiModel RequiredAttendee6 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee7")]
        public UserApiModel RequiredAttendee7 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.RequiredAttendee8")]
        public UserApiModel RequiredAttendee8 { get; set; }

        /// <summary>
        /// Same eight-slot layout as the required attendees. A null slot is either unfilled or
        /// missing from the answer.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee1")]
        public UserApiModel OptionalAttendee1 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee2")]
        public UserApiModel OptionalAttendee2 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee3")]
        public UserApiModel OptionalAttendee3 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee4")]
        public UserApiModel OptionalAttendee4 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee5")]
        public UserApiModel OptionalAttendee5 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee6")]
        public UserApiModel OptionalAttendee6 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee7")]
        public UserApiModel OptionalAttendee7 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.OptionalAttendee8")]
        public UserApiModel OptionalAttendee8 { get; set; }

        /// <summary>
        /// The third eight-slot set. With required, optional and actual slots together, a full
        /// meeting list means checking 8 + 8 + 8 = 24 properties for null.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee1")]
        public UserApiModel ActualAttendee1 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee2")]
        public UserApiModel ActualAttendee2 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee3")]
        public UserApiModel ActualAttendee3 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee4")]
        public UserApiModel ActualAttendee4 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee5")]
        public UserApiModel ActualAttendee5 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee6")]
        public UserApiModel ActualAttendee6 { get; set; }

        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee7")]
        public UserApiModel ActualAttendee7 { get; set; }

        /// <summary>
        /// The last bound attendee key. Under Newtonsoft's default missing-member handling, any
        /// further slot in the JSON is ignored.
        /// </summary>
        [JsonProperty("Microsoft.VSTS.CMMI.ActualAttendee8")]
        public UserApiModel ActualAttendee8 { get; set; }

        #endregion
    }
}
