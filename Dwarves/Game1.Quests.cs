/*
 * Tracks and draws campaign quests and seeds the options menu. Quest_CheckForUpdate_Special marks
 * named Special objectives complete when an outside event reports them, and Quest_Update checks
 * one quest's objectives against live game state, then rolls them up into the quest's own
 * completed or failed flag. RenderQuests draws the quest log as a panel on the right of the
 * screen, fades out finished quests and spawns glimmer particles for newly finished objectives and
 * quests. Both Quest_Update and RenderQuests advance iFadeOut on finished quests. Options_Startup
 * copies the current settings into the options menu state.
 */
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
        /// <summary>
        /// Called after QUEST SCROLL so that this will overwrite the updated objectives that are purely named.
        /// </summary>
        void Quest_CheckForUpdate_Special(string sObjectiveName)
        {
            // Every unfinished quest in the log is scanned, so an objective name shared by several
            // quests is marked complete in each of them; finished quests are left alone.
            for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
            {
                if (xCampaignControls.lxQuestLog[i].bCompleted == false && xCampaignControls.lxQuestLog[i].bFailed == false)//NOT COMPLETE
                {
                    for (int i2 = 0; i2 < xCampaignControls.lxQuestLog[i].lxObjectives.Count; i2++)
                    {
                        QuestObjective xMyObjectiveBeingChecked = xCampaignControls.lxQuestLog[i].lxObjectives[i2];
                        // Only Special objectives match; an objective of another type with the
                        // same name is untouched. There is no check that the objective is already
                        // complete, so a repeated call for the same name marks it again.
                        if (xMyObjectiveBeingChecked.enObjectiveType == QuestObjective.ObjectiveType.Special && xMyObjectiveBeingChecked.sObjectiveName == sObjectiveName)//ACTIVE OBJECTIVE
                        {
                            xMyObjectiveBeingChecked.bCompleted = true;


                            // This name also swaps the campaign info bubble texture, and does so
                            // on every call that finds a matching unfinished quest.
                            if (sObjectiveName == "m5q2o1")//"Wait until you have acquired a Warrior, to train him to fight."
                            {
                                xCampaignControls.txInfoBubble = xTextureHandler.GUI_CampaignTips_TrainWarrior;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called every frame for active quests.
        /// </summary>
        void Quest_Update(Quest xQuest)
        {
            // A finished or failed quest is not evaluated again; it only advances its fade counter
            // in the else branch.
            if (xQuest.bCompleted == false && xQuest.bFailed == false)//NOT COMPLETE
            {
                // bQuestComplete starts true and is cleared by any objective still incomplete
                // after its check, so a quest with an empty objective list completes on the first
                // call.
                bool bQuestComplete = true;
                bool bQuestFailed = false;
                for (int i = 0; i < xQuest.lxObjectives.Count; i++)
                {
                    QuestObjective xMyObjectiveBeingChecked = xQuest.lxObjectives[i];
                    if (xMyObjectiveBeingChecked.bCompleted == false)//NOT COMPLETE
                    {
                        // A SeeMapLoc objective completes once its map location, given in tiles in
                        // lv2AltVals[0], lies on screen.
                        if (xMyObjectiveBeingChecked.enObjectiveType == QuestObjective.ObjectiveType.SeeMapLoc)//RECEIVE SCROLL
                        {
                            //Has scroll been collected
                            Vector2 v2ScrollViewPortPosition = new Vector2((v2ViewPort.X - ((screenWidth / fZoom) / 2f)), (v2ViewPort.Y - ((screenHeight / fZoom) / 2f)));
                            // Tiles are 58 world units wide, and the result is scaled by zoom into
                            // screen pixels. Example: tile (10,5), viewport corner (200,100), zoom
                            // 1 gives (580-200, 290-100) = (380,190), which is on screen for any
                            // resolution larger than that.
                            Vector2 v2PlacementPosition = new Vector2(((xMyObjectiveBeingChecked.lv2AltVals[0].X) * 58f) - (int)(v2ScrollViewPortPosition.X), ((xMyObjectiveBeingChecked.lv2AltVals[0].Y) * 58f) - (int)(v2ScrollViewPortPosition.Y)) * fZoom;
                            // The bounds are strict, so a location exactly on the left or top
                            // screen edge (0) does not count.
                            if (v2PlacementPosition.X > 0f && v2PlacementPosition.Y > 0f && v2PlacementPosition.X < screenWidth && v2PlacementPosition.Y < screenHeight)
                            {
                                xMyObjectiveBeingChecked.bCompleted = true;
                            }
                        }
                        else if (xMyObjectiveBeingChecked.enObjectiveType == QuestObjective.ObjectiveType.Special)//SPECIAL
                        {
                            if (xMyObjectiveBeingChecked.sObjectiveName == "m1q2o1")//Dwarf moves left.
                            {
                                // Only the first dwarf is checked, and a dwarf must exist. Its
                                // m_iDirectionOCD must be positive while m_iSpeedBoostOverride is
                                // zero or below.
                                if ((lDwarf.Count >= 1) && (lDwarf[0].m_iDirectionOCD > 0) && (lDwarf[0].m_iSpeedBoostOverride <= 0))
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                                // Is direction OCD presently > 0 (This is the multiplier of speed that is applied). Is it NOT currently being cast by the shaman && It has moved some.
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m2q1o1")//Flow of water is cut off.
                            {
                                // Completes as soon as no water front entries remain.
                                if (lWaterFront.Count == 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m2q2o1")//Cold lava is cleared.
                            {
                                if (lLavaFront.Count == 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m2q3o1")//Hole is confirmed.
                            {
                                // Either dynamite or a hole satisfies this. The tip is shown once,
                                // because the objective is skipped from then on.
                                if (lDynamite.Count > 0 || lHole.Count > 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;

                                    //Show second, hole tip.
                                    Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_Hole, "Holes");
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m2q3o2")//Hole is up.
                            {
                                // Unlike the previous objective, only an actual hole counts here.
                                if (lHole.Count > 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m2q3o3")//Hole covered.
                            {
                                // Both the lava front and the lava marks must be empty.
                                if (lLavaFront.Count == 0 && lLavaMark.Count == 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m3q1o1")//Squares created must be greater than X
                            {
                                // Strictly greater than the threshold in lfAltVals[0]: a threshold
                                // of 20 needs 21 solidified squares.
                                if (xMyObjectiveBeingChecked.lfAltVals[0] < xCurrentGamePointlessData.iSquaresSolidified)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m3q1o3")//Skirmish
                            {
                                // bQuestComplete here reflects only the objectives before this one
                                // in the list, so this objective completes only when every earlier
                                // objective is already complete.
                                if (bQuestComplete == true)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                                else if (lWaterFront.Count > 0)
                                {
                                    // Any water front while earlier objectives are still open
                                    // fails both the objective and the quest.
                                    xMyObjectiveBeingChecked.bFailed = true;
                                    bQuestFailed = true;

                                    // Removes every effect of type SolidifyPulse from the dynamic
                                    // effects.
                                    for (int i2 = 0; i2 < lDynamicEffects.Count; i2++)
                                    {
                                        if (lDynamicEffects[i2].m_sType == "SolidifyPulse")
                                        {
                                            lDynamicEffects.RemoveAt(i2);
                                            // Stepping the index back after RemoveAt re-checks the
                                            // element that shifted into this slot, so consecutive
                                            // matches are not skipped.
                                            i2--;
                                        }
                                    }
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m4q1o1")//Disarmed lava.
                            {
                                // A present lava front completes this objective. continue moves
                                // straight to the next objective and skips the roll-up test below,
                                // which would not fire anyway for a completed objective.
                                if (lLavaFront.Count > 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                    continue;
                                }
                                else if (resources.m_iScoreCavesDisarmed < 0)
                                {//Quest failed.
                                    // A negative disarmed-caves score fails the quest.
                                    bQuestFailed = true;
                                    bQuestComplete = false;
                                    xMyObjectiveBeingChecked.bFailed = true;
                                    // break leaves the objective loop, so objectives after this
                                    // one are not evaluated on this call; the explicit
                                    // bQuestComplete = false keeps the quest from also being
                                    // marked complete.
                                    break;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m6q1o1")//Backstab Boss Successfully.
                            {
                                // Only backstab entries whose enemy category is exactly "Boss" are
                                // considered. The enemy and dwarf are found by their stored
                                // positions.
                                for (int i2 = 0; i2 < lBackStab.Count; i2++)
                                {
                                    if (lBackStab[i2].m_sEnemyCategory == "Boss")
                                    {
                                        int iEnemy = Enemy_GetIndex(lBackStab[i2].m_v2PositionEnemy);
                                        int iDwarf = Dwarf_GetIndex(lBackStab[i2].m_v2PositionDwarf);
                                        // Directions take values 0 to 3, and (d + 2) % 4 is the
                                        // direction opposite to d. The objective completes when
                                        // the dwarf does not face opposite to the enemy. Example:
                                        // enemy direction 1 gives 3; a dwarf facing 3 does not
                                        // complete it, and a dwarf facing 1 does.
                                        if (((lEnemy[iEnemy].m_iDirection + 2) % 4) != lDwarf[iDwarf].m_iDirection)
                                        {
                                            xMyObjectiveBeingChecked.bCompleted = true;
                                        }
                                    }
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m6q2o1")//Take over an outpost.
                            {
                                if (lOutposts.Count > 0)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m6q2o3")//Build a Annex.
                            {
                                // Counts warrior dwarves for this objective; it completes at four
                                // or more.
                                int iNumWarriorsLv2OrHigher = 0;
                                for (int i2 = 0; i2 < lDwarf.Count; i2++)
                                {
                                    // The class name comparison is exact. Levels of 2 or higher
                                    // count, so a level-2 warrior is included.
                                    if (lDwarf[i2].m_sClass == "Warrior" && lDwarf[i2].m_iLevel >= 2)
                                    {
                                        iNumWarriorsLv2OrHigher++;
                                    }
                                }
                                if (iNumWarriorsLv2OrHigher >= 4)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m7q1o2")//No more warriors
                            {
                                // Losing every dwarf fails the objective and the quest. bCompleted
                                // stays false, so the roll-up below also clears bQuestComplete.
                                if (lDwarf.Count == 0)
                                {
                                    xMyObjectiveBeingChecked.bFailed = true;
                                    bQuestFailed = true;
                                }
                            }
                            else if (xMyObjectiveBeingChecked.sObjectiveName == "m8q1o1")//All Spawn Points Dissolved.
                            {
                                // lfAltVals[0] is treated as a remaining count here; zero or below
                                // completes the objective.
                                if (xMyObjectiveBeingChecked.lfAltVals[0] <= 0f)
                                {
                                    xMyObjectiveBeingChecked.bCompleted = true;
                                }
                            }
                        }
                        else if (xMyObjectiveBeingChecked.enObjectiveType == QuestObjective.ObjectiveType.KillAll)//KILL ALL
                        {
                            // A KillAll objective completes only when the enemy list is empty.
                            if (lEnemy.Count == 0)//BALANCE
                            {
                                xMyObjectiveBeingChecked.bCompleted = true;
                            }
                        }
                        else//COUNT
                        {
                            // Every other type is a counter: lfAltVals[0] holds progress and
                            // lfAltVals[1] holds the target. On completion the progress is clamped
                            // to the target, so 7 against a target of 5 is stored as 5.
                            if (xMyObjectiveBeingChecked.lfAltVals[0] >= xMyObjectiveBeingChecked.lfAltVals[1])
                            {
                                xMyObjectiveBeingChecked.bCompleted = true;
                                xMyObjectiveBeingChecked.lfAltVals[0] = xMyObjectiveBeingChecked.lfAltVals[1];
                            }
                        }
                    }
                    // Objectives completed earlier in this same call count as complete here.
                    if (xMyObjectiveBeingChecked.bCompleted == false)
                    {
                        bQuestComplete = false;
                    }
                }

                // The quest flags are only ever set here, never cleared. Once set, the quest
                // leaves evaluation on the next call.
                if (bQuestComplete == true)
                {
                    xQuest.bCompleted = true;
                }

                if (bQuestFailed == true)
                {
                    xQuest.bFailed = true;
                }
            }
            else//FADE IT OUT
            {                
                // RenderQuests also increments iFadeOut for finished quests, so when both run for
                // the same quest the counter advances twice per pair of calls.
                xQuest.iFadeOut++;
            }
        }
        /// <summary>
        /// Renders quest objective text.
        /// </summary>
        void RenderQuests()
        {
            // With an empty log nothing is drawn and no particles are spawned.
            if (xCampaignControls.lxQuestLog.Count > 0)
            {
                //Dimensions
                float fTotalWidth = 250;
                // The panel's left edge sits 250 pixels in from the right screen edge and 100
                // pixels from the top.
                float fPanelTop = 100;
                float fObjIndent = 40;
                float fQuestScale = 0.5f;
                float fObjScale = 0.75f;
                // Minimum height of an objective row: 50 × 0.75 = 37.5 pixels.
                float fObjHeight = 50f * fObjScale;
                //Position
                Vector2 v2GUIPosition = new Vector2(screenWidth - fTotalWidth, fPanelTop);
                // A vertical cursor relative to the panel top. It accumulates over every quest and
                // objective, so each quest is drawn below the previous one.
                float fStringCounter = 0f;
                //Fonts
                Color colorText = new Color(247, 166, 25);

                SpriteFont fontArial = libFonts.HighScoreInput;
                SpriteFont fontBold = fontMenu;

                // The sample string holds tall and descending letters, so its height serves as the
                // line height for quest names.
                float fSpacing = fontArial.MeasureString("ABCg").Y;
                //Render

                for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
                {
                    float fOpacity = 1f;
                    // Saved so that the quest-level particles can be spread over this quest's
                    // whole block, from its name to its last objective.
                    float fStringCounterTempStartValue = fStringCounter;

                    // Finished or failed quests fade linearly: opacity = 1 − iFadeOut/120. At 60
                    // it is 0.5, and it reaches 0 at 120.
                    if (xCampaignControls.lxQuestLog[i].bCompleted == true || xCampaignControls.lxQuestLog[i].bFailed == true)
                    {
                        xCampaignControls.lxQuestLog[i].iFadeOut++;
                        fOpacity = 1f - (xCampaignControls.lxQuestLog[i].iFadeOut / 120f);
                    }

                    float fXAdjust = 0f;
                    // Names wider than 230 pixels are shifted left by the overflow. A 260-pixel
                    // name moves 30 pixels left, so its right end stays 230 pixels into the panel.
                    if (fontArial.MeasureString(xCampaignControls.lxQuestLog[i].sName).X > fTotalWidth - 20)
                    {
                        fXAdjust = fontArial.MeasureString(xCampaignControls.lxQuestLog[i].sName).X - (fTotalWidth - 20);
                    }

                    // The info button's position is stored on the button object on every call. It
                    // sits left of the name and moves with the same overflow shift.
                    xCampaignControls.lxQuestLog[i].xQuestInfoButton.v2Position = v2GUIPosition + new Vector2((-55f * fQuestScale) - fXAdjust, fSpacing / 2 - 5f);


                    // Three 80×80 cells from the same tileset row show idle, selected and pressed
                    // states. Each is drawn centred on the stored position at half scale.
                    if (xCampaignControls.lxQuestLog[i].xQuestInfoButton.bSelected == false)//IDLE
                    {
                        spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, xCampaignControls.lxQuestLog[i].xQuestInfoButton.v2Position, new Rectangle(27, 603, 80, 80), new Color(Color.White, fOpacity), 0f, new Vector2(80, 80) / 2, fQuestScale, SpriteEffects.None, 1f);
                    }
                    else if (xCampaignControls.lxQuestLog[i].xQuestInfoButton.bDown == false)//SELECTED
                    {
                        spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, xCampaignControls.lxQuestLog[i].xQuestInfoButton.v2Position, new Rectangle(107, 603, 80, 80), new Color(Color.White, fOpacity), 0f, new Vector2(80, 80) / 2, fQuestScale, SpriteEffects.None, 1f);
                    }
                    else//MOUSE DOWN/PRESSED-IN OPTION
                    {
                        spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, xCampaignControls.lxQuestLog[i].xQuestInfoButton.v2Position, new Rectangle(187, 603, 80, 80), new Color(Color.White, fOpacity), 0f, new Vector2(80, 80) / 2, fQuestScale, SpriteEffects.None, 1f);
                    }

                    // A black shadow at 80% alpha, offset 3 pixels right and down, is drawn first;
                    // the coloured text is drawn over it.
                    spriteBatch.DrawString(fontArial, xCampaignControls.lxQuestLog[i].sName, v2GUIPosition + new Vector2(3f - fXAdjust, fStringCounter + 3), new Color(Color.Black, 0.8f * fOpacity));
                    spriteBatch.DrawString(fontArial, xCampaignControls.lxQuestLog[i].sName, v2GUIPosition + new Vector2(0f - fXAdjust, fStringCounter), new Color(colorText, fOpacity));

                    // The cursor moves down one line, to below the quest name, before its
                    // objectives are drawn.
                    fStringCounter += fSpacing;

                    for (int i2 = 0; i2 < xCampaignControls.lxQuestLog[i].lxObjectives.Count; i2++)
                    {
                        QuestObjective xObjective = xCampaignControls.lxQuestLog[i].lxObjectives[i2];
                        // The objective summary is passed through Quest_ParseObjective and then
                        // cut to fit 215 pixels (250 − 35) in the bold font.
                        string sText = Quest_ParseObjective(xObjective.sObjectiveSummary, xObjective);

                        sText = String_CutToSize(sText, (int)(fTotalWidth - 35), fontBold);

                        // An empty objective box is drawn for every objective, centred at the
                        // indent, left of the text and 12 pixels below the row top.
                        spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, v2GUIPosition + new Vector2(fObjIndent - (25f * fObjScale), fStringCounter + 12f), new Rectangle(639, 325, 50, 50), new Color(Color.White, fOpacity), 0f, new Vector2(50, 50) / 2, fObjScale, SpriteEffects.None, 1f);

                        if (xObjective.bCompleted == true || xObjective.bFailed == true)
                        {
                            // fRed is passed to AddParticleEffect as 1 for failed objectives and 0
                            // for completed ones.
                            float fRed = 0f;
                            if (xObjective.bFailed == true)
                            {
                                fRed = 1f;
                            }

                            // Glimmer runs while iCompleteGlimmer is below 50. Particles spawn on
                            // even values only, giving 25 particles at random points inside the
                            // 37.5-pixel box.
                            if (xObjective.iCompleteGlimmer < 50)
                            {
                                if (xObjective.iCompleteGlimmer % 2 == 0)
                                {
                                    Vector2 v2Location = v2GUIPosition + new Vector2(fObjIndent - (25f * fObjScale), fStringCounter + 12f) - (new Vector2(50, 50) / 2 * fObjScale);
                                    v2Location.X += (float)randomizer.NextDouble() * 50f * fObjScale;
                                    v2Location.Y += (float)randomizer.NextDouble() * 50f * fObjScale;
                                    AddParticleEffect(v2Location, "Quest Glimmer", fRed, 0, 0);
                                }
                                // The counter is advanced here, during drawing, so the glimmer's
                                // length is measured in calls to RenderQuests.
                                xObjective.iCompleteGlimmer++;
                            }


                            // A completed objective gets one overlay cell over its box, and a
                            // failed one gets a different cell.
                            if (xObjective.bFailed == false)
                            {
                                spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, v2GUIPosition + new Vector2(fObjIndent - (25f * fObjScale), fStringCounter + 12f), new Rectangle(700, 322, 50, 50), new Color(Color.White, fOpacity), 0f, new Vector2(50, 50) / 2, fObjScale, SpriteEffects.None, 1f);
                            }
                            else
                            {
                                spriteBatch.Draw(xTextureHandler.GUI_Campaign_InfoTileset, v2GUIPosition + new Vector2(fObjIndent - (25f * fObjScale), fStringCounter + 12f), new Rectangle(700, 272, 50, 50), new Color(Color.White, fOpacity), 0f, new Vector2(50, 50) / 2, fObjScale, SpriteEffects.None, 1f);
                            }

                        }

                        spriteBatch.DrawString(fontBold, sText, v2GUIPosition + new Vector2(fObjIndent + 3, fStringCounter + 3), new Color(Color.Black, 0.8f * fOpacity));
                        spriteBatch.DrawString(fontBold, sText, v2GUIPosition + new Vector2(fObjIndent, fStringCounter), new Color(colorText, fOpacity));

                        // Each row advances by the wrapped text's measured height, or at least
                        // 37.5 pixels. A short summary still leaves room for the box icon.
                        if (fontBold.MeasureString(sText).Y > fObjHeight)
                        {
                            fStringCounter += fontBold.MeasureString(sText).Y;
                        }
                        else
                        {
                            fStringCounter += fObjHeight;
                        }

                    }

                    // Quest-level glimmer uses its own counter on the quest, separate from the
                    // objectives' counters.
                    if (xCampaignControls.lxQuestLog[i].bCompleted == true || xCampaignControls.lxQuestLog[i].bFailed == true)
                    {
                        if (xCampaignControls.lxQuestLog[i].iCompleteGlimmer < 50)
                        {
                            // Every fourth count spawns a burst, so counts 0, 4, …, 48 give 13
                            // bursts of five particles.
                            if (xCampaignControls.lxQuestLog[i].iCompleteGlimmer % 4 == 0)
                            {
                                Vector2 v2QuestPosition = v2GUIPosition + new Vector2(0, fStringCounterTempStartValue);
                                float fRed = 0f;
                                if (xCampaignControls.lxQuestLog[i].bFailed == true)
                                {
                                    fRed = 1f;
                                }

                                // X ranges from −50 to 200 relative to the panel edge. Y ranges
                                // over the height this quest's block just used, from its start
                                // value to the current cursor.
                                AddParticleEffect(v2QuestPosition + new Vector2((float)randomizer.NextDouble() * fTotalWidth - 50f, (float)randomizer.NextDouble() * (fStringCounter - fStringCounterTempStartValue)), "Quest Glimmer", fRed, 0, 0);
                                AddParticleEffect(v2QuestPosition + new Vector2((float)randomizer.NextDouble() * fTotalWidth - 50f, (float)randomizer.NextDouble() * (fStringCounter - fStringCounterTempStartValue)), "Quest Glimmer", fRed, 0, 0);
                                AddParticleEffect(v2QuestPosition + new Vector2((float)randomizer.NextDouble() * fTotalWidth - 50f, (float)randomizer.NextDouble() * (fStringCounter - fStringCounterTempStartValue)), "Quest Glimmer", fRed, 0, 0);
                                AddParticleEffect(v2QuestPosition + new Vector2((float)randomizer.NextDouble() * fTotalWidth - 50f, (float)randomizer.NextDouble() * (fStringCounter - fStringCounterTempStartValue)), "Quest Glimmer", fRed, 0, 0);
                                AddParticleEffect(v2QuestPosition + new Vector2((float)randomizer.NextDouble() * fTotalWidth - 50f, (float)randomizer.NextDouble() * (fStringCounter - fStringCounterTempStartValue)), "Quest Glimmer", fRed, 0, 0);
                            }
                            xCampaignControls.lxQuestLog[i].iCompleteGlimmer++;
                        }
                    }

                }
            }
        }







        //OPTIONS
        void Options_Startup()
        {
            // Every menu selection level is reset to its first entry on entry.
            Menu_Options.m_iSelectedLv1 = 0;
            Menu_Options.m_iSelectedLv2 = 0;
            Menu_Options.m_iSelectedLv3 = 0;
            Menu_Options.m_bColorblind = xOptions.m_bColorblind;
            // The fullscreen state is read from the graphics device manager, while the other three
            // toggles come from the stored options.
            Menu_Options.m_bFullscreen = graphics.IsFullScreen;
            Menu_Options.m_bUseCarnivalTiles = xOptions.m_bUseCarnivalTiles;
            Menu_Options.bLeftHandedMouse = xOptions.m_bLeftHanded;
            
            // The first supported display mode whose width and height equal the current screen
            // size becomes the selected resolution. If none matches, m_iResolutionChoise keeps
            // whatever value it held before.
            for (int i = 0; i < lxSupportedDisplayModes.Count; i++)
            {
                if (lxSupportedDisplayModes[i].Width == screenWidth && lxSupportedDisplayModes[i].Height == screenHeight)
                {
                    Menu_Options.m_iResolutionChoise = i;
                    break;
                }
            }
        }
    }
}
