/*
 * Holds the Azure DevOps REST building blocks as string constants: host roots, relative API path
 * segments, project property and work item field reference names, comment expand values, JSON
 * Patch operation names, a WIQL prefix and an HTML wrapper. Host roots end without a slash and
 * most segments start without one, so a request URL needs '/' separators, with the organization,
 * project, team or ids placed between the parts. Field names become JSON Patch paths once prefixed
 * with WorkItemsFieldsLocation, and the operation names fill each patch entry's op. The two HTML
 * fragments form a complete page only when content sits between them.
 */
namespace LantaTix.Base.Helpers.Costants
{
    /// <summary>
    /// The class is not static, but every member is const, so values are read through the type name
    /// and compiled into the code that uses them; after a value changes, that code needs
    /// rebuilding.
    /// </summary>
    public class ApiStringConstants
    {
        /// <summary>
        /// Main REST host; it has no trailing slash, so the organization and a segment follow after
        /// an added '/'.
        /// </summary>
        public const string BaseUrl = "https://dev.azure.com";
        /// <summary>
        /// Work item search is served from this separate host, not from BaseUrl, so
        /// WorkItemSearchApiString belongs with it.
        /// </summary>
        public const string BaseSearchUrl = "https://almsearch.dev.azure.com";
        /// <summary>
        /// Graph host; graph segments such as MembersApiString and DescriptorsApiString belong
        /// here, not under BaseUrl.
        /// </summary>
        public const string BaseVSSPSDevUrl = "https://vssps.dev.azure.com";
        /// <summary>
        /// Organization-independent identity host; profile and account calls answer here without an
        /// organization in the path.
        /// </summary>
        public const string BaseVSSPSUrl = "https://app.vssps.visualstudio.com";
        public const string BaseTfsProdWeu6Url = "https://tfsprodweu6.visualstudio.com";
        /// <summary>
        /// A complete endpoint that already includes its path, unlike the bare host roots above.
        /// </summary>
        public const string FeedbackUrl = "https://feedback-api.example/api/FeedBack/createfeedback";

        /// <summary>
        /// Called with POST on the search host under an organization and optionally a project; the
        /// JSON body carries the search text and filters.
        /// </summary>
        public const string WorkItemSearchApiString = @"_apis/search/workitemsearchresults";
        /// <summary>
        /// A single item takes its id as one more segment, while a batch read passes ids=1,2,3 as a
        /// query parameter.
        /// </summary>
        public const string WorkItemsApiString = @"_apis/wit/workitems";
        /// <summary>
        /// Takes a POST whose JSON body has a query property, such as SelectWorkItemsQuery
        /// completed with a project name; the reply lists ids and references, not full field
        /// values.
        /// </summary>
        public const string WorkItemsWIQLApiString = @"_apis/wit/wiql";
        public const string WorkItemsTypesApiString = @"_apis/wit/workitemtypes";
        /// <summary>
        /// Same path as WorkItemsApiString, because links are added or removed by a PATCH on the
        /// source work item with RelationOperationPath as the patch path.
        /// </summary>
        public const string WorkItemLinkApiString = @"_apis/wit/workitems";
        /// <summary>
        /// Lists the link types whose reference names appear in WorkItemRelationNameConstants.
        /// </summary>
        public const string WorkItemRelationTypesApiString = @"_apis/wit/workitemrelationtypes";
        public const string WorkItemIconsApiString = @"_apis/wit/workItemIcons";

        /// <summary>
        /// Bare segment placed after a work item id, giving workitems/{id}/comments under a
        /// project; the CommentExpandParameter values choose what the reply includes.
        /// </summary>
        public const string CommentApiString = @"comments";

        /// <summary>
        /// With a project id after it, PropertiesApiString or TeamsApiString extend this path
        /// further.
        /// </summary>
        public const string ProjectsApiString = @"_apis/projects";
        public const string PropertiesApiString = @"properties";
        public const string WorkProcessesApiString = @"_apis/work/processes";


        /// <summary>
        /// Maps a storage key such as a user id to the descriptor that other graph calls require.
        /// </summary>
        public const string DescriptorsApiString = @"_apis/graph/descriptors";


