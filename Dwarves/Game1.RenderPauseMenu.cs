/*
 * Shares a defeated enemy's experience among the dwarfs next to it, removes every dwarf and enemy
 * standing on a given tile, and widens the recorded bounds of the explored map. It also draws two
 * overlay panels, the sandbox settings and the pause menu, which share the iMenuFade and
 * iMenuFadeOut counters. Each call of either renderer advances a short pop-in (scale and alpha
 * ramp) and, while a fade-out is active, shrinks and fades the panel until it sets iMainMenu to 0.
 * The renderers only issue SpriteBatch draw calls, so they must run between the batch's Begin and
 * End calls.
 */
using System.Collections.Generic;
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
        #region "Combat Methods"

        void Duel_GrantExp(int iEnemy)
        {
            // Collects the lDwarf indices found on tiles touching the enemy; their count decides
            // each dwarf's share of the experience.
            List<int> liDwarfsInDistance = new List<int>();

            // Uses -1 as the "no dwarf on that tile" result, which is why each lookup is tested
            // with > -1.
            int iDwarf = -1;

            // Minions and spawns are treated as one tile, so only the four orthogonal neighbours
            // of m_v2Position are checked, not the diagonals.
            if (lEnemy[iEnemy].m_sEnemyCategory == "Minion" || lEnemy[iEnemy].m_sEnemyCategory == "Spawn")
            {
                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(-1, 0));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(1, 0));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(0, 1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(0, -1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);
            }
            else if (lEnemy[iEnemy].m_sEnemyCategory == "Boss")
            {
                // Bosses are treated as a 2x2 block whose top-left tile is m_v2Position. The eight
                // offsets are the two tiles along each side: left (-1,0),(-1,1), right
                // (2,0),(2,1), above (0,-1),(1,-1) and below (0,2),(1,2). Corners are not checked.
                // Any other category leaves the list empty, so no experience is granted.
                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(-1, 0));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(-1, 1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(2, 0));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(2, 1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);


                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(0, -1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(1, -1));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);


                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(0, 2));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);

                iDwarf = Dwarf_GetIndex(lEnemy[iEnemy].m_v2Position + new Vector2(1, 2));

                if (iDwarf > -1)
                    liDwarfsInDistance.Add(iDwarf);
            }

            // Returning here when nobody is adjacent also keeps the division below from dividing
            // by zero.
            if (liDwarfsInDistance.Count == 0)
                return;

            // Precedence makes this (worth / count) + 1 with integer division. For example, worth
            // 10 shared by 3 dwarfs gives 10/3 = 3, plus 1 = 4 each. A worth of 0 still grants 1.
            int iExpGrant = lEnemy[iEnemy].m_iExpWorth / liDwarfsInDistance.Count + 1;

            for (int i = 0; i < liDwarfsInDistance.Count; ++i)
            {
                // Warriors receive the base share, and every other class receives five times it. A
                // share of 4 becomes 20 for a non-warrior.
                if (lDwarf[liDwarfsInDistance[i]].m_sClass == "Warrior")
                    Dwarf_GrantExp(liDwarfsInDistance[i], iExpGrant);
                else
                    Dwarf_GrantExp(liDwarfsInDistance[i], iExpGrant * 5);
            }

        }
        #endregion
        #region "World"
        /// <summary>
        /// Checks every dwarf and every enemy against the exact tile (p_x, p_y) and kills each one
        /// standing there.
        /// </summary>
        void WaterKill(int p_x, int p_y)
        {
            Vector2 vPositionToCheck = new Vector2(p_x, p_y);

            for (int i = 0; i < lDwarf.Count; i++)
            {
                if (lDwarf[i].m_v2Position == vPositionToCheck)
                {
                    // The post-decrement passes the current index and then steps i back, so the
                    // loop's i++ revisits the same slot. If KillDwarf removes that entry, the
                    // element shifted into its place is still checked instead of skipped.
                    KillDwarf(i--);
                }
            }

            for (int i = 0; i < lEnemy.Count; i++)
            {
                if (lEnemy[i].m_v2Position == vPositionToCheck)
                {
                    // Same index step-back as for dwarfs, so enemies standing together on the tile
                    // are all reached.
                    KillEnemy(i--);
                }
            }
        }

        /// <summary>
        /// Moves the discovered extents outward only. East and south only ever increase, and west
        /// and north only ever decrease. The half of the field the tile lies in decides which edge
        /// it can move. With playFieldWidth 100, tx 70 (&gt; 50) raises m_iMaxEast from 60 to 70,
        /// while tx 30 lowers m_iMaxWest from 40 to 30.
        /// </summary>
        private void SetDiscoveryBorder(int tx, int ty)
        {
            // Integer division puts the midline at 50 for a width of 101. A tile exactly on the
            // midline matches neither branch and moves no border.
            if (tx > (playFieldWidth / 2))
            {
                if (tx > resources.m_iMaxEast)
                    resources.m_iMaxEast = tx;
            }
            else if (tx < (playFieldWidth / 2) && tx < resources.m_iMaxWest)
                resources.m_iMaxWest = tx;


            // Same rule on the vertical axis: rows below the middle push m_iMaxSouth up, and rows
            // above it push m_iMaxNorth down.
            if (ty > (playFieldHeight / 2))
            {
                if (ty > resources.m_iMaxSouth)
                    resources.m_iMaxSouth = ty;
            }
            else if (ty < (playFieldHeight / 2) && ty < resources.m_iMaxNorth)
                resources.m_iMaxNorth = ty;
        }
        #endregion

        /// <summary>
        /// Draws the sandbox settings panel: difficulty, cave, mineral and town toggles, water and
        /// lava speed sliders, and OK/Cancel buttons, all placed relative to one anchor point.
        /// </summary>
        private void RenderOptions()
        {
            Color tint = Color.White;
            float fScale = 1; float fAlpha = 1;
            Color cTint = Color.White;

            // Counts calls since the counter was last reset; the opening animation below is a
            // function of this count.
            iMenuFade++;

            // Scale rises from about 0.955 on call 1 to about 1.015 on call 12 (0.95 +
            // 0.07*12/13). It then settles to about 1.005 to 1.001 on calls 13 to 16 and stays at
            // 1 from call 17 on, giving a slight overshoot.
            if (iMenuFade < 13)
                fScale = 0.95f + 0.07f * ((float)iMenuFade / 13);
            else if (iMenuFade < 17)
                fScale = 1.02f - 0.02f * ((float)iMenuFade / 17);

            // Alpha ramps from about 0.435 on call 1 to about 0.965 on call 16. From call 17 the
            // tint stays plain white.
            if (iMenuFade < 17)
            {
                fAlpha = 0.4f + 0.6f * ((float)iMenuFade / 17);
                cTint = new Color(Color.White, fAlpha);
            }

            // While iMenuFadeOut is non-negative, it overrides the pop-in. Each call subtracts
            // 100. Starting from 1000, the next frame gives scale 0.97 and alpha 0.905, and after
            // ten calls it reaches 0 with scale 0.7 and alpha 0.05.
            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut = iMenuFadeOut - 100;
                fScale = 0.7f + 0.3f * ((float)iMenuFadeOut / 1000);
                fAlpha = 0.05f + 0.95f * ((float)iMenuFadeOut / 1000);
                cTint = new Color(Color.White, fAlpha);

                // When the counter reaches or passes zero, iMainMenu is set to 0 and the counter
                // is parked at -1, which the >= 0 test treats as "no fade-out running".
                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }
            }

            // Stretches the panel 1.22 wide by 1.04 tall on top of the animated scale. The origin
            // at the centre of the 684x656 source keeps it centred on screen while it scales.
            Vector2 vScale = new Vector2(1.22f, 1.04f);

            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Microsoft.Xna.Framework.Rectangle(875, 0, 684, 656), cTint, 0f, new Vector2(684 / 2, 656 / 2), fScale * vScale, SpriteEffects.None, 1);

            // Sets the panel content's top-left anchor at 327,268 left of and above screen centre.
            // Every marker, slider and button offset below is relative to this point, and none of
            // them follows the animated scale.
            Vector2 vPosition = new Vector2(screenWidth / 2, screenHeight / 2) - new Vector2(327, 268);

            // Draws the same 128x66 marker sprite under the active difficulty column, at x 70,
            // 211, 363 or 539. A setting matching none of the four draws no marker.
            if (xSandboxControls.xSettings.enDifficulty == Difficulty.DifficultySetting.Easy)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(70, 66), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else if (xSandboxControls.xSettings.enDifficulty == Difficulty.DifficultySetting.Normal)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(211, 66), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else if (xSandboxControls.xSettings.enDifficulty == Difficulty.DifficultySetting.Hard)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(363, 66), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else if (xSandboxControls.xSettings.enDifficulty == Difficulty.DifficultySetting.TordavoHardcore)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(539, 66), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);

            // Each boolean setting places the marker at x 393 when on and at x 543 when off. The
            // rows are at y 174 for caves, 262 for minerals and 354 for the invincible town.
            if (xSandboxControls.xSettings.bGenerateCaves)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(393, 174), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(543, 174), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);

            if (xSandboxControls.xSettings.bGenerateMinerals)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(393, 262), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(543, 262), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);

            if (xSandboxControls.xSettings.bInvincibleTown)
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(393, 354), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);
            else
                spriteBatch.Draw(txPauseMenu, vPosition + new Vector2(543, 354), new Microsoft.Xna.Framework.Rectangle(372, 803, 128, 66), cTint, 0f, new Vector2(64, 37), 1f, SpriteEffects.None, 1);


            // The underlay is drawn after the markers at the same layer depth. Unless the batch
            // sorts by depth, it therefore appears over them wherever it is opaque.
            spriteBatch.Draw(xTextureHandler.GUI_SandboxSettingsUnderlay, vPosition, (Rectangle?)null, cTint, 0, Vector2.Zero, 1, SpriteEffects.None, 1);

            // The knob x is 29 + 255 * value, so a value of 0 to 1 moves it from 29 to 284, and
            // 0.5 puts it at 156.5. The source x picks the look: 567 while this slider is held
            // (m_iSliderDown 1), 536 when it is selected, and 505 otherwise.
            if (xSandboxControls.xSettings.m_iSliderDown == 1)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderWaterSpeed, 204), new Microsoft.Xna.Framework.Rectangle(567, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);
            else if (xSandboxControls.xSettings.m_iSliderSelected == 1)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderWaterSpeed, 204), new Microsoft.Xna.Framework.Rectangle(536, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);
            else
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderWaterSpeed, 204), new Microsoft.Xna.Framework.Rectangle(505, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);

            // Second slider, lava speed, on the row at y 319. It uses the same knob frames, keyed
            // on slider id 2.
            if (xSandboxControls.xSettings.m_iSliderDown == 2)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderLavaSpeed, 319), new Microsoft.Xna.Framework.Rectangle(567, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);
            else if (xSandboxControls.xSettings.m_iSliderSelected == 2)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderLavaSpeed, 319), new Microsoft.Xna.Framework.Rectangle(536, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);
            else
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(29 + 255 * xSandboxControls.xSettings.fSliderLavaSpeed, 319), new Microsoft.Xna.Framework.Rectangle(505, 503, 29, 63), cTint, 0f, new Vector2(29, 63) / 2, 1f, SpriteEffects.None, 1);

            // Button text colour. The highlight bar is the 480x65 source scaled by 0.3 by 0.7,
            // about 144x46, centred on the label. It uses Color.White rather than cTint, so it
            // does not fade with the panel.
            Color cText = new Color(247, 166, 25);
            if (xSandboxControls.xSettings.iSelected == 1)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(140, 488), new Microsoft.Xna.Framework.Rectangle(162, 236, 480, 65), Color.White, 0f, new Vector2(480, 65) / 2, new Vector2(0.3f, 0.7f) * 1f, SpriteEffects.None, 1);
            // Centres the label on its button by using half its measured size as the origin. OK
            // sits at x 140 and highlights when iSelected is 1, and Cancel sits at x 446 for
            // iSelected 2.
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "OK!", vPosition + new Vector2(140, 488), cText, 0f, libFonts.ScoreMenuTopChoise.MeasureString("OK!") / 2, 1f, SpriteEffects.None, 1);
            if (xSandboxControls.xSettings.iSelected == 2)
                spriteBatch.Draw(txGUICodexMenu, vPosition + new Vector2(446, 488), new Microsoft.Xna.Framework.Rectangle(162, 236, 480, 65), Color.White, 0f, new Vector2(480, 65) / 2, new Vector2(0.3f, 0.7f) * 1f, SpriteEffects.None, 1);
            spriteBatch.DrawString(libFonts.ScoreMenuTopChoise, "Cancel", vPosition + new Vector2(446, 488), cText, 0f, libFonts.ScoreMenuTopChoise.MeasureString("Cancel") / 2, 1f, SpriteEffects.None, 1);

        }

        /// <summary>
        /// Draws the pause menu: a background, a title and a column of buttons. It switches to a
        /// two-button yes/no layout while a confirmation is pending.
        /// </summary>
        private void RenderPauseMenu()
        {
            Color tint = Color.White;
            float fScale = 1; float fAlpha = 1;
            Color cTint = Color.White;

            // Same pop-in and fade-out as the options panel. Both methods advance and reset the
            // same counters, so only one of them should be drawn per frame.
            iMenuFade++;
          
            if (iMenuFade < 13)
                fScale = 0.95f + 0.07f * ((float)iMenuFade / 13);
            else if (iMenuFade < 17)
                fScale = 1.02f - 0.02f * ((float)iMenuFade / 17);

            if (iMenuFade < 17)
            {
                fAlpha = 0.4f + 0.6f * ((float)iMenuFade / 17);
                cTint = new Color(Color.White, fAlpha);
            }

            if (iMenuFadeOut >= 0)
            {
                iMenuFadeOut = iMenuFadeOut - 100;
                fScale = 0.7f + 0.3f * ((float)iMenuFadeOut / 1000);
                fAlpha = 0.05f + 0.95f * ((float)iMenuFadeOut / 1000);
                cTint = new Color(Color.White, fAlpha);

                if (iMenuFadeOut <= 0)
                {
                    iMainMenu = 0;
                    iMenuFadeOut = -1;
                }
            }

            // Scales every vertical offset and every button and background size. It is 1 here, and
            // changing it shrinks the whole layout evenly about screen centre.
            float fScreenReduction = 1;


            // Only the background and title use fScale, so they pop and shrink. The buttons below
            // use fScreenReduction alone and change only in alpha.
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), new Microsoft.Xna.Framework.Rectangle(0, 0, 480, 640), cTint, 0f, new Vector2(240, 320), fScale * fScreenReduction, SpriteEffects.None, 1);
            spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 270 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(527, 0, 240, 106), cTint, 0f, new Vector2(120, 58), fScale * fScreenReduction, SpriteEffects.None, 1);
            // iState selects one of three 84-pixel-tall button frames stacked in the texture, at
            // source y 120 + 84*iState: 120 idle, 204 highlighted and 288 pressed. m_iChoise is
            // checked before m_iSelected, so a pressed button shows as pressed even while it is
            // also highlighted.
            int iState;
            Vector2 vOrigin = new Vector2(158, 42);
            // m_iUSure equal to -1 means no confirmation is shown. The six buttons then sit 75
            // pixels apart, from 175 above centre to 200 below.
            if (Menu_Pause.m_iUSure == -1)
            {
                if (Menu_Pause.m_iChoise == 1)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 1)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 175 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                if (Menu_Pause.m_iChoise == 2)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 2)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 100 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                // The third button, labelled CODEX, reacts to the value -1 rather than to the next
                // number in the sequence. The ids used top to bottom are 1, 2, -1, 3, 4 and 5.
                if (Menu_Pause.m_iChoise == -1)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == -1)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 25 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                if (Menu_Pause.m_iChoise == 3)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 3)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 50 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                if (Menu_Pause.m_iChoise == 4)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 4)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 125 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                if (Menu_Pause.m_iChoise == 5)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 5)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 200 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                Vector2 vTemp = new Vector2(crPauseMenuOption[0].Width / 2, crPauseMenuOption[0].Height / 2);

                // Each label is centred by subtracting half its measured width and height from the
                // button's centre line, then moved down 2 pixels. Its alpha follows fAlpha, but
                // its size does not follow the animation.
                spriteBatch.DrawString(fontMenu, "RESUME", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESUME").X / 2, screenHeight / 2 - 175 * fScreenReduction - fontMenu.MeasureString("RESUME").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "RESTART", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESTART").X / 2, screenHeight / 2 - 100 * fScreenReduction - fontMenu.MeasureString("RESTART").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "CODEX", new Vector2(screenWidth / 2 - fontMenu.MeasureString("CODEX").X / 2, screenHeight / 2 - 25 * fScreenReduction - fontMenu.MeasureString("CODEX").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "OPTIONS", new Vector2(screenWidth / 2 - fontMenu.MeasureString("OPTIONS").X / 2, screenHeight / 2 + 50 * fScreenReduction - fontMenu.MeasureString("OPTIONS").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "MAIN MENU", new Vector2(screenWidth / 2 - fontMenu.MeasureString("MAIN MENU").X / 2, screenHeight / 2 + 125 * fScreenReduction - fontMenu.MeasureString("MAIN MENU").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "EXIT GAME", new Vector2(screenWidth / 2 - fontMenu.MeasureString("EXIT GAME").X / 2, screenHeight / 2 + 200 * fScreenReduction - fontMenu.MeasureString("EXIT GAME").Y / 2 + 2),
                   new Color(tint, fAlpha));
            }
            else
            {
                // In the confirmation layout, the button slots for ids 3 and 4, below centre at
                // +50 and +125, are reused as Yes and No. The upper rows carry plain text instead
                // of buttons.
                if (Menu_Pause.m_iChoise == 3)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 3)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 50 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                if (Menu_Pause.m_iChoise == 4)
                    iState = 2;
                else if (Menu_Pause.m_iSelected == 4)
                    iState = 1;
                else iState = 0;
                spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 + 125 * fScreenReduction), new Microsoft.Xna.Framework.Rectangle(525, 120 + 84 * iState, 316, 84), cTint, 0f, vOrigin, fScreenReduction, SpriteEffects.None, 1);

                Vector2 vTemp = new Vector2(crPauseMenuOption[0].Width / 2, crPauseMenuOption[0].Height / 2);

                spriteBatch.DrawString(fontMenu, "RESTART", new Vector2(screenWidth / 2 - fontMenu.MeasureString("RESTART").X / 2, screenHeight / 2 - 175 * fScreenReduction - fontMenu.MeasureString("RESUME").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "Are you sure?", new Vector2(screenWidth / 2 - fontMenu.MeasureString("Are you sure?").X / 2, screenHeight / 2 - 100 * fScreenReduction - fontMenu.MeasureString("RESTART").Y / 2 + 2),
                    new Color(tint, fAlpha));
                // The warning line sits 40 above centre, between the question and the Yes button,
                // rather than on the usual 75-pixel grid.
                spriteBatch.DrawString(fontMenu, "Your progress will be lost!", new Vector2(screenWidth / 2 - fontMenu.MeasureString("Your progress will be lost!").X / 2, screenHeight / 2 - 40 * fScreenReduction - fontMenu.MeasureString("CODEX").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "Yes", new Vector2(screenWidth / 2 - fontMenu.MeasureString("Yes").X / 2, screenHeight / 2 + 50 * fScreenReduction - fontMenu.MeasureString("OPTIONS").Y / 2 + 2),
                    new Color(tint, fAlpha));
                spriteBatch.DrawString(fontMenu, "No", new Vector2(screenWidth / 2 - fontMenu.MeasureString("No").X / 2, screenHeight / 2 + 125 * fScreenReduction - fontMenu.MeasureString("MAIN MENU").Y / 2 + 2),
                    new Color(tint, fAlpha));
            }
        }
    }
}
