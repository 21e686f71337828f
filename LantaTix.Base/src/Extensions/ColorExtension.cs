/*
 * Formats a Color as six uppercase hex digits, red, green then blue, with no '#' and no alpha; for
 * example R=255, G=128, B=0 gives "FF8000".
 */
using System.Drawing;

namespace LantaTix.Base.Extensions
{
    public static class ColorExtension
    {
        public static string GetHexString(this Color color)
        {
            return $"{color.R:X2}{color.G:X2}{color.B:X2}";

        }
    }
}
