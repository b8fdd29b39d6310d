using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SteamWrap;
using Xunit;

namespace Dwarves.Tests
{
    // Starts the real game as Program.Main does, behind its Steam check, with its files in a fresh
    // folder; drives it through the input state its own code reads (offscreen SDL reports no mouse
    // buttons), and reads or sets Game1's private members for the tests.
    internal static class GameHarness
    {
        // SDL unloads the GL libraries when a game is disposed, and MonoGame keeps the GL entry
        // points it loaded for the first game: held loaded here, they stay valid for the next game.
        private static readonly string[] s_asGlLibraries = { "libGL.so.1", "libEGL.so.1", "libOpenGL.so.0", "libGLESv2.so.2", "libGLdispatch.so.0" };

        public static Game1 Start(out string p_sDataFolder)
        {
            p_sDataFolder = Path.Combine(Directory.CreateTempSubdirectory("dwarves").FullName, "Dwarfs");
            return StartAgain(p_sDataFolder);
        }

        // Starts a game over an existing data folder, as a later start of the program does.
        public static Game1 StartAgain(string p_sDataFolder)
        {
            foreach (string sLibrary in s_asGlLibraries)
            {
                System.Runtime.InteropServices.NativeLibrary.TryLoad(sLibrary, out _);
            }
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(p_sDataFolder));
            SteamWrapper xWrapper = new SteamWrapper();
            Assert.Equal(0, xWrapper.InitializeSteam());
            return new Game1(xWrapper, new SteamStats());
        }

        // Steps frames until p_fDone holds, at most p_iMaxFrames; answers whether it held.
        public static bool StepUntil(Game1 p_xGame, Func<bool> p_fDone, int p_iMaxFrames)
        {
            for (int i = 0; i < p_iMaxFrames; i++)
            {
                p_xGame.RunOneFrame();
                if (p_fDone())
                {
                    return true;
                }
            }
            return false;
        }

        // Steps frames, holding p_axKeys in play and pressing Enter through each speech (noting its
        // key in p_lsSpeeches when given), until p_fDone holds.
        public static bool Play(Game1 p_xGame, HashSet<string> p_lsSpeeches, Func<bool> p_fDone, int p_iMaxFrames, params Keys[] p_axKeys)
        {
            CampaignControls xCampaign = Get<CampaignControls>(p_xGame, "xCampaignControls");
            bool bEnter = false;
            bool bDone = StepUntil(p_xGame, () =>
            {
                bool bSpeech = Get<int>(p_xGame, "iMainMenu") == 11;
                bEnter = !bEnter && bSpeech;
                if (xCampaign.bInSpeech && p_lsSpeeches != null)
                {
                    p_lsSpeeches.Add(xCampaign.sSpeechID);
                }
                HoldKeys(bEnter ? new[] { Keys.Enter } : bSpeech ? new Keys[0] : p_axKeys);
                return p_fDone();
            }, p_iMaxFrames);
            HoldKeys();
            return bDone;
        }

