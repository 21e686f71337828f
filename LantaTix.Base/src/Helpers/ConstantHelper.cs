/*
 * Shared constants: string keys for values passed between pages during navigation, the ping
 * address and timing values, HTTP content types, and a default rating value. Navigation keys are
 * matched by their string values, so the sender and the receiver must both use the constant and
 * not retype its name.
 */
namespace LantaTix.Base.Helpers
{
    public class ConstantHelper
    {
        #region Navigation Parameters Constants

        public const string ReloadData = "ReloadData";

        public const string OpenMenu = "OpenMenu";

        public const string Tag = "Tag";

        public const string WorkItemUiModel = "WorkItemUiModel";

        public const string Title = "Title";

        public const string Subtitle = "Subtitle";

        public const string HasBackButton = "HasBackButton";

        public const string Ok = "Ok";

        public const string SearchedWorkItemNavigationParameter = "SearchedWorkItemNavigationParameter";

        public const string NewLinkNavigationParameter = "NewLinkNavigationParameter";

        /// <summary>
        /// The value is spelled differently from the name, and matching goes by the value exactly
        /// as written.
        /// </summary>
        public const string FilterModelNavigationConstant = "FilterModelNavigationConstatn";

        public const string IterationsLisNavigationConstant = "IterationsLisNavigationConstant";

        public const string WorkItemTypesNavigationConstant = "WorkItemTypesNavigationConstant";

        public const string AvailableAssigneesListNavigationConstant = "AvailableAssigneesListNavigationConstant";

        #endregion

        /// <summary>
        /// This is a static field and not a const, so it can be reassigned at run time.
        /// </summary>
        public static string PingUrl = "https://dev.azure.com/login";

        public const int PingDelayIfInternet = 20;

        public const int PingDelayIfNoInternet = 5;

        public const int PingTimeout = 5;
        
        public const string ApplicationJsonPatchJson = "application/json-patch+json";

        public const string ApplicationJson = "application/json";

        public const string ApplicationEncoded = "application/x-www-form-urlencoded";

        public const int DefaultRateBarValue = -1;
    }
}
