using System;
using System.Runtime.InteropServices;
using SteamWrap;


namespace Dwarves
{
#if WINDOWS || XBOX
    static class Program
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern uint MessageBox(IntPtr hWnd, String text, String caption, uint type);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            SteamWrapper xWrapper = new SteamWrapper();
            int iInitializationStatus = xWrapper.InitializeSteam();

            if (iInitializationStatus == -1)
            {
                MessageBox(new IntPtr(0), "Steam initialization failed! Please start the game through the Steam Client.", "Kittens!", 0);
                return;
            }
            else if (iInitializationStatus != 0)
            {
                MessageBox(new IntPtr(0), "Steam initialization failed for some reason. Please ensure that your Steam Client is running!", "Kittens!", 0);
                return;
            }

            if (System.IO.File.Exists("steam_appid.txt") && !System.IO.File.Exists("kittensrule.txt"))
            {
                MessageBox(new IntPtr(0), "You have failed to pay homage to the kitten overlords! Shame on you! \n\nWho tries a hack like this anyway when there's Piratebay?", "Rawr!", 0);
                System.IO.File.Delete("steam_appid.txt");
                return;
            }

            SteamWrap.SteamStats xSteamStats = new SteamStats();
            using (Game1 game = new Game1(xWrapper, xSteamStats))
            {
                game.Run();
            }
        }
    }
#endif
}
