/*
 * Shows the bonus popup for an earned reward and runs the high score entry screen. Render_USoGood
 * reads the reward at the head of xUSoGood.lenUGoodQueue and uses xUSoGood.iCurrentFlashCounter to
 * pick a phase: glow fading in, glow fading out, then the picture fading away with sparkle
 * particles. Interface_HighScore handles input for menu states 4 and 5. It stores the typed name
 * in the local or special-mode list, saves it, posts it online, and then moves to another menu
 * state or starts a fade-out. Render_HighScore draws the same screen and counts iMenuFadeOut down
 * by 100 per call, switching to menu 2 at zero. Both screen methods share Menu_Square.m_iSelected,
 * Menu_Square.m_iChoise and xInputHighScore.sCurrentInput, and their hit boxes match the drawn
 * button positions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dwarves {
    public partial class Game1 : Microsoft.Xna.Framework.Game {
        /// <summary>
        /// Maps a reward kind to its popup picture, one case per kind; a few pairs differ in
        /// wording, such as _15Enemies drawing GUI_USoGood_15Minions and SealedCave drawing
        /// GUI_USoGood_CaveTrapped. Any value not matched falls through to GUI_Tips_TurnOff, so a
        /// new reward kind still draws something until it gets its own case.
        /// </summary>
        private Texture2D USoGood_GetTexture(USoGoodMaster.UGood p_enBonus) {
            switch(p_enBonus) {
                case USoGoodMaster.UGood._15Enemies: { return xTextureHandler.GUI_USoGood_15Minions; }
                case USoGoodMaster.UGood._500Squares: { return xTextureHandler.GUI_USoGood_500Squares; }
                case USoGoodMaster.UGood._1KSquares: { return xTextureHandler.GUI_USoGood_1KSquares; }
                case USoGoodMaster.UGood._5KSquares: { return xTextureHandler.GUI_USoGood_5KSquares; }
                case USoGoodMaster.UGood._10KSquares: { return xTextureHandler.GUI_USoGood_10KSquares; }
                case USoGoodMaster.UGood._25KSquares: { return xTextureHandler.GUI_USoGood_25KSquares; }
                case USoGoodMaster.UGood._50KSquares: { return xTextureHandler.GUI_USoGood_50KSquares; }
                case USoGoodMaster.UGood._100KSquares: { return xTextureHandler.GUI_USoGood_100KSquares; }
                case USoGoodMaster.UGood._50Diggers: { return xTextureHandler.GUI_USoGood_50Diggers; }
                case USoGoodMaster.UGood._100Diggers: { return xTextureHandler.GUI_USoGood_100Diggers; }
                case USoGoodMaster.UGood._250Diggers: { return xTextureHandler.GUI_USoGood_250Diggers; }
                case USoGoodMaster.UGood._500Diggers: { return xTextureHandler.GUI_USoGood_500Diggers; }
                case USoGoodMaster.UGood._1000Diggers: { return xTextureHandler.GUI_USoGood_1000Diggers; }
                case USoGoodMaster.UGood._25Minerals: { return xTextureHandler.GUI_USoGood_25Minerals; }
                case USoGoodMaster.UGood._50Minerals: { return xTextureHandler.GUI_USoGood_50Minerals; }
                case USoGoodMaster.UGood._100Minerals: { return xTextureHandler.GUI_USoGood_100Minerals; }
                case USoGoodMaster.UGood._200Minerals: { return xTextureHandler.GUI_USoGood_200Minerals; }
                case USoGoodMaster.UGood.CityExpanded: { return xTextureHandler.GUI_USoGood_CityExpanded; }
                case USoGoodMaster.UGood.Lvl10Digger: { return xTextureHandler.GUI_USoGood_Lvl10Digger; }
                case USoGoodMaster.UGood.Lvl15Digger: { return xTextureHandler.GUI_USoGood_Lvl15Digger; }
                case USoGoodMaster.UGood.Lvl20Digger: { return xTextureHandler.GUI_USoGood_Lvl20Digger; }
                case USoGoodMaster.UGood.Lvl10Warrior: { return xTextureHandler.GUI_USoGood_Lvl10Warrior; }
                case USoGoodMaster.UGood.Lvl15Warrior: { return xTextureHandler.GUI_USoGood_Lvl15Warrior; }
                case USoGoodMaster.UGood.Lvl20Warrior: { return xTextureHandler.GUI_USoGood_Lvl20Warrior; }
                case USoGoodMaster.UGood.SealedCave: { return xTextureHandler.GUI_USoGood_CaveTrapped; }
                case USoGoodMaster.UGood._10Warriors: { return xTextureHandler.GUI_USoGood_10Warriors; }
                case USoGoodMaster.UGood.DiggingAllowance: { return xTextureHandler.GUI_USoGood_Allowance; }
                case USoGoodMaster.UGood.KilledShaman: { return xTextureHandler.GUI_USoGood_Shaman; }
                case USoGoodMaster.UGood.KilledSpiderqueen: { return xTextureHandler.GUI_USoGood_Spiderqueen; }
                case USoGoodMaster.UGood.KilledLich: { return xTextureHandler.GUI_USoGood_Lich; }
                default: { return xTextureHandler.GUI_Tips_TurnOff; }
            }
        }

        /// <summary>
        /// Does nothing while the flash counter is zero or below, so the popup only appears while a
        /// reward is being shown. Both opacities start at full picture and no glow, and only the
        /// branch for the current counter range changes them.
        /// </summary>
        private void Render_USoGood() {
            if(xUSoGood.iCurrentFlashCounter > 0) {
                float fGoodOpacity = 1.0f;
                float fGlowOpacity = 0.0f;

                // Phase limits for the counter: 0 to 15 fades the glow in, 15 to 40 fades it out,
                // and above 180 fades the picture out. The picture stays fully visible throughout
                // the range up to 180.
                int iMaxFlashTime = 40;
                int iFlashTimeFadeIn = 0;
                int iFlashTimeFadeIn2 = 15;
                int iFlashTimeFullGlow = 180;

                // Both worths are read from index 0 of the queue, so the queue must hold an entry
                // whenever the flash counter is positive.
                int iScoreWorth = USoGood_ScoreWorth(xUSoGood.lenUGoodQueue[0]);
                int iGoldWorth = USoGood_GoldWorth(xUSoGood.lenUGoodQueue[0]);

                //Do positioning stuff
                Vector2 v2GoodPos = new Vector2(screenWidth - 170, 180) - new Vector2(xTextureHandler.GUI_USoGood_Underlay.Width / 2, xTextureHandler.GUI_USoGood_Underlay.Height / 2);

                //Calculate Opacity
                if(xUSoGood.iCurrentFlashCounter > iFlashTimeFullGlow) {
                    // Fades the picture over 70 counter steps past 180. For example, a counter of
                    // 215 gives 1 - 35/70 = 0.5, and 250 gives 0.
                    fGoodOpacity = 1.0f - ((xUSoGood.iCurrentFlashCounter - iFlashTimeFullGlow) / 70.0f);
                    for(int j = 0; j < 4; j++) {
                        //Randomize direction and distance
                        Vector2 v2GoodGlimmerPos = v2GoodPos + new Vector2(30, 40);
                        // Four particles are spawned on each call in this phase. Each lands in a
                        // random point inside the underlay, inset 30 pixels from the left and 40
                        // from the top, within width minus 60 and height minus 80.
                        v2GoodGlimmerPos.X += (float)(randomizer.NextDouble() * (xTextureHandler.GUI_USoGood_Underlay.Width - 60));
                        v2GoodGlimmerPos.Y += (float)(randomizer.NextDouble() * (xTextureHandler.GUI_USoGood_Underlay.Height - 80));

                        //Do particles
                        AddParticleEffect(v2GoodGlimmerPos, "Quest Glimmer", 2.0f);
                    }
                }else if(xUSoGood.iCurrentFlashCounter > iFlashTimeFadeIn2) {
                    // Fades the glow out across the 25 steps from 15 to 40. For example, a counter
                    // of 20 gives 1 - 5/25 = 0.8, while the picture stays at full opacity.
                    fGlowOpacity = 1.0f - ((float)(xUSoGood.iCurrentFlashCounter - iFlashTimeFadeIn2) / (iMaxFlashTime - iFlashTimeFadeIn2));
                }else if(xUSoGood.iCurrentFlashCounter > iFlashTimeFadeIn) {
                    // Fades the glow in over the first 15 steps. For example, a counter of 6 gives
                    // 6/15 = 0.4, and the clamp caps the value at 1.
                    fGlowOpacity = (float)(xUSoGood.iCurrentFlashCounter - iFlashTimeFadeIn) / (iFlashTimeFadeIn2 - iFlashTimeFadeIn);
                    if(fGlowOpacity > 1.0f) {
                        fGlowOpacity = 1.0f;
                    }
                    // During the fade-in only the glow is visible; the picture and numbers use
                    // fGoodOpacity, so they stay hidden until the counter passes 15.
                    fGoodOpacity = 0.0f;
                }

                //Fetch Texture
                Texture2D txGoodFront = USoGood_GetTexture(xUSoGood.lenUGoodQueue[0]);

                //Draw the underglow
                spriteBatch.Draw(xTextureHandler.GUI_USoGood_Underlay, v2GoodPos, null, new Color(Color.White, fGoodOpacity), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

                //Then the picture on top
                spriteBatch.Draw(txGoodFront, v2GoodPos + new Vector2(60, 0), null, new Color(Color.White, fGoodOpacity), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
	
                //De HUD
                RenderStyledNumber(iScoreWorth, Color.White, v2GoodPos + new Vector2(114,160), "Left", false, 0.55f, fGoodOpacity, 0.0f, "Plus");
                // The gold line sits 22 pixels below the score line. Both are drawn with the
                // picture's opacity, so they fade together with it. The glow is drawn after them
                // so that it covers the whole popup.
                RenderStyledNumber(iGoldWorth, Color.White, v2GoodPos + new Vector2(114,182), "Left", false, 0.55f, fGoodOpacity, 0.0f, "GUI");

                //And now draw the glow
                spriteBatch.Draw(xTextureHandler.GUI_USoGood_UnderlayGlow, v2GoodPos, null, new Color(Color.White, fGlowOpacity), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
        }

	    /// <summary>
	    /// Handles clicks, Enter and Escape on the high score screen. It is ignored entirely while
	    /// a fade-out is running or a save is in progress, which stops a second submission from
	    /// firing during either.
	    /// </summary>
	    private void Interface_HighScore() {
            if(iMenuFadeOut > 0) {
                return;
            }
            if(xHighScore.bIsSaving) {
                return;
            }
            // Passes the keyboard state to the name field every frame before the buttons are
            // checked. This way Enter below sees the name including any keys typed this frame.
            xInputHighScore.Input_Interface(Keyboard.GetState());

            //Fetch Mouse
            Vector2 v2MousePos = xPlayerInteraction.m_v2MousePos;

            //Figure out the center of the screen
            Vector2 v2ScreenCenter = new Vector2(screenWidth, screenHeight) / 2;

            // Menu 4 is the name-entry screen with local saving. Each hit box is 126 by 70 pixels,
            // centred 130 pixels left or right of the centre and 145 below it: 130 - 63 = 67 and
            // 130 + 63 = 193. Render_HighScore draws the two buttons at those same places.
            if(iMainMenu == 4) {
                //Positioning
                if(v2MousePos.X > (v2ScreenCenter.X + -193) && v2MousePos.X < (v2ScreenCenter.X + -67) && v2MousePos.Y > (v2ScreenCenter.Y + 145 - 35) && v2MousePos.Y < (v2ScreenCenter.Y + 145 + 35)) {
                    // Hover state: 1 is the left (submit) button, 2 is the right (skip) button,
                    // and 0 is neither.
                    Menu_Square.m_iSelected = 1;
                }else if(v2MousePos.X > (v2ScreenCenter.X + 67) && v2MousePos.X < (v2ScreenCenter.X + 193) && v2MousePos.Y > (v2ScreenCenter.Y + 145 - 35) && v2MousePos.Y < (v2ScreenCenter.Y + 145 + 35)) {
                    Menu_Square.m_iSelected = 2;
                }else {
                    Menu_Square.m_iSelected = 0;
                }

                //Player activation
                if(xPlayerInteraction.m_bLeftMouseUp) {
                    // m_iChoise still holds the button that was under the cursor on the last frame
                    // the mouse was held. A release therefore activates that button even if the
                    // cursor has moved off it. Submitting also requires a name that is not empty.
                    if(Menu_Square.m_iChoise == 1 && xInputHighScore.sCurrentInput != "") {
                        // In arcade mode the score always goes to the local list for the current
                        // difficulty and time setting and is saved. When online, it is also posted
                        // and the screen moves to menu 7 with the OK box timer started. When
                        // offline, the screen just fades out and the name is left in place.
                        if(bInArcadeMode) {
                            _HighScore_AddScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                            _HighScore_SaveScores();
                            if(!bOfflineMode){
                                _HighScore_AddOnlineScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else {
                                iMenuFadeOut = 1000;
                            }
                        }else {
                            //Check which highscorelist to submit to!
                            if(xDifficulty.m_bRushMode == true) {
                                // Outside arcade mode the special lists are tried in the order
                                // rush, dark, tower defense, and the first flag that is set wins.
                                // If none is set, nothing is stored and the method still returns.
                                HighScore_AddSpecialScore(xPointlessData.lxRushModeEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                // Writes every special-mode list to one file under sAppData before
                                // posting online. The online call receives only the score, not the
                                // name.
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineRushScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else if(xDifficulty.m_bDarkMode == true) {
                                HighScore_AddSpecialScore(xPointlessData.lxDarkModeEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineDarkScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else if(xTowerDefense.bIsActive == true) {
                                HighScore_AddSpecialScore(xPointlessData.lxTowerDefenseEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineTDScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }
                        }
                        // Returns before m_iChoise is reset below, so the pressed state of the
                        // submit button is still set on the next frame.
                        return;
                    }else if(Menu_Square.m_iChoise == 2) {
                        // Skip: starts the 1000-unit fade-out that Render_HighScore counts down,
                        // and clears the typed name.
                        iMenuFadeOut = 1000;
                        xInputHighScore.sCurrentInput = "";
                    }
                }

                //The old switcheroo
                Menu_Square.m_iChoise = 0;
                // m_iChoise is cleared each frame and set again only while the left button is
                // held. This gives the mouse-up check above the button that was held on the
                // previous frame, and lets Render_HighScore draw it pressed.
                if(xPlayerInteraction.m_bLeftMouse) {
                    Menu_Square.m_iChoise = Menu_Square.m_iSelected;
                }

                //Escape to skip
                if(xPlayerInteraction.m_bEscapeDown) {
                    // Escape discards the name and fades out. The return skips the Enter check, so
                    // pressing both on one frame never submits.
                    iMenuFadeOut = 1000;
                    xInputHighScore.sCurrentInput = "";
                    return;
                }

                //Enter to continue
                if(xPlayerInteraction.m_bEnterButtonDown == true) {
                    // Enter runs the same submission as clicking submit, with the same empty-name
                    // check. Unlike the click path it does not return afterwards, which is
                    // harmless because Enter is the last check.
                    if(xInputHighScore.sCurrentInput != "") {
                        if(bInArcadeMode) {
                            _HighScore_AddScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                            _HighScore_SaveScores();
                            if(!bOfflineMode){
                                _HighScore_AddOnlineScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else {
                                iMenuFadeOut = 1000;
                            }
                        }else {
                            //Check which highscorelist to submit to!
                            if(xDifficulty.m_bRushMode == true) {
                                HighScore_AddSpecialScore(xPointlessData.lxRushModeEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineRushScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else if(xDifficulty.m_bDarkMode == true) {
                                HighScore_AddSpecialScore(xPointlessData.lxDarkModeEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineDarkScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }else if(xTowerDefense.bIsActive == true) {
                                HighScore_AddSpecialScore(xPointlessData.lxTowerDefenseEntries, resources.m_iScoreTotal, xInputHighScore.sCurrentInput);
                                SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");
                                _HighScore_AddOnlineTDScore(resources.m_iScoreTotal);
                                iMainMenu = 7;
                                xHighScore.iOKBoxTimer = 1;
                                xInputHighScore.sCurrentInput = "";
                            }
                        }
                    }
                }
            }else if(iMainMenu == 5) {
                //Positioning
                if(v2MousePos.X > (v2ScreenCenter.X + -133) && v2MousePos.X < (v2ScreenCenter.X + -7) && v2MousePos.Y > (v2ScreenCenter.Y + 60 - 35) && v2MousePos.Y < (v2ScreenCenter.Y + 60 + 35)) {
                    // Menu 5 submits only online. Its buttons sit closer together: x runs from
                    // -133 to -7 and 7 to 133 around the centre, with y at 60 ± 35.
                    Menu_Square.m_iSelected = 1;
                }else if(v2MousePos.X > (v2ScreenCenter.X + 7) && v2MousePos.X < (v2ScreenCenter.X + 133) && v2MousePos.Y > (v2ScreenCenter.Y + 60 - 35) && v2MousePos.Y < (v2ScreenCenter.Y + 60 + 35)) {
                    Menu_Square.m_iSelected = 2;
                }else {
                    Menu_Square.m_iSelected = 0;
                }

                //Player activation
                if(xPlayerInteraction.m_bLeftMouseUp) {
                    if(Menu_Square.m_iChoise == 1 && xInputHighScore.sCurrentInput != "") {
                        // Posts the score without adding it to the local list, then moves to menu
                        // 6.
                        _HighScore_AddOnlineScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                        iMainMenu = 6;
                        xInputHighScore.sCurrentInput = "";
                        return;
                    }else if(Menu_Square.m_iChoise == 2) {
                        iMenuFadeOut = 1000;
                        xInputHighScore.sCurrentInput = "";
                    }
                }

                //The old switcheroo
                Menu_Square.m_iChoise = 0;
                if(xPlayerInteraction.m_bLeftMouse) {
                    Menu_Square.m_iChoise = Menu_Square.m_iSelected;
                }

                //Escape to skip
                if(xPlayerInteraction.m_bEscapeDown) {
                    iMenuFadeOut = 1000;
                    xInputHighScore.sCurrentInput = "";
                    return;
                }

                //Enter to continue
                if(xPlayerInteraction.m_bEnterButtonDown == true) {
                    if(xInputHighScore.sCurrentInput != "") {
                        // Enter does the same online-only submission when the name is not empty.
                        _HighScore_AddOnlineScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, xInputHighScore.sCurrentInput, resources.m_iScoreTotal);
                        iMainMenu = 6;
                        xInputHighScore.sCurrentInput = "";
                    }
                }
            }
        }

        /// <summary>
        /// Draws the high score screen. It also owns the open and close animation, through
        /// iMenuFade and iMenuFadeOut, and the final switch back to menu 2.
        /// </summary>
        private void Render_HighScore() {
            //Reset Color
            Color p_cBlendColor = Color.White;

            //Reset Size (Also used for fadeout as it applies shared scale)
            float fMenuScale = 1;

            //4. Increment Menu Opacity
            float fMenuOpacity = 1.0f;
            // cMenuOpacity stays solid white once both animations have finished, and then tints
            // the panel, buttons, trophy and text.
            Color cMenuOpacity = Color.White;

            //Fade Fuckery
            iMenuFade++;
	        // Over the first 12 calls the scale grows from 0.95 toward 1.02, for example 0.95 +
	        // 0.07 × 6/13 ≈ 0.98 at call 6. It then settles back from about 1.005 to 1.0 by call
	        // 17.
	        if(iMenuFade < 13) {
		        fMenuScale = 0.95f + 0.07f * (iMenuFade / 13.0f);
	        }else if(iMenuFade < 17) {
		        fMenuScale = 1.02f - 0.02f * (iMenuFade / 17.0f);
	        }
	        // Opacity rises from 0.4 to full over the first 17 calls, for example 0.4 + 0.6 ×
	        // 8.5/17 = 0.7 at call 8.5.
	        if(iMenuFade < 17) {
                fMenuOpacity = 0.4f + 0.6f * (iMenuFade / 17.0f);
                cMenuOpacity = new Color(Color.White, fMenuOpacity);
	        }
            // The idle value of iMenuFadeOut must be below zero. A value of 0 would drop to -100
            // on the first call and switch to menu 2 at once.
            if(iMenuFadeOut >= 0) {
                // Starting from 1000, the first call gives 900, a scale of 0.97 and an opacity of
                // 0.905. Ten calls reach zero.
                iMenuFadeOut -= 100;
                fMenuScale = 0.7f + 0.3f * (iMenuFadeOut / 1000.0f);
                fMenuOpacity = 0.05f + 0.95f * (iMenuFadeOut / 1000.0f);
                cMenuOpacity = new Color(Color.White, fMenuOpacity);
                if(iMenuFadeOut <= 0) {
                    // Returns to menu 2 and parks the counter at -1, which stops the fade-out and
                    // lets Interface_HighScore handle input again.
                    iMainMenu  = 2;
                    iMenuFadeOut = -1;
                }
            }

            //Figure out the center of the screen
            Vector2 v2ScreenCenter = new Vector2(screenWidth, screenHeight) / 2;

            //Render Background
            spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter, new Rectangle(0,0,596,358), cMenuOpacity, 0.0f, new Vector2(596, 358) / 2, fMenuScale, SpriteEffects.None, 1.0f);

            // In the button sheet the source columns are 24 for normal, 160 for hovered and 296
            // for pressed. Pressed (m_iChoise) is checked before hovered. Row 357 holds the left
            // button and row 437 the right one.
            if(Menu_Square.m_iChoise == 1) {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(-(130), 145), new Rectangle(296,357,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            } else if(Menu_Square.m_iSelected == 1) {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(-(130), 145), new Rectangle(160,357,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            }else {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(-(130), 145), new Rectangle(24,357,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            }

            // The right button uses the same three-state choice at +130, mirroring the left one.
            if(Menu_Square.m_iChoise == 2) {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(130, 145), new Rectangle(296,437,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            } else if(Menu_Square.m_iSelected == 2) {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(130, 145), new Rectangle(160,437,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            }else {
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(130, 145), new Rectangle(24,437,136,70), cMenuOpacity, 0.0f, new Vector2(126, 70)/2, 1f, SpriteEffects.None, 1.0f);
            }

            //Fetch highscore rank
            int iIsNewHighscore = xHighScore.CompareScore(xOptions.m_sDifficulty, xDifficulty.m_enTime, resources.m_iScoreTotal);
            
            //Fetch highscore rank
            if(xTowerDefense.bIsActive) {
                // A special-mode rank replaces the arcade rank. The arcade comparison still runs
                // first on every call.
                iIsNewHighscore = HighScore_CompareSpecialScore(xPointlessData.lxTowerDefenseEntries, resources.m_iScoreTotal);
            }else if(xDifficulty.m_bRushMode) {
                iIsNewHighscore = HighScore_CompareSpecialScore(xPointlessData.lxRushModeEntries, resources.m_iScoreTotal);
            }else if(xDifficulty.m_bDarkMode) {
                iIsNewHighscore = HighScore_CompareSpecialScore(xPointlessData.lxDarkModeEntries, resources.m_iScoreTotal);
            }

            //Choose the font/color thing
            if(iIsNewHighscore < 5) {
                //Replace score with little trophy
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(120 + 125, 80), new Rectangle(606 + ((iIsNewHighscore - 1) * 102), 0, 102, 160), cMenuOpacity, 0.0f, new Vector2(102, 160) / 2, fMenuScale, SpriteEffects.None, 1.0f);

                //But wait, there's more!
                if(iIsNewHighscore == 1) {
                    // This counter rises only on calls where rank 1 is shown, and drives the two
                    // phases of the banner glow below.
                    xHighScore.iNewHighscoreGlow++;

                    //Declare stuff
                    float fBannerAlpha = 1.0f;
                    // fBannerAlpha hides the banner while the glow builds up, then shows it fully
                    // once the glow peaks.
                    float fInnerLight = 0.0f;

                    // Phase limits for the glow counter: the glow builds from 0 to 25, then fades
                    // back out from 25 to 120.
                    int iGlowStart = 0;
                    int iGlowPeak = 25;
                    int iGlowEnd = 120;

                    //And also particles
                    for(int j = 0; j < 3; j++) {
			            //Declare Glimmer Pos
			            Vector2 v2NewGlimmerPos = v2ScreenCenter + new Vector2(65, -30) - new Vector2(xTextureHandler.GUI_NewHighscore.Width, xTextureHandler.GUI_NewHighscore.Height)/2;
			            //Randomize direction and distance
			            v2NewGlimmerPos.X += (float)(randomizer.NextDouble() * (xTextureHandler.GUI_NewHighscore.Width * 0.8f));
			            // Three particles are spawned per call, spread over 80% of the banner's
			            // width and its top half. Their area is shifted 65 pixels right and 30 up
			            // from the screen centre.
			            v2NewGlimmerPos.Y += (float)(randomizer.NextDouble() * (xTextureHandler.GUI_NewHighscore.Height/2));

			            //Do stuff
			            AddParticleEffect(v2NewGlimmerPos, "Quest Glimmer", 2.0f);
		            }

                    //Calculate inner glow
                    if(xHighScore.iNewHighscoreGlow > iGlowPeak) {
                        // Fades the inner glow over the 95 steps after the peak. For example, a
                        // counter of 60 gives 1 - 35/95 ≈ 0.63, and the banner is fully visible
                        // during this phase.
                        fInnerLight = 1.0f - (xHighScore.iNewHighscoreGlow - iGlowPeak)/(float)(iGlowEnd - iGlowPeak);
                    }else if(xHighScore.iNewHighscoreGlow > iGlowStart) {
                        // Builds the glow over 25 steps, for example 10/25 = 0.4 at a counter of
                        // 10.
                        fInnerLight = (xHighScore.iNewHighscoreGlow - iGlowStart)/(float)(iGlowPeak - iGlowStart);
                        if(fInnerLight > 1.0f) {
                            fInnerLight = 1.0f;
                        }
                        // The banner stays hidden until the glow peaks. Both are drawn with the
                        // banner's size as origin, so the glow sits exactly over the banner.
                        fBannerAlpha = 0.0f;
                    }

                    //Draw New Highscore
                    spriteBatch.Draw(xTextureHandler.GUI_NewHighscore, v2ScreenCenter + new Vector2(0, -75), null, new Color(Color.White, fBannerAlpha), 0.0f, new Vector2((float)xTextureHandler.GUI_NewHighscore.Width, (float)xTextureHandler.GUI_NewHighscore.Height)/2, 1.0f, SpriteEffects.None, 1.0f);
            
                    //And an inner glow for up
                    spriteBatch.Draw(xTextureHandler.GUI_NewHighscoreGlow, v2ScreenCenter + new Vector2(0, -75), null, new Color(Color.White, fInnerLight), 0.0f, new Vector2((float)xTextureHandler.GUI_NewHighscore.Width, (float)xTextureHandler.GUI_NewHighscore.Height)/2, 1.0f, SpriteEffects.None, 1.0f);
                }
            }else if(iIsNewHighscore < 8) {
                // Ranks 5 to 7 use row 165 with 94-pixel cells: 613 + (rank - 5) × 94, for example
                // 707 for rank 6.
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(120 + 125, 80), new Rectangle(613 + ((iIsNewHighscore - 5) * 94), 165, 94, 111), cMenuOpacity, 0.0f, new Vector2(94, 111) / 2, fMenuScale, SpriteEffects.None, 1.0f);
            }else {
                // Ranks 8 and above use row 274, for example 613 + 1 × 94 = 707 for rank 9.
                spriteBatch.Draw(xTextureHandler.GUI_EnterHighscore, v2ScreenCenter + new Vector2(120 + 125, 80), new Rectangle(613 + ((iIsNewHighscore - 8) * 94), 274, 94, 111), cMenuOpacity, 0.0f, new Vector2(94, 111) / 2, fMenuScale, SpriteEffects.None, 1.0f);
            }
            // The score and the typed name are each centred by using half their measured size as
            // the origin. The score is drawn 10 pixels above the centre and the name 80 below it.
            spriteBatch.DrawString(libFonts.HighScoreInput, resources.m_iScoreTotal.ToString(), v2ScreenCenter + new Vector2(0, -10), cMenuOpacity, 0.0f, libFonts.HighScoreInput.MeasureString(resources.m_iScoreTotal.ToString())/2, 1.0f, SpriteEffects.None, 1.0f);        
            spriteBatch.DrawString(libFonts.HighScoreInput, xInputHighScore.sCurrentInput, v2ScreenCenter + new Vector2(0, 80), cMenuOpacity, 0.0f, libFonts.HighScoreInput.MeasureString(xInputHighScore.sCurrentInput)/2, 1.0f, SpriteEffects.None, 1.0f);  

            //and then a selection bar
            Vector2 v2CursorPos = v2ScreenCenter + new Vector2(5, 80);
            // The cursor starts 5 pixels right of the centre and moves by half the name's width,
            // so it sits just after the name's right edge. With an empty name it sits 5 pixels
            // right of the centre.
            v2CursorPos.X += libFonts.HighScoreInput.MeasureString(xInputHighScore.sCurrentInput).X/2;
            // "ABCg" measures a full line including the descender, so the cursor keeps the same
            // height and top edge whatever has been typed.
            v2CursorPos.Y -= libFonts.HighScoreInput.MeasureString("ABCg").Y/2;

            //Draw it!
            if(iTrueFrameUpdates % 60 < 30) {
                // The cursor is a 2-pixel-wide bar drawn from txNoTex. It shows for the first 30
                // of every 60 frame updates.
                spriteBatch.Draw(txNoTex, new Rectangle((int)v2CursorPos.X,(int)v2CursorPos.Y,2,(int)libFonts.HighScoreInput.MeasureString("ABCg").Y), Color.White);
            }
        }
	}
}
