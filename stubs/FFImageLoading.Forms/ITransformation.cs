// Stand-in for FFImageLoading: the item type of CachedImage.Transformations.
namespace FFImageLoading.Work
{
    /// <summary>
    /// A change applied to an image before it is shown. Nothing is drawn here, so a transformation
    /// only records that it was asked for.
    /// </summary>
    public interface ITransformation
    {
    }
}
