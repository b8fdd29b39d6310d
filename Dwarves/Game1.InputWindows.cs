/*
 * Reads the mouse and keyboard once per update and turns them into per-frame flags on
 * xPlayerInteraction: held state, a press edge ("Down") and a release edge ("Up") for the logical
 * left and right buttons, Enter and Escape. It also runs the tooltip timer and the scroll delta.
 * It then dispatches on iGameState and iMainMenu to the title screens, the intro skip, the in-game
 * commands (debug keys, hotkeys, cursor-to-cell mapping, building, arrow dragging, radial square
 * menus, sandbox painting), the sandbox settings panel, the pause and end-game menus, and camera
 * zoom and scrolling. Edge flags are cleared at the top, and handlers set them back to false once
 * they act on them, so a click triggers only the first matching handler in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System.Runtime.InteropServices;



namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Update Methods

        /// <summary>
        /// Called once per update. It returns early when the window is inactive, when
        /// xGamestateFade.iFadeState is 1, and when campaign controls remove player control. Later
        /// sections read flags and fields written by earlier sections in the same call, so
        /// reordering sections changes which handler gets a click.
        /// </summary>
        void UpdateInputWindows()
        {
            // sDebug3 is overwritten with a short tag at each stage, so after a failure its last
            // value shows how far this method got.
            sDebug3 = "IF1";
            // While the window lacks focus, no input is read at all. m_bInactive stays set so
            // other code can tell, and the first active update clears it before reading devices.
            if (IsActive == false)
            {
                xPlayerInteraction.m_bInactive = true;
                return;
            }
            else if (xPlayerInteraction.m_bInactive == true)
            {
                xPlayerInteraction.m_bInactive = false;
            }

            // The mouse is sampled once and reused. Later code only replaces the sample on
            // purpose, after moving the cursor or to blank input for the tutorial.
            MouseState sMouseState = Mouse.GetState();

            // In fullscreen the cursor is kept on screen: X is clamped to 0..screenWidth and Y to
            // 1..screenHeight (Y has a floor of 1, not 0). For example X = -5 becomes 0 and Y =
            // screenHeight + 3 becomes screenHeight.
            if (graphics.IsFullScreen == true)
            {
                int iMouseX = sMouseState.X;
                int iMouseY = sMouseState.Y;
                if (sMouseState.X < 0)
                    iMouseX = 0;
                if (sMouseState.X > screenWidth)
                    iMouseX = screenWidth;
                if (sMouseState.Y < 1)
                    iMouseY = 1;
                if (sMouseState.Y > screenHeight)
                    iMouseY = screenHeight;
                // Moving the cursor does not change the state already read, so the state is read
                // again and everything below sees the clamped position.
                Mouse.SetPosition(iMouseX, iMouseY);
                sMouseState = Mouse.GetState();
            }

            // The keyboard is sampled once here. Every key test in this update, including the
            // debug keys and the tower hotkeys, reads this snapshot.
            KeyboardState sKeyboardState = Keyboard.GetState();

            // After more than 240 still frames the counter is reset and the cursor is nudged
            // right, then left. It ends one pixel left of where it was, so next frame its position
            // differs from m_v2MousePos and the still counter starts again from zero.
            if (xPlayerInteraction.m_xToolTip.m_iFramesMouseStill > 240)
            {
                xPlayerInteraction.m_xToolTip.m_iFramesMouseStill = 0;
                Mouse.SetPosition(sMouseState.X + 1, sMouseState.Y);
                Mouse.SetPosition(sMouseState.X - 1, sMouseState.Y);
            }

            // Edge flags last only for the update in which they are set below. While the tutorial
            // takes over, the block that sets them is skipped, so they all stay false for those
            // updates.
            xPlayerInteraction.m_bLeftMouseUp = false;
            xPlayerInteraction.m_bLeftMouseDown = false;
            xPlayerInteraction.m_bRightMouseDown = false;
            xPlayerInteraction.m_bRightMouseUp = false;
            xPlayerInteraction.m_bEnterButtonDown = false;
            xPlayerInteraction.m_bEnterButtonUp = false;
            // v2Debug1 keeps the raw cursor position of this update for on-screen debugging.
            v2Debug1 = new Vector2(sMouseState.X, sMouseState.Y);
            
            #region Tooltip & Pause

            // Everything that reads held buttons and creates edges lives inside this test. While
            // the tutorial takes over, held states keep their last values and the scroll baseline
            // is not advanced.
            if (xTutorial.bTakeOver == false)
            {
                // Any open overlay menu (iMainMenu not 0), or a held logical left button, hides
                // the tooltip and restarts the delay, so a tooltip never appears during a click or
                // over a menu.
                if (iMainMenu != 0 || xPlayerInteraction.m_bLeftMouse == true)
                {
                    xPlayerInteraction.m_xToolTip.m_iFramesMouseStill = 0;
                    xPlayerInteraction.m_xToolTip.m_bTooltipActive = false;
                }

                // The still-frame counter goes up while the cursor sits on the same pixel. Any
                // movement stores the new position and restarts the count at 0.
                if (new Vector2(sMouseState.X, sMouseState.Y) == xPlayerInteraction.m_v2MousePos)
                {
                    xPlayerInteraction.m_xToolTip.m_iFramesMouseStill++;
                }
                else
                {
                    xPlayerInteraction.m_v2MousePos = new Vector2(sMouseState.X, sMouseState.Y);
                    xPlayerInteraction.m_xToolTip.m_iFramesMouseStill = 0;
                }

                // The tooltip shows on the first frame the still count exceeds m_iTooltipDelay.
                // With a delay of 30, it appears on the 31st still frame, and only once until it
                // is hidden again.
                if (xOptions.m_bShowTooltips == true && xPlayerInteraction.m_xToolTip.m_iFramesMouseStill > xOptions.m_iTooltipDelay
                    && iMainMenu == 0 && xPlayerInteraction.m_xToolTip.m_bTooltipActive == false && iMainMenu == 0)
                    Input_ActivateTooltip(false);

                // While a tooltip is active, Input_TryTooltip runs every frame to keep it current.
                if (xPlayerInteraction.m_xToolTip.m_bTooltipActive == true)
                    Input_TryTooltip();


                // m_bPause works as an Escape latch. Code that opens or closes a menu with Escape
                // sets it, and it clears only once Escape is up. A single held Escape therefore
                // cannot open a menu and then close it on the next frame.
                if (sKeyboardState.IsKeyUp(Keys.Escape) == true && xPlayerInteraction.m_bPause == true)
                    xPlayerInteraction.m_bPause = false;

                // Escape edge detection: m_bEscape mirrors the key. m_bEscapeDown is true only on
                // the frame it goes down, and m_bEscapeUp only on the frame it comes up.
                xPlayerInteraction.m_bEscapeDown = false;
                xPlayerInteraction.m_bEscapeUp = false;

                if (sKeyboardState.IsKeyDown(Keys.Escape) == true)
                {
                    if(xPlayerInteraction.m_bEscape == false)
                    {
                        xPlayerInteraction.m_bEscape = true;
                        xPlayerInteraction.m_bEscapeDown = true;
                    }
                }
                else
                {
                    if (xPlayerInteraction.m_bEscape == true)
                        xPlayerInteraction.m_bEscapeUp = true;
                    xPlayerInteraction.m_bEscape = false;
                }
                
                // The logical left button is the physical left button, or the physical right one
                // when m_bLeftHanded is set. A release raises m_bLeftMouseUp only if the button
                // was held, so a release seen without a prior press produces no edge.
                if (  (xOptions.m_bLeftHanded == false && sMouseState.LeftButton == ButtonState.Released)
                    || (xOptions.m_bLeftHanded == true && sMouseState.RightButton == ButtonState.Released))
                {
                    if (xPlayerInteraction.m_bLeftMouse == true)
                    {
                        xPlayerInteraction.m_bLeftMouse = false;
                        xPlayerInteraction.m_bLeftMouseUp = true;
                    }
                }

                // ScrollWheelValue is cumulative, so the change this frame is the difference from
                // the stored value. For example, a previous value of 240 and a current value of
                // 360 give m_iDeltaScroll = 120, which the camera code turns into zoom.
                xPlayerInteraction.m_iDeltaScroll = sMouseState.ScrollWheelValue - xPlayerInteraction.m_iPreviousScroll;
                xPlayerInteraction.m_iPreviousScroll = sMouseState.ScrollWheelValue;

                // Press edge for the logical left button: m_bLeftMouseDown is raised only on the
                // transition from released to pressed.
                if ((xOptions.m_bLeftHanded == false && sMouseState.LeftButton == ButtonState.Pressed)
                    || (xOptions.m_bLeftHanded == true && sMouseState.RightButton == ButtonState.Pressed))
                {
                    if (xPlayerInteraction.m_bLeftMouse == false)
                    {
                        xPlayerInteraction.m_bLeftMouse = true;
                        xPlayerInteraction.m_bLeftMouseDown = true;
                    }
                }

                // m_bMiddleMouse is cleared here once the middle button is up. The middle-click
                // handler sets it, so that handler's one-shot actions run once per press.
                if (sMouseState.MiddleButton == ButtonState.Released)
                    xPlayerInteraction.m_bMiddleMouse = false;
                 
                // The logical right button mirrors the left-handed swap. Its press edge feeds
                // screen dragging and menu closing, and its release edge feeds the right-click
                // tool clear.
                if ((xOptions.m_bLeftHanded == false && sMouseState.RightButton == ButtonState.Pressed) ||
                    (xOptions.m_bLeftHanded == true && sMouseState.LeftButton == ButtonState.Pressed))
                {
                    if (xPlayerInteraction.m_bRightMouse == false)
                    {
                        xPlayerInteraction.m_bRightMouse = true;
                        xPlayerInteraction.m_bRightMouseDown = true;
    
                    }
                }
                else
                {
                    if (xPlayerInteraction.m_bRightMouse == true)
                        xPlayerInteraction.m_bRightMouseUp = true;
                    xPlayerInteraction.m_bRightMouse = false;
                    // Releasing the logical right button always ends a screen drag started in the
                    // camera section.
                    b_scrollToggle = false;
                }

                // Enter gets the same level-plus-edge treatment. m_bEnterButtonDown drives the
                // intro skip and the jump to the first warning.
                if (sKeyboardState.IsKeyDown(Keys.Enter) == true)
                {
                    if (xPlayerInteraction.m_bEnterButton == false)
                    {
                        xPlayerInteraction.m_bEnterButtonDown = true;
                        xPlayerInteraction.m_bEnterButton = true;
                    }
                }
                else
                {
                    if (xPlayerInteraction.m_bEnterButton == true)
                        xPlayerInteraction.m_bEnterButtonUp = true;
                    xPlayerInteraction.m_bEnterButton = false;

                }



                // m_bBackspace is set by code that handles the key elsewhere. Clearing it on
                // release lets the next press register.
                if (sKeyboardState.IsKeyDown(Keys.Back) == false)
                    xPlayerInteraction.m_bBackspace = false;

                // On the frame after the handedness option changes, any press edges are dropped.
                // The button held at that moment may now map to the other logical button and would
                // otherwise count as a fresh click.
                if (xPlayerInteraction.m_bJustSwitchedMouseSetting == true)
                {
                    xPlayerInteraction.m_bJustSwitchedMouseSetting = false;
                    xPlayerInteraction.m_bLeftMouseDown = false;
                    xPlayerInteraction.m_bRightMouseDown = false;
                }
            }
            #endregion

            #region Tutorial
            sDebug3 = "IF2";
            // Tutorial input runs after the flags above are computed, so it sees this frame's
            // edges. It runs before any screen handler, so it can consume or replace them first.
            if (xTutorial.bIsActive == true)
            {
                Tutorial_UpdateInput();
            }

            // While the state fade has iFadeState 1, no screen reacts to input. The flags above
            // are still updated, so held states stay accurate across the fade.
            if (xGamestateFade.iFadeState == 1)
            {
                return;
            }
            #endregion

            #region Main Menu
            // The title menu is driven only in state 0 once iStateProgressA reaches 2, and not
            // while iMainMenu is 11.
            if (iGameState == 0 && iStateProgressA == 2 && iMainMenu != 11)
                Interface_MainMenu();
            #endregion

            // Full-screen states other than play each have their own input handler, and exactly
            // one of these runs per frame.
            if (iGameState == 3)
                Interface_Codex();
            else if (iGameState == 4)
                Interface_Score();
            else if (iGameState == 5)
                Interface_Options();
            else if (iGameState == 7)
                Update_AxeThrowing();

            #region Game Intro Keypress & Mouseclick
            sDebug3 = "IF2A";
            // Intro skipping: iStateProgressB counts the intro forward, and a press of Enter or
            // Escape, or a left click with no menu open, jumps over the current stage. The windows
            // map (550,740) to 740, (300,450) to 540 and (15,200) to 300, all with exclusive
            // bounds. No target lies in a window tested after it (740 is outside the lower ranges,
            // 540 is outside 15..200), so one press advances only one stage. For example, at 100
            // it becomes 300 and stops there.
            if (iGameState == -1)
            {
                if (xPlayerInteraction.m_bEnterButtonDown == true || xPlayerInteraction.m_bEscapeDown == true)
                {
                    if (iStateProgressB > 550 && iStateProgressB < 740)
                    {
                        iStateProgressB = 740;
                    }
                }
                // A click consumes the left press edge, so nothing later in this update treats it
                // as a click.
                if (xPlayerInteraction.m_bLeftMouseDown == true && iMainMenu == 0 && iStateProgressB > 550 && iStateProgressB < 740)
                {
                    xPlayerInteraction.m_bLeftMouseDown = false;
                    iStateProgressB = 740;
                }

                if (xPlayerInteraction.m_bEnterButtonDown == true || xPlayerInteraction.m_bEscapeDown == true)
                {
                    if (iStateProgressB > 300 && iStateProgressB < 450)
                    {
                        iStateProgressB = 540;
                    }
                }
                if (xPlayerInteraction.m_bLeftMouseDown == true && iMainMenu == 0 && iStateProgressB > 300 && iStateProgressB < 450)
                {
                    xPlayerInteraction.m_bLeftMouseDown = false;
                    iStateProgressB = 540;
                }

                if (xPlayerInteraction.m_bEnterButtonDown == true || xPlayerInteraction.m_bEscapeDown == true)
                {
                    if (iStateProgressB > 15 && iStateProgressB < 200)
                    {
                        sDebug3 = "IF2B";
                        iStateProgressB = 300;
                        xSoundSystem.SwitchMusic("TitleMusicX", "None");
                    }
                }
                // Skipping the first stage switches the music to the title track at once, matching
                // the keyboard path above.
                if (xPlayerInteraction.m_bLeftMouseDown == true && iMainMenu == 0 && iStateProgressB > 15 && iStateProgressB < 200)
                {
                    sDebug3 = "IF2C";
                    xPlayerInteraction.m_bLeftMouseDown = false;
                    iStateProgressB = 300;
                    xSoundSystem.SwitchMusic("TitleMusicX", "None");
                }
            }
            #endregion

            #region Game On!
            // Normal play. Everything below, up to the sandbox settings and campaign text
            // branches, handles the world view and its menus.
            if (iGameState == 1)
            {
                sDebug3 = "IF3";
                // When the tutorial takes over, the snapshots are replaced by default states: no
                // key down, no button pressed, cursor at 0,0. The key tests below then see
                // nothing, while the edge flags stay false because the block that sets them was
                // skipped.
                if (xTutorial.bIsActive == true && xTutorial.bTakeOver == true)
                {
                    sKeyboardState = new KeyboardState();
                    sMouseState = new MouseState();
                }
                // m_bSuperButton is raised when Enter triggers a quick restart at the end of a
                // game. It is released here only once Enter is up, so the held key is not read
                // again.
                if (sKeyboardState.IsKeyUp(Keys.Enter) == true)
                {
                    xPlayerInteraction.m_bSuperButton = false;
                }
                if (iMainMenu == 0)
                {
                    // v2ViewPort is the world-pixel point at the screen centre, so the world pixel
                    // at the top-left of the screen is that point minus half the screen size
                    // divided by zoom. For example, a 1280x720 screen at zoom 0.5 with centre
                    // (2000,1500) gives (720,780).
                    Vector2 v2ViewPortTopLeft = new Vector2(v2ViewPort.X - screenWidth / fZoom / 2, v2ViewPort.Y - screenHeight / fZoom / 2);

                    #region Game Key Presses
                    // Escape opens the pause menu only while the Escape latch is clear. Setting
                    // the latch stops the same held key from closing the menu on the next frame.
                    if (sKeyboardState.IsKeyDown(Keys.Escape) == true && xPlayerInteraction.m_bPause == false)
                    {
                        iMenuFade = 0;
                        iMainMenu = 1;
                        xPlayerInteraction.m_bPause = true;
                        xSoundSystem.PlayInterfaceSound("OpenMenu");
                        Input_HideToolTip();
                    }
                    #endregion

                    // When campaign control is removed, any arrow drag is dropped and the method
                    // returns, so hotkeys, clicks, the pause-menu section and camera movement all
                    // stop for this frame.
                    if (xCampaignControls.bRemoveControl == true)
                    {
                        xPlayerInteraction.m_bArrowDrag = false;
                        return;
                    }

                    // Debug keys are plain level checks in one else-if chain. Only the first held
                    // key in the chain acts, and it acts again on every frame the key stays down.
                    if (bUseDebugFeatures == true)
                    {
                        #region Debug Key Presses
                        // Holding K, N and O together sets bDebug and adds 10000 gold on every
                        // frame the three keys are held.
                        if (sKeyboardState.IsKeyDown(Keys.K) == true && sKeyboardState.IsKeyDown(Keys.N) == true &&
                            sKeyboardState.IsKeyDown(Keys.O) == true)
                        {
                            bDebug = true;
                            resources.AddGold(10000);
                        }
                        else if (sKeyboardState.IsKeyDown(Keys.P) == true)
                        {
                            // P turns the cursor cell from 0 to 1 and then updates its
                            // neighbourhood and discovery border. The sandbox single-cell dig tool
                            // makes the same change.
                            if (abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] == 0)
                            {
                                abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 1;
                                CheckSurroundings((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y);
                                SetDiscoveryBorder((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y);
                            }
                        }
                        else if (sKeyboardState.IsKeyDown(Keys.D1) == true)
                        {
                            // The number keys choose iDebugMode, which decides which enemy the M
                            // key spawns (0 Blob, 2 Spider, 5 Goblin) and whether bUseNiceWalls is
                            // on.
                            iDebugMode = 0;
                            bUseNiceWalls = true;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.D2) == true)
                         {
                             iDebugMode = 2;
                             bUseNiceWalls = false;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.D3) == true)
                         {
                             iDebugMode = 5;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.C) == true)
                         {
                             // C calls Campaign_Win during a campaign and otherwise sets the score
                             // directly.
                             if (xCampaignControls.bCampaignActive == true)
                                 Campaign_Win();
                             else
                                resources.SetScore(50000000);
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.J) == true)
                         {
                             // J removes every enemy at once by clearing the list.
                             lEnemy.Clear();
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.D0) == true)
                         {
                             // 0 and 9 place a lava or water front at the cursor only if that cell
                             // has no front of the same kind yet.
                             if (LavaFront_GetIndex(v2_cursorPosition) == -1)
                                 AddElement_Lava(v2_cursorPosition, 0, 200);
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.D9) == true)
                         {
                             if (WaterFront_GetIndex(v2_cursorPosition) == -1)
                                 AddElement_Water(v2_cursorPosition, 0, 200);
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.Back) == true)
                         {
                             // Backspace writes 0 into the cursor cell, with none of the neighbour
                             // updates the other map keys make.
                             abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 0;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.I) == true)
                         {
                             for (int row = 0; row < 5; row++)
                             {
                                 for (int column = 0; column < 5; column++)
                                 {
                                     if (abyGameMap[(int)v2_cursorPosition.X - 2 + row, (int)v2_cursorPosition.Y - 2 + column] == 0)
                                     {
                                         abyGameMap[(int)v2_cursorPosition.X - 2 + row, (int)v2_cursorPosition.Y - 2 + column] = 1;
                                         CheckSurroundings((int)v2_cursorPosition.X - 2 + row, (int)v2_cursorPosition.Y - 2 + column);
                                     }
                                 }
                             }
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.R) == true)
                         {
                             // R sets a 0 cell to 3 and traces disarming from it. It also takes
                             // 600 off the city timer on every frame the key is held, whether or
                             // not the cell changed.
                             if (abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] == 0)
                             {
                                 abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 3;
                                 SquareCheck_TraceForDisarm(v2_cursorPosition);
                             }

                             xCity.m_iTimeLeft -= 600;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.L) == true)
                         {
                             // L and D both add a dwarf at an empty cursor cell. L passes true as
                             // the extra argument, as the sandbox does for its second group of
                             // dwarves.
                             if (Dwarf_GetIndex(v2_cursorPosition) == -1)
                                 AddElement_Dwarf(v2_cursorPosition, 0, true);
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.D) == true)
                         {
                             if (Dwarf_GetIndex(v2_cursorPosition) == -1)
                                 AddElement_Dwarf(v2_cursorPosition, 0);
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.Y) == true)
                         {
                             // Y places dynamite if none is there and switches the cursor tool to
                             // "Wall".
                             if (Dynamite_GetIndex(v2_cursorPosition) == -1)
                                 AddElement_Dynamite(v2_cursorPosition);
                             Menu_Square.m_sOnCursor = "Wall";
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.M) == true)
                         {
                             // M switches the cursor tool to "Solidify", then spawns the enemy
                             // picked by iDebugMode on a free cell. No enemy is spawned for
                             // iDebugMode values other than 0, 2 and 5.
                             Menu_Square.m_sOnCursor = "Solidify";
                             if (Enemy_GetIndex(v2_cursorPosition) == -1)
                             {
                                 if (iDebugMode == 0) AddElement_Enemy(v2_cursorPosition, 0, "Blob", 1);
                                 else if (iDebugMode == 2) AddElement_Enemy(v2_cursorPosition, 0, "Spider", 1);
                                 else if (iDebugMode == 5) AddElement_Enemy(v2_cursorPosition, 0, "Goblin", 1);
                             }
                             sDebug1 = "enemies - " + lEnemy.Count;
                         }
                         else if (sKeyboardState.IsKeyDown(Keys.A) == true)
                         {
                             // A gives 10 experience to a dwarf under the cursor and arms the
                             // building tool.
                             int iDwarf = Dwarf_GetIndex(v2_cursorPosition);
                             if (iDwarf > -1)
                                 Dwarf_GrantExp(iDwarf, 10);
                             Menu_Square.m_sOnCursor = "Building";
                             // The building type follows how many special buildings already exist:
                             // 0 gives GreenRuin, 1 House, 2 SuperOutpost, 3 Well. With four or
                             // more, the previous choice stays on the cursor.
                             if (xSpecialBuildings.lxBuildings.Count == 0)
                                 Menu_Square.m_enBuildingOnCursor = SpecialBuilding.BuildingType.GreenRuin;
                             else if (xSpecialBuildings.lxBuildings.Count == 1)
                                 Menu_Square.m_enBuildingOnCursor = SpecialBuilding.BuildingType.House;
                             else if (xSpecialBuildings.lxBuildings.Count == 2)
                                 Menu_Square.m_enBuildingOnCursor = SpecialBuilding.BuildingType.SuperOutpost;
                             else if (xSpecialBuildings.lxBuildings.Count == 3)
                                 Menu_Square.m_enBuildingOnCursor = SpecialBuilding.BuildingType.Well;
                         }
                         else if (xPlayerInteraction.m_bEnterButtonDown == false)
                         {
                             // bDebug is cleared on any frame where no chained debug key is held
                             // and Enter was not just pressed, so it stays true only while the
                             // K-N-O combination is held.
                             bDebug = false;
                         }

                         // F5 is edge-latched through bDebugDeactivatorKey, so each press moves
                         // iDebugDeactivator by one. It counts 0 to 19 and wraps from 19 back to
                         // 0.
                         if (sKeyboardState.IsKeyDown(Keys.F5) == true)
                         {
                             if (bDebugDeactivatorKey == false)
                             {
                                 bDebugDeactivatorKey = true;
                                 iDebugDeactivator++;
                                 if (iDebugDeactivator >= 20)
                                     iDebugDeactivator = 0;
                                 sDebug1 = "Deactivated: " + iDebugDeactivator;
                             }
                         }
                         else
                             bDebugDeactivatorKey = false;

                          // F12 ends the game at once, and keeps calling EnterEndGame while held.
                          if (sKeyboardState.IsKeyDown(Keys.F12) == true)
                                  EnterEndGame("Seppuku!", true);
                        #endregion
                     }

                    #region Other Key Presses
                    sDebug3 = "IF4";
                    // Space starts the time slowdown only when none is in progress (progress
                    // exactly 0) and the cooldown has run out. Progress starts at 1, and the
                    // cooldown is reloaded from the difficulty settings.
                    if (sKeyboardState.IsKeyDown(Keys.Space) == true && xPlayerInteraction.m_fSlowDownProgress == 0 &&
                        xPlayerInteraction.m_iSlowDownCooldown <= 0)
                    {
                        xSoundSystem.PlaySound("TimeStop");
                        xPlayerInteraction.m_fSlowDownProgress += 1;
                        xPlayerInteraction.m_iSlowDownCooldown = xDifficulty.m_iSlowdownCooldown;
                    }

                    // In endless-death mode, F2 ends the game.
                    if (xCity.m_bEndlessDeathActive == true && sKeyboardState.IsKeyDown(Keys.F2) == true)
                        EnterEndGame("Seppuku!", true);

                    // The view position at the right press is stored. If it is unchanged at
                    // release, the right click did not drag the screen, so it clears the sandbox
                    // item and the cursor tool. This is what clears the Sandbox and CannonStrike
                    // tools, which the right-button branch further down keeps.
                    if (xPlayerInteraction.m_bRightMouseDown == true)
                        xPlayerInteraction.m_v2RightMouseDownAt = v2ViewPort;
                    if (xPlayerInteraction.m_bRightMouseUp == true && xPlayerInteraction.m_v2RightMouseDownAt == v2ViewPort)
                    {
                        xSandboxControls.iChosenItem = 0;
                        Menu_Square.m_sOnCursor = "";
                    }
                    #endregion

                    #region HoverGlow
                    // The city's hover counter rises by 1 per frame up to 30 while the cursor mark
                    // is "City" and falls back to 0 otherwise, so a full fade in or out takes 30
                    // frames.
                    if (xPlayerInteraction.m_sCursorMark == "City")
                    {
                        if (xCity.m_iHover < 30)
                            xCity.m_iHover++;
                    }
                    else
                    {
                        if (xCity.m_iHover > 0)
                            xCity.m_iHover--;
                    }

                    // Each outpost's hover counter works the same way. The outpost counts as
                    // hovered when the cursor cell lies in the 3x3 block from m_v2Position to
                    // m_v2Position + 2 inclusive.
                    for (int iOp = 0; iOp < lOutposts.Count; iOp++)
                    {
                        if ((xPlayerInteraction.m_v2CursorPosition.X >= lOutposts[iOp].m_v2Position.X &&
                           xPlayerInteraction.m_v2CursorPosition.X <= lOutposts[iOp].m_v2Position.X + 2 &&
                           xPlayerInteraction.m_v2CursorPosition.Y >= lOutposts[iOp].m_v2Position.Y &&
                           xPlayerInteraction.m_v2CursorPosition.Y <= lOutposts[iOp].m_v2Position.Y + 2))
                        {
                            if (lOutposts[iOp].m_iHover < 30)
                                lOutposts[iOp].m_iHover++;
                        }
                        else
                        {
                            if (lOutposts[iOp].m_iHover > 0)
                                lOutposts[iOp].m_iHover--;
                        }
                    }

                    sDebug3 = "IF5";
                    // An Enter press centres the camera on the first warning and consumes the
                    // Enter edge. With no warnings, the press is consumed and nothing moves.
                    if (xPlayerInteraction.m_bEnterButtonDown == true)
                    {
                        xPlayerInteraction.m_bEnterButtonDown = false;
                        if (lWarning.Count > 0)
                            v2ViewPort = lWarning[0].m_v2Position * ciBlockWidth;
                    }

                    // Number keys pick favourite slots, 1 to 9 as slots 0 to 8 and 0 as slot 9.
                    // The same keys drive the debug actions above and the tower hotkeys below in
                    // the same frame.
                    int iFavouriteSlot = -1;
                    if (sKeyboardState.IsKeyDown(Keys.D1) == true)
                        iFavouriteSlot = 0;
                    else if (sKeyboardState.IsKeyDown(Keys.D2) == true)
                        iFavouriteSlot = 1;
                    else if (sKeyboardState.IsKeyDown(Keys.D3) == true)
                        iFavouriteSlot = 2;
                    else if (sKeyboardState.IsKeyDown(Keys.D4) == true)
                        iFavouriteSlot = 3;
                    else if (sKeyboardState.IsKeyDown(Keys.D5) == true)
                        iFavouriteSlot = 4;
                    else if (sKeyboardState.IsKeyDown(Keys.D6) == true)
                        iFavouriteSlot = 5;
                    else if (sKeyboardState.IsKeyDown(Keys.D7) == true)
                        iFavouriteSlot = 6;
                    else if (sKeyboardState.IsKeyDown(Keys.D8) == true)
                        iFavouriteSlot = 7;
                    else if (sKeyboardState.IsKeyDown(Keys.D9) == true)
                        iFavouriteSlot = 8;
                    else if (sKeyboardState.IsKeyDown(Keys.D0) == true)
                        iFavouriteSlot = 9;
                    sDebug3 = "IF6";
                    // m_aiFavourites holds a dwarf index or -1. The camera centres on the dwarf's
                    // cell in world pixels and, because this is a level check, keeps following it
                    // while the key is held.
                    if (iFavouriteSlot >= 0 && xPlayerInteraction.m_aiFavourites[iFavouriteSlot] >= 0)
                    {
                        int iDwarfNumber = xPlayerInteraction.m_aiFavourites[iFavouriteSlot];
                        v2ViewPort = lDwarf[iDwarfNumber].m_v2Position * ciBlockWidth;

                        if (lDwarf[iDwarfNumber].m_iAction == 0)
                        {
                            // A walking dwarf (m_iAction 0) is drawn between cells, so the camera
                            // adds m_fMoveProgress/1000 of a block in its facing direction: 0 up,
                            // 1 right, 2 down, 3 left. For example, a progress of 500 adds half a
                            // block.
                            int iOffset = (int)((lDwarf[iDwarfNumber].m_fMoveProgress / 1000f) * ciBlockWidth);
                            if (lDwarf[iDwarfNumber].m_iDirection == 0)
                                v2ViewPort.Y -= iOffset;
                            else if (lDwarf[iDwarfNumber].m_iDirection == 1)
                                v2ViewPort.X += iOffset;
                            else if (lDwarf[iDwarfNumber].m_iDirection == 2)
                                v2ViewPort.Y += iOffset;
                            else if (lDwarf[iDwarfNumber].m_iDirection == 3)
                                v2ViewPort.X -= iOffset;
                        }
                    }

                    // Holding Z raises every dwarf's hover counter by 2 per frame while it is
                    // below 30, so it settles at 30 or 31.
                    if (sKeyboardState.IsKeyDown(Keys.Z) == true)
                    {
                        for (int i = 0; i < lDwarf.Count; i++)
                        {
                            if (lDwarf[i].m_iCursorHover < 30)
                                lDwarf[i].m_iCursorHover += 2;
                        }
                    }

                    // Tool hotkeys depend on the mode: digging tools normally, tower tools when
                    // tower defense is active.
                    if (xTowerDefense.bIsActive == false)
                    {
                        // Q toggles the Remove tool. m_bQPressed latches it, so one press toggles
                        // once however long the key is held. Choosing a tool also closes the
                        // square menu.
                        if (sKeyboardState.IsKeyDown(Keys.Q) == true)
                        {
                            if (xPlayerInteraction.m_bQPressed == false)
                            {
                                if (Menu_Square.m_sOnCursor == "Remove")
                                    Menu_Square.m_sOnCursor = "";
                                else
                                    Menu_Square.m_sOnCursor = "Remove";
                                Menu_Square.m_bInMenu = false;
                                xPlayerInteraction.m_bQPressed = true;
                            }
                        }
                        else
                            xPlayerInteraction.m_bQPressed = false;
                        // E arms the outpost tool and W the dynamite tool. E wins if both are
                        // held, and both reassert the tool every frame they are held.
                        if (sKeyboardState.IsKeyDown(Keys.E) == true)
                        {
                            Menu_Square.m_sOnCursor = "Outpost";
                            Menu_Square.m_bInMenu = false;
                        }
                        else if (sKeyboardState.IsKeyDown(Keys.W) == true)
                        {
                            Menu_Square.m_sOnCursor = "Dynamite";
                            Menu_Square.m_bInMenu = false;
                        }
                    }
                    else
                    {
                        // In tower defense, 1 to 8 pick Tower1 to Tower8.
                        if (sKeyboardState.IsKeyDown(Keys.D1) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower1";
                            Menu_Square.m_bInMenu = false;
                        }
                        else if (sKeyboardState.IsKeyDown(Keys.D2) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower2";
                            Menu_Square.m_bInMenu = false;
                        }
                        // Keys 3 to 8 are separate ifs rather than else-ifs, so with several held
                        // the highest of them wins, because later assignments overwrite earlier
                        // ones.
                        if (sKeyboardState.IsKeyDown(Keys.D3) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower3";
                            Menu_Square.m_bInMenu = false;
                        }
                        if (sKeyboardState.IsKeyDown(Keys.D4) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower4";
                            Menu_Square.m_bInMenu = false;
                        }
                        if (sKeyboardState.IsKeyDown(Keys.D5) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower5";
                            Menu_Square.m_bInMenu = false;
                        }
                        if (sKeyboardState.IsKeyDown(Keys.D6) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower6";
                            Menu_Square.m_bInMenu = false;
                        }
                        if (sKeyboardState.IsKeyDown(Keys.D7) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower7";
                            Menu_Square.m_bInMenu = false;
                        }
                        if (sKeyboardState.IsKeyDown(Keys.D8) == true)
                        {
                            Menu_Square.m_sOnCursor = "Tower8";
                            Menu_Square.m_bInMenu = false;
                        }
                    }

                    // A forced game speed overrides everything. Otherwise, holding S runs at the
                    // speed-up multiplier and cancels any slowdown. With neither, speed returns to
                    // 1 unless HUD button 4 is pressed or a slowdown is in progress.
                    if (xOptions.m_fForcedGameSpeed > 0)
                        xOptions.m_fGameSpeed = xOptions.m_fForcedGameSpeed;
                    else if (sKeyboardState.IsKeyDown(Keys.S) == true)
                    {
                        xOptions.m_fGameSpeed = xOptions.m_fSpeedUpMultiplier;
                        xPlayerInteraction.m_fSlowDownProgress = 0;
                    }
                    else if (xPlayerInteraction.m_xBottomHUD.m_iPressed != 4 && xPlayerInteraction.m_fSlowDownProgress <= 0)
                        xOptions.m_fGameSpeed = 1f;

                    // F1 and Home centre the camera on the middle of the map in world pixels.
                    if (sKeyboardState.IsKeyDown(Keys.F1) == true || sKeyboardState.IsKeyDown(Keys.Home) == true)
                        v2ViewPort = new Vector2(playFieldWidth / 2 * ciBlockWidth, playFieldHeight / 2 * ciBlockWidth);

                    #endregion

                    #region Menu Updates

                    // Dwarf and set-favourite rings close when the left button is held while no
                    // ring entry is under the cursor (m_iSelected 0), that is, on a click outside
                    // the ring.
                    if (Menu_Square.m_bInMenu == true)
                    {
                        //Close Menus on Left mouse
                        if (Menu_Square.m_sSubmenu == "WarriorDwarf" || Menu_Square.m_sSubmenu == "DiggerDwarf" ||
                            Menu_Square.m_sSubmenu == "SetFavourite")
                        {
                            if (xPlayerInteraction.m_bLeftMouse == true && Menu_Square.m_iSelected == 0)
                                Menu_Square.m_bInMenu = false;
                        }
                    }
                    #endregion
                    // The cursor cell is the world pixel under the mouse (screen top-left + mouse
                    // / zoom) divided by the block width and truncated. For example, with top-left
                    // (720,780), mouse (100,40), zoom 0.5 and 64-pixel blocks, the world pixel is
                    // (920,860) and the cell is (14,13).
                    Vector2 v2CursorPointer = new Vector2((int)((v2ViewPort.X - screenWidth * 0.5f / fZoom + ((xPlayerInteraction.m_v2MousePos.X)/ fZoom)) / ciBlockWidth),
                                                          (int)((v2ViewPort.Y - screenHeight *0.5f / fZoom + ((xPlayerInteraction.m_v2MousePos.Y)/ fZoom)) / ciBlockWidth));

                    // While a square menu is open, v2_cursorPosition stays on the cell that opened
                    // it, so the menu and its actions stay anchored. v2CursorPointer still follows
                    // the mouse for hover effects.
                    if (Menu_Square.m_bInMenu == false)
                        v2_cursorPosition = v2CursorPointer;
                    sDebug3 = "IF7";
                    if (iDebugMode == 5)
                    {
                        DynamicMap dmMap = lDynamicMaps[0];
                        if (v2_cursorPosition.X > dmMap.v2MapOffset.X && v2_cursorPosition.X < dmMap.v2MapOffset.X + dmMap.iWidth &&
                            v2_cursorPosition.Y > dmMap.v2MapOffset.Y && v2_cursorPosition.Y < dmMap.v2MapOffset.Y + dmMap.iHeight)
                        {

                        }
                    }

                    #region Cursor Control
                    // The outpost tool checks a 7x7 area spanning X-3..X+3 and Y-4..Y+2 around the
                    // cursor. The (3,4) offset keeps every indexed cell of that area inside the
                    // map: for example, X can then go no lower than 3, so X-3 is never below 0.
                    Vector2 CursorAreaOffset = Vector2.Zero;
                    if (Menu_Square.m_sOnCursor == "Outpost")
                    {
                        CursorAreaOffset = new Vector2(3, 4);
                    }

                    // X is limited to 0..playFieldWidth-1 minus the offset. Y is limited the
                    // same way to 0..playFieldHeight-1 minus the offset.
                    if (v2_cursorPosition.X < 0 + CursorAreaOffset.X)
                        v2_cursorPosition.X = 0 + CursorAreaOffset.X;
                    else if (v2_cursorPosition.X > playFieldWidth - 1 - CursorAreaOffset.X)
                        v2_cursorPosition.X = playFieldWidth - 1 - CursorAreaOffset.X;

                    if (v2_cursorPosition.Y < 0 + CursorAreaOffset.Y)
                        v2_cursorPosition.Y = 0 + CursorAreaOffset.Y;
                    else if (v2_cursorPosition.Y > playFieldHeight - 1 - CursorAreaOffset.Y)
                        v2_cursorPosition.Y = playFieldHeight - 1 - CursorAreaOffset.Y;

                    // Cursor status is refreshed only after clamping, so it describes the cell
                    // that the actions below will use.
                    Input_CursorStatus();
                    #endregion

                    #region Campaign Updates
                    // Campaign interface logic runs every frame of a campaign, after the cursor
                    // cell is final.
                    if (xCampaignControls.bCampaignActive == true)
                        Interface_Campaign();
                    #endregion

                    // When the mouse is over the GUI, a new left press outside a square menu is
                    // taken away from the world handlers below and recorded as m_bMouseDownOnGui.
                    // The HUD buttons act on the later release. Leaving the GUI clears both flags,
                    // which cancels a pending GUI click.
                    if (MouseOverGUI() == true)
                    {
                        xPlayerInteraction.m_bNewMouseDownOnGui = false;
                        if (xPlayerInteraction.m_bLeftMouseDown == true && Menu_Square.m_bInMenu == false)
                        {
                            // m_bNewMouseDownOnGui is raised only on the first GUI press after a
                            // period with no GUI press. It is cleared at the start of every frame
                            // the mouse is over the GUI.
                            if (xPlayerInteraction.m_bMouseDownOnGui == false)
                                xPlayerInteraction.m_bNewMouseDownOnGui = true;

                            xPlayerInteraction.m_bLeftMouseDown = false;
                            xPlayerInteraction.m_bMouseDownOnGui = true;
                        }
                        xPlayerInteraction.m_bMouseOnGui = true;
                    }
                    else
                    {
                        xPlayerInteraction.m_bMouseOnGui = false;
                        xPlayerInteraction.m_bMouseDownOnGui = false;
                    }

                    #region Noob Help InGame
                    // In-game help runs after GUI detection, so it can read m_bMouseOnGui for this
                    // frame.
                    if (xInGameHelp.bHelpActive == true)
                        Interface_NoobHelp();

                    #endregion

                    // Left Shift or Left Control drops the tool in hand. The same modifiers drive
                    // the wall and solidify shortcuts below, which then run with no tool held.
                    if (Menu_Square.m_sOnCursor != "")
                    {
                        if (sKeyboardState.IsKeyDown(Keys.LeftShift) == true || sKeyboardState.IsKeyDown(Keys.LeftControl) == true)
                            Menu_Square.m_sOnCursor = "";
                    }

                    #region Mouse Handling
                    sDebug3 = "IF8";
                    // The dwarf under the pointer glows by 2 per frame up to about 30. If the
                    // plain lookup finds none, the lookup variant that takes true is tried.
                    int iDwarfIndexCursorHover = Dwarf_GetIndex(v2CursorPointer);
                    if (iDwarfIndexCursorHover > -1)
                    {
                        if (lDwarf[iDwarfIndexCursorHover].m_iCursorHover < 30)
                            lDwarf[iDwarfIndexCursorHover].m_iCursorHover += 2;
                    }
                    else
                    {
                        // This variant finds dwarves that the click handlers below move back to
                        // their m_v2BufferPosition.
                        iDwarfIndexCursorHover = Dwarf_GetIndex(v2CursorPointer, true);
                        if (iDwarfIndexCursorHover > -1 && lDwarf[iDwarfIndexCursorHover].m_iCursorHover < 30)
                            lDwarf[iDwarfIndexCursorHover].m_iCursorHover += 2;
                    }

                    #region TowerDefense
                    sDebug3 = "IF9";
                    // The hovered tower is the last tower whose 2x2 block (v2Position to
                    // v2Position + 1) contains the cursor cell, or -1 if there is none.
                    if (xTowerDefense.bIsActive == true)
                    {
                        int iTowerFound = -1;
                        for (int i = 0; i < xTowerDefense.lxTowers.Count; i++)
                        {
                            for (int j = 0; j < 2; j ++)
                            {
                                if (xTowerDefense.lxTowers[i].v2Position.X + j == v2_cursorPosition.X)
                                {
                                    for (int k = 0; k < 2; k++)
                                    {
                                        if (xTowerDefense.lxTowers[i].v2Position.Y + k == v2_cursorPosition.Y)
                                            iTowerFound = i;
                                    }
                                }
                            }
                        }
                        xTowerDefense.iHoverTower = iTowerFound;
                    }
                    #endregion

                    // The preview arrows are rebuilt each frame. Only Interface_ArrowDrag, called
                    // below while dragging, fills them, and the release branch commits whatever
                    // they hold at that moment.
                    xPlayerInteraction.m_xArrow1 = null;
                    xPlayerInteraction.m_xArrow2 = null;
                    sDebug3 = "IF10";
                    // During a drag, the dwarf at the cell where the drag started keeps glowing,
                    // and sDebug1 shows the current cursor cell.
                    if (xPlayerInteraction.m_bArrowDrag == true)
                    {
                        sDebug1 = "" + v2_cursorPosition;
                        iDwarfIndexCursorHover = Dwarf_GetIndex(xPlayerInteraction.m_v2LeftMouseDown);
                        if (iDwarfIndexCursorHover > -1 && lDwarf[iDwarfIndexCursorHover].m_iCursorHover < 30)
                            lDwarf[iDwarfIndexCursorHover].m_iCursorHover += 2;

                        // Previews are built only once the cursor has left the start cell, and
                        // only if dark mode is on or the start cell is inside the map with a value
                        // below 2. The draw sound plays each time the cursor moves to a new cell.
                        if (xPlayerInteraction.m_v2LeftMouseDown != v2_cursorPosition &&
                            (xDifficulty.m_bDarkMode == true || (Array_BoundCheck(abyGameMap, xPlayerInteraction.m_v2LeftMouseDown) &&
                            abyGameMap[(int)xPlayerInteraction.m_v2LeftMouseDown.X, (int)xPlayerInteraction.m_v2LeftMouseDown.Y] < 2)))
                        {
                            Interface_ArrowDrag(v2_cursorPosition);

                            if (xPlayerInteraction.m_v2PreviousCursorPosition != xPlayerInteraction.m_v2CursorPosition)
                                SoundSystem_PlaySound(xPlayerInteraction.m_v2CursorPosition, "ArrowDraw", SoundSystem.SoundCategory.TopLevelSounds);
                        }
                        // A drag that started outside the map is cancelled, and the logical left
                        // button is released without an Up edge.
                        if (!Array_BoundCheck(abyGameMap, xPlayerInteraction.m_v2LeftMouseDown))
                        {
                            xPlayerInteraction.m_bArrowDrag = false;
                            xPlayerInteraction.m_v2LeftMouseDown = v2_cursorPosition;
                            xPlayerInteraction.m_bLeftMouse = false;
                        }

                    }
                    // The middle button, the right button and the left-click variants form one
                    // else-if chain, so only the first matching action runs each frame. The middle
                    // button first drops any held tool. Otherwise it removes one item at the
                    // cursor.
                    if (sMouseState.MiddleButton == ButtonState.Pressed)
                    {
                        if (Menu_Square.m_sOnCursor != "")
                            Menu_Square.m_sOnCursor = "";
                        else
                        {
                            // Removal priority is arrow, then dynamite, then wall, and bCut stops
                            // after the first one removed. Removal repeats on later held frames,
                            // but each item can be removed only once.
                            bool bCut = false;
                            if (Arrow_GetIndex(v2_cursorPosition) >= 0 && bCut == false)
                            {
                                RemoveElement_Arrow(v2_cursorPosition);
                                bCut = true;
                            }
                            if (Dynamite_GetIndex(v2_cursorPosition) >= 0 && bCut == false)
                            {
                                RemoveElement_Dynamite(v2_cursorPosition);
                                AddParticleEffect(v2_cursorPosition * ciBlockWidth + v2StdOffset, "Remove Dynamite");
                                bCut = true;
                            }
                            if (StoneWall_GetIndex(v2_cursorPosition) >= 0 && bCut == false)
                            {
                                RemoveElement_Wall(v2_cursorPosition);
                                CheckSurroundings((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y, "Neger", 0);
                                bCut = true;
                            }
                            // If nothing was removed, the arrow line through the cell is cut, but
                            // only on the first frame of the press, because m_bMiddleMouse is set
                            // below and cleared only on release.
                            if (bCut == false && xPlayerInteraction.m_bMiddleMouse == false)
                            {
                                CutArrow(v2_cursorPosition);
                            }
                            if (bCut == true)
                                xSoundSystem.PlayInterfaceSound("Remove");

                            // Middle-clicking also closes any open square menu.
                            xPlayerInteraction.m_bMiddleMouse = true;
                            Menu_Square.m_bInMenu = false;
                        }
                    }
                    else if (xPlayerInteraction.m_bRightMouse == true && (xPlayerInteraction.m_bArrowDrag == true ||
                             Menu_Square.m_sOnCursor != ""))
                    {
                        // Holding right while dragging or holding a tool cancels the drag and
                        // drops the tool. The Sandbox and CannonStrike tools are kept, and a right
                        // click without dragging clears them instead.
                        xPlayerInteraction.m_bArrowDrag = false;
                        if (Menu_Square.m_sOnCursor != "Sandbox" && Menu_Square.m_sOnCursor != "CannonStrike")
                            Menu_Square.m_sOnCursor = "";
                    }

                    #region Build Reinforced Wall
                    else if (xPlayerInteraction.m_bLeftMouse == true && xPlayerInteraction.m_bMouseOnGui == false &&
                        (sKeyboardState.IsKeyDown(Keys.LeftShift) == true || sKeyboardState.IsKeyDown(Keys.RightShift) == true ||
                        Menu_Square.m_sOnCursor == "Wall") && Menu_Square.m_bInMenu == false)
                    {
                        // Wall building reacts to the held left button, not a press, so sweeping
                        // the mouse builds along the path. The cell must be empty cave and clear,
                        // with enough gold, and hold no dwarf or enemy under either lookup
                        // variant.
                        string sPosition = CheckPosition(v2_cursorPosition, 0);
                        if (sPosition == "Empty Cave" && SquareCheck_IsClear(v2_cursorPosition) &&
                            resources.GetGold() >= ciCostStoneWall && Dwarf_GetIndex(v2_cursorPosition) == -1 &&
                            Dwarf_GetIndex(v2_cursorPosition, true) == -1 && Enemy_GetIndex(v2_cursorPosition) == -1 &&
                            Enemy_GetIndex(v2_cursorPosition, true) == -1)
                        {
                            // Each wall charges gold, shows the spent amount as a red coin effect,
                            // counts for statistics, plays a sound and adds a random wall
                            // decoration.
                            AddElement_Wall(v2_cursorPosition);
                            resources.AddGold(-ciCostStoneWall);
                            xCurrentGamePointlessData.iGoldSpent += ciCostStoneWall;
                            AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostStoneWall);
                            // On Hard or above, every wall makes the next one cost 1 more. For
                            // example, a cost of 10 becomes 11 after one wall.
                            if (xDifficulty.m_enDifficulty >= Difficulty.DifficultySetting.Hard)
                                ciCostStoneWall++;
                            xCurrentGamePointlessData.iWallsBuilt++;
                            xSoundSystem.PlayInterfaceSound("BuildWall");
                            Decorations_AddRandomWallDecoration();
                        }
                    }
                    #endregion

                    #region Solidify
                    else if (xPlayerInteraction.m_bLeftMouse == true && xPlayerInteraction.m_bMouseOnGui == false &&
                        (sKeyboardState.IsKeyDown(Keys.LeftControl) == true || sKeyboardState.IsKeyDown(Keys.RightControl) == true ||
                        Menu_Square.m_sOnCursor == "Solidify") && Menu_Square.m_bInMenu == false)
                    {
                        string sPosition = CheckPosition(v2_cursorPosition, 0);
                        sDebug3 = "IF11";
                        // Solidify needs enough gold and a cell whose map and disarm values are
                        // both 0. In dark mode it also needs at least one open neighbouring cell.
                        // Like walls, it repeats while the button is held.
                        if (!(resources.GetGold() < ciCostSolidify || abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] != 0
                            || abyGameMapDisarmed[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] != 0
                            || (xDifficulty.m_bDarkMode &&
                                !SquareCheck_AtLeastOneAdjecentSquareOpen((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y))))
                        {
                            // The cell becomes 3 and loses its minerals. Its cost then rises by 1
                            // on Hard or above.
                            abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 3;
                            resources.AddGold(-ciCostSolidify);
                            xCurrentGamePointlessData.iGoldSpent += ciCostSolidify;
                            abyGameMapMinerals[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 0;
                            AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostSolidify);
                            if (xDifficulty.m_enDifficulty >= Difficulty.DifficultySetting.Hard)
                                ciCostSolidify++;
                            // The new solid cell may disarm traces around it. Any arrow on the
                            // cell is removed, and the arrow line through it is cut.
                            SquareCheck_TraceForDisarm(v2_cursorPosition);
                            RemoveElement_Arrow(v2_cursorPosition);
                            CutArrow(v2_cursorPosition);
                            xCurrentGamePointlessData.iSquaresSolidified++;
                        }
                    }
                    #endregion


                    else if (xPlayerInteraction.m_bLeftMouseDown == true && Menu_Square.m_sOnCursor != "")
                    {
                        // A tool click needs a fresh press and consumes it, so each placement
                        // takes its own click.
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        // The Remove tool uses the same priority as the middle button (arrow,
                        // dynamite, wall), then cuts the line if nothing was removed and the
                        // middle button was not already down.
                        if (Menu_Square.m_sOnCursor == "Remove")
                        {
                            bool bCut = false;
                            if (Arrow_GetIndex(v2_cursorPosition) >= 0)
                            {
                                RemoveElement_Arrow(v2_cursorPosition);
                                bCut = true;
                            }
                            if (Dynamite_GetIndex(v2_cursorPosition) >= 0 && bCut == false)
                            {
                                RemoveElement_Dynamite(v2_cursorPosition);
                                AddParticleEffect(v2_cursorPosition * ciBlockWidth + v2StdOffset, "Remove Dynamite");
                                bCut = true;
                            }
                            if (StoneWall_GetIndex(v2_cursorPosition) >= 0 && bCut == false)
                            {
                                RemoveElement_Wall(v2_cursorPosition);
                                CheckSurroundings((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y, "Neger", 0);
                                bCut = true;
                            }
                            if (bCut == false && xPlayerInteraction.m_bMiddleMouse == false)
                            {
                                CutArrow(v2_cursorPosition);
                            }
                            xPlayerInteraction.m_bMiddleMouse = true;
                            if (bCut == true)
                                xSoundSystem.PlayInterfaceSound("Remove");
                        }
                        else if (Menu_Square.m_sOnCursor == "Dynamite")
                        {
                            // Dynamite goes only on a clear cell with no dynamite, with enough
                            // gold. A successful placement drops the tool, so the next click is a
                            // normal click.
                            if (SquareCheck_IsClear(v2_cursorPosition) && resources.GetGold() >= ciCostDynamite &&
                                Dynamite_GetIndex(v2_cursorPosition) == -1)
                            {
                                AddElement_Dynamite(v2_cursorPosition);
                                Menu_Square.m_bInMenu = false;
                                Menu_Square.m_sOnCursor = "";
                                resources.AddGold(-ciCostDynamite);
                                xCurrentGamePointlessData.iGoldSpent += ciCostDynamite;
                                AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostDynamite);

                                sDebug3 = "IF12";
                                // A dwarf on the new dynamite cell is made to re-plan, so it can
                                // react to the dynamite.
                                int iDwarf = Dwarf_GetIndex(v2_cursorPosition);
                                if (iDwarf > -1)
                                {
                                    // A dwarf in action 1 or 2 simply re-plans. A walking dwarf
                                    // not being transferred and less than 950/1000 of the way to
                                    // the next cell restarts its step, and its m_iDirectionOCD
                                    // counter is bumped if already at 1 or more and no speed boost
                                    // is active.
                                    if (lDwarf[iDwarf].m_iAction == 1 || lDwarf[iDwarf].m_iAction == 2)
                                        Dwarf_ObtainDirective(iDwarf);
                                    else if (lDwarf[iDwarf].m_iTransfer == 0 && lDwarf[iDwarf].m_iAction == 0 &&
                                        lDwarf[iDwarf].m_fMoveProgress < 950f && Dwarf_GetIndex(v2_cursorPosition, true) == -1)
                                    {
                                        lDwarf[iDwarf].m_fMoveProgress = 0;
                                        if (lDwarf[iDwarf].m_iDirectionOCD >= 1 && lDwarf[iDwarf].m_iSpeedBoostOverride == 0)
                                            lDwarf[iDwarf].m_iDirectionOCD += 1;

                                        Dwarf_ObtainDirective(iDwarf);
                                    }
                                }
                                else
                                {
                                    iDwarf = Dwarf_GetIndex(v2_cursorPosition, true);
                                    // A dwarf found only through the true variant is put back on
                                    // its m_v2BufferPosition, so it re-plans from there.
                                    if (iDwarf > -1 && lDwarf[iDwarf].m_iTransfer == 0 && lDwarf[iDwarf].m_iAction == 0 &&
                                        Dwarf_GetIndex(v2_cursorPosition) == -1)
                                    {
                                        // abyGameMapEntities keeps a per-cell count of entities.
                                        // It is decremented at the old cell and incremented at the
                                        // new one so the counts stay balanced.
                                        abyGameMapEntities[(int)lDwarf[iDwarf].m_v2Position.X, (int)lDwarf[iDwarf].m_v2Position.Y] -= 1;
                                        lDwarf[iDwarf].m_v2Position = lDwarf[iDwarf].m_v2BufferPosition;
                                        abyGameMapEntities[(int)lDwarf[iDwarf].m_v2Position.X, (int)lDwarf[iDwarf].m_v2Position.Y] += 1;
                                        lDwarf[iDwarf].m_fMoveProgress = 0;

                                        // When the dwarf is not locked onto a direction
                                        // (m_iDirectionOCD below 2) or has a speed boost, and
                                        // m_iPathPriority is 0, it may turn.
                                        if (lDwarf[iDwarf].m_iDirectionOCD < 2 || lDwarf[iDwarf].m_iSpeedBoostOverride > 0)
                                        {
                                            // randomizer.Next(10) > 6 is true for 7, 8 or 9, a 30%
                                            // chance.
                                            if (lDwarf[iDwarf].m_iPathPriority == 0 && randomizer.Next(10) > 6)
                                            {
                                                // Next(3) gives 0, 1 or 2, and 2 is raised to 3. The
                                                // dwarf keeps its heading, turns +1, or turns +3,
                                                // which is one step the other way around the four
                                                // directions. The wrap below turns, for example, 2 +
                                                // 3 = 5 into 1.
                                                int iTurn = randomizer.Next(3);
                                                if (iTurn == 2) iTurn++;
                                                lDwarf[iDwarf].m_iDirection += iTurn;
                                                if (lDwarf[iDwarf].m_iDirection > 3) lDwarf[iDwarf].m_iDirection -= 4;
                                            }
                                        }

                                        Dwarf_ObtainDirective(iDwarf);
                                    }
                                }
                            }
                            else
                                xSoundSystem.PlayInterfaceSound("InvalidAction");
                        }
                        else if (Menu_Square.m_sOnCursor == "Outpost")
                        {
                            // Outpost placement checks the 7x7 area X-3..X+3, Y-4..Y+2, starting
                            // from the cursor cell being clear.
                            bool bOutpostFreeSpace = true;
                            if (SquareCheck_IsClear(v2_cursorPosition) == false)
                                bOutpostFreeSpace = false;
                            sDebug3 = "IF13";
                            // break only leaves the inner loop. The outer loop keeps running, but
                            // a failure can never be undone because nothing sets the flag back to
                            // true.
                            for (int i = 0; i < 7; i++)
                            {
                                for (int j = 0; j < 7; j++)
                                {
                                    // Outside dark mode, the outer ring of the 7x7 area must have
                                    // no overlay. In dark mode, ring cells are not checked at all.
                                    if (i == 0 || i == 6 || j == 0 || j == 6)
                                    {
                                        if (xDifficulty.m_bDarkMode == false &&
                                            abyGameMapOverlay[(int)(v2_cursorPosition.X - 3 + i), (int)(v2_cursorPosition.Y - 4 + j)] != 0)
                                        {
                                            bOutpostFreeSpace = false;
                                            break;
                                        }
                                        continue;
                                    }
                                    // The inner 5x5 must pass the outpost clear check, or in dark
                                    // mode every inner cell must have map value 1.
                                    if (xDifficulty.m_bDarkMode == false)
                                    {
                                        if (SquareCheck_IsClear(v2_cursorPosition + new Vector2(-3 + i, -4 + j), "Outpost") == false)
                                        {
                                            bOutpostFreeSpace = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // In dark mode, x and y are the absolute map coordinates
                                        // of the inner cell being checked.
                                        int x = (int)(v2_cursorPosition + new Vector2(-3 + i, -4 + j)).X;
                                        int y = (int)(v2_cursorPosition + new Vector2(-3 + i, -4 + j)).Y;
                                        if (abyGameMap[x, y] != 1)
                                        {
                                            bOutpostFreeSpace = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Spots too close to the city are refused. For example, with the city
                            // at (50,50) and an m_iOutpostOffset of 6, cursor X 45..57 together
                            // with Y 46..58 is rejected, because X is measured from city X + 1 and
                            // Y-1 from city Y + 1.
                            if (v2_cursorPosition.X - (xCity.m_v2Position.X + 1) >= -xCity.m_iOutpostOffset &&
                                v2_cursorPosition.X - (xCity.m_v2Position.X + 1) <= xCity.m_iOutpostOffset &&
                                v2_cursorPosition.Y - 1 - (xCity.m_v2Position.Y + 1) >= -xCity.m_iOutpostOffset &&
                                v2_cursorPosition.Y - 1 - (xCity.m_v2Position.Y + 1) <= xCity.m_iOutpostOffset)
                                bOutpostFreeSpace = false;

                            if (bOutpostFreeSpace == true && resources.GetGold() >= ciCostOutpost)
                            {
                                // The outpost is stored at cursor - (1,2), so its 3x3 body covers
                                // X-1..X+1, Y-2..Y, inside the area checked above.
                                AddElement_Outpost(v2_cursorPosition - new Vector2(1, 2));
                                Menu_Square.m_bInMenu = false;
                                Menu_Square.m_sOnCursor = "";
                                resources.AddGold(-ciCostOutpost);
                                xCurrentGamePointlessData.iGoldSpent += ciCostOutpost;
                                AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostOutpost);
                                xSoundSystem.PlayInterfaceSound("BuildOutpost");
                                // The next outpost price is recalculated after each purchase, from
                                // Outpost_CalculateNextCost.
                                ciCostOutpost = Outpost_CalculateNextCost();
                            }
                            else
                                xSoundSystem.PlayInterfaceSound("InvalidAction");
                        }
                        else if (Menu_Square.m_sOnCursor == "Building")
                        {
                            SpecialBuilding.GetBuildingInfo(Menu_Square.m_enBuildingOnCursor);
                            // SpecialBuildings_TryAddBuilding decides whether the building fits.
                            // On success the tool and menu are cleared, and
                            // SpecialBuilding_PlaceBuilding then receives the position and type.
                            if (SpecialBuildings_TryAddBuilding(v2_cursorPosition, Menu_Square.m_enBuildingOnCursor))
                            {
                                xSoundSystem.PlayInterfaceSound("BuildOutpost");
                                Menu_Square.m_sOnCursor = "";
                                Menu_Square.m_bInMenu = false;

                                SpecialBuilding_PlaceBuilding(v2_cursorPosition, Menu_Square.m_enBuildingOnCursor);
                            }
                            else
                                xSoundSystem.PlayInterfaceSound("InvalidAction");
                        }
                        else if (Menu_Square.m_sOnCursor == "CannonStrike")
                        {
                            sDebug3 = "IF14";
                            // A cannon strike needs a valid remembered outpost index and a target
                            // whose 1-cell circle touches the cannon radius around the outpost's
                            // centre (position + (1,1)).
                            if (xPlayerInteraction.m_iCannonStrikeOutpost >= 0 &&
                                xPlayerInteraction.m_iCannonStrikeOutpost < lOutposts.Count &&
                                TordavoMath.Collision_CheckCircular(v2_cursorPosition, 1f,
                                    lOutposts[xPlayerInteraction.m_iCannonStrikeOutpost].m_v2Position + new Vector2(1f, 1f),
                                    ciOutpostCannonRadius))
                            {
                                // liShootingDwarves is created for the strike, and
                                // bSomebodyIsShooting records whether any dwarf fired.
                                List<int> liShootingDwarves = new List<int>();
                                bool bSomebodyIsShooting = false;
                                for (int i = 0; i < lDwarf.Count; i++)
                                {
                                    sDebug3 = "IF14_" + i;
                                    // Only dwarves belonging to the chosen outpost and not in
                                    // action 3 can fire.
                                    if (lDwarf[i].m_iHomeBase == xPlayerInteraction.m_iCannonStrikeOutpost &&
                                        lDwarf[i].m_iAction != 3)
                                    {
                                        int iOutpostNumber = xPlayerInteraction.m_iCannonStrikeOutpost;
                                        // A shooter must stand in the box X-2..X+3, Y-2..Y+3
                                        // around the outpost position. Each dwarf whose fire
                                        // succeeds gets an explosion effect at its own cell.
                                        if (lDwarf[i].m_v2Position.X >= lOutposts[iOutpostNumber].m_v2Position.X - 2 &&
                                            lDwarf[i].m_v2Position.X <= lOutposts[iOutpostNumber].m_v2Position.X + 3 &&
                                            lDwarf[i].m_v2Position.Y <= lOutposts[iOutpostNumber].m_v2Position.Y + 3 &&
                                            lDwarf[i].m_v2Position.Y >= lOutposts[iOutpostNumber].m_v2Position.Y - 2)
                                        {
                                            if (Dwarf_CannonFire(v2_cursorPosition, i, iOutpostNumber))
                                            {
                                                AddParticleEffect(lDwarf[i].m_v2Position * ciBlockWidth + v2StdOffset, "Grand Explosion");
                                                bSomebodyIsShooting = true;
                                            }
                                        }
                                    }
                                }

                                // The tool is dropped only if at least one dwarf fired. If none
                                // did, the player can click again without reselecting it.
                                if (bSomebodyIsShooting == true)
                                {
                                    Menu_Square.m_sOnCursor = "";
                                    Quest_CheckForUpdate_Special("m6q2o2");
                                }

                            }
                        }


                        #region TowerDefense
                        else if (Menu_Square.m_sOnCursor == "Tower1")
                        {
                            sDebug3 = "IF15";
                            // Each tower type checks its own cost before TowerDefense_TryAddTower,
                            // so a placement is attempted only when it can be paid for.
                            if (resources.GetGold() >= TowerDefenseControls.ciArrowTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciArrowTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Arrow);
                                // A tower covers 2x2 cells starting at the cursor. Setting them to
                                // 3 blocks the cells and is undone when the tower is sold.
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower2")
                        {
                            sDebug3 = "IF16";
                            if (resources.GetGold() >= TowerDefenseControls.ciPhotonTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciPhotonTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Photon);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower3")
                        {
                            sDebug3 = "IF17";
                            if (resources.GetGold() >= TowerDefenseControls.ciMeleeTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciMeleeTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Melee);
                                // Placing a Melee tower also sets bHasSpikeTower on the tower
                                // defense controls.
                                xTowerDefense.bHasSpikeTower = true;
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower4")
                        {
                            sDebug3 = "IF18";
                            if (resources.GetGold() >= TowerDefenseControls.ciFireTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciFireTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Fire);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower5")
                        {
                            sDebug3 = "IF19";
                            if (resources.GetGold() >= TowerDefenseControls.ciLichTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciLichTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Lich);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower6")
                        {
                            sDebug3 = "IF20";
                            if (resources.GetGold() >= TowerDefenseControls.ciSpiderTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciSpiderTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Spider);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower7")
                        {
                            sDebug3 = "IF21";
                            if (resources.GetGold() >= TowerDefenseControls.ciMissileTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciMissileTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.Missile);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        else if (Menu_Square.m_sOnCursor == "Tower8")
                        {
                            sDebug3 = "IF22";
                            if (resources.GetGold() >= TowerDefenseControls.ciLightningTowerCost &&
                                TowerDefense_TryAddTower(v2_cursorPosition))
                            {
                                resources.AddGold(-TowerDefenseControls.ciLightningTowerCost);
                                AddElement_Tower(v2_cursorPosition, TDTower.TowerType.El);
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                        abyGameMap[i + (int)v2_cursorPosition.X, j + (int)v2_cursorPosition.Y] = 3;
                                }
                                Menu_Square.m_sOnCursor = "";
                            }
                        }
                        #endregion
                    }
                    #region Sandbox
                    else if (xSandboxControls.bSandboxActive == true && xPlayerInteraction.m_bMouseOnGui == false &&
                        xPlayerInteraction.m_bLeftMouse == true && Menu_Square.m_sOnCursor == "Sandbox")
                    {
                        // Sandbox painting reacts to the held left button, so tools paint
                        // continuously while dragging. The outer test keeps the cursor at least
                        // two cells from every map edge.
                        sDebug3 = "IF23";
                        if (v2_cursorPosition.X > 1 && v2_cursorPosition.X < playFieldWidth - 2 &&
                            v2_cursorPosition.Y > 1 && v2_cursorPosition.Y < playFieldHeight - 2)
                        {
                            if (xSandboxControls.iChosenSubmenu == 1) //Terrain
                            {
                                // x and y are integer copies of the cursor cell. Items 1 and 2
                                // dig, 3 and 4 fill, 5 adds a water source and 6 a lava source.
                                int x = (int)v2_cursorPosition.X;
                                int y = (int)v2_cursorPosition.Y;
                                if (xSandboxControls.iChosenItem == 1 && abyGameMapLava[x, y] == 0 && abyGameMapWater[x, y] == 0)
                                {
                                    if (x > 1 && x < playFieldWidth - 2 && y > 1 && y < playFieldHeight - 2)
                                    {
                                        abyGameMap[x, y] = 1;
                                        RemoveElement_Hole(v2_cursorPosition);
                                        RemoveElement_Wall(v2_cursorPosition);
                                        CheckSurroundings((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y);
                                        SetDiscoveryBorder((int)v2_cursorPosition.X, (int)v2_cursorPosition.Y);
                                    }
                                }
                                else if (xSandboxControls.iChosenItem == 2)
                                {
                                    // The 5x5 brushes walk i from 0 to 24, taking column i % 5 - 2
                                    // and row i / 5 - 2. For example, i = 7 gives column 0, row
                                    // -1. Each cell is bounds-checked on its own, so brushes near
                                    // an edge paint only the cells inside.
                                    for (int i = 0; i < 25; i++)
                                    {
                                        // column shifts X and row shifts Y, each from -2 to +2
                                        // around the cursor.
                                        int column = (i % 5) - 2;
                                        int row = (i / 5) - 2;
                                        if (x + column > 1 && x + column < playFieldWidth - 2 &&
                                            y + row > 1 && y + row < playFieldHeight - 2)
                                        {
                                            abyGameMap[(x + column), (y + row)] = 1;
                                            RemoveElement_Hole(v2_cursorPosition + new Vector2(column, row));
                                            RemoveElement_Wall(v2_cursorPosition + new Vector2(column, row));
                                            CheckSurroundings((int)v2_cursorPosition.X + column, (int)v2_cursorPosition.Y + row);
                                            SetDiscoveryBorder((int)v2_cursorPosition.X + column, (int)v2_cursorPosition.Y + row);
                                        }
                                    }
                                }
                                else if (xSandboxControls.iChosenItem == 3)
                                {
                                    // Filling a cell also removes its lava, water, hole, wall and
                                    // both kinds of decoration.
                                    if (x > 1 && x < playFieldWidth - 2 && y > 1 && y < playFieldHeight - 2)
                                    {
                                        abyGameMap[x, y] = 0;
                                        abyGameMapLava[x, y] = 0;
                                        abyGameMapWater[x, y] = 0;
                                        RemoveElement_Hole(v2_cursorPosition);
                                        RemoveElement_Wall(v2_cursorPosition);
                                        Decoration_RemoveGroundDecoration(v2_cursorPosition);
                                        Decoration_RemoveWallDecoration(v2_cursorPosition);
                                    }
                                }
                                else if (xSandboxControls.iChosenItem == 4)
                                {
                                    for (int i = 0; i < 25; i++)
                                    {
                                        int column = (i % 5) - 2;
                                        int row = (i / 5) - 2;
                                        if (x + column > 1 && x + column < playFieldWidth - 2 &&
                                            y + row > 1 && y + row < playFieldHeight - 2)
                                        {
                                            abyGameMap[(x + column), (y + row)] = 0;
                                            abyGameMapLava[(x + column), (y + row)] = 0;
                                            abyGameMapWater[(x + column), (y + row)] = 0;
                                            RemoveElement_Hole(v2_cursorPosition + new Vector2(column, row));
                                            RemoveElement_Wall(v2_cursorPosition + new Vector2(column, row));
                                            Decoration_RemoveGroundDecoration(x + column, y + row);
                                            Decoration_RemoveWallDecoration(x + column, y + row);
                                        }
                                    }
                                }
                                else if (xSandboxControls.iChosenItem == 5)
                                {
                                    // Sources go only on an open cell (value 1) with no lava, no
                                    // water and no existing front of either kind.
                                    if (abyGameMap[x, y] == 1 && abyGameMapLava[x, y] == 0 && abyGameMapWater[x, y] == 0 &&
                                        WaterFront_GetIndex(v2_cursorPosition) == -1 && LavaFront_GetIndex(v2_cursorPosition) == -1)
                                    {
                                        // The post-increment gives each new water source the
                                        // current counter value, then advances the counter. Lava
                                        // sources below use their own counter.
                                        AddElement_Water(v2_cursorPosition, 2, byWaterSources++);
                                    }
                                }
                                else if (xSandboxControls.iChosenItem == 6)
                                {
                                    if (abyGameMap[x, y] == 1 && abyGameMapLava[x, y] == 0 && abyGameMapWater[x, y] == 0 &&
                                        WaterFront_GetIndex(v2_cursorPosition) == -1 && LavaFront_GetIndex(v2_cursorPosition) == -1)
                                    {
                                        AddElement_Lava(v2_cursorPosition, 2, byLavaSources++);
                                    }
                                }
                            }
                            else if (xSandboxControls.iChosenSubmenu == 2) //Dwarf
                            {
                                // Items 1 to 5 add a dwarf, and items 6 to 10 add one with the
                                // extra true argument. The cell must be clear and hold no dwarf or
                                // enemy.
                                if (xSandboxControls.iChosenItem >= 1 && xSandboxControls.iChosenItem <= 5 &&
                                    SquareCheck_IsClear(v2_cursorPosition) && SquareCheck_NoDwarfOrEnemy(v2_cursorPosition, true, true))
                                {
                                    AddElement_Dwarf(v2_cursorPosition, 0);
                                    lDwarf[lDwarf.Count - 1].m_iAction = -2;
                                    // The loop grants (item - 1) * 5 - 1 levels, and none for item
                                    // 1. For example, item 2 grants 4 levels and item 5 grants 19.
                                    // The level-up animation is then reset to 0.
                                    for (int i = 1; i < (xSandboxControls.iChosenItem - 1) * 5; i++)
                                        Dwarf_GrantLevel(lDwarf.Count - 1);
                                    lDwarf[lDwarf.Count - 1].m_iLevelupAnimation = 0;
                                }
                                else if (xSandboxControls.iChosenItem >= 6 && xSandboxControls.iChosenItem <= 10 &&
                                    SquareCheck_IsClear(v2_cursorPosition) && SquareCheck_NoDwarfOrEnemy(v2_cursorPosition, true, true))
                                {
                                    // The second group uses the same formula with 6 as the base,
                                    // so item 7 grants 4 levels.
                                    AddElement_Dwarf(v2_cursorPosition, 0, true);
                                    lDwarf[lDwarf.Count - 1].m_iAction = -2;
                                    for (int i = 1; i < (xSandboxControls.iChosenItem - 6) * 5; i++)
                                        Dwarf_GrantLevel(lDwarf.Count - 1);
                                    lDwarf[lDwarf.Count - 1].m_iLevelupAnimation = 0;
                                }
                            }
                            else if (xSandboxControls.iChosenSubmenu == 3) //Enemy
                            {
                                if (SquareCheck_IsClear(v2_cursorPosition) && SquareCheck_NoDwarfOrEnemy(v2_cursorPosition, true, true))
                                {
                                    // Items 1 to 4 spawn a goblin with the item number as its last
                                    // argument. Items 5 to 10 each spawn a fixed type with 1.
                                    if (xSandboxControls.iChosenItem >= 1 && xSandboxControls.iChosenItem <= 4)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Goblin", xSandboxControls.iChosenItem);
                                    else if (xSandboxControls.iChosenItem == 5)
                                        AddElement_Enemy(v2_cursorPosition, 0, "SmallSpider", 1);
                                    else if (xSandboxControls.iChosenItem == 6)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Spider", 1);
                                    else if (xSandboxControls.iChosenItem == 7)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Drow", 1);
                                    else if (xSandboxControls.iChosenItem == 8)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Skeleton", 1);
                                    else if (xSandboxControls.iChosenItem == 9)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Zombie", 1);
                                    else if (xSandboxControls.iChosenItem == 10)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Blob", 1);
                                }
                            }
                            else if (xSandboxControls.iChosenSubmenu == 4) //Boss
                            {
                                // Bosses need every cell of the 2x2 block from the cursor to be
                                // clear and empty of dwarves and enemies.
                                bool bFit = true;
                                for (int i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2; j++)
                                    {
                                        if (SquareCheck_IsClear(v2_cursorPosition + new Vector2(i, j)) == false ||
                                            SquareCheck_NoDwarfOrEnemy(v2_cursorPosition + new Vector2(i, j), true, true) == false)
                                            bFit = false;
                                    }
                                }
                                if (bFit == true)
                                {
                                    if (xSandboxControls.iChosenItem == 1)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Shaman", 1);
                                    else if (xSandboxControls.iChosenItem == 2)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Spiderqueen", 1);
                                    else if (xSandboxControls.iChosenItem == 3)
                                        AddElement_Enemy(v2_cursorPosition, 0, "Lich", 1);
                                }
                            }
                        }
                    }
                    #endregion
                    else if (xPlayerInteraction.m_bLeftMouseDown == true)
                    {
                        // A plain left press records the start cell for click and drag detection
                        // and consumes the press.
                        xPlayerInteraction.m_v2LeftMouseDown = v2_cursorPosition;
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        Input_HideToolTip();
                        // A drag starts unless the cursor is over a boss, a wall sits on the cell,
                        // or a square menu is open.
                        if (xPlayerInteraction.m_sCursorMark != "Boss" && StoneWall_GetIndex(v2_cursorPosition) == -1 && Menu_Square.m_bInMenu == false)
                        {
                            xPlayerInteraction.m_bArrowDrag = true;
                            int iDwarf = Dwarf_GetIndex(v2_cursorPosition);
                            if (iDwarf > -1)
                            {
                                // A pressed dwarf in action 1 or 2 re-plans and, when already at 1
                                // or more and not boosted, has m_iDirectionOCD raised after the
                                // re-plan.
                                if (lDwarf[iDwarf].m_iAction == 1 || lDwarf[iDwarf].m_iAction == 2)
                                {
                                    Dwarf_ObtainDirective(iDwarf);
                                    if (lDwarf[iDwarf].m_iDirectionOCD >= 1 && lDwarf[iDwarf].m_iSpeedBoostOverride == 0)
                                        lDwarf[iDwarf].m_iDirectionOCD += 1;
                                }
                                else if (lDwarf[iDwarf].m_iTransfer == 0 && lDwarf[iDwarf].m_iAction == 0 &&
                                    lDwarf[iDwarf].m_fMoveProgress < 950f && Dwarf_GetIndex(v2_cursorPosition, true) == -1 &&
                                    Enemy_GetIndex(v2_cursorPosition, true) == -1)
                                {
                                    // A walking dwarf restarts its step under the same rules as
                                    // for dynamite, with one more condition: no enemy found at the
                                    // cell by the true lookup.
                                    Dwarf_ObtainDirective(iDwarf);
                                    lDwarf[iDwarf].m_fMoveProgress = 0;
                                    if (lDwarf[iDwarf].m_iDirectionOCD >= 1 && lDwarf[iDwarf].m_iSpeedBoostOverride == 0)
                                        lDwarf[iDwarf].m_iDirectionOCD += 1;
                                }
                            }
                            else
                            {
                                // A dwarf found only through the true variant is put back on its
                                // buffer cell, with the same entity count update and random turn
                                // as in the dynamite case.
                                iDwarf = Dwarf_GetIndex(v2_cursorPosition, true);
                                if (iDwarf > -1 && lDwarf[iDwarf].m_iTransfer == 0 && lDwarf[iDwarf].m_iAction == 0 &&
                                    Dwarf_GetIndex(v2_cursorPosition) == -1)
                                {
                                    sDebug3 = "IF24";
                                    abyGameMapEntities[(int)lDwarf[iDwarf].m_v2Position.X, (int)lDwarf[iDwarf].m_v2Position.Y] -= 1;
                                    lDwarf[iDwarf].m_v2Position = lDwarf[iDwarf].m_v2BufferPosition;
                                    abyGameMapEntities[(int)lDwarf[iDwarf].m_v2Position.X, (int)lDwarf[iDwarf].m_v2Position.Y] += 1;
                                    lDwarf[iDwarf].m_fMoveProgress = 0;

                                    if (lDwarf[iDwarf].m_iDirectionOCD < 2 || lDwarf[iDwarf].m_iSpeedBoostOverride > 0)
                                    {
                                        if (lDwarf[iDwarf].m_iPathPriority == 0 && randomizer.Next(10) > 6)
                                        {
                                            int iTurn = randomizer.Next(3);
                                            if (iTurn == 2) iTurn++;
                                            lDwarf[iDwarf].m_iDirection += iTurn;
                                            if (lDwarf[iDwarf].m_iDirection > 3) lDwarf[iDwarf].m_iDirection -= 4;
                                        }
                                    }

                                    Dwarf_ObtainDirective(iDwarf);
                                }
                            }
                        }
                        sDebug3 = "IF25";
                        // Pressing while a menu is open with nothing selected closes it.
                        if (Menu_Square.m_bInMenu == true && Menu_Square.m_iSelected == 0)
                            Menu_Square.m_bInMenu = false;

                        // m_sMouseDownAt records whether the press started on an arrow.
                        if (Arrow_GetIndex(v2_cursorPosition) >= 0)
                            xPlayerInteraction.m_sMouseDownAt = "Arrow";
                        else
                            xPlayerInteraction.m_sMouseDownAt = "";
                    }
                    else if (xPlayerInteraction.m_bLeftMouseUp == true && xPlayerInteraction.m_v2LeftMouseDown == v2_cursorPosition)
                    {
                        // A release on the same cell as the press counts as a click. It ends any
                        // drag and hides the tooltip.
                        sDebug3 = "IF26";
                        int iIntegerX = (int)v2_cursorPosition.X;
                        int iIntegerY = (int)v2_cursorPosition.Y;
                        xPlayerInteraction.m_bArrowDrag = false;
                        Input_HideToolTip();

                        // With no menu open and a press that did not start on the GUI, a click
                        // opens a menu for what was clicked. Otherwise it runs the selected menu
                        // entry.
                        if (Menu_Square.m_bInMenu == false && xPlayerInteraction.m_bMouseDownOnGui == false)
                        {
                            bool bCity = false;
                            int iOutpostFound = -1;
                            int iTowerFound = -1;

                            // The city takes the 3x3 block from its position.
                            for (int i = 0; i < 3; i++)
                            {
                                if (xCity.m_v2Position.X + i == v2_cursorPosition.X)
                                {
                                    for (int j = 0; j < 3; j++)
                                    {
                                        if (xCity.m_v2Position.Y + j == v2_cursorPosition.Y)
                                            bCity = true;
                                    }
                                }
                            }
                            // Outposts take 3x3 blocks and towers 2x2. When blocks overlap, the
                            // last list entry matched wins.
                            for (int i = 0; i < lOutposts.Count; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (lOutposts[i].m_v2Position.X + j == v2_cursorPosition.X)
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            if (lOutposts[i].m_v2Position.Y + k == v2_cursorPosition.Y)
                                                iOutpostFound = i;
                                        }
                                    }
                                }
                            }

                            // Tower hit-testing uses the same 2x2 blocks as hover detection.
                            for (int i = 0; i < xTowerDefense.lxTowers.Count; i++)
                            {
                                for (int j = 0; j < 2; j++)
                                {
                                    if (xTowerDefense.lxTowers[i].v2Position.X + j == v2_cursorPosition.X)
                                    {
                                        for (int k = 0; k < 2; k++)
                                        {
                                            if (xTowerDefense.lxTowers[i].v2Position.Y + k == v2_cursorPosition.Y)
                                                iTowerFound = i;
                                        }
                                    }
                                }
                            }

                            // Priority is city, intact outpost, tower, then dwarf. All open a
                            // level-1 menu, and the tower index is stored in m_iSelectedOutpost.
                            if (bCity == true)
                            {
                                Menu_Square.m_iMenuLevel = 1;
                                Menu_Square.m_sSubmenu = "City";
                                Menu_Square.m_bInMenu = true;
                            }
                            else if (iOutpostFound >= 0 && lOutposts[iOutpostFound].m_bIsDestroyed == false)
                            {
                                Menu_Square.m_iSelectedOutpost = iOutpostFound;
                                Menu_Square.m_iMenuLevel = 1;
                                Menu_Square.m_sSubmenu = "Outpost";
                                Menu_Square.m_bInMenu = true;
                            }
                            else if (iTowerFound >= 0)
                            {
                                Menu_Square.m_iSelectedOutpost = iTowerFound;
                                Menu_Square.m_iMenuLevel = 1;
                                Menu_Square.m_sSubmenu = "Tower";
                                Menu_Square.m_bInMenu = true;
                            }
                            else if (Dwarf_GetIndex(v2_cursorPosition, true) > -1)
                            {
                                // The dwarf menu depends on class: "Regular" dwarves get the
                                // digger menu and every other class the warrior menu.
                                Menu_Square.m_iMenuLevel = 1;
                                if (lDwarf[Dwarf_GetIndex(v2_cursorPosition, true)].m_sClass == "Regular")
                                    Menu_Square.m_sSubmenu = "DiggerDwarf";
                                else
                                    Menu_Square.m_sSubmenu = "WarriorDwarf";
                                Menu_Square.m_bInMenu = true;
                            }
                            else if (Dwarf_GetIndex(v2_cursorPosition) > -1)
                            {
                                Menu_Square.m_iMenuLevel = 1;
                                if (lDwarf[Dwarf_GetIndex(v2_cursorPosition)].m_sClass == "Regular")
                                    Menu_Square.m_sSubmenu = "DiggerDwarf";
                                else
                                    Menu_Square.m_sSubmenu = "WarriorDwarf";
                                Menu_Square.m_bInMenu = true;
                            }
                        }
                        else
                        {
                            // sPosition describes the clicked cell for the main square menu's wall
                            // check.
                            string sPosition = CheckPosition(iIntegerX, iIntegerY, 0);

                            #region Submenus
                            #region Main
                            if (Menu_Square.m_sSubmenu == "Main")
                            {
                                sDebug3 = "IF27";
                                sDebug1 = sPosition;
                                // Main menu: 1 wall, 2 solidify, 3 green and 4 red arrow submenus,
                                // 5 dynamite. These paths do not raise costs on Hard as the
                                // shortcuts do.
                                if (Menu_Square.m_iSelected == 1 && sPosition == "Empty Cave" && SquareCheck_IsClear(v2_cursorPosition) &&
                                    resources.GetGold() >= ciCostStoneWall)
                                {
                                    AddElement_Wall(v2_cursorPosition);
                                    Menu_Square.m_bInMenu = false;
                                    resources.AddGold(-ciCostStoneWall);
                                    xCurrentGamePointlessData.iGoldSpent += ciCostStoneWall;
                                    AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostStoneWall);
                                }
                                else if (Menu_Square.m_iSelected == 2 && resources.GetGold() >= ciCostSolidify &&
                                    abyGameMap[iIntegerX, iIntegerY] == 0 && abyGameMapDisarmed[iIntegerX, iIntegerY] == 0)
                                {
                                    // The menu's solidify path has the same cell requirements as
                                    // the shortcut, apart from the dark-mode neighbour test.
                                    abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 3;
                                    resources.AddGold(-ciCostSolidify);
                                    xCurrentGamePointlessData.iGoldSpent += ciCostSolidify;
                                    abyGameMapMinerals[iIntegerX, iIntegerY] = 0;
                                    Menu_Square.m_bInMenu = false;
                                    AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostSolidify);
                                    SquareCheck_TraceForDisarm(v2_cursorPosition);
                                    RemoveElement_Arrow(v2_cursorPosition);
                                    CutArrow(v2_cursorPosition);
                                }
                                else if (Menu_Square.m_iSelected == 3)
                                {
                                    // Choosing an arrow colour moves to menu level 2. A right
                                    // click at level 2 returns to "Main" rather than closing.
                                    Menu_Square.m_sSubmenu = "Green Arrows";
                                    Menu_Square.m_iMenuLevel = 2;
                                }
                                else if (Menu_Square.m_iSelected == 4)
                                {
                                    Menu_Square.m_sSubmenu = "Red Arrows";
                                    Menu_Square.m_iMenuLevel = 2;
                                }
                                else if (Menu_Square.m_iSelected == 5 && SquareCheck_IsClear(v2_cursorPosition)
                                    && resources.GetGold() >= ciCostDynamite)
                                {
                                    AddElement_Dynamite(v2_cursorPosition);
                                    Menu_Square.m_bInMenu = false;
                                    resources.AddGold(-ciCostDynamite);
                                    xCurrentGamePointlessData.iGoldSpent += ciCostDynamite;
                                    AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostDynamite);
                                }
                            }
                            #endregion
                            #region City
                            else if (Menu_Square.m_sSubmenu == "City")
                            {
                                // Buying a warrior needs enough gold and room. The warrior count
                                // rises at once, before the queued warrior appears, so repeated
                                // clicks cannot go past m_iMaxWarriors.
                                if (Menu_Square.m_iSelected == 1 && resources.GetGold() >= ciCostWarrior &&
                                    xCity.m_iWarriors < xCity.m_iMaxWarriors)
                                {
                                    resources.AddGold(-ciCostWarrior);
                                    xCurrentGamePointlessData.iGoldSpent += ciCostWarrior;
                                    // m_iBuyQueue holds purchases waiting to be produced.
                                    xCity.m_iBuyQueue += 1;
                                    xCity.m_iWarriors += 1;
                                    AddDynamicEffect(xCity.m_v2Position + new Vector2(1, -1), 0, "RedCoin", ciCostWarrior);
                                    Quest_CheckForUpdate_Special("m5q2o2");
                                }
                                else if (Menu_Square.m_iSelected == 2)
                                {
                                    // Outpost_CallHome(-1) calls dwarves home across all outposts
                                    // and reports a quest event.
                                    Outpost_CallHome(-1);
                                    Quest_CheckForUpdate_Special("m5q2o1");
                                }
                                else if (Menu_Square.m_iSelected == 3)
                                {
                                    // Entry 3 brings one warrior from an outpost back to the city,
                                    // if any outposts exist and the city has room.
                                    if (lOutposts.Count > 0 && xCity.m_iWarriors < xCity.m_iMaxWarriors)
                                    {
                                        sDebug3 = "IF28";
                                        for (int i = 0; i < lDwarf.Count; i++)
                                        {
                                            if (lDwarf[i].m_sClass != "Warrior")
                                                continue;
                                            if (lDwarf[i].m_iHomeBase == -1)
                                                continue;
                                            // The warrior must stand within X-1..X+3, Y-1..Y+3 of
                                            // its home outpost's position, that is, at the
                                            // outpost.
                                            if (lDwarf[i].m_v2Position.X < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X - 1)
                                                continue;
                                            if (lDwarf[i].m_v2Position.X > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X + 3)
                                                continue;
                                            if (lDwarf[i].m_v2Position.Y < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y - 1)
                                                continue;
                                            if (lDwarf[i].m_v2Position.Y > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y + 3)
                                                continue;

                                            // The first eligible warrior not already transferring
                                            // is sent. Transfer bookkeeping raises the
                                            // destination's warriors and incoming queue and the
                                            // source's outgoing queue in the same step.
                                            if (lDwarf[i].m_iTransfer == 0)
                                            {
                                                lDwarf[i].m_iTransfer = 1;
                                                lDwarf[i].m_iTargetBase = -1;
                                                xCity.m_iWarriors += 1;
                                                xCity.m_iQueueIn += 1;
                                                lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut += 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (Menu_Square.m_iSelected == 4)
                                {
                                    sDebug3 = "IF29";
                                    // Entry 4 sends one city warrior (home base -1) to an outpost.
                                    for (int i = 0; i < lDwarf.Count; i++)
                                    {
                                        if (lDwarf[i].m_sClass != "Warrior")
                                            continue;
                                        if (lDwarf[i].m_iHomeBase != -1)
                                            continue;
                                        // The city area spans city position - (cityWidth - 1) to +
                                        // (cityWidth + 1). With a width of 3 and city X 50, that
                                        // is 48..54.
                                        if (lDwarf[i].m_v2Position.X < xCity.m_v2Position.X - (resources.m_iCityWidth - 1))
                                            continue;
                                        if (lDwarf[i].m_v2Position.X > xCity.m_v2Position.X + (resources.m_iCityWidth + 1))
                                            continue;
                                        if (lDwarf[i].m_v2Position.Y < xCity.m_v2Position.Y - (resources.m_iCityWidth - 1))
                                            continue;
                                        if (lDwarf[i].m_v2Position.Y > xCity.m_v2Position.Y + (resources.m_iCityWidth + 1))
                                            continue;

                                        // -2 means no outpost can take a warrior. The first
                                        // finished (m_fBuildProgress at least 1000), intact
                                        // outpost with room is chosen.
                                        int iTargetOutpost = -2;
                                        for (int j = 0; j < lOutposts.Count; j++)
                                        {
                                            if(lOutposts[j].m_fBuildProgress >= 1000 &&
                                            lOutposts[j].m_bIsDestroyed == false &&
                                            lOutposts[j].m_iWarriors < lOutposts[j].m_iMaxWarriors)
                                            {
                                                iTargetOutpost = j;
                                                break;
                                            }
                                        }
                                        // With no destination for any warrior, the loop stops at
                                        // once.
                                        if (iTargetOutpost == -2)
                                            break;

                                        if (lDwarf[i].m_iTransfer == 0)
                                        {
                                            lDwarf[i].m_iTransfer = 1;
                                            lDwarf[i].m_iTargetBase = iTargetOutpost;
                                            lOutposts[iTargetOutpost].m_iWarriors += 1;
                                            lOutposts[iTargetOutpost].m_iQueueIn += 1;
                                            xCity.m_iQueueOut += 1;
                                            break;
                                        }
                                    }
                                }
                                else if (Menu_Square.m_iSelected == 5)
                                {
                                    Menu_Square.m_sSubmenu = "CityFavourite";
                                }
                            }
                            else if (Menu_Square.m_sSubmenu == "CityFavourite")
                            {
                                // In the favourites ring, entry 1 goes back to the city menu.
                                // Entries 2 to 11 map to favourite slots 0 to 9.
                                if (Menu_Square.m_iSelected == 1)
                                {
                                    Menu_Square.m_sSubmenu = "City";
                                }
                                else if (Menu_Square.m_iSelected > 1 && xCity.m_iWarriors < xCity.m_iMaxWarriors)
                                {
                                    sDebug3 = "IF30";
                                    // The favourite must be a warrior based at an outpost,
                                    // standing at that outpost, and not already transferring.
                                    int iNumber = xPlayerInteraction.m_aiFavourites[Menu_Square.m_iSelected - 2];
                                    if (iNumber > -1 && lDwarf[iNumber].m_sClass == "Warrior" && lDwarf[iNumber].m_iHomeBase != -1)
                                    {
                                        bool bPossible = true;
                                        // This uses the same at-the-outpost box as the bulk
                                        // transfer, X-1..X+3, Y-1..Y+3.
                                        if (lDwarf[iNumber].m_v2Position.X < lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.X - 1 ||
                                            lDwarf[iNumber].m_v2Position.X > lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.X + 3 ||
                                            lDwarf[iNumber].m_v2Position.Y < lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.Y - 1 ||
                                            lDwarf[iNumber].m_v2Position.Y > lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.Y + 3)
                                            bPossible = false;
                                        if (bPossible == true && lDwarf[iNumber].m_iTransfer == 0)
                                        {
                                            lDwarf[iNumber].m_iTransfer = 1;
                                            lDwarf[iNumber].m_iTargetBase = -1;
                                            xCity.m_iWarriors += 1;
                                            xCity.m_iQueueIn += 1;
                                            lOutposts[lDwarf[iNumber].m_iHomeBase].m_iQueueOut += 1;
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region Outpost
                            else if (Menu_Square.m_sSubmenu == "Outpost")
                            {
                                // The outpost index is taken again from the anchored cursor cell,
                                // and every action needs it to be valid.
                                int iOutpost = Outpost_GetIndex(v2_cursorPosition);
                                sDebug3 = "IF31";
                                if (iOutpost >= 0)
                                {
                                    // Outpost entries: 1 buy warrior, 2 call home, 3 pull a
                                    // warrior in, 4 send one out, 5 favourites, 6 toggle digger
                                    // spawn, 7 cannon strike, 8 toggle training.
                                    if (Menu_Square.m_iSelected == 1 && resources.GetGold() >= ciCostWarrior &&
                                        lOutposts[iOutpost].m_iWarriors < lOutposts[iOutpost].m_iMaxWarriors)
                                    {
                                        resources.AddGold(-ciCostWarrior);
                                        xCurrentGamePointlessData.iGoldSpent += ciCostWarrior;
                                        lOutposts[iOutpost].m_iBuyQueue += 1;
                                        lOutposts[iOutpost].m_iWarriors += 1;
                                        AddDynamicEffect(lOutposts[iOutpost].m_v2Position + new Vector2(1, -1), 0, "RedCoin", ciCostWarrior);
                                    }
                                    else if (Menu_Square.m_iSelected == 2)
                                        Outpost_CallHome(iOutpost);
                                    else if (Menu_Square.m_iSelected == 3)
                                    {
                                        sDebug3 = "IF32";
                                        // Pulling in takes the first warrior from the city or
                                        // another outpost standing at its current base.
                                        if (lOutposts[iOutpost].m_iWarriors < lOutposts[iOutpost].m_iMaxWarriors)
                                        {
                                            for (int i = 0; i < lDwarf.Count; i++)
                                            {
                                                // Warriors from the city must be within city
                                                // position - (cityWidth - 1) to + (cityWidth + 3).
                                                // Warriors from outposts use the X-1..X+3, Y-1..Y+3
                                                // box.
                                                if (lDwarf[i].m_sClass != "Warrior")
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase == iOutpost)
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase == -1 &&
                                                    lDwarf[i].m_v2Position.X < xCity.m_v2Position.X - (resources.m_iCityWidth - 1))
                                                    continue;
                                                
                                                else if (lDwarf[i].m_iHomeBase == -1 &&
                                                    lDwarf[i].m_v2Position.X > xCity.m_v2Position.X + (resources.m_iCityWidth + 3))
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase == -1 &&
                                                    lDwarf[i].m_v2Position.Y < xCity.m_v2Position.Y - (resources.m_iCityWidth - 1))
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase == -1 &&
                                                    lDwarf[i].m_v2Position.Y > xCity.m_v2Position.Y + (resources.m_iCityWidth + 3))
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase != -1 &&
                                                    lDwarf[i].m_v2Position.X < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X - 1)
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase != -1 &&
                                                    lDwarf[i].m_v2Position.X > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X + 3)
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase != -1 &&
                                                    lDwarf[i].m_v2Position.Y < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y - 1)
                                                    continue;
                                                else if (lDwarf[i].m_iHomeBase != -1 &&
                                                    lDwarf[i].m_v2Position.Y > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y + 3)
                                                    continue;

                                                // The dwarf's old base gets the outgoing queue
                                                // entry: the city for home base -1, otherwise that
                                                // outpost.
                                                if (lDwarf[i].m_iTransfer == 0)
                                                {
                                                    lDwarf[i].m_iTransfer = 1;
                                                    lDwarf[i].m_iTargetBase = iOutpost;
                                                    lOutposts[iOutpost].m_iWarriors += 1;
                                                    lOutposts[iOutpost].m_iQueueIn += 1;
                                                    if (lDwarf[i].m_iHomeBase == -1)
                                                        xCity.m_iQueueOut += 1;
                                                    else
                                                        lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut += 1;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (Menu_Square.m_iSelected == 4 && lOutposts[iOutpost].m_iWarriors -
                                        lOutposts[iOutpost].m_iQueueOut > 0)
                                    {
                                        // Sending out requires warriors not already queued to
                                        // leave (m_iWarriors - m_iQueueOut > 0).
                                        sDebug3 = "IF33";
                                        for (int i = 0; i < lDwarf.Count; i++)
                                        {
                                            if (lDwarf[i].m_sClass != "Warrior")
                                                continue;
                                            else if (lDwarf[i].m_iHomeBase != iOutpost)
                                                continue;
                                            else if (lDwarf[i].m_v2Position.X < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X - 1)
                                                continue;
                                            else if (lDwarf[i].m_v2Position.X > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.X + 3)
                                                continue;
                                            else if (lDwarf[i].m_v2Position.Y < lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y - 1)
                                                continue;
                                            else if (lDwarf[i].m_v2Position.Y > lOutposts[lDwarf[i].m_iHomeBase].m_v2Position.Y + 3)
                                                continue;

                                            // The city is preferred when it has room (-1).
                                            // Otherwise the first other finished, intact outpost
                                            // with room is used, and -2 means nowhere.
                                            int iTargetOutpost = -2;
                                            if (xCity.m_iWarriors < xCity.m_iMaxWarriors)
                                                iTargetOutpost = -1;
                                            else
                                            {
                                                for (int j = 0; j < lOutposts.Count; j++)
                                                {
                                                    if (j == iOutpost) continue;
                                                    if (lOutposts[j].m_fBuildProgress >= 1000 &&
                                                        lOutposts[j].m_bIsDestroyed == false &&
                                                        lOutposts[j].m_iWarriors < lOutposts[j].m_iMaxWarriors)
                                                    {
                                                        iTargetOutpost = j;
                                                        break;
                                                    }
                                                }
                                            }
                                            // With nowhere to go, the search stops, because no
                                            // later warrior could go anywhere either.
                                            if (iTargetOutpost == -2)
                                                break;

                                            // Only the destination's warrior count rises. The
                                            // sending outpost records the departure in
                                            // m_iQueueOut.
                                            if (lDwarf[i].m_iTransfer == 0)
                                            {
                                                lDwarf[i].m_iTransfer = 1;
                                                lDwarf[i].m_iTargetBase = iTargetOutpost;
                                                if (iTargetOutpost == -1)
                                                {
                                                    xCity.m_iWarriors += 1;
                                                    xCity.m_iQueueIn += 1;
                                                }
                                                else
                                                {
                                                    lOutposts[iTargetOutpost].m_iWarriors += 1;
                                                    lOutposts[iTargetOutpost].m_iQueueIn += 1;
                                                }
                                                lOutposts[lDwarf[i].m_iHomeBase].m_iQueueOut += 1;
                                                break;
                                            }
                                        }
                                    }

                                    else if (Menu_Square.m_iSelected == 5)
                                        Menu_Square.m_sSubmenu = "OutpostFavourite";
                                    else if (Menu_Square.m_iSelected == 6)
                                    {
                                        // m_bDiggerSpawn and m_bTrainingActive are plain toggles,
                                        // flipped once per click.
                                        if (lOutposts[iOutpost].m_bDiggerSpawn == true)
                                            lOutposts[iOutpost].m_bDiggerSpawn = false;
                                        else
                                            lOutposts[iOutpost].m_bDiggerSpawn = true;
                                    }
                                    else if (Menu_Square.m_iSelected == 7)
                                    {
                                        // Cannon strike remembers this outpost, closes the menu
                                        // and arms the CannonStrike tool, which the right button
                                        // does not drop.
                                        xPlayerInteraction.m_iCannonStrikeOutpost = iOutpost;
                                        Menu_Square.m_bInMenu = false;
                                        Menu_Square.m_sOnCursor = "CannonStrike";
                                    }
                                    else if (Menu_Square.m_iSelected == 8)
                                    {
                                        if (lOutposts[iOutpost].m_bTrainingActive == true)
                                            lOutposts[iOutpost].m_bTrainingActive = false;
                                        else
                                            lOutposts[iOutpost].m_bTrainingActive = true;
                                    }
                                }
                            }
                            else if (Menu_Square.m_sSubmenu == "OutpostFavourite")
                            {
                                // The outpost favourites ring mirrors the city one: entry 1 goes
                                // back, entries 2 to 11 are favourite slots 0 to 9.
                                int iOutpost = Outpost_GetIndex(v2_cursorPosition);
                                sDebug3 = "IF34";
                                if (iOutpost >= 0)
                                {
                                    if (Menu_Square.m_iSelected == 1)
                                    {
                                        Menu_Square.m_sSubmenu = "Outpost";
                                    }
                                    else if (Menu_Square.m_iSelected > 1)
                                    {
                                        // The favourite must be a warrior based elsewhere, and the
                                        // target outpost must have room.
                                        int iNumber = xPlayerInteraction.m_aiFavourites[Menu_Square.m_iSelected - 2];
                                        if (iNumber > -1 && lDwarf[iNumber].m_sClass == "Warrior" && lDwarf[iNumber].m_iHomeBase != iOutpost &&
                                            lOutposts[iOutpost].m_iWarriors < lOutposts[iOutpost].m_iMaxWarriors)
                                        {
                                            bool bPossible = true;
                                            // Warriors in the city use the wider +3 city area.
                                            // Warriors at outposts must be at their home outpost.
                                            if (lDwarf[iNumber].m_iHomeBase == -1)
                                            {
                                                if (lDwarf[iNumber].m_v2Position.X < xCity.m_v2Position.X - (resources.m_iCityWidth - 1) ||
                                                    lDwarf[iNumber].m_v2Position.X > xCity.m_v2Position.X + (resources.m_iCityWidth + 3) ||
                                                    lDwarf[iNumber].m_v2Position.Y < xCity.m_v2Position.Y - (resources.m_iCityWidth - 1) ||
                                                    lDwarf[iNumber].m_v2Position.Y > xCity.m_v2Position.Y + (resources.m_iCityWidth + 3))
                                                    bPossible = false;
                                            }
                                            else if (lDwarf[iNumber].m_v2Position.X < lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.X - 1 ||
                                                lDwarf[iNumber].m_v2Position.X > lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.X + 3 ||
                                                lDwarf[iNumber].m_v2Position.Y < lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.Y - 1 ||
                                                lDwarf[iNumber].m_v2Position.Y > lOutposts[lDwarf[iNumber].m_iHomeBase].m_v2Position.Y + 3)
                                                bPossible = false;
                                            if (bPossible == true && lDwarf[iNumber].m_iTransfer == 0)
                                            {
                                                lDwarf[iNumber].m_iTransfer = 1;
                                                lDwarf[iNumber].m_iTargetBase = iOutpost;
                                                lOutposts[iOutpost].m_iWarriors += 1;
                                                lOutposts[iOutpost].m_iQueueIn += 1;
                                                if (lDwarf[iNumber].m_iHomeBase == -1)
                                                    xCity.m_iQueueOut += 1;
                                                else
                                                    lOutposts[lDwarf[iNumber].m_iHomeBase].m_iQueueOut += 1;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region Tower
                            else if (Menu_Square.m_sSubmenu == "Tower")
                            {
                                sDebug3 = "IF35";
                                // The stored tower index is range-checked, because the tower list
                                // can shrink while the menu is open.
                                if (Menu_Square.m_iSelectedOutpost >= 0 && Menu_Square.m_iSelectedOutpost < xTowerDefense.lxTowers.Count)
                                {
                                    if (Menu_Square.m_iSelected == 1)
                                    {
                                        TDTower xTower = xTowerDefense.lxTowers[Menu_Square.m_iSelectedOutpost];
                                        // Upgrading is allowed below level 4. The cost is read at
                                        // the current level before the level is raised, so level 0
                                        // pays aiUpgradeCost[0].
                                        if (xTower.iLevel < 4 && resources.GetGold() >= xTower.aiUpgradeCost[xTower.iLevel])
                                        {
                                            resources.AddGold(-xTower.aiUpgradeCost[xTower.iLevel]);
                                            AddDynamicEffect(xTower.v2Position, 0, "RedCoin", xTower.aiUpgradeCost[xTower.iLevel]);
                                            xTower.iLevel += 1;
                                        }
                                    }
                                    else if (Menu_Square.m_iSelected == 2)
                                    {
                                        TDTower xTower = xTowerDefense.lxTowers[Menu_Square.m_iSelectedOutpost];
                                        // Selling refunds aiSellValue at the current level and
                                        // reopens the tower's 2x2 cells.
                                        resources.AddGold(xTower.aiSellValue[xTower.iLevel]);
                                        AddDynamicEffect(xTower.v2Position, 0, "Coin", xTower.aiSellValue[xTower.iLevel]);
                                        int IntegerX = (int)xTower.v2Position.X;
                                        int IntegerY = (int)xTower.v2Position.Y;
                                        abyGameMap[IntegerX, IntegerY] = 0;
                                        abyGameMap[IntegerX + 1, IntegerY] = 0;
                                        abyGameMap[IntegerX, IntegerY + 1] = 0;
                                        abyGameMap[IntegerX + 1, IntegerY + 1] = 0;
                                        xTower = null;
                                        // Removing a tower shifts later indices down by one, so
                                        // the selection and hover index are reset and the menu is
                                        // closed.
                                        xTowerDefense.lxTowers.RemoveAt(Menu_Square.m_iSelectedOutpost);
                                        Menu_Square.m_iSelectedOutpost = -1;
                                        Menu_Square.m_bInMenu = false;
                                        xTowerDefense.iHoverTower = -1;
                                    }
                                }
                            }
                            #endregion
                            #region Dwarf
                            else if (Menu_Square.m_sSubmenu == "WarriorDwarf")
                            {
                                if (Menu_Square.m_iSelected == 1)
                                {
                                    Menu_Square.m_sSubmenu = "SetFavourite";
                                }
                                else if (Menu_Square.m_iSelected == 2)
                                {
                                    // The warrior is looked up with the true variant first, then
                                    // the plain one.
                                    int iIndex = Dwarf_GetIndex(v2_cursorPosition, true);
                                    if (iIndex == -1)
                                        iIndex = Dwarf_GetIndex(v2_cursorPosition);

                                    if (iIndex > -1)
                                    {
                                        // Entry 2 toggles going home: a dwarf already returning
                                        // has its objective cleared. Otherwise direction locking
                                        // and speed boost are reset and it is called home.
                                        if (lDwarf[iIndex].m_sObjective == "Return Home")
                                        {
                                            lDwarf[iIndex].m_sObjective = "";
                                            lDwarf[iIndex].m_iDirectionOCD = 0;
                                        }
                                        else
                                        {
                                            lDwarf[iIndex].m_iDirectionOCD = 0;
                                            lDwarf[iIndex].m_iSpeedBoostOverride = 0;
                                            Dwarf_CallHome(iIndex);
                                        }
                                    }
                                    Menu_Square.m_bInMenu = false;
                                }
                            }
                            else if (Menu_Square.m_sSubmenu == "DiggerDwarf")
                            {
                                if (Menu_Square.m_iSelected == 1)
                                {
                                    Menu_Square.m_sSubmenu = "SetFavourite";
                                }
                            }
                            else if (Menu_Square.m_sSubmenu == "SetFavourite")
                            {
                                // The set-favourite ring passes its 1-based selection (1 to 10)
                                // straight to Dwarf_SetFavourite.
                                if (Menu_Square.m_iSelected > 0)
                                {
                                    Dwarf_SetFavourite(Menu_Square.m_iSelected);
                                    Menu_Square.m_bInMenu = false;
                                }
                            }
                            #endregion
                            #region ArrowMenu
                            else if (Menu_Square.m_sSubmenu == "Green Arrows" && resources.GetGold() >= ciCostGreenArrow + ciCostGreenArrowStart)
                            {
                                // Green arrows need gold for the base cost plus the start cost
                                // together. Ring entries 1 to 4 become directions 0 to 3 (up,
                                // right, down, left). They cannot be placed over a boss.
                                if (Menu_Square.m_iSelected > 0 && SquareCheck_IsClear(v2_cursorPosition, "Arrow") &&
                                    xPlayerInteraction.m_sCursorMark != "Boss")
                                {
                                    AddElement_Arrow(v2_cursorPosition, Menu_Square.m_iSelected - 1, "Green", 1, "Menu");
                                    Menu_Square.m_bInMenu = false;
                                    resources.AddGold(-(ciCostGreenArrow + ciCostGreenArrowStart));
                                    xCurrentGamePointlessData.iGoldSpent += (ciCostGreenArrow + ciCostGreenArrowStart);
                                    AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostGreenArrow + ciCostGreenArrowStart);
                                }
                            }
                            else if (Menu_Square.m_sSubmenu == "Red Arrows" && resources.GetGold() >= ciCostRedArrow)
                            {
                                // Red arrows use their own cost and the same direction mapping.
                                if (Menu_Square.m_iSelected > 0 && SquareCheck_IsClear(v2_cursorPosition, "Arrow"))
                                {
                                    AddElement_Arrow(v2_cursorPosition, Menu_Square.m_iSelected - 1, "Red", 1, "Menu");
                                    Menu_Square.m_bInMenu = false;
                                    resources.AddGold(-ciCostRedArrow);
                                    AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostRedArrow);
                                }
                            }
                            #endregion
                            #endregion
                        }
                    }
                    else if (xPlayerInteraction.m_bLeftMouseUp == true && xPlayerInteraction.m_bMouseDownOnGui == true)
                    {
                        // A release that follows a press on the GUI acts on the HUD button under
                        // it (m_iPressed), and the GUI press is consumed.
                        xPlayerInteraction.m_bMouseDownOnGui = false;

                        #region GUI Buttons.
                        sDebug3 = "IF36";
                        if (xTowerDefense.bIsActive == false)
                        {
                            // Normal HUD buttons: 1 toggles Remove, 2 dynamite, 3 outpost, 5
                            // slowdown, 17 pause, 18 wall, 19 solidify, 20 clears the tool, 6
                            // shows or hides favourites, 7 to 16 jump to favourites.
                            if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 1 && Menu_Square.m_sOnCursor != "Remove")
                                Menu_Square.m_sOnCursor = "Remove";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 1 && Menu_Square.m_sOnCursor == "Remove")
                                Menu_Square.m_sOnCursor = "";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 2)
                                Menu_Square.m_sOnCursor = "Dynamite";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 3)
                                Menu_Square.m_sOnCursor = "Outpost";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 5 && xPlayerInteraction.m_fSlowDownProgress <= 0
                                && xPlayerInteraction.m_iSlowDownCooldown <= 0)
                            {
                                // The slowdown button starts a slowdown only when none is running
                                // and the cooldown has expired, like the Space key.
                                xPlayerInteraction.m_fSlowDownProgress = 1f;
                                xPlayerInteraction.m_iSlowDownCooldown = xDifficulty.m_iSlowdownCooldown;
                            }
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 17 && xPlayerInteraction.m_bPause == false)
                            {
                                // The pause button opens the same menu as Escape and sets the
                                // Escape latch.
                                iMenuFade = 0;
                                iMainMenu = 1;
                                xPlayerInteraction.m_bPause = true;
                                Input_HideToolTip();
                            }
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 18)
                                Menu_Square.m_sOnCursor = "Wall";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 19)
                                Menu_Square.m_sOnCursor = "Solidify";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 20)
                                Menu_Square.m_sOnCursor = "";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 6)
                            {
                                if (xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp == true)
                                    xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp = false;
                                else
                                    xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp = true;
                            }
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed > 6 && xPlayerInteraction.m_xBottomHUD.m_iPressed <= 16)
                            {
                                sDebug3 = "IF36";
                                // Buttons 7 to 16 map to favourite slots 0 to 9 and centre the
                                // camera as the number keys do, including the walking offset.
                                if (xPlayerInteraction.m_aiFavourites[xPlayerInteraction.m_xBottomHUD.m_iPressed - 7] > -1)
                                {
                                    int iNumber = xPlayerInteraction.m_aiFavourites[xPlayerInteraction.m_xBottomHUD.m_iPressed - 7];
                                    v2ViewPort = lDwarf[iNumber].m_v2Position * ciBlockWidth;

                                    if (lDwarf[iNumber].m_iAction == 0)
                                    {
                                        int iOffset = (int)((lDwarf[iNumber].m_fMoveProgress / 1000f) * ciBlockWidth);
                                        if (lDwarf[iNumber].m_iDirection == 0)
                                            v2ViewPort.Y -= iOffset;
                                        else if (lDwarf[iNumber].m_iDirection == 1)
                                            v2ViewPort.X += iOffset;
                                        else if (lDwarf[iNumber].m_iDirection == 2)
                                            v2ViewPort.Y += iOffset;
                                        else if (lDwarf[iNumber].m_iDirection == 3)
                                            v2ViewPort.X -= iOffset;
                                    }
                                }
                            }
                            else
                            {
                                // Any other GUI release shows the speech line for every quest
                                // whose info button is selected.
                                for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
                                {
                                    if (xCampaignControls.lxQuestLog[i].xQuestInfoButton.bSelected == true)
                                        Campaign_SetSpeech("Quest: " + xCampaignControls.lxQuestLog[i].sName);
                                }
                            }
                        }
                        else
                        {
                            // Tower defense buttons: 1 Remove, 2 to 4 Tower1 to Tower3, 6 to 10
                            // Tower4 to Tower8, 11 slowdown, 12 pause.
                            if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 1 && Menu_Square.m_sOnCursor != "Remove")
                                Menu_Square.m_sOnCursor = "Remove";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 1 && Menu_Square.m_sOnCursor == "Remove")
                                Menu_Square.m_sOnCursor = "";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 2)
                                Menu_Square.m_sOnCursor = "Tower1";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 3)
                                Menu_Square.m_sOnCursor = "Tower2";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 4)
                                Menu_Square.m_sOnCursor = "Tower3";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 6)
                                Menu_Square.m_sOnCursor = "Tower4";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 7)
                                Menu_Square.m_sOnCursor = "Tower5";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 8)
                                Menu_Square.m_sOnCursor = "Tower6";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 9)
                                Menu_Square.m_sOnCursor = "Tower7";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 10)
                                Menu_Square.m_sOnCursor = "Tower8";
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 11 && xPlayerInteraction.m_fSlowDownProgress <= 0
                                && xPlayerInteraction.m_iSlowDownCooldown <= 0)
                            {
                                xPlayerInteraction.m_fSlowDownProgress = 1f;
                                xPlayerInteraction.m_iSlowDownCooldown = xDifficulty.m_iSlowdownCooldown;
                            }
                            else if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 12 && xPlayerInteraction.m_bPause == false)
                            {
                                iMenuFade = 0;
                                iMainMenu = 1;
                                xPlayerInteraction.m_bPause = true;
                                Input_HideToolTip();
                            }
                        }
                        #endregion
                    }
                    else if (xPlayerInteraction.m_bLeftMouseUp == true && xPlayerInteraction.m_bArrowDrag == true)
                    {
                        // Releasing a drag commits the preview arrows built this frame. If the
                        // cursor is back on the start cell, there is no preview, and the same-cell
                        // branch handles the release instead.
                        xPlayerInteraction.m_bArrowDrag = false;
                        sDebug3 = "IF37";
                        // The first arrow goes down only where dark mode is on or its start cell
                        // has no overlay, after clearing the tiles it will cover.
                        if (xPlayerInteraction.m_xArrow1 != null)
                        {
                            if (xDifficulty.m_bDarkMode == true ||
                                abyGameMapOverlay[(int)xPlayerInteraction.m_xArrow1.m_v2Position.X,
                                                  (int)xPlayerInteraction.m_xArrow1.m_v2Position.Y] == 0)
                            {
                                Arrow_ClearTiles(xPlayerInteraction.m_xArrow1);
                                AddElement_Arrow(xPlayerInteraction.m_xArrow1.m_v2Position, xPlayerInteraction.m_xArrow1.m_iDirection, "",
                                    xPlayerInteraction.m_xArrow1.m_iLength, "Drag", xPlayerInteraction.m_iRenewArrow1);
                                // m_iArrowsTotalCost covers both arrows, so it is charged once
                                // here, whether or not the second arrow is placed.
                                resources.AddGold(-xPlayerInteraction.m_iArrowsTotalCost);
                                xCurrentGamePointlessData.iGoldSpent += xPlayerInteraction.m_iArrowsTotalCost;
                                xCurrentGamePointlessData.iArrowLengths += xPlayerInteraction.m_xArrow1.m_iLength;
                                if (xPlayerInteraction.m_xArrow2 != null)
                                {
                                    // The second arrow gets its own overlay test and renew value.
                                    if (xDifficulty.m_bDarkMode == true ||
                                        abyGameMapOverlay[(int)xPlayerInteraction.m_xArrow2.m_v2Position.X,
                                                          (int)xPlayerInteraction.m_xArrow2.m_v2Position.Y] == 0)
                                    {
                                        AddElement_Arrow(xPlayerInteraction.m_xArrow2.m_v2Position, xPlayerInteraction.m_xArrow2.m_iDirection, "",
                                            xPlayerInteraction.m_xArrow2.m_iLength, "Drag", xPlayerInteraction.m_iRenewArrow2);
                                        xCurrentGamePointlessData.iArrowLengths += xPlayerInteraction.m_xArrow2.m_iLength;
                                    }
                                }
                                AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", xPlayerInteraction.m_iArrowsTotalCost);
                            }
                        }
                    }

                    if (Menu_Square.m_bInMenu == true)
                    {
                        // The menu anchor is the screen pixel of the anchored cell's corner, (cell
                        // * block - screen top-left) * zoom.
                        Vector2 v2MousePixelPosition = new Vector2(v2_cursorPosition.X * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                                   v2_cursorPosition.Y * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                        Vector2 v2MousePosition = new Vector2(sMouseState.X, sMouseState.Y);
                        // The anchor is shifted by 29 zoomed pixels. Hit boxes below are in
                        // unzoomed screen pixels around it, so they keep the same size at any
                        // zoom.
                        v2MousePixelPosition.X += 29 * fZoom;
                        v2MousePixelPosition.Y += 29 * fZoom;
                        v2Debug2 = v2MousePixelPosition;

                        #region Menu Positions
                        // Main menu boxes are 60x60: top 1 wall, right 2 solidify, left 5
                        // dynamite, lower left 4 red arrows, lower right 3 green arrows. Outside
                        // them nothing is selected.
                        if (Menu_Square.m_sSubmenu == "Main")
                        {
                            #region Menu Selection on Hover
                            //Top One
                            if (v2MousePosition.X >= v2MousePixelPosition.X - 30 && v2MousePosition.X <= v2MousePixelPosition.X + 30 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 - 70 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 - 70)
                            {
                                Menu_Square.m_iSelected = 1;
                            }
                            //Right One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 + 75 && v2MousePosition.X <= v2MousePixelPosition.X + 30 + 75 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 - 30 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 - 30)
                            {
                                Menu_Square.m_iSelected = 2;
                            }
                            //Left One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 - 75 && v2MousePosition.X <= v2MousePixelPosition.X + 30 - 75 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 - 30 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 - 30)
                            {
                                Menu_Square.m_iSelected = 5;
                            }
                            //DownLeft
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 - 40 && v2MousePosition.X <= v2MousePixelPosition.X + 30 - 40 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 + 50 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 + 50)
                            {
                                Menu_Square.m_iSelected = 4;
                            }
                            //Downright
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 + 40 && v2MousePosition.X <= v2MousePixelPosition.X + 30 + 40 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 + 50 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 + 50)
                            {
                                Menu_Square.m_iSelected = 3;
                            }
                            else
                                Menu_Square.m_iSelected = 0;
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "Green Arrows" || Menu_Square.m_sSubmenu == "Red Arrows")
                        {
                            #region Menu Selection on Hover
                            //Top One
                            if (v2MousePosition.X >= v2MousePixelPosition.X - 30 && v2MousePosition.X <= v2MousePixelPosition.X + 30 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 - 70 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 - 70)
                            {
                                // Arrow ring boxes: top 1, right 2, bottom 3, left 4, which the
                                // click code turns into directions up, right, down, left.
                                Menu_Square.m_iSelected = 1;
                            }
                            //Down One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 && v2MousePosition.X <= v2MousePixelPosition.X + 30 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 + 70 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30 + 70)
                            {
                                Menu_Square.m_iSelected = 3;
                            }
                            //Right One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 + 70 && v2MousePosition.X <= v2MousePixelPosition.X + 30 + 70 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30)
                            {
                                Menu_Square.m_iSelected = 2;
                            }
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 30 - 70 && v2MousePosition.X <= v2MousePixelPosition.X + 30 - 70 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 30 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30)
                            {
                                Menu_Square.m_iSelected = 4;
                            }
                            else
                                Menu_Square.m_iSelected = 0;
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "City")
                        {
                            #region Menu Selection on Hover
                            // City menus anchor on the city's centre cell (position + 1) instead
                            // of the clicked cell, plus a fixed (70,50) pixel shift.
                            v2MousePixelPosition = new Vector2((xCity.m_v2Position.X + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                               (xCity.m_v2Position.Y + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                            v2MousePixelPosition.X += 29 * fZoom;
                            v2MousePixelPosition.Y += 29 * fZoom;
                            v2MousePixelPosition += new Vector2(70, 50);

                            //Top One
                            if (v2MousePosition.X >= v2MousePixelPosition.X + 5 && v2MousePosition.X <= v2MousePixelPosition.X + 50 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 52 && v2MousePosition.Y <= v2MousePixelPosition.Y - 4)
                            {
                                Menu_Square.m_iSelected = 1;
                            }
                            //Left One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 55 && v2MousePosition.X <= v2MousePixelPosition.X - 5 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y && v2MousePosition.Y <= v2MousePixelPosition.Y + 46)
                            {
                                Menu_Square.m_iSelected = 2;
                            }
                            //UpLeft
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 61 && v2MousePosition.Y <= v2MousePixelPosition.Y - 40)
                            {
                                Menu_Square.m_iSelected = 3;
                            }
                            //DownLeft
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 33 && v2MousePosition.Y <= v2MousePixelPosition.Y - 12)
                            {
                                Menu_Square.m_iSelected = 4;
                            }
                            //Up
                            else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 90 && v2MousePosition.Y <= v2MousePixelPosition.Y - 70)
                            {
                                Menu_Square.m_iSelected = 5;
                            }
                            else if (v2MousePosition.X >= v2MousePixelPosition.X + 11 && v2MousePosition.X <= v2MousePixelPosition.X + 61 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y + 16 && v2MousePosition.Y <= v2MousePixelPosition.Y + 66)
                            {
                                Menu_Square.m_iSelected = 6;
                            }
                            else
                                Menu_Square.m_iSelected = 0;
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "CityFavourite")
                        {
                            #region Menu Selection on Hover
                            v2MousePixelPosition = new Vector2((xCity.m_v2Position.X + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                               (xCity.m_v2Position.Y + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                            v2MousePixelPosition.X += 29 * fZoom;
                            v2MousePixelPosition.Y += 29 * fZoom;
                            v2MousePixelPosition += new Vector2(70, 50);
                            // The favourite rings start at 0, so a miss selects nothing. The
                            // "back" box is at the top.
                            Menu_Square.m_iSelected = 0;
                            //Up
                            if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 90 && v2MousePosition.Y <= v2MousePixelPosition.Y - 70)
                            {
                                Menu_Square.m_iSelected = 1;
                            }

                            // The ring centre sits (75,60) pixels up and left of the shifted
                            // anchor.
                            v2MousePixelPosition -= new Vector2(75, 60);
                            #region Circle
                            for (int i = 1; i < 11; i++)
                            {
                                // Ten 34x34 boxes lie every 36 degrees on a 95-pixel circle. i = 1
                                // is at angle 0, straight right. Selections run 2 to 11, matching
                                // the click code's slot = selection - 2.
                                float fX = (float)Math.Cos((2 * Math.PI / 10) * (i - 1));
                                float fY = (float)Math.Sin((2 * Math.PI / 10) * (i - 1));

                                Vector2 v2Position = v2MousePixelPosition + new Vector2((int)(95 * fX), (int)(95 * fY));

                                if (v2MousePosition.X >= v2Position.X - 17 && v2MousePosition.X <= v2Position.X + 17 &&
                                    v2MousePosition.Y >= v2Position.Y - 17 && v2MousePosition.Y <= v2Position.Y + 17)
                                {
                                    // Overlapping boxes resolve to the highest i, since later
                                    // matches overwrite.
                                    Menu_Square.m_iSelected = i + 1;
                                }
                            }
                            #endregion
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "Outpost")
                        {
                            #region Menu Selection On Hover
                            // Outpost menus anchor like the city menu, on the outpost's centre
                            // cell.
                            int iOutpost = Outpost_GetIndex(v2_cursorPosition);
                            if (iOutpost >= 0)
                            {
                                v2MousePixelPosition = new Vector2((lOutposts[iOutpost].m_v2Position.X + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                                   (lOutposts[iOutpost].m_v2Position.Y + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                                v2MousePixelPosition.X += 29 * fZoom;
                                v2MousePixelPosition.Y += 29 * fZoom;
                                v2MousePixelPosition += new Vector2(70, 50);

                                //Top One
                                if (v2MousePosition.X >= v2MousePixelPosition.X + 5 && v2MousePosition.X <= v2MousePixelPosition.X + 50 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 52 && v2MousePosition.Y <= v2MousePixelPosition.Y - 4)
                                {
                                    Menu_Square.m_iSelected = 1;
                                }
                                //Left One
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 55 && v2MousePosition.X <= v2MousePixelPosition.X - 5 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y && v2MousePosition.Y <= v2MousePixelPosition.Y + 46)
                                {
                                    Menu_Square.m_iSelected = 2;
                                }
                                //UpLeft
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 61 && v2MousePosition.Y <= v2MousePixelPosition.Y - 40)
                                {
                                    Menu_Square.m_iSelected = 3;
                                }
                                //DownLeft
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 33 && v2MousePosition.Y <= v2MousePixelPosition.Y - 12)
                                {
                                    Menu_Square.m_iSelected = 4;
                                }
                                //Up
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 90 && v2MousePosition.Y <= v2MousePixelPosition.Y - 70)
                                {
                                    Menu_Square.m_iSelected = 5;
                                }
                                else if (v2MousePosition.X >= v2MousePixelPosition.X + 11 && v2MousePosition.X <= v2MousePixelPosition.X + 61 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y + 16 && v2MousePosition.Y <= v2MousePixelPosition.Y + 66)
                                {
                                    Menu_Square.m_iSelected = 6;
                                }
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 137 - 5 && v2MousePosition.X <= v2MousePixelPosition.X - 137 + 45 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 20 && v2MousePosition.Y <= v2MousePixelPosition.Y + 30)
                                {
                                    // Entries 7 and 8 sit to the far left of the outpost anchor.
                                    Menu_Square.m_iSelected = 7;
                                }
                                else if (v2MousePosition.X >= v2MousePixelPosition.X - 165 && v2MousePosition.X <= v2MousePixelPosition.X - 105 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 77 && v2MousePosition.Y <= v2MousePixelPosition.Y - 17)
                                {
                                    Menu_Square.m_iSelected = 8;
                                }
                                else
                                    Menu_Square.m_iSelected = 0;
                                #endregion
                            }
                        }
                        else if (Menu_Square.m_sSubmenu == "OutpostFavourite")
                        {
                            #region Menu Selection on Hover
                            // The outpost favourites ring mirrors the city ring.
                            int iOutpost = Outpost_GetIndex(v2_cursorPosition);
                            if (iOutpost >= 0)
                            {
                                v2MousePixelPosition = new Vector2((lOutposts[iOutpost].m_v2Position.X + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                                   (lOutposts[iOutpost].m_v2Position.Y + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                                v2MousePixelPosition.X += 29 * fZoom;
                                v2MousePixelPosition.Y += 29 * fZoom;
                                v2MousePixelPosition += new Vector2(70, 50);
                                Menu_Square.m_iSelected = 0;
                                //Up
                                if (v2MousePosition.X >= v2MousePixelPosition.X - 20 && v2MousePosition.X <= v2MousePixelPosition.X + 2 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y - 90 && v2MousePosition.Y <= v2MousePixelPosition.Y - 70)
                                {
                                    Menu_Square.m_iSelected = 1;
                                }

                                v2MousePixelPosition -= new Vector2(75, 60);
                                #region Circle
                                for (int i = 1; i < 11; i++)
                                {
                                    float fX = (float)Math.Cos((2 * Math.PI / 10) * (i - 1));
                                    float fY = (float)Math.Sin((2 * Math.PI / 10) * (i - 1));

                                    Vector2 v2Position = v2MousePixelPosition + new Vector2((int)(95 * fX), (int)(95 * fY));

                                    if (v2MousePosition.X >= v2Position.X - 17 && v2MousePosition.X <= v2Position.X + 17 &&
                                        v2MousePosition.Y >= v2Position.Y - 17 && v2MousePosition.Y <= v2Position.Y + 17)
                                    {
                                        Menu_Square.m_iSelected = i + 1;
                                    }
                                }
                                #endregion
                                #endregion
                            }
                        }
                        else if (Menu_Square.m_sSubmenu == "Tower")
                        {
                            #region Menu Selection On Hover
                            int iTower = Menu_Square.m_iSelectedOutpost;
                            if (iTower >= 0)
                            {
                                // The tower menu anchors on the tower's right column and top row.
                                // Upgrade (1) and sell (2) are 34-pixel boxes 116 pixels below it.
                                v2MousePixelPosition = new Vector2((xTowerDefense.lxTowers[iTower].v2Position.X + 1) * ciBlockWidth - (int)v2ViewPortTopLeft.X,
                                                                   xTowerDefense.lxTowers[iTower].v2Position.Y * ciBlockWidth - (int)v2ViewPortTopLeft.Y) * fZoom;
                                v2MousePixelPosition.X += 29 * fZoom;
                                v2MousePixelPosition.Y += 14 * fZoom;
                                //Top One
                                if (v2MousePosition.X >= v2MousePixelPosition.X + 60 && v2MousePosition.X <= v2MousePixelPosition.X + 60 + 34 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y + 116 && v2MousePosition.Y <= v2MousePixelPosition.Y + 116 + 34)
                                {
                                    Menu_Square.m_iSelected = 1;
                                }
                                //Left One
                                else if (v2MousePosition.X >= v2MousePixelPosition.X + 25 && v2MousePosition.X <= v2MousePixelPosition.X + 25 + 34 &&
                                    v2MousePosition.Y >= v2MousePixelPosition.Y + 116 && v2MousePosition.Y <= v2MousePixelPosition.Y + 116 + 34)
                                {
                                    Menu_Square.m_iSelected = 2;
                                }
                                else
                                    Menu_Square.m_iSelected = 0;
                                #endregion
                            }
                        }
                        else if (Menu_Square.m_sSubmenu == "WarriorDwarf")
                        {
                            #region Menu Selection on Hover
                            //iRight One
                            if (v2MousePosition.X >= v2MousePixelPosition.X + 50 - 17 && v2MousePosition.X <= v2MousePixelPosition.X + 50 + 17 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 0 - 17 && v2MousePosition.Y <= v2MousePixelPosition.Y - 0 + 17)
                            {
                                // Warrior entries: 1 to the right of the anchor, 2 lower right.
                                // The digger menu has only entry 1.
                                Menu_Square.m_iSelected = 1;
                            }
                            //Left One
                            else if (v2MousePosition.X >= v2MousePixelPosition.X + 30 - 17 && v2MousePosition.X <= v2MousePixelPosition.X + 30 + 17 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y + 40 - 17 && v2MousePosition.Y <= v2MousePixelPosition.Y + 40 + 17)
                            {
                                Menu_Square.m_iSelected = 2;
                            }
                            else
                                Menu_Square.m_iSelected = 0;
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "DiggerDwarf")
                        {
                            #region Menu Selection on Hover
                            //iRight One
                            if (v2MousePosition.X >= v2MousePixelPosition.X + 50 - 17 && v2MousePosition.X <= v2MousePixelPosition.X + 50 + 17 &&
                                v2MousePosition.Y >= v2MousePixelPosition.Y - 0 - 17 && v2MousePosition.Y <= v2MousePixelPosition.Y - 0 + 17)
                            {
                                Menu_Square.m_iSelected = 1;
                            }
                            else
                                Menu_Square.m_iSelected = 0;
                            #endregion
                        }
                        else if (Menu_Square.m_sSubmenu == "SetFavourite")
                        {
                            #region Circle
                            // The set-favourite ring uses a 60-pixel radius around the anchor
                            // itself. Selections run 1 to 10, which go straight to
                            // Dwarf_SetFavourite.
                            Menu_Square.m_iSelected = 0;
                            for (int i = 1; i < 11; i++)
                            {
                                float fX = (float)Math.Cos((2 * Math.PI / 10) * (i - 1));
                                float fY = (float)Math.Sin((2 * Math.PI / 10) * (i - 1));

                                // Offsets are truncated to whole pixels before the box test.
                                Vector2 v2Position = v2MousePixelPosition + new Vector2((int)(60 * fX), (int)(60 * fY));

                                if (v2MousePosition.X >= v2Position.X - 17 && v2MousePosition.X <= v2Position.X + 17 &&
                                    v2MousePosition.Y >= v2Position.Y - 17 && v2MousePosition.Y <= v2Position.Y + 17)
                                {
                                    Menu_Square.m_iSelected = i;
                                }
                            }
                            #endregion
                        }
                        // m_iPressed follows the selection only while the logical left button is
                        // held.
                        if (xPlayerInteraction.m_bLeftMouse == true)
                            Menu_Square.m_iPressed = Menu_Square.m_iSelected;
                        else
                            Menu_Square.m_iPressed = 0;
                        #endregion
                    }
                }
                #endregion

                #region Sandbox Menu Update
                else if (iMainMenu == 10 && iMenuFadeOut < 0)
                {
                    // Sandbox settings panel, handled only while it is not fading out
                    // (iMenuFadeOut below 0).
                    Vector2 v2MousePosition = new Vector2(sMouseState.X, sMouseState.Y);
                    // Panel positions are measured from its top-left corner: the screen centre
                    // minus (327,268).
                    Vector2 v2MenuPosition = new Vector2(screenWidth / 2, screenHeight / 2) - new Vector2(327, 268);

                    // Row 470..500 holds two buttons: OK (1) at X 90..210 and Cancel (2) at X
                    // 390..510.
                    if (v2MousePosition.X >= v2MenuPosition.X + 90 && v2MousePosition.X <= v2MenuPosition.X + 210 &&
                        v2MousePosition.Y >= v2MenuPosition.Y + 470 && v2MousePosition.Y <= v2MenuPosition.Y + 500)
                    {
                        xSandboxControls.xSettings.iSelected = 1;
                    }
                    else if (v2MousePosition.X >= v2MenuPosition.X + 390 && v2MousePosition.X <= v2MenuPosition.X + 510 &&
                        v2MousePosition.Y >= v2MenuPosition.Y + 470 && v2MousePosition.Y <= v2MenuPosition.Y + 500)
                    {
                        xSandboxControls.xSettings.iSelected = 2;
                    }
                    else
                        xSandboxControls.xSettings.iSelected = 0;

                    if (xPlayerInteraction.m_bLeftMouseDown == true)
                    {
                        // Pressing on a slider track starts a drag: 1 for water, 2 for lava.
                        if (v2MousePosition.X >= v2MenuPosition.X + 12 && v2MousePosition.X <= v2MenuPosition.X + 301 &&
                        v2MousePosition.Y >= v2MenuPosition.Y + 169 && v2MousePosition.Y <= v2MenuPosition.Y + 239)
                        {
                            xSandboxControls.xSettings.m_iSliderDown = 1;
                            // The knob sits at 29 + 255 * value. A press within 17 pixels of it
                            // keeps the grab offset so the knob does not jump. A press elsewhere
                            // uses offset 0, so the knob jumps to the cursor.
                            if (v2MousePosition.X >= v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderWaterSpeed) - 17) &&
                                v2MousePosition.X <= v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderWaterSpeed) + 17))
                            {
                                xSandboxControls.xSettings.fSliderMouseOffset =
                                    v2MousePosition.X - (v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderWaterSpeed)));
                            }
                            else
                                xSandboxControls.xSettings.fSliderMouseOffset = 0;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 12 && v2MousePosition.X <= v2MenuPosition.X + 301 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 284 && v2MousePosition.Y <= v2MenuPosition.Y + 354)
                        {
                            xSandboxControls.xSettings.m_iSliderDown = 2;
                            if (v2MousePosition.X >= v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderLavaSpeed) - 17) &&
                                v2MousePosition.X <= v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderLavaSpeed) + 17))
                            {
                                xSandboxControls.xSettings.fSliderMouseOffset =
                                    v2MousePosition.X - (v2MenuPosition.X + (29 + (255*xSandboxControls.xSettings.fSliderLavaSpeed)));
                            }
                            else
                                xSandboxControls.xSettings.fSliderMouseOffset = 0;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 31 && v2MousePosition.X <= v2MenuPosition.X + 102 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 49 && v2MousePosition.Y <= v2MenuPosition.Y + 79)
                        {
                            // The four buttons on row 49..79 pick Easy, Normal, Hard and the
                            // highest difficulty. Rows 158, 246 and 337 hold the yes/no buttons
                            // for caves, minerals and town invincibility.
                            xSandboxControls.xSettings.enDifficulty = Difficulty.DifficultySetting.Easy;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 149 && v2MousePosition.X <= v2MenuPosition.X + 269 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 49 && v2MousePosition.Y <= v2MenuPosition.Y + 79)
                        {
                            xSandboxControls.xSettings.enDifficulty = Difficulty.DifficultySetting.Normal;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 312 && v2MousePosition.X <= v2MenuPosition.X + 402 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 49 && v2MousePosition.Y <= v2MenuPosition.Y + 79)
                        {
                            xSandboxControls.xSettings.enDifficulty = Difficulty.DifficultySetting.Hard;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 444 && v2MousePosition.X <= v2MenuPosition.X + 610 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 49 && v2MousePosition.Y <= v2MenuPosition.Y + 79)
                        {
                            xSandboxControls.xSettings.enDifficulty = Difficulty.DifficultySetting.TordavoHardcore;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 360 && v2MousePosition.X <= v2MenuPosition.X + 422 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 158 && v2MousePosition.Y <= v2MenuPosition.Y + 188)
                        {
                            xSandboxControls.xSettings.bGenerateCaves = true;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 510 && v2MousePosition.X <= v2MenuPosition.X + 572 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 158 && v2MousePosition.Y <= v2MenuPosition.Y + 188)
                        {
                            xSandboxControls.xSettings.bGenerateCaves = false;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 360 && v2MousePosition.X <= v2MenuPosition.X + 422 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 246 && v2MousePosition.Y <= v2MenuPosition.Y + 276)
                        {
                            xSandboxControls.xSettings.bGenerateMinerals = true;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 510 && v2MousePosition.X <= v2MenuPosition.X + 572 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 246 && v2MousePosition.Y <= v2MenuPosition.Y + 276)
                        {
                            xSandboxControls.xSettings.bGenerateMinerals = false;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 360 && v2MousePosition.X <= v2MenuPosition.X + 422 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 337 && v2MousePosition.Y <= v2MenuPosition.Y + 367)
                        {
                            xSandboxControls.xSettings.bInvincibleTown = true;
                        }
                        else if (v2MousePosition.X >= v2MenuPosition.X + 510 && v2MousePosition.X <= v2MenuPosition.X + 572 &&
                            v2MousePosition.Y >= v2MenuPosition.Y + 337 && v2MousePosition.Y <= v2MenuPosition.Y + 367)
                        {
                            xSandboxControls.xSettings.bInvincibleTown = false;
                        }
                        else if (xSandboxControls.xSettings.iSelected == 1)
                        {
                            // OK copies each changed setting. Difficulty, caves, minerals and
                            // invincibility changes need a map reset.
                            bool bReset = false;
                            if (xSandboxControls.xSettings.enDifficulty != xDifficulty.m_enDifficulty)
                            {
                                xDifficulty.m_enDifficulty = xSandboxControls.xSettings.enDifficulty;
                                SetDifficulty(xDifficulty.m_enDifficulty);
                                bReset = true;
                            }
                            if (xSandboxControls.xSettings.bGenerateCaves != xSandboxControls.bGenerateCaves)
                            {
                                xSandboxControls.bGenerateCaves = xSandboxControls.xSettings.bGenerateCaves;
                                bReset = true;
                            }
                            if (xSandboxControls.xSettings.bGenerateMinerals != xSandboxControls.bGenerateMinerals)
                            {
                                xSandboxControls.bGenerateMinerals = xSandboxControls.xSettings.bGenerateMinerals;
                                bReset = true;
                            }
                            if (xSandboxControls.xSettings.bInvincibleTown != xSandboxControls.bInvincibleAgainstEnemies)
                            {
                                xSandboxControls.bInvincibleAgainstEnemies = xSandboxControls.xSettings.bInvincibleTown;
                                bReset = true;
                            }
                            // Flow speeds interpolate between their minimum and maximum. For
                            // example, min 10, max 50 and slider 0.25 give 20.
                            ciLavaFlowSpeed = (int)((xSandboxControls.xSettings.ciMaxLavaFlowSpeed - xSandboxControls.xSettings.ciMinLavaFlowSpeed) *
                                xSandboxControls.xSettings.fSliderLavaSpeed + xSandboxControls.xSettings.ciMinLavaFlowSpeed);
                            ciWaterFlowSpeed = (int)((xSandboxControls.xSettings.ciMaxWaterFlowSpeed - xSandboxControls.xSettings.ciMinWaterFlowSpeed) *
                                xSandboxControls.xSettings.fSliderWaterSpeed + xSandboxControls.xSettings.ciMinWaterFlowSpeed);
                            // A needed reset goes through MenuInput(2). Otherwise the panel just
                            // fades out with the new flow speeds.
                            if (bReset == true)
                                MenuInput(2);
                            else
                                iMenuFadeOut = 1000;
                        }
                        else if (xSandboxControls.xSettings.iSelected == 2)
                        {
                            // Cancel fades out without applying. The slider and button values stay
                            // in xSettings for next time.
                            iMenuFadeOut = 1000;
                        }
                    }

                    if (xSandboxControls.xSettings.m_iSliderDown == 1)
                    {
                        // While dragging, value = (mouse X - track start - grab offset) / 255,
                        // clamped to 0..1. For example, a track starting at 342 with the mouse at
                        // 470 gives about 0.5.
                        xSandboxControls.xSettings.fSliderWaterSpeed =
                            (v2MousePosition.X - (v2MenuPosition.X + 29) - xSandboxControls.xSettings.fSliderMouseOffset) / 255;
                        if (xSandboxControls.xSettings.fSliderWaterSpeed < 0)
                            xSandboxControls.xSettings.fSliderWaterSpeed = 0;
                        else if (xSandboxControls.xSettings.fSliderWaterSpeed > 1)
                            xSandboxControls.xSettings.fSliderWaterSpeed = 1f;
                    }
                    else if (xSandboxControls.xSettings.m_iSliderDown == 2)
                    {
                        xSandboxControls.xSettings.fSliderLavaSpeed =
                            (v2MousePosition.X - (v2MenuPosition.X + 29) - xSandboxControls.xSettings.fSliderMouseOffset) / 255;
                        if (xSandboxControls.xSettings.fSliderLavaSpeed < 0)
                            xSandboxControls.xSettings.fSliderLavaSpeed = 0;
                        else if (xSandboxControls.xSettings.fSliderLavaSpeed > 1)
                            xSandboxControls.xSettings.fSliderLavaSpeed = 1f;
                    }

                    // Releasing the left button ends any slider drag.
                    if (xPlayerInteraction.m_bLeftMouseUp == true && xSandboxControls.xSettings.m_iSliderDown > 0)
                    {
                        xSandboxControls.xSettings.m_iSliderDown = 0;
                    }


                    // A right press, or Escape with the latch clear, closes the panel and consumes
                    // the right press.
                    if (xPlayerInteraction.m_bRightMouseDown == true)
                    {
                        xPlayerInteraction.m_bRightMouseDown = false;
                        iMenuFadeOut = 1000;
                    }
                    if (sKeyboardState.IsKeyDown(Keys.Escape) == true && xPlayerInteraction.m_bPause == false)
                        iMenuFadeOut = 1000;
                }
                #endregion

                #region Campaign Texts Update
                else if (iMainMenu == 11)
                {
                    // Campaign text, win, loss and help-off screens each take all input while
                    // shown.
                    Interface_CampaignText();
                }
                #endregion
                else if (iMainMenu == 12)
                {
                    Interface_CampaignWin();
                }
                else if (iMainMenu == 13)
                {
                    Interface_CampaignLoss();
                }
                else if (iMainMenu == 14)
                {
                    Interface_NoobHelpOff();
                }
            }
            #endregion

            #region Pause Menu & Camera Updating
            // The pause menu and camera run in states 1, 2 and 6.
            if (iGameState == 1 || iGameState == 2 || iGameState == 6)
            {
                #region Pause Menu Update
                if (iMainMenu == 1)
                {
                    int iMouseX = sMouseState.X;
                    int iMouseY = sMouseState.Y;

                    // A right press, or Escape with the latch clear, closes the pause menu. If a
                    // confirmation is pending, it only cancels that.
                    if ((sKeyboardState.IsKeyDown(Keys.Escape) == true && xPlayerInteraction.m_bPause == false) ||
                        (xPlayerInteraction.m_bRightMouseDown == true))
                    {
                        // Closing starts the fade-out only if none is running (iMenuFadeOut -1),
                        // and sets the latch so Escape cannot reopen the menu at once.
                        if (Menu_Pause.m_iUSure < 0)
                        {
                            if (iMenuFadeOut == -1)
                                iMenuFadeOut = 1000;
                            xPlayerInteraction.m_bPause = true;
                            xSoundSystem.PlayInterfaceSound("CloseMenu");
                        }
                        else
                            Menu_Pause.m_iUSure = -1;
                    }
                    #region Check Menu Selections
                    // bSmallerOne records that nothing was hovered before, so the hover sound
                    // plays once on entering an entry.
                    bool bSmallerOne = false;
                    if (Menu_Pause.m_iSelected == 0)
                        bSmallerOne = true;

                    // Six 316x84 rows centred horizontally at -175, -100, -25, +50, +125 and +200
                    // from the screen's vertical centre select 1, 2, -1, 3, 4 and 5.
                    if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 - 175 - 42 && iMouseY < screenHeight / 2 - 175 + 42)
                    {
                        Menu_Pause.m_iSelected = 1;
                    }
                    else if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 - 100 - 42 && iMouseY < screenHeight / 2 - 100 + 42)
                    {
                        Menu_Pause.m_iSelected = 2;
                    }
                    else if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 - 25 - 42 && iMouseY < screenHeight / 2 - 25 + 42)
                    {
                        // The third row selects -1, which the click code below passes on to
                        // MenuInput as a choice.
                        Menu_Pause.m_iSelected = -1;
                    }
                    else if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 + 50 - 42 && iMouseY < screenHeight / 2 + 50 + 42)
                    {
                        Menu_Pause.m_iSelected = 3;
                    }
                    else if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 + 125 - 42 && iMouseY < screenHeight / 2 + 125 + 42)
                    {
                        Menu_Pause.m_iSelected = 4;
                    }
                    else if (iMouseX > screenWidth / 2 - 158 && iMouseX < screenWidth / 2 + 158 &&
                        iMouseY > screenHeight / 2 + 200 - 42 && iMouseY < screenHeight / 2 + 200 + 42)
                    {
                        Menu_Pause.m_iSelected = 5;
                    }
                    else
                    {
                        // Leaving every row also clears the pending choice, so releasing outside
                        // cancels the click.
                        Menu_Pause.m_iSelected = 0;
                        Menu_Pause.m_iChoise = 0;
                    }
                    #endregion
                    #region Menu Hover Sound
                    if (bSmallerOne == true && Menu_Pause.m_iSelected != 0)
                        xSoundSystem.PlayInterfaceSound("MenuHover");
                    #endregion
                    #region Handle Menu Mouse_input
                    // A release runs the entry chosen at the press. With a confirmation pending,
                    // entry 3 confirms and entry 4 cancels.
                    if (xPlayerInteraction.m_bLeftMouseUp == true && Menu_Pause.m_iChoise != 0)
                    {
                        if (Menu_Pause.m_iUSure < 0)
                        {
                            MenuInput(Menu_Pause.m_iChoise);
                            Menu_Pause.m_iChoise = 0;
                        }
                        else
                        {
                            if (Menu_Pause.m_iChoise == 3)
                                MenuConfirmedInput(2);
                            else if (Menu_Pause.m_iChoise == 4)
                            {
                                Menu_Pause.m_iUSure = -1;
                                Menu_Pause.m_iChoise = 0;
                                Menu_Pause.m_iSelected = 0;
                            }
                        }
                    }
                    // The press only records the choice and consumes the edge. The release check
                    // runs first, so a choice made this frame is used on a later release.
                    if (xPlayerInteraction.m_bLeftMouseDown == true)
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        xSoundSystem.PlayInterfaceSound("MenuClick");
                    }
                    #endregion

                    // iPreviousScroll is kept current while the pause menu is open.
                    iPreviousScroll = sMouseState.ScrollWheelValue;
                }
                #endregion

                #region In Game Camera Control & Menu Pause
                if (iMainMenu == 0)
                {
                    #region Pause Menu & Zoom Control
                    // Zoom and edge scrolling run only with no overlay menu.
                    Vector2 v2MousePosition = new Vector2(sMouseState.X, sMouseState.Y);
                    float fOldZoom = fZoom;
                    Vector2 v2ScreenMiddle = v2MousePosition - new Vector2(screenWidth, screenHeight) / 2f;

                    if (xPlayerInteraction.m_iDeltaScroll != 0)
                    {
                        // The wheel zooms in proportion to the current zoom. For example, zoom 0.5
                        // with delta 120 adds 0.04, giving 0.54.
                        fZoom += ((float)xPlayerInteraction.m_iDeltaScroll / 1500f) * fZoom;
                    }
                    if (sKeyboardState.IsKeyDown(Keys.Add) == true)
                        fZoom += 0.01f;
                    else if (sKeyboardState.IsKeyDown(Keys.Subtract) == true)
                        fZoom -= 0.01f;
                    // Zoom is held between m_fZoomOutMax and 1. The keypad keys change it by 0.01
                    // per frame.
                    if (fZoom < xOptions.m_fZoomOutMax)
                        fZoom = xOptions.m_fZoomOutMax;
                    else if (fZoom > 1f)
                        fZoom = 1;
                    // Zoom is then raised until the map fills the screen. For example, a
                    // 1280-pixel screen over a 6400-pixel-wide map needs at least 0.2. This can
                    // override the minimum above.
                    if (playFieldWidth * ciBlockWidth * fZoom < screenWidth)
                        fZoom = (float)screenWidth / (playFieldWidth * ciBlockWidth);
                    if (playFieldHeight * ciBlockWidth * fZoom < screenHeight)
                        fZoom = (float)screenHeight / (playFieldHeight * ciBlockWidth);

                    // Rounding to three decimals keeps repeated wheel steps from drifting by tiny
                    // amounts.
                    fZoom = (float)Math.Round(fZoom, 3);

                    // When zooming in, the world point under the mouse is computed at both zoom
                    // levels and the view is shifted by the difference, so that point stays under
                    // the cursor. Zooming out keeps the screen centre fixed.
                    if (fZoom > fOldZoom)
                    {
                        Vector2 v2OldCorner = new Vector2(v2ViewPort.X - screenWidth / fOldZoom / 2, v2ViewPort.Y - screenHeight / fOldZoom / 2);
                        Vector2 v2NewCorner = new Vector2(v2ViewPort.X - screenWidth / fZoom / 2, v2ViewPort.Y - screenHeight / fZoom / 2);
                        Vector2 v2MouseWorldBefore = v2OldCorner + v2MousePosition / fOldZoom;
                        Vector2 v2MouseWorldAfter = v2NewCorner + v2MousePosition / fZoom;
                        v2ViewPort -= v2MouseWorldAfter - v2MouseWorldBefore;
                    }
                    if (fZoom != fOldZoom)
                        sDebug1 = "" + ((fZoom - fOldZoom) * v2ScreenMiddle);

                    // Edge scrolling is off while any help bubble is hovered or the window is
                    // inactive.
                    bool bHovering = false;
                    for (int i = 0; i < xInGameHelp.lxHelpBubbles.Count; i++)
                    {
                        if (xInGameHelp.lxHelpBubbles[i].bHover == true)
                            bHovering = true;
                    }
                    // The stored mouse position is clamped to the screen before testing the edges.
                    if (bHovering == false && IsActive == true)
                    {
                        float fX = xPlayerInteraction.m_v2MousePos.X;
                        float fY = xPlayerInteraction.m_v2MousePos.Y;
                        if (fX < 0)
                            fX = 0;
                        if (fX > screenWidth)
                            fX = screenWidth;
                        if (fY < 0)
                            fY = 0;
                        if (fY > screenHeight)
                            fY = screenHeight;
                        // Within 10 pixels of an edge, the view moves by (10 - distance) screen
                        // pixels converted to world pixels. For example, 4 pixels from the left at
                        // zoom 0.5 moves 12 world pixels left per frame.
                        if (fX < 10 && fX >= -20)
                            v2ViewPort.X -= (10 - fX) / fZoom;
                        else if (fX > screenWidth - 10 && fX < screenWidth + 20)
                            v2ViewPort.X += (fX - (screenWidth - 10)) / fZoom;

                        if (fY < 10 && fY >= -20)
                            v2ViewPort.Y -= (10 - fY) / fZoom;
                        else if (fY > screenHeight - 10 && fY < screenHeight + 20)
                            v2ViewPort.Y += (fY - (screenHeight - 10)) / fZoom;
                    }
                    #endregion

                    #region Screen Drag
                    // While dragging, the view is the snapshot plus the mouse movement since the
                    // press, turned into world pixels. The map follows the cursor.
                    if (b_scrollToggle == true)
                    {
                        Vector2 v2NewMouse = new Vector2(sMouseState.X, sMouseState.Y);
                        Vector2 v2DragOffset = v2_rightMouseOrigin - v2NewMouse;
                        v2ViewPort = v2_snapShotViewPort + (v2DragOffset / fZoom);
                    }
                    // A right press consumes its edge. It starts a drag with no menu open, closes
                    // a level-1 menu, or returns a level-2 menu to "Main".
                    if (xPlayerInteraction.m_bRightMouseDown == true)
                    {
                        Input_HideToolTip();
                        xPlayerInteraction.m_bRightMouseDown = false;
                        v2_rightMouseOrigin = new Vector2(sMouseState.X, sMouseState.Y);
                        v2_snapShotViewPort = v2ViewPort;
                        // Snapshot and origin are taken before any of these choices, so a drag
                        // starts from exactly where the press happened.
                        if (Menu_Square.m_bInMenu == false)
                            b_scrollToggle = true;
                        else if (Menu_Square.m_iMenuLevel == 1)
                        {
                            Menu_Square.m_bInMenu = false;
                            Menu_Square.m_iSelected = 0;
                            Menu_Square.m_iPressed = 0;
                        }
                        else if (Menu_Square.m_iMenuLevel == 2)
                        {
                            Menu_Square.m_iMenuLevel = 1;
                            Menu_Square.m_sSubmenu = "Main";
                        }
                    }
                    #endregion

                    #region Arrow Key Screen Movement
                    // Arrow keys move 10 screen pixels per frame, or 20 with Shift, converted to
                    // world pixels by zoom.
                    int iMove = 10;
                    if (sKeyboardState.IsKeyDown(Keys.LeftShift) == true || sKeyboardState.IsKeyDown(Keys.RightShift) == true)
                        iMove = 20;
                    if (sKeyboardState.IsKeyDown(Keys.Right) == true)
                        v2ViewPort.X += iMove / fZoom;
                    else if (sKeyboardState.IsKeyDown(Keys.Left) == true)
                        v2ViewPort.X -= iMove / fZoom;
                    if (sKeyboardState.IsKeyDown(Keys.Up) == true)
                        v2ViewPort.Y -= iMove / fZoom;
                    else if (sKeyboardState.IsKeyDown(Keys.Down) == true)
                        v2ViewPort.Y += iMove / fZoom;

                    //Make sure the screen does not move outside the plottable-map.
                    if (v2ViewPort.X < screenWidth / 2 / fZoom)
                        v2ViewPort.X = screenWidth / 2 / fZoom;
                    // For example, a 1280-pixel screen at zoom 0.5 covers 2560 world pixels, so on
                    // a 6400-pixel map the centre X stays within 1280..5120.
                    if (v2ViewPort.X > playFieldWidth * ciBlockWidth - screenWidth / 2 / fZoom)
                        v2ViewPort.X = playFieldWidth * ciBlockWidth - screenWidth / 2 / fZoom;
                    if (v2ViewPort.Y < screenHeight / 2 / fZoom)
                        v2ViewPort.Y = screenHeight / 2 / fZoom;
                    if (v2ViewPort.Y > playFieldHeight * ciBlockWidth - screenHeight / 2 / fZoom)
                        v2ViewPort.Y = playFieldHeight * ciBlockWidth - screenHeight / 2 / fZoom;
                    #endregion
                }
                #endregion
            }
            #endregion

            #region End Game Talk
            // State 2 is the end of a game: the end menu, the open trigger and the quick restart.
            if (iGameState == 2)
            {
                if (iMainMenu == 2)
                {
                    #region Pause Menu & Mouse Pos
                    int iMouseX = sMouseState.X;
                    int iMouseY = sMouseState.Y;

                    // Escape closes the end menu on its press edge and sets the latch.
                    if (xPlayerInteraction.m_bEscapeDown == true)
                    {
                        iMenuFadeOut = 1000;
                        xPlayerInteraction.m_bPause = true;
                        xSoundSystem.PlayInterfaceSound("CloseMenu");
                    }
                    #endregion
                    #region Check Menu Selections
                    bool bSmallerOne = false;
                    if (Menu_Pause.m_iSelected == 0)
                        bSmallerOne = true;

                    #region Top Two
                    // Four 180x84 buttons in a 2x2 grid: columns centred 93 pixels left and 80
                    // pixels right of centre, rows at +145 and +215. They select 6 and 7 on top, 8
                    // and 9 below.
                    if (iMouseX > screenWidth / 2 - 93 - 90 && iMouseX < screenWidth / 2 - 93 + 90 &&
                        iMouseY > screenHeight / 2 + 145 - 42 && iMouseY < screenHeight / 2 + 145 + 42)
                    {
                        Menu_Pause.m_iSelected = 6;
                    }
                    else if (iMouseX > screenWidth / 2 + 80 - 90 && iMouseX < screenWidth / 2 + 80 + 90 &&
                        iMouseY > screenHeight / 2 + 145 - 42 && iMouseY < screenHeight / 2 + 145 + 42)
                    {
                        Menu_Pause.m_iSelected = 7;
                    }
                    #endregion

                    else if (iMouseX > screenWidth / 2 - 93 - 90 && iMouseX < screenWidth / 2 - 93 + 90 &&
                        iMouseY > screenHeight / 2 + 215 - 42 && iMouseY < screenHeight / 2 + 215 + 42)
                    {
                        Menu_Pause.m_iSelected = 8;
                    }
                    else if (iMouseX > screenWidth / 2 + 80 - 90 && iMouseX < screenWidth / 2 + 80 + 90 &&
                        iMouseY > screenHeight / 2 + 215 - 42 && iMouseY < screenHeight / 2 + 215 + 42)
                    {
                        Menu_Pause.m_iSelected = 9;
                    }
                    else
                    {
                        // Leaving every button clears the pending choice, as in the pause menu.
                        Menu_Pause.m_iSelected = 0;
                        Menu_Pause.m_iChoise = 0;
                    }
                    #endregion
                    #region Menu Hover Sound
                    if (bSmallerOne == true && Menu_Pause.m_iSelected != 0)
                        xSoundSystem.PlayInterfaceSound("MenuHover");
                    #endregion
                    #region Handle Menu Mouse_input
                    // The release runs the choice made on the press. There is no confirmation step
                    // here.
                    if (xPlayerInteraction.m_bLeftMouseUp == true && Menu_Pause.m_iChoise > 0)
                    {
                        MenuInput(Menu_Pause.m_iChoise);
                        Menu_Pause.m_iChoise = 0;
                    }
                    if (xPlayerInteraction.m_bLeftMouseDown == true)
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        xSoundSystem.PlayInterfaceSound("MenuClick");
                    }
                    #endregion

                    iPreviousScroll = sMouseState.ScrollWheelValue;
                }
                else if (iMainMenu == 0)
                {
                    #region Open Menu
                    // Escape or a left press opens the end menu when the latch is clear.
                    if ((sKeyboardState.IsKeyDown(Keys.Escape) == true || xPlayerInteraction.m_bLeftMouseDown == true)
                        && xPlayerInteraction.m_bPause == false)
                    {
                        iMenuFade = 0;
                        iMainMenu = 2;
                        xPlayerInteraction.m_bPause = true;
                        xSoundSystem.PlayInterfaceSound("OpenMenu");
                    }
                    #endregion
                }
                else if (iMainMenu == 4 || iMainMenu == 5)
                    Interface_HighScore();
                
                #region Quick Restart Via Enter
                // Enter without the left button held restarts at once, and m_bSuperButton is
                // raised.
                if (sKeyboardState.IsKeyDown(Keys.Enter) == true && xPlayerInteraction.m_bLeftMouse == false)
                {
                    UltraRestartEnd();
                    xPlayerInteraction.m_bSuperButton = true;
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
