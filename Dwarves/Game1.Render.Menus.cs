/*
 * Draws the options menu for one frame as a centred column whose width is 1.25 times the screen
 * height, laid out in a 1024-unit-tall design space that is scaled to the real screen height. The
 * column gets a background, a title, frame bars, six tab labels with highlight sprites, and then
 * the panel for whichever of the first three tabs is active. The panel reads its toggle flags and
 * 0..1 slider values from Menu_Options and xOptions. The code only reads that state and draws it;
 * nothing here changes it. Slider index numbers mean different sliders on each tab.
 */
namespace Dwarves {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public partial class Game1 : Game {

        private void RenderOptionsMenu() {
            // The debug string is cleared at the start of every frame, so it stays empty while
            // this menu is being drawn.
            sDebug1 = "";

            Color cMenuOrange = new Color(247, 166, 25);

            // Every design-space offset below is multiplied by this factor. At a 1080-pixel-high
            // screen it is 1080 / 1024 ≈ 1.0547, so a design offset of 640 lands about 675 pixels
            // from the column origin.
            float fDesignHeight = 1024f; float fScreenHeight = screenHeight; float scaleBackgrounds = fScreenHeight / fDesignHeight;
            // The width-to-height ratio is used only at the end of the method, to decide whether
            // the dancing sprite fits.
            float ratioLength = (float)screenWidth / (float)screenHeight;

            float optionsMenuVerticalAspectMax = 1.25f;

            // The column is centred horizontally and is screenHeight × 1.25 wide. At 1920×1080 its
            // left edge is 960 − 1350 / 2 = 285, and at 1280×1024 it is 640 − 640 = 0.
            Vector2 vecOptionsMenuPositioningCenter = new Vector2(screenWidth / 2 - (float)screenHeight * optionsMenuVerticalAspectMax / 2f, 0f);

            float optionsMenuBackgroundScaleX = 1f;
            // The background textures are scaled against 1080 rather than the 1024 design height
            // that scaleBackgrounds uses, so their size is fixed separately from the widgets drawn
            // on top.
            optionsMenuBackgroundScaleX = (float)screenHeight / 1080f;

            // The origin (285, 0) places texture column x = 285 at the column's left edge. At 1080
            // pixels high the scale is 1, and since the position is also 285 the texture's left
            // edge lands on screen x = 0.
            this.spriteBatch.Draw(xTextureHandler.GUI_Options_Background, vecOptionsMenuPositioningCenter, null, Color.White, 0f, new Vector2(285f, 0f), optionsMenuBackgroundScaleX, SpriteEffects.None, 1f);

            // The stripe is stretched 1500 times vertically and keeps its own width. It is drawn
            // at layer depth 0, while everything else in this method uses 1.
            this.spriteBatch.Draw(xTextureHandler.GUI_Background_Stripe, vecOptionsMenuPositioningCenter,
                null, Color.White, 0f,
                new Vector2(285f, 0f), new Vector2(1f, 1500f) * optionsMenuBackgroundScaleX, SpriteEffects.None, 0f);

            // The title is centred on design point (640, 60) by using half of a measured string
            // size as the origin, and it is drawn at 1.2 times the design scale.
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopTitle, "Options", vecOptionsMenuPositioningCenter + new Vector2(640f, 60f) * scaleBackgrounds,
                cMenuOrange, 0f, libFonts.ScoreMenuTopTitle.MeasureString("Score") / 2f, scaleBackgrounds * 1.2f, SpriteEffects.None, 1f);


            // This 23×989 strip is rotated a quarter turn, so it lies horizontally and is centred
            // on its own midpoint. A length scale of 1.2 makes it about 989 × 1.2 ≈ 1187 design
            // units wide around x = 640. This one sits just under the title.
            spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(640f, 100f) * scaleBackgrounds,
            new Rectangle(0, 8, 23, 989), Color.White, (float)Math.PI / 2f,
            new Vector2(23f, 989f) / 2f, new Vector2(1f, 1.2f) * scaleBackgrounds, SpriteEffects.None, 1f);

