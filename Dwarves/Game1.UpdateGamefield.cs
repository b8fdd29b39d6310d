using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SteamWrap;

namespace Dwarves
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
        public bool SpecialBuildings_TryAddBuilding(Vector2 p_v2Position, SpecialBuilding.BuildingType p_enBuildingType)
        {
            bool bClear = true;

            BuildingInfo xInfo = SpecialBuilding.GetBuildingInfo(p_enBuildingType);

            for (int x = 0; x < xInfo.v2SizeInSquares.X; x++)
                for (int y = 0; y < xInfo.v2SizeInSquares.Y; y++)
                {
                    if (!City_IsGroundNice(p_v2Position + new Vector2(x, y)))
                        bClear = false;

                    if (Building_GetObject(p_v2Position + new Vector2(x, y)) != null)
                        bClear = false;

                    if (!SquareCheck_IsClear(p_v2Position + new Vector2(x, y)))
                        bClear = false;
                }

            if (bClear)
                return true;

            return false;
        }

        public void SpecialBuilding_PlaceBuilding(Vector2 p_v2Position, SpecialBuilding.BuildingType p_enBuildingType)
        {
            BuildingInfo xInfo = SpecialBuilding.GetBuildingInfo(p_enBuildingType);

            for (int x = 0; x < xInfo.v2SizeInSquares.X; x++)
                for (int y = 0; y < xInfo.v2SizeInSquares.Y; y++)
                {
                    RemoveElement_Wall((p_v2Position + new Vector2(x, y)));
                    RemoveElement_Dynamite((p_v2Position + new Vector2(x, y)));
                }

            xSpecialBuildings.lxBuildings.Add(new SpecialBuilding(p_v2Position, p_enBuildingType));
        }
        #region GameUpdate

        private void UpdateGamefield()
        {
            fCycleControl += xOptions.m_fGameSpeed;

            if (bDemo)
                xOptions.m_iTrialTimer--;

            while (fCycleControl > 1)
            {
                xPlayerInteraction.m_iSlowDownCooldown--;

                if (iDebugDeactivator != 1)
                    UpdateTown();

                if (iDebugDeactivator != 2)
                    UpdateOutposts();

                if (iDebugDeactivator != 3)
                    Water_Update();

                if (iDebugDeactivator != 4)
                    Lava_Update();

                if (iDebugDeactivator != 7)
                    Duel_Update();

                if (iDebugDeactivator != 5)
                    Dwarf_Update();

                if (iDebugDeactivator != 6)
                    Enemy_Update();

                if (iDebugDeactivator != 8)
                    BackStab_Update();

                if (xTowerDefense.bIsActive)
                    TowerDefense_MainUpdate();

                Misc_Update();

                if (iDebugDeactivator != 12)
                    UpdateEffects();

                Campaign_UpdateAutoPilot();

                fCycleControl--;
                iFrameUpdates++;
            }
        }

        private void UpdateResources()
        {
        }



        private void UpdateGUIEffects()
        {
            for (int i = 0; i < lGUIParticles.Count; i++)
            {
                lGUIParticles[i].m_fCounter++;
                lGUIParticles[i].m_v2Position += lGUIParticles[i].m_v2Direction * lGUIParticles[i].m_fVelocity;

                if (lGUIParticles[i].m_sRotationDirection == "Right")
                    lGUIParticles[i].m_fRotation += MathHelper.Pi * lGUIParticles[i].m_fRotationSpeed;
                else if (lGUIParticles[i].m_sRotationDirection == "Left")
                    lGUIParticles[i].m_fRotation -= MathHelper.Pi * lGUIParticles[i].m_fRotationSpeed;

                if (lGUIParticles[i].m_fCounter >= lGUIParticles[i].m_fTimeToExist)
                {
                    lGUIParticles.RemoveAt(i--);
                    continue;
                }

                if (lGUIParticles[i].m_fCounter > lGUIParticles[i].m_fAlphaTrigger)
                {
                    lGUIParticles[i].m_fAlpha *= lGUIParticles[i].m_fAlphaMultiple;
                    lGUIParticles[i].m_fAlphaMultiple *= lGUIParticles[i].m_fAlphaDerivate;
                }

                if (lGUIParticles[i].m_bDestroyWhenInvisible && (lGUIParticles[i].m_fAlpha <= 0.01))
                {
                    lGUIParticles.RemoveAt(i--);
                    continue;
                }

                if (lGUIParticles[i].m_fCounter > lGUIParticles[i].m_fScaleTrigger)
                {
                    lGUIParticles[i].m_fScale *= lGUIParticles[i].m_fScaleMultiple;
                    lGUIParticles[i].m_fScaleMultiple *= lGUIParticles[i].m_fScaleDerivate;
                }

                if (lGUIParticles[i].m_fCounter > lGUIParticles[i].m_fAccelerationTrigger)
                    lGUIParticles[i].m_fVelocity *= lGUIParticles[i].m_fAcceleration;
            }
        }

        private void UpdateEffects()
        {
            for (int i = 0; i < lDynamicEffects.Count; i++)
            {
                lDynamicEffects[i].m_fCounter++;
                
                //Let them die
                if ((lDynamicEffects[i].m_sType == "DwarfDeath") || (lDynamicEffects[i].m_sType == "MinionDeath") || (lDynamicEffects[i].m_sType == "GoblinDeath"))
                {
                    if (lDynamicEffects[i].m_fCounter >= 87)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if ((lDynamicEffects[i].m_sType == "Miss") || (lDynamicEffects[i].m_sType == "MissBoss") || (lDynamicEffects[i].m_sType == "DamageNormal") || (lDynamicEffects[i].m_sType == "DamageBoss"))
                {
                    if (lDynamicEffects[i].m_fCounter >= 58)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "LavaWaterSteam")
                {
                    if (((int)lDynamicEffects[i].m_fCounter % 800 == 1) || ((xOptions.m_fGameSpeed > 1.0f) && ((int)lDynamicEffects[i].m_fCounter % 800 <= xOptions.m_fSpeedUpMultiplier)))
                    {
                        lDynamicEffects[i].m_fAltValB = 1;
                        AddParticleEffect(lDynamicEffects[i].m_v2Position * ciBlockWidth + v2StdOffset, "LavaWaterSteam");
                        lDynamicEffects.RemoveAt(i--);
                    }
                }
                else if (lDynamicEffects[i].m_sType == "BossDeath")
                {
                    if (lDynamicEffects[i].m_fCounter >= 116)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "Lava Burn")
                {
                    if (lDynamicEffects[i].m_fCounter >= 15)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "Rock Explosion")
                {
                    if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "LichPhantom")
                {
                    if (lDynamicEffects[i].m_fCounter == 135)
                    {
                        xCity.m_iHP -= 15;
                        xCity.m_iHover = 120;
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, (lDynamicEffects[i].m_iDirection + 2) % 4, "LichExplosion");

                        if (xCity.m_iHP <= 0)
                            EnterEndGame("A Lich Phantom destroyed your base!", true);
                    }

                    if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "ShamanDeath")
                {
                    if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                    {
                        AddParticleEffect(lDynamicEffects[i].m_v2Position * ciBlockWidth + v2StdOffset * 2, "Boss Death Explosion", 0, 0, 0);
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, 0, "BossDeathShockwave");
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, 0, "BossDeath");

                        lDynamicEffects.RemoveAt(i--);
                    }
                }
                else if ((lDynamicEffects[i].m_sType == "Coin") || (lDynamicEffects[i].m_sType == "RedCoin") || (lDynamicEffects[i].m_sType == "SmallRedCoin"))
                {
                    if (lDynamicEffects[i].m_fCounter >= 60)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if ((lDynamicEffects[i].m_sType == "Flash") || (lDynamicEffects[i].m_sType == "DisarmFlash"))
                {
                    if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "LavaWaterCollide")
                {
                    int iLInd = LavaFront_GetIndex(lDynamicEffects[i].m_v2Position);
                    int iWInd = WaterFront_GetIndex(lDynamicEffects[i].m_v2Position);

                    if ((iLInd == -1) || (iWInd == -1))
                        lDynamicEffects.RemoveAt(i--);
                    else if ((lLavaFront[iLInd].m_fPartialFlow >= 800) || (lWaterFront[iWInd].m_fPartialFlow >= 800))
                    {
                        AddStaticEffect(lDynamicEffects[i].m_v2Position, lLavaFront[iLInd].m_iDirection, "ColdLava", lLavaFront[iLInd].m_fPartialFlow);
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, lLavaFront[iLInd].m_iDirection, "LavaWaterSteam", 1000 - (int)lWaterFront[iWInd].m_fPartialFlow);
                        RemoveElement_Lava(iLInd);
                        RemoveElement_Water(iWInd);
                        lDynamicEffects.RemoveAt(i--);
                    }
                    else if ((lLavaFront[iLInd].m_fPartialFlow >= 500) && (lWaterFront[iWInd].m_fPartialFlow >= 500))
                    {
                        AddStaticEffect(lDynamicEffects[i].m_v2Position, lLavaFront[iLInd].m_iDirection, "ColdLava", lLavaFront[iLInd].m_fPartialFlow);
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, lLavaFront[iLInd].m_iDirection, "LavaWaterSteam", 1000 - (int)lWaterFront[iWInd].m_fPartialFlow); 
                        RemoveElement_Lava(iLInd);
                        RemoveElement_Water(iWInd);
                        lDynamicEffects.RemoveAt(i--);
                    }
                }
                else if (lDynamicEffects[i].m_sType == "LavaBoil")
                {
                    if (lDynamicEffects[i].m_fCounter == (lDynamicEffects[i].m_iAltValA / 4) * 2)
                        AddDynamicEffect(lDynamicEffects[i].m_v2Position, 0, "LavaSmoke", 70);

                    if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_sType == "SolidifyPulse")
                {
                    if (lDynamicEffects[i].m_fCounter > lDynamicEffects[i].m_iAltValA * 2)
                        lDynamicEffects[i].m_fCounter = 0;

                    if (abyGameMap[(int)(lDynamicEffects[i].m_v2Position.X), (int)(lDynamicEffects[i].m_v2Position.Y)] == 3)
                        lDynamicEffects.RemoveAt(i--);
                }
                else if (lDynamicEffects[i].m_fCounter >= lDynamicEffects[i].m_iAltValA)
                    lDynamicEffects.RemoveAt(i--);
            }

            for (int i = 0; i < lParticlesGround.Count; i++)
            {
                if (xOptions.m_fGameSpeed == 0)
                    break;

                if (lParticlesGround[i].m_sBehaviour == "LavaWaterSteam")
                {
                    //Cool optimization
                    if (iGameState != 1)
                        continue;

                    Vector2 v2 = lParticlesGround[i].m_v2Position;
                    if ((v2.X < v2ViewPort.X - screenWidth * 0.35f * (2.0f / fZoom)) || (v2.X > v2ViewPort.X + screenWidth * 0.35f * (2.0f / fZoom)) || (v2.Y < v2ViewPort.Y - screenHeight * 0.35f * (2.0f / fZoom)) || (v2.Y > v2ViewPort.Y + screenHeight * 0.35f * (2.0f / fZoom)))
                        continue;
                }

                lParticlesGround[i].m_fCounter += xOptions.m_fGameSpeed;
                lParticlesGround[i].m_v2Position += lParticlesGround[i].m_v2Direction * lParticlesGround[i].m_fVelocity;

                if (lParticlesGround[i].m_sRotationDirection == "Right")
                    lParticlesGround[i].m_fRotation += MathHelper.Pi * lParticlesGround[i].m_fRotationSpeed;
                else if (lParticlesGround[i].m_sRotationDirection == "Left")
                    lParticlesGround[i].m_fRotation -= MathHelper.Pi * lParticlesGround[i].m_fRotationSpeed;

                if (lParticlesGround[i].m_fCounter >= lParticlesGround[i].m_fTimeToExist)
                {
                    lParticlesGround.RemoveAt(i--);
                    continue;
                }

                if (lParticlesGround[i].m_fCounter > lParticlesGround[i].m_fAlphaTrigger)
                {
                    lParticlesGround[i].m_fAlpha *= lParticlesGround[i].m_fAlphaMultiple;
                    lParticlesGround[i].m_fAlphaMultiple *= lParticlesGround[i].m_fAlphaDerivate;
                }

                if (lParticlesGround[i].m_bDestroyWhenInvisible && (lParticlesGround[i].m_fAlpha <= 0.01))
                {
                    lParticlesGround.RemoveAt(i--);
                    continue;
                }

                if (lParticlesGround[i].m_fCounter > lParticlesGround[i].m_fScaleTrigger)
                {
                    lParticlesGround[i].m_fScale *= lParticlesGround[i].m_fScaleMultiple;
                    lParticlesGround[i].m_fScaleMultiple *= lParticlesGround[i].m_fScaleDerivate;
                }

                if (lParticlesGround[i].m_fCounter > lParticlesGround[i].m_fAccelerationTrigger)
                    lParticlesGround[i].m_fVelocity *= lParticlesGround[i].m_fAcceleration;

                if ((lParticlesGround[i].m_sBehaviour == "Explosion") && (lParticlesGround[i].m_fCounter > 10))
                {
                    for (int a = 0; a < 3; a++)
                    {
                        if (lParticlesGround[i].m_cColor.G > 0)
                            lParticlesGround[i].m_cColor.G -= 1;
                        if (lParticlesGround[i].m_cColor.B > 0)
                            lParticlesGround[i].m_cColor.B -= 1;
                        if (lParticlesGround[i].m_cColor.R > 30)
                            lParticlesGround[i].m_cColor.R -= 1;
                    }
                }
            }

            for (int i = 0; i < lParticles.Count; i++)
            {
                if (xOptions.m_fGameSpeed == 0)
                    return;

                if (lParticles[i].m_sBehaviour == "LavaWaterSteam")
                {
                    //Cool optimization
                    if (iGameState != 1)
                        continue;

                    Vector2 v2 = lParticles[i].m_v2Position;
                    if ((v2.X < v2ViewPort.X - screenWidth * 0.35f * (2.0f / fZoom)) || (v2.X > v2ViewPort.X + screenWidth * 0.35f * (2.0f / fZoom)) || (v2.Y < v2ViewPort.Y - screenHeight * 0.35f * (2.0f / fZoom)) || (v2.Y > v2ViewPort.Y + screenHeight * 0.35f * (2.0f / fZoom)))
                        continue;
                }

                lParticles[i].m_fCounter += xOptions.m_fGameSpeed;
                lParticles[i].m_v2Position += lParticles[i].m_v2Direction * lParticles[i].m_fVelocity;

                if (lParticles[i].m_sRotationDirection == "Right")
                    lParticles[i].m_fRotation += MathHelper.Pi * lParticles[i].m_fRotationSpeed;
                else if (lParticles[i].m_sRotationDirection == "Left")
                    lParticles[i].m_fRotation -= MathHelper.Pi * lParticles[i].m_fRotationSpeed;

                if (lParticles[i].m_fCounter >= lParticles[i].m_fTimeToExist)
                {
                    lParticles.RemoveAt(i--);
                    continue;
                }

                if (lParticles[i].m_fCounter > lParticles[i].m_fAlphaTrigger)
                {
                    lParticles[i].m_fAlpha *= lParticles[i].m_fAlphaMultiple;
                    lParticles[i].m_fAlphaMultiple *= lParticles[i].m_fAlphaDerivate;
                }

                if (lParticles[i].m_bDestroyWhenInvisible && (lParticles[i].m_fAlpha <= 0.01))
                {
                    lParticles.RemoveAt(i--);
                    continue;
                }

                if (lParticles[i].m_fCounter > lParticles[i].m_fScaleTrigger)
                {
                    lParticles[i].m_fScale *= lParticles[i].m_fScaleMultiple;
                    lParticles[i].m_fScaleMultiple *= lParticles[i].m_fScaleDerivate;
                }

                if (lParticles[i].m_fCounter > lParticles[i].m_fAccelerationTrigger)
                    lParticles[i].m_fVelocity *= lParticles[i].m_fAcceleration;

                if ((lParticles[i].m_sBehaviour == "Explosion") && (lParticles[i].m_fCounter > 10))
                {
                    for (int a = 0; a < 3; a++)
                    {
                        if (lParticles[i].m_cColor.G > 0)
                            lParticles[i].m_cColor.G -= 1;
                        if (lParticles[i].m_cColor.B > 0)
                            lParticles[i].m_cColor.B -= 1;
                        if (lParticles[i].m_cColor.R > 30)
                            lParticles[i].m_cColor.R -= 1;
                    }
                }
            }
        }

        private void NonSpeedEvents()
        {
            if (xPlayerInteraction.m_fSlowDownProgress > 0)
            {
                xPlayerInteraction.m_fSlowDownProgress++;

                if (xPlayerInteraction.m_fSlowDownProgress < 30)
                    xOptions.m_fGameSpeed = 1.0f - xPlayerInteraction.m_fSlowDownProgress * 0.03f;
                else if (xPlayerInteraction.m_fSlowDownProgress < 300)
                    xOptions.m_fGameSpeed = 0.0f;
                else if (xPlayerInteraction.m_fSlowDownProgress == 300)
                {
                    xOptions.m_fGameSpeed = 0.25f;
                    xSoundSystem.PlaySound("TimeStart");
                }
                else
                {
                    if (xOptions.m_fGameSpeed < 1.0f)
                        xOptions.m_fGameSpeed *= 1.013f;
                    else
                    {
                        xPlayerInteraction.m_fSlowDownProgress = 0;
                        xOptions.m_fGameSpeed = 1.0f;
                    }
                }
            }

            //Game Time
            if ((int)xDifficulty.m_enTime < 4) //0-3 Are limited games 
            {
                resources.m_uiTimePlayed ++;
                #if !NO_CHEAT_CHECKS
                if (resources.m_iTChecksum1 != xCity.m_iTimeLeft % 43 || resources.m_iTChecksum2 != (xCity.m_iTimeLeft * 9) % 11)
                    resources.m_bScoreChecksumsBroken = true;
                #endif
                xCity.m_iTimeLeft--;

                #if !NO_CHEAT_CHECKS
                resources.m_iTChecksum1 = xCity.m_iTimeLeft % 43;
                resources.m_iTChecksum2 = (xCity.m_iTimeLeft * 9) % 11;
                #endif
                if (xCity.m_iTimeLeft <= 0)
                {
                    EnterEndGame("The time ran out!", true);

                    if (bInArcadeMode)
                    {
                        if (((int)xDifficulty.m_enDifficulty >= 2) && (xDifficulty.m_enTime == Difficulty.TimeSetting.m60))
                        {
                            _xSteamStats.UnlockAchievement(11);
                            Achievement_GrantAchievement("Pro Arcader",3);
                        }
                        else if ((xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal) && (xDifficulty.m_enTime == Difficulty.TimeSetting.m60))
                        {
                            Achievement_GrantAchievement("Pro Arcader", 2);
                        }
                        else if ((xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy) && (xDifficulty.m_enTime == Difficulty.TimeSetting.m60))
                        {
                            Achievement_GrantAchievement("Pro Arcader", 1);
                        }
                    }
                }
            }
            else
                resources.m_uiTimePlayed++;

            if(xInGameHelp.bHelpActive)
                UpdateNoobHelp();

            Update_USoGood();
        }

        #endregion

        private void Misc_Update()
        {
            if (iDebugDeactivator != 9)
            {
                sDebug3 = "Misc_9";
                for (int i = 0; i < lArrow.Count; i++)
                {
                    if (lArrow[i].m_fHealth < lArrow[i].m_fMaxHealth)
                    {
                        lArrow[i].m_fHealth--;
                        if (lArrow[i].m_fHealth <= 0)
                            RemoveElement_Arrow(i--);
                    }
                }
            }
            if (iDebugDeactivator != 10)
            {
                sDebug3 = "Misc_10";
                for (int i = 0; i < lWarning.Count; i++)
                {
                    lWarning[i].m_iCounter++;
                    if (!xTowerDefense.bIsActive)
                    {
                        if (lWarning[i].m_iCounter >= xOptions.m_fWarningDisplayTime)
                            RemoveElement_Warning(i--);
                    }
                    else
                    {
                        if (lWarning[i].m_iCounter >= 3000)
                            RemoveElement_Warning(i--);
                    }
                }
            }
            if (iDebugDeactivator != 11)
            {
                sDebug3 = "Misc_11";
                for (int i = 0; i < lTreasure.Count; i++)
                {
                    if ((!TordavoMath.IsCloseToBorder(lTreasure[i].m_v2Position, playFieldWidth, playFieldHeight, 1)) && (abyGameMapOverlay[(int)(lTreasure[i].m_v2Position.X), (int)(lTreasure[i].m_v2Position.Y)] <= 0))
                    {
                        if ((iFrameUpdates % 60) == 0)
                            FindPath_Beacon(lTreasure[i].m_v2Position, 75, "Regular Dwarf", 1, false, "Treasure");

                        lTreasure[i].m_iGlimmer--;
                        if (lTreasure[i].m_iGlimmer <= 0)
                        {
                            AddDynamicEffect(lTreasure[i].m_v2Position, 0, "Glimmer");
                            lTreasure[i].m_iGlimmer = randomizer.Next(180) + 150;
                        }
                    }
                }
            }
            if (true)
            {
                sDebug3 = "NewGrassThing";
                for (int i = 0; i < lGrowingGrass.Count; i++)
                {
                    lGrowingGrass[i].m_fLifeTime--;

                    if ((!lGrowingGrass[i].m_bHoleGrownShut) && (lGrowingGrass[i].m_fLifeTime <= lGrowingGrass[i].m_fLifeTimeMax * 0.33f))
                    {
                        lGrowingGrass[i].m_bHoleGrownShut = true;
                        RemoveElement_Hole(lGrowingGrass[i].m_v2Position);
                        abyGameMap[(int)lGrowingGrass[i].m_v2Position.X, (int)lGrowingGrass[i].m_v2Position.Y] = 1;
                        CheckSurroundings((int)(lGrowingGrass[i].m_v2Position.X), (int)(lGrowingGrass[i].m_v2Position.Y), "GrowingGrass", i);
                        AddElement_Warning(lGrowingGrass[i].m_v2Position, 6, "A hole has been grown shut by grass!", Color.Orange);
                        RemoveStaticEffect(lGrowingGrass[i].m_v2Position);
                    }
                    else if (lGrowingGrass[i].m_fLifeTime <= 0)
                        RemoveElement_GrowingGrass(i--);
                }
            }

            sDebug3 = "Scouree";
            if (resources.m_iScoreFloating < resources.GetScore())
                resources.m_iScoreFloating += 1;

            if (resources.m_iScoreFloating < resources.GetScore() - 30)
                resources.m_iScoreFloating += 4;
            if (resources.m_iScoreFloating < resources.GetScore() - 250)
                resources.m_iScoreFloating += 12;
            if (resources.m_iScoreFloating < resources.GetScore() - 1000)
                resources.m_iScoreFloating += 54;
            if (resources.m_iScoreFloating < resources.GetScore() - 10000)
                resources.m_iScoreFloating += 264;

            if (resources.m_iScoreFloating > resources.GetScore())
                resources.m_iScoreFloating -= 1;

            if (resources.m_iScoreFloating > resources.GetScore() + 30)
                resources.m_iScoreFloating -= 20;
            if (resources.m_iScoreFloating > resources.GetScore() + 1000)
                resources.m_iScoreFloating -= 122;

            if ((iTrueFrameUpdates % 90 == 0) && (randomizer.Next(5) == 0))
            {
                if (fZoom > 0.6f)
                {
                    if (randomizer.Next(2) == 0)
                        xSoundSystem.PlaySound("AmbientRatRunning"); 
                    else
                        xSoundSystem.PlaySound("AmbientBatfly");
                }
                else
                {
                    if (randomizer.Next(2) == 0)
                        xSoundSystem.PlaySound("AmbientMonster");
                    else
                        xSoundSystem.PlaySound("AmbientRumble");
                }
            }

            if ((!xTowerDefense.bIsActive) && (iFrameUpdates > 100 * 60) && (xOptions.m_fDecorations >= 0.05f))
            {
                if ((iFrameUpdates % (1200 + (int)((7200 * (1 - xOptions.m_fDecorations))))) == 0)
                {
                    for(int i = 0; i < ((iFrameUpdates / 10000) + (resources.GetScore() / 17500) + 1); i++)
                        Decorations_AddRandomWallDecoration();

                    for (int i = 0; i < ((iFrameUpdates / 14000) + (resources.GetScore() / 30000) + 1); i++)
                        Decorations_AddRandomGroundDecoration();
                }
            }


            if ((xDifficulty.m_bRushMode) && ((iFrameUpdates % ( 10)) == 0))
                resources.AddGold(1);

            if ((iFrameUpdates % 60) == 0)
            {
                int iMaxLimit = xCity.m_iMaxWarriors + (lOutposts.Count * 4);
                int iActual = 0;
                for (int i = 0; i < lDwarf.Count; i++)
                {
                    if (lDwarf[i].m_sClass == "Warrior")
                        iActual++;
                }

                if (iActual > iMaxLimit)
                    resources.m_bScoreChecksumsBroken = true;
            }
        }
    }
}
