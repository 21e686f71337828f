/*
 * XAML markup extension that looks up Text as a key in the BaseStringResources resources and
 * returns the localized string.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using LantaTix.Base;
using LantaTix.Base.Contracts.Services;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LantaTix.Core.Extensions;

[ContentProperty(nameof(Text))]
public class TranslateExtension : IMarkupExtension
{
    readonly CultureInfo ci;
    const string ResourceId = "LantaTix.Core.Resources.BaseStringResources";

    public string Text { get; set; }

    /// <summary>
    /// The culture is read once, when XAML creates the extension, from the ILocalizeService in the
    /// Prism container; if either is unavailable ci stays null and ResourceManager uses the current
    /// UI culture.
    /// </summary>
    public TranslateExtension()
    {
        if (Application.Current is AppBase appBase)
        {
            if (appBase.Container?.Resolve(typeof(ILocalizeService)) is ILocalizeService localizeService)
            {
                ci = localizeService.GetCurrentCultureInfo();
            }
        }
    }

    public object ProvideValue(IServiceProvider serviceProvider)
    {
        if (Text == null)
            return string.Empty;

        var value = ResMgr.Value.GetString(Text, ci);
        if (value == null)
        {
            // A missing key fails with the key, resource id and culture named.
            throw new ArgumentException($"Key '{Text}' was not found in resources '{ResourceId}' for culture '{ci?.Name}'.", nameof(Text));
        }

        return value;
    }

    /// <summary>
    /// Shared by every instance and built on first lookup, from this assembly's embedded resources.
    /// </summary>
    static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(()
        => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
}
