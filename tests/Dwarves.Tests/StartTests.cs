using System.IO;
using Xunit;

namespace Dwarves.Tests
{
    public class StartTests
    {
        // Initialize and LoadContent run on the project's content; the intro ends in the main menu.
        [Fact]
        public void TheGameLoadsItsContentAndReachesTheMainMenu()
        {
            string sData;
            using (Game1 xGame = GameHarness.Start(out sData))
            {
                GameHarness.ReachMainMenu(xGame);
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
