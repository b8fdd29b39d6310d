/*
 * Hit-tests the mouse against screen-space GUI regions and turns numeric menu choices into
 * game-state changes. MouseOverGUI reads the cursor and button flags from xPlayerInteraction and
 * checks the top bar, the bottom HUD, the caution and warning markers, and the quest-log buttons.
 * As it goes, it writes hover and press indices into m_xBottomHUD and xSandboxControls and can
 * move v2ViewPort or change the game speed. MenuInput and MenuConfirmedInput map menu choice
 * numbers to fades, restarts, options editing and exit. The options path loads Menu_Options
 * sliders from xOptions and snapshots them with Options_Backup, then writes them back through
 * Options_Commit or reverts them with Options_Restore.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Net.NetworkInformation;



namespace Dwarves
{
    public partial class Game1 : Game
    {
        #region Menü
        // Feststellen ob Maus in das Touch-Panel des GUI liegt
        private bool MouseOverGUI()
        {
            // Any region hit below sets this to true, and nothing later in the method sets it back
            // to false, so the result is the OR of every region test.
            bool bOverGUI = false;

            Vector2 v2Centre = new Vector2(screenWidth / 2, screenHeight / 2);

            // Height of the top hot strip in unscaled pixels, multiplied by fGUIScale below. It is
            // 55 normally, 100 in the sandbox with no submenu open, and 185 with a submenu open.
            // For example, at fGUIScale 0.5 with a submenu open, the strip covers Y below 92.5.
            int maxHeight = 55;
            if (xSandboxControls.bSandboxActive)
            {
                // If an item is chosen but the cursor no longer carries the "Sandbox" marker set
                // further down, the item choice is dropped so the two stay in step.
                if (xSandboxControls.iChosenItem != 0)
                {
                    if (!(Menu_Square.m_sOnCursor == "Sandbox"))
                        xSandboxControls.iChosenItem = 0;
                }

                if (xSandboxControls.iChosenSubmenu == 0)
                    maxHeight = 100;
                else
                    maxHeight = 185;
            }

            // The top strip is 1450 scaled pixels wide, centred on the screen centre.
            if(xPlayerInteraction.m_v2MousePos.Y < maxHeight * fGUIScale)
            {
                if(xPlayerInteraction.m_v2MousePos.X >= v2Centre.X - 725 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Centre.X + 725 * fGUIScale)
                {
                    bOverGUI = true;   
                }
            }

            // Top-left corner of a 904 by 126 unscaled bottom panel, centred horizontally and
            // resting on the bottom edge. At 1920x1080 and fGUIScale 1 this is (508, 954).
            Vector2 v2GuiPos = new Vector2(screenWidth / 2, screenHeight) - new Vector2(452, 126) * fGUIScale;
            float fFavouriteExtraHeight = 0;
            // With the favourites row raised, the bottom hot zone starts 43 pixels higher so it
            // covers the favourite slots at offset -36. These -10 and -43 margins are not
            // multiplied by fGUIScale.
            if (xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp)
                fFavouriteExtraHeight = -43;
            if (xPlayerInteraction.m_v2MousePos.Y > v2GuiPos.Y - 10 + fFavouriteExtraHeight)
            {

                if (xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 904 * fGUIScale)
                {
                    bOverGUI = true;
                }
            }

            #region Buttons to Dwarfs Lost and/or Caution Signals
            // Marker and quest-button tests use this copy of the cursor position.
            Vector2 v2TempMousePos = xPlayerInteraction.m_v2MousePos;
            int iRun;
            Vector2 v2CautionPos;
            // Each marker is hit inside an open ±30-pixel unscaled square around its screen
            // position. Lists are walked from the end, and the first hit that sees a left-button
            // release jumps the view and stops that loop.
            for (iRun = lDwarf.Count() - 1; iRun >= 0; iRun--)
            {
                v2CautionPos = lDwarf[iRun].m_v2CautionOnScreen;
                if (v2TempMousePos.X > v2CautionPos.X - 30 && v2TempMousePos.X < v2CautionPos.X + 30
                    && v2TempMousePos.Y > v2CautionPos.Y - 30 && v2TempMousePos.Y < v2CautionPos.Y + 30)
                {
                    bOverGUI = true;
                    if (xPlayerInteraction.m_bLeftMouseUp)
                    {
                        // Clearing the release flag consumes the click, so the grass and warning
                        // loops that still run below cannot also move the view on the same
                        // release.
                        xPlayerInteraction.m_bLeftMouseUp = false;
                        // The view target is the marker's world position multiplied by 58.
                        v2ViewPort = lDwarf[iRun].m_v2Position * 58f;
                        break;
                    }
                }
                
            }
            // Same test and jump as for the dwarves, applied to growing grass markers.
            for (iRun = lGrowingGrass.Count() - 1; iRun >= 0; iRun--)
            {
                v2CautionPos = lGrowingGrass[iRun].m_v2CautionOnScreen;
                if (v2TempMousePos.X > v2CautionPos.X - 30 && v2TempMousePos.X < v2CautionPos.X + 30
                    && v2TempMousePos.Y > v2CautionPos.Y - 30 && v2TempMousePos.Y < v2CautionPos.Y + 30)
                {
                    bOverGUI = true;
                    if (xPlayerInteraction.m_bLeftMouseUp)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;
                        v2ViewPort = lGrowingGrass[iRun].m_v2Position * 58f;
                        break;
                    }
                }
            }
            // Warnings use their current on-screen position rather than a separate caution
            // position.
            for (iRun = lWarning.Count() - 1; iRun >= 0; iRun--)
            {
                v2CautionPos = lWarning[iRun].m_v2CurrentScreenPos;
                if (v2TempMousePos.X > v2CautionPos.X - 30 && v2TempMousePos.X < v2CautionPos.X + 30
                    && v2TempMousePos.Y > v2CautionPos.Y - 30 && v2TempMousePos.Y < v2CautionPos.Y + 30)
                {
                    bOverGUI = true;
                    if (xPlayerInteraction.m_bLeftMouseUp)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;
                        v2ViewPort = lWarning[iRun].m_v2Position * 58f;
                        // Clicking a warning also sets its counter to 120 below the configured
                        // display time. For example, a display time of 600 gives 480.
                        lWarning[iRun].m_iCounter = (int)xOptions.m_fWarningDisplayTime - 120;
                        break;
                    }
                }
            }
            #endregion

            if (bOverGUI)
            {
                // Indices are only refreshed when the press began on the GUI or the left button is
                // up. A drag that started in the world and passes over the HUD leaves m_iSelected
                // and m_iPressed as they were.
                if (xPlayerInteraction.m_bMouseDownOnGui || !xPlayerInteraction.m_bLeftMouse)
                {
                    // The index starts at 0 (none) and the first matching rectangle in the else-if
                    // chain wins. Where rectangles overlap, order decides: 18 (X 400–450, Y 40–90)
                    // and 20 (X 425–475, Y 0–50) share X 425–450, Y 40–50, and 18 takes it.
                    xPlayerInteraction.m_xBottomHUD.m_iSelected = 0;
                    // Mittlere Buttons im Sandkasten HUD
                    if (!xTowerDefense.bIsActive)
                    {
                        // Offsets are unscaled pixels from v2GuiPos, scaled by fGUIScale. This
                        // layout uses indices 1–6 and 17–20, and the favourites use 7–16.
                        if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 57 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 97 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 123 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 163 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 1;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 50 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 94 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 190 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 244 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 2;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 45 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 110 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 259 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 326 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 3;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 52 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 105 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 672 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 727 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 4;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 46 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 108 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 587 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 651 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 5;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 5 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 41 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 130 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 172 * fGUIScale
                         || xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 5 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 41 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 730 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 772 * fGUIScale
                        )
                        {
                            // Index 6 matches either of two equal 42 by 36 rectangles at X 130–172
                            // and X 730–772. Because && binds tighter than ||, each side of the ||
                            // is a complete rectangle test.
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 6;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 54 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 103 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 750 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 790 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 17;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 40 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 90 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 400 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 450 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 18;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 40 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 90 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 455 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 500 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 19;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 0 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 50 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 425 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 475 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 20;
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_bFavouritesUp)
                        {
                            #region iRun Favourites
                            // Ten 32-pixel-wide slots sit above the panel at Y -36 to -4. Slot
                            // centres are 190 + 50·iRun, with 75 added from the sixth slot on. For
                            // example, iRun 5 is centred at 515 and spans 499–531. Slots are
                            // spaced 50 apart, so at most one matches, and it yields index 7 +
                            // iRun.
                            for (iRun = 0; iRun < 5 + 5; iRun++)
                            {
                                float fExtraX = 0;
                                if (iRun >= 5) fExtraX = 75;
                                if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + (-36) * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + (-4) * fGUIScale
                                    && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + (190 + (50 * iRun) + fExtraX - 16) * fGUIScale
                                    && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + (190 + (50 * iRun) + fExtraX + 16) * fGUIScale)
                                {
                                    xPlayerInteraction.m_xBottomHUD.m_iSelected = 7 + iRun;
                                }
                            }
                            #endregion
                        }
                    }
                    // TD HUD
                    else
                    {
                        // The tower-defense bottom HUD has its own layout. It uses indices 1–4 and
                        // 6–12, never 5. Buttons 2–4, 6 and 7–10 are 63 wide on a 67-pixel step.
                        if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 75 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 115 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 75 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 115 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 1;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 136 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 199 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 2;
                        } 
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 203 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 266 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 3;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 270 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 333 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 4;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 337 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 400 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 6;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 537 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 600 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 7;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 604 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 667 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 8;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 671 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 734 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 9;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 109 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 738 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 801 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 10;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 53 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 110 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 824 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 880 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 11;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2GuiPos.Y + 75 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2GuiPos.Y + 115 * fGUIScale
                            && xPlayerInteraction.m_v2MousePos.X >= v2GuiPos.X + 17 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2GuiPos.X + 67 * fGUIScale)
                        {
                            xPlayerInteraction.m_xBottomHUD.m_iSelected = 12;
                        }
                    }

                    // Sandbox
                    if (xSandboxControls.bSandboxActive)
                    {


                        // Sandbox tab row: five 175-wide tabs from X+35 to X+910, in a 30-pixel
                        // strip above Y. At width 1920 and scale 1, tab 1 spans X 425–600 and Y
                        // 70–100. Shared edges go to the earlier tab because of the else-if order.
                        Vector2 v2Pos = new Vector2(screenWidth / 2 - 570 * fGUIScale, 100 * fGUIScale);

                        if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y - 30 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y
                            && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X + 35 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 210 * fGUIScale)
                        {
                            xSandboxControls.iSelectedSubmenu = 1;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y - 30 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y
                            && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X + 210 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 385 * fGUIScale)
                        {
                            xSandboxControls.iSelectedSubmenu = 2;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y - 30 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y
                            && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X + 385 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 560 * fGUIScale)
                        {
                            xSandboxControls.iSelectedSubmenu = 3;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y - 30 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y
                            && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X + 560 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 735 * fGUIScale)
                        {
                            xSandboxControls.iSelectedSubmenu = 4;
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y - 30 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y
                            && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X + 735 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 910 * fGUIScale)
                        {
                            xSandboxControls.iSelectedSubmenu = 5;
                        }
                        else xSandboxControls.iSelectedSubmenu = 0;

                        // The item index is cleared on every pass and only recomputed while a
                        // submenu is open, so 0 means no item is under the cursor.
                        xSandboxControls.iSelectedItem = 0;

                        if (xSandboxControls.iChosenSubmenu != 0)
                        {
                            // Thirteen 65-pixel squares on a 69-pixel step, starting 458 left of
                            // centre at Y 104–169 (scaled). At width 1920 and scale 1, item 1
                            // spans X 502–567. The item number stored is iRun + 1.
                            for (iRun = 0; iRun < 13; iRun++)
                            {
                                v2Pos = new Vector2(screenWidth / 2 + (-458 + 69 * iRun) * fGUIScale, 104 * fGUIScale);

                                if (xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y + 65 * fGUIScale
                                    && xPlayerInteraction.m_v2MousePos.X >= v2Pos.X && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 65 * fGUIScale)
                                {
                                    xSandboxControls.iSelectedItem = iRun + 1;
                                }
                            }
                        }

                        // Hovering item 7 of submenu 1 adds 100 gold on every call made while the
                        // mouse is held on the GUI. Otherwise it clears the chosen item and the
                        // cursor marker, so this item never stays chosen.
                        if(xSandboxControls.iChosenSubmenu == 1 && xSandboxControls.iSelectedItem == 7)
                        {
                            if (xPlayerInteraction.m_bMouseDownOnGui)
                            {
                                resources.AddGold(100);
                            }
                            else
                            {
                                xSandboxControls.iChosenItem = 0;
                                Menu_Square.m_sOnCursor = "";
                            }
                        }

                        // Click
                        if (xPlayerInteraction.m_bNewMouseDownOnGui)
                        {
                            // This runs only on a fresh press. Pressing the open tab closes it.
                            // When no tab is open and none is hovered, 0 equals 0, so the press
                            // still clears the cursor marker.
                            if (xSandboxControls.iSelectedSubmenu == xSandboxControls.iChosenSubmenu)
                            {
                                xSandboxControls.iChosenSubmenu = 0;
                                Menu_Square.m_sOnCursor = "";
                            }
                            else if(!(xSandboxControls.iSelectedSubmenu == 0))
                            {
                                if(xSandboxControls.iSelectedSubmenu == 5)
                                {
                                    // Tab 5 opens no submenu. It sets iMainMenu to 10, restarts
                                    // iMenuFade, and copies the live game settings into
                                    // xSandboxControls.xSettings for that screen.
                                    iMainMenu = 10;
                                    iMenuFade = 0;

                                    xSandboxControls.xSettings.enDifficulty = xDifficulty.m_enDifficulty;
                                    xSandboxControls.xSettings.bInvincibleTown = xSandboxControls.bInvincibleAgainstEnemies;
                                    xSandboxControls.xSettings.bGenerateMinerals = xSandboxControls.bGenerateMinerals;
                                    xSandboxControls.xSettings.bGenerateCaves = xSandboxControls.bGenerateCaves;
                                    // Flow speeds become 0–1 slider positions as (current − min) /
                                    // (max − min), computed in float. For example, min 2, max 10
                                    // and current 6 give 0.5.
                                    xSandboxControls.xSettings.fSliderWaterSpeed = (float)(ciWaterFlowSpeed - xSandboxControls.xSettings.ciMinWaterFlowSpeed) / (xSandboxControls.xSettings.ciMaxWaterFlowSpeed - xSandboxControls.xSettings.ciMinWaterFlowSpeed);
                                    xSandboxControls.xSettings.fSliderLavaSpeed = (float)(ciLavaFlowSpeed - xSandboxControls.xSettings.ciMinLavaFlowSpeed) / (xSandboxControls.xSettings.ciMaxLavaFlowSpeed - xSandboxControls.xSettings.ciMinLavaFlowSpeed);
                                }
                                else
                                {
                                    xSandboxControls.iChosenSubmenu = xSandboxControls.iSelectedSubmenu;
                                    xSandboxControls.iChosenItem = 0;
                                    Menu_Square.m_sOnCursor = "";
                                }
                            }
                            // This test uses iChosenSubmenu after any change above. A tab click
                            // leaves iSelectedItem at 0, because the tab row and the item row do
                            // not overlap, so switching tabs ends with no item chosen.
                            if(!(xSandboxControls.iChosenSubmenu == 0))
                            {
                                // Pressing the chosen item again deselects it. Choosing another
                                // item sets the "Sandbox" cursor marker that the check near the
                                // top of the method depends on.
                                if (xSandboxControls.iChosenItem == xSandboxControls.iSelectedItem)
                                {
                                    xSandboxControls.iChosenItem = 0;
                                    Menu_Square.m_sOnCursor = "";
                                }
                                else if (!(xSandboxControls.iSelectedItem == 0))
                                {
                                    xSandboxControls.iChosenItem = xSandboxControls.iSelectedItem;
                                    Menu_Square.m_sOnCursor = "Sandbox";
                                }
                            }
                        }
                    }
            
                    // While held on the GUI, the pressed index mirrors the hovered one. Holding
                    // the speed-up button (4 in sandbox, 11 in tower defense) sets the game speed
                    // to the multiplier and zeroes the slow-down progress on every call.
                    if (xPlayerInteraction.m_bMouseDownOnGui)
                    {
                        xPlayerInteraction.m_xBottomHUD.m_iPressed = xPlayerInteraction.m_xBottomHUD.m_iSelected;
                            if (xPlayerInteraction.m_xBottomHUD.m_iPressed == 4 && !xTowerDefense.bIsActive
                                || xPlayerInteraction.m_xBottomHUD.m_iPressed == 11 && xTowerDefense.bIsActive)
                            {
                                xOptions.m_fGameSpeed = xOptions.m_fSpeedUpMultiplier;
                                xPlayerInteraction.m_fSlowDownProgress = 0;
                            }
                    }
                    else
                    {
                        xPlayerInteraction.m_xBottomHUD.m_iPressed = 0;
                    }
                }
            }
            else
            {
                // Leaving the GUI clears both bottom-HUD indices.
                xPlayerInteraction.m_xBottomHUD.m_iSelected = 0;
                xPlayerInteraction.m_xBottomHUD.m_iPressed = 0;
            }

            if (!bOverGUI)
            {
                // Sandbox hover is cleared here, before the quest buttons are tested. Hovering a
                // quest button therefore makes the method return true without restoring any HUD or
                // sandbox hover.
                xSandboxControls.iSelectedSubmenu = 0;
                xSandboxControls.iSelectedItem = 0;
            }

            // Touch Quest Log
            {
                // Half-extent of 78 / 2 · 0.5 = 19.5, giving a 39-pixel square around each button
                // centre that is not multiplied by fGUIScale.
                Vector2 v2QuestButtonSize = new Vector2(78, 78) / 2;
                v2QuestButtonSize *= 0.5f;

                for (iRun = 0; iRun < xCampaignControls.lxQuestLog.Count; iRun++)
                {
                    Vector2 v2QuestButtonCentre = xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.v2Position;

                    if (v2TempMousePos.X > v2QuestButtonCentre.X - v2QuestButtonSize.X
                        && v2TempMousePos.Y > v2QuestButtonCentre.Y - v2QuestButtonSize.Y
                        && v2TempMousePos.X < v2QuestButtonCentre.X + v2QuestButtonSize.X
                        && v2TempMousePos.Y < v2QuestButtonCentre.Y + v2QuestButtonSize.Y)
                    {
                        xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.bSelected = true;

                        // bDown follows the raw left-button state only while the button is
                        // hovered. Outside it, both flags are cleared.
                        if (xPlayerInteraction.m_bLeftMouse)
                            xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.bDown = true;
                        else
                            xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.bDown = false;

                        bOverGUI = true;
                    }
                    else
                    {
                        xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.bSelected = false;
                        xCampaignControls.lxQuestLog[iRun].xQuestInfoButton.bDown = false;
                    }
                }
            }

            // True if the cursor was over any top, bottom, marker or quest-button region.
            return bOverGUI;
        }
        
        
        /// <summary>
        /// Only choice 2 (restart) is handled. The difficulty from xOptions.m_sDifficulty is
        /// applied before RestartLevel, a menu fade-out is started, the game fades to state 1, and
        /// the confirmation flag is reset to -1.
        /// </summary>
        private void MenuConfirmedInput(int p_iChoice)
        {
            if(p_iChoice == 2)
            {            
                SetDifficulty(xOptions.m_sDifficulty);
                iMenuFadeOut = 1000;
                xCampaignControls.RestartLevel();

                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 1;

                Menu_Pause.m_iUSure = -1;
            }
        }
        
        private void MenuInput(int p_iChoice)
        {
            // Every choice is ignored while a menu fade-out is in progress, meaning iMenuFadeOut
            // is anything other than -1.
            if (iMenuFadeOut != -1) return;

            if (p_iChoice == 1 || p_iChoice == 6) // Resume
            {
                iMenuFadeOut = 1000;
            }
            if (p_iChoice == 2) // Restart
            {
                // Restart only raises the confirmation prompt. The actual restart happens in
                // MenuConfirmedInput.
                Menu_Pause.m_iUSure = 2;
                
            }
            if (p_iChoice == 3) // Options
            {
                // Options are shown as 0–1 slider fractions. The conversions here are the inverses
                // of those in Options_Commit.
                Menu_Options.m_bFullscreen = graphics.IsFullScreen;
                if (xOptions.m_bShowTooltips)
                {
                    // A tooltip delay of 30–150 maps to 0–1, so 90 gives 0.5. With tooltips off
                    // the slider shows 1, which Options_Commit turns back into a delay of 150.
                    Menu_Options.m_fSliderTooltip = (xOptions.m_iTooltipDelay - 30f) / 120f;
                }
                else
                {
                    Menu_Options.m_fSliderTooltip = 1;
                }

                // A warning time of 60–3600 maps to 0–1. For example, 1830 gives 0.5.
                Menu_Options.m_fSlideWarningTime = (xOptions.m_fWarningDisplayTime - 60f) / 3540f; // 0to3600 runterskewen

                Menu_Options.m_bColorblind = xOptions.m_bColorblind;

                Menu_Options.m_bUseCarnivalTiles = xOptions.m_bUseCarnivalTiles;

                Menu_Options.bLeftHandedMouse = xOptions.m_bLeftHanded;

                // m_fZoomOutMax is stored as a reciprocal: 1 / m_fZoomOutMax between 4 and 10 maps
                // to 0–1. For example, 0.2 gives (5 − 4) / 6 ≈ 0.167.
                Menu_Options.m_fSlideSpeedBost = (1 / xOptions.m_fZoomOutMax - 4) / 6; // von 4 bis 10, also /6

                // The snapshot taken here is what the abort choice 12 later restores.
                Options_Backup();

                xGamestateFade.iTargetGameState = 5;
                xGamestateFade.iFadeState = 1;
            }
            if (p_iChoice == -1) // Zurück
            {
                // Back goes through SwitchState(3) rather than setting the fade fields directly.
                xGamestateFade.SwitchState(3);
            }
            if (p_iChoice == 7) // Sandbox
            {

                // Unlike the confirmed restart, this path sets iMainMenu to 0 and starts no
                // iMenuFadeOut.
                SetDifficulty(xOptions.m_sDifficulty);

                iMainMenu = 0;

                xCampaignControls.RestartLevel();

                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 1;
            }
            if (p_iChoice == 4 || p_iChoice == 8) // Quit O 
            {
                iMainMenu = 0;

                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 0;
                // Quitting to state 0 replaces the campaign controls with a fresh instance built
                // from xSpeeches.dxSpeeches, discarding the old one along with its quest log.
                xCampaignControls = new CampaignControls(xSpeeches.dxSpeeches);
            }
            // Choices 5 and 9 close the game only when bNoExit is false. Otherwise they do
            // nothing.
            if (bNoExit == false)
            {
                if (p_iChoice == 5 || p_iChoice == 9)
                {
                    this.Exit();
                }
            }
            // Commits the slider values to xOptions, saves them, and fades back to the state
            // recorded in Menu_Options.m_iSource.
            if (p_iChoice == 10) // Options Save and Go Solo
            {
                Options_Commit();
                SaveOptionsFile();

                xGamestateFade.iTargetGameState = Menu_Options.m_iSource;
                xGamestateFade.iFadeState = 1;
            }
            if (p_iChoice == 11) // Options Save and Stay
            {
                Options_Commit();
                SaveOptionsFile();
            }
            if (p_iChoice == 12) // Options Abort
            {
                // Reverts to the last Options_Backup snapshot and returns to the source state
                // without saving.
                Options_Restore();

                xGamestateFade.iTargetGameState = Menu_Options.m_iSource;
                xGamestateFade.iFadeState = 1;
            }
        }
        
        #endregion
        
        #region Funktionen

        public int Outpost_CalculateNextCost()
        {
            // Holds the difficulty-scaled cost before the cap below is applied.
            int iReturn = 0;

            // Cost depends on difficulty. Above 1 it doubles, at 1 it is 1.5 times (through
            // TruncateToPowerOfTen), and at 0 it adds 250. With a base of 1000 at difficulty 0 the cost
            // is 1250.
            if ((int)xDifficulty.m_enDifficulty > 1)            
                iReturn = ciCostOutpost * 2;            
            else if ((int)xDifficulty.m_enDifficulty > 0)            
                iReturn = TordavoMath.TruncateToPowerOfTen(ciCostOutpost * 1.5, 2);                        
            else            
                iReturn = ciCostOutpost + 250;
            
            // The cap grows by 2500 per difficulty step: 2500 at difficulty 0 and 7500 at
            // difficulty 2. A hypothetical ciCostOutpost of 5000 at difficulty 2 would give 10000
            // and be cut to 7500.
            if (iReturn > 2500 + (int)xDifficulty.m_enDifficulty * 2500)
                iReturn = 2500 + (int)xDifficulty.m_enDifficulty * 2500;
            
            return iReturn;
        }

        #endregion


        #region Options Load & save
        /// <summary>
        /// Writes the Menu_Options values back into xOptions, applies window changes, recomputes
        /// the GUI scales, and refreshes the backup so a later abort returns to these committed
        /// values.
        /// </summary>
        public void Options_Commit()
        {
            // The mouse-switch flag is raised only when the handedness actually changes.
            if (xOptions.m_bLeftHanded != Menu_Options.bLeftHandedMouse)
            {
                xOptions.m_bLeftHanded = Menu_Options.bLeftHandedMouse;
                xPlayerInteraction.m_bJustSwitchedMouseSetting = true;
            }

            // The int cast truncates. A slider at 0.499 gives 89.88, which becomes 89.
            xOptions.m_iTooltipDelay = (int)(Menu_Options.m_fSliderTooltip * 120 + 30);

            
            xOptions.m_fWarningDisplayTime = Menu_Options.m_fSlideWarningTime * 3540f + 60;
            // The scale ranges from 0.5 to 2.0. For example, a slider at 0.33 gives 0.995, which
            // rounds to 1.0.
            xOptions.m_fWarningDisplayScale = (float)Math.Round(Menu_Options.m_fSlideWarningSize * 1.5f + 0.5f, 1); // Runden für eine schöne Scale 

            xOptions.m_bColorblind = Menu_Options.m_bColorblind;

            xOptions.m_bUseCarnivalTiles = Menu_Options.m_bUseCarnivalTiles;

            // Inverse of the mapping used when the options screen opens: a slider at 0 gives 1/4,
            // and at 1 it gives 1/10.
            xOptions.m_fZoomOutMax = 1f / (Menu_Options.m_fSlideSpeedBost * 6 + 4);

            if (bCanPlayVideo)
            {
                xVideoPlayer.Volume = xOptions.m_fVoiceVolume;
            }
            
            // Re-snapshotting here is what makes choice 11 ("save and stay") survive a later
            // abort.
            Options_Backup();
            
            // The graphics device is only touched if the fullscreen flag or the screen size
            // differs from the preferred back buffer. Afterwards the size is read back from the
            // actual back buffer.
            if (Menu_Options.m_bFullscreen != graphics.IsFullScreen
                || this.screenHeight != graphics.PreferredBackBufferHeight
                || this.screenWidth != graphics.PreferredBackBufferWidth)
            {
                graphics.IsFullScreen = Menu_Options.m_bFullscreen;
                graphics.ApplyChanges();

                screenHeight = graphics.GraphicsDevice.PresentationParameters.BackBufferHeight;
                screenWidth = graphics.GraphicsDevice.PresentationParameters.BackBufferWidth;
            }

            // The GUI shrinks in proportion below a width of 1280, then is multiplied by 0.5 + 0.5
            // · m_fGUIScale. For example, width 960 gives 0.75 at m_fGUIScale 1 and 0.375 at 0.
            fGUIScale = 1;

            if (screenWidth < 1280)
                fGUIScale = screenWidth / 1280f;
            
            // Größe
            fGUIScale *= 0.5f + xOptions.m_fGUIScale * 0.5f;

            // This ratio has no clamp and exceeds 1 above a width of 1280.
            fScaleVs1280p = screenWidth / 1280f;

        }

        /// <summary>
        /// Copies the listed xOptions fields one by one into xBackupOptions. A setting not copied
        /// here has no saved value to revert to.
        /// </summary>
        public void Options_Backup()
        {
            xBackupOptions.m_fLeftStickSpeed = xOptions.m_fLeftStickSpeed;
            xBackupOptions.m_fRightStickSpeed = xOptions.m_fRightStickSpeed;
            xBackupOptions.m_fPadSpeed = xOptions.m_fPadSpeed;
            xBackupOptions.m_sDifficulty = xOptions.m_sDifficulty;
            xBackupOptions.m_fGameSpeed = xOptions.m_fGameSpeed;
            xBackupOptions.m_fWarningDisplayScale = xOptions.m_fWarningDisplayScale;
            xBackupOptions.m_fWarningDisplayTime = xOptions.m_fWarningDisplayTime;
            xBackupOptions.m_v2WarningDisplayPosition = xOptions.m_v2WarningDisplayPosition;
            xBackupOptions.m_bArrowDragHelpersOrigin = xOptions.m_bArrowDragHelpersOrigin;
            xBackupOptions.m_bArrowDragHelpersEnd = xOptions.m_bArrowDragHelpersEnd;
            xBackupOptions.m_bShowTooltips = xOptions.m_bShowTooltips;
            xBackupOptions.m_bEpicHUD = xOptions.m_bEpicHUD;
            xBackupOptions.m_iTooltipDelay = xOptions.m_iTooltipDelay;
            xBackupOptions.m_fMasterVolume = xOptions.m_fMasterVolume;
            xBackupOptions.m_fVoiceVolume = xOptions.m_fVoiceVolume;
            xBackupOptions.m_fMusicVolume = xOptions.m_fMusicVolume;
            xBackupOptions.m_fFxVolume = xOptions.m_fFxVolume;
            xBackupOptions.m_bPlayWarningTunes = xOptions.m_bPlayWarningTunes;
            xBackupOptions.m_fDecorations = xOptions.m_fDecorations;
            xBackupOptions.m_fGUIScale = xOptions.m_fGUIScale;
            xBackupOptions.m_fZoomOutMax = xOptions.m_fZoomOutMax;
            xBackupOptions.m_bShowTips = xOptions.m_bShowTips;
            xBackupOptions.m_bColorblind = xOptions.m_bColorblind;
            xBackupOptions.m_bUseCarnivalTiles = xOptions.m_bUseCarnivalTiles;
        }
        #endregion

    }
}
