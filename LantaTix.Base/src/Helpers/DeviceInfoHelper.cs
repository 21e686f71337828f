/*
 * Writes the device type, manufacturer, idiom, model, name, platform and OS version, then the app
 * build and version, to the debug log, one line each. The first Debug call also sets up LogHelper
 * if that has not happened yet.
 */
using Xamarin.Essentials;

namespace LantaTix.Base.Helpers
{
    public static class DeviceInfoHelper
    {
        #region Public methods

        public static void LogDeviceInfo()
        {
            LogHelper.Debug($"Device Type: {DeviceInfo.DeviceType}");
            LogHelper.Debug($"Manufacturer: {DeviceInfo.Manufacturer}");
            LogHelper.Debug($"Idiom: {DeviceInfo.Idiom}");
            LogHelper.Debug($"Model: {DeviceInfo.Model}");
            LogHelper.Debug($"Name: {DeviceInfo.Name}");
            LogHelper.Debug($"Platform: {DeviceInfo.Platform}");
            LogHelper.Debug($"Version OS: {DeviceInfo.Version}");
            LogHelper.Debug($"Build String: {AppInfo.BuildString}");
            LogHelper.Debug($"Version App: {AppInfo.VersionString}");
        }
        #endregion
    }
}
