// Stand-in for Microsoft.AppCenter: reporting goes to the error log, nothing is sent.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Notes which services were asked for; the app secrets are not used.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Log($"started {string.Join(", ", services.Select(s => s.Name))} (reports stay in this log)");
        }

        internal static void Log(string message)
        {
            Console.Error.WriteLine($"[AppCenter] {message}");
        }
    }
}
