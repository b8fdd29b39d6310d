/*
 * Answers grid questions for a tile playfield and reacts when a square opens up. The questions are
 * whether a square may be entered, what kind of square it is, and which entity or structure covers
 * it. SquareCheck_IsClear and CheckPosition read the same map layers: abyGameMap codes, overlay,
 * lava, water, disarm and no-entry arrays, all indexed [x, y] within playFieldWidth by
 * playFieldHeight. They also read the entity lists, through the index lookups further down.
 * CheckSurroundings runs when a square opens: it makes water or lava flow in from neighbours,
 * raises at most one warning, reveals adjacent hidden caves and then seeds recalculation of the
 * dynamic maps covering the square. Every lookup scans its list from the start, returning the
 * first match, or -1 or null when nothing matches.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
    public partial class Game1 : Game
    {
        #region ==== GENERAL FUNCTIONS =====
        #region == SQUARECHECKS ==
        // Check Map for free movement
        bool SquareCheck_IsClear(int p_iX, int p_iY, string p_sCase)
        {
            // If outside of the playfield, return false immediately
            if(p_iX < 0 || p_iX > playFieldWidth - 1 || p_iY < 0 || p_iY > playFieldHeight - 1) { return false; }

            // Always check walls
            Vector2 v2Pos = new Vector2(p_iX, p_iY);
            // Map code 3 blocks every case, arrows included; v2Pos above is reused later by the
            // buffer-position lookups.
            if(abyGameMap[p_iX, p_iY] == 3 ) { return false; }

            // Only empty caves are clear, unless checking for arrows or outposts
            if(abyGameMap[p_iX, p_iY] != 1 && p_sCase != "Arrow" && p_sCase != "Outpost") {
                    // For "Arrow" and "Outpost" any map code other than 3 gets past this point, so
                    // those cases may continue on wall or stone squares; every other case needs
                    // code 1.
                    return false;
            }

            // Cave overlay
            if(abyGameMapOverlay[p_iX, p_iY] != 0) { return false; }
            
            // Lava
            if(abyGameMapLava[p_iX, p_iY] > 0) { return false; }
            
            // Water 
            if(abyGameMapWater[p_iX, p_iY] > 0) { return false; }

            // WaterFront
            if(WaterFront_GetIndex(p_iX, p_iY) >= 0) { return false; }

            // Lavafront
            if(LavaFront_GetIndex(p_iX, p_iY) >= 0) { return false; }
            
            // Hole
            if(Hole_ExistAt(p_iX, p_iY) == true) { return false; }

            // Water/Lava Disarm
            if(abyGameMapNoEntry[p_iX, p_iY] > 0) { return false; }
            
            // Dwarf Charging Squares
            if(p_sCase == "DGrip") {
                // Only the "DGrip" case tests buffer positions, so a square already reserved by a
                // dwarf or enemy that is moving there counts as taken.
                if(Dwarf_GetIndex(v2Pos, true) >= 0 ||
                   Enemy_GetIndex(v2Pos, true) >= 0) { return false; }
            }

            // SpecialBuildings
            if(Building_GetObject(new Vector2(p_iX, p_iY)) != null && p_sCase != "Arrow") {
                    // A square anywhere inside a special building's footprint blocks everything
                    // except arrows; Building_GetObject returns null when no building covers it.
                    return false;
            }

            // This stone wall test applies only to arrows, and StoneWall_GetIndex finds a wall
            // only where the map code is 2.
            if(StoneWall_GetIndex(p_iX, p_iY) >= 0 && p_sCase == "Arrow") { return false; }
                // Squares of the City of Mauga are blocked for everything but arrows
                if(p_sCase != "Arrow") {
                // The city is a 3x3 block whose top-left is xCity.m_v2Position, so subtracting
                // offsets 0..2 from the square finds it. With the city at (10,5), square (12,6)
                // matches at w=2, y=1 and is blocked.
                for(int w = 0; w < 3; w++) {
                    for(int y = 0; y < 3; y++) {
                        if(new Vector2(p_iX-w, p_iY-y) == xCity.m_v2Position) { return false; } 
                        
                    }
                }
            }

            // Squares of an outpost are blocked for everything but arrows
            if(p_sCase != "Arrow") {
                // Outposts use the same 3x3 top-left test; one matching outpost is enough to block
                // the square.
                for(int i = 0; i < lOutposts.Count; i++) {
                    for(int y = 0; y < 3; y++) {
                        for(int w = 0; w < 3; w++) {
                            if(new Vector2(p_iX - w, p_iY - y) == lOutposts[i].m_v2Position) { return false; }
                        }
                    }
                }
            }

            // Reached only after every layer, front, hole, building, city and outpost test has
            // passed.
            return true;
        }
        #endregion

        #region __OTHER__
        // Check a dwarf's position for game state alternations
        string CheckPosition(Vector2 p_v2Pos, int p_iDwarfIndex, string p_sType = "")
        { return CheckPosition((int)p_v2Pos.X, (int)p_v2Pos.Y, p_iDwarfIndex, p_sType); }
        
        /// <summary>
        /// The tests run in a fixed order and the first match decides the result, so a disarmed
        /// square reports "Disarmed Cave" even when its map code is 3 or 0. Squares off the grid
        /// return "Continue".
        /// </summary>
        string CheckPosition(int p_x, int p_y, int p_iDwarfIndex, string p_sType = "")
        {
            // Checking para
            if(p_x < 0 || p_x >= playFieldWidth || p_y < 0 || p_y >= playFieldHeight) { return "Continue"; }
            // Checked before the map code, so disarming takes priority over every other
            // classification.
            if(abyGameMapDisarmed[p_x, p_y] != 0) { return "Disarmed Cave"; }
            // Code 3 and no-entry squares give the same "Continue" result as positions off the
            // grid.
            if(abyGameMap[p_x, p_y] == 3 || abyGameMapNoEntry[p_x, p_y] > 0) { return "Continue"; }
            // Code 0 is reported as "Wall" before the stone wall and hole lists are consulted.
            if(abyGameMap[p_x, p_y] == 0) { return "Wall"; }

            // From here the code is 1, 2 or another value; the stone wall list is searched
            // whatever the code.
            Vector2 v2Pos = new Vector2(p_x, p_y);
            
            // Checking for stone walls
            for(int i = 0; i < lStoneWall.Count; i++) {
                // The first stone wall entry at this position wins.
                if(lStoneWall[i].m_v2Position == v2Pos) { return "Stone Wall"; }
            }

            // Checking for holes
            for(int i = 0; i < lHole.Count; i++) {
                // A position in lHole reports a hole ahead of "Empty Cave". A square that reaches
                // the end with a code other than 1 and no stone wall or hole, for example code 2
                // with no lStoneWall entry, gets the default string.
                if(lHole.Contains(v2Pos)) { return "Uncovered Hole"; }
            }

            // Empty Cave
            if(abyGameMap[p_x, p_y] == 1) { return "Empty Cave"; }

            // Default result
            return "Vacuum LOL";
        }
        #endregion

        #region __Surroundings__
        /// <summary>
        /// This overload acts as a dwarf with index -1, so warnings appear but no dwarf gets a
        /// bubble.
        /// </summary>
        void CheckSurroundings(int p_x, int p_y)                { CheckSurroundings(p_x, p_y, "Dwarf", -1); }
        /// <summary>
        /// The four neighbours are read without bounds checks, so the border test just below must
        /// run first. It returns for squares near the edge before any map is touched.
        /// </summary>
        void CheckSurroundings(int p_x, int p_y, string p_sType, int p_iIndex)
        {
            // Return if too close to border
            if(TordavoMath.IsCloseToBorder(new Vector2(p_x, p_y), playFieldWidth, playFieldHeight, 0) == true) { return; }

            // Remove wall decorations
            Decoration_RemoveWallDecoration(p_x, p_y + 1);
            
            // Waterwave check
            Vector2 v2Pos = new Vector2(p_x, p_y);
            // Shared by all eight water and lava branches, so at most one warning is raised per
            // call. Water is tested first, so water wins when both are adjacent.
            bool bWarn = false;
            // Set only when the caller is a dwarf; it later decides whether the solidify help may
            // be shown.
            string sWarningType = "";

            // Direction Left
            if(abyGameMapWater[p_x - 1, p_y] > 0) { 
                // The direction code depends on the side the liquid comes from: left gives 1,
                // right 3, up 2, down 0. The neighbour's own water value is passed on.
                AddElement_Water(v2Pos, 1, abyGameMapWater[p_x - 1 , p_y]);
                // A disarmed neighbour still makes water flow in, but it raises no warning and
                // does not use up the single warning.
                if(bWarn == false && abyGameMapDisarmed[p_x - 1, p_y] == 0) {
                    if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 0);                       // GENERAL_WARNING_BUBBLE_QUESTIONMARK = 0;
                        // With index -1 the warning is still placed, but no dwarf's bubble is
                        // changed.
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 4;                     // BUBBLE_WATERWAVES = 4; 
                            // 6*60 gives 360, and the bubble counter restarts at 0 so the full
                            // duration runs again.
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60; // DURATION 6 SEK
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Water";
                    }
                    // Set for every caller type once a warning-worthy neighbour is found, so a
                    // non-dwarf caller raises no water warning but still blocks the lava warnings
                    // below.
                    bWarn = true;
                }
            }

            // Direction Right
            if(abyGameMapWater[p_x + 1, p_y] > 0) { 
                // Right neighbour: direction code 3 with that neighbour's water value.
                AddElement_Water(v2Pos, 3, abyGameMapWater[p_x + 1 , p_y]);
                if(bWarn == false && abyGameMapDisarmed[p_x + 1, p_y] == 0) {
                    if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 0);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 4; // BUBBLE_WATERWAVES = 4;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60; // DURATION 6 SEK
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Water";
                    }
                    bWarn = true;
                }
            }

            // Direction Up
            if(abyGameMapWater[p_x, p_y - 1] > 0) { 
                // Upper neighbour: direction code 2.
                AddElement_Water(v2Pos, 2, abyGameMapWater[p_x , p_y - 1]); 
                if(bWarn == false && abyGameMapDisarmed[p_x, p_y - 1] == 0) {
                    if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 0);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 4; // BUBBLE_WATERWAVES = 4;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60; // DURATION 6 SEK
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Water";
                    }
                    bWarn = true;
                }
            }
            
            // Direction Down
            if(abyGameMapWater[p_x, p_y + 1] > 0) { 
                // Lower neighbour: direction code 0.
                AddElement_Water(v2Pos, 0, abyGameMapWater[p_x , p_y + 1]);
                if(bWarn == false && abyGameMapDisarmed[p_x, p_y + 1] == 0) {
                    if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 0);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 4; // BUBBLE_WATERWAVES = 4;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60; // DURATION 6 SEK
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Water";
                    }
                    bWarn = true;
                }
            }

            // Lavawaves --> Direction Left
            if(abyGameMapLava[p_x - 1, p_y] > 0) { 
                // Lava follows the same direction codes as water. Lava warnings are reached only
                // when no water warning fired, because of bWarn.
                AddElement_Lava(v2Pos, 1, abyGameMapLava[p_x - 1 , p_y]);
                if(bWarn == false && abyGameMapDisarmed[p_x - 1, p_y] == 0) {
                        // A "Lava" caller gets warning 4 and no bubble. A "Dwarf" caller gets
                        // warning 1 and lava bubble 5. Other types only set bWarn.
                        if(p_sType == "Lava") { AddElement_Warning(v2Pos, 4); }                     // GENERAL_WARNING_BUBBLE_LAVAWAVES = 4;
                        else if(p_sType == "Dwarf") {
                            AddElement_Warning(v2Pos, 1);   // GENERAL_WARNING_BUBBLE_EXCLAMATIONMARK = 1;
                            if(p_iIndex > -1) {
                                lDwarf[p_iIndex].m_iBubble = 5;                     // BUBBLE_LAVAWAVES = 5; 
                                lDwarf[p_iIndex].m_iBubbleDuration = 6*60;
                                lDwarf[p_iIndex].m_iBubbleCounter = 0;
                            }
                            sWarningType = "Lava";
                        }
                    bWarn = true;
                }
            }

            // Lavawaves --> Direction Right 
            if(abyGameMapLava[p_x + 1, p_y] > 0) { 
                // Right lava neighbour, direction code 3.
                AddElement_Lava(v2Pos, 3, abyGameMapLava[p_x + 1 , p_y]);
                if(bWarn == false && abyGameMapDisarmed[p_x + 1, p_y] == 0) {
                    if(p_sType == "Lava") { AddElement_Warning(v2Pos, 4); }
                    else if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 1);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 5; // BUBBLE_LAVAWAVES = 5;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60;
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Lava";
                    }
                    bWarn = true;
                }
            }

            // DIRECTION Up
            if(abyGameMapLava[p_x, p_y - 1] > 0) {
                // Upper lava neighbour, direction code 2.
                AddElement_Lava(v2Pos, 2, abyGameMapLava[p_x , p_y - 1]);
                if(bWarn == false && abyGameMapDisarmed[p_x, p_y - 1] == 0) {
                    if(p_sType == "Lava") { AddElement_Warning(v2Pos, 4); }
                    else if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 1);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 5; // BUBBLE_LAVAWAVES = 5;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60;
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }

                        sWarningType = "Lava";
                    }
                    bWarn = true;
                }
            }

            // DIRECTION Down
            if(abyGameMapLava[p_x, p_y + 1] > 0) { 
                // Lower lava neighbour, direction code 0.
                AddElement_Lava(v2Pos, 0, abyGameMapLava[p_x, p_y + 1]);
                if(bWarn == false && abyGameMapDisarmed[p_x, p_y + 1] == 0) {
                    if(p_sType == "Lava") { AddElement_Warning(v2Pos, 4); }
                    else if(p_sType == "Dwarf") {
                        AddElement_Warning(v2Pos, 1);
                        if(p_iIndex > -1) {
                            lDwarf[p_iIndex].m_iBubble = 5; // BUBBLE_LAVAWAVES = 5;
                            lDwarf[p_iIndex].m_iBubbleDuration = 6*60;
                            lDwarf[p_iIndex].m_iBubbleCounter = 0;
                        }
                        sWarningType = "Lava";
                    }
                    bWarn = true;
                }
            }

            // Cavecheck
            bool bCave = false;
            // Overlay values store the cave index plus one, with 0 meaning no cave. A neighbour
            // with value 3 refers to lCave[2]. Its dark squares lose their overlay before
            // Cave_Open runs. The list is emptied afterwards, so a later neighbour check in this
            // call clears nothing more for that cave.
            if(abyGameMapOverlay[p_x - 1, p_y] > 0) { 
                int i = abyGameMapOverlay[p_x - 1 , p_y] - 1;
                foreach (Vector2 v2DarkSquare in lCave[i].m_lDarkSquares) {
                    abyGameMapOverlay[(int)v2DarkSquare.X, (int)v2DarkSquare.Y] = 0; 
                }
                Cave_Open(i, v2Pos);
                bCave = true;
                lCave[i].m_lDarkSquares.Clear();
            }
            // Right neighbour; same reveal steps as the left one.
            if(abyGameMapOverlay[p_x + 1, p_y] > 0) { 
                int i = abyGameMapOverlay[p_x + 1 , p_y] - 1;
                foreach (Vector2 v2DarkSquare in lCave[i].m_lDarkSquares) {
                    abyGameMapOverlay[(int)v2DarkSquare.X, (int)v2DarkSquare.Y] = 0; 
                }
                Cave_Open(i, v2Pos);
                lCave[i].m_lDarkSquares.Clear();
                bCave = true;
            }
            // Lower neighbour; the neighbours are checked in the order left, right, down, up.
            if(abyGameMapOverlay[p_x, p_y + 1] > 0) { 
                int i = abyGameMapOverlay[p_x , p_y + 1] - 1;
                foreach (Vector2 v2DarkSquare in lCave[i].m_lDarkSquares) {
                    abyGameMapOverlay[(int)v2DarkSquare.X, (int)v2DarkSquare.Y] = 0; 
                }
                Cave_Open(i, v2Pos);
                lCave[i].m_lDarkSquares.Clear();
                bCave = true;
            }
            // Upper neighbour; only this branch writes the cave index into sDebug1.
            if(abyGameMapOverlay[p_x, p_y - 1] > 0) { 
                int i = abyGameMapOverlay[p_x , p_y - 1] - 1;
                foreach (Vector2 v2DarkSquare in lCave[i].m_lDarkSquares) {
                    abyGameMapOverlay[(int)v2DarkSquare.X, (int)v2DarkSquare.Y] = 0; 
                }
                Cave_Open(i, v2Pos);
                lCave[i].m_lDarkSquares.Clear();
                bCave = true;
                sDebug1 = "Cave #" + i;
            }

            // Show Solidify Helpbubble
            if(bCave == false && sWarningType != "" && xInGameHelp.bShowSolidifyHelp == false) {
                // The flag makes the solidify help appear at most once. It is shown only when no
                // cave was revealed in this call and a dwarf received a water or lava warning.
                xInGameHelp.bShowSolidifyHelp = true;
                xInGameHelp.lxHelpBubbles.Add(new HelpBubble(xTextureHandler.GUI_CampaignTips_MakeSolid, "Solidify"));
                xInGameHelp.AddHelpString("Solid Rock can stop diggers from re-opening caves!");
                xInGameHelp.AddHelpString("To make Soil into Solid Rock, holt Control + Left Click!");
            }

            // Update DynamicMaps
            UpdateDynamicMaps(p_x, p_y);
        }
        
        /// <summary>
        /// Truncates the float position to grid coordinates.
        /// </summary>
        void UpdateDynamicMaps(Vector2 p_v2Position)
        { UpdateDynamicMaps((int)p_v2Position.X, (int)p_v2Position.Y); }
        
        /// <summary>
        /// Converts a world square into each dynamic map's local coordinates and seeds open waves
        /// there. A map is skipped while it is recalculating or already queued, so one change does
        /// not stack extra waves.
        /// </summary>
        void UpdateDynamicMaps(int ix, int iy)
        {
            for(int i = 0; i < lDynamicMaps.Count; i++) {
                // The bounds are strict on the low side. With offset (20,10) and width 16, square
                // (25,12) becomes local (5,2) and is used, while (20,12) gives local x 0 and is
                // skipped.
                if(ix - lDynamicMaps[i].v2MapOffset.X > 0 && ix - lDynamicMaps[i].v2MapOffset.X < lDynamicMaps[i].iWidth &&
                   iy - lDynamicMaps[i].v2MapOffset.Y > 0 && iy - lDynamicMaps[i].v2MapOffset.Y < lDynamicMaps[i].iHeight &&
                   lDynamicMaps[i].bRecalculating == false && lDynamicMaps[i].bToBeRecalculated == false) {
                    int x = ix - (int)lDynamicMaps[i].v2MapOffset.X;
                    int y = iy - (int)lDynamicMaps[i].v2MapOffset.Y;
                    // Both wave kinds receive the same local point and map index.
                    DynamicMaps_AddOpenWave(new Vector2(x, y), i);
                    DynamicMaps_AddOpenWaveWall(new Vector2(x, y), i);
                }
            }
        }

        #endregion

        #region __Indexes__
        // Arrow Indexes
        int Arrow_GetIndexOfExtension(Vector2 p_v2Position)
        {
            // An arrow covers m_iLength squares from its position along its direction. Arrows that
            // share neither row nor column with the target are skipped before walking their
            // length.
            for(int i = 0; i < lArrow.Count; i++) {
                if(lArrow[i].m_v2Position.X == p_v2Position.X || lArrow[i].m_v2Position.Y == p_v2Position.Y) {
                    Vector2 v2Direction = DirectionToVector2(lArrow[i].m_iDirection);
                    for(int l = 0; l < lArrow[i].m_iLength; l++) {
                        // With length 3 and a direction vector of (1,0), an arrow at (4,7) covers
                        // (4,7), (5,7) and (6,7); the first arrow covering the square wins.
                        if(lArrow[i].m_v2Position + v2Direction * l == p_v2Position) { return i; }
                    }
                }
            }
            return -1;
        }
        int Arrow_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lArrow.Count; i++) {
                // Matches only an arrow's start square, unlike the extension search above.
                if(lArrow[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        int Arrow_GetIndex(int p_x, int p_y) { return Arrow_GetIndex(new Vector2(p_x, p_y)); }

        // LavaFront Indexes
        int LavaFront_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lLavaFront.Count; i++) {
                // Exact match on the front's position; SquareCheck_IsClear treats any result of 0
                // or more as blocked.
                if(lLavaFront[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        int LavaFront_GetIndex(int p_x, int p_y) { return LavaFront_GetIndex(new Vector2(p_x, p_y)); }
        
        // WaterFront Indexes
        int WaterFront_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lWaterFront.Count; i++) {
                // Same exact-position search over the water fronts.
                if(lWaterFront[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        int WaterFront_GetIndex(int p_x, int p_y) { return WaterFront_GetIndex(new Vector2(p_x, p_y)); }

        // GrowingGrass Indexes
        int GrowingGrass_GetIndex(Vector2 v2Pos)
        {
            for(int i = 0; i < lGrowingGrass.Count; i++) {
                // Returns the first growing grass entry at exactly this position.
                if(lGrowingGrass[i].m_v2Position == v2Pos) { return i; }
            }
            return -1;
        }

        // Hole Indexes
        bool Hole_ExistAt(Vector2 p_v2Position)
        { return lHole.Contains(p_v2Position); }
        /// <summary>
        /// Relies on exact Vector2 equality, which holds because the grid positions are whole
        /// numbers.
        /// </summary>
        bool Hole_ExistAt(int p_x, int p_y) { return lHole.Contains(new Vector2(p_x, p_y)); }

        // Dynamite Indexes
        int Dynamite_GetIndex(Vector2 p_v2Position)
        {
            // First dynamite entry at the position.
            for(int i = 0; i < lDynamite.Count; i++) {
                if(lDynamite[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        // Mine Indexes
        int Mine_GetIndex(Vector2 p_v2Position)
        {
            // First mine entry at the position.
            for(int i = 0; i < lMine.Count; i++) {
                if(lMine[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        /// <summary>
        /// Integer overload for the dynamite search.
        /// </summary>
        int Dynamite_GetIndex(int p_x, int p_y) { return Dynamite_GetIndex(new Vector2(p_x, p_y)); }

        // Dwarf Indexes
        int Dwarf_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lDwarf.Count; i++) {
                // Matches current positions only; the two-argument overload can search buffer
                // positions.
                if(lDwarf[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }

        // Treasure Indexes
        int Treasure_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lTreasure.Count; i++) {
                // First treasure at the position.
                if(lTreasure[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }

        // Indexfinder for Stonewalls
        int StoneWall_GetIndex(Vector2 p_v2Position)
        {
            // Off-grid positions return -1 before the array index could throw.
            if(SquareCheck_IsInsidePlayfield(p_v2Position) == false) { return -1; }
            // A stone wall entry is reported only where the map code is 2, so an entry on a square
            // with another code is not found.
            if(abyGameMap[(int)p_v2Position.X, (int)p_v2Position.Y] != 2) { return -1; }
            for(int i = 0; i < lStoneWall.Count; i++) {
                if(lStoneWall[i].m_v2Position == p_v2Position) { return i; }
            }
            return -1;
        }
        int StoneWall_GetIndex(int p_x, int p_y) { return StoneWall_GetIndex(new Vector2(p_x, p_y)); }

        // Dwarf and Enemy Indexes : Find a target for dwarfs
        int Dwarf_GetIndex(Vector2 p_v2Position, bool p_bFindBuffer)
        {
            // false searches current positions; true searches buffer positions, the squares dwarfs
            // are moving into.
            if(p_bFindBuffer == false) {
                for(int i = 0; i < lDwarf.Count; i++) {
                    if(lDwarf[i].m_v2Position == p_v2Position) { return i; }
                }
            } else {
                for(int i = 0; i < lDwarf.Count; i++) {
                    if(lDwarf[i].m_v2BufferPosition == p_v2Position) { return i; }
                }
            }
            return -1;
        }
        int Dwarf_GetIndex(int p_x, int p_y) { return Dwarf_GetIndex(new Vector2(p_x, p_y)); }

        // Outposts
        int Outpost_GetIndex(Vector2 p_v2Position) 
        {
            for(int i = 0; i < lOutposts.Count; i++) {
                Vector2 v2OutpostPos = lOutposts[i].m_v2Position;
                // Outposts cover their top-left square plus 2 in each axis, inclusive. An outpost
                // at (8,8) contains (10,9).
                if(p_v2Position.X >= v2OutpostPos.X && p_v2Position.X <= v2OutpostPos.X + 2
                   && p_v2Position.Y >= v2OutpostPos.Y && p_v2Position.Y <= v2OutpostPos.Y + 2) {
                    return i;                   
                }
            }
            return -1;
        }
        
        // GetSpecialBuildingObject
        SpecialBuilding Building_GetObject(Vector2 p_v2Position)
        {
            // v2SizeInSquares.X counts columns and .Y counts rows from the building's top-left;
            // the first building containing the square is returned.
            for(int i = 0; i < xSpecialBuildings.lxBuildings.Count; i++) {
                BuildingInfo xTemp = xSpecialBuildings.lxBuildings[i].xInfo;
                for(int m = 0; m < xTemp.v2SizeInSquares.X; m++) {
                    for(int w = 0; w < xTemp.v2SizeInSquares.Y; w++) {
                        if(p_v2Position == xSpecialBuildings.lxBuildings[i].v2Position + new Vector2(m, w)) {
                            return xSpecialBuildings.lxBuildings[i];
                        }
                    }
                }
            }
            return null;
        }
        
        // Find boss by ID, if one exists
        int Boss_GetIndexByID(int p_iBossID)
        {
            for(int i = 0; i < lEnemy.Count; i++) {
                if(lEnemy[i].m_iBossID == p_iBossID) { return i; }
            }
            return -1;
        }

        // Find index of enemy for standard search
        int Enemy_GetIndex(Enemy p_xEnemy) { return lEnemy.IndexOf(p_xEnemy); }
        
        // Find enemies on their position
        int Enemy_GetIndex(Vector2 p_v2Position)
        {
            for(int i = 0; i < lEnemy.Count; i++) {
                // Non-boss enemies occupy a single square.
                if(lEnemy[i].m_sEnemyCategory != "Boss"){
                    if(lEnemy[i].m_v2Position == p_v2Position) { return i; }
                } else {
                    // A Spiderqueen whose m_iAction is 3 is skipped completely and cannot be found
                    // by position.
                    if(!(lEnemy[i].m_sEnemyType == "Spiderqueen" && lEnemy[i].m_iAction == 3))
                    {

                        if(lEnemy[i].m_sEnemyType != "Dragon")
                        { // Size = 2x2
                            // m%2 and m/2 walk the offsets (0,0), (1,0), (0,1), (1,1) of a 2x2
                            // boss.
                            for(int m = 0; m < 4; m++) {
                                Vector2 v2Square = new Vector2(lEnemy[i].m_v2Position.X + m%2, lEnemy[i].m_v2Position.Y + (m/2));
                                if(v2Square == p_v2Position) { return i; }
                            }
                        } else {   // Size for Dragon = 3x3
                            // A Dragon covers 3x3, with m%3 and m/3 giving the nine offsets.
                            for(int m = 0; m < 9 ; m++) {
                                Vector2 v2Square = new Vector2(lEnemy[i].m_v2Position.X + m%3, lEnemy[i].m_v2Position.Y + (m/3));
                                if(v2Square == p_v2Position) { return i; }
                            }
                        }
                    }
                }
            }
            return -1;
        }

        // Dwarf and Enemy Indexes: Find a target for enemies
        int Enemy_GetIndex(Vector2 p_v2Position, bool p_bFindBuffer)
        {
            // While iGameState is 6 this overload finds no enemy at all, so the "DGrip" check sees
            // no enemy reservations.
            if(iGameState == 6) { return -1; }
            // Without the buffer flag it falls through to the footprint-aware search above.
            if(p_bFindBuffer == false) { return Enemy_GetIndex(p_v2Position); }

            // Buffer positions are compared exactly, with no boss footprint.
            for(int i = 0; i < lEnemy.Count; i++) {
                if(lEnemy[i].m_v2BufferPosition == p_v2Position) { return i; }
            }
            return -1;
        }
        /// <summary>
        /// Searches current positions, footprints included, not buffers.
        /// </summary>
        int Enemy_GetIndex(int p_x, int p_y) { return Enemy_GetIndex(new Vector2(p_x, p_y)); }
        
        // Find Duel
        int Duel_GetIndex(Vector2 p_v2Position, string p_sSide)
        {
            // "Dwarf" matches the dwarf's square exactly; any other side searches enemy positions.
            if(p_sSide == "Dwarf") {
                for(int i = 0; i < lDuel.Count; i++) {
                    if(lDuel[i].m_v2PositionDwarf == p_v2Position) { return i; }
                }
            } else {
                for(int i = 0; i < lDuel.Count; i++) {
                    // Boss duels use the same footprints as Enemy_GetIndex: 3x3 for a Dragon, 2x2
                    // for other bosses.
                    if(lDuel[i].m_sEnemyCategory == "Boss") {
                        if(lDuel[i].m_sEnemyType != "Dragon")
                        {
                            for(int m = 0; m < 4; m++) {
                                Vector2 v2Square = new Vector2(lDuel[i].m_v2PositionEnemy.X + m%2, lDuel[i].m_v2PositionEnemy.Y + (m/2));
                                if(v2Square == p_v2Position) { return i; }
                            }
                        } else {
                            for(int m = 0; m < 9; m++) {
                                Vector2 v2Square = new Vector2(lDuel[i].m_v2PositionEnemy.X + m%3, lDuel[i].m_v2PositionEnemy.Y + (m/3));
                                if(v2Square == p_v2Position) { return i; }
                            }
                        }
                    } else {
                        // Non-boss enemies in a duel match only their exact square.
                        if(lDuel[i].m_v2PositionEnemy == p_v2Position) { return i; }
                    }
                }
            }
            return -1;
        }

        // Find BackStab
        int BackStab_GetIndex(Vector2 p_v2Position, string p_sSide)
        {
            // "Dwarf" matches exactly; any other side searches enemy positions.
            if(p_sSide == "Dwarf") {
                for(int i = 0; i < lBackStab.Count; i++) {
                    if(lBackStab[i].m_v2PositionDwarf == p_v2Position) { return i; }
                }
            } else {
                for(int i = 0; i < lBackStab.Count; i++) {
                    if(lBackStab[i].m_sEnemyCategory == "Boss") {
                        // Here a boss is matched against the 2x2 block from its stored position,
                        // whatever its type.
                        for(int m = 0; m < 4; m++) {
                            Vector2 v2Square = new Vector2(lBackStab[i].m_v2PositionEnemy.X + m%2, lBackStab[i].m_v2PositionEnemy.Y + (m/2));
                            if(v2Square == p_v2Position) { return i; }
                        }
                    } else {
                        if(lBackStab[i].m_v2PositionEnemy == p_v2Position) { return i; }
                    }
                }
            }
            return -1;
        }
        #endregion
        #endregion
    }
}
