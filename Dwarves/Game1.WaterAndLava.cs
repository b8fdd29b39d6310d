/*
 * Advances the spreading water and lava on the tile map, one step per call. Each front entry adds
 * its flow speed to a running partial flow. Past 1000 it floods its own tile, clears items and
 * outposts there, and starts new fronts on neighbouring tiles whose map value is 1, then leaves
 * its list. On the updates where the running flow crosses a multiple of 100, it strips decorations
 * once past 500 and kills dwarves or enemies on the tile according to their direction and move
 * progress. Lava also marks adjacent stone walls, and a second loop in Lava_Update wears those
 * walls down.
 */
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;

namespace Dwarves
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Methods
        /// <summary>
        /// Runs once per update over every water front, and leaves the distance from the view to
        /// the nearest front in the sound system.
        /// </summary>
        private void Water_Update()
        {
            // The viewport position is divided by 58 so it can be compared with front positions,
            // which the int casts below treat as tile coordinates.
            Vector2 viewpos = (v2ViewPort / 58f);
            // Starting value for the nearest-front search; with no water fronts it is passed to
            // the sound system unchanged.
            float mindistwater = 10000;
            for (int i = 0; i < lWaterFront.Count; i++)
            {
                if (mindistwater > Vector2.Distance(lWaterFront[i].m_v2Position, viewpos))
                    mindistwater = Vector2.Distance(lWaterFront[i].m_v2Position, viewpos);
                // Flow builds up by the front's own speed each call, so faster fronts finish
                // sooner; from 0 with a speed of 25, the total first exceeds 1000 at 1025, on the
                // 41st update.
                lWaterFront[i].m_fPartialFlow += lWaterFront[i].m_fFlowSpeed;
                // The front has filled its tile: the tile is committed to the map and the front
                // spreads, or is replaced, below.
                if (lWaterFront[i].m_fPartialFlow > 1000)
                {
                    // Positions are truncated to ints to index the map grids, so a fractional
                    // position floods the tile at its lower-left corner value.
                    int x = (int)lWaterFront[i].m_v2Position.X, y = (int)lWaterFront[i].m_v2Position.Y;
                    abyGameMap[x, y] = 2;
                    // The parallel water grid records which source filled the tile, and that same
                    // source ID is passed on to every front spawned from here.
                    abyGameMapWater[x, y] = lWaterFront[i].m_bySourceID;
                    // Water and lava both use WaterKill on the newly filled tile, before any items
                    // there are removed.
                    WaterKill(x, y);
                    RemoveElement_Arrow(lWaterFront[i].m_v2Position);
                    RemoveElement_Treasure(lWaterFront[i].m_v2Position);
                    RemoveElement_Dynamite(lWaterFront[i].m_v2Position);
                    // Each outpost covers a 3x3 block starting at its position, with both ends
                    // included; an outpost at (10,4) is hit by fronts from (10..12, 4..6).
                    for (int j = 0; j < lOutposts.Count; j++)
                    {
                        // Already destroyed outposts are skipped, so a second front reaching the
                        // same block does not destroy it again.
                        if (!lOutposts[j].m_bIsDestroyed && lWaterFront[i].m_v2Position.X >= lOutposts[j].m_v2Position.X && lWaterFront[i].m_v2Position.X <= lOutposts[j].m_v2Position.X + 2
                            && lWaterFront[i].m_v2Position.Y >= lOutposts[j].m_v2Position.Y && lWaterFront[i].m_v2Position.Y <= lOutposts[j].m_v2Position.Y + 2)
                        {
                            // The drowned flag is set after Outpost_Destroy returns, so it holds
                            // whatever state that call leaves.
                            Outpost_Destroy(j);
                            lOutposts[j].m_bIsDrowned = true;
                        }

                    }
                    
                    // Direction codes passed on: 0 for y-1, 2 for y+1, 3 for x-1, 1 for x+1,
                    // matching the opposite-direction rule used below where opposite codes differ
                    // by 2. Only tiles whose map value is 1 get a new front; a hole there only
                    // gets a static effect. The ±1 indexing has no bounds check, so a front on the
                    // map border would index outside abyGameMap.
                    if (abyGameMap[x, y - 1] == 1)
                        AddElement_Water(new Vector2(x, y - 1), 0, lWaterFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x, y - 1))
                        AddStaticEffect(new Vector2(x, y - 1), 0, "WaterHole");
                    // Each neighbour is tested on its own, so one finished front can start up to
                    // four new ones.
                    if (abyGameMap[x, y + 1] == 1)
                        AddElement_Water(new Vector2(x, y + 1), 2, lWaterFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x, y + 1))
                        AddStaticEffect(new Vector2(x, y + 1), 2, "WaterHole");
                    if (abyGameMap[x - 1, y] == 1)
                        AddElement_Water(new Vector2(x - 1, y), 3, lWaterFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x - 1, y))
                        AddStaticEffect(new Vector2(x - 1, y), 3, "WaterHole");
                    if (abyGameMap[x + 1, y] == 1)
                        AddElement_Water(new Vector2(x + 1, y), 1, lWaterFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x + 1, y))
                        AddStaticEffect(new Vector2(x + 1, y), 1, "WaterHole");

                    // The post-decrement removes this front and steps i back, so the entry that
                    // moves into slot i is not skipped.
                    RemoveElement_Water(i--);
                }
                else if (lWaterFront[i].m_fPartialFlow % 100 <= lWaterFront[i].m_fFlowSpeed)
                {
                    // This branch runs only on updates where the flow has just crossed a multiple
                    // of 100, that is, where the remainder is no bigger than one step. With speed
                    // 30, 90→120 leaves 20 ≤ 30, so the checks run; 120→150 leaves 50, so they
                    // don't. Beyond 500 the tile's wall and ground decorations are removed.
                    if (lWaterFront[i].m_fPartialFlow > 500)
                    {
                        Decoration_RemoveWallDecoration((int)lWaterFront[i].m_v2Position.X, (int)lWaterFront[i].m_v2Position.Y);
                        Decoration_RemoveGroundDecoration((int)lWaterFront[i].m_v2Position.X, (int)lWaterFront[i].m_v2Position.Y);
                    }
                    // Dwarves are looked up twice, first plainly and then with the true flag. A
                    // dwarf found by the plain lookup is handled only here, and the flagged lookup
                    // is tried only when the plain one finds none.
                    if (Dwarf_GetIndex(lWaterFront[i].m_v2Position) > -1)
                    {
                        int iDeadDwarf = Dwarf_GetIndex(lWaterFront[i].m_v2Position);
                        // A dwarf whose action is 0 is judged by how its direction relates to the
                        // front's direction; any other action dies once the flow passes 500.
                        if (lDwarf[iDeadDwarf].m_iAction == 0)
                        {
                            // The opposite direction is the dwarf's direction minus 2, wrapped
                            // into 0..3: direction 1 gives 3, and direction 3 gives 1.
                            int iMirrorDir = lDwarf[iDeadDwarf].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            // Moving the same way as the water means the flow has to outrun the
                            // dwarf's progress: flow 800 against progress 250 gives 550 and kills,
                            // while progress 400 gives 400 and spares.
                            if (lDwarf[iDeadDwarf].m_iDirection == lWaterFront[i].m_iDirection)
                            {
                                if (lWaterFront[i].m_fPartialFlow - lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                            else if (iMirrorDir == lWaterFront[i].m_iDirection)
                            {
                                // Moving against the water, flow and progress add up: flow 300
                                // plus progress 250 gives 550 and kills.
                                if (lWaterFront[i].m_fPartialFlow + lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                            else
                            {
                                // A sideways move kills only past half flow, and only while the
                                // dwarf is under 400 progress.
                                if (lWaterFront[i].m_fPartialFlow > 500 && lDwarf[iDeadDwarf].m_fMoveProgress < 400)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                        }
                        else
                        {
                            // A dwarf with a non-zero action has no progress term, so half flow is
                            // enough.
                            if (lWaterFront[i].m_fPartialFlow > 500)
                                KillDwarf(iDeadDwarf, "Water");
                        }
                    }
                    else if (Dwarf_GetIndex(lWaterFront[i].m_v2Position, true) > -1)
                    {
                        // Dwarves found only by the flagged lookup follow the same pattern with
                        // shifted limits. When their action is not 0, this lookup has no branch
                        // for them, so they are not killed here.
                        int iDeadDwarf = Dwarf_GetIndex(lWaterFront[i].m_v2Position, true);
                        if (lDwarf[iDeadDwarf].m_iAction == 0)
                        {
                            int iMirrorDir = lDwarf[iDeadDwarf].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lDwarf[iDeadDwarf].m_iDirection == lWaterFront[i].m_iDirection)
                            {
                                if (lWaterFront[i].m_fPartialFlow - lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                            else if (iMirrorDir == lWaterFront[i].m_iDirection)
                            {
                                // Against the water, the total must pass 1000 here instead of 500:
                                // flow 700 plus progress 400 gives 1100, minus 500 is 600, which
                                // kills.
                                if (lWaterFront[i].m_fPartialFlow + lDwarf[iDeadDwarf].m_fMoveProgress - 500 > 500)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                            else
                            {
                                // A sideways move kills only above 600 progress here, the reverse
                                // of the below-400 test for the plain lookup.
                                if (lWaterFront[i].m_fPartialFlow > 500 && lDwarf[iDeadDwarf].m_fMoveProgress > 600)
                                    KillDwarf(iDeadDwarf, "Water");
                            }
                        }
                    }
                    // Enemies are checked independently of dwarves, so both can die on the same
                    // update. The limits match the dwarf checks above.
                    if (Enemy_GetIndex(lWaterFront[i].m_v2Position) > -1)
                    {
                        int iDeadEnemy = Enemy_GetIndex(lWaterFront[i].m_v2Position);
                        if (lEnemy[iDeadEnemy].m_iAction == 0)
                        {
                            int iMirrorDir = lEnemy[iDeadEnemy].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lEnemy[iDeadEnemy].m_iDirection == lWaterFront[i].m_iDirection)
                            {
                                if (lWaterFront[i].m_fPartialFlow - lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                            else if (iMirrorDir == lWaterFront[i].m_iDirection)
                            {
                                if (lWaterFront[i].m_fPartialFlow + lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                            else
                            {
                                if (lWaterFront[i].m_fPartialFlow > 500 && lEnemy[iDeadEnemy].m_fMoveProgress < 400)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                        }
                        else
                        {
                            if (lWaterFront[i].m_fPartialFlow > 500)
                                KillEnemy(iDeadEnemy, "Water");
                        }
                    }
                    else if (Enemy_GetIndex(lWaterFront[i].m_v2Position, true) > -1)
                    {
                        int iDeadEnemy = Enemy_GetIndex(lWaterFront[i].m_v2Position, true);
                        if (lEnemy[iDeadEnemy].m_iAction == 0)
                        {
                            int iMirrorDir = lEnemy[iDeadEnemy].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lEnemy[iDeadEnemy].m_iDirection == lWaterFront[i].m_iDirection)
                            {
                                if (lWaterFront[i].m_fPartialFlow - lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                            else if (iMirrorDir == lWaterFront[i].m_iDirection)
                            {
                                // As for dwarves, the opposite-direction case for the flagged
                                // lookup needs flow plus progress above 1000.
                                if (lWaterFront[i].m_fPartialFlow + lEnemy[iDeadEnemy].m_fMoveProgress - 500 > 500)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                            else
                            {
                                if (lWaterFront[i].m_fPartialFlow > 500 && lEnemy[iDeadEnemy].m_fMoveProgress > 600)
                                    KillEnemy(iDeadEnemy, "Water");
                            }
                        }
                        else
                        {
                            // Unlike the dwarf version, an enemy from the flagged lookup with a
                            // non-zero action still dies past half flow.
                            if (lWaterFront[i].m_fPartialFlow > 500)
                                KillEnemy(iDeadEnemy, "Water");
                        }
                    }
                }
            }

            // The nearest distance found this update feeds the sound system's flood distance, or
            // 10000 if there were no water fronts.
            xSoundSystem.fTrueFloodDistance = mindistwater;
        }
        /// <summary>
        /// Moves every lava front the same way water fronts move, and also marks stone walls next
        /// to finished lava tiles. A second loop then burns down the marked walls, and a mark is
        /// dropped once its wall is gone.
        /// </summary>
        private void Lava_Update()
        {
            for (int i = 0; i < lLavaFront.Count; i++)
            {
                lLavaFront[i].m_fPartialFlow += lLavaFront[i].m_fFlowSpeed;
                if (lLavaFront[i].m_fPartialFlow > 1000)
                {
                    int x = (int)lLavaFront[i].m_v2Position.X, y = (int)lLavaFront[i].m_v2Position.Y;
                    abyGameMap[x, y] = 2;
                    // Lava keeps its own source grid, but it sets the shared map to the same value
                    // 2 as water.
                    abyGameMapLava[x, y] = lLavaFront[i].m_bySourceID;
                    WaterKill(x, y);
                    RemoveElement_Arrow(lLavaFront[i].m_v2Position);
                    RemoveElement_Treasure(lLavaFront[i].m_v2Position);
                    RemoveElement_Dynamite(lLavaFront[i].m_v2Position);
                    for (int j = 0; j < lOutposts.Count; j++)
                    {
                        if (!lOutposts[j].m_bIsDestroyed && lLavaFront[i].m_v2Position.X >= lOutposts[j].m_v2Position.X && lLavaFront[i].m_v2Position.X <= lOutposts[j].m_v2Position.X + 2
                            && lLavaFront[i].m_v2Position.Y >= lOutposts[j].m_v2Position.Y && lLavaFront[i].m_v2Position.Y <= lOutposts[j].m_v2Position.Y + 2)
                        {
                            Outpost_Destroy(j);
                            // Outposts reached by lava are flagged the same way as those reached
                            // by water.
                            lOutposts[j].m_bIsDrowned = true;
                        }

                    }

                    // Same neighbour pattern and direction codes as water; the new fronts inherit
                    // this front's source ID.
                    if (abyGameMap[x, y - 1] == 1)
                        AddElement_Lava(new Vector2(x, y - 1), 0, lLavaFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x, y - 1))
                        AddStaticEffect(new Vector2(x, y - 1), 0, "LavaHole");
                    if (abyGameMap[x, y + 1] == 1)
                        AddElement_Lava(new Vector2(x, y + 1), 2, lLavaFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x, y + 1))
                        AddStaticEffect(new Vector2(x, y + 1), 2, "LavaHole");
                    if (abyGameMap[x - 1, y] == 1)
                        AddElement_Lava(new Vector2(x - 1, y), 3, lLavaFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x - 1, y))
                        AddStaticEffect(new Vector2(x - 1, y), 3, "LavaHole");
                    if (abyGameMap[x + 1, y] == 1)
                        AddElement_Lava(new Vector2(x + 1, y), 1, lLavaFront[i].m_bySourceID);
                    else if (Hole_ExistAt(x + 1, y))
                        AddStaticEffect(new Vector2(x + 1, y), 1, "LavaHole");

                    // A stone wall on any side gets a lava mark facing back with that side's
                    // direction code, and the second loop below wears it down. Several finished
                    // fronts next to one wall can each add a mark.
                    if (StoneWall_GetIndex(x, y - 1) >= 0)
                        AddElement_LavaMark(new Vector2(x, y - 1), 0, lLavaFront[i].m_bySourceID);
                    if (StoneWall_GetIndex(x, y + 1) >= 0)
                        AddElement_LavaMark(new Vector2(x, y + 1), 2, lLavaFront[i].m_bySourceID);
                    if (StoneWall_GetIndex(x - 1, y) >= 0)
                        AddElement_LavaMark(new Vector2(x - 1, y), 3, lLavaFront[i].m_bySourceID);
                    if (StoneWall_GetIndex(x + 1, y) >= 0)
                        AddElement_LavaMark(new Vector2(x + 1, y), 1, lLavaFront[i].m_bySourceID);

                    // Each of the four neighbours is rechecked after the map and the new fronts
                    // have been updated for this tile.
                    CheckPosition(x, y - 1, 0);
                    CheckPosition(x, y + 1, 0);
                    CheckPosition(x - 1, y, 0);
                    CheckPosition(x + 1, y, 0);
                    // Removes the finished lava front; the decrement keeps the following entry
                    // from being skipped.
                    RemoveElement_Lava(i--);
                }
                else if (lLavaFront[i].m_fPartialFlow % 100 <= lLavaFront[i].m_fFlowSpeed)
                {
                    if (lLavaFront[i].m_fPartialFlow > 500)
                    {
                        Decoration_RemoveWallDecoration((int)lLavaFront[i].m_v2Position.X, (int)lLavaFront[i].m_v2Position.Y);
                        Decoration_RemoveGroundDecoration((int)lLavaFront[i].m_v2Position.X, (int)lLavaFront[i].m_v2Position.Y);
                    }
                    if (Dwarf_GetIndex(lLavaFront[i].m_v2Position) > -1)
                    {
                        int iDeadDwarf = Dwarf_GetIndex(lLavaFront[i].m_v2Position);
                        if (lDwarf[iDeadDwarf].m_iAction == 0)
                        {
                            int iMirrorDir = lDwarf[iDeadDwarf].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lDwarf[iDeadDwarf].m_iDirection == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow - lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                            else if (iMirrorDir == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow + lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                            else
                            {
                                if (lLavaFront[i].m_fPartialFlow > 500 && lDwarf[iDeadDwarf].m_fMoveProgress < 400)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                        }
                        else
                        {
                            if (lLavaFront[i].m_fPartialFlow > 500)
                                KillDwarf(iDeadDwarf, "Lava");
                        }
                    }
                    else if (Dwarf_GetIndex(lLavaFront[i].m_v2Position, true) > -1)
                    {
                        int iDeadDwarf = Dwarf_GetIndex(lLavaFront[i].m_v2Position, true);
                        if (lDwarf[iDeadDwarf].m_iAction == 0)
                        {
                            int iMirrorDir = lDwarf[iDeadDwarf].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lDwarf[iDeadDwarf].m_iDirection == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow - lDwarf[iDeadDwarf].m_fMoveProgress > 500)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                            else if (iMirrorDir == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow + lDwarf[iDeadDwarf].m_fMoveProgress - 500 > 500)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                            else
                            {
                                if (lLavaFront[i].m_fPartialFlow > 500 && lDwarf[iDeadDwarf].m_fMoveProgress > 600)
                                    KillDwarf(iDeadDwarf, "Lava");
                            }
                        }
                    }
                    if (Enemy_GetIndex(lLavaFront[i].m_v2Position) > -1)
                    {
                        int iDeadEnemy = Enemy_GetIndex(lLavaFront[i].m_v2Position);
                        if (lEnemy[iDeadEnemy].m_iAction == 0)
                        {
                            int iMirrorDir = lEnemy[iDeadEnemy].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lEnemy[iDeadEnemy].m_iDirection == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow - lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                            else if (iMirrorDir == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow + lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                            else
                            {
                                if (lLavaFront[i].m_fPartialFlow > 500 && lEnemy[iDeadEnemy].m_fMoveProgress < 400)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                        }
                        else
                        {
                            if (lLavaFront[i].m_fPartialFlow > 500)
                                KillEnemy(iDeadEnemy, "Lava");
                        }
                    }
                    else if (Enemy_GetIndex(lLavaFront[i].m_v2Position, true) > -1)
                    {
                        int iDeadEnemy = Enemy_GetIndex(lLavaFront[i].m_v2Position, true);
                        if (lEnemy[iDeadEnemy].m_iAction == 0)
                        {
                            int iMirrorDir = lEnemy[iDeadEnemy].m_iDirection - 2;
                            if (iMirrorDir < 0)
                                iMirrorDir += 4;
                            if (lEnemy[iDeadEnemy].m_iDirection == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow - lEnemy[iDeadEnemy].m_fMoveProgress > 500)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                            else if (iMirrorDir == lLavaFront[i].m_iDirection)
                            {
                                if (lLavaFront[i].m_fPartialFlow + lEnemy[iDeadEnemy].m_fMoveProgress - 500 > 500)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                            else
                            {
                                if (lLavaFront[i].m_fPartialFlow > 500 && lEnemy[iDeadEnemy].m_fMoveProgress > 600)
                                    KillEnemy(iDeadEnemy, "Lava");
                            }
                        }
                        else
                        {
                            if (lLavaFront[i].m_fPartialFlow > 500)
                                KillEnemy(iDeadEnemy, "Lava");
                        }
                    }
                }
            }
            // Lava marks are processed after all fronts, so a mark added this update starts
            // burning in the same call.
            for (int i = 0; i < lLavaMark.Count; i++)
            {
                // The wall index is fetched again for every mark on every update, so wall removals
                // that shift indices cannot leave a stale index behind.
                int w = StoneWall_GetIndex(lLavaMark[i].m_v2Position);
                if (w == -1)
                    RemoveElement_LavaMark(i--);
                else
                {
                    // Every fourth frame, three burn effects appear at the mark, each with a value
                    // from 8 to 49, because randomizer.Next(42) returns 0 to 41.
                    if (iFrameUpdates % 4 == 0)
                    {
                        AddDynamicEffect(lLavaMark[i].m_v2Position, lLavaMark[i].m_iDirection, "Lava Burn", 8 + randomizer.Next(42));
                        AddDynamicEffect(lLavaMark[i].m_v2Position, lLavaMark[i].m_iDirection, "Lava Burn", 8 + randomizer.Next(42));
                        AddDynamicEffect(lLavaMark[i].m_v2Position, lLavaMark[i].m_iDirection, "Lava Burn", 8 + randomizer.Next(42));
                    }

                    // Each mark takes 3 health per update from its wall, so two marks on one wall
                    // drain it twice as fast; a wall with 300 health under one mark lasts 100
                    // updates.
                    lStoneWall[w].m_fHealth -= 3f;
                    if (lStoneWall[w].m_fHealth <= 0)
                    {
                        // The mark's position is still read after the wall is removed, so the mark
                        // must stay in the list until CheckSurroundings has run.
                        SoundSystem_PlaySound(lLavaMark[i].m_v2Position, "WallDestroyed", SoundSystem.SoundCategory.MidLevelSounds);
                        RemoveElement_Wall(w);
                        CheckSurroundings((int)lLavaMark[i].m_v2Position.X, (int)lLavaMark[i].m_v2Position.Y, "Lava", 0);
                        // Removes the mark once its wall is destroyed; the decrement keeps the
                        // following mark from being skipped.
                        RemoveElement_LavaMark(i--);
                    }
                }
            }
        }
        #endregion
    }
}
