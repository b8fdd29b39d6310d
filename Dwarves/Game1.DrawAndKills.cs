/*
 * Renders one frame for the current game state, and removes killed dwarves and enemies while
 * keeping every counter and reference that points at them consistent. Draw opens one sprite batch
 * and lets the branch for iGameState draw into it. It then adds the shared GUI layers and the
 * mouse, and ends the batch. With bUsePostProcess the frame goes to an offscreen target first and
 * is then composited onto the back buffer together with the fog-of-war target. A render exception
 * in the main menu or the playfield moves iGameState to -10, whose branch draws the crash screen
 * on later frames. KillDwarf and KillEnemy read the unit at index i for effects, sounds and
 * bookkeeping, and remove it from its list only as the last step.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dwarves
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>

        protected override void Draw(GameTime gameTime)
        {
            String sMessage;
            

            bDidRender = true;

            iIsRunningSlowly = 0;

            // Timer2 spans the whole frame, from here until after base.Draw and the compositing
            // below.
            Timer2.Reset();  // timing the total snapshot needed
            Timer2.Start();
            // With post-processing, states 1 and 2 (the playfield) draw into ren_SceneRenderTarget
            // and every other state draws into ren_GUIRenderTarget. Both are composited onto the
            // back buffer at the end of Draw. Without post-processing everything goes straight to
            // the back buffer.
            if (bUsePostProcess)
            {
                graphics.GraphicsDevice.BlendState = BlendState.Opaque;
                if (iGameState != 1 && iGameState != 2)
                {
                    if (bUsePostProcess)
                    {
                        device.SetRenderTarget(ren_GUIRenderTarget);   // render into our temporary texture!
                    }
                }
                else
                {
                    device.SetRenderTarget(ren_SceneRenderTarget);   // render into our temporary texture!
                }
            }
            // Clears whichever target was just bound, so the state branch starts from a black
            // image.
            base.GraphicsDevice.Clear(Color.Black);

            // Immediate mode sends each sprite to the device as soon as it is drawn. This batch
            // stays open through the state branch and the shared GUI layers and is ended once
            // before compositing. Any branch that ends it itself has to begin it again.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            

            switch (iGameState)
            {
                // State -1 is the intro sequence.
                case -1: //GameState -1 
                    #region Particle Loop casherism
                    // iStateProgressB is the intro's frame counter. iStateProgressA gets a random
                    // value from 0 to 9, and only on the first frame, while the counter is still
                    // 0.
                    if (iStateProgressB == 0)
                    {
                        iStateProgressA = randomizer.Next(10);
                    }
                    switch (iStateProgressA)
                    {
                        case 0:
                        case 1:
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                        case 5:
                            break;
                        case 6:
                            break;
                        case 7:
                            break;
                        case 8:
                            break;
                        case 9:
                            break;
                    }
                    // The counter advances once per Draw call, so every threshold below is
                    // measured in rendered frames, not in seconds.
                    iStateProgressB++;
                    #endregion GarbageCheck
                    #region Variables of No Consequence
                    int iGlowFadeInStart, iGlowFadeOutStart, iLogoFadeOutStart, iTripwireFadeInStart, iTripwireFadeOutStart, iNorbefenFadeInStart, iNorbefenFadeOutStart;
                    float fl1, fl2, fl3, fl4, fl5;
                    // Timeline in frames: the glow fades in after 15 and the logo shows after 45.
                    // The logo fades out after 200, the second image shows after 300 and fades
                    // after 450, and the last image shows after 550 and fades after 650.
                    iGlowFadeInStart = 15;
                    iGlowFadeOutStart = 45;
                    iLogoFadeOutStart = 200;
                    iTripwireFadeInStart = 300;
                    iTripwireFadeOutStart = 450;
                    iNorbefenFadeInStart = 550;
                    iNorbefenFadeOutStart = 650;
                    #endregion
                    #region Render-Intro Stuff

                    // The chain tests the latest window first, so each frame lands in exactly one
                    // branch. Fade-outs run over 70 frames; for example, frame 685 gives an alpha
                    // of 1 - 35/70 = 0.5.
                    if (iStateProgressB > iNorbefenFadeOutStart)
                    {
                        fl1 = 1 - ((iStateProgressB-iNorbefenFadeOutStart) / 70f);
                        spriteBatch.Draw(xTextureHandler.Logo_Norbefen, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl1), 0, new Vector2(xTextureHandler.Logo_Norbefen.Width,xTextureHandler.Logo_Norbefen.Height) / 2, 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB > iNorbefenFadeInStart)
                    {
                        // Fade-in over 40 frames, clamped at full opacity. Frame 570 gives
                        // (570-550)/40 = 0.5, and frame 600 would give 1.25, which is clamped to
                        // 1.
                        fl2 = (iStateProgressB - iNorbefenFadeInStart) / 40f;
                        if (fl2 > 1)
                        {
                            fl2 = 1;
                        }
                        spriteBatch.Draw(xTextureHandler.Logo_Norbefen, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl2), 0, new Vector2(xTextureHandler.Logo_Norbefen.Width, xTextureHandler.Logo_Norbefen.Height) / 2, 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB == iNorbefenFadeInStart)
                    {

                    }
                    else if (iStateProgressB > iTripwireFadeOutStart)
                    {
                        fl3 = 1 - ((iStateProgressB - iTripwireFadeOutStart) / 70f);
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_Tripwire, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl3), 0, new Vector2(xTextureHandler.GUI_MainMenu_Tripwire.Width, xTextureHandler.GUI_MainMenu_Tripwire.Height) / 2, 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB > iTripwireFadeInStart)
                    {
                        // Same 40-frame fade-in for the second image: frame 320 gives 20/40 = 0.5.
                        fl4 = (iStateProgressB - iTripwireFadeInStart) / 40f;
                        if (fl4 > 1)
                        {
                            fl4 = 1;
                        }
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_Tripwire, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl4), 0, new Vector2(xTextureHandler.GUI_MainMenu_Tripwire.Width, xTextureHandler.GUI_MainMenu_Tripwire.Height) / 2, 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB > iLogoFadeOutStart)
                    {
                        fl5 = 1 - ((iStateProgressB - iLogoFadeOutStart) / 70f);
                        // True only on frame 201, the first frame of the logo fade-out, so the
                        // music switch is requested once rather than on every frame of the fade.
                        if (iStateProgressB == iLogoFadeOutStart + 1)
                        {
                            xSoundSystem.SwitchMusic("TitleMusicX", "None");
                        }
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoNeutral, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl5), 0, new Vector2(300, 200), 1, SpriteEffects.None, 1f);
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoText, new Vector2(screenWidth / 2, (screenHeight / 2)+150), null, new Color(Color.White, fl5), 0, new Vector2(300, 50), 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB > iGlowFadeOutStart)
                    {
                        // From frame 46 to 200 the neutral logo is fully opaque while the glow
                        // fades out over 50 frames. The text alpha is (frame - 95) / 75, which
                        // stays below zero until frame 95 and reaches 1 at frame 170; for example,
                        // frame 120 gives 25/75, about 0.33.
                        fl1 = 1 - ((iStateProgressB-iGlowFadeOutStart) / 50f);
                        fl2 = (iStateProgressB - iGlowFadeOutStart-50) / 75f;
                        if (fl2 > 1)
                        {
                            fl2 = 1;
                        }
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoNeutral, new Vector2(screenWidth / 2, screenHeight / 2), null, Color.White, 0, new Vector2(300, 200), 1, SpriteEffects.None, 1f);
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoGlow, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl1), 0, new Vector2(300, 200), 1, SpriteEffects.None, 1f);
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoText, new Vector2(screenWidth / 2, (screenHeight / 2) + 150), null, new Color(Color.White, fl2), 0, new Vector2(300, 50), 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB > iGlowFadeInStart)
                    {
                        // The glow fades in over 20 frames: frame 25 gives 10/20 = 0.5, and it is
                        // full from frame 35 on.
                        fl3 = (iStateProgressB - iGlowFadeInStart) / 20f;
                        if (fl3 > 1)
                        {
                            fl3 = 1;
                        }
                        spriteBatch.Draw(xTextureHandler.GUI_MainMenu_LogoGlow, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(Color.White, fl3), 0, new Vector2(300, 200), 1, SpriteEffects.None, 1f);
                    }
                    else if (iStateProgressB == iGlowFadeInStart)
                    {
                        // The counter equals 15 on only one frame per pass through the intro, so
                        // one background thread runs Video_TryRender while the logos keep drawing
                        // on the main thread.
                        thrTestVideo = new Thread(delegate()
                        {
                            Video_TryRender();
                        });
                        thrTestVideo.Start();
                    }
                    #endregion
                    // The intro ends at frame 750 at the earliest. If bVideoTestCompleted is still
                    // false, the game stays in state -1 and keeps counting frames until the flag
                    // turns true. Both progress counters are reset so the next state starts from
                    // 0.
                    if (iStateProgressB >= iNorbefenFadeOutStart +100 && bVideoTestCompleted)
                    {
                        iGameState = 0;
                        iStateProgressA = 0;
                        iStateProgressB = 0;
                    }
                    break;
                case -10: //GameState -10
                    device.Clear(Color.Black);
                    // Offline mode shows the raw exception text at 0.3 scale. Otherwise the player
                    // sees an apology, followed by either the fixed upload and quit instructions
                    // or sErrorMessageToPlayer when that is non-empty. Each string is centred by
                    // passing half its measured size as the origin.
                    if (bOfflineMode)
                    {
                        spriteBatch.DrawString(fontCodexEntry, exceptionFatalError.ToString(), new Vector2(screenWidth / 2, screenHeight / 2), Color.White, 0, fontCodexEntry.MeasureString(exceptionFatalError.ToString()) / 2, 0.3f, SpriteEffects.None, 1f);
                    }
                    else
                    {
                        if (sErrorMessageToPlayer == "")
                        {
                            spriteBatch.DrawString(fontCodexCategory, "Ooops! Sorry about this.", new Vector2(screenWidth / 2, screenHeight / 4), Color.White, 0, fontCodexCategory.MeasureString("Ooops! Sorry about this.") / 2, 1.0f, SpriteEffects.None, 1f);
                            spriteBatch.DrawString(fontCodexEntry, "It seems the game decided to crash. =(\nIf you want to help us by anonymously uploading \nthe error log, press Enter.\n\nIf you just want to quit - or are not online - hit Escape!", new Vector2(screenWidth / 2, screenHeight / 2), Color.White, 0, fontCodexEntry.MeasureString("It seems the game decided to crash. =(\nIf you want to help us by anonymously uploading \nthe error log, press Enter.\n\nIf you just want to quit - or are not online - hit Escape!") / 2, 0.75f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            spriteBatch.DrawString(fontCodexCategory, "Ooops! Sorry about this.", new Vector2(screenWidth / 2, screenHeight / 4), Color.White, 0, fontCodexCategory.MeasureString("Ooops! Sorry about this.") / 2, 1.0f, SpriteEffects.None, 1f);
                            spriteBatch.DrawString(fontCodexEntry, sErrorMessageToPlayer, new Vector2(screenWidth / 2, screenHeight / 2), Color.White, 0, fontCodexEntry.MeasureString(sErrorMessageToPlayer) / 2, 0.75f, SpriteEffects.None, 1f);
                        }
                    }

                    spriteBatch.End();
                    // State -10 draws into the GUI target, so this copy by itself puts the crash
                    // screen on the back buffer.
                    if (bUsePostProcess)
                    {
                        device.SetRenderTarget(null);
                        graphics.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                        base.GraphicsDevice.Clear(Color.Black);
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                        spriteBatch.Draw(ren_GUIRenderTarget, Vector2.Zero, Color.White);
                        spriteBatch.End();
                    }
                    base.Draw(gameTime);

                    // The crash screen returns early. It copies the GUI target itself and skips
                    // the render timer and the FPS count below.
                    return;
                case 0: //GameState 0
                    // Any exception while drawing the menu becomes the crash screen on the next
                    // frame instead of propagating out of Draw.
                    try
                    {
                        RenderMainMenu();
                        if (iMainMenu == 11)
                        {
                            Render_CampaignText();
                        }
                    }
                    catch (Exception exceptionError)
                    {
                        iGameState = -10;
                        exceptionFatalError = exceptionError;
                        Crash();
                        // End is wrapped because the failure may have left no open batch, and
                        // SpriteBatch.End throws in that case; that second failure is ignored.
                        try
                        {
                            spriteBatch.End();
                        }
                        catch
                        {

                        }
                        base.Draw(gameTime);
                        return;
                    }
                    break;
                case 1: //GameState 1
                case 2: //GameState 2
                    // Timer measures only the playfield branch: the playfield, tower defense and
                    // the achievement popups.
                    Timer.Reset();  // timing the total snapshot needed
                    Timer.Start();
                    try
                    {
                        bRestartBatchAroundPlayfield = true;

                        // The Immediate batch is closed before RenderPlayfield, and a new one is
                        // opened after it with default settings (Deferred sorting, AlphaBlend).
                        // Every overlay drawn afterwards in this state goes into that batch
                        // instead of the Immediate one.
                        if (bRestartBatchAroundPlayfield)
                        {
                            spriteBatch.End();
                        }
                        RenderPlayfield();
                        if (bRestartBatchAroundPlayfield)
                        {
                            spriteBatch.Begin();
                        }
                        if (xTowerDefense.bIsActive)
                        {
                            TowerDefense_Render();
                        }
                        Render_USoGood();
                    }
                    catch (Exception exceptionError)
                    {
                        iGameState = -10;
                        exceptionFatalError = exceptionError;
                        Crash();
                        // Same recovery as the main menu. Here the batch is ended before
                        // RenderPlayfield, so an exception inside it leaves no open batch, and End
                        // would throw.
                        try
                        {
                            spriteBatch.End();
                        }
                        catch
                        {

                        }
                        base.Draw(gameTime);
                        return;
                    }

                    Timer.Stop();

                    // Logged once every 30 values of iTrueFrameUpdates. For example, 16000 elapsed
                    // ticks gives 16000 / 160000 * 500 = 50, which is appended to sDebug2.
                    if (iTrueFrameUpdates % 30 == 0)
                    {
                        sDebug2 += "\nRender Playfield: " + (Timer.ElapsedTicks / 160000.0f * 500) + " %";
                    }

                    // And the Debug Stuff
                    if (iDebugMode == 2)
                    {
                        // Mode 2 stacks the readouts upward from the bottom edge. Mode 5 lists
                        // them downward from y 155 and adds the cursor position and the
                        // accumulated sDebug2 log.
                        spriteBatch.DrawString(font, "Zoom: " + fZoom + "x", new Vector2(5, screenHeight - 55), Color.White);
                        spriteBatch.DrawString(font, "FPS: " + currentFPS, new Vector2(5, screenHeight - 75), Color.White);
                        spriteBatch.DrawString(font, "SDebug: " + sDebug1, new Vector2(5, screenHeight - 95), Color.White);
                    }
                    else if (iDebugMode == 5)
                    {
                        spriteBatch.DrawString(font, "Zoom: " + fZoom + "x", new Vector2(5, 155), Color.White);
                        spriteBatch.DrawString(font, "FPS: " + currentFPS, new Vector2(5, 175), Color.White);
                        spriteBatch.DrawString(font, "SDebug 1: " + sDebug1 + " Cursorpos: " + xPlayerInteraction.m_v2CursorPosition, new Vector2(5, 195), Color.White);
                        spriteBatch.DrawString(font, sDebug2 ?? "", new Vector2(5, 215), Color.White);
                    }

                    // Only one of these overlays is drawn per frame, chosen by iMainMenu. The
                    // end-of-game banner appears only when none of menus 1 or 10 to 15 is open.
                    if (iMainMenu == 1)
                    {
                        RenderPauseMenu();
                    }
                    else if (iMainMenu == 10)
                    {
                        RenderOptions();
                    }
                    else if (iMainMenu == 11)
                    {
                        Render_CampaignText();
                    }
                    else if (iMainMenu == 12)
                    {
                        Render_WinScreen();
                    }
                    else if (iMainMenu == 13)
                    {
                        Render_LoseScreen();
                    }
                    else if (iMainMenu == 14)
                    {
                        Render_NoobHelpOff();
                    }
                    else if (iMainMenu == 15)
                    {
                        TowerDefense_IntroductionRender();
                    }
                    else if(xCity.m_bEndlessDeathActive)
                    {
                        sMessage = "Game will end in " + (xCity.m_iEndlessDeathCountdown / 60) + " seconds!";
                        sMessage = "You can press F2 to end the game!";
                        // Both lines are centred horizontally, at y 100 and y 150, by using half
                        // their measured size as the origin.
                        spriteBatch.DrawString(fontLarge, "All Caves Explored!", new Vector2(screenWidth / 2, 100), Color.White, 0, fontLarge.MeasureString("All Caves Explored!") / 2, 1.0f, SpriteEffects.None, 1f);
                        spriteBatch.DrawString(fontLarge, sMessage, new Vector2(screenWidth / 2, 150), Color.White, 0, fontLarge.MeasureString(sMessage) / 2, 1.0f, SpriteEffects.None, 1f);

                    }
                    // Campaign extras and the tutorial are drawn after, and therefore on top of,
                    // whichever overlay was chosen above.
                    if (xCampaignControls.bCampaignActive)
                    {
                        Render_CampaignExtras();
                    }
                    if (xTutorial.bIsActive)
                    {
                        RenderTutorial();
                    }
                    break;
                case 6: //GameState 6
                    // State 6 draws only the playfield, restarting the batch the same way as
                    // states 1 and 2. It has no overlays and no exception handling.
                    bRestartBatchAroundPlayfield = true;

                    if (bRestartBatchAroundPlayfield)
                    {
                        spriteBatch.End();
                    }
                    RenderPlayfield();
                    if (bRestartBatchAroundPlayfield)
                    {
                        spriteBatch.Begin();
                    }
                    break;

                // States 3, 4, 5 and 7 each hand the frame to a single renderer and get only the
                // shared layers drawn after the switch.
                case 3:
                    RenderCodex();
                    break;

                case 4:
                    RenderScoreMenu();
                    break;

                case 5:
                    RenderOptionsMenu();
                    break;
                case 7:
                    Render_AxeThrowing();
                    break;
                case 10:
                    // The ending image is stretched over the whole screen, whatever its own size.
                    spriteBatch.Draw(xTextureHandler.GUI_Campaign_TempEnding, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                    break;
            }

            // After the state branch, state 2 adds a result screen chosen by iMainMenu and
            // iStateProgressA.
            if (iGameState == 2)
            {
                if (iMainMenu == 0 && iStateProgressA == 2)
                {
                    // The text scale grows with the squares discovered: 5000 squares give 0.5 +
                    // 0.5 = 1.0, and from 15000 on the value is capped at 2.0. The result is then
                    // multiplied by fGUIScale.
                    float fScaleFactor = (resources.m_iScoreSquares / 10000.0f) + 0.5f;
                    if (fScaleFactor > 2.0f)
                    {
                        fScaleFactor = 2.0f;
                    }
                    sMessage = "Squares Discovered: " + resources.m_iScoreSquares;
                    spriteBatch.DrawString(fontLarge, sMessage, new Vector2(screenWidth / 2, screenHeight / 2), Color.White, 0, fontLarge.MeasureString(sMessage) / 2, fScaleFactor * fGUIScale, SpriteEffects.None, 1f);
                }
                else if (iMainMenu == 2)
                {
                    RenderScoreBoard();
                }
                else if (iMainMenu >= 4 && iMainMenu <= 7)
                {
                    // Values 4 to 7 share the high-score screen: 4 uses the local version, and 5,
                    // 6 and 7 use the online-saving one.
                    if (iMainMenu >= 5)
                    {
                        Render_HighScoreOnlineSaving();
                    }
                    else
                    {
                        Render_HighScore();
                    }
                }
            }

            // Shared layers for every state that reaches this point, drawn in order so that later
            // ones sit on top. The mouse comes last, so the cursor is above everything drawn this
            // frame.
            RenderTooltip();
            RenderGUIEffects();
            GamestateFade_Render();

            if (xAchievements.iShowAchievementLoop > 0)
            {
                Achievement_Render();
            }

            RenderMouse();
            // Ends the batch that the branches above left open; the post-process block below
            // starts its own batches.
            spriteBatch.End();

            if (bUsePostProcess)
            {
                // Each fog position gets a black ciBlockWidth square scaled by fZoom, drawn into
                // the fog target. The whole block is skipped when the list is empty.
                if(ren_lv2FogTargets.Count > 0)
                {
                    device.SetRenderTarget(ren_FogOfWarRenderTarget);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);

                    foreach (Vector2 v2FogTarget in ren_lv2FogTargets)
                    {
                        spriteBatch.Draw(txNoTex, v2FogTarget, new Rectangle(0, 0, ciBlockWidth, ciBlockWidth), Color.Black, 0, new Vector2(0,0), fZoom, SpriteEffects.None, 1f);
                    }

                    spriteBatch.End();
                }

                // Switches back to the back buffer for compositing. The earlier targets are now
                // read as textures, which a render target cannot be while it is still bound.
                device.SetRenderTarget(null);
                graphics.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                base.GraphicsDevice.Clear(Color.Black);

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                // Only the playfield states have a scene image and a fog image to lay down beneath
                // the GUI. The fog target is drawn in its own Opaque batch because a batch's blend
                // state is fixed at Begin. An AlphaBlend batch is then reopened for the GUI
                // texture.
                if (iGameState == 1 || iGameState == 2)
                {
                    spriteBatch.Draw(ren_SceneRenderTarget, Vector2.Zero, Color.White);        // first the main scene is drawn to the back buffer
                    if (ren_lv2FogTargets.Count > 0)
                    {
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                        spriteBatch.Draw(ren_FogOfWarRenderTarget, Vector2.Zero, Color.White);
                    }
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                }

                Texture2D renderTexture = ren_GUIRenderTarget;     // then the GUI target is applied to the back buffer
                spriteBatch.Draw(renderTexture, Vector2.Zero, Color.White);
                spriteBatch.End();
            }
            base.Draw(gameTime);

            Timer2.Stop();

            // Logged on the same 30-update cadence as the playfield timer, with the same scaling,
            // but covering the whole frame including compositing.
            if (iTrueFrameUpdates % 30 == 0)
            {
                sDebug2 += "\nFull Render: " + (Timer2.ElapsedTicks / 160000.0f * 500) + " %";
            }

            frameCounter++;

            // currentFPS is the number of Draw calls counted in the window in which frameTime
            // reaches 1000 ms. At a steady 16 ms per frame that is 63 frames at 1008 ms; the 8 ms
            // over the mark are dropped when frameTime resets.
            frameTime += gameTime.ElapsedGameTime.Milliseconds;
            if (frameTime >= 1000)
            {
                currentFPS = frameCounter;
                frameTime = 0;
                frameCounter = 0;
            }
        }


        /// <summary>
        /// Short form with source "?", which matches neither "Water" nor "Lava". No splash effect,
        /// drowning sound or death-penalty change happens.
        /// </summary>
        private void KillDwarf(Int32 i)
        {
            KillDwarf(i, "?");
        }

        /// <summary>
        /// Precondition: i is a valid index into lDwarf. The dwarf is removed at the end, so every
        /// later dwarf shifts down one index, and a caller looping forward by index has to allow
        /// for that shift.
        /// </summary>
        private void KillDwarf(Int32 i, String p_sSource)
        {
            if(p_sSource == "Water")
            {
                SoundSystem_PlaySound(lDwarf[i].m_v2Position, "Drowning", SoundSystem.SoundCategory.MidLevelSounds);
                // Splash position in pixels: the tile position times ciBlockWidth plus
                // v2StdOffset. A walking dwarf's splash is then nudged along its direction by
                // m_fMoveProgress / 17; for example, a progress of 340 moves it 20 pixels.
                Vector2 t_v2SplashPosition = lDwarf[i].m_v2Position * ciBlockWidth + v2StdOffset;

                if (lDwarf[i].m_iAction == Dwarf.Action.Walk)
                {
                    if (lDwarf[i].m_iDirection == Dwarf.Direction.Up)
                    {
                        t_v2SplashPosition.Y -= lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Down)
                    {
                        t_v2SplashPosition.Y += lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Right)
                    {
                        t_v2SplashPosition.X += lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Left)
                    {
                        t_v2SplashPosition.X -= lDwarf[i].m_fMoveProgress / 17;
                    }
                }

                // Both liquid deaths add 0.5 to m_fDeathPenaltySoother. Water uses effect variant
                // 1 and plays the drowning sound; lava uses variant 2 and plays no extra sound.
                resources.m_fDeathPenaltySoother += 0.5f;
                AddParticleEffect(t_v2SplashPosition, "Dwarf Death Explosion", 1, 0, 0);
            }
            else if (p_sSource == "Lava")
            {
                Vector2 t_v2SplashPosition = lDwarf[i].m_v2Position * ciBlockWidth + v2StdOffset;

                if (lDwarf[i].m_iAction == Dwarf.Action.Walk)
                {
                    if (lDwarf[i].m_iDirection == Dwarf.Direction.Up)
                    {
                        t_v2SplashPosition.Y -= lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Down)
                    {
                        t_v2SplashPosition.Y += lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Right)
                    {
                        t_v2SplashPosition.X += lDwarf[i].m_fMoveProgress / 17;
                    }
                    else if (lDwarf[i].m_iDirection == Dwarf.Direction.Left)
                    {
                        t_v2SplashPosition.X -= lDwarf[i].m_fMoveProgress / 17;
                    }
                }

                resources.m_fDeathPenaltySoother += 0.5f;
                AddParticleEffect(t_v2SplashPosition, "Dwarf Death Explosion", 2, 0, 0);
            }

            // Warriors are counted at their home base, where -1 means the city and any other value
            // is an index into lOutposts. Other dwarves instead raise a respawn request and count
            // down the rush-mode pool.
            if (lDwarf[i].m_sClass == "Warrior")
            {
                if (lDwarf[i].m_iHomeBase == -1)
                {
                    xCity.m_iWarriors--;
                }
                else
                {
                    lOutposts[lDwarf[i].m_iHomeBase].m_iWarriors--;
                }
            }
            else
            {
                if (xDifficulty.m_bDwarfRespawn)
                {
                    xCity.m_iForceSpawn++;
                }
                if (xDifficulty.m_bRushMode)
                {
                    xDifficulty.m_iRushModeDwarfsLeft--;
                    // The end game fires only on the decrement that lands exactly on 0.
                    if (xDifficulty.m_iRushModeDwarfsLeft == 0)
                    {
                        EnterEndGame("200 Dwarfs died!", false);
                    }
                }
            }
            // The death effect gets the dwarf's tile, direction and move progress / 17, so it
            // lines up with the same partial step as the splash.
            lDynamicEffects.Add(new DynamicEffect(lDwarf[i].m_v2Position, lDwarf[i].m_iDirection, "DwarfDeath", (int)(lDwarf[i].m_fMoveProgress / 17)));
            // A dwarf with m_iTransfer 1 is also counted in its target base's incoming queue and
            // warrior count. Both counts are taken back, and a m_iTargetBase of -1 again means the
            // city.
            if (lDwarf[i].m_iTransfer == 1)
            {
                if (lDwarf[i].m_iTargetBase == -1)
                {
                    xCity.m_iQueueIn--;
                    xCity.m_iWarriors--;
                }
                else
                {
                    lOutposts[lDwarf[i].m_iTargetBase].m_iQueueIn--;
                    lOutposts[lDwarf[i].m_iTargetBase].m_iWarriors--;
                }
            }
            // These steps still read lDwarf[i], so they have to stay before RemoveAt. After it,
            // the index names the next dwarf or is out of range.
            Dwarf_ClearFootprint(i);
            Dwarf_RemoveFavourite(i);
            SoundSystem_PlaySound(lDwarf[i].m_v2Position, "DwarfDies", SoundSystem.SoundCategory.MidLevelSounds);
            if (lDwarf[i].m_sClass == "Warrior")
            {
                xCurrentGamePointlessData.iWarriorDeaths++;
            }
            else
            {
                xCurrentGamePointlessData.iDiggerDeaths++;
            }
            lDwarf.RemoveAt(i);
            resources.m_iDwarvesKilled++;
        }

        /// <summary>
        /// Short form with source "Unspecified": there is no drowning sound, and score is added
        /// only while tower defense is active.
        /// </summary>
        private void KillEnemy(Int32 i)
        {
            KillEnemy(i, "Unspecified");
        }

        /// <summary>
        /// Bosses are handed to KillBoss and skip everything below, including quest updates and
        /// score. Every other enemy updates quests, tower defense, score, its owning boss and any
        /// dwarf hunting it. It is removed by RemoveElement_Enemy only at the end, since all of
        /// these steps read lEnemy[i].
        /// </summary>
        private void KillEnemy(Int32 i, String p_sSource)
        {
            if (lEnemy[i].m_sEnemyCategory == "Boss")
            {
                KillBoss(i);
                return;
            }

            Quest_CheckForUpdate_KillMinions(lEnemy[i].m_sEnemyType, p_sSource);

            if (xTowerDefense.bIsActive)
            {
                // Bullets and towers that point at this enemy are cleared, so none of them keeps a
                // reference to an enemy that is no longer in lEnemy.
                for (Int32 i2 = 0; i2 < xTowerDefense.lxBullets.Count; i2++)
                {
                    if (xTowerDefense.lxBullets[i2].xEnemyTarget == lEnemy[i])
                    {
                        xTowerDefense.lxBullets[i2].xEnemyTarget = null;
                    }
                }
                for (Int32 i2 = 0; i2 < xTowerDefense.lxTowers.Count; i2++)
                {
                    if (xTowerDefense.lxTowers[i2].xCurrentTarget == lEnemy[i])
                    {
                        xTowerDefense.lxTowers[i2].xCurrentTarget = null;
                    }
                }
                // Tower defense gold is shown as a coin effect and also credited through
                // AddGold. Every tower defense kill lowers the enemies-left count, whatever the
                // source.
                AddDynamicEffect(lEnemy[i].m_v2Position, 0, "Coin", lEnemy[i].m_iTDGold);
                resources.AddGold(lEnemy[i].m_iTDGold);
                xTowerDefense.iEnemiesLeft--;
            }
            if (p_sSource == "Water")
            {
                SoundSystem_PlaySound(lEnemy[i].m_v2Position, "Drowning", SoundSystem.SoundCategory.HighMidLevelSounds);
            }
            // Score and the minion-kill tally count only fight kills, or every kill while tower
            // defense is active. The 15-kill award is checked only outside tower defense and only
            // on exactly the 15th kill.
            if (p_sSource == "Fight" || xTowerDefense.bIsActive)
            {
                xCurrentGamePointlessData.iMinionKills++;
                if (!xTowerDefense.bIsActive && xCurrentGamePointlessData.iMinionKills == 15)
                {
                    USoGood_Add(USoGoodMaster.UGood._15Enemies);
                }
                resources.AddScore(lEnemy[i].m_iScoreWorth);
            }

            if (lEnemy[i].m_sEnemyType == "Goblin")
            {
                lDynamicEffects.Add(new DynamicEffect(lEnemy[i].m_v2Position, 0, "GoblinDeath"));
            }
            else if (lEnemy[i].m_sEnemyCategory == "Spawn")
            {
                // A spawned minion lowers its boss's m_iMinionsSpawning, and when that reaches 0
                // or below the summon is aborted. A returned index of -1 or lower skips this step.
                Int32 t_iFoundIndex = Boss_GetIndexByID(lEnemy[i].m_iBossOwner);
                if(t_iFoundIndex > -1)
                {
                    Enemy t_eBoss = lEnemy[t_iFoundIndex];
                    t_eBoss.m_iMinionsSpawning--;
                    if (t_eBoss.m_iMinionsSpawning <= 0)
                    {
                        Boss_AbortSummon(t_iFoundIndex, false);
                    }
                }
            }

            // Dwarves hunting this enemy lose their path, path target, priority and target, so no
            // dwarf keeps walking toward an enemy that is about to be removed.
            for (Int32 i2 = 0; i2 < lDwarf.Count; i2++)
            {
                if (lDwarf[i2].m_xTargetMinion == lEnemy[i])
                {
                    lDwarf[i2].m_v2PathFindTarget.Clear();
                    lDwarf[i2].m_liPath.Clear();
                    lDwarf[i2].m_iPathPriority = 0; // pathfinding priority: none
                    lDwarf[i2].m_xTargetMinion = null;
                }
            }
            RemoveElement_Enemy(i);
        }
    }
}
