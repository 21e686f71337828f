// Stand-in for Microsoft.AppCenter.Crashes: errors are written to the error log, no report is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// A crash report from an earlier session; this stand-in keeps none, so none is ever handed out.
    /// </summary>
    public class ErrorReport
    {
    }

    /// <summary>
    /// A file to go with a crash report.
    /// </summary>
    public class ErrorAttachmentLog
    {
        public byte[] Data { get; private set; }

        public string FileName { get; private set; }

        public string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType)
        {
            return new ErrorAttachmentLog { Data = data, FileName = fileName, ContentType = contentType };
        }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return AttachmentWithBinary(System.Text.Encoding.UTF8.GetBytes(text), fileName, "text/plain");
        }
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
    }

    public static class Crashes
    {
        /// <summary>
        /// Kept for the crash reports of earlier sessions; none are kept here, so it is not called.
        /// </summary>
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        /// <summary>
        /// Nothing is sent, so sending never fails and handlers are not kept.
        /// </summary>
        public static event EventHandler<FailedToSendErrorReportEventArgs> FailedToSendErrorReport
        {
            add { }
            remove { }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            AppCenter.Log($"error:{details}{Environment.NewLine}{exception}");
        }
    }
}
