// Stand-in for the phone platform: the console program that starts the app.
using System;
using System.Text;
using LantaTix.Core;
using LantaTix.Core.Effects;

namespace Host
{
    public static class Program
    {
        private static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Start();
            Phone.RunCommands(Console.In, Console.Out);
        }

        /// <summary>
        /// Starts the app as the phone project does: its platform effects, then new App(initializer).
        /// </summary>
        public static App Start()
        {
            Phone.TapEffects["LantaTix.TappedRoutingEffect"] = TappedEffect.Clicked;
            return (App)Phone.Start(() => new App(new PlatformInitializer()));
        }
    }
}
