using System;

namespace LantaTix.Base.Exceptions
{
    /// <summary>
    /// Thrown when a request cannot be sent because the device is offline.
    /// </summary>
    public class NoInternetConnectionException : Exception
    {
        public NoInternetConnectionException(string message = null) : base(message)
        {
        }
    }
}
