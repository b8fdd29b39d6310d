/*
 * Keeps, for each entry in lDynamicMaps, a per-square field of directions and distances over a
 * rectangle of abyGameMap, and lifts and draws the fog of war. Each square's direction code is 0
 * for y-1, 1 for x+1, 2 for y+1, 3 for x-1, or 4 for no path (length 60000). There are two layers:
 * a regular one through type 1 squares and a wall one that also passes stone walls. Changes enter
 * through DynamicMaps_CloseSquare and the DynamicMaps_Add helpers as FIFO waves, UpdateDynamicMaps
 * drains them a few squares per call, and the FindPath methods read the results.
 * FogOfWar_AddVisibility clears abyGameMapFogOfWar around what a unit sees, and Render_FogOfWar
 * draws what is still fogged in Dark mode.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Creating Maps
        /// <summary>
        /// Moves every dynamic map on by a bounded number of wave steps per call, so a path change
        /// spreads over several frames instead of one. For each map it first decides whether to
        /// drop the waves for a full DynamicMap_RecalculateNow. It then drains, in this order, the
        /// regular open wave and the regular close wave. Only once both regular waves are empty
        /// does it drain the two wall waves.
        /// </summary>
        private void UpdateDynamicMaps()
        {
            // The test below skips map 0 only while the sandbox is active and its main building is
            // disabled. Every other map is updated on every call.
            for (int i = 0; i < lDynamicMaps.Count; i++)
			{
                //Only create maps when needed
                if (xSandboxControls.bSandboxActive == false || xSandboxControls.bDisableMainBuilding == false || i > 0)
                {
                    // The frame counter only advances while the wall open wave is empty and the
                    // map is flagged by bToBeRecalculated. A flagged map is rebuilt once the
                    // counter reaches lOutposts.Count * 30 + 630; for example, 2 outposts give 60
                    // + 630 = 690 frames.
                    if (lDynamicMaps[i].lv2OpenWaveWall.Count == 0)
                    {
                        // bRecalculating is cleared whenever the wall open wave is empty, and the
                        // size checks in the else branch act only while it is false.
                        lDynamicMaps[i].bRecalculating = false;
                        if (lDynamicMaps[i].bToBeRecalculated)
                            lDynamicMaps[i].iFramesSinceLastCompletion++;
                        if (lDynamicMaps[i].iFramesSinceLastCompletion >= lOutposts.Count * 30 + 30 * 21)
                            DynamicMap_RecalculateNow(i);
                    }
                    else
                    {
                        // While the wall open wave is still busy, a backlog of 500 * 3 = 1500 or
                        // more squares on either open wave forces an immediate rebuild. A regular
                        // backlog of 750 or more only flags the map, so the frame counter above
                        // schedules the rebuild later.
                        bool bRecalculatedNow = false;
                        if (lDynamicMaps[i].bRecalculating == false)
                        {
                            if (lDynamicMaps[i].lv2OpenWaveRegular.Count >= 500 * 3 || lDynamicMaps[i].lv2OpenWaveWall.Count >= 500 * 3)
                            {
                                DynamicMap_RecalculateNow(i);
                                bRecalculatedNow = true;
                            }
                        }
                        // bRecalculatedNow stops a map that was just rebuilt from also being
                        // flagged in the same call.
                        if (bRecalculatedNow == false && lDynamicMaps[i].bRecalculating == false)
                        {
                            if (lDynamicMaps[i].lv2OpenWaveRegular.Count >= 250 * 3 || lDynamicMaps[i].lv2OpenWaveWall.Count >= 500 * 3)
                                lDynamicMaps[i].bToBeRecalculated = true;
                        }
                    }

                    #region Open Map
                    // The step budget per map shrinks as maps are added: 180 minus 20 per map,
                    // floored at 60. Three maps give 120 steps, and six or more maps all give 60.
                    // Each of the four wave loops below recomputes its own fresh budget.
                    int i_Throttle = 180 - lDynamicMaps.Count * 20;
                    if (i_Throttle < 60)
                        i_Throttle = 60;
                    // The loop tests the hash set's count but reads the linked list's head, so
                    // both collections must always hold the same squares, which the
                    // DynamicMaps_Add helpers ensure. Squares come out first in, first out.
                    while (lDynamicMaps[i].hv2OpenWaveRegular.Count > 0 && i_Throttle > 0)
                    {
                        Vector2 v2Current = lDynamicMaps[i].lv2OpenWaveRegular.First.Value;
                        i_Throttle--;

                        int iX = (int)v2Current.X;
                        int iY = (int)v2Current.Y;
                        // Wave squares are local to the map, and adding v2MapOffset gives the
                        // abyGameMap square. For example, local (3,4) with offset (10,20) reads
                        // abyGameMap[13,24].
                        int iActualX = (int)v2Current.X + (int)lDynamicMaps[i].v2MapOffset.X;
                        int iActualY = (int)v2Current.Y + (int)lDynamicMaps[i].v2MapOffset.Y;
                        
                        // Actively directions
                        int iArrow = lDynamicMaps[i].SquareDirRegularPath[iX, iY];
                        // iArrow and iLength start as the square's stored direction and distance,
                        // then become the best neighbour found so far. Direction 4 with length
                        // 60000 marks a square that has no path.
                        int iLength = lDynamicMaps[i].SquareLengthRegularPath[iX, iY];
                        // bLengthOpened records that some passable neighbour was strictly shorter
                        // than the running best, so the square must be rewritten below.
                        bool bLengthOpened = false;
                        // Direction codes collected here are pushed onto the open wave only after
                        // the square itself is settled.
                        List<int> li_PropagateOpenWave = new List<int>();

                        //Check all surrounding squares for shorter paths. If these squares have a shorter distance to the cell,
                        //then it updates the "true" variable to the new direction. This results in an optimal path.
                        // North
                        if (iY > 0 && abyGameMap[iActualX, iActualY - 1] == 1)
                        {
                            // On the regular map only type 1 squares of abyGameMap count as
                            // neighbours. A neighbour shorter than the running best becomes the
                            // new parent. Otherwise, a neighbour with no path, or one more than a
                            // step farther than the best, could improve through this square and is
                            // queued.
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX, iY - 1] < iLength)
                            {
                                // If an earlier neighbour had already been adopted, it is
                                // displaced and queued again. Worked example: a square at (4,
                                // 60000) with north at 5 and east at 3 first adopts north as (0,
                                // 5). East then replaces it and north is queued, so the square
                                // ends as direction 1 with length 4.
                                if (bLengthOpened)
                                    li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                iArrow = 0;
                                iLength = lDynamicMaps[i].SquareLengthRegularPath[iX, iY - 1];
                                bLengthOpened = true;
                            }
                            else if (lDynamicMaps[i].SquareDirRegularPath[iX, iY - 1] == 4 || lDynamicMaps[i].SquareLengthRegularPath[iX, iY - 1] > iLength + 1)
                                li_PropagateOpenWave.Add(0);            // Current direction must be propagated
                        }

                        // South
                        if (iY < lDynamicMaps[i].iHeight - 1 && abyGameMap[iActualX, iActualY + 1] == 1)
                        {
                            // South, at y+1, stores direction 2 under the same rules as north.
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX, iY + 1] < iLength)
                            {
                                if (bLengthOpened)
                                    li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                iLength = lDynamicMaps[i].SquareLengthRegularPath[iX, iY + 1];
                                iArrow = 2;
                                bLengthOpened = true;
                            }
                            else if (lDynamicMaps[i].SquareDirRegularPath[iX, iY + 1] == 4 || lDynamicMaps[i].SquareLengthRegularPath[iX, iY + 1] > iLength + 1)
                                li_PropagateOpenWave.Add(2);            // Current direction must be propagated
                        }

                        // East
                        if (iX < lDynamicMaps[i].iWidth - 1 && abyGameMap[iActualX + 1, iActualY] == 1)
                        {
                            // Direction 1 is stored for the neighbour at x+1, here and on the wall
                            // map alike.
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX + 1, iY] < iLength)
                            {
                                if (bLengthOpened)
                                    li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                iLength = lDynamicMaps[i].SquareLengthRegularPath[iX + 1, iY];
                                iArrow = 1;
                                bLengthOpened = true;
                            }
                            else if (lDynamicMaps[i].SquareDirRegularPath[iX + 1, iY] == 4 || lDynamicMaps[i].SquareLengthRegularPath[iX + 1, iY] > iLength + 1)
                                li_PropagateOpenWave.Add(1);            // Current direction must be propagated
                        }

                        // West
                        if (iX > 0 && abyGameMap[iActualX - 1, iActualY] == 1)
                        {
                            // Direction 3 is stored for x-1. Only a strictly shorter neighbour
                            // replaces the running best, so on equal lengths the neighbour checked
                            // earliest keeps the square.
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX - 1, iY] < iLength)
                            {
                                if (bLengthOpened)
                                    li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                iLength = lDynamicMaps[i].SquareLengthRegularPath[iX - 1, iY];
                                iArrow = 3;
                                bLengthOpened = true;
                            }
                            else if (lDynamicMaps[i].SquareDirRegularPath[iX - 1, iY] == 4 || lDynamicMaps[i].SquareLengthRegularPath[iX - 1, iY] > iLength + 1)
                                li_PropagateOpenWave.Add(3);            // Current direction must be propagated
                        }

                        if (bLengthOpened)
                        {
                            lDynamicMaps[i].SquareDirRegularPath[iX, iY] = (byte)iArrow;
                            // The stored length is the parent's length plus one. A square with no
                            // shorter neighbour keeps its old values.
                            lDynamicMaps[i].SquareLengthRegularPath[iX, iY] = (ushort)(iLength + 1);
                        }

                        // Propagate other directions, if there is any reason to
                        if (iArrow != 4)
                        {
                            // A square still at direction 4 has no path to offer, so nothing is
                            // propagated from it. The neighbours it noted stay untouched until
                            // another wave reaches them.
                            for (int j = 0; j < li_PropagateOpenWave.Count; j++)
                            {
                                // Codes in the list are direction numbers: 0 is y-1, 2 is y+1, 1
                                // is x+1 and 3 is x-1.
                                if (li_PropagateOpenWave[j] == 0)           // NORTH
                                    DynamicMaps_AddOpenWave(new Vector2(iX, iY - 1), i);
                                else if (li_PropagateOpenWave[j] == 2)      // SOUTH
                                    DynamicMaps_AddOpenWave(new Vector2(iX, iY + 1), i);
                                else if (li_PropagateOpenWave[j] == 1)      // EAST
                                    DynamicMaps_AddOpenWave(new Vector2(iX + 1, iY), i);
                                else if (li_PropagateOpenWave[j] == 3)      // WEST
                                    DynamicMaps_AddOpenWave(new Vector2(iX - 1, iY), i);
                            }
                        }

                        // Remove item from both open wave lists
                        lDynamicMaps[i].hv2OpenWaveRegular.Remove(v2Current);
                        // The head is dequeued only after it is processed. Because it also leaves
                        // the hash set, a later Add can queue the same square again.
                        lDynamicMaps[i].lv2OpenWaveRegular.RemoveFirst();
                    }
                    #endregion

                    #region Closed Map
                    // The close wave runs after the open wave, so squares it sends to the open
                    // wave are opened on a later call at the earliest.
                    i_Throttle = 180 - lDynamicMaps.Count * 20;
                    if (i_Throttle < 60)
                        i_Throttle = 60;
                    // Every closed square loses its path. Neighbours farther than it may have
                    // routed through it, so they are closed too. A neighbour that is as short or
                    // shorter can still feed it, so the square goes onto the open wave to be
                    // rebuilt from there.
                    while (lDynamicMaps[i].hv2CloseWaveRegular.Count > 0 && i_Throttle > 0)
                    {
                        Vector2 v2Current = lDynamicMaps[i].lv2CloseWaveRegular.First.Value;
                        i_Throttle--;

                        int iX = (int)v2Current.X;
                        int iY = (int)v2Current.Y;
                        int iActualX = (int)v2Current.X + (int)lDynamicMaps[i].v2MapOffset.X;
                        int iActualY = (int)v2Current.Y + (int)lDynamicMaps[i].v2MapOffset.Y;
                        // bFrontierValid is false when the square is no longer type 1 on
                        // abyGameMap. Such a square is closed here and not put back on the open
                        // wave by this step.
                        bool bFrontierValid = true;
                        //CHECK IF THIS IS A VALID FRONTIER OR NOT (CANNOT GET CLOSED OTHERWISE)
                        if (abyGameMap[iActualX, iActualY] != 1)
                            bFrontierValid = false;

                        // Actively directions
                        int iArrow = lDynamicMaps[i].SquareDirRegularPath[iX, iY];
                        // iLength is read before the square is reset, so the neighbour comparisons
                        // use its old distance. Worked example: a square at 7 has neighbours at 8
                        // and 6. The one at 8 gets a close wave, and the one at 6 puts the square
                        // on the open wave, where it can be rebuilt to 7.
                        int iLength = lDynamicMaps[i].SquareLengthRegularPath[iX, iY];
                        List<int> li_PropagateCloseWave = new List<int>();

                        // North
                        if (iY > 0 && lDynamicMaps[i].SquareDirRegularPath[iX, iY - 1] != 4)
                        {
                            // Neighbours already at direction 4 are ignored, which keeps the close
                            // wave from revisiting squares it has closed. Neighbour terrain is not
                            // checked here.
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX, iY - 1] > iLength)
                                li_PropagateCloseWave.Add(0);
                            else if (bFrontierValid)
                                DynamicMaps_AddOpenWave(new Vector2(iX, iY), i);
                        }

                        // South
                        if (iY < lDynamicMaps[i].iHeight - 1 && lDynamicMaps[i].SquareDirRegularPath[iX, iY + 1] != 4)
                        {
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX, iY + 1] > iLength)
                                li_PropagateCloseWave.Add(2);
                            else if (bFrontierValid)
                                DynamicMaps_AddOpenWave(new Vector2(iX, iY), i);
                        }

                        // East
                        if (iX < lDynamicMaps[i].iWidth - 1 && lDynamicMaps[i].SquareDirRegularPath[iX + 1, iY] != 4)
                        {
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX + 1, iY] > iLength)
                                li_PropagateCloseWave.Add(1);
                            else if (bFrontierValid)
                                DynamicMaps_AddOpenWave(new Vector2(iX, iY), i);
                        }

                        // West
                        if (iX > 0 && lDynamicMaps[i].SquareDirRegularPath[iX - 1, iY] != 4)
                        {
                            if (lDynamicMaps[i].SquareLengthRegularPath[iX - 1, iY] > iLength && lDynamicMaps[i].SquareDirRegularPath[iX - 1, iY] != 4)
                                li_PropagateCloseWave.Add(3);
                            else if (bFrontierValid)
                                DynamicMaps_AddOpenWave(new Vector2(iX, iY), i);
                        }

                        lDynamicMaps[i].SquareDirRegularPath[iX, iY] = 4;
                        // A square left like this reads as direction 4 to FindPath_ClosestBase and
                        // as 60000 to FindPath_ClosestBaseDistance until an open wave rebuilds it.
                        lDynamicMaps[i].SquareLengthRegularPath[iX, iY] = 60000;

                        // Propagate other directions, if there is any reason to
                        for (int j = 0; j < li_PropagateCloseWave.Count; j++)
                        {
                            if (li_PropagateCloseWave[j] == 0)           // NORTH
                                DynamicMaps_AddCloseWave(new Vector2(iX, iY - 1), i);
                            else if (li_PropagateCloseWave[j] == 2)      // SOUTH
                                DynamicMaps_AddCloseWave(new Vector2(iX, iY + 1), i);
                            else if (li_PropagateCloseWave[j] == 1)      // EAST
                                DynamicMaps_AddCloseWave(new Vector2(iX + 1, iY), i);
                            else if (li_PropagateCloseWave[j] == 3)      // WEST
                                DynamicMaps_AddCloseWave(new Vector2(iX - 1, iY), i);
                        }

                        // Remove item from both close wave lists
                        lDynamicMaps[i].hv2CloseWaveRegular.Remove(v2Current);
                        lDynamicMaps[i].lv2CloseWaveRegular.RemoveFirst();
                    }
                    #endregion

                    #region Walls
                    // The wall waves wait until both regular waves are empty, so on each map the
                    // regular layer settles first.
                    if (lDynamicMaps[i].hv2OpenWaveRegular.Count == 0 && lDynamicMaps[i].hv2CloseWaveRegular.Count == 0)
                    {
                        #region Open Map
                        i_Throttle = 180 - lDynamicMaps.Count * 20;
                        if (i_Throttle < 60)
                            i_Throttle = 60;
                        // The wall open wave also stays idle while any wall close wave is pending.
                        // In a call with queued wall closes, only the close loop below runs, and
                        // opening resumes once it has drained.
                        while (lDynamicMaps[i].hv2CloseWaveWall.Count == 0 && lDynamicMaps[i].hv2OpenWaveWall.Count > 0 && i_Throttle > 0)
                        {
                            // This is the same relaxation as the regular open wave, on
                            // SquareDirWallPath and SquareLengthWallPath, with stone-wall squares
                            // added as passable neighbours.
                            Vector2 v2Current = lDynamicMaps[i].lv2OpenWaveWall.First.Value;
                            i_Throttle--;

                            int iX = (int)v2Current.X;
                            int iY = (int)v2Current.Y;
                            int iActualX = (int)v2Current.X + (int)lDynamicMaps[i].v2MapOffset.X;
                            int iActualY = (int)v2Current.Y + (int)lDynamicMaps[i].v2MapOffset.Y;

                            // Actively directions
                            int iArrow = lDynamicMaps[i].SquareDirWallPath[iX, iY];
                            int iLength = lDynamicMaps[i].SquareLengthWallPath[iX, iY];
                            bool bLengthOpened = false;
                            List<int> li_PropagateOpenWave = new List<int>();


                            //Check all surrounding squares for shorter paths. If these squares have a shorter distance to the cell,
                            //then it updates the "true" variable to the new direction. This results in an optimal path.
                            // North
                            if (iY > 0)
                            {
                                // On the wall map, a square of type 2 counts as passable only when
                                // it holds a stone wall, which diggers dig through. Type 1 squares
                                // are always passable.
                                if (abyGameMap[iActualX, iActualY - 1] == 1 || (abyGameMap[iActualX, iActualY - 1] == 2 && StoneWall_GetIndex(iActualX, iActualY - 1) != -1))
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX, iY - 1] < iLength)
                                    {
                                        if (bLengthOpened)
                                            li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                        iArrow = 0;
                                        iLength = lDynamicMaps[i].SquareLengthWallPath[iX, iY - 1];
                                        bLengthOpened = true;
                                    }
                                    else if (lDynamicMaps[i].SquareDirWallPath[iX, iY - 1] == 4 || lDynamicMaps[i].SquareLengthWallPath[iX, iY - 1] > iLength + 1)
                                        li_PropagateOpenWave.Add(0);            // Current direction must be propagated
                                }
                            }

                            // South
                            if (iY < lDynamicMaps[i].iHeight - 1)
                            {
                                // As for north, the short-circuit || calls StoneWall_GetIndex only
                                // when the square is type 2.
                                if (abyGameMap[iActualX, iActualY + 1] == 1 || (abyGameMap[iActualX, iActualY + 1] == 2 && StoneWall_GetIndex(iActualX, iActualY + 1) != -1))
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX, iY + 1] < iLength)
                                    {
                                        if (bLengthOpened)
                                            li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                        iLength = lDynamicMaps[i].SquareLengthWallPath[iX, iY + 1];
                                        iArrow = 2;
                                        bLengthOpened = true;
                                    }
                                    else if (lDynamicMaps[i].SquareDirWallPath[iX, iY + 1] == 4 || lDynamicMaps[i].SquareLengthWallPath[iX, iY + 1] > iLength + 1)
                                        li_PropagateOpenWave.Add(2);            // Current direction must be propagated
                                }
                            }

                            // West
                            if (iX < lDynamicMaps[i].iWidth - 1)
                            {
                                // This block looks at x+1 and stores direction 1, the same code
                                // the regular map uses for x+1.
                                if (abyGameMap[iActualX + 1, iActualY] == 1 || (abyGameMap[iActualX + 1, iActualY] == 2 && StoneWall_GetIndex(iActualX + 1, iActualY) != -1))
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX + 1, iY] < iLength)
                                    {
                                        if (bLengthOpened)
                                            li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                        iLength = lDynamicMaps[i].SquareLengthWallPath[iX + 1, iY];
                                        iArrow = 1;
                                        bLengthOpened = true;
                                    }
                                    else if (lDynamicMaps[i].SquareDirWallPath[iX + 1, iY] == 4 || lDynamicMaps[i].SquareLengthWallPath[iX + 1, iY] > iLength + 1)
                                        li_PropagateOpenWave.Add(1);            // Current direction must be propagated
                                }
                            }

                            // East
                            if (iX > 0)
                            {
                                // This block looks at x-1 and stores direction 3.
                                if (abyGameMap[iActualX - 1, iActualY] == 1 || (abyGameMap[iActualX - 1, iActualY] == 2 && StoneWall_GetIndex(iActualX - 1, iActualY) != -1))
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX - 1, iY] < iLength)
                                    {
                                        if (bLengthOpened)
                                            li_PropagateOpenWave.Add(iArrow);   // Old direction must be propagated
                                        iLength = lDynamicMaps[i].SquareLengthWallPath[iX - 1, iY];
                                        iArrow = 3;
                                        bLengthOpened = true;
                                    }
                                    else if (lDynamicMaps[i].SquareDirWallPath[iX - 1, iY] == 4 || lDynamicMaps[i].SquareLengthWallPath[iX - 1, iY] > iLength + 1)
                                        li_PropagateOpenWave.Add(3);            // Current direction must be propagated
                                }
                            }

                            // Update square based on what operations were performed in the previous if statement (expensive things were done there, dont remove the boolean)
                            if (bLengthOpened)
                            {
                                lDynamicMaps[i].SquareDirWallPath[iX, iY] = (byte)iArrow;
                                lDynamicMaps[i].SquareLengthWallPath[iX, iY] = (ushort)(iLength + 1);                                
                            }

                            // Propagate other directions, if there is any reason to
                            if (iArrow != 4)
                            {
                                // Wall propagation goes through DynamicMaps_AddOpenWaveWall, so
                                // the two layers never share queue entries.
                                for (int j = 0; j < li_PropagateOpenWave.Count; j++)
                                {
                                    if (li_PropagateOpenWave[j] == 0)           // NORTH
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY - 1), i);
                                    else if (li_PropagateOpenWave[j] == 2)      // SOUTH
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY + 1), i);
                                    else if (li_PropagateOpenWave[j] == 1)      // WEST
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX + 1, iY), i);
                                    else if (li_PropagateOpenWave[j] == 3)      // EAST
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX - 1, iY), i);
                                }
                            }


                            // Remove item from both open wave lists
                            lDynamicMaps[i].hv2OpenWaveWall.Remove(v2Current);
                            lDynamicMaps[i].lv2OpenWaveWall.RemoveFirst();
                        }
                        #endregion

                        #region Closed Map
                        // The wall close wave follows the regular close wave's rules. It reopens
                        // through DynamicMaps_AddOpenWaveWall and closes neighbours through
                        // DynamicMaps_AddCloseWaveWall.
                        i_Throttle = 180 - lDynamicMaps.Count * 20;
                        if (i_Throttle < 60)
                            i_Throttle = 60;
                        while (lDynamicMaps[i].hv2CloseWaveWall.Count > 0 && i_Throttle > 0)
                        {
                            Vector2 v2Current = lDynamicMaps[i].lv2CloseWaveWall.First.Value;
                            i_Throttle--;

                            int iX = (int)v2Current.X;
                            int iY = (int)v2Current.Y;
                            int iActualX = (int)v2Current.X + (int)lDynamicMaps[i].v2MapOffset.X;
                            int iActualY = (int)v2Current.Y + (int)lDynamicMaps[i].v2MapOffset.Y;
                            // Only type 1 squares are reopened from here, so a closed stone-wall
                            // square returns only when an open wave reaches it as a neighbour.
                            bool bFrontierValid = true;
                            //CHECK IF THIS IS A VALID FRONTIER OR NOT (CANNOT GET CLOSED OTHERWISE)
                            if (abyGameMap[iActualX, iActualY] != 1)
                                bFrontierValid = false; 

                            // Actively directions
                            int iArrow = lDynamicMaps[i].SquareDirWallPath[iX, iY];
                            // As on the regular map, the old length is kept for the comparisons
                            // before the reset below.
                            int iLength = lDynamicMaps[i].SquareLengthWallPath[iX, iY];
                            List<int> li_PropagateCloseWave = new List<int>();


                            // North
                            if (iY > 0)
                            {
                                if (lDynamicMaps[i].SquareDirWallPath[iX, iY - 1] != 4)
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX, iY - 1] > iLength)
                                        li_PropagateCloseWave.Add(0);
                                    else if (bFrontierValid)
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY), i);
                                }
                            }

                            // South
                            if (iY < lDynamicMaps[i].iHeight - 1)
                            {
                                if (lDynamicMaps[i].SquareDirWallPath[iX, iY + 1] != 4)
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX, iY + 1] > iLength)
                                        li_PropagateCloseWave.Add(2);
                                    else if (bFrontierValid)
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY), i);
                                }
                            }

                            // East
                            if (iX < lDynamicMaps[i].iWidth - 1)
                            {
                                if (lDynamicMaps[i].SquareDirWallPath[iX + 1, iY] != 4)
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX + 1, iY] > iLength)
                                        li_PropagateCloseWave.Add(1);
                                    else if (bFrontierValid)
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY), i);
                                }
                            }

                            // West
                            if (iX > 0)
                            {
                                if (lDynamicMaps[i].SquareDirWallPath[iX - 1, iY] != 4)
                                {
                                    if (lDynamicMaps[i].SquareLengthWallPath[iX - 1, iY] > iLength && lDynamicMaps[i].SquareDirWallPath[iX - 1, iY] != 4)
                                        li_PropagateCloseWave.Add(3);
                                    else if (bFrontierValid)
                                        DynamicMaps_AddOpenWaveWall(new Vector2(iX, iY), i);
                                }
                            }

                            lDynamicMaps[i].SquareDirWallPath[iX, iY] = 4;
                            lDynamicMaps[i].SquareLengthWallPath[iX, iY] = 60000;

                            // Propagate other directions, if there is any reason to
                            for (int j = 0; j < li_PropagateCloseWave.Count; j++)
                            {
                                if (li_PropagateCloseWave[j] == 0)           // NORTH
                                    DynamicMaps_AddCloseWaveWall(new Vector2(iX, iY - 1), i);
                                else if (li_PropagateCloseWave[j] == 2)      // SOUTH
                                    DynamicMaps_AddCloseWaveWall(new Vector2(iX, iY + 1), i);
                                else if (li_PropagateCloseWave[j] == 1)      // WEST
                                    DynamicMaps_AddCloseWaveWall(new Vector2(iX + 1, iY), i);
                                else if (li_PropagateCloseWave[j] == 3)      // EAST
                                    DynamicMaps_AddCloseWaveWall(new Vector2(iX - 1, iY), i);
                            }


                            // Remove item from both close wave lists
                            lDynamicMaps[i].hv2CloseWaveWall.Remove(v2Current);
                            lDynamicMaps[i].lv2CloseWaveWall.RemoveFirst();
                        }
                        #endregion
                    }
                    #endregion
                }
            }
        }

        // a queue is used, because otherwise regions that are close to eachother will be considered from both sides, and not one
        private void DynamicMaps_AddOpenWave(Vector2 p_v2Square, int p_iMapIndex)
        {
            // HashSet.Add returns false for a square that is already queued, and only then is the
            // list appended to. Each square therefore sits in a wave at most once, and the set and
            // list stay in step.
            if (lDynamicMaps[p_iMapIndex].hv2OpenWaveRegular.Add(p_v2Square))
                lDynamicMaps[p_iMapIndex].lv2OpenWaveRegular.AddLast(p_v2Square);
        }
        /// <summary>
        /// This is the same set-and-list pairing for the regular close wave.
        /// </summary>
        private void DynamicMaps_AddCloseWave(Vector2 p_v2Square, int p_iMapIndex)
        {
            if (lDynamicMaps[p_iMapIndex].hv2CloseWaveRegular.Add(p_v2Square))
                lDynamicMaps[p_iMapIndex].lv2CloseWaveRegular.AddLast(p_v2Square);
        }
        /// <summary>
        /// This is the same set-and-list pairing for the wall open wave.
        /// </summary>
        private void DynamicMaps_AddOpenWaveWall(Vector2 p_v2Square, int p_iMapIndex)
        {
            if (lDynamicMaps[p_iMapIndex].hv2OpenWaveWall.Add(p_v2Square))
                lDynamicMaps[p_iMapIndex].lv2OpenWaveWall.AddLast(p_v2Square);
        }
        /// <summary>
        /// This is the same set-and-list pairing for the wall close wave.
        /// </summary>
        private void DynamicMaps_AddCloseWaveWall(Vector2 p_v2Square, int p_iMapIndex)
        {
            if (lDynamicMaps[p_iMapIndex].hv2CloseWaveWall.Add(p_v2Square))
                lDynamicMaps[p_iMapIndex].lv2CloseWaveWall.AddLast(p_v2Square);
        }
        /// <summary>
        /// Queues a square that has just closed on the close waves of every map that covers it,
        /// with the same bounds as UpdateDynamicMaps, so the paths stop running through it. A
        /// stone wall can still be dug through, so only a hole closes the wall maps too.
        /// </summary>
        private void DynamicMaps_CloseSquare(Vector2 p_v2Square, bool p_bCloseWallMap)
        {
            // p_v2Square is in abyGameMap coordinates, and each map receives it converted to its
            // own local square.
            int ix = (int)p_v2Square.X;
            int iy = (int)p_v2Square.Y;
            for (int i = 0; i < lDynamicMaps.Count; i++)
            {
                // The low bounds are strict, so a square on a map's local row or column 0 is never
                // queued. With offset (10,20) and a size of 30 by 30, world x 11 to 39 is
                // accepted. Maps that are recalculating or flagged for it are skipped.
                if (ix - lDynamicMaps[i].v2MapOffset.X > 0 && ix - lDynamicMaps[i].v2MapOffset.X < lDynamicMaps[i].iWidth &&
                   iy - lDynamicMaps[i].v2MapOffset.Y > 0 && iy - lDynamicMaps[i].v2MapOffset.Y < lDynamicMaps[i].iHeight &&
                   lDynamicMaps[i].bRecalculating == false && lDynamicMaps[i].bToBeRecalculated == false)
                {
                    // The offset is truncated to int, matching how UpdateDynamicMaps turns local
                    // squares back into abyGameMap squares.
                    Vector2 v2Local = new Vector2(ix - (int)lDynamicMaps[i].v2MapOffset.X, iy - (int)lDynamicMaps[i].v2MapOffset.Y);
                    DynamicMaps_AddCloseWave(v2Local, i);
                    // Closing only fills the queues; the fields change later, as UpdateDynamicMaps
                    // drains them.
                    if (p_bCloseWallMap)
                    {
                        DynamicMaps_AddCloseWaveWall(v2Local, i);
                    }
                }
            }
        }
        #endregion
        #region Ground-goal X Max-goal X Wall-goal X Own-wall-goal X Shortest paths between map and map X Shortest path to enemy X Shortest path to resource X Shortest path to Area
        // X means 'cross-combination'

        private int FindPath_Return(Vector2 p_v2Pos, int p_iHome)
        {
            // This reads the regular-map direction at p_v2Pos from map p_iHome + 1, so home 0
            // reads map 1. The result is 0 to 3 for a step, 4 for no path, or -1 outside that map,
            // with the low edge excluded as elsewhere.
            int iX = (int)p_v2Pos.X;
            int iY = (int)p_v2Pos.Y;

            if (iX - lDynamicMaps[p_iHome + 1].v2MapOffset.X > 0 && iX - lDynamicMaps[p_iHome + 1].v2MapOffset.X < lDynamicMaps[p_iHome + 1].iWidth &&
                iY - lDynamicMaps[p_iHome + 1].v2MapOffset.Y > 0 && iY - lDynamicMaps[p_iHome + 1].v2MapOffset.Y < lDynamicMaps[p_iHome + 1].iHeight)
                return lDynamicMaps[p_iHome + 1].SquareDirRegularPath[iX - (int)lDynamicMaps[p_iHome + 1].v2MapOffset.X, iY - (int)lDynamicMaps[p_iHome + 1].v2MapOffset.Y];
            else
                return -1;
        }
        /// <summary>
        /// Returns the direction stored for p_v2Pos by the first map in lDynamicMaps order whose
        /// bounds contain it. It reads the wall layer when b_PathThroughWalls is set and the
        /// regular layer otherwise. Later maps covering the same square are never consulted, and -1
        /// means no map contains the position.
        /// </summary>
        private int FindPath_ClosestBase(Vector2 p_v2Pos, bool b_PathThroughWalls)
        {
            int iX = (int)p_v2Pos.X;
            int iY = (int)p_v2Pos.Y;

            for (int i = 0; i < lDynamicMaps.Count; i++)
			{
                if (iX - lDynamicMaps[i].v2MapOffset.X > 0 && iX - lDynamicMaps[i].v2MapOffset.X < lDynamicMaps[i].iWidth &&
                iY - lDynamicMaps[i].v2MapOffset.Y > 0 && iY - lDynamicMaps[i].v2MapOffset.Y < lDynamicMaps[i].iHeight)
                {
                    if (b_PathThroughWalls == false)
                        return lDynamicMaps[i].SquareDirRegularPath[iX - (int)lDynamicMaps[i].v2MapOffset.X, iY - (int)lDynamicMaps[i].v2MapOffset.Y];
                    else
                        return lDynamicMaps[i].SquareDirWallPath[iX - (int)lDynamicMaps[i].v2MapOffset.X, iY - (int)lDynamicMaps[i].v2MapOffset.Y];
                }
			}

            return -1;
        }
        /// <summary>
        /// This is the same lookup as FindPath_ClosestBase, returning the stored length instead.
        /// The result is 60000 for a square without a path and -999999999 when no map contains the
        /// position, so callers must tell the two apart.
        /// </summary>
        private int FindPath_ClosestBaseDistance(Vector2 p_v2Pos, bool b_PathThroughWalls)
        {
            int iX = (int)p_v2Pos.X;
            int iY = (int)p_v2Pos.Y;

            for (int i = 0; i < lDynamicMaps.Count; i++)
            {
                if (iX - lDynamicMaps[i].v2MapOffset.X > 0 && iX - lDynamicMaps[i].v2MapOffset.X < lDynamicMaps[i].iWidth &&
                iY - lDynamicMaps[i].v2MapOffset.Y > 0 && iY - lDynamicMaps[i].v2MapOffset.Y < lDynamicMaps[i].iHeight)
                {
                    if (b_PathThroughWalls == false)
                        return lDynamicMaps[i].SquareLengthRegularPath[iX - (int)lDynamicMaps[i].v2MapOffset.X, iY - (int)lDynamicMaps[i].v2MapOffset.Y];
                    else
                        return lDynamicMaps[i].SquareLengthWallPath[iX - (int)lDynamicMaps[i].v2MapOffset.X, iY - (int)lDynamicMaps[i].v2MapOffset.Y];
                }
            }

            return -999999999;
        }
        #endregion
        #region Fog of War
        private void Render_FogOfWar()
        {
            // The batch open on entry is ended so the fog can be drawn with its own settings. A
            // batch must already have begun, since SpriteBatch.End throws otherwise.
            spriteBatch.End();
            // The list is cleared on every call, so outside Dark mode it stays empty and no
            // squares from an earlier frame linger.
            ren_lv2FogTargets.Clear();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Only Dark mode hides the map: every square on screen still in fog is covered black,
            // placed like the world layer, (square * ciBlockWidth - (int)view port) * zoom.
            if (xDifficulty.m_bDarkMode)
            {
                Vector2 v2TrueViewPort = Render_GetTrueViewPort();
                // Only the rectangle of squares returned for this view port is visited.
                Rectangle recSquares = Render_GetVisibleSquares(v2TrueViewPort);
                for (int x = recSquares.Left; x < recSquares.Right; x++)
                {
                    for (int y = recSquares.Top; y < recSquares.Bottom; y++)
                    {
                        // A fog value of 0 means FogOfWar_AddVisibility has revealed the square.
                        // Any other value is drawn as fog.
                        if (abyGameMapFogOfWar[x, y] == 0)
                        {
                            continue;
                        }
                        Vector2 v2Screen = Render_ToScreen(new Vector2(x, y) * ciBlockWidth, v2TrueViewPort);
                        // With post-processing Draw puts the squares into the fog target
                        if (bUsePostProcess)
                        {
                            ren_lv2FogTargets.AddLast(v2Screen);
                        }
                        else
                        {
                            // txNoTex is drawn as one block, tinted black and scaled by fZoom, at
                            // layer depth 1.
                            spriteBatch.Draw(txNoTex, v2Screen, new Rectangle(0, 0, ciBlockWidth, ciBlockWidth), Color.Black, 0, Vector2.Zero, fZoom, SpriteEffects.None, 1f);
                        }
                    }
                }
            }

            spriteBatch.End();

            // A default batch is left open for whatever draws after this method.
            spriteBatch.Begin();
        }
        /// <summary>
        /// Lifts the fog from what a unit at p_v2Position sees: the open squares along rays to the
        /// rim of its sight circle (as FieldOfView_BruteForce casts them), each with the squares
        /// around it, so the walls bounding the view are seen too.
        /// </summary>
        private void FogOfWar_AddVisibility(Vector2 p_v2Position, int p_iSightLength)
        {
            // A position outside the playfield reveals nothing.
            if (!SquareCheck_IsInsidePlayfield(p_v2Position))
            {
                return;
            }
            int iX = (int)p_v2Position.X;
            int iY = (int)p_v2Position.Y;
            // lv2Seen starts with the viewer's own square and is handed to FieldOfView_Line for
            // each ray. Clearing fog is idempotent, so a square listed twice does no harm.
            List<Vector2> lv2Seen = new List<Vector2>();
            lv2Seen.Add(new Vector2(iX, iY));
            // Every ray starts at the viewer's truncated integer square and ends at one of the end
            // squares for p_iSightLength.
            foreach (Vector2 v2End in FieldOfView_GetEndSquares(p_v2Position, p_iSightLength))
            {
                FieldOfView_Line(iX, iY, (int)v2End.X, (int)v2End.Y, lv2Seen);
            }
            foreach (Vector2 v2Seen in lv2Seen)
            {
                // Each seen square clears the 3 by 3 block around it, clipped to the playfield.
                // For example, a seen square at (0,5) clears x 0 and 1 for y 4 to 6, because x =
                // -1 is skipped.
                for (int x = (int)v2Seen.X - 1; x <= (int)v2Seen.X + 1; x++)
                {
                    for (int y = (int)v2Seen.Y - 1; y <= (int)v2Seen.Y + 1; y++)
                    {
                        if (x >= 0 && y >= 0 && x < playFieldWidth && y < playFieldHeight)
                        {
                            abyGameMapFogOfWar[x, y] = 0;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
