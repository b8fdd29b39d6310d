/*
 * Game1 members that set up a tower-defense level, run a scripted tutorial, handle the campaign's
 * speech, info-bubble and win/loss screens, and steer the camera to a target. They all work on
 * shared Game1 state: v2ViewPort (the world pixel at the screen centre), fZoom, and the mouse and
 * key flags in xPlayerInteraction, which several of them read and also overwrite to consume or
 * fake input. The tutorial moves forward through xTutorial.iProgressA, one step per call. In its
 * takeover phase it moves a simulated cursor and presses the button itself. The win and loss
 * screens note the button under a held mouse and act on it when the button is released. The camera
 * autopilot is armed with Campaign_SetAutoPilot and then moved by Campaign_UpdateAutoPilot on each
 * call until it reports that it is in position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {	
        #region uGLY tOWER ShIT
        /// <summary>
        /// Sets up a tower-defense run: build costs, wave scaling, city stats and, for level 1
        /// only, the map, gold, camera, digger dwarf and a spawn sign with its enemy orders.
        /// </summary>
        public void TowerDefense_Generation()
		{
			// The wave-one warning is shown only when bTowerExplained is already set.
			if(xTowerDefense.bTowerExplained) AddElement_Warning(new Vector2(30, 30), 2, "Wave One! Use your Digger wisely to create the Perfect Maze!", Color.Red);
			
			ciCostSolidify = 1333337;
			ciCostGreenArrowStart = 0;
			ciCostGreenArrow = 5;
			ciCostStoneWall = 75;
			
			xTowerDefense.fHPIncrease = 1.4f;
			xTowerDefense.fSpeedIncrease = 1.0f;
			xTowerDefense.bHighHPWave = false;
			xTowerDefense.bHighSpeedWave = false;
			xTowerDefense.bHasSpikeTower = false;
			xTowerDefense.iWave = 1;

			xOptions.m_fSpeedUpMultiplier = 15.0f;
			xCity.m_iMaxWarriors = 0;
			// Multiplies the city's current HP by 7 and uses the result as both current and
			// maximum HP, so the city starts at full health. For example, 100 HP becomes 700/700.
			xCity.m_iMaxHP = xCity.m_iHP *= 7;
			if(xTowerDefense.iLevel == 1)
			{
				// The level-1 block below runs after the shared wave settings above, so it can
				// change the playfield and spawns on top of them.
				xDifficulty.m_enTime = Difficulty.TimeSetting.Endless;
				ChangePlayfieldSize(100, 100);
				ciWarriorSpawn = 0;    
				// The spawn counter is loaded with the same delay value so that it begins from the
				// full delay.
				ciDwarfSpawnDelay = 2000000000;
				xCity.m_iSpawnCounter = ciDwarfSpawnDelay;
				xCity.m_v2Position = new Vector2(50,50);
				resources.SetGold(1000);
				fZoom = 0.5f;
				// The digger and the spawn sign share this tile, so enemies enter where the player
				// starts digging.
				Vector2 v2Tower = new Vector2(30, 30);
				
				TowerDefense_SpawnDiggerDwarf(v2Tower);
				
				// The orders are kept in list order. The sign below holds 17 of them, built from
				// the constructor arguments as written.
				List<SpawnSign.Order> xOrders = new List<SpawnSign.Order>();
				xOrders.Add(new SpawnSign.Order(300, "Goblin", 1, 3, 30 ));
				xOrders.Add(new SpawnSign.Order(300, "Goblin", 1, 3, 30 ));
				xOrders.Add(new SpawnSign.Order(600, "Goblin", 1, 5, 40 ));
				xOrders.Add(new SpawnSign.Order(500, "Goblin", 1, 2, 40 ));
				xOrders.Add(new SpawnSign.Order(600, "SmallSpider", 1, 3, 25 ));
				xOrders.Add(new SpawnSign.Order(400, "Goblin", 2, 2, 40 ));
				xOrders.Add(new SpawnSign.Order(400, "Goblin", 3, 2, 40 ));
				xOrders.Add(new SpawnSign.Order(600, "Goblin", 2, 3, 40 ));
				xOrders.Add(new SpawnSign.Order(600, "SmallSpider", 1, 5, 25 ));
				xOrders.Add(new SpawnSign.Order(600, "Goblin", 2, 4, 40 ));
				xOrders.Add(new SpawnSign.Order(600, "SmallSpider", 1, 4, 25 ));
				xOrders.Add(new SpawnSign.Order(600, "Spider", 1, 0, 40 ));
				xOrders.Add(new SpawnSign.Order(400, "Goblin", 2, 2, 40 ));
				xOrders.Add(new SpawnSign.Order(400, "Goblin", 2, 2, 40 ));
				xOrders.Add(new SpawnSign.Order(400, "SmallSpider", 1, 5, 30 ));
				xOrders.Add(new SpawnSign.Order(400, "SmallSpider", 1, 7, 30 ));
				xOrders.Add(new SpawnSign.Order(400, "Spider", 1, 2, 50 ));
				xTowerDefense.lxSpawnSigns.Add(new SpawnSign(v2Tower, xOrders));

				// This is called only after the sign has been added to lxSpawnSigns, so the wave
				// count is taken with this level's orders in place.
				xTowerDefense.CalculateWaveEnemyCount();
			}
		}
		
		
		#endregion

		/// <summary>
		/// Converts a screen pixel to a world pixel, truncated to whole pixels. The screen's
		/// top-left is at v2ViewPort minus half the screen divided by zoom. For example, at
		/// 1280x720, zoom 0.5 and viewport (1000,800), screen point (640,360) gives 1000 - 1280 +
		/// 1280 = 1000, so the screen centre maps to the viewport.
		/// </summary>
		private Vector2 GetTruePosition(Vector2 p_v2Pos)
        {
            return new Vector2((int)(v2ViewPort.X - screenWidth * 0.5f / fZoom + p_v2Pos.X / fZoom),
                                (int)(v2ViewPort.Y - screenHeight * 0.5f / fZoom + p_v2Pos.Y / fZoom));
        }
		/// <summary>
		/// Picks one entry of Enum.GetValues at random. Random.Next excludes its upper bound, so
		/// every index from 0 to Length-1 can be picked.
		/// </summary>
		public T RandomEnum<T>() {
			T[] array = (T[])Enum.GetValues(typeof(T));
			return array[randomizer.Next(0, array.Length)];
		}

		/// <summary>
		/// Returns true when the position lies inside the map: X is checked against dimension 0 and
		/// Y against dimension 1. Fractions count as inside while they are below the length, so
		/// 99.5 passes on a 100-wide map but -0.5 fails.
		/// </summary>
		private bool Array_BoundCheck(byte[,] abyMap, Vector2 v2Pos)
		{
			if(v2Pos.X < 0) return false;
			if(v2Pos.Y < 0) return false;
			int iMaxX = abyMap.GetLength(0);
			int iMaxY = abyMap.GetLength(1);
			if(v2Pos.X >= iMaxX) return false;
			if(v2Pos.Y >= iMaxY) return false;
			return true;
		}
			
        #region Tutorial

        /// <summary>
        /// Runs once per frame while the tutorial is active. It fades the objective panel, steps
        /// the Basic_I script through iProgressA and, while bTakeOver is set, moves the cursor,
        /// zoom and viewport itself.
        /// </summary>
        private void Tutorial_UpdateInput()
        {

            #region gui appearance
            //tutorial objectives
            if (xTutorial.iCurrentObjectives > 0 && xTutorial.fObjectiveOpacity < 1f)
                xTutorial.fObjectiveOpacity += 0.02f;
            else if (xTutorial.iCurrentObjectives == 0 && xTutorial.fObjectiveOpacity > 0f)
            {
                xTutorial.fObjectiveOpacity -= 0.02f;
                if (xTutorial.fObjectiveOpacity < 0f) xTutorial.fObjectiveOpacity = 0f;
            }

            #endregion

            #region purgatory stuff
            if (xTutorial.eTutorialLevel == Tutorial.TutorialLevel.Basic_I)
            {
                // Step 0 shows the first message and waits 50 calls. It then records the viewport
                // and zoom as baselines and opens three objectives.
                if (xTutorial.iProgressA == 0)
                {
                    xTutorial.sTutorialText = String_CutToSize(xTutorial.xTextLibrary.sTutorial_BasicI_Message1, 580, font);
                    xTutorial.iDelay += 1;
                    if (xTutorial.iDelay == 50)
                    {
                        xTutorial.iDelay = 0;
                        xTutorial.v2ObjectiveHelper = v2ViewPort;
                        xTutorial.fObjectiveHelper1 = fZoom;
                        xTutorial.iProgressA += 1;
                        xTutorial.iCurrentObjectives = 3;
                        xTutorial.bObjectiveCompleted[0] = false;
                        xTutorial.bObjectiveCompleted[1] = false;
                        xTutorial.bObjectiveCompleted[2] = false;
                        xTutorial.sObjectiveDescription[0] = "Scroll the fuck in!";
                        xTutorial.sObjectiveDescription[1] = "Scroll the fuck out!";
                        xTutorial.sObjectiveDescription[2] = "Move your ass, bitch!";
                    }
                }
                else if (xTutorial.iProgressA == 1)
                {

                    xTutorial.sTutorialText = String_CutToSize(xTutorial.xTextLibrary.sTutorial_BasicI_Message2, 580, font);

                    // The zoom baseline is overwritten at the end of every call in this step, so
                    // the zoom objectives compare with the previous frame. Any single frame of
                    // zooming in or out ticks the matching box. The viewport is compared with the
                    // snapshot taken in step 0 instead.
                    if (xTutorial.bObjectiveCompleted[0] == false && fZoom > xTutorial.fObjectiveHelper1)
                        xTutorial.bObjectiveCompleted[0] = true;
                    if (xTutorial.bObjectiveCompleted[1] == false && fZoom < xTutorial.fObjectiveHelper1)
                        xTutorial.bObjectiveCompleted[1] = true;
                    if (xTutorial.bObjectiveCompleted[2] == false && v2ViewPort != xTutorial.v2ObjectiveHelper)
                        xTutorial.bObjectiveCompleted[2] = true;
                    if (xTutorial.bObjectiveCompleted[0] && xTutorial.bObjectiveCompleted[1] && xTutorial.bObjectiveCompleted[2])
                        xTutorial.iProgressA += 1;
                    xTutorial.fObjectiveHelper1 = fZoom;

                }
                else if (xTutorial.iProgressA == 2)
                {
                    // Step 2 lasts only one call: it shows the third message, hides the objectives
                    // and hands control to the takeover block below at step 3.
                    xTutorial.sTutorialText = String_CutToSize(xTutorial.xTextLibrary.sTutorial_BasicI_Message3, 580, font);
                    xTutorial.iProgressA += 1;
                    xTutorial.bTakeOver = true;
                    xTutorial.iCurrentObjectives = 0;
                }
            }
            #endregion

            #region takeover stuff

            if (xTutorial.bTakeOver)
            {
                // A zero v2GoToTile means there is no cursor target, and fTargetZoom 0 means the
                // zoom is left alone. Each step sets only what it needs.
                Vector2 v2TargetTile = Vector2.Zero;
                Vector2 v2GoToTile = Vector2.Zero;
                int iSpeed = 3;
                float fTargetZoom = 0f;
                float fZoomSpeed = 0.05f;
                bool bDoScroll = false;
                if (xTutorial.eTutorialLevel == Tutorial.TutorialLevel.Basic_I)
                {
                    if (xTutorial.iProgressA == 3)
                    {
                        // Step 3 scrolls and zooms toward tile city+(1,4) and moves the cursor to
                        // it. On arrival it presses and holds the left button.
                        v2TargetTile = xCity.m_v2Position + new Vector2(1, 4);
                        v2GoToTile = Tutorial_ConvertScreenCoord(v2TargetTile, true);
                        fTargetZoom = 0.6f;
                        sDebug1 = v2GoToTile.ToString() + fTargetZoom;
                        bDoScroll = true;
                        if (xTutorial.bAtTarget)
                        {
                            xTutorial.iProgressA += 1;
                            xPlayerInteraction.m_bLeftMouseDown = true;
                            xPlayerInteraction.m_bLeftMouse = true;
                            // Clearing the target skips cursor movement for the rest of this
                            // frame, so the press lands exactly on the tile.
                            v2GoToTile = Vector2.Zero;
                            xTutorial.bAtTarget = false;
                        }

                    }
                    else if (xTutorial.iProgressA == 4)
                    {
                        // Step 4 drags the held cursor to city+(5,4) without zooming or scrolling.
                        v2TargetTile = xCity.m_v2Position + new Vector2(5, 4);
                        v2GoToTile = Tutorial_ConvertScreenCoord(v2TargetTile, true);
                        if (xTutorial.bAtTarget)
                        {
                            // Reaching the second tile moves progress on to 5, where the held
                            // mouse is released after a delay.
                            xTutorial.iProgressA = 5;
                            xTutorial.iDelay = 0;
                        }
                    }
                    else if (xTutorial.iProgressA == 5)
                    {
                        xTutorial.iDelay += 1;
                        // After 60 calls the button is released, the hardware cursor is moved to
                        // the simulated position, and the player gets control back.
                        if (xTutorial.iDelay == 60)
                        {
                            xPlayerInteraction.m_bLeftMouseUp = true;
                            xPlayerInteraction.m_bLeftMouse = false;
                            xTutorial.iDelay = 0;
                            xTutorial.iProgressA += 1;
                            Mouse.SetPosition((int)xPlayerInteraction.m_v2MousePos.X, (int)xPlayerInteraction.m_v2MousePos.Y);
                            xTutorial.bTakeOver = false;
                        }
                    }
                }
                // Zoom moves by fZoomSpeed per call and snaps to the target once it is within one
                // step. For example, 0.5 goes to 0.55 and then snaps to 0.6.
                if (fTargetZoom != 0f)
                {
                    if (fZoom < fTargetZoom)
                    {
                        if (fZoom < fTargetZoom - fZoomSpeed)
                            fZoom += fZoomSpeed;
                        else fZoom += fTargetZoom - fZoom;
                    }
                    else if (fZoom > fTargetZoom)
                    {
                        if (fZoom > fTargetZoom + fZoomSpeed)
                            fZoom -= fZoomSpeed;
                        else fZoom -= fZoom - fTargetZoom;
                    }
                }
                // The target is rounded to whole pixels so the integer-truncated mouse comparisons
                // below can meet it.
                v2GoToTile.X = (float)Math.Round(v2GoToTile.X);
                v2GoToTile.Y = (float)Math.Round(v2GoToTile.Y);
                if (v2GoToTile != Vector2.Zero)
                {
                    // The direction is worked out once per call, and the cursor takes up to iSpeed
                    // unit steps along it.
                    Vector2 v2Direction = v2GoToTile - xPlayerInteraction.m_v2MousePos;
                    v2Direction.Normalize();
                    for (int i = 0; i < iSpeed; i++)
                    {
                        // bAtTarget is set again at the start of each step and cleared if either
                        // axis still differs. After the loop it reflects the last step only.
                        xTutorial.bAtTarget = true;
                        if ((int)xPlayerInteraction.m_v2MousePos.X < v2GoToTile.X)
                        {
                            xPlayerInteraction.m_v2MousePos.X += v2Direction.X;
                            xTutorial.bAtTarget = false;
                        }
                        else if ((int)xPlayerInteraction.m_v2MousePos.X > v2GoToTile.X)
                        {
                            xPlayerInteraction.m_v2MousePos.X += v2Direction.X;
                            xTutorial.bAtTarget = false;
                        }
                        if ((int)xPlayerInteraction.m_v2MousePos.Y < v2GoToTile.Y)
                        {
                            xPlayerInteraction.m_v2MousePos.Y += v2Direction.Y;
                            xTutorial.bAtTarget = false;
                        }
                        else if ((int)xPlayerInteraction.m_v2MousePos.Y > v2GoToTile.Y)
                        {
                            xPlayerInteraction.m_v2MousePos.Y += v2Direction.Y;
                            xTutorial.bAtTarget = false;
                        }
                    }
                    if (bDoScroll)
                    {
                        // The viewport follows the target tile's pixel position, tile times
                        // ciBlockWidth, by 1 pixel per axis per step, so up to 3 pixels per call.
                        for (int i = 0; i < iSpeed; i++)
                        {
                            if (v2ViewPort.X > v2TargetTile.X * ciBlockWidth) v2ViewPort.X -= 1;
                            else if (v2ViewPort.X < v2TargetTile.X * ciBlockWidth) v2ViewPort.X += 1;
                            if (v2ViewPort.Y > v2TargetTile.Y * ciBlockWidth) v2ViewPort.Y -= 1;
                            else if (v2ViewPort.Y < v2TargetTile.Y * ciBlockWidth) v2ViewPort.Y += 1;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Turns tile coordinates into screen pixels. It multiplies by ciBlockWidth, subtracts the
        /// screen's world top-left, adds v2StdOffset when asked for the tile centre, and then
        /// scales by zoom. This is the inverse of GetTruePosition, apart from truncation and tile
        /// units.
        /// </summary>
        private Vector2 Tutorial_ConvertScreenCoord(Vector2 p_v2Pos, bool p_bOffsetToCenter)
        {
            Vector2 v2Target = new Vector2(p_v2Pos.X * ciBlockWidth - (v2ViewPort.X - screenWidth * 0.5f / fZoom), p_v2Pos.Y * ciBlockWidth - (v2ViewPort.Y - screenHeight * 0.5f / fZoom));

            if (p_bOffsetToCenter)
                v2Target += v2StdOffset;
            v2Target *= fZoom;

            return v2Target;
        }
        #endregion

        #region campaign interface & movement

        #region edited

        /// <summary>
        /// Handles input during campaign speech. It does nothing while a menu fade-out is running,
        /// meaning iMenuFadeOut is not -1.
        /// </summary>
        private void Interface_CampaignText()
        {
            if (this.iMenuFadeOut != -1)
                return;

            // A timer value of -1 means the voiced-by credit is off. From 0 or more it counts up
            // once per call and switches itself off at 600.
            if (xCampaignControls.iVoicedByCreditTimer >= 0)
            {
                xCampaignControls.iVoicedByCreditTimer += 1;
                if (xCampaignControls.iVoicedByCreditTimer >= 600)
                    xCampaignControls.iVoicedByCreditTimer = -1;
            }

            // Hit box of the 48x48 sound button. At 1280x720 its top-left is (973,420).
            Vector2 v2Pos = new Vector2(screenWidth / 2 + 333, screenHeight - screenHeight / 4 - 120);
            if (xPlayerInteraction.m_v2MousePos.X >= v2Pos.X && xPlayerInteraction.m_v2MousePos.X <= v2Pos.X + 48 &&
                xPlayerInteraction.m_v2MousePos.Y >= v2Pos.Y && xPlayerInteraction.m_v2MousePos.Y <= v2Pos.Y + 48)
                xCampaignControls.bHoverSoundOff = true;
            else
                xCampaignControls.bHoverSoundOff = false;

            //advance speech
            if (xCampaignControls.bHoverSoundOff == false)
            { 
                // Enter or a left click outside the sound button advances the speech. Return stops
                // the escape branch from firing in the same frame.
                if (xPlayerInteraction.m_bEnterButtonDown || xPlayerInteraction.m_bLeftMouseDown)
                {
                    Campaign_AdvanceSpeech();
                    return;
                }
                else if (xPlayerInteraction.m_bEscapeDown)
                {
                    // Escape ends the speech, starts a 1000 fade-out, cuts the voice and hides the
                    // credit.
                    xCampaignControls.bInSpeech = false;
                    this.iMenuFadeOut = 1000;
                    xSoundSystem.InterruptVoiceCue();
                    xCampaignControls.iVoicedByCreditTimer = -1;
                    return;
                }
            }
            else
            {
                if (xPlayerInteraction.m_bLeftMouseDown)
                {
                    // A click on the sound button toggles voice playback. Turning it off also
                    // stops the cue that is playing.
                    xCampaignControls.bPlayVoice = !xCampaignControls.bPlayVoice;
                    if (xCampaignControls.bPlayVoice == false) xSoundSystem.InterruptVoiceCue();
                }
            }
        }

        /// <summary>
        /// Handles clicks on the campaign info bubble while one is shown. Each handled click clears
        /// its input flag and returns, so the click is consumed.
        /// </summary>
        private void Interface_Campaign()
        {
            #region mouse control, close infobubble
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;
            float fSizeX = 350 * fScaleVs1280p;
            float fSizeY = 260 * fScaleVs1280p;
            Vector2 v2Pos = new Vector2(195, 190) * fScaleVs1280p;
            // The bubble is 350x260 centred on (195,190), all scaled by fScaleVs1280p.
            if (xCampaignControls.txInfoBubble != null && v2Mouse.X > v2Pos.X - fSizeX / 2 && v2Mouse.X < v2Pos.X + fSizeX / 2
                && v2Mouse.Y > v2Pos.Y - fSizeY / 2 && v2Mouse.Y < v2Pos.Y + fSizeY / 2)
            {
                // The corner is moved to the bubble's top-left so the close box can be measured
                // from it: 5 to 45 across and 5 to 40 down.
                v2Pos -= new Vector2(fSizeX / 2, fSizeY / 2);
                if (v2Mouse.X > v2Pos.X + 5 * fScaleVs1280p && v2Mouse.X < v2Pos.X + 45 * fScaleVs1280p
                    && v2Mouse.Y > v2Pos.Y + 5 * fScaleVs1280p && v2Mouse.Y < v2Pos.Y + 40 * fScaleVs1280p)
                {
                    xCampaignControls.bInfoCloseHover = true;
                    // bInfoCloseDown follows the held button for the pressed look, but the bubble
                    // closes only on release.
                    if (xPlayerInteraction.m_bLeftMouse) xCampaignControls.bInfoCloseDown = true;
                    else xCampaignControls.bInfoCloseDown = false;

                    if (xPlayerInteraction.m_bLeftMouseUp)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;
                        xPlayerInteraction.m_bArrowDrag = false;
                        xCampaignControls.txInfoBubble = null; //close me
                        return;
                    }
                }
                else
                {
                    // A left press elsewhere on the bubble switches to game state 3 and points the
                    // codex at the bubble's path. A right press closes the bubble.
                    if (xPlayerInteraction.m_bLeftMouseDown)
                    {
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        xGamestateFade.SwitchState(3);
                        xCodexControls.SetCursor(xCampaignControls.sInfoBubbleCodexPath);
                        xPlayerInteraction.m_bArrowDrag = false;
                        return;
                    }
                    else if (xPlayerInteraction.m_bRightMouseDown)
                    {
                        xPlayerInteraction.m_bLeftMouseUp = false;
                        xPlayerInteraction.m_bArrowDrag = false;
                        xCampaignControls.txInfoBubble = null; //close me
                        return;
                    }

                    // This is reached only when no click was handled.
                    xCampaignControls.bInfoCloseHover = false;
                }
            }
            else
            {
                xCampaignControls.bInfoCloseHover = false;
                xCampaignControls.bInfoCloseDown = false;
            }
            #endregion
        }

        /// <summary>
        /// Win screen. Three 160x40 buttons sit at half height plus 200: 1 (Next Mission) on the
        /// left, 3 (Restart) in the centre and 2 (Campaign Select) on the right.
        /// </summary>
        private void Interface_CampaignWin()
        {
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;

            Vector2 v2Select = new Vector2(screenWidth / 2 - 175, screenHeight / 2 + 200);
            xCampaignControls.iWinLoseSelect = 0;

            if (v2Mouse.X > v2Select.X - 80f && v2Mouse.X < v2Select.X + 80 &&
                    v2Mouse.Y > v2Select.Y - 20f && v2Mouse.Y < v2Select.Y + 20)
            {
                xCampaignControls.iWinLoseSelect = 1;
            }

            v2Select = new Vector2(screenWidth / 2 + 175, screenHeight / 2 + 200);
            if (v2Mouse.X > v2Select.X - 80f && v2Mouse.X < v2Select.X + 80 &&
            v2Mouse.Y > v2Select.Y - 20f && v2Mouse.Y < v2Select.Y + 20)
            {
                xCampaignControls.iWinLoseSelect = 2;
            }

            v2Select = new Vector2(screenWidth / 2, screenHeight / 2 + 200);
            if (v2Mouse.X > v2Select.X - 80f && v2Mouse.X < v2Select.X + 80 &&
            v2Mouse.Y > v2Select.Y - 20f && v2Mouse.Y < v2Select.Y + 20)
            {
                xCampaignControls.iWinLoseSelect = 3;
            }

            // iWinLoseChoise still holds the button latched on the last held frame, because it is
            // reset only below. A release acts on the button that was under the cursor while the
            // mouse was held.
            if (xPlayerInteraction.m_bEnterButtonDown || (xPlayerInteraction.m_bLeftMouseUp && xCampaignControls.iWinLoseChoise == 1))//Enter
            {//Next Mission!
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 1;
                // The level is reset before the mission index goes up, and the fade goes to game
                // state 1 to start the next mission.
                xCampaignControls.RestartLevel();
                xCampaignControls.iMission += 1;
            }

            if (xPlayerInteraction.m_bEscapeDown || (xPlayerInteraction.m_bLeftMouseUp && xCampaignControls.iWinLoseChoise == 2))//Escape
            {//Campaign Select
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 0;
                xCampaignControls.RestartLevel();
            }

            if (xPlayerInteraction.m_bLeftMouseUp && xCampaignControls.iWinLoseChoise == 3)
            {//Restart
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 1;
                xCampaignControls.RestartLevel();
            }

            // The choice is cleared each call and latched again only while the left button is
            // held, so releasing without a latch does nothing.
            xCampaignControls.iWinLoseChoise = 0;
            if (xPlayerInteraction.m_bLeftMouse)
            {
                xCampaignControls.iWinLoseChoise = xCampaignControls.iWinLoseSelect;
            }

        }

        /// <summary>
        /// Loss screen with two 160x40 buttons at half width ±155: 1 restarts (also Enter) and 2
        /// goes to campaign select (also Escape). It uses the same select, latch and release
        /// pattern as the win screen.
        /// </summary>
        private void Interface_CampaignLoss()
        {
            Vector2 v2Mouse = xPlayerInteraction.m_v2MousePos;
            Vector2 v2Select = new Vector2(screenWidth / 2 - 155, screenHeight / 2 + 200);
            xCampaignControls.iWinLoseSelect = 0;

            if (v2Mouse.X > v2Select.X - 80f && v2Mouse.X < v2Select.X + 80 &&
                    v2Mouse.Y > v2Select.Y - 20f && v2Mouse.Y < v2Select.Y + 20)
            {
                xCampaignControls.iWinLoseSelect = 1;
            }

            v2Select = new Vector2(screenWidth / 2 + 155, screenHeight / 2 + 200);
            if (v2Mouse.X > v2Select.X - 80f && v2Mouse.X < v2Select.X + 80 &&
                    v2Mouse.Y > v2Select.Y - 20f && v2Mouse.Y < v2Select.Y + 20)
            {
                xCampaignControls.iWinLoseSelect = 2;
            }

            if (xPlayerInteraction.m_bEscapeDown || (xPlayerInteraction.m_bLeftMouseUp && xCampaignControls.iWinLoseChoise == 2))//Escape
            {//Campaign Select
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 0;
                xCampaignControls.RestartLevel();
            }

            if (xPlayerInteraction.m_bEnterButtonDown || (xPlayerInteraction.m_bLeftMouseUp && xCampaignControls.iWinLoseChoise == 1))//Enter
            {//Restart
                xGamestateFade.iFadeState = 1;
                xGamestateFade.iTargetGameState = 1;
                xCampaignControls.RestartLevel();
            }

            xCampaignControls.iWinLoseChoise = 0;
            if (xPlayerInteraction.m_bLeftMouse)
            {
                xCampaignControls.iWinLoseChoise = xCampaignControls.iWinLoseSelect;
            }

        }

        /// <summary>
        /// Arms the camera autopilot. Clearing bInPosition makes Campaign_UpdateAutoPilot start
        /// moving toward the new zoom and position.
        /// </summary>
        private void Campaign_SetAutoPilot(Vector2 v2Targetpos, float fVelocity, float fTargetZoom, float fZoomSpeed)
        {
            xCampaignControls.xCameraTarget.fTargetZoom = fTargetZoom;
            xCampaignControls.xCameraTarget.fVelocity = fVelocity;
            xCampaignControls.xCameraTarget.v2TargetPosition = v2Targetpos;
            xCampaignControls.xCameraTarget.fZoomSpeed = fZoomSpeed;
            xCampaignControls.xCameraTarget.bInPosition = false;
        }

        /// <summary>
        /// Moves zoom and viewport one step toward the autopilot target on each call. bInPosition
        /// is set only on a call where nothing had to change, which is usually the call after the
        /// last step.
        /// </summary>
        private void Campaign_UpdateAutoPilot()
        {
            if (xCampaignControls.xCameraTarget.bInPosition) return;
            bool bStop = true;
            if (fZoom != xCampaignControls.xCameraTarget.fTargetZoom)
            {
                bStop = false;
                if (fZoom < xCampaignControls.xCameraTarget.fTargetZoom)
                {
                    if (fZoom < xCampaignControls.xCameraTarget.fTargetZoom - xCampaignControls.xCameraTarget.fZoomSpeed)
                        fZoom += xCampaignControls.xCameraTarget.fZoomSpeed;
                    else fZoom += xCampaignControls.xCameraTarget.fTargetZoom - fZoom;
                }
                else if (fZoom > xCampaignControls.xCameraTarget.fTargetZoom)
                {
                    if (fZoom > xCampaignControls.xCameraTarget.fTargetZoom + xCampaignControls.xCameraTarget.fZoomSpeed)
                        fZoom -= xCampaignControls.xCameraTarget.fZoomSpeed;
                    else fZoom -= fZoom - xCampaignControls.xCameraTarget.fTargetZoom;
                }

                // Zoom is never allowed below the level where the playfield fills the screen:
                // screenWidth / (playFieldWidth × ciBlockWidth). bStop is set here so an
                // unreachable target zoom cannot keep the autopilot running for ever.
                if (playFieldWidth * ciBlockWidth * fZoom < screenWidth)
                {
                    fZoom = (float)screenWidth / (playFieldWidth * ciBlockWidth);
                    bStop = true;
                }
                if (playFieldHeight * ciBlockWidth * fZoom < screenHeight)
                {
                    fZoom = (float)screenHeight / (playFieldHeight * ciBlockWidth);
                    bStop = true;
                }
            }

            if (xCampaignControls.xCameraTarget.v2TargetPosition != v2ViewPort)
            {
                bStop = false;
                // Each axis moves by fVelocity and snaps to the target if it overshoots.
                if (v2ViewPort.X > xCampaignControls.xCameraTarget.v2TargetPosition.X)
                {
                    v2ViewPort.X -= xCampaignControls.xCameraTarget.fVelocity;
                    if (v2ViewPort.X < xCampaignControls.xCameraTarget.v2TargetPosition.X) v2ViewPort.X = xCampaignControls.xCameraTarget.v2TargetPosition.X;
                }
                else if (v2ViewPort.X < xCampaignControls.xCameraTarget.v2TargetPosition.X)
                {
                    v2ViewPort.X += xCampaignControls.xCameraTarget.fVelocity;
                    if (v2ViewPort.X > xCampaignControls.xCameraTarget.v2TargetPosition.X) v2ViewPort.X = xCampaignControls.xCameraTarget.v2TargetPosition.X;
                }
                if (v2ViewPort.Y > xCampaignControls.xCameraTarget.v2TargetPosition.Y)
                {
                    v2ViewPort.Y -= xCampaignControls.xCameraTarget.fVelocity;
                    if (v2ViewPort.Y < xCampaignControls.xCameraTarget.v2TargetPosition.Y) v2ViewPort.Y = xCampaignControls.xCameraTarget.v2TargetPosition.Y;
                }
                else if (v2ViewPort.Y < xCampaignControls.xCameraTarget.v2TargetPosition.Y)
                {
                    v2ViewPort.Y += xCampaignControls.xCameraTarget.fVelocity;
                    if (v2ViewPort.Y > xCampaignControls.xCameraTarget.v2TargetPosition.Y) v2ViewPort.Y = xCampaignControls.xCameraTarget.v2TargetPosition.Y;
                }

                // Keeps the view inside the playfield. With a 1280-wide screen at zoom 0.5, half
                // the view covers 1280 world pixels, so X is held between 1280 and the playfield
                // width minus 1280. The target is rewritten too, so the next call finds it
                // reached.
                if (v2ViewPort.X < screenWidth / 2 / fZoom)
                {
                    v2ViewPort.X = screenWidth / 2 / fZoom;
                    xCampaignControls.xCameraTarget.v2TargetPosition.X = v2ViewPort.X;
                }
                if (v2ViewPort.X > playFieldWidth * ciBlockWidth - screenWidth / 2 / fZoom)
                {
                    v2ViewPort.X = playFieldWidth * ciBlockWidth - screenWidth / 2 / fZoom;
                    xCampaignControls.xCameraTarget.v2TargetPosition.X = v2ViewPort.X;
                }
                if (v2ViewPort.Y < screenHeight / 2 / fZoom)
                {
                    v2ViewPort.Y = screenHeight / 2 / fZoom;
                    xCampaignControls.xCameraTarget.v2TargetPosition.Y = v2ViewPort.Y;
                }
                if (v2ViewPort.Y > playFieldHeight * ciBlockWidth - screenHeight / 2 / fZoom)
                {
                    v2ViewPort.Y = playFieldHeight * ciBlockWidth - screenHeight / 2 / fZoom;
                    xCampaignControls.xCameraTarget.v2TargetPosition.Y = v2ViewPort.Y;
                }
            }
            xCampaignControls.xCameraTarget.bInPosition = bStop;
            // When the camera has arrived, iMainMenu is reset to 0.
            if (bStop)
            {
                iMainMenu = 0;
            }
        }

        #endregion
        #endregion
	}
}