        // Holds these keys down, as MonoGame's SDL platform reports them, until the next call.
        public static void HoldKeys(params Keys[] p_axKeys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new List<Keys>(p_axKeys) });
        }

        // Steps the intro until the main menu takes input.
        public static void ReachMainMenu(Game1 p_xGame)
        {
            Assert.True(StepUntil(p_xGame, () => Get<int>(p_xGame, "iGameState") == 0 && Get<int>(p_xGame, "iStateProgressA") == 2
                && Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 2000), "no main menu");
        }

        // Main menu, Play, (Skip tutorial), difficulty and time buttons; steps until the level runs.
        public static void StartArcade(Game1 p_xGame, int p_iDifficulty, int p_iTime)
        {
            ReachMainMenu(p_xGame);
            float fX = Get<int>(p_xGame, "screenWidth") / 1920f;
            Click(p_xGame, "Interface_MainMenu", Design(p_xGame, 1020, 785));
            MainMenu xMenu = Get<MainMenu>(p_xGame, "Menu_Main");
            if (xMenu.m_sSubmenu == "WannaTutorial")
            {
                Click(p_xGame, "Interface_MainMenu", Centre(p_xGame) + new Vector2(80, 215));
            }
            Assert.Equal("Arcade", xMenu.m_sSubmenu);
            Click(p_xGame, "Interface_MainMenu", Centre(p_xGame) + new Vector2(0, (-180 + 120 * (p_iDifficulty - 1)) * fX));
            Assert.Equal("TimeSelect", xMenu.m_sSubmenu);
            Click(p_xGame, "Interface_MainMenu", Centre(p_xGame) + new Vector2(0, (-180 + 120 * (p_iTime - 1)) * fX));
            Assert.True(StepUntil(p_xGame, () => Get<int>(p_xGame, "iGameState") == 1
                && Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 600));
        }

        // Main menu: the Campaign door, then its Tutorial (p_iList -1) or Challenges (1) list.
        public static void OpenCampaignList(Game1 p_xGame, int p_iList)
        {
            Click(p_xGame, "Interface_MainMenu", Design(p_xGame, 1620, 495));
            Click(p_xGame, "Interface_MainMenu", Centre(p_xGame) + new Vector2(0, p_iList * 80 * Get<int>(p_xGame, "screenWidth") / 1920f));
        }

        // Enter closes a mode's introduction card, as the player does.
        public static void CloseIntroCard(Game1 p_xGame)
        {
            HoldKeys(Keys.Enter);
            StepUntil(p_xGame, () => false, 2);
            HoldKeys();
            Assert.True(StepUntil(p_xGame, () => Get<int>(p_xGame, "iMainMenu") == 0, 300), "card still open");
        }

        // Lets the timer run out on the next frame, with its checksums kept as the timer code keeps them.
        public static void RunOutTheTimer(Game1 p_xGame)
        {
            Resources xResources = Get<Resources>(p_xGame, "resources");
            Get<City>(p_xGame, "xCity").m_iTimeLeft = 1;
            xResources.m_iTChecksum1 = 1 % 43;
            xResources.m_iTChecksum2 = (1 * 9) % 11;
            Assert.True(StepUntil(p_xGame, () => Get<int>(p_xGame, "iGameState") == 2, 10));
        }

        // One frame of input on the playfield, fed in through the tutorial's takeover, with the
        // camera centred on p_v2Square so the cursor at the screen centre points at it. "Held"
        // holds the primary button, "" none, both with the keys held; "Press" and "Release" raise
        // that edge of the button at the takeover's steps 3 (at target) and 5 (after its delay):
        // the input code only raises edges itself from a real button.
        public static void OnSquare(Game1 p_xGame, Vector2 p_v2Square, string p_sButton, params Keys[] p_axKeys)
        {
            Tutorial xTutorial = Get<Tutorial>(p_xGame, "xTutorial");
            PlayerInteraction xInput = Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            bool bEdge = p_sButton == "Press" || p_sButton == "Release";
            CentreViewOn(p_xGame, p_v2Square);
            xInput.m_v2MousePos = Centre(p_xGame);
            xTutorial.bTakeOver = true;
            if (!bEdge)
            {
                xInput.m_bLeftMouse = p_sButton == "Held";
            }
            else
            {
                xTutorial.eTutorialLevel = Tutorial.TutorialLevel.Basic_I;
                xTutorial.bIsActive = true;
                xTutorial.bAtTarget = p_sButton == "Press";
                xTutorial.iProgressA = p_sButton == "Press" ? 3 : 5;
                xTutorial.iDelay = 59;
            }
            HoldKeys(p_axKeys);
            p_xGame.RunOneFrame();
            HoldKeys();
            xTutorial.bTakeOver = false;
            if (!bEdge)
            {
                xInput.m_bLeftMouse = false;
            }
            else
            {
                xTutorial.bIsActive = false;
                xTutorial.bAtTarget = false;
                xTutorial.iProgressA = 0;
                xTutorial.iDelay = 0;
            }
        }

        // The first open, clear cave square next to open ground within p_iRange of the city.
        public static Vector2 FindEmptyCave(Game1 p_xGame, int p_iRange)
        {
            Vector2 v2City = Get<City>(p_xGame, "xCity").m_v2Position;
            byte[,] abyMap = Get<byte[,]>(p_xGame, "abyGameMap");
            for (int r = 3; r < p_iRange; r++)
            {
                for (int x = (int)v2City.X - r; x <= v2City.X + r; x++)
                {
                    for (int y = (int)v2City.Y - r; y <= v2City.Y + r; y++)
                    {
                        Vector2 v2 = new Vector2(x, y);
                        if (abyMap[x, y] == 1 && (string)Call(p_xGame, "CheckPosition", v2, 0, "") == "Empty Cave"
                            && (bool)Call(p_xGame, "SquareCheck_IsClear", v2))
                        {
                            return v2;
                        }
                    }
                }
            }
            throw new Xunit.Sdk.XunitException("no open cave square near the city");
        }

        // Centres the view on p_v2Square at zoom 1, draws a frame as Draw does and reads it back
        // from the back buffer before it is presented; the square's middle is the screen's.
        public static Color[] DrawCentredOn(Game1 p_xGame, Vector2 p_v2Square)
        {
            CentreViewOn(p_xGame, p_v2Square);
            Call(p_xGame, "Draw", new GameTime());
            Color[] acFrame = new Color[Get<int>(p_xGame, "screenWidth") * Get<int>(p_xGame, "screenHeight")];
            p_xGame.GraphicsDevice.GetBackBufferData(acFrame);
            return acFrame;
        }

        // The colour at the middle of the screen in a frame read back by DrawCentredOn.
        public static Color Middle(Game1 p_xGame, Color[] p_acFrame)
        {
            return p_acFrame[p_acFrame.Length / 2 + Get<int>(p_xGame, "screenWidth") / 2];
        }

        // The colour of a flat placeholder texture, as the game loaded it.
        public static Color ColourOf(Microsoft.Xna.Framework.Graphics.Texture2D p_tx)
        {
            Color[] acTexel = new Color[1];
            p_tx.GetData(0, new Rectangle(0, 0, 1, 1), acTexel, 0, 1);
            return acTexel[0];
        }

        // Presses and releases the primary button at p_v2Pos, as Update's input code sets it, and
        // lets p_sInterface read each of the two frames.
        public static void Click(Game1 p_xGame, string p_sInterface, Vector2 p_v2Pos)
        {
            PlayerInteraction xInput = Get<PlayerInteraction>(p_xGame, "xPlayerInteraction");
            xInput.m_v2MousePos = p_v2Pos;
            xInput.m_bLeftMouse = true;
            xInput.m_bLeftMouseDown = true;
            xInput.m_bLeftMouseUp = false;
            Call(p_xGame, p_sInterface);
            xInput.m_bLeftMouse = false;
            xInput.m_bLeftMouseDown = false;
            xInput.m_bLeftMouseUp = true;
            Call(p_xGame, p_sInterface);
            xInput.m_bLeftMouseUp = false;
        }

        // A point of the main menu's 1920x1080 design, as Interface_MainMenu places it.
        public static Vector2 Design(Game1 p_xGame, float p_fX, float p_fY)
        {
            float fX = Get<int>(p_xGame, "screenWidth") / 1920f;
            float fYOffset = Get<int>(p_xGame, "screenHeight") - 1080 * fX;
            return new Vector2(p_fX * fX, p_fY * fX + fYOffset / 2f);
        }

        // Zoom 1, the view's middle on p_v2Square's middle.
        private static void CentreViewOn(Game1 p_xGame, Vector2 p_v2Square)
        {
            Set(p_xGame, "fZoom", 1f);
            Set(p_xGame, "v2ViewPort", p_v2Square * 58 + new Vector2(29, 29));
        }

        public static Vector2 Centre(Game1 p_xGame)
        {
            return new Vector2(Get<int>(p_xGame, "screenWidth") / 2, Get<int>(p_xGame, "screenHeight") / 2);
        }

        public static T Get<T>(object p_xObject, string p_sName)
        {
            return (T)Field(p_xObject, p_sName).GetValue(p_xObject);
        }

        public static void Set(object p_xObject, string p_sName, object p_xValue)
        {
            Field(p_xObject, p_sName).SetValue(p_xObject, p_xValue);
        }

        public static object Call(object p_xObject, string p_sName, params object[] p_axArgs)
        {
            foreach (MethodInfo xMethod in p_xObject.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (xMethod.Name == p_sName && xMethod.GetParameters().Length == p_axArgs.Length)
                {
                    return xMethod.Invoke(p_xObject, p_axArgs);
                }
            }
            throw new MissingMethodException(p_sName);
        }

        private static FieldInfo Field(object p_xObject, string p_sName)
        {
            for (Type xType = p_xObject.GetType(); xType != null; xType = xType.BaseType)
            {
                FieldInfo xField = xType.GetField(p_sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (xField != null)
                {
                    return xField;
                }
            }
            throw new MissingFieldException(p_sName);
        }
    }
}
