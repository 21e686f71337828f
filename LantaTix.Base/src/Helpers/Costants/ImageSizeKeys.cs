/*
 * Three size keys held as plain strings and matched by exact text.
 */
namespace LantaTix.Base.Helpers.Costants
{
    public class ImageSizeKeys
    {
        public const string Small = "Small";
        public const string Medium = "Medium";
        public const string Large = "Large";
    }
}
