/*
 * Places random decorations next to dug-out map cells, removes them again, and runs the per-frame
 * update of every dwarf in lDwarf. The decoration methods read abyGameMap together with
 * abyGameMapOverlay and abyGameMapDisarmed, and write only xDecorations' wall and ground layers.
 * Dwarf_Update ticks each dwarf's timers, picks its move and dig speeds, and then advances it
 * according to m_iAction: walking, digging, breaking a stone wall, waiting, or relocating. It also
 * keeps abyGameMapEntities as a per-cell count of dwarves. Whenever a step or action finishes,
 * Dwarf_Update calls Dwarf_ObtainDirective, and that call's return value shifts the loop index.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dwarves {
    public partial class Game1 : Game {
        #region Arena methods
        /// <summary>
        /// Allows random decorations to appear on solid ground.
        /// </summary>
        public void Decorations_AddRandomWallDecoration() {
            // The extents limit the random probes to the rectangle between
            // resources.m_iMaxWest/m_iMaxEast and m_iMaxNorth/m_iMaxSouth. For example, west 10
            // and east 50 give iExtentX 40, so iX = 10 + randomizer.Next(40).
            int iExtentX = resources.m_iMaxEast - resources.m_iMaxWest;
            int iExtentY = resources.m_iMaxSouth - resources.m_iMaxNorth;
            // The decoration kind is chosen once per call, and whichever cell the search finds
            // receives this same byDec.
            byte byDec = (byte)randomizer.Next(xDecorations.iNumberOfWallDecs);
            //Additionally, after a while a skull will appear to explain the theories that this place is an ancient battlefield.
            if (randomizer.Next(1000) == 0) {
                // When Next(1000) returns 0, kind 101 replaces the random pick, whatever
                // iNumberOfWallDecs is.
                byDec = 101;
            }
            int iX, iY;
            // Up to ten random probes. Each search that finds a suitable cell ends the method with
            // return, so a call writes at most one decoration.
            for (int i = 0; i < 10; i++) {
                iX = resources.m_iMaxWest + randomizer.Next(iExtentX);
                iY = resources.m_iMaxNorth + randomizer.Next(iExtentY);
                // Digging in Dwarf_Update turns a 0 cell into 1, so 1 marks a dug-out cell. Both
                // search directions look for the same shape: a dug cell whose northern neighbour
                // is still undug. The coin flip only picks which way the column is walked.
                if (randomizer.Next(2) == 0) {
                    // The downward scan first passes any dug cells until it reaches an undug one.
                    // The inner loop then continues down to the first dug cell with rock directly
                    // above it and no overlay or disarmed mark.
                    while (iY < resources.m_iMaxSouth) {
                        iY++;
                        if (abyGameMap[iX, iY] == 0) {
                            while (iY < resources.m_iMaxSouth) {
                                iY++;
                                if (abyGameMap[iX, iY] == 1 && abyGameMap[iX, iY - 1] == 0 && abyGameMapOverlay[iX, iY] == 0 && abyGameMapDisarmed[iX, iY] == 0) {
                                    // If the found cell already carries a wall or ground
                                    // decoration, nothing is written. The return still ends the
                                    // call, so an occupied spot uses up the whole call.
                                    if (xDecorations.abyGroundDecorations[iX, iY] == 0 && xDecorations.abyWallDecorations[iX, iY] == 0) {
                                        xDecorations.abyWallDecorations[iX, iY] = byDec;
                                    }
                                    return;
                                }
                            }
                        }
                    }
                } else {
                    // The upward scan first finds a dug cell free of overlay and disarmed marks,
                    // then climbs until an undug cell sits above a dug one. The decoration goes on
                    // iY + 1, the dug cell below the rock.
                    while (iY > resources.m_iMaxNorth) {
                        iY--;
                        if (abyGameMap[iX, iY] == 1 && abyGameMapOverlay[iX, iY] == 0 && abyGameMapDisarmed[iX, iY] == 0) {
                            while (iY > resources.m_iMaxNorth) {
                                iY--;
                                if (abyGameMap[iX, iY] == 0 && abyGameMap[iX, iY + 1] == 1) {
                                    if (xDecorations.abyGroundDecorations[iX, iY + 1] == 0 && xDecorations.abyWallDecorations[iX, iY + 1] == 0) {
                                        xDecorations.abyWallDecorations[iX, iY + 1] = byDec;
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            //No spot found yet, so scan a whole column from the north or from the south.
            if (randomizer.Next(2) == 0) {
                // This fallback scans one random column from top to bottom. It starts at row 0
                // rather than m_iMaxNorth and tests from row 1 onward, so iY - 1 never goes below
                // 0.
                iX = resources.m_iMaxWest + randomizer.Next(iExtentX);
                iY = 0;
                while (iY < resources.m_iMaxSouth) {
                    iY++;
                    if (abyGameMap[iX, iY] == 1 && abyGameMap[iX, iY - 1] == 0 && abyGameMapOverlay[iX, iY] == 0 && abyGameMapDisarmed[iX, iY] == 0) {
                        if (xDecorations.abyGroundDecorations[iX, iY] == 0 && xDecorations.abyWallDecorations[iX, iY] == 0) {
                            xDecorations.abyWallDecorations[iX, iY] = byDec;
                        }
                        return;
                    }
                }
            } else {
                iX = resources.m_iMaxWest + randomizer.Next(iExtentX);
                // The southern fallback starts at the play field's last row and repeats the
                // two-stage upward search used by the random probes.
                iY = playFieldHeight - 1;
                while (iY > resources.m_iMaxNorth) {
                    iY--;
                    if (abyGameMap[iX, iY] == 1 && abyGameMapOverlay[iX, iY] == 0 && abyGameMapDisarmed[iX, iY] == 0) {
                        while (iY > resources.m_iMaxNorth) {
                            iY--;
                            if (abyGameMap[iX, iY] == 0 && abyGameMap[iX, iY + 1] == 1) {
                                if (xDecorations.abyGroundDecorations[iX, iY + 1] == 0 && xDecorations.abyWallDecorations[iX, iY + 1] == 0) {
                                    xDecorations.abyWallDecorations[iX, iY + 1] = byDec;
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Allows random ground decorations to appear.
        /// </summary>
        public void Decorations_AddRandomGroundDecoration() {
            // Fifteen random probes within the same rectangle as the wall search.
            int iExtentX = resources.m_iMaxEast - resources.m_iMaxWest;
            int iExtentY = resources.m_iMaxSouth - resources.m_iMaxNorth;
            for (int i = 0; i < 15; i++) {
                int iX = resources.m_iMaxWest + randomizer.Next(iExtentX);
                int iY = resources.m_iMaxNorth + randomizer.Next(iExtentY);
                // The first probe that lands on a dug cell free of overlay and disarmed marks ends
                // the call, whether or not a decoration is placed there.
                if (abyGameMap[iX, iY] == 1 && abyGameMapOverlay[iX, iY] == 0 && abyGameMapDisarmed[iX, iY] == 0) {
                    // Skips cells that already carry either decoration kind and cells for which
                    // City_IsGroundNice returns true.
                    if (xDecorations.abyGroundDecorations[iX, iY] == 0 && xDecorations.abyWallDecorations[iX, iY] == 0 && !City_IsGroundNice(new Vector2(iX, iY))) {
                        xDecorations.abyGroundDecorations[iX, iY] = (byte)randomizer.Next(xDecorations.iNumberOfGroundDecs);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Clears a cell's wall decoration and spawns the removal particle effect only if a
        /// decoration was present, so calling it on a bare cell does nothing. Cells that
        /// TordavoMath.IsCloseToBorder flags with margin 0 are left untouched. The effect is drawn
        /// at the cell times ciBlockWidth plus (30, 1): with a block width of 32, cell (4, 2) maps
        /// to (158, 65).
        /// </summary>
        public void Decoration_RemoveWallDecoration(int iX, int iY) {
            if (TordavoMath.IsCloseToBorder(new Vector2(iX, iY), playFieldWidth, playFieldHeight, 0)) {
                return;
            }
            if (xDecorations.abyWallDecorations[iX, iY] > 0) {
                xDecorations.abyWallDecorations[iX, iY] = 0;
                AddParticleEffect(new Vector2(iX, iY) * ciBlockWidth+new Vector2(30, 1), "Remove Walldecoration");
            }
        }

        /// <summary>
        /// Truncates the vector's components with int casts, so (3.9, 2.1) targets cell (3, 2).
        /// </summary>
        public void Decoration_RemoveWallDecoration(Vector2 v2) {
            Decoration_RemoveWallDecoration((int)v2.X, (int)v2.Y);
        }

        /// <summary>
        /// Works like the wall removal, but has no border check and places the effect with
        /// v2StdOffset instead of (30, 1).
        /// </summary>
        public void Decoration_RemoveGroundDecoration(int iX, int iY) {
            if (xDecorations.abyGroundDecorations[iX, iY] > 0) {
                xDecorations.abyGroundDecorations[iX, iY] = 0;
                AddParticleEffect(new Vector2(iX, iY) * ciBlockWidth + v2StdOffset, "Remove Grounddecorations");
            }
        }

        /// <summary>
        /// Truncates to integer cell coordinates in the same way as the wall overload.
        /// </summary>
        public void Decoration_RemoveGroundDecoration(Vector2 v2) {
            Decoration_RemoveGroundDecoration((int)v2.X, (int)v2.Y);
        }
        #endregion
        #region Dwarf methods
        /// <summary>
        /// Handles the dwarves.  The bulk of the dwarf routines are done via DwarfDirective, this method deals with the technical data.
        /// </summary>
        private void Dwarf_Update() {
            // Inside the body, iEntity is shifted by Dwarf_ObtainDirective results. A -1 steps it
            // back by one, so after the loop's increment the same index is processed again in this
            // pass.
            for (int iEntity = 0; iEntity < lDwarf.Count; iEntity++) {
                // Dwarves with m_iTransfer 3 skip the whole update, including timers, healing and
                // movement.
                if (lDwarf[iEntity].m_iTransfer != 3) {
                    // A dwarf in action 1337 drops to action -2 once neither BackStab_GetIndex nor
                    // Duel_GetIndex finds an entry at its position. The -2 branch further down
                    // then asks Dwarf_ObtainDirective for orders in the same frame.
                    if (lDwarf[iEntity].m_iAction == 1337) {
                        if (BackStab_GetIndex(lDwarf[iEntity].m_v2Position, "Dwarf") == -1 && Duel_GetIndex(lDwarf[iEntity].m_v2Position, "Dwarf") == -1) {
                            lDwarf[iEntity].m_iAction = -2;
                        }
                    }
                    // Resets the caution marker each frame to (-1000, -1000), far outside any
                    // array cell, so it only keeps a real value if something sets it again.
                    lDwarf[iEntity].m_v2CautionOnScreen = new Vector2(-1000, -1000);
                    if (lDwarf[iEntity].m_bIsLost) {
                        // A lost dwarf gets bubble 7 for 120 frames. If bubble 7 is already
                        // showing, the counter is capped at 40, and the countdown below lifts it
                        // only to 41. The bubble therefore never expires while m_bIsLost stays
                        // true.
                        if (lDwarf[iEntity].m_iBubble != 7) {
                            lDwarf[iEntity].m_iBubble = 7;
                            lDwarf[iEntity].m_iBubbleDuration = 120;
                        } else if (lDwarf[iEntity].m_iBubbleCounter > 40) {
                            lDwarf[iEntity].m_iBubbleCounter = 40;
                        }
                    }
                    // The web timer counts down one per frame. When it reaches zero, the true,
                    // arrow and path move speeds are restored from their base values.
                    if (lDwarf[iEntity].m_iWebbed > 0) {
                        lDwarf[iEntity].m_iWebbed--;
                        if (lDwarf[iEntity].m_iWebbed <= 0) {
                            lDwarf[iEntity].m_fMoveSpeedTrue = lDwarf[iEntity].m_fMoveSpeedBase;
                            lDwarf[iEntity].m_fMoveSpeedArrow = lDwarf[iEntity].m_fMoveSpeedArrowBase;
                            lDwarf[iEntity].m_fMoveSpeedPath = lDwarf[iEntity].m_fMoveSpeedPathBase;
                        }
                    }
                    if (lDwarf[iEntity].m_iCursorHover > 0) {
                        lDwarf[iEntity].m_iCursorHover--;
                    }
                    // The animation advances 25 per frame. The path and arrow speed modes below
                    // add speed / 3 on top, so with a path speed of 30 it advances 35 per frame.
                    lDwarf[iEntity].m_iAnimation += 25;
                    if (lDwarf[iEntity].m_iIsHit > 0) {
                        lDwarf[iEntity].m_iIsHit--;
                    }
                    if (lDwarf[iEntity].m_bPathOverride) {
                        lDwarf[iEntity].m_bPathOverride = false;
                    }
                    // The bubble stays until the counter reaches m_iBubbleDuration. Then bubble,
                    // duration and counter are all cleared together.
                    if (lDwarf[iEntity].m_iBubble > 0) {
                        if (lDwarf[iEntity].m_iBubbleDuration > lDwarf[iEntity].m_iBubbleCounter) {
                            lDwarf[iEntity].m_iBubbleCounter++;
                        } else {
                            lDwarf[iEntity].m_iBubble = 0;
                            lDwarf[iEntity].m_iBubbleDuration = 0;
                            lDwarf[iEntity].m_iBubbleCounter = 0;
                        }
                    }
                    // Healing runs only on every 60th frame and never during action 1337. The city
                    // bonus applies inside a 5 by 5 box from city X - 1 to X + 3 and Y - 1 to Y +
                    // 3.
                    if (iFrameUpdates % 60 == 0) {
                        if (lDwarf[iEntity].m_iAction != 1337 && lDwarf[iEntity].m_iHP < lDwarf[iEntity].m_iMaxHP) {
                            if (lDwarf[iEntity].m_v2Position.X >= xCity.m_v2Position.X - 1 && lDwarf[iEntity].m_v2Position.X <= xCity.m_v2Position.X + 3 && lDwarf[iEntity].m_v2Position.Y >= xCity.m_v2Position.Y - 1 && lDwarf[iEntity].m_v2Position.Y <= xCity.m_v2Position.Y + 3) {
                                // Heals 7% of max HP, truncated: max HP 50 gives 3. Below 15 max
                                // HP, the cast yields 0. Elsewhere the dwarf regains 1 HP, and the
                                // result is clamped to max HP.
                                lDwarf[iEntity].m_iHP += (int)(lDwarf[iEntity].m_iMaxHP * 0.07f);
                            } else {
                                lDwarf[iEntity].m_iHP++;
                            }
                            if (lDwarf[iEntity].m_iHP > lDwarf[iEntity].m_iMaxHP) {
                                lDwarf[iEntity].m_iHP = lDwarf[iEntity].m_iMaxHP;
                            }
                        }
                    }
                    // Chooses the speeds in priority order. A path priority above 0 or the "Return
                    // Home" objective uses path move speed with the true dig speed. Otherwise a
                    // positive m_iDirectionOCD without a speed boost override uses both arrow
                    // speeds. Any other case uses the true speeds.
                    if (lDwarf[iEntity].m_iPathPriority > 0 || lDwarf[iEntity].m_sObjective == "Return Home") {
                        lDwarf[iEntity].m_fMoveSpeed = lDwarf[iEntity].m_fMoveSpeedPath;
                        lDwarf[iEntity].m_iAnimation += (int)lDwarf[iEntity].m_fMoveSpeedPath / 3;
                        lDwarf[iEntity].m_fDigSpeed = lDwarf[iEntity].m_fDigSpeedTrue;
                    } else if (lDwarf[iEntity].m_iDirectionOCD > 0 && lDwarf[iEntity].m_iSpeedBoostOverride == 0) {
                        lDwarf[iEntity].m_fMoveSpeed = lDwarf[iEntity].m_fMoveSpeedArrow;
                        lDwarf[iEntity].m_fDigSpeed = lDwarf[iEntity].m_fDigSpeedArrow;
                        lDwarf[iEntity].m_iAnimation += (int)lDwarf[iEntity].m_fMoveSpeedArrow / 3;
                    } else {
                        lDwarf[iEntity].m_fMoveSpeed = lDwarf[iEntity].m_fMoveSpeedTrue;
                        lDwarf[iEntity].m_fDigSpeed = lDwarf[iEntity].m_fDigSpeedTrue;
                    }
                    if (lDwarf[iEntity].m_iAction == 1337) {
                        // While in action 1337, the dwarf's queued path targets are emptied every
                        // frame.
                        lDwarf[iEntity].m_v2PathFindTarget.Clear();
                    }
                    if (lDwarf[iEntity].m_sAnimation == "Digging") {
                        // Digging takes 3 back from the animation, so with only the base step it
                        // advances 22 per frame. At 1000 it wraps to 500 rather than 0, so the dig
                        // loop replays the second half. That wrap happens before the general reset
                        // below, so a digging animation never reaches it.
                        lDwarf[iEntity].m_iAnimation -= 3;
                        if (lDwarf[iEntity].m_iAnimation >= 1000) {
                            lDwarf[iEntity].m_iAnimation = 500;
                            lDwarf[iEntity].m_iAnimationEffects = 0;
                        }
                        // The dust effect and dig sound fire once per loop: the first frame at or
                        // past 600 while m_iAnimationEffects is 0. The sound depends on whether
                        // the target cell holds a mineral.
                        if (lDwarf[iEntity].m_iAnimation >= 600 && lDwarf[iEntity].m_iAnimationEffects == 0) {
                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, lDwarf[iEntity].m_iDirection, "DiggingDust");
                            if (abyGameMapMinerals[(int)lDwarf[iEntity].m_v2BufferPosition.X, (int)lDwarf[iEntity].m_v2BufferPosition.Y] == 0) {
                                SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "Hack", SoundSystem.SoundCategory.GroundLevelSounds);
                            } else {
                                SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "DwarfDigGold", SoundSystem.SoundCategory.GroundLevelSounds);
                            }
                            lDwarf[iEntity].m_iAnimationEffects++;
                        }
                    }
                    // Every other animation wraps to 0 at 1000 and clears the effect counter. An
                    // "Attack" animation turns into "Fighting" at the wrap.
                    if (lDwarf[iEntity].m_iAnimation >= 1000) {
                        if (lDwarf[iEntity].m_sAnimation == "Attack") {
                            lDwarf[iEntity].m_sAnimation = "Fighting";
                        }
                        lDwarf[iEntity].m_iAnimation = 0;
                        lDwarf[iEntity].m_iAnimationEffects = 0;
                    }
                    // Once started, the dynamite countdown grows by one each frame.
                    if (lDwarf[iEntity].m_fDynamiteCountdown > 0) {
                        lDwarf[iEntity].m_fDynamiteCountdown++;
                    }
                    // Past cfDynamiteTimer, any dwarf not walking (action 0) gets a new directive
                    // at once and skips its action this frame.
                    if (lDwarf[iEntity].m_fDynamiteCountdown > cfDynamiteTimer && lDwarf[iEntity].m_iAction != 0) {
                        iEntity += Dwarf_ObtainDirective(iEntity);
                    } else if (lDwarf[iEntity].m_iAction == -2 && Dwarf_ObtainDirective(iEntity) == -1) {
                        iEntity--;
                    } else {
                        if (lDwarf[iEntity].m_xTargetMinion != null) {
                            // While a target minion is set, Enemy_Appear is called for it every
                            // frame, using the index found at the minion's position.
                            Enemy_Appear(Enemy_GetIndex(lDwarf[iEntity].m_xTargetMinion.m_v2Position));
                        }
                        if (lDwarf[iEntity].m_iAction == 0) {
                            // Walking fills m_fMoveProgress by m_fMoveSpeed until it reaches 1000.
                            // At speed 50, that is one cell every 20 frames. Any overshoot is
                            // dropped when the progress resets to 0.
                            lDwarf[iEntity].m_fMoveProgress += lDwarf[iEntity].m_fMoveSpeed;
                            if (lDwarf[iEntity].m_fMoveProgress >= 1000) {
                                lDwarf[iEntity].m_fMoveProgress = 0;
                                // The occupancy count drops at the old cell and rises at the new
                                // one, so abyGameMapEntities keeps matching the dwarves' cells.
                                // Directions 0 to 3 step north, east, south and west.
                                abyGameMapEntities[(int)lDwarf[iEntity].m_v2Position.X, (int)lDwarf[iEntity].m_v2Position.Y]--;
                                if (lDwarf[iEntity].m_iDirection == 0) {
                                    lDwarf[iEntity].m_v2Position.Y--;
                                } else if (lDwarf[iEntity].m_iDirection == 1) {
                                    lDwarf[iEntity].m_v2Position.X++;
                                } else if (lDwarf[iEntity].m_iDirection == 2) {
                                    lDwarf[iEntity].m_v2Position.Y++;
                                } else if (lDwarf[iEntity].m_iDirection == 3) {
                                    lDwarf[iEntity].m_v2Position.X--;
                                }
                                abyGameMapEntities[(int)lDwarf[iEntity].m_v2Position.X, (int)lDwarf[iEntity].m_v2Position.Y]++;
                                if (Dwarf_ObtainDirective(iEntity) == -1) {
                                    iEntity--;
                                }
                            }
                        } else if (lDwarf[iEntity].m_iAction == 1) {
                            // Digging targets m_v2BufferPosition, not the dwarf's own cell.
                            lDwarf[iEntity].m_fActionProgress += lDwarf[iEntity].m_fDigSpeed;
                            int iX = (int)lDwarf[iEntity].m_v2BufferPosition.X;
                            int iY = (int)lDwarf[iEntity].m_v2BufferPosition.Y;
                            // If the target cell is already dug, the dig is abandoned before any
                            // reward. A -1 directive result rewinds the index and uses continue to
                            // leave this dwarf's frame.
                            if (abyGameMap[iX, iY] == 1) {
                                lDwarf[iEntity].m_fActionProgress = 0;
                                lDwarf[iEntity].m_iAction = 0;
                                lDwarf[iEntity].m_sAnimation = "Walking";
                                if (Dwarf_ObtainDirective(iEntity) == -1) {
                                    iEntity--;
                                    continue;
                                }
                            }
                            //New in Mineral Update, minerals are harder to dig (but therefore possible)
                            if (abyGameMapMinerals[iX, iY] > 0) {
                                // Subtracting half the dig speed means minerals fill progress at
                                // half rate. Dig speed 40 needs 25 frames for rock and 50 for a
                                // mineral.
                                lDwarf[iEntity].m_fActionProgress -= (lDwarf[iEntity].m_fDigSpeed / 2);
                            }
                            // On completion, only a cell still at 0 is opened and rewarded. Any
                            // other value sets action -2, so the dwarf requests orders next frame.
                            if (lDwarf[iEntity].m_fActionProgress >= 1000) {
                                if (abyGameMap[iX, iY] == 0) {
                                    SetDiscoveryBorder(iX, iY);
                                    xCurrentGamePointlessData.iSquaresDug++;
                                    // The equality tests fire each milestone exactly once, on the
                                    // dig that brings the running count to that value.
                                    if (xCurrentGamePointlessData.iSquaresDug == 500) {
                                        USoGood_Add(USoGoodMaster.UGood._500Squares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 1000) {
                                        USoGood_Add(USoGoodMaster.UGood._1KSquares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 5000) {
                                        USoGood_Add(USoGoodMaster.UGood._5KSquares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 10000) {
                                        USoGood_Add(USoGoodMaster.UGood._10KSquares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 25000) {
                                        USoGood_Add(USoGoodMaster.UGood._25KSquares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 50000) {
                                        USoGood_Add(USoGoodMaster.UGood._50KSquares);
                                    } else if (xCurrentGamePointlessData.iSquaresDug == 100000) {
                                        USoGood_Add(USoGoodMaster.UGood._100KSquares);
                                    }
                                    // Only "Regular" dwarves earn gold, score, quest progress and
                                    // experience. Other classes still open the cell below.
                                    if (lDwarf[iEntity].m_sClass == "Regular") {
                                        // iExperience is the experience for the dwarf. It starts at
                                        // 1 and is raised by the mineral tier.
                                        int iExperience = 1;
                                        // The level term uses integer division, so the bonus grows
                                        // in steps of 0.25 every five levels. At level 12: 12 / 5
                                        // = 2, giving a factor of 1.5.
                                        float fractionIncrease = 1+((lDwarf[iEntity].m_iLevel/5)*0.25f);
                                        //Reward the player with gold based of various factors, exp for the dwarf.
                                        if (abyGameMapMinerals[iX, iY] == 0 && !xTowerDefense.bIsActive) {
                                            // Plain rock pays (level / 5) + 1 gold, 3 at level 12,
                                            // with half of ciScorePerSquare as integer division.
                                            // During tower defense, plain rock gives no gold or
                                            // score but still the 1 experience.
                                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, 0, "Coin", (lDwarf[iEntity].m_iLevel / 5) + 1);
                                            resources.AddGold((lDwarf[iEntity].m_iLevel / 5) + 1);
                                            SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "RockRemove", SoundSystem.SoundCategory.GroundLevelSounds);
                                            resources.AddScore(ciScorePerSquare / 2);
                                        } else if (abyGameMapMinerals[iX, iY] == 1) {
                                            // Each mineral tier pays its constant times the level
                                            // factor, truncated. The same amount also goes to the
                                            // quest check and the mined-gold tally. Score rises by
                                            // 5, 10, 15 or 20 times ciScorePerSquare for tiers 1
                                            // to 4.
                                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, 0, "Coin", (int)(ciMineralBronze*fractionIncrease));
                                            resources.AddGold((int)(ciMineralBronze * fractionIncrease));
                                            Quest_CheckForUpdate_Minerals((int)(ciMineralBronze * fractionIncrease), 1);
                                            // Experience starts at 1 and gains 5, 10, 20 or 40 by
                                            // tier, so a crystal (tier 4) gives 41.
                                            iExperience += 5;
                                            xCurrentGamePointlessData.iGoldMined += (int)(ciMineralBronze * fractionIncrease);
                                            SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "MoneyIncrease", SoundSystem.SoundCategory.MidLevelSounds);
                                            resources.AddScore(ciScorePerSquare*5);
                                        } else if (abyGameMapMinerals[iX, iY] == 2) {
                                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, 0, "Coin", (int)(ciMineralSilver * fractionIncrease));
                                            resources.AddGold((int)(ciMineralSilver * fractionIncrease));
                                            Quest_CheckForUpdate_Minerals((int)(ciMineralSilver * fractionIncrease), 2);
                                            iExperience += 10;
                                            xCurrentGamePointlessData.iGoldMined += (int)(ciMineralSilver * fractionIncrease);
                                            SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "MoneyIncrease", SoundSystem.SoundCategory.MidLevelSounds);
                                            resources.AddScore(ciScorePerSquare * 10);
                                        } else if (abyGameMapMinerals[iX, iY] == 3) {
                                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, 0, "Coin", (int)(ciMineralGold * fractionIncrease));
                                            resources.AddGold((int)(ciMineralGold * fractionIncrease));
                                            Quest_CheckForUpdate_Minerals((int)(ciMineralGold * fractionIncrease), 3);
                                            iExperience += 20;
                                            xCurrentGamePointlessData.iGoldMined += (int)(ciMineralGold * fractionIncrease);
                                            SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "MoneyIncrease", SoundSystem.SoundCategory.MidLevelSounds);
                                            resources.AddScore(ciScorePerSquare * 15);
                                        } else if (abyGameMapMinerals[iX, iY] == 4) {
                                            AddDynamicEffect(lDwarf[iEntity].m_v2Position, 0, "Coin", (int)(ciMineralCrystal * fractionIncrease));
                                            resources.AddGold((int)(ciMineralCrystal * fractionIncrease));
                                            Quest_CheckForUpdate_Minerals((int)(ciMineralCrystal * fractionIncrease), 4);
                                            iExperience += 40;
                                            xCurrentGamePointlessData.iGoldMined += (int)(ciMineralCrystal * fractionIncrease);
                                            SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "MoneyIncrease", SoundSystem.SoundCategory.MidLevelSounds);
                                            resources.AddScore(ciScorePerSquare * 20);
                                        }
                                        // Mineral digs get their own milestone counter, checked
                                        // the same way as the square count.
                                        if (abyGameMapMinerals[iX, iY] > 0) {
                                            xCurrentGamePointlessData.iMineralSquaresDug++;
                                            if (xCurrentGamePointlessData.iMineralSquaresDug == 25) {
                                                USoGood_Add(USoGoodMaster.UGood._25Minerals);
                                            } else if (xCurrentGamePointlessData.iMineralSquaresDug == 50) {
                                                USoGood_Add(USoGoodMaster.UGood._50Minerals);
                                            } else if (xCurrentGamePointlessData.iMineralSquaresDug == 100) {
                                                USoGood_Add(USoGoodMaster.UGood._100Minerals);
                                            } else if (xCurrentGamePointlessData.iMineralSquaresDug == 200) {
                                                USoGood_Add(USoGoodMaster.UGood._200Minerals);
                                            }
                                        }
                                        Dwarf_GrantExp(iEntity, iExperience);
                                    }
                                    // The mineral layer is cleared only after the rewards have
                                    // read it. CheckSurroundings runs after the cell is marked
                                    // dug, so it sees the new opening.
                                    abyGameMap[iX, iY] = 1;
                                    abyGameMapMinerals[iX, iY] = 0;
                                    CheckSurroundings(iX, iY, "Dwarf", iEntity);
                                    lDwarf[iEntity].m_fActionProgress = 0;
                                    lDwarf[iEntity].m_iAction = 0;
                                    lDwarf[iEntity].m_sAnimation = "Walking";
                                } else {
                                    lDwarf[iEntity].m_fActionProgress = 0;
                                    lDwarf[iEntity].m_iAction = -2;
                                }
                            }
                        } else if (lDwarf[iEntity].m_iAction == 2) {
                            // Breaking a stone wall uses the wall at m_v2BufferPosition. If no
                            // wall is found there, the dwarf simply goes back to walking.
                            int index = StoneWall_GetIndex(lDwarf[iEntity].m_v2BufferPosition);
                            if (index == -1) {
                                lDwarf[iEntity].m_iAction = 0;
                                lDwarf[iEntity].m_sAnimation = "Walking";
                            } else {
                                // Each frame the wall loses health equal to the dwarf's current
                                // dig speed.
                                lStoneWall[index].m_fHealth -= lDwarf[iEntity].m_fDigSpeed;
                                if (lStoneWall[index].m_fHealth <= 0) {
                                    // The cell to open is taken from the dwarf's position and
                                    // facing, not from the buffer position.
                                    int iX = (int)lDwarf[iEntity].m_v2Position.X;
                                    int iY = (int)lDwarf[iEntity].m_v2Position.Y;
                                    if (lDwarf[iEntity].m_iDirection == 0) {
                                        iY--;
                                    } else if (lDwarf[iEntity].m_iDirection == 1) {
                                        iX++;
                                    } else if (lDwarf[iEntity].m_iDirection == 2) {
                                        iY++;
                                    } else if (lDwarf[iEntity].m_iDirection == 3) {
                                        iX--;
                                    }
                                    lDwarf[iEntity].m_fActionProgress = 0;
                                    abyGameMap[iX, iY] = 1;
                                    CheckSurroundings(iX, iY, "Dwarf", iEntity);
                                    lDwarf[iEntity].m_iAction = 0;
                                    lDwarf[iEntity].m_sAnimation = "Walking";
                                    // The rock effect reads the wall's position before
                                    // RemoveElement_Wall(index), because index refers to that wall
                                    // only until the removal.
                                    AddDynamicEffect(lStoneWall[index].m_v2Position, 0, "Rock Explosion");
                                    RemoveElement_Wall(index);
                                    xCurrentGamePointlessData.iWallsDestroyedByDwarfs++;
                                    SoundSystem_PlaySound(lDwarf[iEntity].m_v2Position, "WallDestroyed", SoundSystem.SoundCategory.GroundLevelSounds);
                                }
                            }
                        } else if (lDwarf[iEntity].m_iAction == -1) {
                            // Action -1 waits 10 frames before asking for a new directive. During
                            // those frames, the countdown decrement cancels the increment made
                            // earlier in the frame, so a running dynamite countdown above 1 stays
                            // where it is.
                            lDwarf[iEntity].m_fActionProgress++;
                            if (lDwarf[iEntity].m_fDynamiteCountdown > 1) {
                                lDwarf[iEntity].m_fDynamiteCountdown--;
                            }
                            if (lDwarf[iEntity].m_fActionProgress >= 10) {
                                lDwarf[iEntity].m_fActionProgress = 0;
                                iEntity += Dwarf_ObtainDirective(iEntity);
                            }
                        } else if (lDwarf[iEntity].m_iAction == 3) {
                            // Action 3 waits 90 frames, then moves the dwarf straight to
                            // m_v2BufferPosition and asks for a new directive. The move does not
                            // update abyGameMapEntities.
                            lDwarf[iEntity].m_fActionProgress++;
                            if (lDwarf[iEntity].m_fActionProgress >= 90) {
                                lDwarf[iEntity].m_fActionProgress = 0;
                                lDwarf[iEntity].m_v2Position = lDwarf[iEntity].m_v2BufferPosition;
                                iEntity += Dwarf_ObtainDirective(iEntity);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
