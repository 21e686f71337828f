/*
 * Holds one work item's fields for the editing screens, all stored in a single name-keyed
 * dictionary through the private Get and Set pair that every property in the Properties region
 * goes through. Set compares the new value with the stored one and raises PropertyChanged only
 * when they differ. The eleven text-backed ValidatableObject fields form one validation group:
 * InitValidatableFields creates them, AddValidators attaches one rule to each, and IsValid runs
 * them all. Picker choices are fixed arrays kept outside the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using LantaTix.Base.Extensions;
using LantaTix.Base.Validations;
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    /// <summary>
    /// A work item as the screens edit it. Every property notifies on change; values are kept by
    /// property name (icons are set from background tasks, hence the lock), so Clone copies them
    /// all while the values themselves are shared.
    /// </summary>
    public class WorkItemUiModel : BindableBase, ICloneable
    {
        /// <summary>
        /// Keyed by the property name that CallerMemberName supplies to Get and Set. A name with no
        /// entry reads as default(T): Id is 0, dates are DateTime.MinValue, bools are false and
        /// references are null until set. The field is not readonly because Clone gives the copy
        /// its own dictionary.
        /// </summary>
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        #region Properties

        /// <summary>
        /// Reads 0 until assigned. Assigning 0 to an unset Id stores nothing and raises no
        /// notification, since Set finds it equal to the default.
        /// </summary>
        public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Null until InitValidatableFields or a caller assigns it. IsValid and AddValidators skip
        /// null fields, so an unset Title is neither checked nor reported.
        /// </summary>
        public ValidatableObject<string> Title { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public string State { get => Get<string>(); set => Set(value); }
        public WorkItemStateModel StateModel { get => Get<WorkItemStateModel>(); set => Set(value); }
        public WorkItemTypeModel TypeModel { get => Get<WorkItemTypeModel>(); set => Set(value); }
        public string AreaPath { get => Get<string>(); set => Set(value); }
        public string IterationPath { get => Get<string>(); set => Set(value); }
        public string TeamProjectId { get => Get<string>(); set => Set(value); }
        public string BoardColumn { get => Get<string>(); set => Set(value); }
        public string Reason { get => Get<string>(); set => Set(value); }
        public string PersonId { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Set compares collections by reference. Replacing Tags with another instance notifies
        /// even when the contents match, while adding or removing items raises no PropertyChanged
        /// for Tags itself. A clone holds the same collection instance.
        /// </summary>
        public ObservableCollection<string> Tags { get => Get<ObservableCollection<string>>(); set => Set(value); }
        public ObservableCollection<LinkUiModel> Links { get => Get<ObservableCollection<LinkUiModel>>(); set => Set(value); }
        public TaskboardInfoModel TaskboardInfo { get => Get<TaskboardInfoModel>(); set => Set(value); }
        public string IconSource { get => Get<string>(); set => Set(value); }
        public bool IsLastInGruop { get => Get<bool>(); set => Set(value); }
        public ObservableRangeCollection<TeamMemberModel> AvailableMembersList { get => Get<ObservableRangeCollection<TeamMemberModel>>(); set => Set(value); }
        /// <summary>
        /// Set uses EqualityComparer&lt;TeamMemberModel&gt;.Default, so whether assigning a
        /// matching member raises a notification follows TeamMemberModel's own Equals.
        /// </summary>
        public TeamMemberModel AssignedTo { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel CreatedBy { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ChangedBy { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActivatedBy { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel AuthorizedAs { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ResolvedBy { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel CalledBy { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel SubjectMatterExpert1 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel SubjectMatterExpert2 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel SubjectMatterExpert3 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee1 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee2 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee3 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee4 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee5 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee6 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee7 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel RequiredAttendee8 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee1 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee2 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee3 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee4 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee5 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee6 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee7 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel OptionalAttendee8 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee1 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee2 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee3 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee4 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee5 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee6 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee7 { get => Get<TeamMemberModel>(); set => Set(value); }
        public TeamMemberModel ActualAttendee8 { get => Get<TeamMemberModel>(); set => Set(value); }
        /// <summary>
        /// An unset date reads as DateTime.MinValue rather than null, and assigning
        /// DateTime.MinValue to an unset date raises no notification.
        /// </summary>
        public DateTime CreatedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime ChangedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime ActivatedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime AuthorizedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime ResolvedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime ClosedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime RevisedDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime StartDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime TargetDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime DueDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime TargetResolveDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime CalledDate { get => Get<DateTime>(); set => Set(value); }
        /// <summary>
        /// Numeric values are kept as text inside a ValidatableObject so that whatever the user
        /// typed is held and IsNumberRule, attached in AddValidators, can flag it. An unset field
        /// is null and is skipped by validation.
        /// </summary>
        public ValidatableObject<string> Effort { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> RemainingWork { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> StoryPoints { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> OriginalEstimate { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> CompletedEstimate { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> TimeCriticality { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> BusinessValue { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> StackRank { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> Size { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public ValidatableObject<string> Probability { get => Get<ValidatableObject<string>>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public string Resolution { get => Get<string>(); set => Set(value); }
        public string ReproSteps { get => Get<string>(); set => Set(value); }
        public string Steps { get => Get<string>(); set => Set(value); }
        public string SystemInfo { get => Get<string>(); set => Set(value); }
        public string FoundIn { get => Get<string>(); set => Set(value); }
        public string IntegrationBuild { get => Get<string>(); set => Set(value); }
        public string AcceptanceCriteria { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Stored as plain text. AvailablePriorities lists the choices "1" to "4", but nothing here
        /// stops other text from being stored.
        /// </summary>
        public string Priority { get => Get<string>(); set => Set(value); }
        public string Severity { get => Get<string>(); set => Set(value); }
        public string ValueArea { get => Get<string>(); set => Set(value); }
        public string Risk { get => Get<string>(); set => Set(value); }
        public string Activity { get => Get<string>(); set => Set(value); }
        public string AutomationStatus { get => Get<string>(); set => Set(value); }
        public string Blocked { get => Get<string>(); set => Set(value); }
        public string Triage { get => Get<string>(); set => Set(value); }
        public string Discipline { get => Get<string>(); set => Set(value); }
        public string Analysis { get => Get<string>(); set => Set(value); }
        public string Comments { get => Get<string>(); set => Set(value); }
        public string ContingencyPlan { get => Get<string>(); set => Set(value); }
        public string CorrectiveActionActualResolution { get => Get<string>(); set => Set(value); }
        public string CorrectiveActionPlan { get => Get<string>(); set => Set(value); }
        public string ImpactAssessmentHtml { get => Get<string>(); set => Set(value); }
        public string ImpactOnArchitecture { get => Get<string>(); set => Set(value); }
        public string ImpactOnDevelopment { get => Get<string>(); set => Set(value); }
        public string ImpactOnTechnicalPublications { get => Get<string>(); set => Set(value); }
        public string ImpactOnTest { get => Get<string>(); set => Set(value); }
        public string ImpactOnUserExperience { get => Get<string>(); set => Set(value); }
        public string Justification { get => Get<string>(); set => Set(value); }
        public string Minutes { get => Get<string>(); set => Set(value); }
        public string MitigationPlan { get => Get<string>(); set => Set(value); }
        public string MitigationTriggers { get => Get<string>(); set => Set(value); }
        public string ProposedFix { get => Get<string>(); set => Set(value); }
        public string HowFound { get => Get<string>(); set => Set(value); }
        public string FoundInEnvironment { get => Get<string>(); set => Set(value); }
        public string Symptom { get => Get<string>(); set => Set(value); }
        public string Committed { get => Get<string>(); set => Set(value); }
        public string Escalate { get => Get<string>(); set => Set(value); }
        public string TaskType { get => Get<string>(); set => Set(value); }
        public string MeetingType { get => Get<string>(); set => Set(value); }
        public string RequiresTest { get => Get<string>(); set => Set(value); }
        public string RequiresReview { get => Get<string>(); set => Set(value); }
        public string UserAcceptanceTest { get => Get<string>(); set => Set(value); }
        public string RootCause { get => Get<string>(); set => Set(value); }
        public string RequirementType { get => Get<string>(); set => Set(value); }
        public string Purpose { get => Get<string>(); set => Set(value); }
        #endregion

        #region Picker choices
        /// <summary>
        /// The picker lists are get-only properties outside the dictionary, so they never raise
        /// PropertyChanged. Each instance builds its own arrays, and a clone shares them. Because
        /// they are arrays, Add and Remove through IList throw NotSupportedException.
        /// </summary>
        public IList<string> AvailablePriorities { get; } = new[] { "1", "2", "3", "4" };
        public IList<string> AvailableSeverities { get; } = new[] { "1 - Critical", "2 - High", "3 - Medium", "4 - Low" };
        public IList<string> AvailableActivities { get; } = new[] { "Deployment", "Design", "Development", "Documentation", "Requirements", "Testing" };
        public IList<string> AvailableRisks { get; } = new[] { "1 - High", "2 - Medium", "3 - Low" };
        public IList<string> AvailableValueAreas { get; } = new[] { "Architectural", "Business" };
        public IList<string> AvailableAutomationStatuses { get; } = new[] { "Not Automated", "Planned", "Automated" };
        public IList<string> AvailableTriages { get; } = new[] { "Pending", "More Info", "Info Received", "Triaged" };
        public IList<string> AvailableBlocked { get; } = new[] { "Yes", "No" };
        public IList<string> AvailableDisciplines { get; } = new[] { "Analysis", "Development", "Test", "User Education", "User Experience" };
        public IList<string> AvailableRootCauses { get; } = new[] { "Coding Error", "Design Error", "Specification Error", "Communication Error", "Unknown" };
        public IList<string> AvailableTypes { get; } = new[] { "Business Objective", "Feature", "Functional", "Interface", "Operational", "Quality of Service", "Safety", "Scenario", "Security" };
        public IList<string> AvailableUserAcceptanceTests { get; } = new[] { "Not Ready", "Ready", "Pass", "Fail", "Not Required" };
        public IList<string> AvailableMeetingTypes { get; } = new[] { "Design", "Code", "Test Plan", "Other" };
        public IList<string> AvailableTaskTypes { get; } = new[] { "Planned", "Corrective Action", "Mitigation Action", "Investigation" };
        #endregion

        #region Validation

        /// <summary>
        /// Validates every validatable field, so each shows its own error; true when all pass.
        /// </summary>
        public bool IsValid => ValidatableFields.Where(item => item != null).Select(item => item.Validate()).ToList().All(valid => valid);

        /// <summary>
        /// Gives a new work item an empty title and empty numeric fields to edit.
        /// </summary>
        public void InitValidatableFields()
        {
            // Title starts from an explicit empty string, while the other fields use
            // ValidatableObject's parameterless constructor. The new objects replace any earlier
            // ones, so rules attached to those stay behind. Call AddValidators after this for the
            // new fields to be checked.
            Title = new ValidatableObject<string>(string.Empty);
            Effort = new ValidatableObject<string>();
            RemainingWork = new ValidatableObject<string>();
            StoryPoints = new ValidatableObject<string>();
            OriginalEstimate = new ValidatableObject<string>();
            CompletedEstimate = new ValidatableObject<string>();
            TimeCriticality = new ValidatableObject<string>();
            BusinessValue = new ValidatableObject<string>();
            StackRank = new ValidatableObject<string>();
            Size = new ValidatableObject<string>();
            Probability = new ValidatableObject<string>();
        }

        /// <summary>
        /// The title is required and the numeric fields take numbers only; calling it again does
        /// not add the rules twice.
        /// </summary>
        public void AddValidators()
        {
            // Null entries are fields never created, and they get no rule.
            foreach (var field in ValidatableFields.Where(field => field != null))
            {
                // Clearing also drops rules placed there by other code, so any extra rule has to
                // be added after this call.
                field.Validations.Clear();
                // Title is picked out by comparing with the current Title property; the ten other
                // fields get the number rule.
                field.Validations.Add(field == Title ? new IsNotNullOrEmptyRule<string>() : new IsNumberRule<string>());
            }
        }

        /// <summary>
        /// A new array is built on each read from the current property values, so it follows
        /// replacements made after InitValidatableFields. Entries for unset fields are null, which
        /// is why every caller filters them out.
        /// </summary>
        private IEnumerable<ValidatableObject<string>> ValidatableFields => new[]
        {
            Title, Effort, RemainingWork, StoryPoints, OriginalEstimate, CompletedEstimate, TimeCriticality, BusinessValue, StackRank, Size, Probability
        };

        #endregion

        public object Clone()
        {
            // MemberwiseClone copies only references. Without the next step, the clone and the
            // original would share one dictionary, and a Set on either would change both.
            var clone = (WorkItemUiModel)MemberwiseClone();
            // The lock keeps a background Set from changing the dictionary while its entries are
            // copied.
            lock (_values)
                clone._values = new Dictionary<string, object>(_values);
            // The new dictionary holds the same value objects. Editing the clone's Title.Value
            // therefore changes the original's Title too, while assigning a new Title to the clone
            // does not.
            return clone;
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so a getter reads
        /// its own entry. The cast relies on the stored value having the property's type, which
        /// holds because each entry is written only by its own property's setter.
        /// </summary>
        private T Get<T>([CallerMemberName] string propertyName = null)
        {
            // A Dictionary does not allow reads during a concurrent write, so reads take the same
            // lock as Set and Clone.
            lock (_values)
                return _values.TryGetValue(propertyName, out var value) ? (T)value : default;
        }

        /// <summary>
        /// propertyName is passed on to Get explicitly. Left to CallerMemberName there, it would
        /// become "Set" and read the wrong entry.
        /// </summary>
        private void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns early without storing or notifying. Setting Id to 5 twice
            // raises one PropertyChanged, and setting an unset Id to 0 raises none.
            if (EqualityComparer<T>.Default.Equals(Get<T>(propertyName), value))
                return;

            // Written under the same lock that Get and Clone take.
            lock (_values)
                _values[propertyName] = value;
            // Raised after the lock is released, so handlers that run long do not keep background
            // tasks waiting on the dictionary.
            RaisePropertyChanged(propertyName);
        }
    }
}