        public const string TeamsApiString = @"teams";
        /// <summary>
        /// Team-scoped, so a project and a team precede it; IterationsApiString, the board, backlog
        /// and taskboard paths are team-scoped as well.
        /// </summary>
        public const string TeamsSettingsApiString = @"_apis/work/teamsettings";

        public const string MembersApiString = @"_apis/graph/users";
        /// <summary>
        /// Unlike the other segments it starts with '/', so it can follow a host root directly; the
        /// accounts call also expects a memberId or ownerId query parameter.
        /// </summary>
        public const string AccountsApiString = @"/_apis/accounts";

        public const string BoardsApiString = @"_apis/work/boards";
        public const string BoardColumnsApiString = @"_apis/work/boardcolumns";
        /// <summary>
        /// Backlog levels of a team; appending a backlog id and then WorkItemsString lists the
        /// items on that level.
        /// </summary>
        public const string BacklogsApiString = @"_apis/work/backlogs";
        public const string WorkItemsString = @"workItems";
        /// <summary>
        /// Appended after a board id to read or update that board's columns.
        /// </summary>
        public const string ColumnsString = @"columns";
       
        /// <summary>
        /// JSON Patch path of the relations array: in an add, '/relations/-' appends a new link at
        /// the end, and in a remove, '/relations/2' addresses the third existing link because
        /// indexes start at 0.
        /// </summary>
        public const string RelationOperationPath = @"/relations";
        /// <summary>
        /// Already contains TeamsSettingsApiString; a $timeframe=current query narrows it to the
        /// current sprint, and the timeframe values it returns are what SprintStatusTypeKeys
        /// matches.
        /// </summary>
        public const string IterationsApiString = @"_apis/work/teamsettings/iterations";
        public const string TaskboardColumnsApiString = @"_apis/work/taskboardcolumns";
        /// <summary>
        /// taskboardworkitems takes an iteration id after it, so the taskboard is read one sprint
        /// at a time.
        /// </summary>
        public const string TaskboardWorkItemsApiString = @"_apis/work/taskboardworkitems";
        /// <summary>
        /// Wikis of a project or organization; pages sit below a wiki id further down this path.
        /// </summary>
        public const string WikiString = @"_apis/wiki/wikis";
        /// <summary>
        /// Project property names read from the properties list; DefaultTeam holds the same text as
        /// ProjectDefaultTeamProperty.
        /// </summary>
        public const string ProcessTemplate = "System.Process Template";
        public const string DefaultTeam = "System.Microsoft.TeamFoundation.Team.Default";
        /// <summary>
        /// Used with BaseVSSPSUrl; 'me' after this path addresses the signed-in user.
        /// </summary>
        public const string ProfileApiString = @"_apis/profile/profiles";

        public const string ProjectDefaultTeamProperty = "System.Microsoft.TeamFoundation.Team.Default";
        /// <summary>
        /// Names a project property whose value identifies the project's process type.
        /// </summary>
        public const string ProjectProcessTemplateTypeProperty = "System.ProcessTemplateType";

