// Stand-in for FFImageLoading.Svg.Forms: a CachedImage whose source is SVG.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// Source may be a file name or the SVG text itself; a string becomes a FileImageSource whose
    /// File holds it unchanged (nothing is drawn).
    /// </summary>
    public class SvgCachedImage : CachedImage
    {
    }
}
