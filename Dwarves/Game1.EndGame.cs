/*
 * Draws the in-game overlays (custom cursor, tutorial text and objectives, tooltip, GUI
 * particles), provides two text helpers, and runs the end-of-game sequence. The render methods
 * only issue spriteBatch draw calls, so they belong between that batch's Begin and End.
 * EnterEndGame resets the interface, sets iGameState to 2 and zeroes iStateProgressA/B. EndGame
 * then advances a little on each call through phases held in iStateProgressA: pan and zoom out to
 * the city, seed a point front, let fronts spread tile by tile, then settle score, campaign ranks
 * and highscore menus. Scored tiles are marked 100 in abyGameMap; RestartEnd turns them back to 2
 * and restarts the phases.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region RenderMouse
        /// <summary>
        /// Draws the custom cursor.
        /// </summary>
        private void RenderMouse()
        {
            // Nothing is drawn while the custom cursor is hidden.
            if (xPlayerInteraction.m_bMouseIsVisible == false) return;
            KeyboardState kbState = Keyboard.GetState();
            // Cell (1,1) of the pointer sheet is the default cursor, and the one forced while any
            // menu is open.
            int x_texPos = 1, y_texPos = 1;
            // Only the first matching condition picks the cell: Dynamite, Outpost, Remove with
            // left button held, Remove, middle mouse, Shift, Ctrl, arrow drag, then scroll toggle.
            if (Menu_Square.m_sOnCursor == "Dynamite")
            {
                x_texPos = 0; y_texPos = 3;
            }
            else if (Menu_Square.m_sOnCursor == "Outpost")
            {
                x_texPos = 0; y_texPos = 4;
            }
            else if (Menu_Square.m_sOnCursor == "Remove" && xPlayerInteraction.m_bLeftMouse == true)
            {
                x_texPos = 1; y_texPos = 0;
            }
            else if (Menu_Square.m_sOnCursor == "Remove")
            {
                x_texPos = 1; y_texPos = 2;
            }
            else if (xPlayerInteraction.m_bMiddleMouse == true)
            {
                x_texPos = 1; y_texPos = 0;
            }
            else if (kbState.IsKeyDown(Keys.LeftShift) && iGameState == 1)
            {
                x_texPos = 0; y_texPos = 1;
            }
            else if (kbState.IsKeyDown(Keys.LeftControl) && iGameState == 1)
            {
                x_texPos = 0; y_texPos = 2;
            }
            else if (xPlayerInteraction.m_bArrowDrag == true)
            {
                x_texPos = 0; y_texPos = 0;
            }
            else if (b_scrollToggle == true)
            {
                x_texPos = 2; y_texPos = 0;
            }

            // A non-zero iMainMenu overrides every choice above, so menus always show the default
            // pointer.
            if (iMainMenu != 0)
            {
                x_texPos = 1; y_texPos = 1;
            }

            // The sheet is a grid of 50×50 cells: cell (0,3) reads the source rectangle
            // (0,150,50,50). The origin (8,12) places the mouse position 8 px right and 12 px down
            // inside the cell, so that point of the image sits on the mouse.
            spriteBatch.Draw(txGUIMousepointer, xPlayerInteraction.m_v2MousePos, new Rectangle(50 * x_texPos, 50 * y_texPos, 50, 50), Color.White, 0.0f, new Vector2(8, 12), 1.0f, SpriteEffects.None, 1);
        }
        #endregion
        #region Tutorial
        /// <summary>
        /// Check tutorial text, draw it to screen
        /// </summary>
        private void RenderTutorial()
        {
            // The translucent backdrop starts at y 70 and the text at y 80; adding 20 to the
            // measured text height leaves a 10 px margin above and below.
            if (xTutorial.sTutorialText != "")
            {
                spriteBatch.Draw(txNoTex, new Rectangle(screenWidth / 2 - 300, 70, 600, 20 + (int)font.MeasureString(xTutorial.sTutorialText).Y), new Color(Color.Black, 0.6f));
                spriteBatch.DrawString(font, xTutorial.sTutorialText, new Vector2(screenWidth / 2 - 300 + 10, 80), Color.White);
            }
            // Objectives stack upward from 100 px above the bottom edge, 30 px apart: on a 720 px
            // screen objective 0 is at y 620, objective 1 at 590, objective 2 at 560.
            for (int i = 0; i < xTutorial.iCurrentObjectives; i++)
            {
                string sObjective = " - ";
                // The suffix comes from the completion flag with the same index as the
                // description.
                if (xTutorial.bObjectiveCompleted[i])
                {
                    sObjective += "GOOD!";
                }
                else
                {
                    sObjective += "NO!";
                }
                spriteBatch.DrawString(fontLarge, xTutorial.sObjectiveDescription[i] + sObjective, new Vector2(20, screenHeight - 100 - 30 * i), Color.White);
            }
        }
        #endregion
        #region String Handling
        /// <summary>
        /// Used to cut a string into correct length for speech and overlay texts
        /// </summary>
        /// <param name="p_sString">The topic or sentance to cut into string, respects word structures</param>
        /// <param name="p_iMaxLength">Maximum Line Length</param>
        /// <param name="p_xFont">The font used to determine the actual physical size the string would have when drawn at current draw size on target platform.</param>
        /// <returns>Cut string.</returns>
        private string String_CutToSize(string p_sString, int p_iMaxLength, SpriteFont p_xFont)
        {
            // i is the scan position in the input; j is the position just after the last word
            // accepted on the current line, and is where scanning rewinds to after a wrap.
            int i = 0, j = 0;
            string sWholeLine = "";
            string sLineScan = "";
            string sObjectScan = "";
            while (i < p_sString.Length)
            {
                string sRemainingText = p_sString.Substring(i);
                // A word runs up to and including its first space, so measured widths include
                // trailing spaces and accepted words join with no extra separator.
                int iSpaceIndex = sRemainingText.IndexOf(" ");
                string sWord;
                if (iSpaceIndex == -1)
                {
                    sWord = sRemainingText;
                }
                else
                {
                    sWord = sRemainingText.Substring(0, iSpaceIndex + 1);
                }
                sLineScan = sObjectScan + sWord;
                i += sWord.Length;
                // A wrap happens only when the line already holds a word; a single word wider than
                // the limit stays alone on its line, so the scan always moves forward.
                if (p_xFont.MeasureString(sLineScan).X > p_iMaxLength && sObjectScan != "")
                {
                    sWholeLine = sWholeLine + sObjectScan + "\n";
                    sObjectScan = "";
                    // Rewinding to j makes the word that overflowed be read again and start the
                    // new, empty line on the next pass.
                    i = j;
                }
                else
                {
                    sObjectScan = sLineScan;
                    j = i;
                }
            }
            // The last pass always accepts its word, so sLineScan holds the final line. Suppose
            // "aaa bbb " measures 80 and "aaa bbb ccc" 110 with a limit of 100: the result is "aaa
            // bbb \nccc". Empty input returns "".
            return sWholeLine + sLineScan;
        }
        /// <summary>
        /// Inserts a space between every group of three characters, counted from the end
        /// </summary>
        /// <param name="sIn">Input string</param>
        /// <returns>String with inserted spaces</returns>
        private string String_InsertSpacesInNumbers(string sIn)
        {
            // i stays at the original length while spaces are added, so every insertion point is
            // counted from the end of the original digits.
            int i = sIn.Length;
            int j = 3;
            // j < i stops before a space could land at the very front: "123456" becomes "123 456",
            // not " 123 456".
            while (j < i)
            {
                // Inserting moves only the characters to the right, which are already grouped, so
                // later insertions further left still land correctly: "1234567" gets a space at 4,
                // then at 1, giving "1 234 567".
                sIn = sIn.Insert(i - j, " ");
                j += 3;
            }
            return sIn;
        }
        #endregion
        #region Tool Tip
        /// <summary>
        /// Render a tooltip near the focus point of the GUI.
        /// </summary>
        private void RenderTooltip()
        {
            // Nothing is drawn while the tooltip is inactive.
            if (xPlayerInteraction.m_xToolTip.m_bTooltipActive == false) return;
            Vector2 v2StartPos = xPlayerInteraction.m_xToolTip.m_v2TooltipPos;
            string sMessage = xPlayerInteraction.m_xToolTip.m_sTooltipMessage;
            // The frame size is derived from the measured message, before any GUI scaling.
            Vector2 v2MeasureString = font.MeasureString(sMessage);
            Vector2 v2PaddingStartPosition = new Vector2(10, 10);
            float fStringPadding = 40.0f;
            // The placement tests use the screen width divided by fGUIScale. The box goes left of
            // the point if it would pass the right edge, or if it asks for Left and there is room
            // on the left; otherwise it starts 40 px to the right.
            if (xPlayerInteraction.m_xToolTip.m_v2TooltipPos.X > screenWidth / (fGUIScale) - fStringPadding - v2MeasureString.X)
            {
                v2StartPos.X = v2StartPos.X - (fStringPadding + v2MeasureString.X);
            }
            else if (xPlayerInteraction.m_xToolTip.m_sXOrientation == "Left" && xPlayerInteraction.m_xToolTip.m_v2TooltipPos.X > fStringPadding + v2MeasureString.X)
            {
                v2StartPos.X = v2StartPos.X - (fStringPadding + v2MeasureString.X);
            }
            else
            {
                v2StartPos.X = v2StartPos.X + fStringPadding;
            }

            // Near the top the box moves down by the padding; near the bottom it rises by half the
            // padding plus the text height, so it stays above the point; elsewhere it rises by
            // half the padding.
            if (xPlayerInteraction.m_xToolTip.m_v2TooltipPos.Y < fStringPadding + v2MeasureString.Y)
            {
                v2StartPos.Y = v2StartPos.Y + fStringPadding;
            }
            else if (xPlayerInteraction.m_xToolTip.m_v2TooltipPos.Y > screenHeight - fStringPadding - v2MeasureString.Y)
            {
                v2StartPos.Y = v2StartPos.Y - (fStringPadding / 2 + v2MeasureString.Y);
            }
            else
            {
                v2StartPos.Y = v2StartPos.Y - fStringPadding / 2;
            }
            float fTransparencyFade = 1.0f;
            // Opacity stays full up to a fade count of 10, then drops by 1/30 per step: 25 gives
            // 0.5 and 40 gives 0.
            if (xPlayerInteraction.m_xToolTip.m_iTooltipFade > 10)
            {
                fTransparencyFade = 1.0f - (xPlayerInteraction.m_xToolTip.m_iTooltipFade - 10) / 30.0f;
            }
            // Only now are X, the text size and the padding scaled by fGUIScale, after the
            // placement tests worked in unscaled units.
            v2StartPos.X *= fGUIScale;
            v2MeasureString *= fGUIScale;
            v2PaddingStartPosition *= fGUIScale;
            // Body of the box: one source pixel stretched to text size plus padding on both sides.
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X,
                    (int)v2StartPos.Y,
                    (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2),
                    new Rectangle(1653, 349, 1, 1),
                    new Color(Color.White, fTransparencyFade));

            // The frame is drawn in nine pieces around the body: strips 15 px tall above and
            // below, strips 16 px wide left and right, and 16×15 corners, all sharing the fade
            // alpha.
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X,
                    (int)v2StartPos.Y - 15,
                    (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    15),
                    new Rectangle(1585, 329, 4, 15),
                    new Color(Color.White, fTransparencyFade));
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X,
                    (int)v2StartPos.Y + (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2,
                    (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    15),
                    new Rectangle(1644, 440, 4, 15),
                    new Color(Color.White, fTransparencyFade));
            // Left and right strips span the body's full height.
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X - 16,
                    (int)v2StartPos.Y,
                    16,
                    (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2),
                    new Rectangle(1552, 348, 16, 4),
                    new Color(Color.White, fTransparencyFade));
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X + (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    (int)v2StartPos.Y,
                    16,
                    (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2),
                    new Rectangle(1713, 346, 16, 4),
                    new Color(Color.White, fTransparencyFade));
            // Corner pieces sit diagonally outside the body's four corners.
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X - 16,
                    (int)v2StartPos.Y - 15,
                    16,
                    15),
                    new Rectangle(1552, 329, 16, 15),
                    new Color(Color.White, fTransparencyFade));
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X - 16,
                    (int)v2StartPos.Y + (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2,
                    16,
                    15),
                    new Rectangle(1552, 440, 16, 15),
                    new Color(Color.White, fTransparencyFade));
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X + (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    (int)v2StartPos.Y - 15,
                    16,
                    15),
                    new Rectangle(1713, 329, 16, 15),
                    new Color(Color.White, fTransparencyFade));
            spriteBatch.Draw(txGUIMainInterface,
                new Rectangle((int)v2StartPos.X + (int)v2MeasureString.X + (int)v2PaddingStartPosition.X * 2,
                    (int)v2StartPos.Y + (int)v2MeasureString.Y + (int)v2PaddingStartPosition.Y * 2,
                    16,
                    15),
                    new Rectangle(1713, 440, 16, 15),
                    new Color(Color.White, fTransparencyFade));
            // The text is drawn at fGUIScale and offset by the scaled padding, so it sits inside
            // the body.
            spriteBatch.DrawString(font, sMessage, v2StartPos + v2PaddingStartPosition, new Color(Color.White, fTransparencyFade), 0.0f, Vector2.Zero, fGUIScale, SpriteEffects.None, 1);
        }
        #endregion
        #region GUI Visual Effects in world
        /// <summary>
        /// Draws the GUI particle effects, i.e. glimmers and warning echoes.
        /// </summary>
        private void RenderGUIEffects()
        {
            // Particles are matched by texture name; entries with any other name are not drawn.
            for (int i = 0; i < lGUIParticles.Count; i++)
            {
                if (lGUIParticles[i].m_sTexture == "GlimmerParticle")
                {
                    // The origin is the point of the texture placed on the particle position, and
                    // the centre of its rotation and scaling.
                    spriteBatch.Draw(xTextureHandler.Effects_GlimmerParticle, lGUIParticles[i].m_v2Position, null, new Color(lGUIParticles[i].m_cColor, lGUIParticles[i].m_fAlpha), lGUIParticles[i].m_fRotation, new Vector2(2.5f, 2.5f), lGUIParticles[i].m_fScale, SpriteEffects.None, 1);
                }
                else if (lGUIParticles[i].m_sTexture == "WarningEcho")
                {
                    spriteBatch.Draw(xTextureHandler.Effect_WarningEcho, lGUIParticles[i].m_v2Position, null, new Color(lGUIParticles[i].m_cColor, lGUIParticles[i].m_fAlpha), lGUIParticles[i].m_fRotation, new Vector2(35.0f, 35.0f), lGUIParticles[i].m_fScale, SpriteEffects.None, 1);
                }
            }
        }
        #endregion

        #region Game States
        /// <summary>
        /// Switches the game into the ending state. Saves data where needed, grants early death achievements and resets the in-game interface.
        /// </summary>
        /// <param name="p_sCauseOfDeath">The cause of death handed to the city</param>
        /// <param name="p_bUseExplosion">Determines whether the city ends with an explosion</param>
        private void EnterEndGame(string p_sCauseOfDeath, bool p_bUseExplosion)
        {
            // A sandbox game with the main building disabled never enters the ending; nothing is
            // changed.
            if (xSandboxControls.bSandboxActive && xSandboxControls.bDisableMainBuilding == true)
            {
                return;
            }


            // The score is added to the city's approximate score before anything is reset.
            xCity.m_iApproxScore += resources.GetScore();
            if (bInArcadeMode)
            {
                // In arcade mode this game's data is merged into the stored data and written to
                // disk at once.
                xPointlessData.Merge(xCurrentGamePointlessData);
                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
            }
            if (bDemo)
            {
                SaveOptionsFile();
            }
            if (bInArcadeMode)
            {
                // A shorter game earns a higher tier: under 315 gives tier 3, under 945 tier 2,
                // under 1890 tier 1, anything longer none. 600 gives tier 2.
                if (resources.m_uiTimePlayed < 315)
                {
                    Achievement_GrantAchievement("Untimely Death", 3);
                }
                else if (resources.m_uiTimePlayed < 945)
                {
                    Achievement_GrantAchievement("Untimely Death", 2);

                }
                else if (resources.m_uiTimePlayed < 1890)
                {
                    Achievement_GrantAchievement("Untimely Death", 1);
                }
            }
            xCity.m_sCauseOfDeath = p_sCauseOfDeath;
            xCity.m_bUseExplosion = p_bUseExplosion;
            xInGameHelp.lsHelpStrings.Clear();
            xInGameHelp.lxHelpBubbles.Clear();
            // Zeroing both counters makes EndGame start again at phase 0.
            iStateProgressA = iStateProgressB = 0;
            iGameState = 2;
            iMainMenu = 3;
            // The viewport is cut to whole numbers because phase 0 moves it in steps of 1 and
            // waits for it to equal the target exactly.
            v2ViewPort = new Vector2((int)v2ViewPort.X, (int)v2ViewPort.Y);
            v2_cursorPosition = new Vector2(-1, -1);
            b_scrollToggle = false;
            // Tooltip, cursor tool, menu flag, hovers, drag and scroll are cleared, and game speed
            // returns to 1, so no in-game interaction carries over into the ending.
            Input_HideToolTip();
            xOptions.m_fGameSpeed = 1f;
            Menu_Square.m_sOnCursor = "";
            Menu_Square.m_bInMenu = false;
            xCity.m_iHover = 0;
            for (int i = 0; i < lOutposts.Count; i++)
            {
                lOutposts[i].m_iHover = 0;
            }
            xPlayerInteraction.m_bArrowDrag = false;
            xSoundSystem.EndGame();
            xHighScore.iNewHighscoreGlow = 0;
            // Pending warnings are discarded along with the help strings and bubbles.
            lWarning.Clear();
        }
        /// <summary>
        /// Runs the ending sequence: moves the camera to the city and zooms out, spreads points across the map,
        /// then calculates the final score, campaign results and highscore state.
        /// </summary>
        private void EndGame()
        {
            // Phase 0: pan to the city and zoom out.
            if (iStateProgressA == 0)
            {
                Vector2 v2_target = xCity.m_v2Position;
                v2_cursorPosition = new Vector2(-1, -1);
                // Each call moves the viewport at most 25 px per axis, one pixel at a time, and
                // stops on the target; a city 100 px away is reached in 4 calls.
                for (int i = 0; i < 25; i++)
                {
                    if (v2ViewPort.X > v2_target.X * ciBlockWidth)
                    {
                        v2ViewPort.X--;
                    }
                    else if (v2ViewPort.X < v2_target.X * ciBlockWidth)
                    {
                        v2ViewPort.X++;
                    }
                    if (v2ViewPort.Y > v2_target.Y * ciBlockWidth)
                    {
                        v2ViewPort.Y--;
                    }
                    else if (v2ViewPort.Y < v2_target.Y * ciBlockWidth)
                    {
                        v2ViewPort.Y++;
                    }
                }
                iStateProgressB++;
                bool bZoomAtFieldLimit = false;

                // The zoom shrinks by 0.8% per call and is clamped at 0.2.
                if (fZoom > 0.2f)
                {
                    fZoom *= 0.992f;
                }
                else if (fZoom < 0.2f)
                {
                    fZoom = 0.2f;
                }

                // The zoom is never allowed to shrink the playfield below the screen size. A field
                // 3200 pixels wide on a 1280-pixel screen stops at a zoom of 0.4, and bZoomAtFieldLimit
                // marks that this limit, not 0.2, was reached.
                if (playFieldWidth * ciBlockWidth * fZoom < screenWidth)
                {
                    fZoom = (float)screenWidth / (playFieldWidth * ciBlockWidth);
                    bZoomAtFieldLimit = true;
                }
                if (playFieldHeight * ciBlockWidth * fZoom < screenHeight)
                {
                    fZoom = (float)screenHeight / (playFieldHeight * ciBlockWidth);
                    bZoomAtFieldLimit = true;
                }
                // Rounding to three decimals gives fZoom an exact value, so the equality test with
                // 0.2f can match.
                fZoom = (float)Math.Round(fZoom, 3);
                
                // Phase 0 only ends when both axes are on the target and the zoom has reached 0.2
                // or the playfield limit.
                if (v2ViewPort.X == v2_target.X * ciBlockWidth && v2ViewPort.Y == v2_target.Y * ciBlockWidth && (fZoom == 0.2f || bZoomAtFieldLimit))
                {
                    if (xCampaignControls.bCampaignActive)
                    {
                        if (xCampaignControls.bInTutorial == false)
                        {
                            // Mission 3 has no return here: it falls through to the phase
                            // increment below, spreads points, and is ranked by score in phase 2.
                            if (xCampaignControls.iMission == 3)
                            {
                                xCampaignControls.iMissionProgress++;
                                xCampaignControls.SetSpeech("Campaign 9 End");
                            }
                            else if (xCampaignControls.iMission == 5)
                            {
                                // Mission 5 ranks: progress of 4 or more sets 3; otherwise
                                // objective 1 done gives at least 2, objective 0 done at least 1,
                                // neither a loss. An existing better rank is never lowered. The
                                // game then goes back to state 1.
                                if (xCampaignControls.iMissionProgress >= 4)
                                {
                                    xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;
                                    Campaign_Win();
                                }
                                else if (xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted)
                                {
                                    if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 2)
                                    {
                                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                                    }
                                    Campaign_Win();
                                }
                                else if (xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted)
                                {
                                    if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 1)
                                    {
                                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 1;
                                    }
                                    Campaign_Win();
                                }
                                else
                                {
                                    Campaign_Lose();
                                }
                                iGameState = 1;
                                return;

                            }
                            else
                            {
                                // Every other campaign mission, and the tutorial, ends as a loss
                                // at once.
                                iGameState = 1;
                                Campaign_Lose();
                                return;
                            }
                        }
                        else
                        {
                            iGameState = 1;
                            Campaign_Lose();
                            return;
                        }
                    }
                    else if (xSandboxControls.bSandboxActive)
                    {
                        // Sandbox opens menu 2 and sets phase 3, which no branch handles, so later
                        // calls only run the front loop below.
                        iMenuFade = 0;
                        iMainMenu = 2;
                        iStateProgressA = 3;
                        return;
                    }
                    else if (xTowerDefense.bIsActive)
                    {
                        // Tower defense skips seeding and goes straight to the scoring phase.
                        iStateProgressA = 2;
                        iStateProgressB = 0;
                        return;
                    }
                    iStateProgressA++;
                }
            }
            else if (iStateProgressA == 1)
            {
                iStateProgressB = 0;
                // Phase 1 seeds a single front one tile right of and below the city position; the
                // ending spreads from there.
                AddElement_Point(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1));
                iStateProgressA++;
                MouseState state = Mouse.GetState();
                // The scroll offset is set from the current wheel value plus 800.
                iScrollOffset = state.ScrollWheelValue + 800;
                iMainMenu = 0;
            }
            else if (iStateProgressA == 2 && lPointFront.Count == 0)
            {
                if (xCampaignControls.bCampaignActive)
                {
                    if (xCampaignControls.bInTutorial == false)
                    {
                        // Mission 3 ranks by score: 30000 or more wins with rank 1, 60000 rank 2,
                        // 120000 rank 3. 75000 gives at least rank 2 and never lowers an earlier
                        // better one.
                        if (xCampaignControls.iMission == 3)
                        {
                            resources.m_iScoreFloating = resources.GetScore();
                            if (resources.GetScore() >= 30000)
                            {
                                if (resources.GetScore() >= 120000)
                                {
                                    xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;
                                }
                                else if (resources.GetScore() >= 60000)
                                {
                                    if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 2)
                                    {
                                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                                    }
                                }
                                else
                                {
                                    if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 1)
                                    {
                                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 1;
                                    }
                                }
                                Campaign_Win();
                            }
                            else
                            {
                                Campaign_Lose();
                            }
                        }
                    }
                    // Every campaign game returns to state 1 here and skips the arcade
                    // achievements, penalty and highscore steps.
                    iGameState = 1;
                    return;
                }
                if (bInArcadeMode)
                {
                    // Arcade score tiers use strict comparisons: above 1,000,000 gives tier 3,
                    // above 500,000 tier 2, above 100,000 tier 1; exactly 100,000 earns nothing.
                    // The difficulty setting picks which achievement.
                    if (resources.GetScore() > 1000000)
                    {
                        if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy)
                        {
                            Achievement_GrantAchievement("EasyMode", 3);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal)
                        {
                            Achievement_GrantAchievement("NormalMode", 3);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Hard)
                        {
                            Achievement_GrantAchievement("HardMode", 3);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
                        {
                            Achievement_GrantAchievement("TordavoHardMode", 3);
                        }
                    }
                    else if (resources.GetScore() > 500000)
                    {
                        if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy)
                        {
                            Achievement_GrantAchievement("EasyMode", 2);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal)
                        {
                            Achievement_GrantAchievement("NormalMode", 2);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Hard)
                        {
                            Achievement_GrantAchievement("HardMode", 2);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
                        {
                            Achievement_GrantAchievement("TordavoHardMode", 2);
                        }
                    }
                    else if (resources.GetScore() > 100000)
                    {
                        if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy)
                        {
                            Achievement_GrantAchievement("EasyMode", 1);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal)
                        {
                            Achievement_GrantAchievement("NormalMode", 1);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Hard)
                        {
                            Achievement_GrantAchievement("HardMode", 1);
                        }
                        else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
                        {
                            Achievement_GrantAchievement("TordavoHardMode", 1);
                        }
                    }
                }
                resources.m_iScoreLiveDwarves = lDwarf.Count;
                resources.m_fDeathPenalty = 1.0f;
                // The penalty is one minus net deaths over spawned dwarves: 100 spawned, 38 killed
                // and a soother of 5 give 1 − 33/100 = 0.67.
                resources.m_fDeathPenalty = 1 - (resources.m_iDwarvesKilled - resources.m_fDeathPenaltySoother) / resources.m_iDwarvesSpawned;
                // A penalty of 0.9 or above, or fewer than 25 spawned dwarves, means no penalty at
                // all.
                if (resources.m_fDeathPenalty >= 0.9f || resources.m_iDwarvesSpawned < 25)
                {
                    resources.m_fDeathPenalty = 1.0f;
                }
                else
                {
                    // Otherwise it is rounded to one decimal, so 0.67 becomes 0.7 and the total is
                    // cut to 70%, truncated to an integer.
                    resources.m_fDeathPenalty = (float)Math.Round(resources.m_fDeathPenalty, 1, MidpointRounding.AwayFromZero);
                }
                resources.m_iScoreTotal = (int)(resources.m_iScoreTotal * resources.m_fDeathPenalty);
                resources.m_iScoreFloating = resources.GetScore();
                // In rush mode the final total is replaced by ten points per frame update.
                if (xDifficulty.m_bRushMode == false)
                {
                    resources.m_iScoreTotal = resources.GetScore();
                }
                else
                {
                    resources.m_iScoreTotal = iFrameUpdates * 10;
                }
                iStateProgressA++;
                iMainMenu = 2;
                // Highscores are only checked with both checksum flags intact. Only the first
                // matching case is tested: arcade (not demo, not Endless), rush, dark, then tower
                // defense. A positive comparison opens menu 4 with a fresh fade.
                if (resources.m_bGoldChecksumsBroken == false && resources.m_bScoreChecksumsBroken == false)
                {
                    if (bDemo == false && bInArcadeMode && xDifficulty.m_enTime != Difficulty.TimeSetting.Endless)
                    {
                        if (xHighScore.CompareScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, resources.m_iScoreTotal) > 0)
                        {
                            iMenuFade = 0;
                            iMainMenu = 4;
                        }
                    }
                    else if (xDifficulty.m_bRushMode == true)
                    {
                        if (HighScore_CompareSpecialScore(xPointlessData.lxRushModeEntries, resources.m_iScoreTotal) > 0)
                        {
                            iMenuFade = 0;
                            iMainMenu = 4;
                        }
                    }
                    else if (xDifficulty.m_bDarkMode == true)
                    {
                        if (HighScore_CompareSpecialScore(xPointlessData.lxDarkModeEntries, resources.m_iScoreTotal) > 0)
                        {
                            iMenuFade = 0;
                            iMainMenu = 4;
                        }
                    }
                    else if (xTowerDefense.bIsActive == true)
                    {
                        if (HighScore_CompareSpecialScore(xPointlessData.lxTowerDefenseEntries, resources.m_iScoreTotal) > 0)
                        {
                            iMenuFade = 0;
                            iMainMenu = 4;
                        }
                    }
                }
            }
            // Fronts advance on every call, whatever the phase.
            for (int i = 0; i < lPointFront.Count; i++)
            {
                // The flow speed grows with scored squares and is capped: 1500 squares give a
                // factor of 1.5, and 4500 or more give 2.5.
                float fSpeedFactor = resources.m_iScoreSquares / 3000.0f;
                fSpeedFactor++;
                if (fSpeedFactor > 2.5f) fSpeedFactor = 2.5f;
                lPointFront[i].m_fPartialFlow += lPointFront[i].m_fFlowSpeed * fSpeedFactor;
                // At 1000 the tile is marked 100 and fronts start on each of the four neighbours
                // whose value is 1 or 2 and that GivesPoint accepts. Marked tiles no longer
                // qualify, so spreading never returns to a scored tile.
                if (lPointFront[i].m_fPartialFlow >= 1000)
                {
                    int x = (int)lPointFront[i].m_v2Position.X;
                    int y = (int)lPointFront[i].m_v2Position.Y;
                    abyGameMap[x, y] = 100;
                    if (abyGameMap[x, y - 1] >= 1 && abyGameMap[x, y - 1] <= 2 && GivesPoint(x, y - 1))
                    {
                        AddElement_Point(new Vector2(x, y - 1));
                    }
                    if (abyGameMap[x, y + 1] >= 1 && abyGameMap[x, y + 1] <= 2 && GivesPoint(x, y + 1))
                    {
                        AddElement_Point(new Vector2(x, y + 1));
                    }
                    if (abyGameMap[x - 1, y] >= 1 && abyGameMap[x - 1, y] <= 2 && GivesPoint(x - 1, y))
                    {
                        AddElement_Point(new Vector2(x - 1, y));
                    }
                    if (abyGameMap[x + 1, y] >= 1 && abyGameMap[x + 1, y] <= 2 && GivesPoint(x + 1, y))
                    {
                        AddElement_Point(new Vector2(x + 1, y));
                    }
                    // i-- hands over the current index and then steps back one, so the entry that
                    // moves into this slot is processed next.
                    RemoveElement_Point(i--);
                }
            }
        }
        /// <summary>
        /// Checks whether a tile may receive a point during the ending sequence.
        /// </summary>
        /// <param name="x">X coordinate of the tile</param>
        /// <param name="y">Y coordinate of the tile</param>
        /// <returns>False if the tile has an overlay or a hole, otherwise true.</returns>
        private bool GivesPoint(int x, int y)
        {
            // Tiles with any overlay or a hole never receive a point.
            if (abyGameMapOverlay[x, y] > 0)
            {
                return false;
            }
            if (Hole_ExistAt(x, y))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Clears the point fronts, resets the tiles they marked and restarts the ending sequence.
        /// </summary>
        private void RestartEnd()
        {
            lPointFront.Clear();
            // Only the explored bounds are scanned (south and east are exclusive). Every tile
            // marked 100 by the spread is put back to 2.
            for (int y = resources.m_iMaxNorth; y < resources.m_iMaxSouth; y++)
            {
                for (int x = resources.m_iMaxWest; x < resources.m_iMaxEast; x++)
                {
                    if (abyGameMap[x, y] == 100)
                    {
                        abyGameMap[x, y] = 2; // change this for different area style
                    }
                }
            }
            // The phases restart at 0; pan and zoom continue from the current camera.
            iStateProgressA = iStateProgressB = 0;
        }
        /// <summary>
        /// Enter on the end-of-game screen: does at once what the end menu's Restart does, with
        /// the current mode and difficulty. The high-score name card and its save boxes (menus 4
        /// to 7) take Enter themselves.
        /// </summary>
        private void UltraRestartEnd()
        {
            // Menus 4 to 7 are ignored here.
            if (iMainMenu >= 4 && iMainMenu <= 7)
            {
                return;
            }
            // The difficulty is reapplied from the stored options name before the level restarts.
            SetDifficulty(xOptions.m_sDifficulty);
            iMainMenu = 0;
            xCampaignControls.RestartLevel();
            // The fade carries the game back to state 1 instead of switching directly.
            xGamestateFade.iFadeState = 1;
            xGamestateFade.iTargetGameState = 1;
        }
        #endregion
    }
}
