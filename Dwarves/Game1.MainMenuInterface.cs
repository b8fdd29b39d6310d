/*
 * Handles the main menu's mouse and keyboard input on each call. It hit-tests the cursor against
 * hotspot rectangles laid out on a 1920x1080 reference screen and keeps hover animation counters
 * moving. It then turns left-button releases into submenu changes or game-state transitions. All
 * menu state lives in Menu_Main: m_iMenuLevel chooses between the first-level scene hotspots and
 * the second-level button submenus named by m_sSubmenu, m_iSelectedLv1 and m_iSelectedLv2 hold
 * what is under the cursor, and m_iChoise carries the held second-level button from one call to
 * the next. A transition is requested by setting xGamestateFade.iFadeState to 1 with a target
 * state, after the needed flags on xDifficulty, xCampaignControls, xSandboxControls or
 * xTowerDefense have been set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Reflection.Emit;
using System.Xml.Serialization;
using GameState = Dwarves.GameStateFade.GameState;
namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region .Interface.
        /// <summary>
        /// Each call runs in this order: hover tests, animation counters, first-level release
        /// actions, second-level release actions, m_iChoise refresh, then back navigation. Several
        /// branches return early, which also skips every later step for that call.
        /// </summary>
        private void Interface_MainMenu()
        {
            this.sDebug3 = "Interface Main";
            // While the fade controller is in state 2 the method changes nothing at all: no hover,
            // no counters, no clicks.
            if (xGamestateFade.iFadeState == 2)
            {
                return;
            }
            float fScale = screenHeight / 1080f;
            // The layout is scaled uniformly by width, so fXScale maps reference x and y alike.
            // fYOffset is the height left over when 1080 reference rows are stretched by that
            // factor, and half of it centers the layout vertically. For example, 1920x1200 gives
            // fXScale 1, fYOffset 120 and an offset of 60, so a reference y of 550 lands at screen
            // y 610.
            float fXScale = screenWidth / 1920f;
            float fYOffset = screenHeight - 1080 * fXScale;
            Vector2 v2MainMenuOffset = new Vector2(0, fYOffset / 2f);
            float fXOffset = 0;
            if (1920 * fScale > screenWidth)
            {
                fXOffset = (1920 * fScale - screenWidth) / 2f;
            }

            // Read once here so that every hit test in this call uses the same cursor position and
            // button state.
            bool bLeftClicked = xPlayerInteraction.m_bLeftMouse;
            Vector2 v2MousePosition = xPlayerInteraction.m_v2MousePos;

            // First level: the scene hotspots are tested against m_iSelectedLv1, and hover timers
            // for the credits area, door and water are stepped.
            if (Menu_Main.m_iMenuLevel == (int)MenuLevel.mlFirst)
            {
                // Tests run in order and the first match wins, so if two rectangles overlapped the
                // earlier branch would take the cursor. All bounds are strict, so a cursor exactly
                // on an edge misses that rectangle.
                if (v2MousePosition.X > v2MainMenuOffset.X + 900 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 1140 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 550 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 1020 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 1;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 1600 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 1826 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 720 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 896 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 2;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 470 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 870 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 410 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 775 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 3;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 155 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 580 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 240 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 360 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 4;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 205 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 445 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 520 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 820 * fXScale || v2MousePosition.X > v2MainMenuOffset.X + 205 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 635 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 800 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 1020 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 5;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 1160 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 1380 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 220 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 600 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 6;
                }
                else if (v2MousePosition.X > v2MainMenuOffset.X + 1385 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 1860 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 335 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 655 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 7;
                }
				else if (v2MousePosition.X > v2MainMenuOffset.X + 1250 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 1550 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 700 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 900 * fXScale)
                {
                    Menu_Main.m_iSelectedLv1 = 8;
                }
                else
                {
                    // No hotspot under the cursor clears the selection, and that lets the info
                    // bubble fade out further down.
                    Menu_Main.m_iSelectedLv1 = 0;
                }
                // The credits area is tested apart from the hotspots above, so it can animate
                // alongside any selection. m_iCreditsHover climbs by one per call up to 30 while
                // the cursor is inside, and falls by one per call down to 0 outside.
                if (v2MousePosition.X > v2MainMenuOffset.X + 160 * fXScale && v2MousePosition.X < v2MainMenuOffset.X + 530 * fXScale && v2MousePosition.Y > v2MainMenuOffset.Y + 0 * fXScale && v2MousePosition.Y < v2MainMenuOffset.Y + 170 * fXScale)
                {
                    if (Menu_Main.m_iCreditsHover < 30)
                    {
                        Menu_Main.m_iCreditsHover++;
                    }
                    // m_iCreditsLoop only grows while the cursor is in the credits area and the
                    // left-button down flag is set. Nothing in this method resets it.
                    if (xPlayerInteraction.m_bLeftMouseDown)
                    {
                        Menu_Main.m_iCreditsLoop++;
                    }
                }
                else if (Menu_Main.m_iCreditsHover > 0)
                {
                    Menu_Main.m_iCreditsHover--;
                }
                // Hovering hotspot 7 winds m_iDoorAnimation up to 60, and anything else winds it
                // back toward 0, one step per call. Leaving midway reverses the animation from
                // wherever it stopped.
                if (Menu_Main.m_iSelectedLv1 == 7)
                {
                    if (Menu_Main.m_iDoorAnimation < 60)
                    {
                        Menu_Main.m_iDoorAnimation++;
                    }
                }
                else if (Menu_Main.m_iDoorAnimation > 0)
                {
                    Menu_Main.m_iDoorAnimation--;
                }
                // Same ramp driven by hotspot 5, with a ceiling of 75.
                if (Menu_Main.m_iSelectedLv1 == 5)
                {
                    if (Menu_Main.m_iWaterAnimation < 75)
                    {
                        Menu_Main.m_iWaterAnimation++;
                    }
                }
                else if (Menu_Main.m_iWaterAnimation > 0)
                {
                    Menu_Main.m_iWaterAnimation--;
                }
            }
            else if (Menu_Main.m_iMenuLevel == (int)MenuLevel.mlSecond)
            {
                // Second level, centered button menus. Buttons are centered horizontally on the
                // screen and spaced 120 reference units apart around the screen's vertical center,
                // not around v2MainMenuOffset.
                if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "TimeSelect" || Menu_Main.m_sSubmenu == "Endless" || Menu_Main.m_sSubmenu == "Skirmish" || Menu_Main.m_sSubmenu == "CampaignA")
                {
                    Vector2 v2Center = new Vector2(screenWidth / 2, screenHeight / 2);
                    Vector2 v2ButtonPos;
                    // Half extents of a 316x84 reference button, that is 158 by 42 before scaling.
                    Vector2 v2ButtonOffset = new Vector2(316, 84) / 2;
                    // Only the Y factor is used. It stretches each hit box to 63 reference units
                    // either way, so adjacent buttons 120 apart overlap by 6 units. Later tests
                    // overwrite earlier ones, so the lower button wins in that band. With fXScale
                    // 1 on a 1080-high screen, button 1 spans 297 to 423 and button 2 spans 417 to
                    // 543.
                    Vector2 v2ButtonScale = new Vector2(1, 1.5f);
                    // Cleared first so that a cursor outside every button leaves 0. The
                    // back-navigation check at the end treats a left press with 0 here as a click
                    // on empty space.
                    Menu_Main.m_iSelectedLv2 = 0;
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "TimeSelect" || Menu_Main.m_sSubmenu == "Endless")
                    {
                        v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 180 * fXScale);
                        if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                        {
                            Menu_Main.m_iSelectedLv2 = 1;
                        }
                        // The lower three buttons are tested only in Arcade and Endless, or in
                        // TimeSelect when bOnly15min is off. Otherwise TimeSelect tests just the
                        // top button, so choice 1 is the only one that can be made there.
                        if (!bOnly15min || Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Endless")
                        {
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 60 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 2;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 60 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 3;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 180 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 4;
                            }
                        }
                    }
                    else if (Menu_Main.m_sSubmenu == "Skirmish")
                    {
                        // With bHasCarnival the Skirmish menu has five buttons from -240 to +240
                        // around the center; otherwise it has four from -180 to +180. The index a
                        // button yields is later compared against SkirmishMenuButton values.
                        if (bHasCarnival)
                        {
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 240 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 1;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 120 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 2;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 0 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 3;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 120 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 4;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 240 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 5;
                            }
                        }
                        else
                        {
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 180 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 1;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) - 60 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 2;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 60 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 3;
                            }
                            v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 180 * fXScale);
                            if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                            {
                                Menu_Main.m_iSelectedLv2 = 4;
                            }
                        }
                    }
                    else if (Menu_Main.m_sSubmenu == "CampaignA")
                    {
                        // CampaignA has two buttons 160 reference units apart. Their 126-unit-tall
                        // boxes span -143 to -17 and 17 to 143, so they do not overlap.
                        v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) -80 * fXScale);
                        if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                        {
                            Menu_Main.m_iSelectedLv2 = 1;
                        }
                        v2ButtonPos = new Vector2(screenWidth / 2, (screenHeight / 2) + 80 * fXScale);
                        if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                        {
                            Menu_Main.m_iSelectedLv2 = 2;
                        }
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignTutorial")
                {
                    Vector2 v2Center = new Vector2(screenWidth / 2, screenHeight / 2);
                    Vector2 v2ButtonPos;
                    Vector2 v2ButtonOffset = new Vector2(316, 84) / 2f;
                    // The mission list uses a flatter hit box: 42 times 0.7 is 29.4 reference
                    // units each way, 58.8 in all. That fits inside the 60-unit row pitch, so rows
                    // never overlap.
                    Vector2 v2ButtonScale = new Vector2(1, 0.7f);
                    // Unlike the centered menus, the list is anchored to the screen's top-left
                    // corner.
                    Vector2 v2Offset = new Vector2(45, 220) * fXScale;
                    Menu_Main.m_iSelectedLv2 = 0;
                    for (int i = 0; i < xTutorialDefinitions.lxMissionDefinitions.Count; i++)
                    {
                        // Row i is centered at x 275 and y 340 plus 60 times i, in reference
                        // units. For i equal to 2 that is y 460, so with fXScale 1 the row is hit
                        // between 430.6 and 489.4.
                        v2ButtonPos = v2Offset + new Vector2(230, 120 + 60 * i) * fXScale;
                        if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                        {
                            // Selection indices are 1-based so that 0 can mean none, while
                            // m_iActiveCampaignMission keeps the 0-based row. It is only written
                            // on hover and keeps its last value when the cursor leaves the list.
                            Menu_Main.m_iSelectedLv2 = i + 1;
                            Menu_Main.m_iActiveCampaignMission = i;
                        }
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignChallenges")
                {
                    Vector2 v2Center = new Vector2(screenWidth / 2, screenHeight / 2);
                    Vector2 v2ButtonPos;
                    Vector2 v2ButtonOffset = new Vector2(316, 84) / 2f;
                    Vector2 v2ButtonScale = new Vector2(1, 0.7f);
                    Vector2 v2Offset = new Vector2(45, 220) * fXScale;
                    Menu_Main.m_iSelectedLv2 = 0;
                    // Same list layout as the tutorial list, but sized by the challenge
                    // definitions.
                    for (int i = 0; i < xChallengeDefinitions.lxMissionDefinitions.Count; i++)
                    {
                        v2ButtonPos = v2Offset + new Vector2(230, 120 + 60 * i) * fXScale;
                        if (v2MousePosition.X > v2ButtonPos.X - v2ButtonOffset.X * fXScale && v2MousePosition.X < v2ButtonPos.X + v2ButtonOffset.X * fXScale && v2MousePosition.Y > v2ButtonPos.Y - v2ButtonOffset.Y * fXScale * v2ButtonScale.Y && v2MousePosition.Y < v2ButtonPos.Y + v2ButtonOffset.Y * fXScale * v2ButtonScale.Y)
                        {
                            Menu_Main.m_iSelectedLv2 = i + 1;
                            Menu_Main.m_iActiveCampaignMission = i;
                        }
                    }
                }
                else if (Menu_Main.m_sSubmenu == "WannaTutorial")
                {
                    // This prompt uses fixed pixel offsets with no scaling. It has two 160 by 80
                    // boxes at 215 pixels below center: one spans 173 to 13 pixels left of center,
                    // the other 0 to 160 pixels right of it.
                    Vector2 v2ButtonPos = new Vector2(screenWidth / 2 - 93 * 1, screenHeight / 2 + 215 * 1);
                    Menu_Main.m_iSelectedLv2 = 0;
                    if (v2MousePosition.X > v2ButtonPos.X - 80 * 1f && v2MousePosition.X < v2ButtonPos.X + 80 * 1f && v2MousePosition.Y > v2ButtonPos.Y - 40 * 1f && v2MousePosition.Y < v2ButtonPos.Y + 40 * 1f)
                    {
                        Menu_Main.m_iSelectedLv2 = 1;
                    }
                    v2ButtonPos = new Vector2(screenWidth / 2 + 80 * 1, screenHeight / 2 + 215 * 1);
                    if (v2MousePosition.X > v2ButtonPos.X - 80 * 1f && v2MousePosition.X < v2ButtonPos.X + 80 * 1f && v2MousePosition.Y > v2ButtonPos.Y - 40 * 1f && v2MousePosition.Y < v2ButtonPos.Y + 40 * 1f)
                    {
                        Menu_Main.m_iSelectedLv2 = 2;
                    }
                }
            }
            // m_iSelectedLv1 is only rewritten on the first level. On the second level it keeps
            // whatever value it last had, so the bubble keeps its direction from the moment the
            // submenu opened.
            if (Menu_Main.m_iSelectedLv1 > 0)
            {
                if (Menu_Main.m_iInfoBubbleFade < 30f)
                {
                    Menu_Main.m_iInfoBubbleFade += 1f;
                }
            }
            else if (Menu_Main.m_iInfoBubbleFade > 0f)
            {
                // Fading out is faster than fading in, at 1.5 against 1 per call. The clamp is
                // needed because a 1.5 step can pass below zero; for example, 1 becomes -0.5.
                Menu_Main.m_iInfoBubbleFade -= 1.5f;
                if (Menu_Main.m_iInfoBubbleFade < 0f)
                {
                    Menu_Main.m_iInfoBubbleFade = 0f;
                }
            }
            // A release on the first level acts on the hotspot under the cursor in this call.
            // Opening a submenu only sets the level and name. The second release block below acts
            // on m_iChoise, which is filled only while the second level is active and the left
            // button is held, so the same release does not also press a submenu button.
            if (xPlayerInteraction.m_bLeftMouseUp)
            {
                if (Menu_Main.m_iMenuLevel == (int)MenuLevel.mlFirst)
                {
                    if (Menu_Main.m_iSelectedLv1 == 1)
                    {
                        // The first time, hotspot 1 asks whether to play the tutorial. Once
                        // m_bHasEnteredTutorial is set and saved, hotspot 1 goes straight to the
                        // Arcade difficulty buttons.
                        if (xOptions.m_bHasEnteredTutorial)
                        {
                            Menu_Main.m_iMenuLevel = (int)MenuLevel.mlSecond;
                            Menu_Main.m_sSubmenu = "Arcade";
                            this.iMenuFade = 1;
                        }
                        else
                        {
                            Menu_Main.m_iMenuLevel = (int)MenuLevel.mlSecond;
                            Menu_Main.m_sSubmenu = "WannaTutorial";
                            this.iMenuFade = 1;
                        }
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 2)
                    {
                        // Hotspot 2 leaves the menu through a fade to gsCodexMenu rather than
                        // opening a submenu, and plays its own interface sound first.
                        xGamestateFade.iFadeState = 1;
                        xGamestateFade.iTargetGameState = (int)GameState.gsCodexMenu;
                        xSoundSystem.PlayInterfaceSound("MenuCodex");
                        xCodexControls.SetCursor("");
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 3)
                    {
                        // Hotspot 3 opens the Skirmish buttons directly, with no tutorial prompt.
                        Menu_Main.m_iMenuLevel = (int)MenuLevel.mlSecond;
                        Menu_Main.m_sSubmenu = "Skirmish";
                        this.iMenuFade = 1;
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 6)
                    {
                        // Hotspot 6 fades to gsOptions and hotspot 4 fades to gsCredits, with no
                        // sound played here.
                        xGamestateFade.iFadeState = 1;
                        xGamestateFade.iTargetGameState = (int)GameState.gsOptions;
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 4)
                    {
                        xGamestateFade.iFadeState = 1;
                        xGamestateFade.iTargetGameState = (int)GameState.gsCredits;
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 5 && !bNoExit)
                    {
                        // Hotspot 5 quits only when bNoExit is off. With bNoExit set, the release
                        // falls through and does nothing.
                        xGamestateFade.iFadeState = 1;
                        xGamestateFade.iTargetGameState = (int)GameState.gsQuitting;
                    }
                    else if (Menu_Main.m_iSelectedLv1 == 7)
                    {
                        // When bDemo is set, hotspot 7 skips the campaign submenu and starts
                        // campaign mission 1 directly while m_iTrialTimer is above zero. After
                        // that, it only shows the trial-end speech, with no fade or state change.
                        if (bDemo)
                        {
                            if (xOptions.m_iTrialTimer > 0)
                            {
                                this.xGamestateFade.iFadeState = 1;
                                this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                                this.xCampaignControls.bCampaignActive = true;
                                this.xCampaignControls.iMission = 1;
                                this.xSoundSystem.PlayInterfaceSound("MenuCampaign");
                            }
                            else
                            {
                                Campaign_SetSpeech("Trial End");
                            }
                        }
                        else
                        {
                            // Outside demo mode, hotspot 7 opens CampaignA with its two list
                            // buttons.
                            Menu_Main.m_iMenuLevel = (int)MenuLevel.mlSecond;
                            Menu_Main.m_sSubmenu = "CampaignA";
                            iMenuFade = 1;
                        }
                    }
					else if (Menu_Main.m_iSelectedLv1 == 8)
					{		
						// Hotspot 8 starts a tower-defense game at once: endless time, Hard
						// difficulty through the enum overload of SetDifficulty, and both
						// green-arrow cost fields set to 10.
						this.xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
						this.SetDifficulty(Difficulty.DifficultySetting.Hard);
						this.ciCostGreenArrowStart = 10;
						this.ciCostGreenArrow = 10;
						
						xSoundSystem.fMusicVolumeModTarget = 0;	
						
						xTowerDefense.bIsActive = true;
						this.xGamestateFade.iFadeState = 1;
						this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
						// Returning here skips the second-level handling, the m_iChoise refresh
						// and back navigation for this call.
						return;
					}
                }
            }
            // Second-level releases act on m_iChoise, which the previous call recorded while the
            // left button was held, not on the current hover. The refresh happens only after this
            // block, so a button fires when the left button is released after being held over it.
            if (xPlayerInteraction.m_bLeftMouseUp)
            {
                if (Menu_Main.m_sSubmenu == "Arcade")
                {
                    // The Arcade difficulty buttons map 1 to 4 onto Easy, Normal, Hard and
                    // TordavoHardcore. Any positive choice moves on to TimeSelect.
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        if (Menu_Main.m_iChoise == 1)
                        {
                            this.SetDifficulty("Easy");
                        }
                        else if (Menu_Main.m_iChoise == 2)
                        {
                            this.SetDifficulty("Normal");
                        }
                        else if (Menu_Main.m_iChoise == 3)
                        {
                            this.SetDifficulty("Hard");
                        }
                        else if (Menu_Main.m_iChoise == 4)
                        {
                            this.SetDifficulty("TordavoHardcore");
                        }
                        // The return skips the m_iChoise reset below, so the choice stays set
                        // until the next call that reaches that reset.
                        Menu_Main.m_sSubmenu = "TimeSelect";
                        return;
                    }
                }
                else if (Menu_Main.m_sSubmenu == "Endless")
                {
                    // Endless reuses the Arcade difficulty mapping, but skips TimeSelect and
                    // starts the game at once with endless time.
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        if (Menu_Main.m_iChoise == 1)
                        {
                            this.SetDifficulty("Easy");
                        }
                        else if (Menu_Main.m_iChoise == 2)
                        {
                            this.SetDifficulty("Normal");
                        }
                        else if (Menu_Main.m_iChoise == 3)
                        {
                            this.SetDifficulty("Hard");
                        }
                        else if (Menu_Main.m_iChoise == 4)
                        {
                            this.SetDifficulty("TordavoHardcore");
                        }
                        this.xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
                        this.xSoundSystem.fMusicVolumeModTarget = 0f;
                        this.xGamestateFade.iFadeState = 1;
                        this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        this.xSoundSystem.PlayInterfaceSound("MenuArcade");
                        return;
                    }
                }
                else if (Menu_Main.m_sSubmenu == "TimeSelect")
                {
                    // Choices 1 to 4 map to m5, m15, m30 and m60. The difficulty was already set
                    // in the Arcade step that led here.
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        if (Menu_Main.m_iChoise == 1)
                        {
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.m5;
                        }
                        else if (Menu_Main.m_iChoise == 2)
                        {
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.m15;
                        }
                        else if (Menu_Main.m_iChoise == 3)
                        {
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.m30;
                        }
                        else if (Menu_Main.m_iChoise == 4)
                        {
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.m60;
                        }
                        this.xSoundSystem.fMusicVolumeModTarget = 0f;
                        this.xGamestateFade.iFadeState = 1;
                        this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        this.xSoundSystem.PlayInterfaceSound("MenuArcade");
                        return;
                    }
                }
                else if (Menu_Main.m_sSubmenu == "Skirmish")
                {
                    // Choices are compared against SkirmishMenuButton, so which mode a button
                    // starts depends on that enum's values. Any positive choice returns, even one
                    // that matches none of the branches.
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        if (Menu_Main.m_iChoise == (int)SkirmishMenuButton.smbEndlessSandbox)
                        {
                            // Sandbox sets both the difficulty enum and the named difficulty to
                            // Normal, uses endless time, and raises bSandboxActive before the fade
                            // into gsGame.
                            this.xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Normal;
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
                            this.SetDifficulty("Normal");
                            this.xSandboxControls.bSandboxActive = true;
                            this.xSoundSystem.fMusicVolumeModTarget = 0f;
                            this.xGamestateFade.iFadeState = 1;
                            this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        }
                        else if (Menu_Main.m_iChoise == (int)SkirmishMenuButton.smbRush)
                        {
                            // Rush mode is Normal and endless, with m_bRushMode raised and
                            // m_iRushModeDwarfsLeft starting at 200.
                            this.xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Normal;
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
                            this.SetDifficulty("Normal");
                            this.xDifficulty.m_bRushMode = true;
                            this.xDifficulty.m_iRushModeDwarfsLeft = 200;
                            this.xSoundSystem.fMusicVolumeModTarget = 0f;
                            this.xGamestateFade.iFadeState = 1;
                            this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        }
                        else if (Menu_Main.m_iChoise == (int)SkirmishMenuButton.smbDark)
                        {
                            // Dark mode is Hard with the 60-minute time setting and m_bDarkMode
                            // raised.
                            this.xDifficulty.m_enDifficulty = Difficulty.DifficultySetting.Hard;
                            this.xDifficulty.m_enTime = Difficulty.TimeSetting.m60;
                            this.SetDifficulty("Hard");
                            this.xDifficulty.m_bDarkMode = true;
                            this.xSoundSystem.fMusicVolumeModTarget = 0f;
                            this.xGamestateFade.iFadeState = 1;
                            this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        }
                        else if (Menu_Main.m_iChoise == (int)SkirmishMenuButton.smbHordeMode)
                        {
                            // Horde mode fades to its own gsHordeMenu state instead of straight
                            // into the game, and grants the named achievement as it leaves.
                            this.xSoundSystem.fMusicVolumeModTarget = 0f;
                            this.xGamestateFade.iFadeState = 1;
                            this.xGamestateFade.iTargetGameState = (int)GameState.gsHordeMenu;
                            Achievement_GrantAchievement("Stupid Achievement", 3);
                        }
                        else if (Menu_Main.m_iChoise == (int)SkirmishMenuButton.smbEndless)
                        {
                            // This branch opens a further submenu instead of starting a game;
                            // backing out of it returns to Skirmish.
                            Menu_Main.m_sSubmenu = "Endless";
                        }
                        return;
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignA")
                {
                    // CampaignA only switches to one of the two mission lists and starts no game.
                    // The active mission is reset to 0 so that a row from the other list is not
                    // carried over. No return follows, so m_iChoise is cleared below.
                    if (Menu_Main.m_iChoise == 1)
                    {
                        Menu_Main.m_sSubmenu = "CampaignTutorial";
                        Menu_Main.m_iActiveCampaignMission = 0;
                    }
                    else if (Menu_Main.m_iChoise == 2)
                    {
                        Menu_Main.m_sSubmenu = "CampaignChallenges";
                        Menu_Main.m_iActiveCampaignMission = 0;
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignTutorial")
                {
                    // The clicked row becomes a 1-based mission number. For example, hovering the
                    // third row set m_iActiveCampaignMission to 2, so iMission becomes 3.
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        this.xGamestateFade.iFadeState = 1;
                        this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        this.xCampaignControls.bCampaignActive = true;
                        this.xCampaignControls.bInTutorial = true;
                        this.xCampaignControls.iMission = Menu_Main.m_iActiveCampaignMission + 1;
                        this.xSoundSystem.PlayInterfaceSound("MenuCampaign");
                        // Starting any tutorial mission records that the tutorial was entered, and
                        // writes the options file only the first time.
                        if (!xOptions.m_bHasEnteredTutorial)
                        {
                            xOptions.m_bHasEnteredTutorial = true;
                            this.SaveOptionsFile();
                        }
                    }
                }
                else if (Menu_Main.m_sSubmenu == "CampaignChallenges")
                {
                    if (this.Menu_Main.m_iChoise > 0)
                    {
                        this.xGamestateFade.iFadeState = 1;
                        this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        this.xCampaignControls.bCampaignActive = true;
                        // Same start as a tutorial mission, but with bInTutorial false and no
                        // change to the tutorial flag.
                        this.xCampaignControls.bInTutorial = false;
                        this.xCampaignControls.iMission = Menu_Main.m_iActiveCampaignMission + 1;
                        this.xSoundSystem.PlayInterfaceSound("MenuCampaign");
                    }
                }
                else if (Menu_Main.m_sSubmenu == "WannaTutorial")
                {
                    // Choice 1 starts tutorial mission 1 directly and records the tutorial as
                    // entered.
                    if (Menu_Main.m_iChoise == 1)
                    {
                        this.xGamestateFade.iFadeState = 1;
                        this.xGamestateFade.iTargetGameState = (int)GameState.gsGame;
                        this.xCampaignControls.bCampaignActive = true;
                        this.xCampaignControls.bInTutorial = true;
                        this.xCampaignControls.iMission = 1;
                        xSoundSystem.PlayInterfaceSound("MenuCampaign");
                        if (!xOptions.m_bHasEnteredTutorial)
                        {
                            xOptions.m_bHasEnteredTutorial = true;
                            SaveOptionsFile();
                        }
                    }
                    else if (Menu_Main.m_iChoise == 2)
                    {
                        // Choice 2 declines and moves to the Arcade buttons. m_iChoise and
                        // m_iSelectedLv2 are cleared because the return below skips the usual
                        // reset, so the stale choice cannot press an Arcade button on a later
                        // release. Declining also counts as having entered the tutorial, so
                        // hotspot 1 will not show the prompt again.
                        Menu_Main.m_sSubmenu = "Arcade";
                        Menu_Main.m_iChoise = 0;
                        Menu_Main.m_iSelectedLv2 = 0;
                        if (!xOptions.m_bHasEnteredTutorial)
                        {
                            xOptions.m_bHasEnteredTutorial = true;
                            SaveOptionsFile();
                        }
                        return;
                    }
                }
            }
            // m_iChoise is rebuilt on every call that gets this far. It holds the hovered
            // second-level button only while the left button is down, and 0 otherwise. The release
            // block above reads it on the next call.
            Menu_Main.m_iChoise = 0;
            if (this.xPlayerInteraction.m_bLeftMouse && this.Menu_Main.m_iMenuLevel == (int)MenuLevel.mlSecond)
            {
                Menu_Main.m_iChoise = Menu_Main.m_iSelectedLv2;
            }
            // Going back is triggered by a right click, Escape, or a left press on the second
            // level with no button under the cursor. On the first level this block changes
            // nothing.
            if (this.xPlayerInteraction.m_bRightMouseDown || xPlayerInteraction.m_bEscapeDown || this.Menu_Main.m_iMenuLevel == (int)MenuLevel.mlSecond && this.xPlayerInteraction.m_bLeftMouseDown && this.Menu_Main.m_iSelectedLv2 == 0)
            {
                if (this.Menu_Main.m_iMenuLevel == (int)MenuLevel.mlSecond)
                {
                    // Clears the shared left-button flag so that any code reading it after this
                    // method does not also treat this press as a held click.
                    xPlayerInteraction.m_bLeftMouse = false;
                    if (Menu_Main.m_sSubmenu == "Arcade" || Menu_Main.m_sSubmenu == "Skirmish" || Menu_Main.m_sSubmenu == "CampaignA" || Menu_Main.m_sSubmenu == "WannaTutorial")
                    {
                        // Top-level submenus close through a fade-out counter started at 1000.
                        // While that counter is still running, a new request is ignored, because
                        // none of the checks below match these names.
                        if (this.iMenuFadeOut <= 0)
                        {
                            this.iMenuFadeOut = 1000;
                            return;
                        }
                    }
                    // Nested submenus step back one level at once: TimeSelect to Arcade, either
                    // mission list to CampaignA, and Endless to Skirmish. Any difficulty already
                    // set is left unchanged.
                    if (Menu_Main.m_sSubmenu == "TimeSelect")
                    {
                        Menu_Main.m_sSubmenu = "Arcade";
                        return;
                    }
                    if (Menu_Main.m_sSubmenu == "CampaignTutorial" || Menu_Main.m_sSubmenu == "CampaignChallenges")
                    {
                        Menu_Main.m_sSubmenu = "CampaignA";
                        return;
                    }
                    if (Menu_Main.m_sSubmenu == "Endless")
                    {
                        Menu_Main.m_sSubmenu = "Skirmish";
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
