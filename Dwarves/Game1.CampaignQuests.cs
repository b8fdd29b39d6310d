/*
 * Drives the scripted campaign. Each call advances a per-mission state machine:
 * xCampaignControls.iMissionProgress names the current step, and xCampaignControls.iTimer counts
 * calls. A step fires when the counter reaches an exact value or when a game condition holds.
 * Tutorial missions 1 to 7 run when bInTutorial is true and challenge missions 1 to 5 run
 * otherwise, both chosen by iMission. Steps play speech, steer the camera with
 * Campaign_SetAutoPilot, show tips, and push Quest objects onto lxQuestLog; later steps read the
 * first quest's completion or failure flags and branch toward Campaign_Win or Campaign_Lose. After
 * the mission step, every quest in the log is updated and removed once its fade-out counter
 * reaches 120.
 */
#region USINGZ
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion
namespace Dwarves
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Takes no arguments and returns nothing. All mission state lives in xCampaignControls and
        /// in the game's element lists, so a mission moves forward only through repeated calls.
        /// Each mission's steps form one if/else-if chain, so at most one step runs per call. A
        /// step that tests only iMissionProgress runs on the very next call after the previous step
        /// advanced it.
        /// </summary>
        private void Update_CampaignQuests()
        {
            #region IN CAMPAIGN
            // Everything below is skipped while no campaign is active, including the timer
            // increment and the quest update loop. Outside a campaign, iTimer holds still and
            // quests neither update nor fade.
            if (xCampaignControls.bCampaignActive == true)
            {
                // The increment happens before any step is tested. After a step sets iTimer to 0,
                // a later test of iTimer == 60 therefore matches on the 60th call after that
                // reset. Every timed test uses ==, not >=, so a timed step matches only on the
                // single call where the counter equals its value. Once the counter has passed that
                // value, the step waits until something sets the counter back.
                xCampaignControls.iTimer++;
                #region IN TUTORIAL
                // Tutorial and challenge missions use the same iMission numbers, and this flag
                // decides which script a number selects. For example, iMission 3 is the solidify
                // tutorial in this branch but the score challenge in the else branch further down.
                if (xCampaignControls.bInTutorial == true)
                {
                    // Mission 1 teaches camera movement and then arrows, through two quests added
                    // at progress 2 and 6.
                    if (xCampaignControls.iMission == 1)
                    {
                        #region Mission 1: Begin
                        // Progress 0 waits for the 60th call of the mission and zeroes
                        // iVoicedByCreditTimer as the welcome speech starts. The timer is not
                        // reset here, so progress 1 fires when iTimer reaches 120, which is 60
                        // calls later.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 1 Welcome");
                            xCampaignControls.iVoicedByCreditTimer = 0;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.iTimer == 120)
                        {
                            Campaign_SetSpeech("Campaign 1 Camera");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 2)
                        {
                            // One-call step: the progress bump means this branch runs exactly
                            // once. The tip and the first quest then appear together.
                            xCampaignControls.iMissionProgress++;
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_MoveCamera, "MovingAround");

                            // Every quest built in this method is tagged QuestNames.ThePurpose
                            // except "Pick and Choose", which uses PickAndChoose. The two numeric
                            // constructor arguments are 100 and 100 for every quest here.
                            Quest TL_Quest1 = new Quest("Finding Purpose", 100, 100, Quest.QuestNames.ThePurpose);

                            // One objective variable is reused for all four objectives. Each block
                            // assigns a new QuestObjective before filling it in, so each Add
                            // stores a distinct object rather than four references to the same
                            // one.
                            QuestObjective CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.SeeMapLoc;
                            CampaignQuest1Objective1.sObjectiveSummary = "Find the north eastern minerals!";
                            // Each SeeMapLoc objective holds one point in lv2AltVals. The four
                            // points are the corners (10,10), (40,10), (10,40) and (40,40) of a
                            // square, paired with the compass directions in the summaries: smaller
                            // X is west and smaller Y is north.
                            CampaignQuest1Objective1.lv2AltVals.Add(new Vector2(40, 10));

                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.SeeMapLoc;
                            CampaignQuest1Objective1.sObjectiveSummary = "Find the north western minerals!";
                            CampaignQuest1Objective1.lv2AltVals.Add(new Vector2(10, 10));

                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.SeeMapLoc;
                            CampaignQuest1Objective1.sObjectiveSummary = "Find the south eastern minerals!";
                            CampaignQuest1Objective1.lv2AltVals.Add(new Vector2(40, 40));

                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.SeeMapLoc;
                            CampaignQuest1Objective1.sObjectiveSummary = "Find the south western minerals!";
                            CampaignQuest1Objective1.lv2AltVals.Add(new Vector2(10, 40));

                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                            // The quest goes into the log only after all four objectives are
                            // attached, so the log never holds it half built.
                            xCampaignControls.lxQuestLog.Add(TL_Quest1);
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 1 Quests");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Reached when the first quest in the log reports bCompleted. Because
                            // && short-circuits, lxQuestLog[0] is read only once progress is 4,
                            // after progress 2 has added a quest. Resetting iTimer lets progress 5
                            // fire exactly 60 calls later.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 60)
                        {
                            // Hides the camera tip shown at progress 2 before the arrow speech
                            // plays. The arrow tip and quest follow on the very next call.
                            Campaign_HideTip();
                            Campaign_SetSpeech("Campaign 1 Arrows");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 6)
                        {
                            xCampaignControls.iMissionProgress++;
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_DrawArrows, "Arrow");

                            // The second tutorial quest pairs a Special objective (m1q2o1), which
                            // this method never marks complete, with a counted mining objective.
                            Quest TL_Quest2 = new Quest("Pick and Choose", 100, 100, Quest.QuestNames.PickAndChoose);

                            QuestObjective CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest2Objective1.sObjectiveSummary = "Use an Arrow to control the Digger";
                            CampaignQuest2Objective1.sObjectiveName = "m1q2o1";
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.MineMineralSquares;
                            CampaignQuest2Objective1.sObjectiveName = "m1q2o2";
                            // The summary carries {f0} and {f1} placeholders. The two values added
                            // below, 0 and then 10, follow the same first-zero-then-amount layout
                            // as the other counted objectives in this method.
                            CampaignQuest2Objective1.sObjectiveSummary = "Mine some Mineral Squares<br>({f0}/{f1})";
                            CampaignQuest2Objective1.lfAltVals.Add(0);
                            CampaignQuest2Objective1.lfAltVals.Add(10);
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest2);
                        }
                        else if (xCampaignControls.iMissionProgress == 7 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Again tests lxQuestLog[0], the oldest quest still in the log.
                            // Entries leave the log only through the fade-out loop at the end of
                            // the method. The timer reset gives progress 8 its 60-call delay.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 8 && xCampaignControls.iTimer == 60)
                        {
                            // Hides the arrow tip from progress 6. Campaign_Win then follows at
                            // progress 9 once the timer matches 60.
                            Campaign_HideTip();
                            Campaign_SetSpeech("Campaign 1 End");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 9 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_Win();
                        }
                        #endregion
                    }
                    #region Mission 2: Floods, rivers, streams
                    else if (xCampaignControls.iMission == 2)
                    {
                        // Mission 2 covers two threats in turn: water stopped with a wall, then
                        // lava stopped with a wall, then dynamite used to release the lava.
                        // Progress 0 waits for the 60th call of the mission.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 2 Welcome");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 1)
                        {
                            // The camera target is a block position, one column right of the city
                            // at row 20, scaled by ciBlockWidth. bRemoveControl is set true here
                            // and stays true until progress 6 sets it false.
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, 20) * ciBlockWidth, 15, 0.6f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.bRemoveControl = true;
                        }
                        else if (xCampaignControls.iMissionProgress == 2 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            // Waits on the camera's bInPosition flag rather than the timer, so the
                            // next speech starts only after the autopilot arrives, however long
                            // that takes.
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 3)
                        {
                            Campaign_SetSpeech("Campaign 2 Dwarf Crisis 1");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 2 Dwarf Crisis 2");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && lWaterFront.Count > 0)
                        {
                            // Progress 5 waits for lWaterFront to hold at least one entry. This
                            // ties the speech to the water actually spreading, not to elapsed
                            // time.
                            Campaign_SetSpeech("Campaign 2 Dwarf Crisis 3");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 6 && xCampaignControls.iTimer == 160)
                        {
                            // The timer has not been reset since the mission began, so this step
                            // fires on the call where the running count equals 160. Gold is set to
                            // an absolute 300, and bRemoveControl goes back to false in the same
                            // call.
                            Campaign_SetSpeech("Campaign 2 Dwarf Died");
                            xCampaignControls.iMissionProgress++;
                            resources.SetGold(300);
                            xCampaignControls.bRemoveControl = false;
                        }
                        else if (xCampaignControls.iMissionProgress == 7)
                        {
                            // Clears lWarning before the wall tip is shown. Progress 17 and 22
                            // clear the list again at their own steps.
                            lWarning.Clear();
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_BuildWalls, "Walls");
                            xCampaignControls.iMissionProgress++;

                            // The variable is named TL_Quest3, but this is the first quest of
                            // mission 2. Later steps reuse the same name for other quests; each
                            // declaration lives in its own block, so they do not clash.
                            Quest TL_Quest3 = new Quest("River of Tears", 100, 100, Quest.QuestNames.ThePurpose);

                            QuestObjective CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Place a wall to stop the water";
                            CampaignQuest3Objective1.sObjectiveName = "m2q1o1";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest3);
                        }
                        else if (xCampaignControls.iMissionProgress == 8 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Completion of the wall quest resets the timer, so the water-stopped
                            // speech at progress 9 plays 60 calls later.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 9 && xCampaignControls.iTimer == 60)
                        {
                            // Hides the wall tip shown at progress 7 as the speech plays.
                            Campaign_HideTip();
                            Campaign_SetSpeech("Campaign 2 Water Stopped");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 10)
                        {
                            // Spawns a dwarf one column right of the city at row 80. It then sets
                            // m_iDirectionOCD to 10 and m_iPreferredDirection to 2 on lDwarf[0],
                            // the first entry in the list.
                            AddElement_Dwarf(new Vector2(xCity.m_v2Position.X + 1, 80), 2);
                            lDwarf[0].m_iDirectionOCD = 10;
                            lDwarf[0].m_iPreferredDirection = 2;

                            // Removes every wall whose Y is greater than the city's Y.
                            // RemoveElement_Wall(i--) passes the current index and then decrements
                            // i, so after the loop's i++ the same index is tested again. If the
                            // removal shifts later walls down, this keeps the wall that moved into
                            // slot i from being skipped. Example: walls at 0 and 1 both qualify; 0
                            // is removed, i returns to 0, and the former index 1 is tested next.
                            for (int i = 0; i < lStoneWall.Count; i++)
                            {
                                if (lStoneWall[i].m_v2Position.Y > xCity.m_v2Position.Y)
                                    RemoveElement_Wall(i--);
                            }

                            // Same index pattern with no condition, so i never gets past 0. The
                            // loop calls RemoveElement_Dynamite(0) until lDynamite is empty,
                            // provided each call removes one entry. With three dynamites, that is
                            // three calls at index 0.
                            for (int i = 0; i < lDynamite.Count; i++)
                            {
                                RemoveElement_Dynamite(i--);
                            }
                            //cheaper arrows
                            ciCostGreenArrow = 5;
                            // Both arrow cost fields are set to 5, and nothing in this method
                            // restores them. The lower cost therefore lasts for the rest of the
                            // run.
                            ciCostGreenArrowStart = 5;

                            // Control is removed again for the lava scene and stays removed until
                            // progress 17 returns it.
                            xCampaignControls.bRemoveControl = true;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Campaign 2 Lava Crisis 1");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 12 && xCampaignControls.iTimer == 30)
                        {
                            // The camera moves to row 85, just below the dwarf spawned at row 80
                            // in the same column. This move passes 25 as its second argument where
                            // the earlier ones pass 15.
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, 85) * ciBlockWidth, 25, 0.6f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 13 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            // Resets the timer on arrival, so progress 14 plays its speech 30
                            // calls after the camera settles.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 14 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Campaign 2 Lava Crisis 2");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 15 && lLavaFront.Count > 0)
                        {
                            // Progress 15 waits for lLavaFront to be non-empty. It then resets the
                            // timer so the next speech plays 60 calls after the lava starts to
                            // spread.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 16 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 2 Lava Crisis 3");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 17)
                        {
                            // Gold is set to an absolute 1000. Control returns in the same call
                            // that the tip and the lava quest appear.
                            resources.SetGold(1000);
                            lWarning.Clear();
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_BuildWalls, "Walls");
                            xCampaignControls.bRemoveControl = false;
                            xCampaignControls.iMissionProgress++;

                            // Same block-scoped TL_Quest3 name, now for the lava wall quest "Do it
                            // again!".
                            Quest TL_Quest3 = new Quest("Do it again!", 100, 100, Quest.QuestNames.ThePurpose);

                            QuestObjective CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Place a wall to stop the lava";
                            CampaignQuest3Objective1.sObjectiveName = "m2q2o1";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest3);
                        }
                        else if (xCampaignControls.iMissionProgress == 18 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 19 && xCampaignControls.iTimer == 60)
                        {
                            // Progress 18 reset the timer, so this speech plays 60 calls after the
                            // lava wall quest completes.
                            Campaign_SetSpeech("Campaign 2 Lava Stopped With Wall");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 20)
                        {
                            // Resets the city's m_iSpawnCounter and sets
                            // xDifficulty.m_bDwarfRespawn to true before the dynamite quest.
                            // Within this mission, this step is where dwarf respawning is switched
                            // on.
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_Dynamite, "Dynamite");
                            xCampaignControls.iMissionProgress++;
                            xCity.m_iSpawnCounter = 0;
                            xDifficulty.m_bDwarfRespawn = true;

                            // Three Special objectives, m2q3o1 to m2q3o3, listed in the order
                            // place the dynamite, have a dwarf detonate it, then let the lava
                            // flow.
                            Quest TL_Quest3 = new Quest("Necessary Sacrifice", 100, 100, Quest.QuestNames.ThePurpose);

                            QuestObjective CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Place a dynamite";
                            CampaignQuest3Objective1.sObjectiveName = "m2q3o1";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                             CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Have a Dwarf blow it up";
                            CampaignQuest3Objective1.sObjectiveName = "m2q3o2";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                             CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Let the lava flow down";
                            CampaignQuest3Objective1.sObjectiveName = "m2q3o3";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest3);
                        }
                        else if (xCampaignControls.iMissionProgress == 21 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 22 && xCampaignControls.iTimer == 60)
                        {
                            // lWarning is cleared, the tip hidden and the timer reset.
                            // Campaign_Win at progress 23 therefore runs 30 calls after the end
                            // speech starts.
                            lWarning.Clear();
                            Campaign_HideTip();
                            Campaign_SetSpeech("Campaign 2 End");
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 23 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Win();
                        }
                    }
                    #endregion
                    #region Mission 3: Solidifying Rock
                    else if (xCampaignControls.iMission == 3)
                    {
                        // Mission 3 teaches solidifying rock and is the first tutorial with a
                        // losing path. Progress 0 waits longer than most, until the 180th call.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 180)
                        {
                            Campaign_SetSpeech("Campaign 3 Welcome");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 1)
                        {
                            // Same camera target as mission 2's first move: one column right of
                            // the city at row 20. Control is removed until progress 4.
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, 20) * ciBlockWidth, 15, 0.6f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.bRemoveControl = true;
                        }
                        else if (xCampaignControls.iMissionProgress == 2 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            // Resetting on arrival lets progress 3 play its speech 30 calls after
                            // the camera settles.
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Campaign 3 Explain Solidify");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 4)
                        {
                            // One-call step. It sets gold to 11500, returns control, shows the
                            // solidify tip, pulses an outline of squares and builds the quest.
                            xCampaignControls.iMissionProgress++;

                            resources.SetGold(11500);
                            xCampaignControls.bRemoveControl = false;

                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_MakeSolid, "Solidify");
                            //pulse notification
                            int iPulseTime = 50;
                            // The pulse marks 16 squares. It starts at (21,14), runs along row 13
                            // from x 22 to 29 (eight squares), then down column 30 for rows 14 to
                            // 16, then diagonally through (29,17), (28,18) and (27,19) to (27,20).
                            // Every effect uses the same duration, iPulseTime, which is 50.
                            AddDynamicEffect(new Vector2(21, 14), 0, "SolidifyPulse", iPulseTime);
                            for (int x = 22; x < 30; x++)
                                AddDynamicEffect(new Vector2(x, 13), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(30, 14), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(30, 15), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(30, 16), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(29, 17), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(28, 18), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(27, 19), 0, "SolidifyPulse", iPulseTime);
                            AddDynamicEffect(new Vector2(27, 20), 0, "SolidifyPulse", iPulseTime);

                            Quest TL_Quest3 = new Quest("Safety First", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest3Objective1 = new QuestObjective();

                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Use Solidify (CTRL+click)";
                            CampaignQuest3Objective1.sObjectiveName = "m3q1o1";
                            // Stores xCurrentGamePointlessData.iSquaresSolidified as it stands
                            // when the quest is built, not a fixed number. The objective therefore
                            // carries the solidify count from before the player's first use in
                            // this mission.
                            CampaignQuest3Objective1.lfAltVals.Add(xCurrentGamePointlessData.iSquaresSolidified);
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.TrapAny;
                            CampaignQuest3Objective1.lfAltVals.Add(0);
                            CampaignQuest3Objective1.lfAltVals.Add(1);
                            CampaignQuest3Objective1.sObjectiveSummary = "Trap the cave in rock...";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "...before a Dwarf breaks it!";
                            CampaignQuest3Objective1.sObjectiveName = "m3q1o3";
                            // The third objective also stores the solidify count at creation time,
                            // the same value the first objective received.
                            CampaignQuest3Objective1.lfAltVals.Add(xCurrentGamePointlessData.iSquaresSolidified);
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest3);
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Success and failure are separate else-if branches for progress 5,
                            // with success tested first. If the first quest has both bCompleted
                            // and bFailed set on the same call, the mission goes down the win
                            // path.
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.lxQuestLog[0].bFailed)
                        {
                            // Failure jumps straight to progress 10, skipping 6 to 9. The timer
                            // reset makes the fail speech play 120 calls later.
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.iMissionProgress = 10;
                        }
                        else if (xCampaignControls.iMissionProgress == 6 && xCampaignControls.iTimer == 180)
                        {
                            // Progress 5 reset the timer on success, so the end speech plays 180
                            // calls after the quest completes.
                            Campaign_SetSpeech("Campaign 3 End");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 7 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Win();
                        }
                        else if (xCampaignControls.iMissionProgress == 10 && xCampaignControls.iTimer == 120)
                        {
                            Campaign_SetSpeech("Campaign 3 Fail");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Lose();
                        }
                    }
                    #endregion
                    #region Mission 4: Trapping
                    else if (xCampaignControls.iMission == 4)
                    {
                        // Mission 4 repeats the trap lesson without the solidify pulse or the gold
                        // grant. It uses mission 3's success and failure split: completion moves
                        // to 3, and failure jumps to 10.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 4 Welcome");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 1)
                        {
                            // Progress advances before the quest is built. The first objective is
                            // a Special (m4q1o1) that this method never completes; the second is a
                            // TrapAny count with the values 0 and 1.
                            xCampaignControls.iMissionProgress++;
                            Quest TL_Quest1 = new Quest("Show me yer moves!", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest1Objective1.sObjectiveSummary = "Find the dangerous cave";
                            CampaignQuest1Objective1.sObjectiveName = "m4q1o1";
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.TrapAny;
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1);
                            CampaignQuest1Objective1.sObjectiveSummary = "Trap the cave in rock";
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest1);
                        }
                        else if (xCampaignControls.iMissionProgress == 2 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Completion is tested before failure, as in mission 3, so a quest
                            // flagged both ways counts as a success.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 2 && xCampaignControls.lxQuestLog[0].bFailed)
                        {
                            xCampaignControls.iMissionProgress = 10;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && xCampaignControls.iTimer == 180)
                        {
                            // The timer reset means Campaign_Win runs 30 calls after the end
                            // speech.
                            Campaign_SetSpeech("Campaign 4 End");
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Win();
                        }
                        else if (xCampaignControls.iMissionProgress == 10 && xCampaignControls.iTimer == 120)
                        {
                            Campaign_SetSpeech("Campaign 4 Fail");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Lose();
                        }
                    }
                    #endregion
                    #region Mission 5: Enemies
                    else if (xCampaignControls.iMission == 5)
                    {
                        // Mission 5 introduces enemies: two camera moves, a quest to kill two
                        // goblins, a scripted extra goblin, and a town-defence quest with a bell
                        // and a warrior.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Campaign 5 Welcome");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 1)
                        {
                            // The timer is reset here and again when the camera arrives. Progress
                            // 3 therefore counts its 240 calls from arrival, not from the start of
                            // the move.
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, 60) * ciBlockWidth, 15, 0.75f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 2 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && xCampaignControls.iTimer == 240)
                        {
                            Campaign_SetSpeech("Campaign 5 Under Attack");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 4)
                        {
                            // The second move targets the block one column and one row past the
                            // city's own position.
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, xCity.m_v2Position.Y + 1) * ciBlockWidth, 15, 0.75f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            // The speech starts on the call the camera arrives, with no timer
                            // wait.
                            Campaign_SetSpeech("Campaign 5 Warriors Explained");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 6)
                        {
                            xCampaignControls.bRemoveControl = false;
                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_DrawArrows, "Arrow");
                            xCampaignControls.iMissionProgress++;

                            Quest TL_Quest2 = new Quest("Save the Diggers", 100, 100, Quest.QuestNames.ThePurpose);

                            QuestObjective CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillMinions;
                            CampaignQuest2Objective1.sObjectiveSummary = "Kill the Goblins!";
                            // KillMinions objective with the values 0 and 2, for the two goblins
                            // named in the summary.
                            CampaignQuest2Objective1.lfAltVals.Add(0);
                            CampaignQuest2Objective1.lfAltVals.Add(2);
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);
                            xCampaignControls.lxQuestLog.Add(TL_Quest2);
                        }
                        else if (xCampaignControls.iMissionProgress == 7 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Clears txInfoBubble once the goblin quest completes. Progress 12
                            // sets the bubble again, and progress 13 clears it a second time.
                            xCampaignControls.txInfoBubble = null;
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 8 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 5 Goblins Dead");
                            // Control is removed and a Goblin is added at (25,17) in the same call
                            // as the speech. The camera moves on at the next step.
                            xCampaignControls.bRemoveControl = true;
                            xCampaignControls.iMissionProgress++;
                            AddElement_Enemy(new Vector2(25, 17), 0, "Goblin", 3);
                        }
                        else if (xCampaignControls.iMissionProgress == 9)
                        {
                            Campaign_SetAutoPilot(new Vector2(xCity.m_v2Position.X + 1, 20) * ciBlockWidth, 15, 0.75f, 0.005f);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 10 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 5 Red Goblin Appear");
                            xCampaignControls.bRemoveControl = true;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 12)
                        {
                            // Gives control back, sets gold to an absolute 300, and sets
                            // txInfoBubble to the same CallHome texture passed to
                            // Campaign_ShowTip.
                            xCampaignControls.bRemoveControl = false;
                            xCampaignControls.iMissionProgress++;
                            xCampaignControls.txInfoBubble = xTextureHandler.GUI_CampaignTips_CallHome;

                            Campaign_ShowTip(xTextureHandler.GUI_CampaignTips_CallHome, "CityMenu");
                            resources.SetGold(300);

                            // Three objectives: two Specials, m5q2o1 (ring the bell) and m5q2o2
                            // (buy a warrior), then a KillMinions count of 0 and 1.
                            Quest TL_Quest3 = new Quest("Protect the Town", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Use the Town Bell";
                            CampaignQuest3Objective1.sObjectiveName = "m5q2o1";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest3Objective1.sObjectiveSummary = "Buy a warrior";
                            CampaignQuest3Objective1.sObjectiveName = "m5q2o2";
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);

                            CampaignQuest3Objective1 = new QuestObjective();
                            CampaignQuest3Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillMinions;
                            CampaignQuest3Objective1.sObjectiveSummary = "Kill the Goblin!";
                            CampaignQuest3Objective1.lfAltVals.Add(0);
                            CampaignQuest3Objective1.lfAltVals.Add(1);
                            TL_Quest3.lxObjectives.Add(CampaignQuest3Objective1);
                            xCampaignControls.lxQuestLog.Add(TL_Quest3);
                        }
                        else if (xCampaignControls.iMissionProgress == 13 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // Two branches share progress 13, and the completion branch is tested
                            // first. If the kill objective at index 2 finishes while the bell and
                            // warrior objectives are still open, the second branch marks
                            // objectives 0 and 1 and the whole quest complete. On the next call
                            // the first branch sees bCompleted and advances, so killing the goblin
                            // alone finishes the quest.
                            xCampaignControls.txInfoBubble = null;
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 13 && xCampaignControls.lxQuestLog[0].lxObjectives[2].bCompleted)
                        {
                            xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted = true;
                            xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted = true;
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                        }
                        else if (xCampaignControls.iMissionProgress == 14 && xCampaignControls.iTimer == 60)
                        {
                            // Progress 13 reset the timer, so this speech plays 60 calls after the
                            // town quest completes.
                            Campaign_SetSpeech("Campaign 5 End");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 15 && xCampaignControls.iTimer == 120)
                        {
                            Campaign_Win();
                        }
                    }
                    #endregion
                    #region Mission 6 - Shaman
                    else if (xCampaignControls.iMission == 6)
                    {
                        // Mission 6 is the shaman lesson. Progress 0 sets progress to 1 directly
                        // and starts the camera toward lDwarf[0], so at least one dwarf must exist
                        // on the 30th call. After this chain, every mission 6 call tops gold up to
                        // five times ciCostOutpost whenever it drops below ciCostOutpost, whatever
                        // the progress.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Campaign 6 Welcome");
                            xCampaignControls.iMissionProgress = 1;
                            Campaign_SetAutoPilot(lDwarf[0].m_v2Position * ciBlockWidth, 5, 0.75f, 0.005f);
                        }
                        else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            // Resets the timer on arrival. The next step resets it once more.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 2)
                        {
                            // One-call step that only advances and resets the timer, so progress 3
                            // starts counting from zero.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && lEnemy.Count > 0)
                        {
                            // Waits until lEnemy has entries. It then removes every enemy whose
                            // m_sEnemyCategory is not "Boss" and sets m_iExpWorth to 0 on those
                            // that are. The i-- after a removal re-tests the same index, so runs
                            // of adjacent non-boss entries are all checked, while a boss lets i
                            // advance normally.
                            for (int i = 0; i < lEnemy.Count; i++)
                            {
                                if (lEnemy[i].m_sEnemyCategory != "Boss")
                                    RemoveElement_Enemy(i--);
                                else
                                    lEnemy[i].m_iExpWorth = 0;
                            }
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 120)
                        {
                            // Progress 3 reset the timer, so the first shaman speech plays 120
                            // calls after the non-boss enemies are cleared.
                            Campaign_SetSpeech("Campaign 6 First Shaman");
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && lDwarf.Count <= 2)
                        {
                            // Fires once lDwarf has two or fewer entries. After SummonMinion(0, 0,
                            // 1), the code writes to lEnemy[1] and plays the summon sound at
                            // lEnemy[0]'s position, so it expects the boss at index 0 and the
                            // summoned enemy at index 1. Both m_v2Position and m_v2BufferPosition
                            // are set to (63, 53), so the two fields hold the same point.
                            SummonMinion(0, 0, 1);
                            lEnemy[1].m_v2Position = lEnemy[1].m_v2BufferPosition = new Vector2(63, 53);
                            SoundSystem_PlaySound(lEnemy[0].m_v2Position, "BossSummon", SoundSystem.SoundCategory.MidLevelSounds);
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 6 && xCampaignControls.iTimer == 90)
                        {
                            // Ninety calls after the summon, the speech plays and bRemoveControl
                            // is set to false.
                            Campaign_SetSpeech("Campaign 6 Shaman Summon");
                            xCampaignControls.bRemoveControl = false;
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 7)
                        {
                            // Objective 0 is the Special m6q1o1 (backstab), and objective 1 is a
                            // KillShaman count of 0 and 1. The checks at progress 8 read them by
                            // these positions.
                            Quest TL_Quest1 = new Quest("The King Summons", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest1Objective1.sObjectiveSummary = "Backstab the Shaman";
                            CampaignQuest1Objective1.sObjectiveName = "m6q1o1";
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillShaman;
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1);
                            CampaignQuest1Objective1.sObjectiveSummary = "Kill the Shaman";
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest1);
                            xCampaignControls.iMissionProgress += 1;
                        }
                        else if (xCampaignControls.iMissionProgress == 8)
                        {
                            // Progress 8 resets iTimer on every call while it waits, so the timer
                            // starts from zero when it moves on. Progress 11 therefore fires 90
                            // calls after the quest completes.
                            xCampaignControls.iTimer = 0;
                            // Quest completion wins over the partial case. Only when the quest is
                            // not complete but the kill objective at index 1 is does the code mark
                            // the backstab objective failed and head for progress 9, then the loss
                            // at 10. Example: the shaman dies while objective 0 is still open, so
                            // the quest stays incomplete and the No Backstab speech plays.
                            if (xCampaignControls.lxQuestLog[0].bCompleted)
                                xCampaignControls.iMissionProgress = 11;
                            else if (xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted)
                            {
                                Campaign_SetSpeech("Campaign 6 No Backstab");
                                xCampaignControls.lxQuestLog[0].lxObjectives[0].bFailed = true;
                                xCampaignControls.iMissionProgress = 9;
                            }
                        }
                        else if (xCampaignControls.iMissionProgress == 9)
                        {
                            // Shared route toward losing, reached from progress 8 and from
                            // progress 13. It resets the timer, and progress 10 then calls
                            // Campaign_Lose 30 calls later.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 10 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_Lose();
                        }
                        else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 90)
                        {
                            // Adds a second Shaman at (4,47) and sets m_iExpWorth to 0 on the last
                            // element of lEnemy, the entry expected to be the one just added.
                            AddElement_Enemy(new Vector2(4, 47), 0, "Shaman", 1);
                            lEnemy[lEnemy.Count - 1].m_iExpWorth = 0;
                            // Writes the value 1 into abyGameMap on eight rows around the new
                            // shaman. Rows 44 and 51 get x 4 to 5; rows 45, 46, 49 and 50 get x 2
                            // to 7; rows 47 and 48 get x 1 to 8. Together they form a rounded
                            // block of 44 cells around (4,47).
                            for (int i = 0; i < 2; i++)
                                abyGameMap[4 + i, 44] = 1;
                            for (int i = 0; i < 6; i++)
                                abyGameMap[2 + i, 45] = 1;
                            for (int i = 0; i < 6; i++)
                                abyGameMap[2 + i, 46] = 1;
                            for (int i = 0; i < 8; i++)
                                abyGameMap[1 + i, 47] = 1;
                            for (int i = 0; i < 8; i++)
                                abyGameMap[1 + i, 48] = 1;
                            for (int i = 0; i < 6; i++)
                                abyGameMap[2 + i, 49] = 1;
                            for (int i = 0; i < 6; i++)
                                abyGameMap[2 + i, 50] = 1;
                            for (int i = 0; i < 2; i++)
                                abyGameMap[4 + i, 51] = 1;

                            Campaign_SetSpeech("Campaign 6 Second Shaman");
                            xCampaignControls.iMissionProgress++;
                            // Control is removed and the camera is sent to (10,47), six columns
                            // right of the new shaman. Progress 12 waits for it to arrive.
                            xCampaignControls.bRemoveControl = true;
                            xCampaignControls.iTimer = 0;
                            Campaign_SetAutoPilot(new Vector2(10, 47) * ciBlockWidth, 10, 0.85f, 0.005f);
                        }
                        else if (xCampaignControls.iMissionProgress == 12 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            Campaign_SetSpeech("Campaign 6 Second Shaman Found");
                            xCampaignControls.bRemoveControl = false;

                            // Builds the second shaman quest, which progress 13 reads by list
                            // position.
                            Quest TL_Quest2 = new Quest("Shoot To Kill", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest2Objective1 = new QuestObjective();

                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest2Objective1.sObjectiveSummary = "Build an Outpost";
                            CampaignQuest2Objective1.sObjectiveName = "m6q2o1";
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest2Objective1.sObjectiveSummary = "Level Dwarfs";
                            // The list order is Outpost, Level Dwarfs, Shoot Away Dwarfs, Kill the
                            // Shaman, while the names run m6q2o1, m6q2o3, m6q2o2. Progress 13 uses
                            // list positions, so index 1 is Level Dwarfs and index 3 is Kill the
                            // Shaman.
                            CampaignQuest2Objective1.sObjectiveName = "m6q2o3";
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                            CampaignQuest2Objective1.sObjectiveSummary = "Shoot Away Dwarfs";
                            CampaignQuest2Objective1.sObjectiveName = "m6q2o2";
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            CampaignQuest2Objective1 = new QuestObjective();
                            CampaignQuest2Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillShaman;
                            CampaignQuest2Objective1.lfAltVals.Add(0);
                            CampaignQuest2Objective1.lfAltVals.Add(1);
                            CampaignQuest2Objective1.sObjectiveSummary = "Kill the Shaman";
                            TL_Quest2.lxObjectives.Add(CampaignQuest2Objective1);

                            xCampaignControls.lxQuestLog.Add(TL_Quest2);
                            xCampaignControls.iMissionProgress += 1;

                        }
                        else if (xCampaignControls.iMissionProgress == 13 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 13)
                        {
                            // Runs only while the quest is incomplete. Killing the shaman (index
                            // 3) before Level Dwarfs (index 1) is complete marks Level Dwarfs
                            // failed and jumps to progress 9, reusing the backstab-failure route
                            // to Campaign_Lose.
                            if (xCampaignControls.lxQuestLog[0].lxObjectives[3].bCompleted
                                && xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted == false)
                            {
                                Campaign_SetSpeech("Campaign 6 No Training");
                                xCampaignControls.lxQuestLog[0].lxObjectives[1].bFailed = true;
                                xCampaignControls.iMissionProgress = 9;
                            }

                        }
                        else if (xCampaignControls.iMissionProgress == 14 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Campaign 6 End");
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 15 && xCampaignControls.iTimer == 120)
                        {
                            Campaign_Win();
                        }
                        //prevent unfun
                        if (resources.GetGold() < ciCostOutpost)
                            resources.SetGold(ciCostOutpost * 5);
                    }
                    #endregion
                    #region Mission 7 - High Score
                    else if (xCampaignControls.iMission == 7)
                    {
                        // Mission 7 is the final tutorial test, and its speech keys begin with
                        // "Tutorial" rather than "Campaign". Progress 0 sets progress to 1
                        // directly, removes control and pans to the city's own position.
                        if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                        {
                            Campaign_SetSpeech("Tutorial 7 Welcome");
                            xCampaignControls.iMissionProgress = 1;
                            Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.3f, 0.008f);
                            xCampaignControls.bRemoveControl = true;
                        }
                        else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                        {
                            // The rundown plays on arrival, control returns, and the timer resets
                            // before the quest is built on the next call.
                            Campaign_SetSpeech("Tutorial 7 Rundown");
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.bRemoveControl = false;
                        }
                        else if (xCampaignControls.iMissionProgress == 2)
                        {
                            xCampaignControls.iMissionProgress++;
                            xCampaignControls.iTimer = 0;
                            Quest TL_Quest1 = new Quest("The True Test", 100, 100, Quest.QuestNames.ThePurpose);
                            QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.MineMineralQuantity;
                            // The summary's {f0} and {f1} placeholders line up with the two values
                            // added next: 0, then 1500.
                            CampaignQuest1Objective1.sObjectiveSummary = "Mine minerals to get Gold! {f0}/{f1}";
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1500);
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.TrapWater;
                            CampaignQuest1Objective1.sObjectiveSummary = "Trap a Water Cave!";
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1);
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.TrapLava;
                            CampaignQuest1Objective1.sObjectiveSummary = "Trap a Lava Cave!";
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1);
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                            CampaignQuest1Objective1 = new QuestObjective();
                            CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillBosses;
                            CampaignQuest1Objective1.sObjectiveSummary = "Defeat a Boss!";
                            CampaignQuest1Objective1.lfAltVals.Add(0);
                            CampaignQuest1Objective1.lfAltVals.Add(1);
                            TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                            xCampaignControls.lxQuestLog.Add(TL_Quest1);
                        }
                        else if (xCampaignControls.iMissionProgress == 3 && xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            // All four objectives must finish for the quest to complete. The timer
                            // reset then gives the end speech its 60-call delay, and Campaign_Win
                            // follows 15 calls after that.
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                        {
                            Campaign_SetSpeech("Tutorial 7 End");
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 15)
                        {
                            Campaign_Win();
                        }
                    }
                    #endregion
                }
                #endregion

                #region NOT IN TUTORIAL
                #region Challenge 1
                else if (xCampaignControls.iMission == 1)
                {
                    // Reached only when bInTutorial is false. iMission 1 to 5 here select the
                    // challenge scripts, whose speech keys run from Campaign 7 to Campaign 10 and
                    // then Challenge 5. Each opens the same way: on the 30th call it pans to the
                    // city with control removed, then on arrival plays the rundown and returns
                    // control.
                    if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Campaign 7 Welcome");
                        xCampaignControls.iMissionProgress = 1;
                        Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.5f, 0.005f);
                        xCampaignControls.bRemoveControl = true;
                    }
                    else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        Campaign_SetSpeech("Campaign 7 Rundown");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                        xCampaignControls.bRemoveControl = false;
                    }
                    else if (xCampaignControls.iMissionProgress == 2)
                    {
                        // Two objectives: KillAll, and a Special "A Warrior Must Survive" named
                        // m7q1o2. This method never sets the survival objective itself.
                        xCampaignControls.iMissionProgress++;
                        xCampaignControls.iTimer = 0;
                        Quest TL_Quest1 = new Quest("The Crusade", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillAll;
                        CampaignQuest1Objective1.sObjectiveSummary = "Kill All Goblins";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        CampaignQuest1Objective1 = new QuestObjective();
                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "A Warrior Must Survive";
                        CampaignQuest1Objective1.sObjectiveName = "m7q1o2";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                    }
                    else if (xCampaignControls.iMissionProgress == 3)
                    {
                        // Success is read from the KillAll objective at index 0, not from the
                        // quest, and the quest is then marked complete here. Failure is read from
                        // the quest's bFailed. Success is tested first.
                        if (xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress = 6;
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                        }
                        else if (xCampaignControls.lxQuestLog[0].bFailed)
                        {
                            // The failure path resets the timer. The warriors-dead speech then
                            // plays 60 calls later, and Campaign_Lose runs 45 calls after that.
                            xCampaignControls.iMissionProgress = 4;
                            xCampaignControls.iTimer = 0;

                        }

                    }
                    else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                    {
                        Campaign_SetSpeech("Campaign 7 Warriors Dead");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 45)
                    {
                        Campaign_Lose();
                    }
                    else if (xCampaignControls.iMissionProgress == 6 && xCampaignControls.iTimer == 60)
                    {

                        // Writes 1 into a 5 by 5 block of abyGameMap covering x 49 to 53 and y 30
                        // to 34. It then places a Shaman at (50,31) and Goblins at (52,31),
                        // (52,32) and (51,33) inside that block, each with a particle effect. The
                        // shaman's effect is drawn at (51,32), the block's centre, not at its
                        // spawn point.
                        for (int i = 0; i < 5; i++)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                abyGameMap[49 + i, 30 + j] = 1;
                            }
                        }
                        AddElement_Enemy(new Vector2(50, 31), 2, "Shaman", 1);
                        AddParticleEffect(new Vector2(51, 32) * ciBlockWidth + v2StdOffset, "Boss Summon Explosion");
                        AddElement_Enemy(new Vector2(52, 31), 2, "Goblin", 4);
                        AddParticleEffect(new Vector2(52, 31) * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");
                        AddElement_Enemy(new Vector2(52, 32), 2, "Goblin", 4);
                        AddParticleEffect(new Vector2(52, 32) * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");
                        AddElement_Enemy(new Vector2(51, 33), 2, "Goblin", 4);
                        AddParticleEffect(new Vector2(51, 33) * ciBlockWidth + v2StdOffset, "Minion Summon Explosion");
                        xCampaignControls.bRemoveControl = true;
                        // Unlike the other autopilot targets in this method, this one adds
                        // v2StdOffset after scaling by ciBlockWidth.
                        Campaign_SetAutoPilot(new Vector2(51, 32) * ciBlockWidth + v2StdOffset, 8, 0.6f, 0.005f);
                        xCampaignControls.bRemoveControl = true;
                        xCampaignControls.iMissionProgress += 1;
                    }
                    else if (xCampaignControls.iMissionProgress == 7 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        xCampaignControls.bRemoveControl = false;
                        Campaign_SetSpeech("Campaign 7 Shaman Appear");
                        xCampaignControls.iMissionProgress += 1;
                    }
                    else if (xCampaignControls.iMissionProgress == 8)
                    {
                        // The second quest reuses the survival objective name m7q1o2 and replaces
                        // KillAll with a single KillShaman count of 0 and 1.
                        Quest TL_Quest1 = new Quest("Finish The Job", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.KillShaman;
                        CampaignQuest1Objective1.lfAltVals.Add(0);
                        CampaignQuest1Objective1.lfAltVals.Add(1);
                        CampaignQuest1Objective1.sObjectiveSummary = "Kill the Shaman";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        CampaignQuest1Objective1 = new QuestObjective();
                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "A Warrior Must Survive";
                        CampaignQuest1Objective1.sObjectiveName = "m7q1o2";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                        xCampaignControls.iMissionProgress += 1;
                    }
                    else if (xCampaignControls.iMissionProgress == 9)
                    {
                        // Same pattern as progress 3. A shaman kill at objective 0 is tested
                        // first; it marks the quest complete and jumps to 12. Quest failure goes
                        // to 10.
                        if (xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress = 12;
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                        }
                        else if (xCampaignControls.lxQuestLog[0].bFailed)
                        {
                            xCampaignControls.iMissionProgress = 10;
                            xCampaignControls.iTimer = 0;

                        }
                    }
                    else if (xCampaignControls.iMissionProgress == 10 && xCampaignControls.iTimer == 60)
                    {
                        // Same warriors-dead speech as the first failure path, followed by
                        // Campaign_Lose 30 calls later.
                        Campaign_SetSpeech("Campaign 7 Warriors Dead");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 11 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_Lose();
                    }
                    else if (xCampaignControls.iMissionProgress == 12 && xCampaignControls.iTimer == 90)
                    {
                        Campaign_SetSpeech("Campaign 7 End");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 13 && xCampaignControls.iTimer == 120)
                    {
                        #region Bonus XP
                        // Grades the challenge into xPointlessData.liChallengesCompleted at index
                        // iMission - 1, which is index 0 for this challenge. Exactly five dwarfs
                        // with at least one at level 12 or higher writes 3 outright. Otherwise,
                        // five dwarfs or three or more raise the stored grade to 2 only if it is
                        // lower, and fewer than three raise it to 1 only if lower. Example: four
                        // dwarfs with a stored 1 gives 2, and six dwarfs take the three-or-more
                        // branch, so they can earn at most 2.
                        if (lDwarf.Count == 5)
                        {
                            // iTopLevel starts at 0 and keeps the highest m_iLevel seen, so dwarfs
                            // at levels 3, 12 and 7 give 12.
                            int iTopLevel = 0;
                            for (int i = 0; i < lDwarf.Count; i++)
                            {
                                if (lDwarf[i].m_iLevel > iTopLevel)
                                    iTopLevel = lDwarf[i].m_iLevel;
                            }
                            if (iTopLevel >= 12)
                            {
                                xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;
                            }
                              else if(xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1]<2)
                                  xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                        }
                        else if (lDwarf.Count >= 3)
                        {
                           if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 2)
                                xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                        }
                        else if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 1)
                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 1;
                        #endregion
                        Campaign_Win();
                    }
                }
                #endregion
                #region Challenge 2 
                else if (xCampaignControls.iMission == 2)
                {
                    // Challenge 2 is a survival countdown. Its opening steps match challenge 1's,
                    // with different camera arguments.
                    if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Campaign 8 Welcome");
                        xCampaignControls.iMissionProgress = 1;
                        Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.3f, 0.008f);
                        xCampaignControls.bRemoveControl = true;
                    }
                    else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        Campaign_SetSpeech("Campaign 8 Rundown");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                        xCampaignControls.bRemoveControl = false;
                    }
                    else if (xCampaignControls.iMissionProgress == 2)
                    {
                        xCampaignControls.iMissionProgress++;
                        xCampaignControls.iTimer = 0;
                        Quest TL_Quest1 = new Quest("Cheating Death", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        // The summary's {t0} placeholder sits alongside one value, 11340, stored
                        // in lfAltVals[0]. Progress 3 counts this value down.
                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "Survive for {t0}";
                        CampaignQuest1Objective1.sObjectiveName = "m8q1o1";
                        CampaignQuest1Objective1.lfAltVals.Add(11340f);
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                    }
                    else if (xCampaignControls.iMissionProgress == 3)
                    {
                        // Waits for the quest's bCompleted, which this method does not set on this
                        // path. Until then, each call subtracts (int)xOptions.m_fGameSpeed from
                        // lfAltVals[0]. The cast truncates, so a speed of 1.5 subtracts 1 and any
                        // speed below 1 subtracts nothing. At a steady 1 per call, 11340 reaches 0
                        // after 11340 calls.
                        if (xCampaignControls.lxQuestLog[0].bCompleted)
                        {
                            xCampaignControls.iMissionProgress = 4;
                            xCampaignControls.iTimer = 0;
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                        }
                        else    
                            xCampaignControls.lxQuestLog[0].lxObjectives[0].lfAltVals[0] -=(int)xOptions.m_fGameSpeed;

                    }
                    else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                    {
                        Campaign_SetSpeech("Campaign 8 End");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 120)
                    {
                        #region Bonus XP
                        // Grade: an empty lHole writes 3 outright. Otherwise, gold of 1000 or more
                        // raises the stored grade to 2 if lower, and anything else raises it to 1
                        // if lower. Example: two holes and 1200 gold with a stored 3 leaves it at
                        // 3.
                        if (lHole.Count == 0)
                        {
                            xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;
                            
                        }
                        else if (resources.GetGold() >=1000)
                        {
                            if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 2)
                                xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                        }
                        else if(xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1]<1)
                            xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 1;
                        #endregion
                        Campaign_Win();
                    }
                }
                #endregion
                #region Challenge 3 
                else if (xCampaignControls.iMission == 3)
                {
                    // Challenge 3 is a score race against xCity.m_iTimeLeft. Progress 3 and 6
                    // complete its quest straight from resources.GetScore().
                    if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Campaign 9 Welcome");
                        xCampaignControls.iMissionProgress = 1;
                        Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.3f, 0.008f);
                        xCampaignControls.bRemoveControl = true;
                    }
                    else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        Campaign_SetSpeech("Campaign 9 Rundown");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                        xCampaignControls.bRemoveControl = false;
                    }
                    else if (xCampaignControls.iMissionProgress == 2)
                    {
                        xCampaignControls.iMissionProgress++;
                        xCampaignControls.iTimer = 0;
                        Quest TL_Quest1 = new Quest("Point S-Press", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        // The Special objective m9q1o1 is never marked complete itself; progress 3
                        // and 6 set the quest's bCompleted directly instead.
                        CampaignQuest1Objective1.sObjectiveSummary = "Get 30000 points before the time runs out!";
                        CampaignQuest1Objective1.sObjectiveName = "m9q1o1";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                    }
                    else if (xCampaignControls.iMissionProgress == 3)
                    {
                        // Score is checked before time: reaching 30000 completes the quest and
                        // moves to 4. Otherwise, once m_iTimeLeft is 945 or less, one of two
                        // hurry-up speeches plays and progress moves to 6. This is a <= test, so
                        // it matches the first call at or under 945. A score of 22500 or less
                        // picks the low-score speech. Example: a score of 25000 with 940 left
                        // gives the good-score speech.
                        if (resources.GetScore() >= 30000)
                        {
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                        else if (xCity.m_iTimeLeft <= 945)
                        {
                            if (resources.GetScore() <=22500)
                            {
                                Campaign_SetSpeech("Campaign 9 Hurry Up Low Score");
                                xCampaignControls.iMissionProgress = 6;
                                xCampaignControls.iTimer = 0;
                            }
                            else
                            {
                                Campaign_SetSpeech("Campaign 9 Hurry Up Good Score");
                                xCampaignControls.iMissionProgress = 6;
                                xCampaignControls.iTimer = 0;
                            }
                        }
                    }
                    else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                    {
                        // Reached from progress 3 or 6 with the timer reset, so this speech plays
                        // 60 calls after the score reaches 30000.
                        Campaign_SetSpeech("Campaign 9 Got Score");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 6 && resources.GetScore() >= 30000)
                    {
                        // After a hurry-up speech, progress 6 keeps watching the score and sends a
                        // late 30000 back to progress 4.
                        xCampaignControls.lxQuestLog[0].bCompleted = true;
                        xCampaignControls.iMissionProgress = 4;
                        xCampaignControls.iTimer = 0;
                    }

                }
                #endregion
                #region Challenge 4 
                else if (xCampaignControls.iMission == 4)
                {
                    // Challenge 4 asks for 100 non-warrior dwarfs and grades by the time left when
                    // the win step runs.
                    if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Campaign 10 Welcome");
                        xCampaignControls.iMissionProgress = 1;
                        Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.3f, 0.008f);
                        xCampaignControls.bRemoveControl = true;
                    }
                    else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        Campaign_SetSpeech("Campaign 10 Rundown");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                        xCampaignControls.bRemoveControl = false;
                    }
                    else if (xCampaignControls.iMissionProgress == 2)
                    {
                        xCampaignControls.iMissionProgress++;
                        xCampaignControls.iTimer = 0;
                        Quest TL_Quest1 = new Quest("Legion", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "Get 100 Dwarfs before the time runs out!";
                        CampaignQuest1Objective1.sObjectiveName = "m10q1o1";
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);
                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                    }
                    else if (xCampaignControls.iMissionProgress == 3)
                    {
                        // Counts every dwarf whose m_sClass is not "Warrior", so warriors do not
                        // count toward the 100. The count is rebuilt from scratch on each call.
                        int iNumDwarfs = 0;
                        for (int i = 0; i < lDwarf.Count; i++)
                        {
                            if (lDwarf[i].m_sClass != "Warrior")
                                iNumDwarfs++;
                        }
                        if ( iNumDwarfs>= 100)
                        {
                            xCampaignControls.lxQuestLog[0].bCompleted = true;
                            xCampaignControls.iMissionProgress += 1;
                            xCampaignControls.iTimer = 0;
                        }
                    }
                    else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 60)
                    {
                        Campaign_SetSpeech("Campaign 10 End");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 15)
                    {
                        #region Bonus XP
                        // Grade by xCity.m_iTimeLeft: 22680 or more writes 3; 15120 or more raises
                        // the stored grade to 2 if lower; anything else raises it to 1 if lower.
                        // Example: 18000 left with a stored 1 gives 2.
                        if (xCity.m_iTimeLeft >= 22680)
                        {
                            xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;

                        }
                        else if (xCity.m_iTimeLeft >= 15120)
                        {
                            if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 2)
                                xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 2;
                        }
                        else if (xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] < 1)
                            xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 1;
                        #endregion
                        Campaign_Win();
                    }


                }
                #endregion

                #region Challenge 5 
                else if (xCampaignControls.iMission == 5)
                {
                    // Challenge 5 sets three tiers, each needing both a time-played amount and a
                    // score, checked in order at progress 3.
                    if (xCampaignControls.iMissionProgress == 0 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Challenge 5 Welcome");
                        xCampaignControls.iMissionProgress = 1;
                        Campaign_SetAutoPilot(xCity.m_v2Position * ciBlockWidth, 5, 0.3f, 0.0016f);
                        xCampaignControls.bRemoveControl = true;
                    }
                    else if (xCampaignControls.iMissionProgress == 1 && xCampaignControls.xCameraTarget.bInPosition == true)
                    {
                        Campaign_SetSpeech("Challenge 5 Rundown");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                        xCampaignControls.bRemoveControl = false;
                    }
                    else if (xCampaignControls.iMissionProgress == 2)
                    {
                        xCampaignControls.iMissionProgress++;
                        xCampaignControls.iTimer = 0;
                        Quest TL_Quest1 = new Quest("Godspeed", 100, 100, Quest.QuestNames.ThePurpose);
                        QuestObjective CampaignQuest1Objective1 = new QuestObjective();

                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "Survive for 1 minute and get 10000 points!";
                        // All three objectives share the name "Asdasd" and store one value each in
                        // lfAltVals: 10000, 30000 and 50000. Progress 3 does not read these
                        // values; it compares against its own literals, so editing them here does
                        // not move any threshold.
                        CampaignQuest1Objective1.sObjectiveName = "Asdasd";
                        CampaignQuest1Objective1.lfAltVals.Add(10000);
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        CampaignQuest1Objective1 = new QuestObjective();
                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "Survive for 3 minutes and get 50000 points!";
                        CampaignQuest1Objective1.sObjectiveName = "Asdasd";
                        CampaignQuest1Objective1.lfAltVals.Add(30000);
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        CampaignQuest1Objective1 = new QuestObjective();
                        CampaignQuest1Objective1.enObjectiveType = QuestObjective.ObjectiveType.Special;
                        CampaignQuest1Objective1.sObjectiveSummary = "Survive for 5 minutes and get 100000 points!";
                        CampaignQuest1Objective1.sObjectiveName = "Asdasd";
                        CampaignQuest1Objective1.lfAltVals.Add(50000);
                        TL_Quest1.lxObjectives.Add(CampaignQuest1Objective1);

                        xCampaignControls.lxQuestLog.Add(TL_Quest1);
                    }
                    else if (xCampaignControls.iMissionProgress == 3)
                    {
                        // Only the first unfinished tier is tested on each call, so at most one
                        // objective completes per call. The tiers need time played 3780 with score
                        // 10000, then 11340 with 50000, then 18780 with 100000. Example: with
                        // 12000 played, a score of 60000 and nothing done yet, the first call
                        // completes tier 1 and the next completes tier 2. Tier 3 then waits for
                        // both of its thresholds.
                        if (xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted == false)
                        {
                            if (resources.m_uiTimePlayed >= 3780 && resources.GetScore()>= 10000)
                            xCampaignControls.lxQuestLog[0].lxObjectives[0].bCompleted = true;
                        }
                        else if (xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted == false)
                        {
                            if (resources.m_uiTimePlayed >= 11340 && resources.GetScore() >= 50000)
                                xCampaignControls.lxQuestLog[0].lxObjectives[1].bCompleted = true;
                        }
                        else if (xCampaignControls.lxQuestLog[0].lxObjectives[2].bCompleted == false)
                        {
                            if (resources.m_uiTimePlayed >= 18780 && resources.GetScore()>= 100000)
                            {
                                // Only the third tier completes the quest, resets the timer and
                                // advances to the end speech.
                                xCampaignControls.lxQuestLog[0].lxObjectives[2].bCompleted = true;
                                xCampaignControls.lxQuestLog[0].bCompleted = true;
                                xCampaignControls.iTimer = 0;
                                xCampaignControls.iMissionProgress += 1;
                            }
                        }
                    }
                    else if (xCampaignControls.iMissionProgress == 4 && xCampaignControls.iTimer == 30)
                    {
                        Campaign_SetSpeech("Challenge 5 End");
                        xCampaignControls.iMissionProgress += 1;
                        xCampaignControls.iTimer = 0;
                    }
                    else if (xCampaignControls.iMissionProgress == 5 && xCampaignControls.iTimer == 15)
                    {
                        // Writes grade 3 unconditionally, since this challenge has no lower
                        // grades, before calling Campaign_Win.
                        xPointlessData.liChallengesCompleted[xCampaignControls.iMission - 1] = 3;
                       Campaign_Win();
                    }


                }
                #endregion
                #endregion

                // Runs after the mission step on every call during a campaign, whichever mission
                // is active. Each quest gets Quest_Update, and any whose iFadeOut has reached 120
                // is removed. List.RemoveAt shifts later entries down, and the i-- makes the loop
                // test the entry that moved into slot i, so none is skipped. This removal is what
                // lets lxQuestLog[0] in the steps above refer to the next quest once the previous
                // one has faded.
                for (int i = 0; i < xCampaignControls.lxQuestLog.Count; i++)
                {
                    Quest_Update(xCampaignControls.lxQuestLog[i]);
                    if (xCampaignControls.lxQuestLog[i].iFadeOut >= 120)
                    {
                        xCampaignControls.lxQuestLog.RemoveAt(i--);
                    }
                }
            }
            #endregion        
        }
    }
}