        /// <summary>
        /// Prefix for field patch paths; it has no trailing slash, so WorkItemsFieldsLocation + "/"
        /// + WorkItemFieldTitle gives /fields/System.Title, the path a replace op uses to change a
        /// title.
        /// </summary>
        public const string WorkItemsFieldsLocation = @"/fields";
        /// <summary>
        /// System.* names are core fields on every work item type; several, such as Id, Rev, the
        /// dates and the count fields, are set by the server and are read-only.
        /// </summary>
        public const string WorkItemFieldId = @"System.Id";
        public const string WorkItemFieldAreaId = @"System.AreaId";
        public const string WorkItemFieldAreaPath = @"System.AreaPath";
        public const string WorkItemFieldTeamProject = @"System.TeamProject";
        public const string WorkItemFieldNodeName = @"System.NodeName";
        /// <summary>
        /// The revision rises by one with each saved change, which makes it usable for detecting an
        /// edit saved by someone else between a read and a write.
        /// </summary>
        public const string WorkItemFieldRevision = @"System.Rev";
        public const string WorkItemFieldAuthorizedDate = @"System.AuthorizedDate";
        public const string WorkItemFieldRevisedDate = @"System.RevisedDate";
        public const string WorkItemFieldIterationId = @"System.IterationId";
        public const string WorkItemFieldIterationPath = @"System.IterationPath";
        public const string WorkItemFieldWorkItemType = @"System.WorkItemType";
        public const string WorkItemFieldState = @"System.State";
        public const string WorkItemFieldReason = @"System.Reason";
        public const string WorkItemFieldCreatedDate = @"System.CreatedDate";
        /// <summary>
        /// Identity fields such as AssignedTo come back as objects with a display name and a unique
        /// name, not as plain strings.
        /// </summary>
        public const string WorkItemFieldAssignedTo = @"System.AssignedTo";
        public const string WorkItemFieldCreatedBy = @"System.CreatedBy";
        public const string WorkItemFieldChangedDate = @"System.ChangedDate";
        public const string WorkItemFieldChangedBy = @"System.ChangedBy";
        public const string WorkItemFieldAuthorizedAs = @"System.AuthorizedAs";
        public const string WorkItemFieldPersonId = @"System.PersonId";
        public const string WorkItemFieldAttachedFileCount = @"System.AttachedFileCount";
        public const string WorkItemFieldHyperLinkCount = @"System.HyperLinkCount";
        public const string WorkItemFieldExternalLinkCount = @"System.ExternalLinkCount";
        public const string WorkItemFieldRelatedLinkCount = @"System.RelatedLinkCount";
        public const string WorkItemFieldCommentCount = @"System.CommentCount";
        public const string WorkItemFieldRemoteLinkCount = @"System.RemoteLinkCount";
        public const string WorkItemFieldTitle = @"System.Title";
        public const string WorkItemFieldDescription = @"System.Description";
        public const string WorkItemFieldResolution = @"Microsoft.VSTS.Common.Resolution";
        /// <summary>
        /// Tags are a single string separated by '; ', e.g. "ui; urgent", so replacing the field
        /// overwrites every tag at once.
        /// </summary>
        public const string WorkItemFieldTags = @"System.Tags";
        /// <summary>
        /// Priority is an integer in which 1 is the highest.
        /// </summary>
        public const string WorkItemFieldPriority = @"Microsoft.VSTS.Common.Priority";
        public const string WorkItemFieldStateChangeDate = @"Microsoft.VSTS.Common.StateChangeDate";
        /// <summary>
        /// Estimates live in different fields depending on the process: Effort in Scrum,
        /// StoryPoints in Agile and Size in CMMI.
        /// </summary>
        public const string WorkItemFieldEffort = @"Microsoft.VSTS.Scheduling.Effort";
        public const string WorkItemFieldActivatedDate = @"Microsoft.VSTS.Common.ActivatedDate";
        public const string WorkItemFieldActivity = @"Microsoft.VSTS.Common.Activity";
        /// <summary>
        /// StackRank orders the backlog, with lower values appearing higher.
        /// </summary>
        public const string WorkItemFieldStackRank = @"Microsoft.VSTS.Common.StackRank";
        public const string WorkItemFieldClosedDate = @"Microsoft.VSTS.Common.ClosedDate";
        public const string WorkItemFieldSeverity = @"Microsoft.VSTS.Common.Severity";
        public const string WorkItemFieldValueArea = @"Microsoft.VSTS.Common.ValueArea";
        public const string WorkItemFieldTriage = @"Microsoft.VSTS.Common.Triage";
        /// <summary>
        /// Fields with the CMMI prefix belong to the CMMI process and are absent from the work item
        /// types of other processes.
        /// </summary>
        public const string WorkItemFieldBlocked = @"Microsoft.VSTS.CMMI.Blocked";
        public const string WorkItemFieldRootCause = @"Microsoft.VSTS.CMMI.RootCause";
        public const string WorkItemFieldAutomationStatus = @"Microsoft.VSTS.TCM.AutomationStatus";
        public const string WorkItemFieldResolvedDate = @"Microsoft.VSTS.Common.ResolvedDate";
        public const string WorkItemFieldResolvedBy = @"Microsoft.VSTS.Common.ResolvedBy";
        public const string WorkItemFieldTargetDate = @"Microsoft.VSTS.Scheduling.TargetDate";
        public const string WorkItemFieldStartDate = @"Microsoft.VSTS.Scheduling.StartDate";
        public const string WorkItemFieldRemainingWork = @"Microsoft.VSTS.Scheduling.RemainingWork";
        public const string WorkItemFieldStoryPoints = @"Microsoft.VSTS.Scheduling.StoryPoints";
        public const string WorkItemFieldOriginalEstimate = @"Microsoft.VSTS.Scheduling.OriginalEstimate";
        public const string WorkItemFieldCompletedWork = @"Microsoft.VSTS.Scheduling.CompletedWork";
        public const string WorkItemFieldRisk = @"Microsoft.VSTS.Common.Risk";
        public const string WorkItemFieldBusinessValue = @"Microsoft.VSTS.Common.BusinessValue";
        public const string WorkItemFieldTimeCriticality = @"Microsoft.VSTS.Common.TimeCriticality";
        public const string WorkItemFieldDueDate = @"Microsoft.VSTS.Scheduling.DueDate";
        public const string WorkItemFieldEscalate = @"Microsoft.VSTS.CMMI.Escalate";
        public const string WorkItemFieldRequirementType = @"Microsoft.VSTS.CMMI.RequirementType";
        public const string WorkItemFieldCommitted = @"Microsoft.VSTS.CMMI.Committed";
        public const string WorkItemFieldUserAcceptanceTest = @"Microsoft.VSTS.CMMI.UserAcceptanceTest";
        public const string WorkItemFieldMeetingType = @"Microsoft.VSTS.CMMI.MeetingType";
        public const string WorkItemFieldCalledDate = @"Microsoft.VSTS.CMMI.CalledDate";
        public const string WorkItemFieldCalledBy = @"Microsoft.VSTS.CMMI.CalledBy";
        public const string WorkItemFieldProbability = @"Microsoft.VSTS.CMMI.Probability";
        public const string WorkItemFieldTaskType = @"Microsoft.VSTS.CMMI.TaskType";
        public const string WorkItemFieldRequiresReview = @"Microsoft.VSTS.CMMI.RequiresReview";
        public const string WorkItemFieldRequiresTest = @"Microsoft.VSTS.CMMI.RequiresTest";
        /// <summary>
        /// ReproSteps holds HTML, while Steps holds the test steps as XML, so neither is plain
        /// text.
        /// </summary>
        public const string WorkItemFieldReproSteps = @"Microsoft.VSTS.TCM.ReproSteps";
        public const string WorkItemFieldSteps = @"Microsoft.VSTS.TCM.Steps";
        public const string WorkItemFieldFoundIn = @"Microsoft.VSTS.Build.FoundIn";
        public const string WorkItemFieldIntegrationBuild = @"Microsoft.VSTS.Build.IntegrationBuild";
        public const string WorkItemFieldSystemInfo = @"Microsoft.VSTS.TCM.SystemInfo";
        public const string WorkItemFieldAcceptanceCriteria = @"Microsoft.VSTS.Common.AcceptanceCriteria";
        public const string WorkItemFieldSize = @"Microsoft.VSTS.Scheduling.Size";
        public const string WorkItemFieldActivatedBy = @"Microsoft.VSTS.Common.ActivatedBy";
        public const string WorkItemFieldDiscipline = @"Microsoft.VSTS.Common.Discipline";
        public const string WorkItemFieldSymptom = @"Microsoft.VSTS.CMMI.Symptom";
        public const string WorkItemFieldProposedFix = @"Microsoft.VSTS.CMMI.ProposedFix";
        public const string WorkItemFieldJustification = @"Microsoft.VSTS.CMMI.Justification";
        public const string WorkItemFieldImpactOnArchitecture = @"Microsoft.VSTS.CMMI.ImpactOnArchitecture";
        public const string WorkItemFieldImpactOnUserExperience = @"Microsoft.VSTS.CMMI.ImpactOnUserExperience";
        public const string WorkItemFieldImpactOnTest = @"Microsoft.VSTS.CMMI.ImpactOnTest";
        public const string WorkItemFieldImpactOnDevelopment = @"Microsoft.VSTS.CMMI.ImpactOnDevelopment";
        public const string WorkItemFieldImpactOnTechnicalPublications = @"Microsoft.VSTS.CMMI.ImpactOnTechnicalPublications";
        public const string WorkItemFieldTargetResolveDate = @"Microsoft.VSTS.CMMI.TargetResolveDate";
        public const string WorkItemFieldAnalysis = @"Microsoft.VSTS.CMMI.Analysis";
        public const string WorkItemFieldCorrectiveActionPlan = @"Microsoft.VSTS.CMMI.CorrectiveActionPlan";
        public const string WorkItemFieldMitigationPlan = @"Microsoft.VSTS.CMMI.MitigationPlan";
        public const string WorkItemFieldContingencyPlan = @"Microsoft.VSTS.CMMI.ContingencyPlan";
        public const string WorkItemFieldMitigationTriggers = @"Microsoft.VSTS.CMMI.MitigationTriggers";
        public const string WorkItemFieldHowFound = @"Microsoft.VSTS.CMMI.HowFound";
        public const string WorkItemFieldFoundInEnvironment = @"Microsoft.VSTS.CMMI.FoundInEnvironment";
        public const string WorkItemFieldPurpose = @"Microsoft.VSTS.CMMI.Purpose";
        public const string WorkItemFieldMinutes = @"Microsoft.VSTS.CMMI.Minutes";
        public const string WorkItemFieldComments = @"Microsoft.VSTS.CMMI.Comments";
        public const string WorkItemFieldReproCorrectiveActionActualResolution = @"Microsoft.VSTS.CMMI.CorrectiveActionActualResolution";
        public const string WorkItemFieldSubjectMatterExpert1 = @"Microsoft.VSTS.CMMI.SubjectMatterExpert1";
        public const string WorkItemFieldSubjectMatterExpert2 = @"Microsoft.VSTS.CMMI.SubjectMatterExpert2";
        public const string WorkItemFieldSubjectMatterExpert3 = @"Microsoft.VSTS.CMMI.SubjectMatterExpert3";
        public const string WorkItemFieldImpactAssessmentHtml = @"Microsoft.VSTS.CMMI.ImpactAssessmentHtml";
        /// <summary>
        /// Attendee fields are numbered 1 to 8 in each of the three groups; there is no constant
        /// for a ninth attendee.
        /// </summary>
        public const string WorkItemFieldActualAttendee1 = @"Microsoft.VSTS.CMMI.ActualAttendee1";
        public const string WorkItemFieldActualAttendee2 = @"Microsoft.VSTS.CMMI.ActualAttendee2";
        public const string WorkItemFieldActualAttendee3 = @"Microsoft.VSTS.CMMI.ActualAttendee3";
        public const string WorkItemFieldActualAttendee4 = @"Microsoft.VSTS.CMMI.ActualAttendee4";
        public const string WorkItemFieldActualAttendee5 = @"Microsoft.VSTS.CMMI.ActualAttendee5";
        public const string WorkItemFieldActualAttendee6 = @"Microsoft.VSTS.CMMI.ActualAttendee6";
        public const string WorkItemFieldActualAttendee7 = @"Microsoft.VSTS.CMMI.ActualAttendee7";
        public const string WorkItemFieldActualAttendee8 = @"Microsoft.VSTS.CMMI.ActualAttendee8";
        public const string WorkItemFieldOptionalAttendee1 = @"Microsoft.VSTS.CMMI.OptionalAttendee1";
        public const string WorkItemFieldOptionalAttendee2 = @"Microsoft.VSTS.CMMI.OptionalAttendee2";
        public const string WorkItemFieldOptionalAttendee3 = @"Microsoft.VSTS.CMMI.OptionalAttendee3";
        public const string WorkItemFieldOptionalAttendee4 = @"Microsoft.VSTS.CMMI.OptionalAttendee4";
        public const string WorkItemFieldOptionalAttendee5 = @"Microsoft.VSTS.CMMI.OptionalAttendee5";
        public const string WorkItemFieldOptionalAttendee6 = @"Microsoft.VSTS.CMMI.OptionalAttendee6";
        public const string WorkItemFieldOptionalAttendee7 = @"Microsoft.VSTS.CMMI.OptionalAttendee7";
        public const string WorkItemFieldOptionalAttendee8 = @"Microsoft.VSTS.CMMI.OptionalAttendee8";
        public const string WorkItemFieldRequiredAttendee1 = @"Microsoft.VSTS.CMMI.RequiredAttendee1";
        public const string WorkItemFieldRequiredAttendee2 = @"Microsoft.VSTS.CMMI.RequiredAttendee2";
        public const string WorkItemFieldRequiredAttendee3 = @"Microsoft.VSTS.CMMI.RequiredAttendee3";
        public const string WorkItemFieldRequiredAttendee4 = @"Microsoft.VSTS.CMMI.RequiredAttendee4";
        public const string WorkItemFieldRequiredAttendee5 = @"Microsoft.VSTS.CMMI.RequiredAttendee5";
        public const string WorkItemFieldRequiredAttendee6 = @"Microsoft.VSTS.CMMI.RequiredAttendee6";
        public const string WorkItemFieldRequiredAttendee7 = @"Microsoft.VSTS.CMMI.RequiredAttendee7";
        public const string WorkItemFieldRequiredAttendee8 = @"Microsoft.VSTS.CMMI.RequiredAttendee8";

