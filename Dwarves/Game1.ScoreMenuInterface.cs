/*
 * Handles input for the score menu. Each call reads mouse, wheel and key flags from
 * xPlayerInteraction and hit-tests fixed regions laid out on a 1024-unit-tall canvas that is
 * scaled to the screen and centred horizontally. Two fields per level are kept in Menu_Score:
 * m_iSelectedLvN is what the cursor is over on this call, and m_iChoiseLvN is what was last
 * clicked. When a choice changes, the code adjusts iCurrentOffset and calls
 * Score_SwitchOnlineScoreboard, and Score_PreviousOrNext pages that offset through leaderboard
 * ranks. ScoreMenuParseAchievement fills placeholder tokens in a text with stored counters.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;

#endregion

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

       

        #region Secondary_Functions
        /// <summary>
        /// Runs the whole menu logic for one call. Each branch for m_iChoiseLv1 first sets the
        /// hover fields and then, on a left-button press, copies hover into choice. Because of that
        /// order, a click acts on what the cursor is over on the same call.
        /// </summary>
        private void Interface_Score()
        {
            // While a fade is running (state 1), all input is ignored. This keeps a leave request
            // from being issued again and stops clicks from acting during the transition.
            if (xGamestateFade.iFadeState == 1) { return; }
            // The scoreboard is built on every call that is not mid-fade, before any hit tests
            // run.
            Score_BuildScoreboard();
            // Escape or right mouse starts a fade to game state 0. The rest of the method still
            // runs on this call, but the check above stops later calls.
            if (xPlayerInteraction.m_bEscapeDown || xPlayerInteraction.m_bRightMouse)
            {
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 0; //Leave as if clicked "Return to Walking"
            }
            // Releasing the left button ends any scrollbar drag. The scrollbar branch repeats this
            // check.
            if (!xPlayerInteraction.m_bLeftMouse) { Menu_Score.bScrollBarPressed = false; }

            // Enter cycles iCurrentSearchMode through 0, 1, 2: from 2 it becomes 3, and
            // subtracting 3 gives 0. The offset goes back to 0 so paging starts over.
            if (xPlayerInteraction.m_bEnterButtonDown)
            {
                Menu_Score.iCurrentSearchMode += 1;
                Menu_Score.iCurrentOffset = 0;
                if (Menu_Score.iCurrentSearchMode >= 3) { Menu_Score.iCurrentSearchMode -= 3; }
            }
            // These pressed flags are cleared on every call, so they are only true on calls where
            // the arrow hold-down branch sets them.
            Menu_Score.bScrollUpPressed = false;
            Menu_Score.bScrollDownPressed = false;

            // The layout is 1024 units tall and 1.25 times that wide (1280 units). fPortraitY
            // turns units into pixels, and v2PlayButtonShift centres the layout width. Example at
            // 1920x1080: fPortraitY = 1080/1024 ≈ 1.0547 and the shift = 960 − 1350/2 = 285.
            float fLandscapeExcess = (1.25f);
            float fScreenY = 1024f;
            float fPortraitY = ((float)(screenHeight) / fScreenY);
            Vector2 v2PlayButtonShift = new Vector2((screenWidth / 2) - (screenHeight * fLandscapeExcess / 2.0f), 0f);

            Vector2 v2MousePos = xPlayerInteraction.m_v2MousePos;
            // Top-row hover starts at 0, which means nothing is under the cursor.
            Menu_Score.m_iSelectedLv1 = 0;

            // Half the measured height of "Arcade" gives a band centred on layout y 125 that the
            // four top tabs share.
            Vector2 v2SizeMarker = libFonts.ScoreMenuTopChoise.MeasureString("Arcade") / 2;

            // The top tabs span layout x 180–380, 420–620, 660–860 and 900–1100: each is 200 units
            // wide with 40-unit gaps. The tests use strict inequalities, so a cursor exactly on an
            // edge selects nothing. At 1080p, tab 1 covers pixels ≈ 474.8–685.8.
            if (v2MousePos.X > v2PlayButtonShift.X + (180f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (380f * fPortraitY) &&
                v2MousePos.Y > (125f - v2SizeMarker.Y) * fPortraitY && v2MousePos.Y < (125f + v2SizeMarker.Y) * fPortraitY)
            { Menu_Score.m_iSelectedLv1 = 1; }
            if (v2MousePos.X > v2PlayButtonShift.X + (420f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (620f * fPortraitY) &&
                v2MousePos.Y > (125f - v2SizeMarker.Y) * fPortraitY && v2MousePos.Y < (125f + v2SizeMarker.Y) * fPortraitY)
            { Menu_Score.m_iSelectedLv1 = 2; }
            if (v2MousePos.X > v2PlayButtonShift.X + (660f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (860f * fPortraitY) &&
                v2MousePos.Y > (125f - v2SizeMarker.Y) * fPortraitY && v2MousePos.Y < (125f + v2SizeMarker.Y) * fPortraitY)
            { Menu_Score.m_iSelectedLv1 = 3; }
            if (v2MousePos.X > v2PlayButtonShift.X + (900f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (1100f * fPortraitY) &&
                v2MousePos.Y > (125f - v2SizeMarker.Y) * fPortraitY && v2MousePos.Y < (125f + v2SizeMarker.Y) * fPortraitY)
            { Menu_Score.m_iSelectedLv1 = 4; }

            //////////////////////Back Button (When not on a level 2 & 3 bar)
            if (v2MousePos.X > v2PlayButtonShift.X + (1105f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (1215f * fPortraitY) &&
                v2MousePos.Y > (0f * fPortraitY) && v2MousePos.Y < (110f * fPortraitY))
            { Menu_Score.bBackHover = true; }
            else { Menu_Score.bBackHover = false; }


            ////////REsponse to Level 1
            if (xPlayerInteraction.m_bLeftMouseDown)
            {
                // A press over a top tab commits it. The back button is checked only when no tab
                // is hovered, so a tab always wins.
                if (Menu_Score.m_iSelectedLv1 > 0)
                {
                    Menu_Score.m_iChoiseLv1 = Menu_Score.m_iSelectedLv1;
                    // Choosing tab 2 resets its sub-choices: Lv2 to 1 and Lv5 to 2.
                    if (Menu_Score.m_iChoiseLv1 == 2) //Achievs
                    {
                        Menu_Score.m_iChoiseLv2 = 1; //Favor Local > Mode
                        Menu_Score.m_iChoiseLv5 = 2; //All Time
                    }
                    else if (Menu_Score.m_iChoiseLv1 == 1) //Scores
                    {
                        // Choosing tab 1 resets Lv2 to 2 and Lv3 and Lv4 to 1. Any other tab keeps
                        // its earlier sub-choices.
                        Menu_Score.m_iChoiseLv2 = 2; //Favor online times Time period
                        Menu_Score.m_iChoiseLv3 = 1;
                        Menu_Score.m_iChoiseLv4 = 1;
                    }
                }
                else if (Menu_Score.bBackHover)//If not in the level 2-3 bar range
                {
                    // Uses the same exit as Escape or right mouse: a fade to game state 0.
                    xGamestateFade.iFadeState = 1;
                    xGamestateFade.iTargetGameState = 0; //Leave as if clicked "Return to Walking"
                }
            }
            ///Set up Level 2 - Local/Online, and children up to local achievements
            if (Menu_Score.m_iChoiseLv1 == 1)
            {
                ///Setting up Line 2
                Menu_Score.m_iSelectedLv2 = 0;

                v2SizeMarker = libFonts.ScoreMenuTopChoise.MeasureString("Normal");

                if (v2MousePos.X > v2PlayButtonShift.X + (80f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (310f * fPortraitY) &&
                    v2MousePos.Y > (235f * fPortraitY) && v2MousePos.Y < (235 + v2SizeMarker.Y) * fPortraitY) //Normal
                { Menu_Score.m_iSelectedLv2 = 1; }
                if (v2MousePos.X > v2PlayButtonShift.X + (80f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (310f * fPortraitY) &&
                    v2MousePos.Y > (280 * fPortraitY) && v2MousePos.Y < (280 + v2SizeMarker.Y) * fPortraitY) //Online
                { Menu_Score.m_iSelectedLv2 = 2; }
                if (v2MousePos.X > v2PlayButtonShift.X + (80f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (310f * fPortraitY) &&
                    v2MousePos.Y > (325 * fPortraitY) && v2MousePos.Y < (325 + v2SizeMarker.Y) * fPortraitY) //Omega - Dead
                { Menu_Score.m_iSelectedLv2 = 3; }
                if (v2MousePos.X > v2PlayButtonShift.X + (80f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (310f * fPortraitY) &&
                    v2MousePos.Y > (370 * fPortraitY) && v2MousePos.Y < (370 + v2SizeMarker.Y) * fPortraitY) //Omega online
                { Menu_Score.m_iSelectedLv2 = 4; }

                ///Setting up Line 3
                Menu_Score.m_iSelectedLv3 = 0; //Or Sort by online period

                v2SizeMarker = libFonts.ScoreMenuSecondChoise.MeasureString("Normal");

                if (v2MousePos.X > v2PlayButtonShift.X + (85f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (315f * fPortraitY) &&
                    v2MousePos.Y > (525f * fPortraitY) && v2MousePos.Y < (525 + v2SizeMarker.Y) * fPortraitY)
                { Menu_Score.m_iSelectedLv3 = 1; }
                if (v2MousePos.X > v2PlayButtonShift.X + (85f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (315f * fPortraitY) &&
                    v2MousePos.Y > (570 * fPortraitY) && v2MousePos.Y < (570 + v2SizeMarker.Y) * fPortraitY)
                { Menu_Score.m_iSelectedLv3 = 2; }
                if (v2MousePos.X > v2PlayButtonShift.X + (85f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (315f * fPortraitY) &&
                    v2MousePos.Y > (615 * fPortraitY) && v2MousePos.Y < (615 + v2SizeMarker.Y) * fPortraitY)
                { Menu_Score.m_iSelectedLv3 = 3; }
                if (v2MousePos.X > v2PlayButtonShift.X + (85f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (315f * fPortraitY) &&
                    v2MousePos.Y > (660 * fPortraitY) && v2MousePos.Y < (660 + v2SizeMarker.Y) * fPortraitY)
                { Menu_Score.m_iSelectedLv3 = 4; }

                ///Setting up Line 4: The Local/Online view
                Menu_Score.m_iSelectedLv4 = 0;

                v2SizeMarker = libFonts.ScoreMenuSecondChoise.MeasureString("Normal");

                if (v2MousePos.X > v2PlayButtonShift.X + (148f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (273f * fPortraitY) &&
                    v2MousePos.Y > (750f * fPortraitY) && v2MousePos.Y < (875f * fPortraitY))
                { Menu_Score.m_iSelectedLv4 = 1; }
                // The second square can only be hovered when not in offline mode, so offline play
                // can never choose Lv4 = 2.
                if (!bOfflineMode && v2MousePos.X > v2PlayButtonShift.X + (148f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (273f * fPortraitY) &&
                    v2MousePos.Y > (880f * fPortraitY) && v2MousePos.Y < (1005f * fPortraitY))
                { Menu_Score.m_iSelectedLv4 = 2; }


                // The sort tabs and the Previous/Next buttons are hit-tested only when Lv4 = 2 is
                // chosen.
                if (Menu_Score.m_iChoiseLv4 == 2) //We're on Leadboards
                {
                    ///Setting up Line 5: The sort modes
                    Menu_Score.m_iSelectedLv5 = 0; //Sorts active

                    // The three sort tabs are touching 275-unit bands at x 362–637, 637–912 and
                    // 912–1187, all within y 270–320. Because the tests are chained with else-if
                    // and use strict bounds, x exactly 637 or 912 selects nothing.
                    if (v2MousePos.X > v2PlayButtonShift.X + (362f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (637f * fPortraitY) &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Top 5
                    { Menu_Score.m_iSelectedLv5 = 1; }
                    else if (v2MousePos.X > v2PlayButtonShift.X + (637f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (912) * fPortraitY &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Player's Standing
                    { Menu_Score.m_iSelectedLv5 = 2; }
                    else if (v2MousePos.X > v2PlayButtonShift.X + (912f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (1187f) * fPortraitY &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Allrouners
                    { Menu_Score.m_iSelectedLv5 = 3; }
                    ///Previous or next buttons
                    Menu_Score.m_iSelectedLv6 = 0;

                    // Previous covers x 395–545 and Next covers x 1040–1190, both within y
                    // 760–790.
                    if (v2MousePos.X > v2PlayButtonShift.X + (395 * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + 545 * fPortraitY &&
                        v2MousePos.Y > 760 * fPortraitY && v2MousePos.Y < 790 * fPortraitY)
                    { Menu_Score.m_iSelectedLv6 = 1; } //Previous
                    else if (v2MousePos.X > v2PlayButtonShift.X + 1040 * fPortraitY && v2MousePos.X < v2PlayButtonShift.X + 1190 * fPortraitY &&
                        v2MousePos.Y > 760 * fPortraitY && v2MousePos.Y < 790 * fPortraitY)
                    { Menu_Score.m_iSelectedLv6 = 2; } //Next
                }

                // On a press, each hovered line is committed in order. When the result is Lv4 = 2,
                // the offset becomes 1 (or 0 when the sort is 2) and the online board is reloaded.
                if (xPlayerInteraction.m_bLeftMouseDown)
                {
                    if (Menu_Score.m_iSelectedLv2 > 0)
                    { Menu_Score.m_iChoiseLv2 = Menu_Score.m_iSelectedLv2; if (Menu_Score.m_iChoiseLv4 == 2) { Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); } }
                    if (Menu_Score.m_iSelectedLv3 > 0)
                    { Menu_Score.m_iChoiseLv3 = Menu_Score.m_iSelectedLv3; if (Menu_Score.m_iChoiseLv4 == 2) { Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); } }
                    // The Lv4 choice is stored before its check, so clicking the second square
                    // reloads the board on that same click.
                    if (Menu_Score.m_iSelectedLv4 > 0)
                    { Menu_Score.m_iChoiseLv4 = Menu_Score.m_iSelectedLv4; if (Menu_Score.m_iChoiseLv4 == 2) { Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); } }
                    // On a press while Lv4 = 2, the code changes the sort if one is hovered and
                    // then checks paging. This branch is the only place Score_PreviousOrNext runs
                    // for this tab.
                    if (Menu_Score.m_iChoiseLv4 == 2) //We're on Leadboards
                    {
                        if (Menu_Score.m_iSelectedLv5 > 0)
                        { Menu_Score.m_iChoiseLv5 = Menu_Score.m_iSelectedLv5; if (Menu_Score.m_iChoiseLv4 == 2) { Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); } }
                        Score_PreviousOrNext();                        
                        // This return ends the call after paging. The sibling else-if branches
                        // would not run on this call anyway.
                        return;
                    }
                }
            }

            ///Set up Level 2 - Allrounders/Standing/Etc
            else if (Menu_Score.m_iChoiseLv1 == 2)
            {
                ///Setting up Line 2
                Menu_Score.m_iSelectedLv2 = 0;
                // Tab 2 uses a grid of 125-unit squares in two columns (x 70–195 and 210–335) and
                // three rows (y 225–350, 450–575, 675–800). Left squares are odd choices 1, 3, 5
                // and right squares are even choices 2, 4, 6.
                if (v2MousePos.X > v2PlayButtonShift.X + (70f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (195f * fPortraitY) &&
                    v2MousePos.Y > (225f * fPortraitY) && v2MousePos.Y < (350f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 1; } //Normal
                // The right-column squares (2, 4, 6) are hover-tested only when not in offline
                // mode.
                if (!bOfflineMode && v2MousePos.X > v2PlayButtonShift.X + (210f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (335f * fPortraitY) &&
                    v2MousePos.Y > (225f * fPortraitY) && v2MousePos.Y < (350f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 2; } //Online
                if (v2MousePos.X > v2PlayButtonShift.X + (70f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (195f * fPortraitY) &&
                    v2MousePos.Y > (450 * fPortraitY) && v2MousePos.Y < (575f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 3; } //Omega
                if (!bOfflineMode && v2MousePos.X > v2PlayButtonShift.X + (210f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (335f * fPortraitY) &&
                    v2MousePos.Y > (450f * fPortraitY) && v2MousePos.Y < (575f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 4; } //Omega online
                if (v2MousePos.X > v2PlayButtonShift.X + (70f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (195f * fPortraitY) &&
                    v2MousePos.Y > (675f * fPortraitY) && v2MousePos.Y < (800f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 5; } //Sigma
                if (!bOfflineMode && v2MousePos.X > v2PlayButtonShift.X + (210f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (335f * fPortraitY) &&
                    v2MousePos.Y > (675f * fPortraitY) && v2MousePos.Y < (800f * fPortraitY))
                { Menu_Score.m_iSelectedLv2 = 6; } //Sigma online

                if (Menu_Score.m_iChoiseLv2 == 2 || Menu_Score.m_iChoiseLv2 == 4 || Menu_Score.m_iChoiseLv2 == 6) //We're on Leadboards
                {
                    ///Setting up Line 5: The sort modes
                    Menu_Score.m_iSelectedLv5 = 0; //Sorts active

                    if (v2MousePos.X > v2PlayButtonShift.X + (362f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (637f * fPortraitY) &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Top 5
                    { Menu_Score.m_iSelectedLv5 = 1; }
                    else if (v2MousePos.X > v2PlayButtonShift.X + (637f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (912) * fPortraitY &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Player's Standing
                    { Menu_Score.m_iSelectedLv5 = 2; }
                    else if (v2MousePos.X > v2PlayButtonShift.X + (912f * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + (1187f) * fPortraitY &&
                        v2MousePos.Y > (270 * fPortraitY) && v2MousePos.Y < (320 * fPortraitY)) //Allrouners
                    { Menu_Score.m_iSelectedLv5 = 3; }
                    ///Previous or next buttons
                    Menu_Score.m_iSelectedLv6 = 0;

                    if (v2MousePos.X > v2PlayButtonShift.X + (395 * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + 545 * fPortraitY &&
                        v2MousePos.Y > 760 * fPortraitY && v2MousePos.Y < 790 * fPortraitY)
                    { Menu_Score.m_iSelectedLv6 = 1; } //Previous
                    else if (v2MousePos.X > v2PlayButtonShift.X + 1040 * fPortraitY && v2MousePos.X < v2PlayButtonShift.X + 1190 * fPortraitY &&
                        v2MousePos.Y > 760 * fPortraitY && v2MousePos.Y < 790 * fPortraitY)
                    { Menu_Score.m_iSelectedLv6 = 2; } //Next
                }

                if (xPlayerInteraction.m_bLeftMouseDown)
                {
                    if (Menu_Score.m_iSelectedLv2 > 0)
                    { Menu_Score.m_iChoiseLv2 = Menu_Score.m_iSelectedLv2; if (Menu_Score.m_iChoiseLv2 == 2 || Menu_Score.m_iChoiseLv2 == 4 || Menu_Score.m_iChoiseLv2 == 6) { Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); } }
                    if (Menu_Score.m_iChoiseLv2 == 2 || Menu_Score.m_iChoiseLv2 == 4 || Menu_Score.m_iChoiseLv2 == 6) //We're on Leadboards
                    {
                        // Unlike tab 1, this path has no inner guard because the even-choice check
                        // above already holds. A sort change here always resets the offset and
                        // reloads.
                        if (Menu_Score.m_iSelectedLv5 > 0)
                        { Menu_Score.m_iChoiseLv5 = Menu_Score.m_iSelectedLv5; Menu_Score.iCurrentOffset = 1; if (Menu_Score.m_iChoiseLv5 == 2) { Menu_Score.iCurrentOffset = 0; } Score_SwitchOnlineScoreboard(); }
                        Score_PreviousOrNext();
                        return;
                    }
                }
            }


            else if (Menu_Score.m_iChoiseLv1 == 3) //Set up Scrollbar for achievements
            {
                // The scrollbar sits at layout x 1160–1198. The up arrow spans y 160–220 and the
                // down arrow y 949–1009. The 157-unit-tall thumb travels fLength 584 units from a
                // top of y 215.
                if (!xPlayerInteraction.m_bLeftMouse) { Menu_Score.bScrollBarPressed = false; }

                Menu_Score.bScrollUpPressed = false;
                Menu_Score.bScrollDownPressed = false;

                float fScrollLeftPos = 1150f;
                float fButtonTop = 160f;
                float fLength = 584f;

                ///Find hovering UP or DOWN states status, and if clicking, let them visually know it
                if (v2MousePos.X > v2PlayButtonShift.X + ((fScrollLeftPos + 10f) * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + ((fScrollLeftPos + 10f + 38f) * fPortraitY) &&
                    v2MousePos.Y > (fButtonTop * fPortraitY) && v2MousePos.Y < ((fButtonTop + 60f) * fPortraitY))
                { Menu_Score.bScrollUpSelected = true; }
                else { Menu_Score.bScrollUpSelected = false; }
                // The down-arrow band is placed relative to the bottom of the 1024-unit canvas
                // (1024 − 75).
                if (v2MousePos.X > v2PlayButtonShift.X + ((fScrollLeftPos + 10f) * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + ((fScrollLeftPos + 10f + 38f) * fPortraitY) &&
                    v2MousePos.Y > ((fScreenY - 75f) * fPortraitY) && v2MousePos.Y < ((fScreenY - 75f + 60f) * fPortraitY))
                { Menu_Score.bScrollDownSelected = true; }
                else { Menu_Score.bScrollDownSelected = false; }

                ///Find "button's" top
                Vector2 v2ScrollBarTopLeft = new Vector2(fScrollLeftPos + 10f, fButtonTop + 55f);

                if (Menu_Score.bScrollBarPressed)
                {
                    // While dragging, fScroll moves from its snapshot in proportion to the
                    // cursor's vertical travel, scaled back into layout units. Example: with
                    // fScrollHeight 1168, moving the cursor 100 units down lowers fScroll by 100 ×
                    // 1168/584 = 200.
                    Menu_Score.fScroll = Menu_Score.fScrollSnapshot + (((Menu_Score.v2MouseSnapshot.Y - v2MousePos.Y) * (Menu_Score.fScrollHeight / fLength)) / fPortraitY);
                }
                else if (Menu_Score.bScrollNonBarHover)
                {
                    // A track click recorded on the previous call turns into a drag. The thumb
                    // jumps so the cursor sits 70 units below its top, and the snapshots are taken
                    // from there so later movement is relative.
                    Menu_Score.bScrollBarPressed = true;
                    Menu_Score.bScrollNonBarHover = false;
                    Menu_Score.fScroll = -(((v2MousePos.Y / fPortraitY - v2ScrollBarTopLeft.Y - 70f) / fLength) * Menu_Score.fScrollHeight);
                    Menu_Score.fScrollSnapshot = Menu_Score.fScroll;
                    Menu_Score.v2MouseSnapshot = v2MousePos;
                }
                else if (xPlayerInteraction.m_bLeftMouse)
                {//Hold-down increments
                    // Holding the left button on an arrow moves fScroll by 2 on each call. Up
                    // moves toward 0 and down moves toward −fScrollHeight.
                    if (Menu_Score.bScrollUpSelected)
                    {
                        Menu_Score.bScrollUpPressed = true;
                        Menu_Score.fScroll += 2f;
                    }
                    else if (Menu_Score.bScrollDownSelected)
                    {
                        Menu_Score.bScrollDownPressed = true;
                        Menu_Score.fScroll -= 2f;
                    }
                }
                else if (xPlayerInteraction.m_iDeltaScroll != 0) //Mousewheel
                {
                    // The wheel delta is divided by 5. For example, a delta of 120 adds 24.
                    Menu_Score.fScroll += xPlayerInteraction.m_iDeltaScroll / 5f;
                }

                // fScroll stays within −fScrollHeight to 0. 0 is the top of the list.
                if (Menu_Score.fScroll > 0) { Menu_Score.fScroll = 0; }
                if (Menu_Score.fScroll < -Menu_Score.fScrollHeight) { Menu_Score.fScroll = -Menu_Score.fScrollHeight; }

                // The thumb offset is proportional to the scroll position. For example, fScroll =
                // −fScrollHeight/2 puts the thumb top at 215 + 292 = 507. The fScrollHeight > 0
                // check avoids dividing by zero, and an empty range leaves the thumb at the top.
                if (-Menu_Score.fScroll > Menu_Score.fScrollHeight) { v2ScrollBarTopLeft.Y += (1) * fLength; }
                else if (Menu_Score.fScrollHeight > 0) { v2ScrollBarTopLeft.Y += (-Menu_Score.fScroll / Menu_Score.fScrollHeight) * fLength; }

                // Thumb hover is tested against the position after clamping, so it matches where
                // the thumb will be drawn.
                if (v2MousePos.X > v2PlayButtonShift.X + (v2ScrollBarTopLeft.X * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + ((v2ScrollBarTopLeft.X + 38f) * fPortraitY) &&
                    v2MousePos.Y > (v2ScrollBarTopLeft.Y * fPortraitY) && v2MousePos.Y < ((v2ScrollBarTopLeft.Y + 157f) * fPortraitY))
                { Menu_Score.bScrollBarSelected = true; }
                else { Menu_Score.bScrollBarSelected = false; }

                // A press on the thumb starts a drag from the current cursor and scroll. A press
                // elsewhere in the thumb's column, between the two arrows, only sets
                // bScrollNonBarHover, which the jump branch handles on the next call.
                if (xPlayerInteraction.m_bLeftMouseDown)
                {
                    if (Menu_Score.bScrollBarSelected)
                    {
                        Menu_Score.bScrollBarPressed = true;
                        Menu_Score.v2MouseSnapshot = v2MousePos;
                        Menu_Score.fScrollSnapshot = Menu_Score.fScroll;
                    }
                    else if (v2MousePos.X > v2PlayButtonShift.X + (v2ScrollBarTopLeft.X * fPortraitY) && v2MousePos.X < v2PlayButtonShift.X + ((v2ScrollBarTopLeft.X + 38f) * fPortraitY))
                    {
                        // This condition is true when the cursor is above or below the thumb, not
                        // on it.
                        if (!(v2MousePos.Y > v2ScrollBarTopLeft.Y * fPortraitY) || !(v2MousePos.Y < (v2ScrollBarTopLeft.Y + 157f) * fPortraitY))
                        {
                            if (v2MousePos.Y > ((fButtonTop + 60f) * fPortraitY) && v2MousePos.Y < ((fScreenY - 75f) * fPortraitY))
                            {
                                Menu_Score.bScrollNonBarHover = true;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Pages the loaded leaderboard by changing iCurrentOffset and reloading. It acts only when
        /// Previous or Next is hovered, scores are loaded and iScoreLength is positive. Ranks in
        /// xCurrentList are 1-based iPosition values.
        /// </summary>
        private void Score_PreviousOrNext()
        {
            if (Menu_Score.m_iSelectedLv6 > 0 && Menu_Score.bScoreLoaded && Menu_Score.iScoreLength > 0) //Clicked previous or next
            {
                // For sort 1, each page step moves by at most 10 and stops at the ends of the
                // board.
                if (Menu_Score.m_iChoiseLv5 == 1) // top 5
                {
                    if (Menu_Score.m_iSelectedLv6 == 1)
                    {
                        //Positions are 1 to Count MAX
                        int iTopCountCurrent = xHighScore.xCurrentList[0].iPosition;
                        // Previous never steps past rank 1. Example: if the first shown rank is 6,
                        // the offset drops by 5. If it is 1, nothing happens.
                        if (iTopCountCurrent > 10) { Menu_Score.iCurrentOffset -= 10; Score_SwitchOnlineScoreboard(); }
                        else if (iTopCountCurrent > 1) { Menu_Score.iCurrentOffset -= (iTopCountCurrent - 1); Score_SwitchOnlineScoreboard(); }
                    }
                    else
                    {
                        // Next steps by the number of ranks left after the last shown entry,
                        // capped at 10. Example: with 47 entries and rank 40 last, the offset
                        // grows by 7.
                        int iTopScoreSpaceToRight = Menu_Score.iLeadboardEntryCount - xHighScore.xCurrentList[xHighScore.xCurrentList.Count - 1].iPosition;
                        if (iTopScoreSpaceToRight > 10) { Menu_Score.iCurrentOffset += 10; Score_SwitchOnlineScoreboard(); }
                        else if (iTopScoreSpaceToRight > 0) { Menu_Score.iCurrentOffset += (iTopScoreSpaceToRight); Score_SwitchOnlineScoreboard(); }
                    }
                }
                else // Standing
                {
                    // For the other sorts, Previous moves back 10 unless rank 1 is already shown.
                    // Next moves forward 10 only when at least 10 entries are shown and the last
                    // rank is below iLeadboardEntryCount.
                    if (Menu_Score.m_iSelectedLv6 == 1 && xHighScore.xCurrentList[0].iPosition != 1) { Menu_Score.iCurrentOffset -= 10; Score_SwitchOnlineScoreboard(); } //Shift up 10 "users" if not already at the top
                    else if (Menu_Score.m_iSelectedLv6 == 2 && xHighScore.xCurrentList.Count >= 10 && xHighScore.xCurrentList[xHighScore.xCurrentList.Count - 1].iPosition < Menu_Score.iLeadboardEntryCount) { Menu_Score.iCurrentOffset += 10; Score_SwitchOnlineScoreboard(); }
                }
            }
        }
        #endregion

        #region Conversion

        /// <summary>
        /// Swaps each exact, case-sensitive placeholder token for the matching xPointlessData
        /// counter. Concatenating with "" turns each number into text. Every occurrence of a token
        /// is replaced, and any other text, including unknown braces, is left as it is.
        /// </summary>
        private string ScoreMenuParseAchievement(string sToParse)
        {
            sToParse = sToParse.Replace("{squaresdug}", "" + xPointlessData.iSquaresDug);
            sToParse = sToParse.Replace("{mineralsquaresdug}", "" + xPointlessData.iMineralSquaresDug);
            sToParse = sToParse.Replace("{diggerstrained}", "" + xPointlessData.iDiggersTrained);
            sToParse = sToParse.Replace("{cavesdiscovered}", "" + xPointlessData.iCavesDiscovered);
            sToParse = sToParse.Replace("{bosskills}", "" + xPointlessData.iBossKills);
            sToParse = sToParse.Replace("{instantseal}", "" + xPointlessData.iInstantSeal);
            return sToParse;
        }

        #endregion

    }


}
