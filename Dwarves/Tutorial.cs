/*
 * Holds tutorial state: whether a tutorial is running, which level it is, which menus are blocked,
 * up to five objectives with completion flags, and progress fields for the basic lesson.
 * TextLibrary supplies fixed message strings.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Dwarves
{
    public class Tutorial
    {
        //True while running a tutorial.
        public bool bIsActive = false;

        //True if the tutorial wants to control the player, over controls from campaign. Ussually this means they are in the same lesson.
        public bool bTakeOver = false;

        public enum TutorialLevel { Basic_I, Basic_II, Intermediate_I, Intermediate_II, Advanced };
        public TutorialLevel eTutorialLevel = TutorialLevel.Basic_I;

        /// <summary>
        /// Each block flag starts false.
        /// </summary>
        public bool bBlockDynamite, bBlockOutpost, bBlockCityMenu, bBlockDwarfMenu;

        public int iCurrentObjectives;
        /// <summary>
        /// Descriptions and completion flags are parallel arrays of five, matched by index.
        /// </summary>
        public string[] sObjectiveDescription = new string[5];
        public bool[] bObjectiveCompleted = new bool[5];

        public Vector2 v2ObjectiveHelper;
        public float fObjectiveHelper1;
        public float fObjectiveOpacity;


        public string sTutorialText = "";
        public TextLibrary xTextLibrary = new TextLibrary();



        ///BASIC LESSON I.
        public int iChapter = 0;
        public int iProgressA = 0;
        public int iProgressB = 0;
        public bool bAtTarget;
        public int iDelay;
        public Vector2 v2TargetSquare;
    }

    /// <summary>
    /// Each message is a field set to its text, so a new TextLibrary needs no setup.
    /// </summary>
    public class TextLibrary
    { 
        public string sTutorial_BasicI_Message1 = "Welcome to the Dwarfs Tutorial! This lesson will teach you how to move about the map, and how to control your Dwarfs. You may press the Enter key to skip through any part of the tutorial.";
        public string sTutorial_BasicI_Message2 = "To zoom in or out, you can scroll the mouse wheel, or (whatever key command I put in LOL). To move the camera about, hold down the right mouse button, and move the mouse. Zoom in, zoom out, and move the camera a bit to continue the trial.";
        public string sTutorial_BasicI_Message3 = "Haihaineee! ^_^";
    }
}