        /// <summary>
        /// Values for the $expand query parameter of the comments endpoint.
        /// </summary>
        public const string CommentExpandParameterAll = @"all";
        public const string CommentExpandParameterMentions = @"mentions";
        public const string CommentExpandParameterNone = @"none";
        public const string CommentExpandParameterReactions = @"reactions";
        public const string CommentExpandParameterRenderedText = @"renderedText";
        public const string CommentExpandParameterRenderedTextOnly = @"renderedTextOnly";

        /// <summary>
        /// The six JSON Patch operation names; each patch entry has op and path, plus value for
        /// add, replace and test, or from for copy and move.
        /// </summary>
        public const string AddOperation = "add";
        public const string CopyOperation = "copy";
        public const string MoveOperation = "move";
        public const string RemoveOperation = "remove";
        public const string ReplaceOperation = "replace";
        /// <summary>
        /// If a test entry does not match, the server applies none of the patch, because a JSON
        /// Patch document succeeds or fails as a whole.
        /// </summary>
        public const string TestOperation = "test";


        /// <summary>
        /// Ends with "= ", so the project name must follow in single quotes: appending 'MyProject'
        /// gives a query ending in [System.TeamProject] = 'MyProject'.
        /// </summary>
        public const string SelectWorkItemsQuery = "Select [System.Id] From WorkItems WHERE [System.TeamProject] = ";

        /// <summary>
        /// A verbatim string, so its leading newline and indentation are part of the text; it
        /// leaves body open, and its style rules give Arial text and grey 1px borders on collapsed
        /// tables, with header cells padded wider than data cells.
        /// </summary>
        public const string _baseHtmlStart = @"
        <!DOCTYPE html>
        <html>
        <head>
        <style>
        head{
            font-family: Arial;
        }
        body{
            font-family: Arial;
        }
        td {
           border: 1px solid grey;
           padding: 5px 5px;
        }
        th {
           border: 1px solid grey;
           padding: 10px 15px;
        }
        table {
           border-collapse: collapse;
        }
        </style>
        </head>
        <body>
        ";
        /// <summary>
        /// Closes the body and html elements that _baseHtmlStart leaves open; _baseHtmlStart +
        /// "&lt;table&gt;...&lt;/table&gt;" + _baseHtmlEnd makes a complete page.
        /// </summary>
        public const string _baseHtmlEnd = @"
</body>
</html>
";
    }




}
