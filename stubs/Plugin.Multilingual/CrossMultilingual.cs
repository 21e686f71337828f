// Stand-in for Plugin.Multilingual: the device's language is the machine's.
using System.Globalization;

namespace Plugin.Multilingual
{
    public class Multilingual
    {
        /// <summary>
        /// The user-interface culture of the machine (on Linux, from LANG / LC_ALL).
        /// </summary>
        public CultureInfo DeviceCultureInfo => CultureInfo.CurrentUICulture;
    }

    public static class CrossMultilingual
    {
        public static Multilingual Current { get; } = new Multilingual();
    }
}
