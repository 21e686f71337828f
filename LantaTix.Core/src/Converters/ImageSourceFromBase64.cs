using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace LantaTix.Core.Converters
{
    /// <summary>
    /// Converts a base64 encoded image into an image source.
    /// </summary>
    public class ImageSourceFromBase64 : IValueConverter
    {
        /// <summary>
        /// Converting method.
        /// </summary>
        /// <param name="value">Base64 string.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Stream image source; null when there is no text.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string base64) || string.IsNullOrWhiteSpace(base64))
            {
                return null;
            }

            var bytes = System.Convert.FromBase64String(base64);

            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Not in use.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Cultural info.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
