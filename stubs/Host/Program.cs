// Stand-in for the phone platform: the console program that starts the app.
using System;
using System.Text;

namespace Host
{
    internal static class Program
    {
        private static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Console.Error.WriteLine("The app is not built yet.");
        }
    }
}
