/*
 * Turns one frame of gamepad, keyboard and mouse input into game actions. The gamepad is read for
 * the player stored in xControllingPlayer. Pad buttons are turned into edge flags on
 * xPlayerInteraction: each call first clears the Down/Up flags, then sets one only on the call
 * where a button changes state, so later code in the same call reacts once per press or release.
 * iGameState and iMainMenu choose which blocks run. States -1 and 0 only react to Start, the pause
 * menus in states 1 and 2 are driven by the mouse, and with iMainMenu at 0 the pad moves the
 * camera, zoom and cursor and buys walls, solidified rock, dynamite and arrows. Every purchase
 * checks resources.GetGold first, pays with a negative AddGold and shows the amount with a RedCoin
 * effect at the cursor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Dwarves
{
    //----------------------
    // The Game1.cs file defines the main game itself: mostly update/draw loops and object processing.
    //----------------------
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Each block reads and writes fields that persist between calls (held flags, m_bLeftMouse,
        /// m_bArrowDrag, Menu_Square and Menu_Pause), so the order of blocks in this method
        /// matters: a later block sees the changes an earlier one made in the same call.
        /// </summary>
        private void UpdateInput360()
        {
            // Pause via failed focus
            if (!this.IsActive && iGameState == 1 && iMainMenu == 0) { iMainMenu = 1; }

            // Read the controller state
            GamePadState cs = GamePad.GetState(xControllingPlayer);

            // The keyboard is only checked for Escape, which opens a pause menu, and Enter, which
            // triggers UltraRestartEnd in state 2.
            KeyboardState ks = Keyboard.GetState();

            // The mouse drives only the pause menus: hover hit tests, click detection and the
            // scroll wheel.
            MouseState newMouseState = Mouse.GetState();

            // A click counts on the release, not the press. The press handlers further down set
            // m_bLeftMouse, and clearing it here makes the click fire only once. Because the press
            // is recorded later in the method, a press and its release are always seen on
            // different calls.
            bool bLeftClick = false;
            if (newMouseState.LeftButton == ButtonState.Released && (xPlayerInteraction).m_bLeftMouse) { bLeftClick = true; (xPlayerInteraction).m_bLeftMouse = false; }

            // Normalize the left thumb stick
            Vector2 v2LeftStickNormal = new Vector2(cs.ThumbSticks.Left.X, 
                cs.ThumbSticks.Left.Y * -1);

            // Normalize the right thumb stick
            Vector2 v2RightStickNormal = new Vector2(cs.ThumbSticks.Right.X,
                cs.ThumbSticks.Right.Y * -1);

            // Adding a small delay to the DPAD as how-to-play participants found
            // difficulty in navigating menus without it. Most likely due to 360
            // emulator control noise, but slowing things down for those without
            // the hardware isn't a bad idea anyway.
            (xPlayerInteraction).m_f360DPadDelay += 1 * (xOptions).m_fGameSpeed;

            (xPlayerInteraction).m_b360AUp = false;
            (xPlayerInteraction).m_b360BUp = false;
            (xPlayerInteraction).m_b360XUp = false;
            (xPlayerInteraction).m_b360YUp = false;
            (xPlayerInteraction).m_b360ADown = false;
            (xPlayerInteraction).m_b360BDown = false;
            (xPlayerInteraction).m_b360XDown = false;
            (xPlayerInteraction).m_b360YDown = false;
            (xPlayerInteraction).m_b360YDown = false;
            (xPlayerInteraction).m_b360StartDown = false;
            (xPlayerInteraction).m_b360BackDown = false;
            (xPlayerInteraction).m_b360LShoulderDown = false;
            (xPlayerInteraction).m_b360RShoulderDown = false;

            // The Down/Up flags were cleared just above, so each comparison of the live button
            // against its stored held flag yields one edge. For example, if A is held for three
            // calls, ADown is true on the first call only, and AUp is true only on the call where
            // A is let go.
            if (cs.Buttons.A == ButtonState.Released)
            {
                if ((xPlayerInteraction).m_b360A) { (xPlayerInteraction).m_b360AUp = true; }
                (xPlayerInteraction).m_b360A = false;
            }
            else { if (!(xPlayerInteraction).m_b360A) { (xPlayerInteraction).m_b360ADown = true; } (xPlayerInteraction).m_b360A = true; }
            // B, X and Y follow the same pattern as A, recording both press and release edges.
            if (cs.Buttons.B == ButtonState.Released)
            {
                if ((xPlayerInteraction).m_b360B) { (xPlayerInteraction).m_b360BUp = true; }
                (xPlayerInteraction).m_b360B = false;
            }
            else { if (!(xPlayerInteraction).m_b360B) { (xPlayerInteraction).m_b360BDown = true; } (xPlayerInteraction).m_b360B = true; }
            if (cs.Buttons.X == ButtonState.Released)
            {
                if ((xPlayerInteraction).m_b360X) { (xPlayerInteraction).m_b360XUp = true; }
                (xPlayerInteraction).m_b360X = false;
            }
            else { if (!(xPlayerInteraction).m_b360X) { (xPlayerInteraction).m_b360XDown = true; } (xPlayerInteraction).m_b360X = true; }
            if (cs.Buttons.Y == ButtonState.Released)
            {
                if ((xPlayerInteraction).m_b360Y) { (xPlayerInteraction).m_b360YUp = true; }
                (xPlayerInteraction).m_b360Y = false;
            }
            else { if (!(xPlayerInteraction).m_b360Y) { (xPlayerInteraction).m_b360YDown = true; } (xPlayerInteraction).m_b360Y = true; }
            // Start, Back and the shoulders record only press edges. Their held flags are still
            // cleared on release so that the next press produces a new Down edge.
            if (cs.Buttons.Start == ButtonState.Released) { (xPlayerInteraction).m_b360Start = false; }
            else { if (!(xPlayerInteraction).m_b360Start) { (xPlayerInteraction).m_b360StartDown = true; } (xPlayerInteraction).m_b360Start = true; }
            if (cs.Buttons.Back == ButtonState.Released) { (xPlayerInteraction).m_b360Back = false; }
            else { if (!(xPlayerInteraction).m_b360Back) { (xPlayerInteraction).m_b360BackDown = true; } (xPlayerInteraction).m_b360Back = true; }
            if (cs.Buttons.LeftShoulder == ButtonState.Released) { (xPlayerInteraction).m_b360LShoulder = false; }
            else { if (!(xPlayerInteraction).m_b360LShoulder) { (xPlayerInteraction).m_b360LShoulderDown = true; } (xPlayerInteraction).m_b360LShoulder = true; }
            if (cs.Buttons.RightShoulder == ButtonState.Released) { (xPlayerInteraction).m_b360RShoulder = false; }
            else { if (!(xPlayerInteraction).m_b360RShoulder) { (xPlayerInteraction).m_b360RShoulderDown = true; } (xPlayerInteraction).m_b360RShoulder = true; }

            // In state -1, pressing Start moves iStateProgressB forward to 180 if it has not yet
            // reached it. The Start edge is cleared so that the same press is used only once.
            if (iGameState == -1 && (xPlayerInteraction).m_b360StartDown && iStateProgressB < 180) { iStateProgressB = 180; (xPlayerInteraction).m_b360StartDown = false; }

            // StartDown must be cleared after entering state 1. Otherwise the state-1 block
            // further down in this same call would see the press and open the pause menu straight
            // away.
            if (iGameState == 0 && (xPlayerInteraction).m_b360StartDown)
            {
                GenerateLevel(); iGameState = 1;
                (xPlayerInteraction).m_b360StartDown = false;
            }

            // States 1 and 2 share the pause-menu mouse handling and all camera, zoom and cursor
            // movement. Building and square-menu input is limited to state 1 further down.
            if (iGameState == 1 || iGameState == 2)
            {
                // The pause menu is driven by the mouse only. Pad buttons other than Start do
                // nothing here.
                if (iMainMenu == 1)
                {
                    int X = newMouseState.X;
                    int Y = newMouseState.Y;

                    // Escape only acts while not already paused. Resetting m_iUSure to -1 puts
                    // clicks back on the plain MenuInput path rather than the confirmation path.
                    if (ks.IsKeyDown(Keys.Escape) && !(xPlayerInteraction).m_bPause) { iMenuFadeOut = 1000; (xPlayerInteraction).m_bPause = true; Menu_Pause.m_iUSure = -1; }

                    // The first rectangle that contains the pointer wins, so options 1 to 5 map to
                    // crPauseMenuOption[0] to [4]. Hovering over no option clears both the
                    // highlight and any pending choice.
                    if (crPauseMenuOption[0].Contains(X, Y)) { Menu_Pause.m_iSelected = 1; }
                    else if (crPauseMenuOption[1].Contains(X, Y)) { Menu_Pause.m_iSelected = 2; }
                    else if (crPauseMenuOption[2].Contains(X, Y)) { Menu_Pause.m_iSelected = 3; }
                    else if (crPauseMenuOption[3].Contains(X, Y)) { Menu_Pause.m_iSelected = 4; }
                    else if (crPauseMenuOption[4].Contains(X, Y)) { Menu_Pause.m_iSelected = 5; }
                    else { Menu_Pause.m_iSelected = 0; Menu_Pause.m_iChoise = 0; }

                    // m_iChoise is set when the button goes down and the click fires when it comes
                    // up. Releasing off every option has already zeroed m_iChoise, so nothing
                    // happens. Releasing over a different option still runs the option that was
                    // pressed.
                    if (bLeftClick && Menu_Pause.m_iChoise > 0) 
                    {
                        // With no confirmation pending, the choice goes to MenuInput. While
                        // m_iUSure is 0 or above, only choice 3, which calls
                        // MenuConfirmedInput(2), and choice 4, which sets m_iChoise to -1, have
                        // any effect.
                        if (Menu_Pause.m_iUSure < 0) { MenuInput(Menu_Pause.m_iChoise); Menu_Pause.m_iChoise = 0; }
                        else
                        {
                            if (Menu_Pause.m_iChoise == 3) { MenuConfirmedInput(2); }
                            else if (Menu_Pause.m_iChoise == 4) { Menu_Pause.m_iChoise = -1; }
                        }
                    }

                    // This is the press edge for the mouse. m_bLeftMouse stays true until the
                    // release check near the top of the method clears it, so holding the button
                    // does not keep overwriting the choice.
                    if (newMouseState.LeftButton == ButtonState.Pressed && !(xPlayerInteraction).m_bLeftMouse)
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        (xPlayerInteraction).m_bLeftMouse = true;
                    }

                    // The wheel value is stored every call so that the state-2 menu can detect
                    // when the wheel moves.
                    iPreviousScroll = newMouseState.ScrollWheelValue;
                }
                // Gameplay camera input. Only one trigger is used per call, and the right trigger
                // takes priority.
                if (iMainMenu == 0)
                {
                    if (cs.Triggers.Right > 0)
                    {
                        // This is the cell under the cursor at the old zoom. The world position is
                        // the viewport centre minus half the screen in world units, plus the
                        // cursor's screen position in world units. For example, with the viewport
                        // at X 1000, screenWidth 800, fZoom 0.5 and the cursor at X 400, the
                        // result is 1000 - 800 + 800 = 1000, which is then divided by ciBlockWidth
                        // and truncated.
                        Vector2 v2CellBeforeZoom = new Vector2((int)((v2ViewPort.X - screenWidth * 0.5f / fZoom + (xPlayerInteraction).m_v2LeftStickPosition.X / fZoom) / ciBlockWidth), (int)((v2ViewPort.Y - screenHeight * 0.5f / fZoom + (xPlayerInteraction).m_v2LeftStickPosition.Y / fZoom) / ciBlockWidth));

                        // At full trigger pull the zoom rises by 0.02 per call, so going from 0.2
                        // to 1 takes at least 40 calls.
                        fZoom += cs.Triggers.Right * 0.02f;

                        if (fZoom < 1 && v2RightStickNormal == Vector2.Zero)
                        {
                            Vector2 v2CursorFromCentre = new Vector2((xPlayerInteraction).m_v2LeftStickPosition.X - screenWidth / 2, (xPlayerInteraction).m_v2LeftStickPosition.Y - screenHeight / 2);
                            // Re-anchor the viewport on cell v2CellBeforeZoom so that zooming in with the right
                            // stick idle keeps roughly the same cell under the cursor. This only
                            // runs while fZoom is below 1, so once zoom reaches the clamp the
                            // camera stops being re-anchored.
                            v2ViewPort = v2CellBeforeZoom * ciBlockWidth - v2CursorFromCentre / fZoom;
                            // This is the same fixed 29-per-zoom offset that is added to
                            // v2MenuCentre when the square menu is placed.
                            v2ViewPort.X += 29 * fZoom;
                            v2ViewPort.Y += 29 * fZoom;
                        }
                    }
                    else if (cs.Triggers.Left > 0)
                    {
                        // The left trigger zooms out at the same rate. The new value is not
                        // re-anchored on the cursor.
                        fZoom -= cs.Triggers.Left * 0.02f;
                    }
                    // The clamp runs on every call, even when no trigger is pulled, so fZoom
                    // always stays between 0.2 and 1.
                    if (fZoom < 0.2f) { fZoom = 0.2f; }
                    else if (fZoom > 1) { fZoom = 1; }

                    // WP7 Rounding CPU Bug - http://forums.create.msdn.com/forums/p/78916/493473.aspx
                    fZoom = (float)Math.Round(fZoom, 3);
 
                    // The test uses the raw stick, but the movement uses the Y-flipped copy so
                    // that pushing up moves the view up the screen. Dividing by fZoom keeps the
                    // on-screen pan speed the same: at fZoom 0.5, full deflection moves 20 world
                    // units per call instead of 10.
                    if (cs.ThumbSticks.Right != Vector2.Zero)
                    {
                        // Manipulate viewport - v_2 + (thumbstick * threshold)

                        v2ViewPort += v2RightStickNormal * 10 / fZoom;
                    }

                    // While the square menu is open, the cursor is frozen so that the left stick
                    // can choose menu options instead.
                    if (!Menu_Square.m_bInMenu)
                    {
                        // m_f360DPadDelay grows by m_fGameSpeed on every call, so at speed 3.0 the
                        // D-pad repeats three times as often. Only one direction steps per opening
                        // of the gate, checked in the order up, down, left, right. Each step moves
                        // the cursor by one block at the current zoom.
                        if ((xPlayerInteraction).m_f360DPadDelay > (xPlayerInteraction).m_f360DPadDelayTarget)
                        {
                            if (cs.DPad.Up == ButtonState.Pressed)
                            {
                                (xPlayerInteraction).m_v2LeftStickPosition.Y -= ciBlockWidth * fZoom;
                                (xPlayerInteraction).m_f360DPadDelay = 0;
                            }
                            else if (cs.DPad.Down == ButtonState.Pressed)
                            {
                                (xPlayerInteraction).m_v2LeftStickPosition.Y += ciBlockWidth * fZoom;
                                (xPlayerInteraction).m_f360DPadDelay = 0;
                            }
                            else if (cs.DPad.Left == ButtonState.Pressed)
                            {
                                (xPlayerInteraction).m_v2LeftStickPosition.X -= ciBlockWidth * fZoom;
                                (xPlayerInteraction).m_f360DPadDelay = 0;
                            }
                            else if (cs.DPad.Right == ButtonState.Pressed)
                            {
                                (xPlayerInteraction).m_v2LeftStickPosition.X += ciBlockWidth * fZoom;
                                (xPlayerInteraction).m_f360DPadDelay = 0;
                            }
                        }

                        // The cursor moves in screen pixels, 15 per full deflection per call.
                        // Within 116 * fZoom of an edge it is pinned and the viewport scrolls
                        // instead. For example, at fZoom 1 with screenWidth 800, X stays between
                        // 116 and 684; pushing right past 684 resets X to 684 and adds 15 *
                        // stick.X to v2ViewPort.X. That scroll is not divided by fZoom.
                        if (cs.ThumbSticks.Left != Vector2.Zero)
                        {
                            (xPlayerInteraction).m_v2LeftStickPosition += v2LeftStickNormal * 15;
                            if ((xPlayerInteraction).m_v2LeftStickPosition.X < 116 * fZoom) { v2ViewPort.X += v2LeftStickNormal.X * 15; (xPlayerInteraction).m_v2LeftStickPosition.X = 116 * fZoom; }
                            else if ((xPlayerInteraction).m_v2LeftStickPosition.X > screenWidth - 116 * fZoom) { v2ViewPort.X += v2LeftStickNormal.X * 15; (xPlayerInteraction).m_v2LeftStickPosition.X = screenWidth - 116 * fZoom; }
                            if ((xPlayerInteraction).m_v2LeftStickPosition.Y < 116 * fZoom) { v2ViewPort.Y += v2LeftStickNormal.Y * 15; (xPlayerInteraction).m_v2LeftStickPosition.Y = 116 * fZoom; }
                            else if ((xPlayerInteraction).m_v2LeftStickPosition.Y > screenHeight - 116 * fZoom) { v2ViewPort.Y += v2LeftStickNormal.Y * 15; (xPlayerInteraction).m_v2LeftStickPosition.Y = screenHeight - 116 * fZoom; }
                        }
                    }

                    // Releasing B backs out one level: from level 1 the menu closes, and from
                    // level 2 it returns to Main. The B press edge is handled separately in the
                    // state-1 block below.
                    if ((xPlayerInteraction).m_b360BUp)
                    {
                        if (Menu_Square.m_iMenuLevel == 1) { Menu_Square.m_bInMenu = false; }
                        else if (Menu_Square.m_iMenuLevel == 2) { Menu_Square.m_iMenuLevel = 1; Menu_Square.m_sSubmenu = "Main"; }
                    }

                    // The camera centre is kept within 300 world units outside the playfield on
                    // each side. This clamp runs before the left-stick-click jump below, so that
                    // jump is only clamped on the next call.
                    if (v2ViewPort.X < -300) { v2ViewPort.X = -300; }
                    if (v2ViewPort.X > playFieldWidth * ciBlockWidth +300) { v2ViewPort.X = playFieldWidth * ciBlockWidth + 300; }
                    if (v2ViewPort.Y < -300) { v2ViewPort.Y = -300; }
                    if (v2ViewPort.Y > playFieldHeight * ciBlockWidth + 300) { v2ViewPort.Y = playFieldHeight * ciBlockWidth + 300; }
                }
            }

            // All purchases, square-menu handling and game speed control happen only in state 1.
            if (iGameState == 1)
            {
                // This check comes before the one that opens the menu. If the order were reversed,
                // the Start press that opens the pause menu would also set iMenuFadeOut on the
                // same call.
                if (iMainMenu == 1) { if ((xPlayerInteraction).m_b360StartDown) { iMenuFadeOut = 1000; } }

                if (iMainMenu == 0)
                {
                    // Opening the menu here takes effect for mouse handling on the next call,
                    // because the pause-menu block above has already run in this call.
                    if ((xPlayerInteraction).m_b360StartDown) { iMenuFade = 0; iMainMenu = 1; (xPlayerInteraction).m_bPause = true; }

                    // Holding RB sets speed 3.0 and cancels any slowdown. A fresh LB press starts
                    // m_fSlowDownProgress at 1 only if no slowdown is running. Otherwise, once
                    // m_fSlowDownProgress is 0 or below, speed falls back to 1.0. While it stays
                    // above zero, this code leaves m_fGameSpeed as it is.
                    if ((xPlayerInteraction).m_b360RShoulder)
                    {
                        (xOptions).m_fGameSpeed = 3.0f;
                        (xPlayerInteraction).m_fSlowDownProgress = 0;
                    }

                    else if ((xPlayerInteraction).m_b360LShoulderDown && (xPlayerInteraction).m_fSlowDownProgress <= 0)
                    {
                        (xPlayerInteraction).m_fSlowDownProgress = 1;
                    }
                    else if ((xPlayerInteraction).m_fSlowDownProgress <= 0) { (xOptions).m_fGameSpeed = 1.0f; }

                    // Clicking the left stick sets the camera centre to a fixed point.
                    if (cs.IsButtonDown(Buttons.LeftStick)) { v2ViewPort = new Vector2(29000, 29000); }

                    // This uses the same screen-to-cell mapping as the pre-zoom calculation, but
                    // with the zoom after this call's changes.
                    Vector2 v2CursorCell = new Vector2((int)((v2ViewPort.X - screenWidth * 0.5f / fZoom + (xPlayerInteraction).m_v2LeftStickPosition.X / fZoom) / ciBlockWidth), (int)((v2ViewPort.Y - screenHeight * 0.5f / fZoom + (xPlayerInteraction).m_v2LeftStickPosition.Y / fZoom) / ciBlockWidth));

                    // The cursor cell only follows the pointer while the square menu is closed. An
                    // open menu therefore stays tied to the square it was opened on.
                    if (!Menu_Square.m_bInMenu) { v2_cursorPosition = v2CursorCell; }

                    // The cell is kept within 0 to playFieldWidth - 1 and 0 to playFieldHeight - 1
                    // before it is used to index abyGameMap and abyGameMapMinerals below.
                    if (v2_cursorPosition.X < 0) { v2_cursorPosition.X = 0; }
                    else if (v2_cursorPosition.X > playFieldWidth - 1) { v2_cursorPosition.X = playFieldWidth - 1; }
                    if (v2_cursorPosition.Y < 0) { v2_cursorPosition.Y = 0; }
                    else if (v2_cursorPosition.Y > playFieldHeight - 1) { v2_cursorPosition.Y = playFieldHeight - 1; }

                    // Runs with the cursor cell already clamped for this call.
                    Input_CursorStatus();

                    // These shortcuts test the held X and Y flags, not press edges. Holding X
                    // while moving the cursor therefore places a wall on every empty, clear cave
                    // cell it crosses, as long as gold lasts. If both buttons are held, X wins.
                    if (!Menu_Square.m_bInMenu)
                    {
                        int iCursorX = (int)v2_cursorPosition.X;
                        int iCursorY = (int)v2_cursorPosition.Y;

                        string sSquareType = CheckPosition(iCursorX, iCursorY, 0);

                        // A wall needs the square to report "Empty Cave", pass
                        // SquareCheck_IsClear, and have ciCostStoneWall gold available.
                        if ((xPlayerInteraction).m_b360X && sSquareType == "Empty Cave" && SquareCheck_IsClear(v2_cursorPosition) && resources.GetGold() >= ciCostStoneWall) 
                        {
                            AddElement_Wall(v2_cursorPosition); 
                            resources.AddGold(-ciCostStoneWall);
                            AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostStoneWall);
                        }
 
                        else if ((xPlayerInteraction).m_b360Y && resources.GetGold() >= ciCostSolidify && abyGameMap[iCursorX,iCursorY] == 0) 
                        {
                            // Solidifying only applies to map cells whose value is 0. It writes 3,
                            // the same value at which the arrow-drag walks below stop, and zeroes
                            // the cell's mineral value. It then runs the disarm trace and removes
                            // or cuts arrows at the cell.
                            abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 3; 
                            resources.AddGold(-ciCostSolidify);
                            abyGameMapMinerals[iCursorX, iCursorY] = 0;
                            AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostSolidify);
                            SquareCheck_TraceForDisarm(v2_cursorPosition);
                            RemoveElement_Arrow(v2_cursorPosition);
                            CutArrow(v2_cursorPosition);
                        }
                    }
                    
                    // B press, A press and A release are exclusive on a call, with B taking
                    // priority. B cancels a drag in progress; otherwise it deletes any arrow and
                    // dynamite on the cursor cell.
                    if ((xPlayerInteraction).m_b360BDown) 
                    {
                        if ((xPlayerInteraction).m_bArrowDrag) 
                        {
                            (xPlayerInteraction).m_bArrowDrag = false;
                        }
                        else { RemoveElement_Arrow(v2_cursorPosition); RemoveElement_Dynamite(v2_cursorPosition); }
                    }
                    else if ((xPlayerInteraction).m_b360ADown)
                    {
                        (xPlayerInteraction).m_v2LeftMouseDown = v2_cursorPosition;
                        // An A press always records the press cell. A drag only starts when the
                        // cursor mark is not "Boss" and there is no stone wall on the cell. A
                        // dwarf on that cell whose m_iAction is 1 or 2 also gets
                        // Dwarf_ObtainDirective.
                        if ((xPlayerInteraction).m_sCursorMark != "Boss" && StoneWall_GetIndex(v2_cursorPosition) == -1) 
                        {
                            (xPlayerInteraction).m_bArrowDrag = true;

                            int i = Dwarf_GetIndex(v2_cursorPosition);
                            if (i > -1)
                            {
                                if ((lDwarf)[i].m_iAction == 1 || (lDwarf)[i].m_iAction == 2) { Dwarf_ObtainDirective(i); }
                            }
                        }
                        // m_sMouseDownAt records whether the press landed on an arrow.
                        if (Arrow_GetIndex(v2_cursorPosition) >= 0) { (xPlayerInteraction).m_sMouseDownAt = "Arrow"; }
                        else { (xPlayerInteraction).m_sMouseDownAt = ""; }
                    }
                    else if ((xPlayerInteraction).m_b360AUp && (xPlayerInteraction).m_v2LeftMouseDown == v2_cursorPosition)
                    {
                        // Releasing A on the same cell it was pressed counts as a tap. It is
                        // checked before the drag branch, so a tap always ends the drag without
                        // placing an arrow.
                        int iCursorX = (int)v2_cursorPosition.X;
                        int iCursorY = (int)v2_cursorPosition.Y;

                        (xPlayerInteraction).m_bArrowDrag = false;

                        // The first tap opens the radial menu at level 1. A second tap applies the
                        // option the left stick is currently pointing at.
                        if (!Menu_Square.m_bInMenu)
                        {
                            Menu_Square.m_bInMenu = true;
                            Menu_Square.m_iMenuLevel = 1;
                            Menu_Square.m_sSubmenu = "Main";
                        }
                        else
                        {
                            // The square type is read again at tap time because the menu was
                            // opened on an earlier call.
                            string sSquareType = CheckPosition(iCursorX, iCursorY, 0);

                            // Main options are 1 wall, 2 solidify, 3 and 4 the green and red arrow
                            // submenus, and 5 dynamite. A purchase that succeeds closes the menu;
                            // a failed condition leaves the menu open with nothing bought.
                            if (Menu_Square.m_sSubmenu == "Main")
                            {
                                // sDebug1 receives the square type.
                                sDebug1 = sSquareType;

                                if (Menu_Square.m_iSelected == 1 && sSquareType == "Empty Cave" && SquareCheck_IsClear(v2_cursorPosition) && resources.GetGold() >= ciCostStoneWall) { AddElement_Wall(v2_cursorPosition); Menu_Square.m_bInMenu = false; resources.AddGold(-ciCostStoneWall); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostStoneWall); }
                                else if (Menu_Square.m_iSelected == 2 && resources.GetGold() >= ciCostSolidify && abyGameMap[iCursorX, iCursorY] == 0) { abyGameMap[(int)v2_cursorPosition.X, (int)v2_cursorPosition.Y] = 3; resources.AddGold(-ciCostSolidify); abyGameMapMinerals[iCursorX, iCursorY] = 0; Menu_Square.m_bInMenu = false; AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostSolidify); SquareCheck_TraceForDisarm(v2_cursorPosition); RemoveElement_Arrow(v2_cursorPosition); CutArrow(v2_cursorPosition);  }
                                else if (Menu_Square.m_iSelected == 3) { Menu_Square.m_sSubmenu = "Green Arrows"; Menu_Square.m_iMenuLevel = 2; }
                                else if (Menu_Square.m_iSelected == 4) { Menu_Square.m_sSubmenu = "Red Arrows"; Menu_Square.m_iMenuLevel = 2; }
                                else if (Menu_Square.m_iSelected == 5 && SquareCheck_IsClear(v2_cursorPosition) && resources.GetGold() >= ciCostDynamite) { AddElement_Dynamite(v2_cursorPosition); Menu_Square.m_bInMenu = false; resources.AddGold(-ciCostDynamite); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostDynamite); }
                            }
                            else if (Menu_Square.m_sSubmenu == "Green Arrows" && resources.GetGold() >= ciCostGreenArrow+ciCostGreenArrowStart) 
                            {
                                // The cost is the start fee plus one cell, paid only when the
                                // arrow is placed. Selections 1 to 4 become indices 0 to 3,
                                // matching the drag code below, which passes 0 for upward, 1 for
                                // rightward, 2 for downward and 3 for leftward arrows. Green
                                // arrows are refused on a "Boss" cursor mark.
                                if (Menu_Square.m_iSelected > 0 && SquareCheck_IsClear(v2_cursorPosition, "Arrow") && (xPlayerInteraction).m_sCursorMark != "Boss") { AddElement_Arrow(v2_cursorPosition, Menu_Square.m_iSelected - 1, "Green", 1, "Menu"); Menu_Square.m_bInMenu = false; resources.AddGold(-ciCostGreenArrow-ciCostGreenArrowStart); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostGreenArrow + ciCostGreenArrowStart);  }
                            }
                            else if (Menu_Square.m_sSubmenu == "Red Arrows" && resources.GetGold() >= ciCostRedArrow)
                            {
                                // Red arrows cost ciCostRedArrow, use the same selection-to-index
                                // mapping, and have no "Boss" check.
                                if (Menu_Square.m_iSelected > 0 && SquareCheck_IsClear(v2_cursorPosition, "Arrow")) { AddElement_Arrow(v2_cursorPosition, Menu_Square.m_iSelected - 1, "Red", 1, "Menu"); Menu_Square.m_bInMenu = false; resources.AddGold(-ciCostRedArrow); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", ciCostRedArrow);  }
                            }
                        }
                    }
                    else if ((xPlayerInteraction).m_b360AUp && (xPlayerInteraction).m_bArrowDrag && resources.GetGold() >= ciCostGreenArrow)
                    {
                        (xPlayerInteraction).m_bArrowDrag = false;

                        // The drag starts at the cell where A was pressed, and the release cell
                        // sets the arrow's direction and length.
                        Vector2 v2DragStart = (xPlayerInteraction).m_v2LeftMouseDown;
                        int i = Arrow_GetIndex(v2DragStart);

                        // Only straight drags along a row or column place an arrow. A diagonal
                        // release, a release on the press cell, or a press cell that fails
                        // SquareCheck_IsClear ends the drag and buys nothing.
                        if (SquareCheck_IsClear(v2DragStart, "Arrow"))
                        {
                            if (v2DragStart.X == v2_cursorPosition.X)
                            {
                                if (v2_cursorPosition.Y < v2DragStart.Y)
                                {
                                    // The length is the number of cells from the press cell to the
                                    // release cell. For example, pressing at Y 10 and releasing at
                                    // Y 6 gives 4. The walk never goes past the release cell,
                                    // which was clamped above, so the map indices stay in range.
                                    int iLength = (int)(v2DragStart.Y - v2_cursorPosition.Y);
                                    int iCost = ciCostGreenArrowStart;

                                    // Walk outward from the press cell one cell per step. The walk
                                    // stops before the first solid rock cell (value 3) or before
                                    // the first cell the remaining gold cannot pay for, and iLength is
                                    // cut to the cells already walked. iCost starts at the start fee
                                    // and grows by ciCostGreenArrow per cell. Example: a 4-cell
                                    // drag with gold for the start fee plus two cells ends with iLength
                                    // = 2 and iCost = start + 2 * ciCostGreenArrow. Any arrow already
                                    // on a covered cell is removed first so the new arrow replaces
                                    // it.
                                    for (int m = 1; m <= iLength; m++) { if (iCost + ciCostGreenArrow > resources.GetGold() || abyGameMap[(int)v2DragStart.X, (int)v2DragStart.Y - m] == 3) { iLength = m - 1; break; } iCost += ciCostGreenArrow; if (Arrow_GetIndex(new Vector2(v2DragStart.X, v2DragStart.Y - m + 1)) > -1) { RemoveElement_Arrow(new Vector2(v2DragStart.X, v2DragStart.Y - m + 1)); } }
                                    // The arrow is anchored at the press cell with the shortened
                                    // length. The coin effect is shown at the release cell.
                                    if (iLength > 0) { AddElement_Arrow(v2DragStart, 0, "Green", iLength, "Drag"); resources.AddGold(-iCost); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", iCost); }
                                }
                                else if (v2_cursorPosition.Y > v2DragStart.Y)
                                {
                                    // This mirrors the upward case toward larger Y and passes
                                    // direction 2.
                                    int iLength = (int)(v2_cursorPosition.Y - v2DragStart.Y);
                                    int iCost = ciCostGreenArrowStart;
                                    for (int m = 1; m <= iLength; m++) { if (iCost + ciCostGreenArrow > resources.GetGold() || abyGameMap[(int)v2DragStart.X, (int)v2DragStart.Y + m] == 3) { iLength = m - 1; break; } iCost += ciCostGreenArrow; if (Arrow_GetIndex(new Vector2(v2DragStart.X, v2DragStart.Y + m - 1)) > -1) { RemoveElement_Arrow(new Vector2(v2DragStart.X, v2DragStart.Y + m - 1)); } }
                                    if (iLength > 0) { AddElement_Arrow(v2DragStart, 2, "Green", iLength, "Drag"); resources.AddGold(-iCost); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", iCost); }
                                }
                            }
                            else if (v2DragStart.Y == v2_cursorPosition.Y)
                            {
                                if (v2_cursorPosition.X < v2DragStart.X)
                                {
                                    // This mirrors the walk toward smaller X and passes direction
                                    // 3.
                                    int iLength = (int)(v2DragStart.X - v2_cursorPosition.X);
                                    int iCost = ciCostGreenArrowStart;
                                    for (int m = 1; m <= iLength; m++) { if (iCost + ciCostGreenArrow > resources.GetGold() || abyGameMap[(int)v2DragStart.X - m, (int)v2DragStart.Y] == 3) { iLength = m - 1; break; } iCost += ciCostGreenArrow; if (Arrow_GetIndex(new Vector2(v2DragStart.X - m + 1, v2DragStart.Y)) > -1) { RemoveElement_Arrow(new Vector2(v2DragStart.X - m + 1, v2DragStart.Y)); } } 
                                    if (iLength > 0) { AddElement_Arrow(v2DragStart, 3, "Green", iLength, "Drag"); resources.AddGold(-iCost); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", iCost); }
                                }
                                else if (v2_cursorPosition.X > v2DragStart.X)
                                {
                                    // This mirrors the walk toward larger X and passes direction
                                    // 1.
                                    int iLength = (int)(v2_cursorPosition.X - v2DragStart.X);
                                    int iCost = ciCostGreenArrowStart;
                                    for (int m = 1; m <= iLength; m++) { if (iCost + ciCostGreenArrow > resources.GetGold() || abyGameMap[(int)v2DragStart.X + m, (int)v2DragStart.Y] == 3) { iLength = m - 1; break; } iCost += ciCostGreenArrow; if (Arrow_GetIndex(new Vector2(v2DragStart.X + m - 1, v2DragStart.Y)) > -1) { RemoveElement_Arrow(new Vector2(v2DragStart.X + m - 1, v2DragStart.Y)); } }
                                    if (iLength > 0) { AddElement_Arrow(v2DragStart, 1, "Green", iLength, "Drag"); resources.AddGold(-iCost); AddDynamicEffect(v2_cursorPosition, 0, "RedCoin", iCost); }
                                }
                            }
                        }
                    }

                    // The menu position is worked out on every call while the menu is open, so it
                    // follows camera pans and zoom changes.
                    if (Menu_Square.m_bInMenu)
                    {
                        // The top-left of the view in world units is the centre minus half the
                        // screen divided by the zoom.
                        Vector2 v2ViewTopLeft = new Vector2(v2ViewPort.X - screenWidth / fZoom / 2, v2ViewPort.Y - screenHeight / fZoom / 2);

                        // The cursor cell's world corner relative to the view corner, multiplied
                        // by the zoom, gives its position on screen.
                        Vector2 v2MenuCentre = new Vector2(v2_cursorPosition.X * ciBlockWidth - (int)v2ViewTopLeft.X, v2_cursorPosition.Y * ciBlockWidth - (int)v2ViewTopLeft.Y) * fZoom;
                        Vector2 v2MousePosition = new Vector2((float)newMouseState.X, (float)newMouseState.Y);

                        v2MenuCentre.X += 29 * fZoom; v2MenuCentre.Y += 29 * fZoom;
                        v2Debug2 = v2MenuCentre;

                        // Because the stick Y was flipped earlier, Atan2(X, -Y) is 0 for stick up,
                        // about +1.57 for right, about -1.57 for left and near ±3.14 for down. The
                        // bands give 1 for up, 2 for up-right through right, 3 for below right
                        // through down, 5 for up-left through left, and 4 for down-left. For
                        // example, full right gives 1.571, which is below 1.6 and selects 2.
                        if (Menu_Square.m_sSubmenu == "Main")
                        {
                            // Calc angle by atan2(sin(angle), cos(angle))

                            float fStickAngle = (float)Math.Atan2(v2LeftStickNormal.X, -v2LeftStickNormal.Y);
                            // sDebug1 receives the stick angle as text.
                            sDebug1 = "" + fStickAngle;

                            if (v2LeftStickNormal == Vector2.Zero) { Menu_Square.m_iSelected = 0; }
                            else if (fStickAngle < -1.6f) { Menu_Square.m_iSelected = 4; }
                            else if (fStickAngle < -0.4f) { Menu_Square.m_iSelected = 5; }
                            else if (fStickAngle < 0.4f) { Menu_Square.m_iSelected = 1; }
                            else if (fStickAngle < 1.6f) { Menu_Square.m_iSelected = 2; }
                            else { Menu_Square.m_iSelected = 3; }
                        }

                        // The submenu bands map up to 1, right to 2, down to 3 from either side,
                        // and left to 4, which gives arrow indices 0 to 3. For example, full left
                        // gives -1.571, which falls between -2.7 and -1.3 and selects 4, the same
                        // leftward index that the drag code passes.
                        if (Menu_Square.m_sSubmenu == "Green Arrows" || Menu_Square.m_sSubmenu == "Red Arrows")
                        {
                            float fStickAngle = (float)Math.Atan2(v2LeftStickNormal.X, -v2LeftStickNormal.Y);

                            if (v2LeftStickNormal == Vector2.Zero) { Menu_Square.m_iSelected = 0; }
                            else if (fStickAngle < -2.7f) { Menu_Square.m_iSelected = 3; }
                            else if (fStickAngle < -1.3f) { Menu_Square.m_iSelected = 4; }
                            else if (fStickAngle < -0.5f) { Menu_Square.m_iSelected = 1; }
                            else if (fStickAngle < 0.5f) { Menu_Square.m_iSelected = 1; }
                            else if (fStickAngle < 1.7f) { Menu_Square.m_iSelected = 2; }
                            else { Menu_Square.m_iSelected = 3; }
                        }
                    }
                }
            }

            // The state-2 menu uses iMainMenu 2 and is opened by Escape from gameplay.
            if (iGameState == 2)
            {
                // Options 6 to 9 map to crPauseMenuOption[5] to [8], using the same hover, press
                // and release rules as the pause menu above.
                if (iMainMenu == 2)
                {
                    int X = newMouseState.X;
                    int Y = newMouseState.Y;

                    if (ks.IsKeyDown(Keys.Escape) && !(xPlayerInteraction).m_bPause) { iMenuFadeOut = 1000; (xPlayerInteraction).m_bPause = true; }

                    // The offset is rebuilt only when the wheel has moved since the last call. For
                    // example, at fZoom 0.5 with a wheel value of 120, the result is 120 + 500 =
                    // 620.
                    if (newMouseState.ScrollWheelValue != iPreviousScroll) { iScrollOffset = newMouseState.ScrollWheelValue + -(int)((fZoom - 1.0f) * 1000); }

                    if (crPauseMenuOption[5].Contains(X, Y)) { Menu_Pause.m_iSelected = 6; }
                    else if (crPauseMenuOption[6].Contains(X, Y)) { Menu_Pause.m_iSelected = 7; }
                    else if (crPauseMenuOption[7].Contains(X, Y)) { Menu_Pause.m_iSelected = 8; }
                    else if (crPauseMenuOption[8].Contains(X, Y)) { Menu_Pause.m_iSelected = 9; }
                    else { Menu_Pause.m_iSelected = 0; Menu_Pause.m_iChoise = 0; }

                    // Unlike the state-1 pause menu, this menu has no confirmation step, and every
                    // choice goes straight to MenuInput.
                    if (bLeftClick && Menu_Pause.m_iChoise > 0) { MenuInput(Menu_Pause.m_iChoise); Menu_Pause.m_iChoise = 0; }

                    if (newMouseState.LeftButton == ButtonState.Pressed && !(xPlayerInteraction).m_bLeftMouse)
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        (xPlayerInteraction).m_bLeftMouse = true;
                    }

                    // This stored value is what the next call compares against to detect wheel
                    // movement.
                    iPreviousScroll = newMouseState.ScrollWheelValue;
                }
                else if (iMainMenu == 0) { if (ks.IsKeyDown(Keys.Escape) && !(xPlayerInteraction).m_bPause) { iMenuFade = 0; iMainMenu = 2; (xPlayerInteraction).m_bPause = true; } }

                    // Enter is checked whatever the value of iMainMenu, but not while a mouse
                    // press is pending. It fires on every call while the key is held, so
                    // UltraRestartEnd can run several times for one press.
                    if (ks.IsKeyDown(Keys.Enter) && !(xPlayerInteraction).m_bLeftMouse) { UltraRestartEnd(); (xPlayerInteraction).m_bSuperButton = true; }
            }
        }
    }
}
