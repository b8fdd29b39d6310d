/*
 * Draws and drives the campaign's overlay screens: the guide's speech box, the mission win and
 * lose panels, and the floating tip bubble with its help prompt. Campaign_SetSpeech, Campaign_Win
 * and Campaign_Lose each set iMenuFade to 1 and pick an iMainMenu value (11, 12 or 13), which
 * restarts the shared fade-in. The render methods then advance iMenuFade once per call. A fade-out
 * starts when iMenuFadeOut is set to 1000, as Campaign_AdvanceSpeech does after the last line. The
 * render method counts it down and finally sets iMainMenu back to 0. Speech state lives in
 * xCampaignControls and is read through dxSpeeches[sSpeechID].lxMessages[iSpeechProgress], so that
 * index must stay in range while a speech screen is drawn.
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
    public partial class Game1
    {
        #region Campaign menu

        /// <summary>
        /// Draws the guide portrait, the message box, the voice toggle and the voiced-by credit for
        /// the current speech message, applying the shared fade-in and fade-out animation.
        /// </summary>
        private void Render_CampaignText()
        {
            float fScale = 1;
            float fAlpha = 1;
            Color xTextAlpha = Color.White;

            // Fade-in: frames 1 to 12 grow the scale from about .955 to about 1.015, and frames 13
            // to 16 use 1.02 - .02*f/17 (about 1.005 down to 1.001). From frame 17 on the scale
            // stays at 1 and the alpha at 1. For example, at frame 16 the alpha is .4 + .6*16/17,
            // about .965.
            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScale = .95f + .07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScale = 1.02f - .02f * (iMenuFade / (float)17);
            }
            if (iMenuFade < 17)
            {
                fAlpha = .4f + .6f * (iMenuFade / (float)17);
                xTextAlpha = new Color(Color.White, fAlpha);
            }
            // Fade-out runs only while iMenuFadeOut is non-negative and drops it by 100 per call.
            // Starting from 1000, the first call gives 900, a scale of .97 and an alpha of .905.
            // The tenth call reaches 0.
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScale = .7f + .3f * (iMenuFadeOut / (float)1000);
                fAlpha = .05f + .95f * (iMenuFadeOut / (float)1000);
                xTextAlpha = new Color(Color.White, fAlpha);

                // Once the countdown hits zero, the campaign timer and menu state are reset and -1
                // disarms the fade-out. The early return skips drawing on this last frame.
                if (iMenuFadeOut <= 0)
                {
                    xCampaignControls.iTimer = 0;
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                    return;
                }
            }
            // All speech elements are placed relative to a point centred horizontally, a quarter
            // of the screen height above the bottom.
            Vector2 vCenter = new Vector2(screenWidth / 2, screenHeight - screenHeight / 4);
            // The portrait sheet holds four moods per row in cells 385 wide and 255 tall, starting
            // one pixel down. The mood's integer value picks the cell: mood 5 gives column 5 % 4 =
            // 1 and row 5 / 4 = 1, so the source is x 385, y 256.
            spriteBatch.Draw(xTextureHandler.GUI_Campaign_Guide, vCenter + new Vector2(130, -205), new Rectangle(385 * (((int)xCampaignControls.dxSpeeches[xCampaignControls.sSpeechID].lxMessages[xCampaignControls.iSpeechProgress].enAvatarMood) % 4), 1 + 255 * (((int)xCampaignControls.dxSpeeches[xCampaignControls.sSpeechID].lxMessages[xCampaignControls.iSpeechProgress].enAvatarMood) / 4), 385, 254), xTextAlpha, 0, new Vector2(385 / 2, 255) / 2, fScale, SpriteEffects.None, 1);


            // Four sound-toggle tiles sit side by side at y 623: voice on, voice on while hovered,
            // voice off, and voice off while hovered.
            Rectangle rSound;
            if (xCampaignControls.bPlayVoice)
            {
                if (xCampaignControls.bHoverSoundOff)
                {
                    rSound = new Rectangle(698, 623, 48, 48);
                }
                else
                {
                    rSound = new Rectangle(649, 623, 48, 48);
                }
            }
            else
            {
                if (xCampaignControls.bHoverSoundOff)
                {
                    rSound = new Rectangle(796, 623, 48, 48);
                }
                else
                {
                    rSound = new Rectangle(747, 623, 48, 48);
                }
            }

            spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, vCenter, new Rectangle(0, 397, 826, 190), xTextAlpha, 0, new Vector2(826, 190) / 2, fScale, SpriteEffects.None, 1);
            // The toggle uses the message box's origin rather than its own, so its on-screen spot
            // is shifted by the box's half size as well as by the 750, -25 offset.
            spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, vCenter + new Vector2(750, -25), rSound, xTextAlpha, 0, new Vector2(826, 190) / 2, fScale, SpriteEffects.None, 1);

            Color xTextColor = new Color(35, 19, 04);

            // The message is passed to String_CutToSize with a 660-pixel width before drawing. The
            // text uses a fixed dark brown with the current fade alpha.
            string sUse = String_CutToSize(xCampaignControls.dxSpeeches[xCampaignControls.sSpeechID].lxMessages[xCampaignControls.iSpeechProgress].sMessage, 660, fontCodexDescription);
            spriteBatch.DrawString(fontCodexDescription, sUse, vCenter + new Vector2(-310, -70), new Color(xTextColor, fAlpha));

            // The credit shows only while its timer is non-negative. It fades in over 0 to 60,
            // stays at full alpha up to 540, and fades out to 600. For example, a timer of 570
            // gives (600 - 570)/60 = .5 alpha.
            if (xCampaignControls.iVoicedByCreditTimer >= 0)
            {
                float fCredAlpha = 1;
                if (xCampaignControls.iVoicedByCreditTimer < 60)
                {
                    fCredAlpha = xCampaignControls.iVoicedByCreditTimer / (float)60;
                }
                else if (xCampaignControls.iVoicedByCreditTimer > 540)
                {
                    fCredAlpha = (600 - xCampaignControls.iVoicedByCreditTimer) / (float)60;
                }
                spriteBatch.Draw(xTextureHandler.GUI_Campaign_VoicedBy, vCenter + new Vector2(-210, -170), null, new Color(Color.White, fCredAlpha), 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
        }
        /// <summary>
        /// Draws the mission-lost panel, the challenge axes and two buttons, with the same fade-in
        /// and fade-out handling as the speech box.
        /// </summary>
        private void Render_LoseScreen()
        {
            float fScale = 1;
            float fAlpha = 1;
            Color xTextAlpha = Color.White;

            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScale = .95f + .07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScale = 1.02f - .02f * (iMenuFade / (float)17);
            }
            if (iMenuFade < 17)
            {
                fAlpha = .4f + .6f * (iMenuFade / (float)17);
                xTextAlpha = new Color(Color.White, fAlpha);
            }
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScale = .7f + .3f * (iMenuFadeOut / (float)1000);
                fAlpha = .05f + .95f * (iMenuFadeOut / (float)1000);
                xTextAlpha = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    xCampaignControls.iTimer = 0;
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                    return;
                }
            }

            // Unlike the speech box, the panel is centred on the screen. It uses the lose artwork
            // at x 1098 of the shared win/lose sheet.
            Vector2 vCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            spriteBatch.Draw(xTextureHandler.GUI_Campaign_WinMission, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(1098, 0, 666, 556), xTextAlpha, 0, new Vector2(666 / 2, 556 / 2), fScale, SpriteEffects.None, 1);


            // In the tutorial all three axes are always drawn. Otherwise iAxesThisMission decides
            // how many appear: above 0 shows the first, above 1 the second, above 2 the third.
            // Axes are drawn at full colour and scale 1, so they do not follow the fade.
            if (xCampaignControls.bInTutorial)
            {
                Vector2 v2AxePos = vCenter - new Vector2(110, 121);
                spriteBatch.Draw(txPauseMenu, v2AxePos, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(-34, +55), new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(26, +55), new Rectangle(980, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }
            else
            {
                Vector2 v2AxePos = vCenter - new Vector2(110, 121);
                if (xCampaignControls.iAxesThisMission > 0)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
                if (xCampaignControls.iAxesThisMission > 1)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(-34, +55), new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
                if (xCampaignControls.iAxesThisMission > 2)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(26, +55), new Rectangle(980, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
            }

            // Button backgrounds are stretched 25 percent wider than the 133-pixel tile.
            Vector2 vBoxMove = new Vector2(1.25f, 1);

            // Each button picks its tile from the same column. iWinLoseChoise takes precedence (y
            // 621), then iWinLoseSelect (y 571), then the idle tile (y 521). Slot 1 is the left
            // button and slot 2 the right.
            if (xCampaignControls.iWinLoseChoise == 1)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 621, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else if (xCampaignControls.iWinLoseSelect == 1)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 571, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 521, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }

            if (xCampaignControls.iWinLoseChoise == 2)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 621, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else if (xCampaignControls.iWinLoseSelect == 2)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 571, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 521, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }

            // Labels are centred on the same points as their buttons by using half the measured
            // string size as origin. They are drawn unfaded and unscaled.
            spriteBatch.DrawString(font, "TRY AGAIN", new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), Color.White, 0, font.MeasureString("TRY AGAIN") / 2, 1, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, "MAIN MENU", new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), Color.White, 0, font.MeasureString("MAIN MENU") / 2, 1, SpriteEffects.None, 1);

        }
        /// <summary>
        /// Draws the mission-won panel, using the artwork at x 418 of the same sheet. It shows the
        /// same axes as the lose screen, plus three buttons.
        /// </summary>
        private void Render_WinScreen()
        {
            float fScale = 1;
            float fAlpha = 1;
            Color xTextAlpha = Color.White;

            iMenuFade++;
            if (iMenuFade < 13)
            {
                fScale = .95f + .07f * (iMenuFade / (float)13);
            }
            else if (iMenuFade < 17)
            {
                fScale = 1.02f - .02f * (iMenuFade / (float)17);
            }
            if (iMenuFade < 17)
            {
                fAlpha = .4f + .6f * (iMenuFade / (float)17);
                xTextAlpha = new Color(Color.White, fAlpha);
            }
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut -= 100;
                fScale = .7f + .3f * (iMenuFadeOut / (float)1000);
                fAlpha = .05f + .95f * (iMenuFadeOut / (float)1000);
                xTextAlpha = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    xCampaignControls.iTimer = 0;
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                    return;
                }
            }

            Vector2 vCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            spriteBatch.Draw(xTextureHandler.GUI_Campaign_WinMission, new Vector2(screenWidth / 2, screenHeight / 2), new Rectangle(418, 0, 666, 556), xTextAlpha, 0, new Vector2(666 / 2, 556 / 2), fScale, SpriteEffects.None, 1);

            if (xCampaignControls.bInTutorial)
            {
                Vector2 v2AxePos = vCenter - new Vector2(110, 121);
                spriteBatch.Draw(txPauseMenu, v2AxePos, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(-34, +55), new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(26, +55), new Rectangle(980, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }
            else
            {
                Vector2 v2AxePos = vCenter - new Vector2(110, 121);
                if (xCampaignControls.iAxesThisMission > 0)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos, new Rectangle(1472, 725, 195, 290), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
                if (xCampaignControls.iAxesThisMission > 1)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(-34, +55), new Rectangle(1241, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
                if (xCampaignControls.iAxesThisMission > 2)
                {
                    spriteBatch.Draw(txPauseMenu, v2AxePos + new Vector2(26, +55), new Rectangle(980, 776, 229, 199), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                }
            }

            Vector2 vBoxMove = new Vector2(1.25f, 1);

            // Slot 1 (left, next mission) and slot 2 (right, main menu) keep their lose-screen
            // places. Slot 3 (restart) sits between them at 10 pixels left of centre.
            if (xCampaignControls.iWinLoseChoise == 1)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 621, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else if (xCampaignControls.iWinLoseSelect == 1)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 571, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), new Rectangle(579, 521, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }

            if (xCampaignControls.iWinLoseChoise == 2)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 621, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else if (xCampaignControls.iWinLoseSelect == 2)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 571, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), new Rectangle(579, 521, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }

            if (xCampaignControls.iWinLoseChoise == 3)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 10, screenHeight / 2 + 205), new Rectangle(579, 621, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else if (xCampaignControls.iWinLoseSelect == 3)
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 10, screenHeight / 2 + 205), new Rectangle(579, 571, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 10, screenHeight / 2 + 205), new Rectangle(579, 521, 133, 50), xTextAlpha, 0, new Vector2(133, 50) / 2, fScale * vBoxMove, SpriteEffects.None, 1);
            }

            spriteBatch.DrawString(font, "NEXT MISSION", new Vector2(screenWidth / 2 - 185, screenHeight / 2 + 205), Color.White, 0, font.MeasureString("NEXT MISSION") / 2, 1, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, "RESTART", new Vector2(screenWidth / 2 - 10, screenHeight / 2 + 205), Color.White, 0, font.MeasureString("RESTART") / 2, 1, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, "MAIN MENU", new Vector2(screenWidth / 2 + 165, screenHeight / 2 + 205), Color.White, 0, font.MeasureString("MAIN MENU") / 2, 1, SpriteEffects.None, 1);
        }
        /// <summary>
        /// Draws the tip bubble only while a texture is set. Positions and scale are given for
        /// 1280-wide layout and multiplied by fScaleVs1280p.
        /// </summary>
        private void Render_CampaignExtras()
        {
            if (xCampaignControls.txInfoBubble != null)
            {
                int iWidth = 350;
                int iHeight = 250;
                Vector2 vTip = new Vector2(iWidth / 2, iHeight / 2);
                spriteBatch.Draw(xCampaignControls.txInfoBubble, new Vector2(195, 190) * fScaleVs1280p, null, Color.White, 0, vTip, fScaleVs1280p, SpriteEffects.None, 1);
                // The close-button state is 0 idle, 1 hovered and 2 pressed, with pressed taking
                // precedence. Each state is a 29-pixel column from x 117, so pressed reads x 175.
                int iState = 0;
                if (xCampaignControls.bInfoCloseDown)
                {
                    iState = 2;
                }
                else if (xCampaignControls.bInfoCloseHover)
                {
                    iState = 1;
                }
                spriteBatch.Draw(xTextureHandler.GUI_Tips_TurnOff, new Vector2(35, 70) * fScaleVs1280p, new Rectangle(117 + 29 * iState, 0, 29, 33), Color.White, 0, new Vector2(0, 0), fScaleVs1280p, SpriteEffects.None, 1);

                // The help prompt bobs in a 50-frame triangle wave of 0 to 10 pixels. For example,
                // frame 30 gives 10 - (5/25)*10 = 8.
                float fOffset;
                int iTempFrame = iFrameUpdates % 50;
                if (iTempFrame < 25)
                {
                    fOffset = (iTempFrame / (float)25) * 10f;
                }
                else
                {
                    fOffset = 10f - ((iTempFrame - 25) / (float)25) * 10f;
                }
                spriteBatch.Draw(xTextureHandler.GUI_ClickForHelp, new Vector2(175, 305 + fOffset) * fScaleVs1280p, null, Color.White, 0, new Vector2(125, 20), fScaleVs1280p, SpriteEffects.None, 1);
            }
        }
        /// <summary>
        /// Sets the bubble texture that Render_CampaignExtras checks and stores the codex entry
        /// tied to it.
        /// </summary>
        private void Campaign_ShowTip(Texture2D txTexture, string sCodexCode)
        {
            xCampaignControls.txInfoBubble = txTexture;
            xCampaignControls.sInfoBubbleCodexPath = sCodexCode;
        }
        /// <summary>
        /// Clearing only the texture hides the bubble. The stored codex path is left as it was.
        /// </summary>
        private void Campaign_HideTip()
        {
            xCampaignControls.txInfoBubble = null;
        }
        /// <summary>
        /// Order matters here: the speech must be set before Campaign_PlayVoice reads the first
        /// message's audio. Resetting iMenuFade restarts the fade-in for the new speech box, and
        /// the tooltip is switched off.
        /// </summary>
        private void Campaign_SetSpeech(string p_sSpeechID)
        {
            xCampaignControls.SetSpeech(p_sSpeechID);
            iMenuFade = 1;
            iMainMenu = 11;
            xPlayerInteraction.m_xToolTip.m_bTooltipActive = false;
            Campaign_PlayVoice();
        }
        /// <summary>
        /// Moves to the next message and plays its voice. Past the last message it ends the speech
        /// instead and starts the fade-out.
        /// </summary>
        private void Campaign_AdvanceSpeech()
        {
            xCampaignControls.iSpeechProgress++;
            if (xCampaignControls.iSpeechProgress >= xCampaignControls.dxSpeeches[xCampaignControls.sSpeechID].lxMessages.Count)
            {
                xCampaignControls.bInSpeech = false;
                // Stepping back keeps iSpeechProgress on the last message. Render_CampaignText
                // keeps indexing lxMessages with it during the ten fade-out frames. For example, a
                // three-message speech leaves it at 2 rather than 3.
                xCampaignControls.iSpeechProgress--;
                xSoundSystem.InterruptVoiceCue();
                iMenuFadeOut = 1000;
                xCampaignControls.iVoicedByCreditTimer = -1;
            }
            else
            {
                Campaign_PlayVoice();
            }
        }
        /// <summary>
        /// Plays the current message's audio cue only while voice is switched on.
        /// </summary>
        private void Campaign_PlayVoice()
        {
            if (xCampaignControls.bPlayVoice)
            {
                xSoundSystem.PlayVoiceCue(xCampaignControls.dxSpeeches[xCampaignControls.sSpeechID].lxMessages[xCampaignControls.iSpeechProgress].sAudio);
            }
        }

        /// <summary>
        /// Shows the win screen with victory music, saves xPointlessData, and then grants the
        /// tiered achievement from the per-mission challenge counts.
        /// </summary>
        void Campaign_Win()
        {
            iMenuFade = 1;
            iMainMenu = 12;
            xSoundSystem.SwitchMusic("Victory", "None");

            SaveLoad.SavePointlessData(xPointlessData, sAppData + "HurrDurr");

            if (!xCampaignControls.bInTutorial)
            {
                // Missions are numbered from 1, so mission 1 reads index 0. The tutorial keeps
                // whatever iAxesThisMission already holds.
                xCampaignControls.iAxesThisMission = xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1];
            }

            // The tier depends on the lowest count in the list. With no 0 the tier is 1. With no 0
            // or 1 the tier is 2, and with no 0, 1 or 2 the tier is 3. Tiers 2 and 3 also unlock
            // Steam achievement 18. For example, counts of 3, 2 and 3 give tier 2.
            if (!xPointlessData.liChallengesCompleted.Contains(0))
            {
                if (!xPointlessData.liChallengesCompleted.Contains(1))
                {
                    if (!xPointlessData.liChallengesCompleted.Contains(2))
                    {
                        _xSteamStats.UnlockAchievement(18);
                        Achievement_GrantAchievement("King of the Caves", 3);
                    }
                    else
                    {
                        _xSteamStats.UnlockAchievement(18);
                        Achievement_GrantAchievement("King of the Caves", 2);
                    }
                }
                else
                {
                    Achievement_GrantAchievement("King of the Caves", 1);
                }
            }
        }
        /// <summary>
        /// Shows the lose screen with defeat music and copies the mission's challenge count for the
        /// axes. Unlike Campaign_Win, it saves nothing and grants nothing.
        /// </summary>
        void Campaign_Lose()
        {
            iMenuFade = 1;
            iMainMenu = 13;
            xSoundSystem.SwitchMusic("Defeat", "None");

            if (!xCampaignControls.bInTutorial)
            {
                xCampaignControls.iAxesThisMission = xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1];
            }
        }

        #endregion
    }
}
