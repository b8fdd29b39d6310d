/*
 * Picks a help message for whatever the mouse points at during play and stores it in the tooltip
 * state shared through xPlayerInteraction.m_xToolTip. Input_ActivateTooltip runs its checks in a
 * fixed order: the town hall cursor mark or the highlighted city or outpost menu entry, then the
 * top HUD counters, then the bottom HUD buttons. Each match sets a message, a horizontal
 * orientation and a category, and a later match overwrites an earlier one. The result is stored
 * only when the caller is not in try mode or the category equals the one already shown.
 * Input_TryTooltip uses try mode and counts fade frames while nothing is stored, clearing the
 * tooltip after 40, while Input_HideToolTip clears it at once and also resets the still-mouse
 * frame count.
 */
using System;
using Microsoft.Xna.Framework;

using GameState = Dwarves.GameStateFade.GameState;
namespace Dwarves
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Returns true only when a tooltip was written to the shared state. With p_bTryToolTip
        /// false, any match is stored; with it true, a match is stored only if its category equals
        /// m_xToolTip.m_sCategory. For example, if "TopGUI" is showing and the mouse moves from the
        /// dwarf counter to the gold counter, try mode stores the gold text, but moving onto a
        /// bottom HUD button (category "BottomLeft" or similar) returns false and leaves the old
        /// text in place.
        /// </summary>
        private bool Input_ActivateTooltip(bool p_bTryToolTip)
        {
            // These three locals carry the current winner through every check below; if nothing
            // matches they stay false and empty, and the method returns false.
            bool bHoverTooltipFound = false;
            string sMessage = "";
            string sCategory = "";
            #region GeneralUI
            // Tooltips are looked up only in the in-game state; in any other state the method
            // falls straight through to return false.
            if (iGameState == (int)GameState.Game)
            {
                // The town hall hint needs no open menu, so it can never clash with the menu
                // branches below, which both require m_bInMenu.
                if (!Menu_Square.m_bInMenu && xPlayerInteraction.m_sCursorMark == "City")
                {
                    bHoverTooltipFound = true;
                    sMessage = "This is your Town Hall!\nBring up the Town Menu with the Left Mouse Button";
                    // The orientation is written straight into the shared tooltip, not into a
                    // local, so it changes even when the message is not stored later.
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                    sCategory = "Markings";
                }
                // In the city submenu a selection of 0 means no entry is highlighted and gives no
                // text; entries 1 to 6 each have their own message.
                if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "City")
                {
                    if (Menu_Square.m_iSelected != 0)
                    {
                        if (Menu_Square.m_iSelected == 1)
                        {
                            bHoverTooltipFound = true;
                            // The price is joined in from ciCostWarrior each time the text is
                            // built, so the tooltip always shows the current constant.
                            sMessage = "Train a warrior dwarf\nfor " + ciCostWarrior + " gold.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 2)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "All Warriors from this base\nwill immediately attempt to return.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 3)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Brings a random Warrior to this base.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 4)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Sends a patrolling Warrior away from this base.";
                            // Entry 4 is the only city entry whose tooltip opens to the left.
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Left";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 5)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Calls upon a Favoured Dwarf,\n if he is able.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 6)
                        {
                            bHoverTooltipFound = true;
                            // Entry 6 in the city menu has different text from entry 6 in the
                            // outpost menu further down, although entries 1 to 5 read the same in
                            // both.
                            sMessage = "There is always enough beer in\nthe Town Hall to train\nmore Digger Dwarfs!";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                    }
                }
                else if (Menu_Square.m_bInMenu && Menu_Square.m_sSubmenu == "Outpost")
                {
                    if (Menu_Square.m_iSelected != 0)
                    {
                        if (Menu_Square.m_iSelected == 1)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Train a warrior dwarf\nfor " + ciCostWarrior + " gold.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 2)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "All Warriors from this base\nwill immediately attempt to return.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 3)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Brings a random Warrior to this base.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 4)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Sends a patrolling Warrior away from this base.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Left";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 5)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Calls upon a Favoured Dwarf,\n if he is able.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 6)
                        {
                            bHoverTooltipFound = true;
                            // The per-dwarf price comes from ciCostBeer, joined in with a "G"
                            // suffix.
                            sMessage = "Toggle on and off to spawn additional Digger Dwarfs\nat this outpost for " + ciCostBeer + "G per Dwarf.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 7)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Fires all Warrior Dwarfs circling this Outpost\nto an approximate destination.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                        else if (Menu_Square.m_iSelected == 8)
                        {
                            bHoverTooltipFound = true;
                            // The training price from ciCostTraining is charged per warrior and
                            // per second, as the text states.
                            sMessage = "Slowly levels the warriors belonging to this Outpost\nfor " + ciCostTraining + "G per Warrior and second.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "CityGUI";
                        }
                    }
                }


                // Left edge of the top HUD, placed so the bar is centred: half the screen width
                // minus 620 scaled units. For example, with a 1920 wide screen and fGUIScale 1
                // this gives X = 960 - 620 = 340.
                Vector2 v2TopHUDPos = new Vector2((screenWidth / 2) - 620 * fGUIScale, 0);

                // Each counter's hover box is an offset from that left edge, starting 12 scaled
                // units from the top and 40 tall. With X = 340 at scale 1, the dwarf box spans X
                // 390 to 540 and Y 12 to 52.
                Rectangle recDwarfTT = new Rectangle((int)v2TopHUDPos.X + (int)(50 * fGUIScale), (int)(12 * fGUIScale), (int)(150 * fGUIScale), (int)(40 * fGUIScale));
                Rectangle recWarriorTT = new Rectangle((int)v2TopHUDPos.X + (int)(245 * fGUIScale), (int)(12 * fGUIScale), (int)(150 * fGUIScale), (int)(40 * fGUIScale));
                Rectangle recGoldTT = new Rectangle((int)v2TopHUDPos.X + (int)(540 * fGUIScale), (int)(12 * fGUIScale), (int)(160 * fGUIScale), (int)(40 * fGUIScale));
                Rectangle recScoreTT = new Rectangle((int)v2TopHUDPos.X + (int)(740 * fGUIScale), (int)(12 * fGUIScale), (int)(220 * fGUIScale), (int)(40 * fGUIScale));
                Rectangle recTimeElapsedTT = new Rectangle((int)v2TopHUDPos.X + (int)(1015 * fGUIScale), (int)(12 * fGUIScale), (int)(230 * fGUIScale), (int)(40 * fGUIScale));
                // The mouse position is cut to whole pixels for Rectangle.Contains, which counts
                // the left and top edges as inside but not the right and bottom ones. The chain
                // stops at the first box that matches, and a match here overwrites any menu text
                // found above.
                if (recDwarfTT.Contains(new Point((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y)))
                {
                    bHoverTooltipFound = true;
                    sMessage = "The number of Digger Dwarfs currently in play";
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                    sCategory = "TopGUI";
                }
                else if (recWarriorTT.Contains(new Point((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y)))
                {
                    bHoverTooltipFound = true;
                    sMessage = "Your number of Warriors you have, and the max amount";
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                    sCategory = "TopGUI";
                }
                else if (recGoldTT.Contains(new Point((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y)))
                {
                    bHoverTooltipFound = true;
                    sMessage = "Your current amount of Gold - the currency in 'Dwarfs'";
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                    sCategory = "TopGUI";
                }
                else if (recScoreTT.Contains(new Point((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y)))
                {
                    bHoverTooltipFound = true;
                    sMessage = "Your current Score - what matters in the Leaderboards";
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                    sCategory = "TopGUI";
                }
                else if (recTimeElapsedTT.Contains(new Point((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y)))
                {
                    bHoverTooltipFound = true;
                    sMessage = "This indicates how long a game has been played";
                    xPlayerInteraction.m_xToolTip.m_sXOrientation = "Left";
                    sCategory = "TopGUI";
                }
                // The bottom HUD buttons have tooltips only when the m_bEpicHUD option is on.
                if (xOptions.m_bEpicHUD)
                {
                    // Top-left anchor of the bottom HUD: half the screen width minus 452 scaled
                    // units across, the screen height minus 126 scaled units down. At 1920 by 1080
                    // with scale 1 this is (508, 954).
                    Vector2 v2BottomHUD = new Vector2(screenWidth / 2, screenHeight) - new Vector2(452, 126) * fGUIScale;
                    // The bottom HUD has two layouts with different button indices. Outside tower
                    // defense the pause menu is index 17; inside it, the pause menu is index 12
                    // and the tower buttons use the indices in between.
                    if (!xTowerDefense.bIsActive)
                    {
                        // m_iSelected holds the index of the highlighted bottom HUD button; it is
                        // read here and never changed.
                        if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 1)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Remove Toggle(Middle Mouse/Q)\nWhile active, you can left click on\ncreated objects to destroy them";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 2)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Dynamite(W)\nBlows up a dwarf, creating a hole.\nIf placed on the ground, \nit will detonate if a Dwarf walks over it.\nCost: " + ciCostDynamite;
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 3)
                        {
                            bHoverTooltipFound = true;
                            // Both versions call Outpost_CalculateNextCost each time the text is
                            // built, so the "next cost" part follows the current count. Dark Mode
                            // only adds the note about open 5x5 areas.
                            if (!xDifficulty.m_bDarkMode)
                                sMessage = "Outpost(E)\nOutposts increase your max amount of warriors,\nand allow you to spawn additional Digger Dwarfs.\nMust be built on a path.\nCost: " + ciCostOutpost + " (Next will cost " + Outpost_CalculateNextCost() + ")";
                            else
                                sMessage = "Outpost(E)\nOutposts increase your max amount of warriors,\nand allow you to spawn additional Digger Dwarfs.\nNOTE! You're playing in Dark Mode! \nOutposts can only be built on completely open 5x5 areas!\nCost: " + ciCostOutpost + " (Next will cost " + Outpost_CalculateNextCost() + ")";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 4)
                        {
                            bHoverTooltipFound = true;
                            // The multiplier is read from the options when the text is built, so
                            // it shows the value for the current difficulty.
                            sMessage = "Speed Up(S)\nTemporarily speeds up the action. Current speed multiplier is " + xOptions.m_fSpeedUpMultiplier + "x.\nThis differs depending on difficulty.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 5)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Time Warp(Space)\nForces time to a halt for a short duration,\nallowing you to take control of otherwise\nimpossible situations.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 6)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Show/hide the Favourite Icons.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            // Index 6 uses its own category, "LoLArrows", so in try mode it does
                            // not take over from a tooltip of another bottom HUD group.
                            sCategory = "LoLArrows";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 17)
                        {
                            bHoverTooltipFound = true;
                            sMessage = "Menu (Esc)\nOpens up the pause menu.";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 10 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 44 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 436 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 471 * fGUIScale)
                        {
                            // These three buttons have no selection index and are found by mouse
                            // position instead, with both edges counted as inside. With the anchor
                            // at (508, 954) and scale 1, the arrow box is X 944 to 979, Y 964 to
                            // 998.
                            bHoverTooltipFound = true;
                            sMessage = "Arrow(Neutral Mouse Drag)\nCreate an arrow by holding the Left Mouse Button and\ndragging the cursor in a straight line.\nCost: " + ciCostGreenArrowStart + " + " + ciCostGreenArrow + " / square";
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomMid";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 48 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 81 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 409 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 444 * fGUIScale)
                        {
                            // Same example: the wall box is X 917 to 952, Y 1002 to 1035, so it
                            // does not overlap the arrow box above it.
                            bHoverTooltipFound = true;
                            sMessage = "Wall(Shift+Left Mouse)\nPlace a wall that permanently stops water,\nslows down lava and blocks Warriors and certain enemies.\nCost: " + ciCostStoneWall;
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomMid";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 82 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 461 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 496 * fGUIScale)
                        {
                            // Same example: the solidify box is X 969 to 1004, Y 1001 to 1036, to
                            // the right of the wall box with a gap between them.
                            bHoverTooltipFound = true;
                            sMessage = "Solidify(Ctrl+Left Mouse)\nTurns soil into solid rock,\nmaking it impenetrable to almost anything\nCost: " + ciCostSolidify;
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";
                            sCategory = "BottomMid";
                        }
                    }
                    else
                    {
                        // In tower defense the found flag and orientation are set here once for
                        // any positive index, so the index branches below only choose the text and
                        // the category.
                        if (xPlayerInteraction.m_xBottomHUD.m_iSelected > 0)
                        {
                            bHoverTooltipFound = true;
                            xPlayerInteraction.m_xToolTip.m_sXOrientation = "Right";

                        }
                        if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 1)
                        {
                            sMessage = "Remove Toggle(Middle Mouse/Q)\nWhile active, you can left click on\ncreated objects to destroy them";
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 2)
                        {
                            // Tower prices come from constants on TowerDefenseControls, not from
                            // the cost constants on this class.
                            sMessage = "Arrow Tower(1)\nFires arrows at passing monsters\nCost: " + TowerDefenseControls.ciArrowTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 3)
                        {
                            sMessage = "Photon Tower(2)\nRapidly fires photon beams at passing monsters\nCost: " + TowerDefenseControls.ciPhotonTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 4)
                        {
                            sMessage = "Spike Tower(3)\nThrusts spikes from the ground on all open tiles around it.\nDamages and detects stealthed units.\nCost: " + TowerDefenseControls.ciMeleeTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 6)
                        {
                            sMessage = "Flame Tower(4)\nFires flames at passing monsters.\nCollateral damage may detect stealthed units.\nCost: " + TowerDefenseControls.ciFireTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 7)
                        {
                            sMessage = "Lich Tower(5)\nFires ghastly sludge at enemies,\nslowly draining monsters nearby\nCost: " + TowerDefenseControls.ciLichTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 8)
                        {
                            // The slow formula is part of the text only; nothing here works it
                            // out.
                            sMessage = "Spider Tower(6)\nWebs the surrounding area, slowing down any enemies who enter.\nSlow effect is (20 + 4*level) percent!\nCost: " + TowerDefenseControls.ciSpiderTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 9)
                        {
                            sMessage = "Missile Tower(7)\nBorrowed Gnomish technology. Fires missiles that\ndamages all enemies close to the blast.\nCollateral damage may detect stealthed units.\nCost: " + TowerDefenseControls.ciMissileTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 10)
                        {
                            sMessage = "Lightning Tower(8)\nBlasts passing enemies with bolts of lightning. \nDeals bonus damage to strong enemies.\nCost: " + TowerDefenseControls.ciLightningTowerCost;
                            sCategory = "BottomLeft";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 11)
                        {
                            // The same multiplier option is shown here as the tower defense speed.
                            sMessage = "Speed Up(S)\nTemporarily speeds up the action. Tower Defense speed multiplier is " + xOptions.m_fSpeedUpMultiplier + "x.";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 5)
                        {
                            // Index 5 is Time Warp in both layouts, but in this chain it is
                            // checked after index 11.
                            sMessage = "Time Warp(Space)\nForces time to a halt for a short duration,\nallowing you to take control of otherwise\nimpossible situations.";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_xBottomHUD.m_iSelected == 12)
                        {
                            sMessage = "Menu (Esc)\nOpens up the pause menu.";
                            sCategory = "BottomRight";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 10 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 44 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 436 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 471 * fGUIScale)
                        {
                            sMessage = "Arrow(Neutral Mouse Drag)\nCreate an arrow by holding the Left Mouse Button and\ndragging the cursor in a straight line.\nCost: " + ciCostGreenArrowStart + " + " + ciCostGreenArrow + " / square";
                            sCategory = "BottomMid";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 48 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 81 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 409 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 444 * fGUIScale)
                        {
                            // The wall text here talks only about slowing enemies; the other
                            // layout adds water, lava and warriors.
                            sMessage = "Wall(Shift+Left Mouse)\nPlace a wall that can slow down\nadvancing enemy units.\nCost: " + ciCostStoneWall;
                            sCategory = "BottomMid";
                        }
                        else if (xPlayerInteraction.m_v2MousePos.Y >= v2BottomHUD.Y + 47 * fGUIScale && xPlayerInteraction.m_v2MousePos.Y <= v2BottomHUD.Y + 82 * fGUIScale && xPlayerInteraction.m_v2MousePos.X >= v2BottomHUD.X + 461 * fGUIScale && xPlayerInteraction.m_v2MousePos.X <= v2BottomHUD.X + 496 * fGUIScale)
                        {
                            sMessage = "Solidify(Ctrl+Left Mouse)\nTurns soil into solid rock,\nmaking it impenetrable to almost anything\nCost: " + ciCostSolidify;
                            sCategory = "BottomMid";
                        }
                    }
                }
            }
            #endregion

            //////TIME TO SEND THE MESSAGE
            if (bHoverTooltipFound)
            {
                // This is the category gate for try mode: a non-try call always stores the match,
                // while a try call only refreshes a tooltip of the same category.
                if (!p_bTryToolTip || sCategory == xPlayerInteraction.m_xToolTip.m_sCategory)
                {
                    xPlayerInteraction.m_xToolTip.m_bTooltipActive = true;
                    // The tooltip is moved to the mouse only when its text changes. While the
                    // mouse moves within one element the text stays the same, so the tooltip stays
                    // where it first appeared.
                    if (xPlayerInteraction.m_xToolTip.m_sTooltipMessage != sMessage)
                    {
                        xPlayerInteraction.m_xToolTip.m_v2TooltipPos = xPlayerInteraction.m_v2MousePos;
                    }

                    xPlayerInteraction.m_xToolTip.m_sTooltipMessage = sMessage;
                    // Setting the fade count back to 0 on every store keeps the tooltip alive for
                    // another 40 failed tries.
                    xPlayerInteraction.m_xToolTip.m_iTooltipFade = 0;
                    // The stored category is what later try-mode calls compare against at the gate
                    // above.
                    xPlayerInteraction.m_xToolTip.m_sCategory = sCategory;
                    return true;

                }
            }
            // Reached when nothing matched, when the game is not in the play state, or when try
            // mode saw a different category.
            return false;
        }
        /// <summary>
        /// Ages the tooltip by one step each call that stores nothing. For example, a count of 39
        /// plus one miss gives 40, and the tooltip is cleared. The count keeps rising past 40 while
        /// misses go on, and the clear repeats each time.
        /// </summary>
        private void Input_TryTooltip()
        {
            // Try mode means only an element of the category already shown can refresh the tooltip
            // here; a match of another category counts as a miss.
            if (!Input_ActivateTooltip(true))
                xPlayerInteraction.m_xToolTip.m_iTooltipFade++;
            // Clearing resets position, text and the active flag, but leaves the category and the
            // fade count as they are.
            if (xPlayerInteraction.m_xToolTip.m_iTooltipFade >= 40)
            {
                xPlayerInteraction.m_xToolTip.m_v2TooltipPos = Vector2.Zero;
                xPlayerInteraction.m_xToolTip.m_sTooltipMessage = "";
                xPlayerInteraction.m_xToolTip.m_bTooltipActive = false;

            }
        }
        /// <summary>
        /// Hides the tooltip at once instead of fading it. It also resets m_iFramesMouseStill,
        /// which the fade path leaves alone, but it keeps m_sCategory, so later try-mode calls
        /// still compare against the old category.
        /// </summary>
        private void Input_HideToolTip()
        {
            xPlayerInteraction.m_xToolTip.m_v2TooltipPos = Vector2.Zero;
            xPlayerInteraction.m_xToolTip.m_sTooltipMessage = "";
            xPlayerInteraction.m_xToolTip.m_bTooltipActive = false;
            xPlayerInteraction.m_xToolTip.m_iFramesMouseStill = 0;
        }
    }
}
