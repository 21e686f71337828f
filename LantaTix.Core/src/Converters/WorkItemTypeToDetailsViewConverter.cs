/*
 * Builds the details view for a work item in two steps. The current project's process type, read
 * from Settings, picks one of four families of views: Basic, Agile, CMMI or Scrum. The item's
 * TypeModel.Type then picks the view inside that family. The chosen view gets the work item as its
 * binding context and binds its WorkItem property to that context, so it is returned ready to
 * display. A combination that the nested switches do not list falls back to a plain
 * BaseProjectView with the same binding, and conversion works in one direction only.
 */
using System;
using System.Globalization;
using LantaTix.Base.Helpers;
using LantaTix.Base.Models.UiModels;
using LantaTix.Base.Models.UiModels.Enums;
using LantaTix.Core.UserControls.AgileProjectTypeViews;
using LantaTix.Core.UserControls.BasicProjectTypeViews;
using LantaTix.Core.UserControls.CMMIProjectTypeViews;
using LantaTix.Core.UserControls.Common;
using LantaTix.Core.UserControls.ScrumProjectTypeViews;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Work item type to details view converter.
    /// </summary>
    public class WorkItemTypeToDetailsViewConverter : Xamarin.Forms.IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Work item.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Converted type.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var workItem = value as WorkItemUiModel;
            // Settings.CurrentProject and its ProjectDetails are read before the value is checked,
            // so they must be set whenever this converter runs, even for calls that go on to
            // return null.
            var projectProcessType = Settings.CurrentProject.ProjectDetails.ProjectProcessType;

            // A value that is not a WorkItemUiModel, or a work item without a TypeModel, yields
            // null rather than a view.
            if (workItem?.TypeModel == null)
            {
                return null;
            }

            // This starts as a plain BaseProjectView so that any type not listed for the current
            // process still returns a bound view instead of null. For example, a Bug in a Basic
            // project gets this plain view.
            BaseProjectView baseProjectView = new BaseProjectView();

            // Same-named views such as TaskView and EpicView exist in several of the imported
            // namespaces, so those are written with their full namespace to pick the right family.
            // Views whose names appear in only one family are used without a namespace.
            switch (projectProcessType)
            {
                // Basic lists only Task, Epic and Issue; any other type keeps the fallback view.
                case ProjectProcessType.Basic:
                    switch (workItem.TypeModel.Type)
                    {
                        case WorkItemType.Task:
                            baseProjectView = new UserControls.BasicProjectTypeViews.TaskView();
                            break;
                        case WorkItemType.Epic:
                            baseProjectView = new UserControls.BasicProjectTypeViews.EpicView();
                            break;
                        case WorkItemType.Issue:
                            baseProjectView = new UserControls.BasicProjectTypeViews.IssueView();
                            break;
                    }

                    break;

                // Agile adds Bug, UserStory, Feature and TestCase to the Basic set of types.
                case ProjectProcessType.Agile:
                    switch (workItem.TypeModel.Type)
                    {
                        case WorkItemType.Task:
                            baseProjectView = new UserControls.AgileProjectTypeViews.TaskView();
                            break;
                        case WorkItemType.Bug:
                            baseProjectView = new UserControls.AgileProjectTypeViews.BugView();
                            break;
                        case WorkItemType.UserStory:
                            baseProjectView = new UserStoryView();
                            break;
                        case WorkItemType.Epic:
                            baseProjectView = new UserControls.AgileProjectTypeViews.EpicView();
                            break;
                        case WorkItemType.Feature:
                            baseProjectView = new UserControls.AgileProjectTypeViews.FeatureView();
                            break;
                        case WorkItemType.Issue:
                            baseProjectView = new UserControls.AgileProjectTypeViews.IssueView();
                            break;
                        case WorkItemType.TestCase:
                            baseProjectView = new UserControls.AgileProjectTypeViews.TestCaseView();
                            break;
                    }

                    break;

                // CMMI is the only family here with ChangeRequest, Requirement, Risk and Review
                // views, and it has no UserStory or ProductBacklogItem case.
                case ProjectProcessType.CMMI:
                    switch (workItem.TypeModel.Type)
                    {
                        case WorkItemType.Task:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.TaskView();
                            break;
                        case WorkItemType.Bug:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.BugView();
                            break;
                        case WorkItemType.ChangeRequest:
                            baseProjectView = new ChangeRequestView();
                            break;
                        case WorkItemType.Epic:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.EpicView();
                            break;
                        case WorkItemType.Feature:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.FeatureView();
                            break;
                        case WorkItemType.Issue:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.IssueView();
                            break;
                        case WorkItemType.TestCase:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.TestCaseView();
                            break;
                        case WorkItemType.Requirement:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.RequirementView();
                            break;
                        case WorkItemType.Risk:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.RiskView();
                            break;
                        case WorkItemType.Review:
                            baseProjectView = new UserControls.CMMIProjectTypeViews.ReviewView();
                            break;
                    }

                    break;

                // For example, a Scrum project with a Bug item lands here and gets a
                // ScrumProjectTypeViews.BugView, while the same Bug in an Agile project gets the
                // AgileProjectTypeViews.BugView.
                case ProjectProcessType.Scrum:
                    switch (workItem.TypeModel.Type)
                    {
                        case WorkItemType.Task:
                            baseProjectView = new UserControls.ScrumProjectTypeViews.TaskView();
                            break;
                        case WorkItemType.Bug:
                            baseProjectView = new UserControls.ScrumProjectTypeViews.BugView();
                            break;
                        case WorkItemType.ProductBacklogItem:
                            baseProjectView = new ProductBacklogView();
                            break;
                        case WorkItemType.Epic:
                            baseProjectView = new UserControls.ScrumProjectTypeViews.EpicView();
                            break;
                        case WorkItemType.Feature:
                            baseProjectView = new UserControls.ScrumProjectTypeViews.FeatureView();
                            break;
                        case WorkItemType.Impediment:
                            baseProjectView = new ImpedimentView();
                            break;
                        case WorkItemType.TestCase:
                            baseProjectView = new UserControls.ScrumProjectTypeViews.TestCaseView();
                            break;
                    }

                    break;
            }

            // Every branch above assigns a newly created view, so this block runs for each work
            // item that passed the TypeModel check.
            if (baseProjectView != null)
            {
                // The context is set first so that the "." binding on the next line resolves to
                // the work item itself. This keeps WorkItemProperty in step whenever the binding
                // context changes.
                baseProjectView.BindingContext = workItem;
                baseProjectView.SetBinding(BaseProjectView.WorkItemProperty, ".");
            }

            return baseProjectView;
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A view cannot be turned back into a work item, so this converter suits only one-way
            // bindings, and any call here throws.
            throw new NotImplementedException();
        }
    }
}
