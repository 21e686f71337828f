// Stand-in for FFImageLoading.Transformations: crops an image to a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Asks for the image to be cut to a circle when drawn; nothing is drawn here.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
    }
}