            // This is the same horizontal bar again, lower, at design y = 150, under the tab row.
            spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(640f, 150f) * scaleBackgrounds,
            new Rectangle(0, 8, 23, 989), Color.White, (float)Math.PI / 2f,
            new Vector2(23f, 989f) / 2f, new Vector2(1f, 1.2f) * scaleBackgrounds, SpriteEffects.None, 1f);

            // These unrotated copies of the strip form the vertical side bars, with their top-left
            // at x = 45 here and at x = 1212 in the next draw.
            spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(45f, 160f) * scaleBackgrounds,
            new Rectangle(0, 8, 23, 989), Color.White, 0f,
            Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);

            spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(1212f, 160f) * scaleBackgrounds,
            new Rectangle(0, 8, 23, 989), Color.White, 0f,
            Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);

            Vector2 vecMenuSel1 = Vector2.Zero; Vector2 vecMenuSel2 = Vector2.Zero;
            // The active tab's marker x is −70 + 350 × index, so tabs 1, 2 and 3 give 280, 630 and
            // 980, which are the same x values the tab labels are centred on.
            vecMenuSel1 = vecOptionsMenuPositioningCenter + new Vector2(-70 + 350 * Menu_Options.m_iChoiseLv1, 125f) * scaleBackgrounds;
            // The hover marker uses the top row for indices below 4. Indices 4, 5 and 6 have 3
            // subtracted and move to design y = 945, giving x = 280, 630 and 980 for Confirm,
            // Apply and Cancel.
            if (Menu_Options.m_iSelectedLv1 < 4) { vecMenuSel2 = vecOptionsMenuPositioningCenter + new Vector2(-70 + 350 * Menu_Options.m_iSelectedLv1, 125f) * scaleBackgrounds; }
            else { vecMenuSel2 = vecOptionsMenuPositioningCenter + new Vector2(-70 + 350 * (Menu_Options.m_iSelectedLv1 - 3), 945f) * scaleBackgrounds; }

            // The hover sprite is skipped when nothing is hovered (index 0) and when the hovered
            // tab is already the active one. This stops two highlight sprites from stacking on the
            // same tab.
            if (Menu_Options.m_iSelectedLv1 > 0 && Menu_Options.m_iSelectedLv1 != Menu_Options.m_iChoiseLv1) {
                this.spriteBatch.Draw(txGUICodexMenu, vecMenuSel2,
           new Rectangle(162, 236, 480, 65), Color.White, 0f,
           new Vector2(480f, 65f) / 2f,
           new Vector2(0.5f, 0.64f) * scaleBackgrounds, SpriteEffects.None, 1f);
            }

            // The active-tab sprite is drawn after the hover sprite and uses a different source
            // row of the same sheet. Both are scaled to half width and 0.64 height around their
            // centre.
            this.spriteBatch.Draw(txGUICodexMenu, vecMenuSel1,
             new Rectangle(162, 164, 480, 65), Color.White, 0f,
             new Vector2(480f, 65f) / 2f,
             new Vector2(0.5f, 0.64f) * scaleBackgrounds, SpriteEffects.None, 1f);

            // The label colour is orange by default, and each label switches to black when its
            // index matches the active tab.
            Color colorMenuChoise = cMenuOrange;

            if (Menu_Options.m_iChoiseLv1 == 1) {
                colorMenuChoise = Color.Black;
            }

            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Graphics", vecOptionsMenuPositioningCenter + new Vector2(280f, 125f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Graphics") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            // Each later label resets the colour in its else branch, so a black value chosen for
            // an earlier tab cannot carry over to the next label.
            if (Menu_Options.m_iChoiseLv1 == 2) { colorMenuChoise = Color.Black; } else { colorMenuChoise = cMenuOrange; }
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Sound", vecOptionsMenuPositioningCenter + new Vector2(630f, 125f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Sound") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            if (Menu_Options.m_iChoiseLv1 == 3) { colorMenuChoise = Color.Black; } else { colorMenuChoise = cMenuOrange; }
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Gameplay", vecOptionsMenuPositioningCenter + new Vector2(980f, 125f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Gameplay") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            if (Menu_Options.m_iChoiseLv1 == 4) { colorMenuChoise = Color.Black; } else { colorMenuChoise = cMenuOrange; }
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Confirm", vecOptionsMenuPositioningCenter + new Vector2(280f, 945f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Confirm") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            if (Menu_Options.m_iChoiseLv1 == 5) { colorMenuChoise = Color.Black; } else { colorMenuChoise = cMenuOrange; }
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Apply", vecOptionsMenuPositioningCenter + new Vector2(630f, 945f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Apply") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            if (Menu_Options.m_iChoiseLv1 == 6) { colorMenuChoise = Color.Black; } else { colorMenuChoise = cMenuOrange; }
            this.spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Cancel", vecOptionsMenuPositioningCenter + new Vector2(980f, 945f) * scaleBackgrounds,
                colorMenuChoise, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Cancel") / 2f, scaleBackgrounds, SpriteEffects.None, 1f);

            // Only tabs 1 to 3 have a content panel. When Confirm, Apply or Cancel (4 to 6) is the
            // active choice, none of the branches below runs and only the frame and labels are
            // shown.
            if (Menu_Options.m_iChoiseLv1 == 1) {
                this.spriteBatch.Draw(xTextureHandler.GUI_OptionsGraphicsOverlay, vecOptionsMenuPositioningCenter + new Vector2(78f, 165f) * scaleBackgrounds,
                    null, Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);

                // The extra overlay is drawn only when bHasCarnival is set.
                if (this.bHasCarnival) {
                    this.spriteBatch.Draw(xTextureHandler.GUI_OptionsCarnivalLol, vecOptionsMenuPositioningCenter + new Vector2(843f, 707f) * scaleBackgrounds,
                        null, Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                // Each checkbox-style toggle draws the same 46×46 sprite at its own design
                // position, and only when its flag is true.
                if (Menu_Options.m_bFullscreen) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(400f, 267f) * scaleBackgrounds,
                      new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_bColorblind) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(1105f, 390f) * scaleBackgrounds,
                      new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                // This mark needs both the option flag and bHasCarnival, so it stays hidden when
                // bHasCarnival is false even if the option is on.
                if (Menu_Options.m_bUseCarnivalTiles && this.bHasCarnival) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(1055f, 711f) * scaleBackgrounds,
                      new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                // The slider value is mapped to t × 59 + 1, rounded to one decimal place. A value
                // of 0 gives 1, 0.5 gives 30.5, and 1 gives 60.
                double flSlideWarning = Math.Round(Menu_Options.m_fSlideWarningTime * 3540f / 60f + 1f, 1);
                string stlSlideWarning = flSlideWarning.ToString();
                // Whole numbers get ",0" added so the label always shows one decimal, which turns
                // 60 into "60,0". A value that already has a decimal part is left as ToString
                // produced it.
                if (flSlideWarning == (int)flSlideWarning) {
                    stlSlideWarning += ",0";
                }
                string stlSlideWarningF = "(" + stlSlideWarning + " sec)";
                // This label is drawn without a scale argument, so only its position follows
                // scaleBackgrounds; the text stays at the font's native size.
                this.spriteBatch.DrawString(font, stlSlideWarningF, vecOptionsMenuPositioningCenter + new Vector2(637f, 345f) * scaleBackgrounds, cMenuOrange);

                // Every slider knob picks one of three 29×63 source cells: x = 567 while it is
                // being dragged (m_iSliderDown), x = 536 while it is selected, and x = 505
                // otherwise. Dragging takes priority over selection.
                if (Menu_Options.m_iSliderDown == 1) {
                    // The knob is centred at 561 + 255 × value. For a value in 0..1 it moves
                    // between x = 561 and x = 816.
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningTime, 412f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 1) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningTime, 412f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningTime, 412f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningSize, 503f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningSize, 503f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(561f + 255f * Menu_Options.m_fSlideWarningSize, 503f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 3) {
                    // The two xOptions sliders on this tab start their track at x = 453 instead of
                    // 561, so a value of 1 puts the knob at x = 708.
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fGUIScale, 726f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 3) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fGUIScale, 726f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fGUIScale, 726f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 4) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fDecorations, 818f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 4) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fDecorations, 818f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(453f + 255f * xOptions.m_fDecorations, 818f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                string stlWarningSizeText = "Warnings displayed in this size";
                // This preview text is centred on (660, 615) and scaled directly by size × 1.5 +
                // 0.5, which gives 0.5 at size 0 and 2.0 at size 1. It does not use
                // scaleBackgrounds, so the preview keeps the same pixel size on every screen
                // height.
                this.spriteBatch.DrawString(this.fontLarge, stlWarningSizeText, vecOptionsMenuPositioningCenter + new Vector2(660f, 615f) * scaleBackgrounds, Color.Red, 0f, this.fontLarge.MeasureString(stlWarningSizeText) / 2f, Menu_Options.m_fSlideWarningSize * 1.5f + 0.5f, SpriteEffects.None, 1f);

                //Resolutions list
                Vector2 vecMenuResolutions = vecOptionsMenuPositioningCenter + new Vector2(414, 182) * scaleBackgrounds;
                float flStepResolutionSpacing = 50f;
                // The current resolution text is always drawn on this tab. The list below appears
                // only while the dropdown flag is set.
                this.spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, Menu_Options.m_sCurrentResolution,
                    vecOptionsMenuPositioningCenter + new Vector2(419f, 190f) * scaleBackgrounds,
                    cMenuOrange, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                if (Menu_Options.m_bResolutionDropdown) {
                    // The rows follow lsResolutionList order, and each row's background is placed
                    // at design y = 234 + 50 × q.
                    for (int q = 0; q < lsResolutionList.Count; q++) {
                        this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(394f, 234f + flStepResolutionSpacing * (float)q) * scaleBackgrounds,
                            new Rectangle(503, 654, 308, 50), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                        // m_iResolutionSelected counts from 1, so row q is highlighted when the
                        // value is q + 1, and a value of 0 highlights no row.
                        if (Menu_Options.m_iResolutionSelected == (q + 1)) {
                            // The highlight and the row text are placed relative to
                            // vecMenuResolutions (y = 182). Adding one 50-unit step puts row 0's
                            // highlight at 232 and its text at 237, just around the row background
                            // at 234.
                            this.spriteBatch.Draw(txGUICodexMenu, new Vector2(vecMenuResolutions.X + 0f * scaleBackgrounds, vecMenuResolutions.Y + (0f + flStepResolutionSpacing + flStepResolutionSpacing * (float)(q )) * scaleBackgrounds),
                            new Rectangle(162, 236, 480, 65), Color.White, 0f,
                            Vector2.Zero,
                            new Vector2(0.5f, 0.64f) * scaleBackgrounds, SpriteEffects.None, 1f);
                        }
                        this.spriteBatch.DrawString(libFonts.ScoreMenuScoreFont, lsResolutionList[q],
                    new Vector2(vecMenuResolutions.X + 5f * scaleBackgrounds, vecMenuResolutions.Y + (5f + flStepResolutionSpacing + flStepResolutionSpacing * (float)(q)) * scaleBackgrounds),
                    cMenuOrange, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                    }
                    // The closing strip is placed one step past the last row, at 234 + 50 × Count.
                    // With an empty list it sits right at 234 under the current resolution.
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(392f, 234f + flStepResolutionSpacing * (float)lsResolutionList.Count) * scaleBackgrounds,
                        new Rectangle(500, 704, 313, 15), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }
            } else if (Menu_Options.m_iChoiseLv1 == 2) {
                this.spriteBatch.Draw(xTextureHandler.GUI_OptionsSoundOverlay, vecOptionsMenuPositioningCenter + new Vector2(78f, 175f) * scaleBackgrounds,
                               null, Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);

                // On the sound tab, the same 46×46 sprite is drawn for the warning-tunes flag.
                if (this.xOptions.m_bPlayWarningTunes) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(555f, 580f) * scaleBackgrounds,
                    new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                // Volumes are shown as whole percentages by truncating value × 100 toward zero, so
                // 0.456 is shown as "(45 %)". The four labels sit at x = 775 at y = 195, 285, 370
                // and 455.
                double flVolumeMaster = (int)(xOptions.m_fMasterVolume * 100f);
                string stlVolumeMaster = flVolumeMaster.ToString();
                string stlVolumeMasterF = "(" + stlVolumeMaster + " %)";
                this.spriteBatch.DrawString(font, stlVolumeMasterF, vecOptionsMenuPositioningCenter + new Vector2(775f, 195f) * scaleBackgrounds, cMenuOrange);

                double flSoundEffect = (int)(xOptions.m_fMusicVolume * 100f);
                string stlSoundEffect = flSoundEffect.ToString();
                string stlSoundEffectF = "(" + stlSoundEffect + " %)";
                this.spriteBatch.DrawString(font, stlSoundEffectF, vecOptionsMenuPositioningCenter + new Vector2(775f, 285f) * scaleBackgrounds, cMenuOrange);

                double flSoundEffectVolume = (int)(xOptions.m_fFxVolume * 100f);
                string stlSoundEffectVolume = flSoundEffectVolume.ToString();
                string stlSoundEffectVolumeF = "(" + stlSoundEffectVolume + " %)";
                this.spriteBatch.DrawString(font, stlSoundEffectVolumeF, vecOptionsMenuPositioningCenter + new Vector2(775f, 370f) * scaleBackgrounds, cMenuOrange);

                double flVoiceRecordedSounds = (int)(xOptions.m_fVoiceVolume * 100f);
                string stlVoiceRecordedSounds = flVoiceRecordedSounds.ToString();
                string stlVoiceRecordedSoundsF = "(" + stlVoiceRecordedSounds + " %)";
                this.spriteBatch.DrawString(font, stlVoiceRecordedSoundsF, vecOptionsMenuPositioningCenter + new Vector2(775f, 455f) * scaleBackgrounds, cMenuOrange);

                // On this tab, slider indices 1 to 4 are master, music, effects and voice. Their
                // knobs run from x = 495 to 750 on rows 210, 296, 382 and 469. These are the same
                // index numbers the graphics tab uses for different sliders.
                if (Menu_Options.m_iSliderDown == 1) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMasterVolume, 210f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 1) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMasterVolume, 210f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMasterVolume, 210f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMusicVolume, 296f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMusicVolume, 296f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fMusicVolume, 296f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 3) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fFxVolume, 382f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 3) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fFxVolume, 382f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fFxVolume, 382f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 4) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fVoiceVolume, 469f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 4) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fVoiceVolume, 469f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * xOptions.m_fVoiceVolume, 469f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }
            } else if (Menu_Options.m_iChoiseLv1 == 3) {
                //Tips and UX related control/UI aid options are presented here
                this.spriteBatch.Draw(xTextureHandler.GUI_OptionsGameplayOverlay, vecOptionsMenuPositioningCenter + new Vector2(100f, 175f) * scaleBackgrounds,
                               null, Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);

                // On the gameplay tab, the four toggles reuse the same 46×46 sprite, each drawn at
                // its own position only when its flag is true.
                if (Menu_Options.bLeftHandedMouse) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(608f, 295f) * scaleBackgrounds,
                  new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (xOptions.m_bArrowDragHelpersOrigin) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(480f, 432f) * scaleBackgrounds,
                                   new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (xOptions.m_bArrowDragHelpersEnd) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(690f, 432f) * scaleBackgrounds,
                                   new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (xOptions.m_bShowTips) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(750f, 540f) * scaleBackgrounds,
                                 new Rectangle(631, 356, 46, 46), Color.White, 0f, Vector2.Zero, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                // The tooltip value is mapped to v × 120 + 30, cut to an integer, divided by 60
                // and then rounded to one decimal. A value of 0 gives 0.5, 0.5 gives 1.5, and 1
                // gives 2.5.
                double flSliderTooltipDuration = Math.Round((double)((int)(Menu_Options.m_fSliderTooltip * 120f + 30f) / 60f), 1);
                string stlSliderTooltipDuration = flSliderTooltipDuration.ToString();
                if (flSliderTooltipDuration == (int)flSliderTooltipDuration) {
                    stlSliderTooltipDuration += ",0";
                }
                string stlSliderTooltipDurationF = "(" + stlSliderTooltipDuration + " sec)";

                // When tooltips are turned off, the duration text is replaced by "(Disabled)". The
                // slider knob is still drawn at the stored value.
                if (!xOptions.m_bShowTooltips) {
                    stlSliderTooltipDurationF = "(Disabled)";
                }

                this.spriteBatch.DrawString(font, stlSliderTooltipDurationF, vecOptionsMenuPositioningCenter + new Vector2(775f, 195f) * scaleBackgrounds, cMenuOrange);

                // The speed value is mapped to v × 6 + 4 and rounded to one decimal place. A value
                // of 0 shows "(4,0x)", and 1 shows "(10,0x)".
                double flPathingSpeedMult = Math.Round((double)((Menu_Options.m_fSlideSpeedBost) * 6f + 4f), 1);
                string stlPathingSpeedMult = flPathingSpeedMult.ToString();
                if (flPathingSpeedMult == (int)flPathingSpeedMult) {
                    stlPathingSpeedMult += ",0";
                }
                string stlPathingSpeedMultF = "(" + stlPathingSpeedMult + "x)";
                this.spriteBatch.DrawString(font, stlPathingSpeedMultF, vecOptionsMenuPositioningCenter + new Vector2(915f, 697f) * scaleBackgrounds, cMenuOrange);

                // Slider 1 on this tab shares row 210 and the 495 track start with the master
                // volume slider on the sound tab. Slider 2 uses its own track, starting at x = 635
                // on row 710.
                if (Menu_Options.m_iSliderDown == 1) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * Menu_Options.m_fSliderTooltip, 210f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 1) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * Menu_Options.m_fSliderTooltip, 210f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(495f + 255f * Menu_Options.m_fSliderTooltip, 210f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }

                if (Menu_Options.m_iSliderDown == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(635f + 255f * Menu_Options.m_fSlideSpeedBost, 710f) * scaleBackgrounds,
                        new Rectangle(567, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else if (Menu_Options.m_iSliderSelected == 2) {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(635f + 255f * Menu_Options.m_fSlideSpeedBost, 710f) * scaleBackgrounds,
                       new Rectangle(536, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                } else {
                    this.spriteBatch.Draw(txGUICodexMenu, vecOptionsMenuPositioningCenter + new Vector2(635f + 255f * Menu_Options.m_fSlideSpeedBost, 710f) * scaleBackgrounds,
                        new Rectangle(505, 503, 29, 63), Color.White, 0f, new Vector2(29f, 63f) / 2f, scaleBackgrounds, SpriteEffects.None, 1f);
                }
            }

            // The sprite below starts at design x = 1300, which is past the column's 1.25 × 1024 =
            // 1280 design width. It is drawn only when the screen is at least 1.6 times as wide as
            // it is tall, so a 4:3 screen (ratio 1.33) skips it.
            if (ratioLength >= 1.6f) {
                // The frame counter advances one cell every 5 updates and loops through 40 cells.
                // For example, 237 updates give 237 / 5 = 47, and 47 % 40 = 7.
                int iDanceCell = iTrueFrameUpdates / 5 % 40;
                // The cells are laid out 10 per row, so cell 7 is column 7 of row 0.
                int iDanceColumn = iDanceCell % 10;
                int iDanceRow = iDanceCell / 10;
                // The source rectangle is 128×256 at (column × 128, row × 256), so cell 7 reads
                // from (896, 0). The sprite is drawn flipped horizontally at 1.3 times the design
                // scale.
                this.spriteBatch.Draw(xTextureHandler.GUI_CodexDancingDwarfs, vecOptionsMenuPositioningCenter + new Vector2(1300f, 685f) * scaleBackgrounds,
                    new Rectangle(iDanceColumn * 128, iDanceRow * 256, 128, 256), Color.White, 0f, Vector2.Zero, scaleBackgrounds * 1.3f, SpriteEffects.FlipHorizontally, 1f);
            }

        }

    }
}
