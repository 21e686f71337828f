/*
 * Keeps app state in Xamarin.Essentials Preferences, each value under its property's name as the
 * key, so renaming a property loses the stored value. Dates and flags use Preferences' own types.
 * Profile, organization, project and team settings are stored as Json.NET strings and rebuilt on
 * every read, so a change to a returned object is kept only if it is assigned back.
 */
using LantaTix.Base.Models.ApiModels;
using LantaTix.Base.Models.ApiModels.Enums;
using LantaTix.Base.Models.UiModels;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;

namespace LantaTix.Base.Helpers
{
    public class Settings
    {
        #region Properties

        public static DateTime AccessTokenExpirationDate
        {
            // Returns DateTime.MinValue until first set.
            get => Preferences.Get(nameof(AccessTokenExpirationDate), default(DateTime));
            set => Preferences.Set(nameof(AccessTokenExpirationDate), value);
        }

        public static ProfileModel CurrentProfile
        {
            get
            {
                // Содержит в себе информацию о текущем пользователе
                var currentProfileString = Preferences.Get(nameof(CurrentProfile), default(string));

                // A missing key gives the null default, and whitespace is treated the same way;
                // both return null.
                if (!string.IsNullOrWhiteSpace(currentProfileString))
                {
                    return JsonConvert.DeserializeObject<ProfileModel>(currentProfileString);
                }

                return null;
            }
            set
            {
                // Serialized on every set. Assigning null stores the text "null", which reads back
                // as null, and the key is not removed.
                var valueString = JsonConvert.SerializeObject(value);

                Preferences.Set(nameof(CurrentProfile), valueString);
            }
        }

        public static OrganizationModel CurrentOrganization
        {
            get
            {
                // Содержит в себе информацию о текущей организации
                var currentOrganizationString = Preferences.Get(nameof(CurrentOrganization), default(string));
                if (!string.IsNullOrWhiteSpace(currentOrganizationString))
                {
                    return JsonConvert.DeserializeObject<OrganizationModel>(currentOrganizationString);
                }

                return null;
            }
            set
            {
                var valueString = JsonConvert.SerializeObject(value);

                Preferences.Set(nameof(CurrentOrganization), valueString);
            }
        }

        public static ProjectModel CurrentProject
        {
            get
            {
                // Содержит в себе информацию о текущем проекте
                var currentProjectString = Preferences.Get(nameof(CurrentProject), default(string));

                if (!string.IsNullOrWhiteSpace(currentProjectString))
                {
                    return JsonConvert.DeserializeObject<ProjectModel>(currentProjectString);
                }

                return null;
            }
            set
            {
                var valueString = JsonConvert.SerializeObject(value);

                Preferences.Set(nameof(CurrentProject), valueString);
            }
        }

        public static DateTime FirstLaunchDateTime
        {
            get
            {
                var defValue = new DateTime();

                // Written as ToString() text and read back with DateTime.Parse, both under the
                // current culture. Before the first write, the text of DateTime.MinValue is
                // parsed.
                return DateTime.Parse(Preferences.Get(nameof(FirstLaunchDateTime), defValue.ToString()));
            }

            set => Preferences.Set(nameof(FirstLaunchDateTime), value.ToString());
        }

        /// <summary>
        /// Reads false until first set, as FirstLaunchHappened below does.
        /// </summary>
        public static bool WasFeedbackPopupShown
        {
            get => Preferences.Get(nameof(WasFeedbackPopupShown), default(bool));
            set => Preferences.Set(nameof(WasFeedbackPopupShown), value);
        }

        public static bool FirstLaunchHappened
        {
            get => Preferences.Get(nameof(FirstLaunchHappened), false);
            set => Preferences.Set(nameof(FirstLaunchHappened), value);
        }

        /// <summary>
        /// Uses the same JSON round trip as the profile above.
        /// </summary>
        public static TeamSettingsApiModel TeamSettings
        {
            get
            {
                var teamSettingsString = Preferences.Get(nameof(TeamSettings), default(string));

                if (!string.IsNullOrWhiteSpace(teamSettingsString))
                {
                    return JsonConvert.DeserializeObject<TeamSettingsApiModel>(teamSettingsString);
                }

                return null;
            }

            set
            {
                var valueString = JsonConvert.SerializeObject(value);

                Preferences.Set(nameof(TeamSettings), valueString);
            }
        }
        #endregion
    }
}
