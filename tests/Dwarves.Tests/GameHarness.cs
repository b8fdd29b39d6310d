using System;
using System.IO;
using System.Reflection;
using SteamWrap;
using Xunit;

namespace Dwarves.Tests
{
    // Starts the real game as Program.Main does, behind its Steam check, with its files in a fresh
    // folder, and reads or sets Game1's private members for the tests.
    internal static class GameHarness
    {
        // SDL unloads the GL libraries when a game is disposed, and MonoGame keeps the GL entry
        // points it loaded for the first game: held loaded here, they stay valid for the next game.
        private static readonly string[] s_asGlLibraries = { "libGL.so.1", "libEGL.so.1", "libOpenGL.so.0", "libGLESv2.so.2", "libGLdispatch.so.0" };

        public static void KeepGlLoaded()
        {
            foreach (string sLibrary in s_asGlLibraries)
            {
                System.Runtime.InteropServices.NativeLibrary.TryLoad(sLibrary, out _);
            }
        }

        public static Game1 Start(out string p_sDataFolder)
        {
            KeepGlLoaded();
            string sConfig = Directory.CreateTempSubdirectory("dwarves").FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sConfig);
            p_sDataFolder = Path.Combine(sConfig, "Dwarfs");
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

        // Holds these keys down, as MonoGame's SDL platform reports them, until the next call.
        public static void HoldKeys(params Microsoft.Xna.Framework.Input.Keys[] p_axKeys)
        {
            typeof(Microsoft.Xna.Framework.Input.Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new System.Collections.Generic.List<Microsoft.Xna.Framework.Input.Keys>(p_axKeys) });
        }

        // Steps the intro until the main menu takes input.
        public static void ReachMainMenu(Game1 p_xGame)
        {
            Assert.True(StepUntil(p_xGame, () => Get<int>(p_xGame, "iGameState") == 0 && Get<int>(p_xGame, "iStateProgressA") == 2
                && Get<GameStateFade>(p_xGame, "xGamestateFade").iFadeState == 0, 2000));
        }

        // Presses and releases the primary button at p_v2Pos, as Update's input code sets it, and
        // lets p_sInterface read each of the two frames (offscreen SDL reports no buttons).
        public static void Click(Game1 p_xGame, string p_sInterface, Microsoft.Xna.Framework.Vector2 p_v2Pos)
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
        public static Microsoft.Xna.Framework.Vector2 Design(Game1 p_xGame, float p_fX, float p_fY)
        {
            float fX = Get<int>(p_xGame, "screenWidth") / 1920f;
            float fYOffset = Get<int>(p_xGame, "screenHeight") - 1080 * fX;
            return new Microsoft.Xna.Framework.Vector2(p_fX * fX, p_fY * fX + fYOffset / 2f);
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
