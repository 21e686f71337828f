// Stand-in for Xamarin.Essentials FeatureNotSupportedException: thrown when a device feature is missing.
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
