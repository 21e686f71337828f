// Stand-in for Xamarin.Essentials Email: the composed message is printed instead of opening a mail app.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        /// <summary>
        /// Writes the message to standard output, where the host's transcript shows it.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"Email to {string.Join(", ", message.To)}: {message.Subject}{Environment.NewLine}{message.Body}");
            return Task.CompletedTask;
        }
    }
}
