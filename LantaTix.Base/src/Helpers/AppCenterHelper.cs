/*
 * Starts App Center with analytics and crash reporting, passing the iOS and Android secrets as one
 * combined string, then connects crash reporting to the app's logs. Each crash report gets the
 * previous session's log file from LogHelper attached, since App Center sends the report on the
 * next launch. A failed send is answered with a fixed two-second delay. Startup ends by recording
 * an analytics event.
 */
using LantaTix.Base.Helpers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;

namespace LantaTix.Base.Helpers
{
    public static class AppCenterHelper
    {
        #region Constants

        private const string AppCenterIOSSecret = "{ios-app-secret}";

        private const string AppCenterAndroidSecret = "{android-app-secret}";

        #endregion

        #region Public methods

        public static void SetupAppCenter()
        {
            AppCenter.Start(
                $"ios={AppCenterIOSSecret};" +
                $"android={AppCenterAndroidSecret}",
                typeof(Analytics),
                typeof(Crashes));

            Crashes.GetErrorAttachments = (report) =>
            {
                var attachmentBytes = LogHelper.GetLastSessionLogBytes();

                if (attachmentBytes != null)
                {
                    return new[] { ErrorAttachmentLog.AttachmentWithBinary(attachmentBytes, "logfile.log", "text/plain") };
                }
                else
                {
                    // Used when LogHelper returns no bytes: the file is missing, at or over its
                    // size bound, or could not be read.
                    return new[] { ErrorAttachmentLog.AttachmentWithText("Could not upload file", "error.txt") };
                }
            };

            Crashes.FailedToSendErrorReport += async (sender, e) =>
            {
                //This is an arbitrary delay to allow the app time to resend the report from last session.
                await Task.Delay(2000);
            };

            Analytics.TrackEvent("Start application");
        }
        #endregion
    }
}
