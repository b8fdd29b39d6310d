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
                bool bMenu = GameHarness.StepUntil(xGame, () => GameHarness.Get<int>(xGame, "iGameState") == 0
                    && GameHarness.Get<int>(xGame, "iStateProgressA") == 2, 2000);
                Assert.True(bMenu, "state " + GameHarness.Get<int>(xGame, "iGameState"));
                Assert.False(File.Exists(Path.Combine(sData, "ErrorLog.txt")));
            }
        }
    }
}
