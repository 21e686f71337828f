using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LantaTix.Base.Helpers;
using Xamarin.Essentials;

namespace LantaTix.Core.Helpers;

/// <summary>
/// Device features from Xamarin.Essentials that a device may lack.
/// </summary>
public static class EssentialsHelper
{
    /// <summary>
    /// Opens the mail app with a message addressed to email; false when it could not be opened.
    /// </summary>
    public static async Task<bool> TryOpenEmailClient(string email)
    {
        try
        {
            await Email.ComposeAsync(new EmailMessage { To = new List<string> { email } });
            return true;
        }
        catch (Exception ex)
        {
            LogHelper.Error(ex);
            return false;
        }
    }
}
