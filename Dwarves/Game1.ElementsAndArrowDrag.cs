/*
 * Turns a left-mouse drag into at most two green arrows, and keeps the game's element lists in
 * step with the map grids. Those lists hold water and lava fronts, points, lava marks, towers,
 * enemies, dwarves, outposts and stone walls. Interface_ArrowDrag reads the drag start from
 * xPlayerInteraction and builds two L-shaped candidate routes. It prices each cell against the
 * player's gold, with Arrow_CalculateRenewLength making reused cells free, then writes the chosen
 * arrows and cost back to xPlayerInteraction. The Add and Remove methods update the lists together
 * with abyGameMap and the dynamic maps, and water and lava additions check each other's fronts for
 * collisions. Enemy and dwarf additions apply difficulty or tower-defense scaling and update
 * statistics and achievements.
 */
using System;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Returns how many cells of an existing arrow, pointing in iDirection, still lie ahead of
        /// v2ArrowStartPos, so the caller can lay those cells without charging for them; 0 means no
        /// overlap. Directions read as 0 up (Y falls), 1 right (X rises), 2 down (Y rises) and 3
        /// left (X falls), matching how each arrow's length is added to or subtracted from its
        /// position below. When several arrows match, the last one in lArrow decides the result.
        /// </summary>
        public int Arrow_CalculateRenewLength(Vector2 v2ArrowStartPos, int iDirection)
        {
            int iRenewLength = 0;
            for (int i = 0; i < lArrow.Count; i++)
            {
                // Only arrows pointing the same way as the one being drawn can be reused; an arrow
                // in another direction crossing the start cell contributes nothing.
                if (iDirection == lArrow[i].m_iDirection) //Checkt ob die Pfeile im selben Winkel sind
                {
                    if (lArrow[i].m_v2Position.X == v2ArrowStartPos.X) //Vertikale Pfeile
                    {
                        // Example: a down arrow at Y=5 with length 4 covers Y 5 to 8, so a start
                        // at Y=7 in the same column gets 4 - (7 - 5) = 2 free cells.
                        if (lArrow[i].m_v2Position.Y < v2ArrowStartPos.Y) //Überprüft ob sich der Pfeil unter dem bereits gezeichneten Pfeil befindet
                        {
                            if (lArrow[i].m_iDirection == 2) //Checkt dass alle Pfeile nach unten zeigen
                                if (lArrow[i].m_v2Position.Y + lArrow[i].m_iLength > v2ArrowStartPos.Y) //Checkt ob der Mausklickpunkt noch im Bereich des bereits gezeichneten Pfeils ist
                                    iRenewLength = lArrow[i].m_iLength - (int)(v2ArrowStartPos.Y - lArrow[i].m_v2Position.Y); //'renewed' die Pfeile die schon auf der Karte sind        
                        }
                        else if (lArrow[i].m_v2Position.Y > v2ArrowStartPos.Y) //Überprüft ob sich der Pfeil über dem bereits gezeichneten Pfeil befindet
                        {
                            if (lArrow[i].m_iDirection == 0) //Checkt dass alle Pfeile nach oben zeigen
                                if (lArrow[i].m_v2Position.Y - lArrow[i].m_iLength < v2ArrowStartPos.Y) //Checkt ob der Mausklickpunkt noch im Bereich des bereits gezeichneten Pfeils ist
                                    iRenewLength = lArrow[i].m_iLength - (int)(lArrow[i].m_v2Position.Y - v2ArrowStartPos.Y); //'renewed' die Pfeile die schon auf der Karte sind        
                        }
                        else //Falls sich bereits ein Pfeil am Mausklickpunkt befindet, liegt dieser im selben Winkel wie der gezogene Pfeil
                        {
                            // When the existing arrow starts exactly on the start cell, its whole
                            // length counts as free.
                            if (lArrow[i].m_iDirection != iDirection)
                                continue;
                            else iRenewLength = lArrow[i].m_iLength; //Der vorhandene Pfeil bekommt keinen abzug
                        }
                    }

                    // A start cell equal to an arrow's own position passes both the vertical and
                    // the horizontal test; both set the full length, so the result is the same.
                    if (lArrow[i].m_v2Position.Y == v2ArrowStartPos.Y) //Horizontale Pfeile
                    {
                        if (lArrow[i].m_v2Position.X < v2ArrowStartPos.X) //Hat der Bestehende Pfeil eine kleinere X Position
                        {
                            // Example: a right arrow at X=2 with length 5 covers X 2 to 6; a start
                            // at X=4 gets 5 - (4 - 2) = 3 free cells.
                            if (lArrow[i].m_iDirection == 1) //Checkt dass der Pfeil nach rechts zeigt
                                if (lArrow[i].m_v2Position.X + lArrow[i].m_iLength > v2ArrowStartPos.X) //Checkt ob der Maus noch im Bereich des bereits gezeichneten Pfeils ist
                                    iRenewLength = lArrow[i].m_iLength - (int)(v2ArrowStartPos.X - lArrow[i].m_v2Position.X); //'renewed' die Pfeile die schon auf der Karte sind     
                        }
                        else if (lArrow[i].m_v2Position.X > v2ArrowStartPos.X) //Hat der Bestehende Pfeil eine grössere X Position
                        {
                            if (lArrow[i].m_iDirection == 3) //Checkt dass der Pfeil nach links zeigt
                                if (lArrow[i].m_v2Position.X - lArrow[i].m_iLength < v2ArrowStartPos.X) //Checkt ob der Maus noch im Bereich des bereits gezeichneten Pfeils ist
                                    iRenewLength = lArrow[i].m_iLength - (int)(lArrow[i].m_v2Position.X - v2ArrowStartPos.X); //'renewed' die Pfeile die schon auf der Karte sind     
                        }
                        else if (lArrow[i].m_iDirection == iDirection) //Falls sich bereits ein Pfeil am Mausklickpunkt befindet, liegt dieser im selben Winkel wie der gezogene Pfeil
                            iRenewLength = lArrow[i].m_iLength; //Der vorhandene Pfeil bekommt keinen abzug
                    }
                }
            }
            // Stays 0 when lArrow is empty or no arrow of that direction covers the start cell.
            return iRenewLength;
        }
        /// <summary>
        /// Walks the arrow's cells from its start position in its direction, making one
        /// RemoveElement_Arrow call per cell. A length-3 arrow pointing right at (4,7) clears
        /// (4,7), (5,7) and (6,7); a length of 0 or less removes nothing.
        /// </summary>
        public void Arrow_ClearTiles(Arrow xArrow)
        {
            Vector2 v2Direction = DirectionToVector2(xArrow.m_iDirection);
            for (int i = 0; i < xArrow.m_iLength; i++)
                RemoveElement_Arrow(xArrow.m_v2Position + v2Direction * i);
        }
        /// <summary>
        /// Works out which arrows a drag from the left-mouse-down cell to v2_cursorPosition would
        /// lay, and what they cost. It stores the result in xPlayerInteraction.m_xArrow1, m_xArrow2
        /// and m_iArrowsTotalCost and places nothing on the map. Two L-shaped routes are tried:
        /// horizontal first (xArrow1 then xArrow2, priced in iArrowsTotalCost) and vertical first
        /// (xArrow4 then xArrow3, priced in iArrowsTotalCost2). The route covering more cells is
        /// kept.
        /// </summary>
        public void Interface_ArrowDrag(Vector2 v2_cursorPosition)
        {
            Vector2 v2OutPut = v2_cursorPosition;

            //preparing
            Vector2 v2ArrowStartPos = xPlayerInteraction.m_v2LeftMouseDown; //setzt den Startpunkt des draggedLeft = der Startpunkt des Startpunkts des Pfeils
            Arrow_GetIndex(v2ArrowStartPos);
            //indiziert die Nummer des Startpunkts des Draggeds im Array 'lArrow'

            Vector2 v2NextArrowStartPos = Vector2.Zero; //Startpunkt des Pfeils
            // The vertical-first route keeps its own next start point and running cost, so both
            // candidates are priced independently against the same gold.
            Vector2 v2NextArrowStartPos2 = Vector2.Zero;
            //Kosten aller Pfeile
            int iArrowsTotalCost = ciCostGreenArrowStart; //Kosten des ersten zeichneten pfeils
            int iArrowsTotalCost2 = ciCostGreenArrowStart; //Kosten des zweiten zeichneten Pfeils

            // Placeholders with length -1: a leg that is never computed fails every "length > 0"
            // test and passes every "length < 1" test below.
            Arrow xArrow1 = new Arrow(new Vector2(0, 0), -1, "", -1);
            Arrow xArrow2 = new Arrow(new Vector2(0, 0), -1, "", -1);
            Arrow xArrow3 = new Arrow(new Vector2(0, 0), -1, "", -1);
            Arrow xArrow4 = new Arrow(new Vector2(0, 0), -1, "", -1);

            //Arrow 1
            if (v2ArrowStartPos.X < v2OutPut.X)
            {
                // tempDistance is how many columns the cursor lies to the right of the start; the
                // leg can grow to at most that many cells.
                int tempDistance = (int)(v2OutPut.X - v2ArrowStartPos.X);
                int iPlus = 0;
                // iRenew is the number of cells at the start of this leg that already lie on a
                // right-pointing arrow and so cost nothing.
                int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 1);
                sDebug1 = iRenew +"";
                // Arrows möglichst lang machen X
                for (iPlus = 0; iPlus < tempDistance; iPlus++)
                {
                    // Wenn der Punkt keinen Boden hat brech ihn ab
                    if (abyGameMap[(int)v2ArrowStartPos.X + iPlus, (int)v2ArrowStartPos.Y] == 3 || iArrowsTotalCost > resources.GetGold())
                    {
                        // Stepping back one cell undoes the cell that hit map value 3 or ran over
                        // the gold, and takes one cell's price back off. Gold is checked before
                        // the current cell is priced, so the compared cost is that of the cells
                        // already taken. Example with gold 10, start cost 2 and cell cost 3: cells
                        // 0, 1 and 2 raise the cost to 5, 8 and 11. At iPlus 3 the cost of 11
                        // exceeds 10, so iPlus drops to 2 and the cost to 8.
                        iPlus--;
                        iArrowsTotalCost -= ciCostGreenArrow;
                        break;
                    }
                    if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                        iArrowsTotalCost += ciCostGreenArrow;
                    // iRenew keeps falling below zero once the reused cells run out, so every
                    // later cell is charged. With iRenew 2, cells 0 and 1 are free and charging
                    // starts at cell 2.
                    iRenew--;
                }

                //Wenn ganz am Schluss die Distanz noch zu lang ist, wird einen Punkt abgezogen
                if (abyGameMap[(int)v2ArrowStartPos.X + iPlus, (int)v2ArrowStartPos.Y] == 3 ||
                    iArrowsTotalCost > resources.GetGold())
                {
                    // After a loop that ran its full distance, iPlus equals tempDistance, so this
                    // test looks at the cursor's own column. If that cell is value 3 or the cost
                    // is over the gold, the leg gives up one more cell. Example: distance 3 with
                    // nothing blocked ends the loop at iPlus 3; a value-3 cursor cell then leaves
                    // a length of 2.
                    iPlus--;
                    iArrowsTotalCost -= ciCostGreenArrow;
                }
                //Pfeil wird nach der aktuellen Distanz gezeichnet
                xArrow1 = new Arrow(v2ArrowStartPos, 1, "Green", iPlus);
                // An arrow of length iPlus covers start to start+iPlus-1, so the vertical leg of
                // this route begins in the cell just past it. That is the cursor's column when the
                // leg reached full length.
                v2NextArrowStartPos = new Vector2(v2ArrowStartPos.X + iPlus, v2ArrowStartPos.Y);
            }
            else if (v2ArrowStartPos.X > v2OutPut.X)
            {
                // Mirror of the rightward case for a cursor to the left: columns are stepped with
                // X - iPlus and reuse is looked up for direction 3.
                int tempDistance = (int)(v2ArrowStartPos.X - v2OutPut.X);
                int iPlus = 0;
                int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 3);
                // Arrows möglichst lang machen X
                for (iPlus = 0; iPlus < tempDistance; iPlus++)
                {
                    if (abyGameMap[(int)v2ArrowStartPos.X - iPlus, (int)v2ArrowStartPos.Y] == 3 || iArrowsTotalCost > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost -= ciCostGreenArrow;
                        break;
                    }
                    if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                        iArrowsTotalCost += ciCostGreenArrow;
                    iRenew--;
                }

                if (abyGameMap[(int)v2ArrowStartPos.X - iPlus, (int)v2ArrowStartPos.Y] == 3 ||
                    iArrowsTotalCost > resources.GetGold())
                {
                    iPlus--;
                    iArrowsTotalCost -= ciCostGreenArrow;
                }

                xArrow1 = new Arrow(v2ArrowStartPos, 3, "Green", iPlus);
                v2NextArrowStartPos = new Vector2(v2ArrowStartPos.X - iPlus, v2ArrowStartPos.Y);
            }

            if (v2ArrowStartPos.Y == v2OutPut.Y) //Falls der Winkel auf der selben hohe ist wie der Startpunkt wird der Pfeil gezeichnet und die Methode hört auf
            {
                // For a purely horizontal drag, the arrow is stored here, but the cost is only
                // written by the matching check further down. A zero or negative length returns
                // with xPlayerInteraction untouched.
                if (xArrow1.m_iLength > 0)
                    xPlayerInteraction.m_xArrow1 = xArrow1;
                else return;
            }

            //Arrow 2
            if (v2ArrowStartPos.Y < v2OutPut.Y)
            {
                // First leg of the vertical-first route: same growth, reuse and trimming as the
                // horizontal leg, but charged on iArrowsTotalCost2 and stepping along Y. Direction
                // 2 is used for a cursor below the start and direction 0 for one above.
                int tempDistance = (int)(v2OutPut.Y - v2ArrowStartPos.Y);
                int iPlus = 0;
                int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 2); //Checkt ob und wie viele Pfeile (im selben Winkel) schon ausgelegt sind

                // Arrows möglichst lang machen Y
                for (iPlus = 0; iPlus < tempDistance; iPlus++)
                {
                    if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y + iPlus] == 3 || iArrowsTotalCost2 > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost2 -= ciCostGreenArrow;
                        break;
                    }
                    if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                        iArrowsTotalCost2 += ciCostGreenArrow;
                    iRenew--;
                }

                //Überprüft ob der erstellte Pfeil auch tatsächlich im Boden ist. wenn nicht sind die Kosten weniger
                if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y + iPlus] == 3 || 
                    iArrowsTotalCost2 > resources.GetGold())
                {
                    iPlus--;
                    iArrowsTotalCost2 -= ciCostGreenArrow;
                }

                xArrow4 = new Arrow(v2ArrowStartPos, 2, "Green", iPlus);
                // v2NextArrowStartPos2 is where xArrow3, the horizontal leg of the second route,
                // will start.
                v2NextArrowStartPos2 = new Vector2(v2ArrowStartPos.X, v2ArrowStartPos.Y + iPlus);
            }
            else if (v2ArrowStartPos.Y > v2OutPut.Y)
            {
                int tempDistance = (int)(v2ArrowStartPos.Y - v2OutPut.Y);
                int iPlus = 0;
                int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 0); //Checkt ob und wie viele Pfeile (im selben Winkel) schon ausgelegt sind
                // Arrows möglichst lang machen Y
                for (iPlus = 0; iPlus < tempDistance; iPlus++)
                {
                    if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y - iPlus] == 3 || iArrowsTotalCost2 > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost2 -= ciCostGreenArrow;
                        break;
                    }
                    if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                        iArrowsTotalCost2 += ciCostGreenArrow;
                    iRenew--;
                }

                if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y - iPlus] == 3 ||
                    iArrowsTotalCost2 > resources.GetGold())
                {
                    iPlus--;
                    iArrowsTotalCost2 -= ciCostGreenArrow;
                }
                
                xArrow4 = new Arrow(v2ArrowStartPos, 0, "Green", iPlus);
                v2NextArrowStartPos2 = new Vector2(v2ArrowStartPos.X, v2ArrowStartPos.Y - iPlus);
            }

            // A purely vertical drag ends here with only xArrow4 and its cost. If that arrow has
            // no length, nothing is written. When the cursor equals the start on both axes,
            // xArrow4 keeps its -1 length, so this also returns without change.
            if (v2ArrowStartPos.X == v2OutPut.X)
            {
                if (xArrow4.m_iLength > 0)
                {
                    xPlayerInteraction.m_xArrow1 = xArrow4;
                    xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost2;
                }
                return;
            }

            // Purely horizontal drag: the same choice as above is repeated, and now the cost is
            // recorded as well.
            if (v2ArrowStartPos.Y == v2OutPut.Y)
            {
                if (xArrow1.m_iLength > 0)
                {
                    xPlayerInteraction.m_xArrow1 = xArrow1;
                    xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost;
                }
                return;
            }

            // From here the cursor differs from the start on both axes, so both first legs were
            // computed; if neither gained any length, there is nothing to show.
            if (xArrow1.m_iLength <= 0 && xArrow4.m_iLength <= 0)
                return;

            v2ArrowStartPos = v2NextArrowStartPos;
            // The second leg of the horizontal-first route is only tried when the gold covers
            // another start cost plus at least one cell; otherwise xArrow2 stays the -1
            // placeholder. Example: gold 20, cost so far 11, start cost 2 and cell cost 3 give 16,
            // which is within 20, so the leg is tried with a running cost of 13.
            if (iArrowsTotalCost + ciCostGreenArrowStart + ciCostGreenArrow <= resources.GetGold())
            {
                iArrowsTotalCost += ciCostGreenArrowStart;
                //Arrow 3
                if (v2ArrowStartPos.Y < v2OutPut.Y)
                {
                    // This leg grows from the end of xArrow1 toward the cursor's row, with the
                    // same blocking, reuse and trimming rules as the first legs.
                    int tempDistance = (int)(v2OutPut.Y - v2ArrowStartPos.Y);
                    int iPlus = 0;
                    int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 2); //Checkt ob und wie viele Pfeile (im selben Winkel) schon ausgelegt sind
                    // Arrows möglichst lang machen Y
                    for (iPlus = 0; iPlus < tempDistance; iPlus++)
                    {
                        if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y + iPlus] == 3 || iArrowsTotalCost > resources.GetGold())
                        {
                            iPlus--;
                            iArrowsTotalCost -= ciCostGreenArrow;
                            break;
                        }
                        if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                            iArrowsTotalCost += ciCostGreenArrow;
                        iRenew--;
                    }

                    if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y + iPlus] == 3 ||
                        iArrowsTotalCost > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost -= ciCostGreenArrow;
                    }

                    xArrow2 = new Arrow(v2ArrowStartPos, 2, "Green", iPlus);
                }
                else if (v2ArrowStartPos.Y > v2OutPut.Y)
                {
                    int tempDistance = (int)(v2ArrowStartPos.Y - v2OutPut.Y);
                    int iPlus = 0;
                    int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 0); //Checkt ob und wie viele Pfeile (im selben Winkel) schon ausgelegt sind
                    // Arrows möglichst lang machen Y
                    for (iPlus = 0; iPlus < tempDistance; iPlus++)
                    {
                        if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y - iPlus] == 3 || iArrowsTotalCost > resources.GetGold())
                        {
                            iPlus--;
                            iArrowsTotalCost -= ciCostGreenArrow;
                            break;
                        }
                        if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                            iArrowsTotalCost += ciCostGreenArrow;
                        iRenew--;
                    }

                    if (abyGameMap[(int)v2ArrowStartPos.X, (int)v2ArrowStartPos.Y - iPlus] == 3 || 
                        iArrowsTotalCost > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost -= ciCostGreenArrow;
                    }
                    
                    xArrow2 = new Arrow(v2ArrowStartPos, 0, "Green", iPlus);
                }
            }

            // The vertical-first route does the same: its horizontal leg xArrow3 begins at the end
            // of xArrow4, is charged on iArrowsTotalCost2, and needs gold for a start cost plus
            // one cell.
            v2ArrowStartPos = v2NextArrowStartPos2; 
            if (iArrowsTotalCost2 + ciCostGreenArrow + ciCostGreenArrowStart <= resources.GetGold())
            {
                iArrowsTotalCost2 += ciCostGreenArrowStart;
                //Arrow 3
                if (v2ArrowStartPos.X < v2OutPut.X)
                {
                    int tempDistance = (int)(v2OutPut.X - v2ArrowStartPos.X);
                    int iPlus = 0;
                    int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 1);
                    // Arrows möglichst lang machen X
                    for (iPlus = 0; iPlus < tempDistance; iPlus++)
                    {
                        // Wenn der Punkt keinen Boden hat brech ihn ab
                        if (abyGameMap[(int)v2ArrowStartPos.X + iPlus, (int)v2ArrowStartPos.Y] == 3  || iArrowsTotalCost2 > resources.GetGold())
                        {
                            iPlus--;
                            iArrowsTotalCost2 -= ciCostGreenArrow;
                            break;
                        }
                        if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                            iArrowsTotalCost2 += ciCostGreenArrow;
                        iRenew--;
                    }

                    if (abyGameMap[(int)v2ArrowStartPos.X + iPlus, (int)v2ArrowStartPos.Y]
                        == 3 || iArrowsTotalCost2 > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost2 -= ciCostGreenArrow;
                    }

                    xArrow3 = new Arrow(v2ArrowStartPos, 1, "Green", iPlus);
                }
                else if (v2ArrowStartPos.X > v2OutPut.X)
                {
                    int tempDistance = (int)(v2ArrowStartPos.X - v2OutPut.X);
                    int iPlus = 0;
                    int iRenew = Arrow_CalculateRenewLength(v2ArrowStartPos, 3);
                    // Arrows möglichst lang machen X
                    for (iPlus = 0; iPlus < tempDistance; iPlus++)
                    {
                        if (abyGameMap[(int)v2ArrowStartPos.X - iPlus, (int)v2ArrowStartPos.Y] == 3 || iArrowsTotalCost2 > resources.GetGold())
                        {
                            iPlus--;
                            iArrowsTotalCost2 -= ciCostGreenArrow;
                            break;
                        }
                        if (iRenew <= 0) //Erst, wenn der Pfeilanfang in einem Pfeil liegt wird der Punkt wieder verrechnet
                            iArrowsTotalCost2 += ciCostGreenArrow;
                        iRenew--;
                    }

                    if (abyGameMap[(int)v2ArrowStartPos.X - iPlus, (int)v2ArrowStartPos.Y] 
                        == 3 || iArrowsTotalCost2 > resources.GetGold())
                    {
                        iPlus--;
                        iArrowsTotalCost2 -= ciCostGreenArrow;
                    }

                    xArrow3 = new Arrow(v2ArrowStartPos, 3, "Green", iPlus);
                }
            }


            // These flags decide which computed legs may be shown; note that bDrawArrow3 gates
            // xArrow2 and bDrawArrow2 gates xArrow3.
            bool bDrawArrow1, bDrawArrow2, bDrawArrow3, bDrawArrow4;
            bDrawArrow1 = true; bDrawArrow2 = true; bDrawArrow3 = true; bDrawArrow4 = true;

            if (xArrow1.m_iLength < 1)   
                bDrawArrow1 = false;
            // Because && binds tighter than ||, the water, lava and overlay tests on xArrow2's
            // start cell only apply when dark mode is off; in dark mode, only xArrow1's length
            // decides whether xArrow2 may be shown.
            if (xArrow1.m_iLength < 1 || !xDifficulty.m_bDarkMode && (abyGameMapWater[(int)xArrow2.m_v2Position.X, (int)xArrow2.m_v2Position.Y] > 0 || 
                abyGameMapLava[(int)xArrow2.m_v2Position.X, (int)xArrow2.m_v2Position.Y] > 0 || abyGameMapOverlay[(int)xArrow2.m_v2Position.X, (int)xArrow2.m_v2Position.Y] > 0))
                bDrawArrow3 = false;
            // xArrow3 may be shown only if it has length and, outside dark mode, its start cell
            // holds no water, lava or overlay.
            if (xArrow3.m_iLength < 1 || !xDifficulty.m_bDarkMode && (abyGameMapWater[(int)xArrow3.m_v2Position.X, (int)xArrow3.m_v2Position.Y] > 0 || 
                abyGameMapLava[(int)xArrow3.m_v2Position.X, (int)xArrow3.m_v2Position.Y] > 0 || abyGameMapOverlay[(int)xArrow3.m_v2Position.X, (int)xArrow3.m_v2Position.Y] > 0))
                bDrawArrow2 = false;
            if (xArrow4.m_iLength < 1) 
                bDrawArrow4 = false;
            // No usable leg on either route: the shown cost is reset to 0, and the arrows already
            // stored in xPlayerInteraction are left as they are.
            if (!bDrawArrow1 && !bDrawArrow3 && !bDrawArrow2 && !bDrawArrow4)
            {
                xPlayerInteraction.m_iArrowsTotalCost = 0;
                return;
            }

            // When both routes cover the same number of cells, the one with the longer first leg
            // wins. Example: xArrow1 2 plus xArrow2 5 against xArrow4 4 plus xArrow3 3 both total
            // 7, and since 4 > 2 the vertical-first route is chosen. Equal first legs keep the
            // horizontal-first route.
            if(xArrow2.m_iLength + xArrow1.m_iLength == xArrow3.m_iLength + xArrow4.m_iLength)
            {
                if(xArrow4.m_iLength > xArrow1.m_iLength)
                {
                    xPlayerInteraction.m_xArrow1 = xArrow4;
                    if(bDrawArrow2)
                        xPlayerInteraction.m_xArrow2 = xArrow3;
                    xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost2;
                    return;
                }

                xPlayerInteraction.m_xArrow1 = xArrow1;
                if(bDrawArrow3)
                    xPlayerInteraction.m_xArrow2 = xArrow2;
                xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost;
                return;
            }

            //Bedeutet der Pfeil ohne Hindernisse ist förderlicher als der mit welchen
            if (xArrow2.m_iLength + xArrow1.m_iLength > xArrow3.m_iLength + xArrow4.m_iLength)
            {
                // The horizontal-first route covers more cells and its cost is used. If its first
                // leg cannot be shown, xArrow2 alone goes into the first slot and the second slot
                // is not written.
                xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost;
                if (bDrawArrow1)
                    xPlayerInteraction.m_xArrow1 = xArrow1;
                else
                {
                    xPlayerInteraction.m_xArrow1 = xArrow2;
                    return;
                }
                if (bDrawArrow3)
                    xPlayerInteraction.m_xArrow2 = xArrow2;
                return;
            }

            else
            {
                // Otherwise the vertical-first route is used, with the same fallback: xArrow3
                // alone goes into the first slot when xArrow4 cannot be shown.
                xPlayerInteraction.m_iArrowsTotalCost = iArrowsTotalCost2;
                if (bDrawArrow4)
                    xPlayerInteraction.m_xArrow1 = xArrow4;
                else
                {
                    xPlayerInteraction.m_xArrow1 = xArrow3;
                    return;
                }
                if (bDrawArrow2)
                    xPlayerInteraction.m_xArrow2 = xArrow3;
                return;
            }
        }
        #region RemoveAdd
        /// <summary>
        /// Adds a water front unless one with the same position and direction exists. A lava front
        /// on the same cell is checked first. A lava front whose partial flow is below 800 only
        /// plays a collision effect, and the water is still added. A stronger one becomes cold lava
        /// with steam and is removed, and the water is not added.
        /// </summary>
        void AddElement_Water(Vector2 p_v2Position, int p_iDirection, ushort p_byID)
        {
            int iCounter = 0;
            int i = 0;
            for (i = 0; i < lWaterFront.Count; i++)
            {
                // Two water fronts on one cell with different directions may coexist; only an
                // exact position-and-direction match is skipped.
                if (lWaterFront[i].m_v2Position == p_v2Position && lWaterFront[i].m_iDirection == p_iDirection)
                    return;

                if (lWaterFront[i].m_bySourceID == p_byID)
                    iCounter++;
            }

            int iIndex = LavaFront_GetIndex(p_v2Position);
            if (iIndex > -1)
            {
                if (lLavaFront[iIndex].m_fPartialFlow < 800)
                    AddDynamicEffect(p_v2Position, 0, "LavaWaterCollide");
                else
                {
                    AddStaticEffect(p_v2Position, lLavaFront[iIndex].m_iDirection, "ColdLava", 950);
                    // The steam effect gets the lava's own partial flow as its extra value, so
                    // stronger lava gives a larger value.
                    AddDynamicEffect(p_v2Position, p_iDirection, "LavaWaterSteam", (int)lLavaFront[iIndex].m_fPartialFlow);
                    RemoveElement_Lava(iIndex);
                    return;

                }
            }

            lWaterFront.Add(new WaterFront(p_v2Position, p_iDirection, p_byID, ciWaterFlowSpeed));

            // The city block spans from xCity.m_v2Position to two cells right and down, inclusive.
            // With the city at (10,4), water at (12,6) ends the game and water at (13,6) does not.
            if (p_v2Position.X <= xCity.m_v2Position.X + 2 && p_v2Position.X >= xCity.m_v2Position.X &&
                p_v2Position.Y <= xCity.m_v2Position.Y + 2 && p_v2Position.Y >= xCity.m_v2Position.Y)
                EnterEndGame("Your base was drowned!", false);
        }
        /// <summary>
        /// Both branches do the same thing. The decrement of p_iIndex changes only the local copy and
        /// does not affect the caller's loop index.
        /// </summary>
        void RemoveElement_Water(int p_iIndex)
        {
            if (lWaterFront[p_iIndex].m_bySourceID == 0)
                lWaterFront.RemoveAt(p_iIndex--);
            else
                lWaterFront.RemoveAt(p_iIndex--);
        }
        /// <summary>
        /// Adds a lava front unless any lava front already sits on the cell, whatever its
        /// direction. A water front on the cell is checked first. Water with partial flow below 800
        /// only plays a collision effect, and the lava is still added. Stronger water is removed
        /// and leaves cold lava and steam in the new lava's direction, and the lava itself is not
        /// added.
        /// </summary>
        void AddElement_Lava(Vector2 p_v2Position, int p_iDirection, ushort p_byID, bool p_bMarker)
        {
            int iCounter = 0;
            for (int i = 0; i < lLavaFront.Count; i++)
            {
                if (lLavaFront[i].m_v2Position == p_v2Position)
                    return;

                if (lLavaFront[i].m_bySourceID == p_byID)
                    iCounter++;
            }

            int iIndex = WaterFront_GetIndex(p_v2Position);
            if (iIndex > -1)
            {
                if (lWaterFront[iIndex].m_fPartialFlow < 800)
                    AddDynamicEffect(p_v2Position, 0, "LavaWaterCollide");
                else
                {
                    AddStaticEffect(p_v2Position, p_iDirection, "ColdLava");
                    // Example: water with partial flow 900 gives a steam value of 100; the
                    // water-side rule above uses the lava's flow directly instead.
                    AddDynamicEffect(p_v2Position, p_iDirection, "LavaWaterSteam", 1000 - (int)lWaterFront[iIndex].m_fPartialFlow);
                    RemoveElement_Water(iIndex);
                    return;

                }
            }

            lLavaFront.Add(new LavaFront(p_v2Position, p_iDirection, p_byID, p_bMarker, ciLavaFlowSpeed));

            // The same 3×3 city block test as for water, with its own end-of-game message.
            if (p_v2Position.X <= xCity.m_v2Position.X + 2 && p_v2Position.X >= xCity.m_v2Position.X &&
                p_v2Position.Y <= xCity.m_v2Position.Y + 2 && p_v2Position.Y >= xCity.m_v2Position.Y)
                EnterEndGame("Lava burnt down your base!", false);
        }
        /// <summary>
        /// Convenience overload that adds lava with the marker flag off.
        /// </summary>
        void AddElement_Lava(Vector2 p_v2Position, int p_iDirection, ushort p_byID)
        {
            AddElement_Lava(p_v2Position, p_iDirection, p_byID, false);
        }
        /// <summary>
        /// Behaves like RemoveElement_Water, applied to lLavaFront.
        /// </summary>
        void RemoveElement_Lava(int p_iIndex)
        {
            if (lLavaFront[p_iIndex].m_bySourceID == 0)
                lLavaFront.RemoveAt(p_iIndex--);
            else
                lLavaFront.RemoveAt(p_iIndex--);
        }
        /// <summary>
        /// Adds a scoring point on a cell only once; a repeat call for the same cell returns before
        /// any effect or counter change. Each new point plays a flash and increments
        /// m_iScoreSquares and iStateProgressB.
        /// </summary>
        void AddElement_Point(Vector2 p_v2Position)
        {
            for (int i = 0; i < lPointFront.Count; i++)
            {
                if (lPointFront[i].m_v2Position == p_v2Position)
                    return;
            }
            lPointFront.Add(new PointFront(p_v2Position));
            AddDynamicEffect(p_v2Position, 0, "Flash");
            resources.m_iScoreSquares++;
            iStateProgressB++;
            // Only in game state 2 does a point also pay 5 score and 5 floating score.
            if (iGameState == 2)
            {
                resources.AddScore(5);
                resources.m_iScoreFloating += 5;
            }
        }
        void RemoveElement_Point(int p_iIndex)
        {
            lPointFront.RemoveAt(p_iIndex--);
        }
        /// <summary>
        /// A mark is refused only when a lava front already occupies the cell. lLavaMark itself is
        /// not searched, so the same cell can receive several marks.
        /// </summary>
        void AddElement_LavaMark(Vector2 p_v2Position, int p_iDirection, ushort p_byID)
        {
            for (int i = 0; i < lLavaFront.Count; i++)
            {
                if (lLavaFront[i].m_v2Position == p_v2Position)
                    return;
            }
            lLavaMark.Add(new LavaMark(p_v2Position, p_iDirection, p_byID));
        }
        void RemoveElement_LavaMark(int p_iIndex)
        {
            lLavaMark.RemoveAt(p_iIndex);
        }
        /// <summary>
        /// Removes only the first mark found at the position; a position without a mark is ignored.
        /// </summary>
        void RemoveElement_LavaMark(Vector2 p_v2Position)
        {
            int i = -1;
            for (int j = 0; j < lLavaMark.Count; j++)
            {
                if (lLavaMark[j].m_v2Position == p_v2Position)
                {
                    i = j;
                    break;
                }
            }

            if (i >= 0)
                lLavaMark.RemoveAt(i);
        }
        /// <summary>
        /// Inserts the tower before the first tower with a larger Y, so a list kept in ascending Y
        /// stays that way, and a tower with an equal Y goes after the existing ones. Example: Ys 2,
        /// 5, 5, 9 and a new tower at Y 5 is inserted at index 3.
        /// </summary>
        void AddElement_Tower(Vector2 p_v2Position, TDTower.TowerType p_enTowerType)
        {
            int i = 0;
            for (; i < xTowerDefense.lxTowers.Count; i++)
            {
                if (p_v2Position.Y < xTowerDefense.lxTowers[i].v2Position.Y)
                    break;
            }

            xTowerDefense.lxTowers.Insert(i, new TDTower(p_v2Position, p_enTowerType));
        }

        /// <summary>
        /// Appends an enemy, then scales the new last entry through Enemy_AdjustAfterInsertion.
        /// </summary>
        void AddElement_Enemy(Vector2 p_v2Position, int p_iDirection, string p_sEnemyType, int p_iLevel)
        {
            lEnemy.Add(new Enemy(p_v2Position, p_iDirection, p_sEnemyType, p_iLevel));
            Enemy_AdjustAfterInsertion(lEnemy[lEnemy.Count - 1]);
        }
        /// <summary>
        /// Same as above, but at a chosen list position, which must lie between 0 and lEnemy.Count.
        /// </summary>
        void AddElement_Enemy(Vector2 p_v2Position, int p_iDirection, string p_sEnemyType, int p_iLevel, int p_iInsertPosition)
        {
            Enemy xEnemy = new Enemy(p_v2Position, p_iDirection, p_sEnemyType, p_iLevel);
            lEnemy.Insert(p_iInsertPosition, xEnemy);
            Enemy_AdjustAfterInsertion(xEnemy);
        }

        /// <summary>
        /// Tower-defense mode applies its own scaling and skips the difficulty scaling. Otherwise
        /// attack and HP are scaled by the difficulty setting, and max HP is set to the new HP.
        /// Settings other than the three listed leave the enemy unchanged.
        /// </summary>
        void Enemy_AdjustAfterInsertion(Enemy xEnemy)
        {
            if (xTowerDefense.bIsActive)
            {
                Enemy_AdjustForTowerDefense(xEnemy);
                return;
            }

            if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy) //easy
            {
                // The int casts truncate: an attack of 10 becomes 7 and HP of 30 becomes 22.
                xEnemy.m_iAttack = (int)(0.75f * xEnemy.m_iAttack);
                xEnemy.m_iHP = xEnemy.m_iMaxHP = (int)(xEnemy.m_iHP * 0.75f);
            }
            else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Normal) //normal
            {
                xEnemy.m_iAttack = (int)(0.9f * xEnemy.m_iAttack);
                xEnemy.m_iHP = xEnemy.m_iMaxHP = (int)(xEnemy.m_iHP * 0.9f);
            }
            else if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.TordavoHardcore) //TordavoHardcore
            {
                // Example: an attack of 10 becomes 12, while HP is raised by the larger factor.
                xEnemy.m_iAttack = (int)(1.2f * xEnemy.m_iAttack);
                xEnemy.m_iHP = xEnemy.m_iMaxHP = (int)(xEnemy.m_iHP * 1.4f);
            }

        }

        /// <summary>
        /// The tower-defense factors compound in order: type bonus, then wave bonuses, then the
        /// wave-wide multipliers. Example: a Blob with max HP 10 in a high-HP wave with fHPIncrease
        /// 1.5 goes to 100, then 250, then 375.
        /// </summary>
        void Enemy_AdjustForTowerDefense(Enemy xEnemy)
        {
            if (xEnemy.m_sEnemyType == "Blob")
            {
                xEnemy.m_iHP = xEnemy.m_iMaxHP = xEnemy.m_iMaxHP * 10;
            }

            if (xEnemy.m_sEnemyType == "Drow")
            {
                // Speed changes set both the current and the base speed, so later factors build on
                // the boosted base.
                xEnemy.m_fMoveSpeed = xEnemy.m_fBaseSpeed = xEnemy.m_fBaseSpeed * 1.25f;
            }

            if (xTowerDefense.bHighHPWave)
            {
                xEnemy.m_iHP = xEnemy.m_iMaxHP = (int)(xEnemy.m_iHP * 2.5f);
            }

            if (xTowerDefense.bHighSpeedWave)
            {
                xEnemy.m_fMoveSpeed = xEnemy.m_fBaseSpeed = xEnemy.m_fBaseSpeed * 1.75f;
            }

            xEnemy.m_fMoveSpeed = xEnemy.m_fBaseSpeed = xEnemy.m_fBaseSpeed * xTowerDefense.fSpeedIncrease;
            xEnemy.m_iHP = xEnemy.m_iMaxHP = (int)(xEnemy.m_iMaxHP * xTowerDefense.fHPIncrease);

            // Every tower-defense enemy heads for the city and may dig.
            xEnemy.m_bPathfindToCity = true;
            xEnemy.m_bCanDig = true;
        }

        void RemoveElement_Enemy(int p_iIndex)
        {
            lEnemy.RemoveAt(p_iIndex);
        }
        /// <summary>
        /// iDiggers counts dwarves whose class is Warrior; every other dwarf counts as a digger.
        /// The per-game peaks are raised when the current numbers exceed them and are never lowered
        /// here.
        /// </summary>
        void CountDwarfs()
        {
            int iDiggers = 0;
            for (int i = 0; i < lDwarf.Count; i++)
            {
                if (lDwarf[i].m_sClass == "Warrior")
                    iDiggers++;
            }
            if (xCurrentGamePointlessData.iMaxWarriors < iDiggers)
                xCurrentGamePointlessData.iMaxWarriors = iDiggers;
            if (xCurrentGamePointlessData.iMaxDiggers < lDwarf.Count - iDiggers)
                xCurrentGamePointlessData.iMaxDiggers = lDwarf.Count - iDiggers;
        }
        /// <summary>
        /// Adds a regular dwarf with OCD direction 0.
        /// </summary>
        void AddElement_Dwarf(Vector2 p_v2Position, int p_iDirection)
        {
            AddElement_Dwarf(p_v2Position, p_iDirection, 0);
        }
        /// <summary>
        /// Adds a Regular dwarf with no home base (-1) whose preferred direction is its spawn
        /// direction. It updates the spawn count and the peak dwarf count. On Easy, its true dig
        /// speed is cut to 80 percent.
        /// </summary>
        void AddElement_Dwarf(Vector2 p_v2Position, int p_iDirection, int p_iDirectionOCD)
        {
            lDwarf.Add(new Dwarf(p_v2Position, p_iDirection, "Regular", -1));
            lDwarf[lDwarf.Count - 1].m_iDirectionOCD = p_iDirectionOCD;
            lDwarf[lDwarf.Count - 1].m_iPreferredDirection = p_iDirection;
            resources.m_iDwarvesSpawned++;
            if (lDwarf.Count > resources.m_iScoreMaxDwarves)
                resources.m_iScoreMaxDwarves = lDwarf.Count;
            if (xDifficulty.m_enDifficulty == Difficulty.DifficultySetting.Easy)
                lDwarf[lDwarf.Count - 1].m_fDigSpeedTrue = 0.8f * lDwarf[lDwarf.Count - 1].m_fDigSpeedTrue;

            xCurrentGamePointlessData.iDiggersTrained++;
            if (bInArcadeMode)
            {
                // The tier uses diggers trained this game plus the stored total, and only the
                // highest reached tier is granted per call. Tiers 2 and 3 also unlock Steam
                // achievement 17; tier 1 does not. Example: 300 this game plus 2300 stored gives
                // 2600, which is tier 2.
                if (xCurrentGamePointlessData.iDiggersTrained + xPointlessData.iDiggersTrained >= 5000)
                {
                    _xSteamStats.UnlockAchievement(17);
                    Achievement_GrantAchievement("Like Bunnies", 3);
                }
                else if (xCurrentGamePointlessData.iDiggersTrained + xPointlessData.iDiggersTrained >= 2500)
                {
                    _xSteamStats.UnlockAchievement(17);
                    Achievement_GrantAchievement("Like Bunnies", 2);
                }
                else if (xCurrentGamePointlessData.iDiggersTrained + xPointlessData.iDiggersTrained >= 1000)
                {
                    Achievement_GrantAchievement("Like Bunnies", 1);
                }
            }
            CountDwarfs();
        }
        /// <summary>
        /// Adds a Warrior with the given home base, or -1 by default. Unlike the Regular overload,
        /// it neither increments m_iDwarvesSpawned nor applies the Easy dig-speed cut.
        /// </summary>
        void AddElement_Dwarf(Vector2 p_v2Position, int p_iDirection, bool p_bWarrior, int p_iHomeBase = -1)
        {
            lDwarf.Add(new Dwarf(p_v2Position, p_iDirection, "Warrior", p_iHomeBase));
            if (lDwarf.Count > resources.m_iScoreMaxDwarves)
                resources.m_iScoreMaxDwarves = lDwarf.Count;

            xCurrentGamePointlessData.iWarriorsTrained++;
            if (bInArcadeMode)
            {
                // The achievement counts warriors present now rather than warriors trained; for
                // example, 30 present warriors give tier 2 and unlock Steam achievement 16.
                int iWarriorCounter = 0;
                for (int i = 0; i < lDwarf.Count; i++)
                    if (lDwarf[i].m_sClass == "Warrior")
                        iWarriorCounter++;

                if (iWarriorCounter >= 50)
                {
                    _xSteamStats.UnlockAchievement(16);
                    Achievement_GrantAchievement("War Is On", 3);
                }
                else if (iWarriorCounter >= 25)
                {

                    _xSteamStats.UnlockAchievement(16);
                    Achievement_GrantAchievement("War Is On", 2);
                }
                else if (iWarriorCounter >= 10)
                {

                    Achievement_GrantAchievement("War Is On", 1);
                }
            }
            CountDwarfs();
        }

        /// <summary>
        /// Counts warriors whose home base equals p_iBase; passing -1 counts warriors without a
        /// home base.
        /// </summary>
        int Dwarf_CountWarriors(int p_iBase)
        {
            int iReturn = 0;
            for (int i = 0; i < lDwarf.Count; i++)
            {
                if (lDwarf[i].m_sClass == "Warrior" && lDwarf[i].m_iHomeBase == p_iBase)
                    iReturn++;
            }

            return iReturn;
        }

        /// <summary>
        /// Carves a 5×5 floor from one cell up-left of p_v2Position to three cells right and down.
        /// Each cell gets map value 1, its minerals cleared, its dynamic maps updated and its
        /// decorations removed. Example: position (20,30) clears x 19 to 23 and y 29 to 33. The
        /// outpost is then registered along with its own dynamic map.
        /// </summary>
        void AddElement_Outpost(Vector2 p_v2Position)
        {
            for (int x = 0; x < 5; x++)
                for (int y = 0; y < 5; y++)
                {
                    abyGameMap[(int)p_v2Position.X - 1 + x, (int)p_v2Position.Y - 1 + y] = 1;
                    abyGameMapMinerals[(int)p_v2Position.X - 1 + x, (int)p_v2Position.Y - 1 + y] = 0;
                    UpdateDynamicMaps((int)p_v2Position.X - 1 + x, (int)p_v2Position.Y - 1 + y);
                    //remove all decorations that are in the way
                    Decoration_RemoveWallDecoration((int)p_v2Position.X - 1 + x, (int)p_v2Position.Y - 1 + 1 + y);
                    Decoration_RemoveGroundDecoration((int)p_v2Position.X - 1 + x, (int)p_v2Position.Y - 1 + y);

                    // Dynamite and a wall are removed at p_v2Position itself, and these calls
                    // repeat on each of the 25 passes.
                    RemoveElement_Dynamite(p_v2Position);
                    RemoveElement_Wall(p_v2Position);
                }

            lOutposts.Add(new Outpost(p_v2Position));
            // The dynamic map is a square of side m_iDynamicMapSize whose corner sits half a side
            // up-left of the outpost. Example: size 20 puts the corner at position minus (10,10)
            // and passes (11,12) as the second vector.
            lDynamicMaps.Add(new DynamicMap(xOptions.m_iDynamicMapSize, xOptions.m_iDynamicMapSize, p_v2Position - new Vector2(xOptions.m_iDynamicMapSize / 2, xOptions.m_iDynamicMapSize / 2),
                new Vector2(xOptions.m_iDynamicMapSize / 2 + 1, xOptions.m_iDynamicMapSize / 2 + 2)));
        }

        /// <summary>
        /// Destroys every outpost whose position lies 0 to 2 cells left of and/or above
        /// p_v2Position. Example: a hit at (12,8) matches outposts at x 10 to 12 and y 6 to 8. i--
        /// passes the current index and then steps back, so the loop revisits that same index after
        /// each destroy.
        /// </summary>
        void RemoveElement_Outpost(Vector2 p_v2Position)
        {
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 3; y++)
                {
                    for (int i = 0; i < lOutposts.Count; i++)
                    {
                        if (lOutposts[i].m_v2Position == new Vector2(p_v2Position.X - x, p_v2Position.Y - y))
                            DestroyOutpost(i--);
                    }
                }

        }

        /// <summary>
        /// ClearAll runs first so the cell is emptied before the wall is listed, marked as map
        /// value 2 and closed in the dynamic maps. In tower-defense mode, the wall just appended
        /// (the last in lStoneWall) gets twenty times its max health.
        /// </summary>
        void AddElement_Wall(Vector2 p_v2Position)
        {
            ClearAll(p_v2Position);
            lStoneWall.Add(new StoneWall(p_v2Position));
            abyGameMap[(int)p_v2Position.X, (int)p_v2Position.Y] = 2;
            DynamicMaps_CloseSquare(p_v2Position, false);
            if (xTowerDefense.bIsActive)
            {
                StoneWall xWall = lStoneWall[lStoneWall.Count - 1];
                xWall.m_fHealth = xWall.m_fMaxHealth = xWall.m_fMaxHealth * 20;
            }
        }

        /// <summary>
        /// The position is read before RemoveAt because the entry is gone afterwards. The particle
        /// effect is placed at the cell's pixel position, cell × ciBlockWidth + v2StdOffset, and
        /// the cell returns to map value 1.
        /// </summary>
        void RemoveElement_Wall(int p_iIndex)
        {
            Vector2 v2Position = lStoneWall[p_iIndex].m_v2Position;
            AddParticleEffect(lStoneWall[p_iIndex].m_v2Position * ciBlockWidth + v2StdOffset, "Remove Wall");
            lStoneWall.RemoveAt(p_iIndex);
            abyGameMap[(int)v2Position.X, (int)v2Position.Y] = 1;
        }
        /// <summary>
        /// Removes only the first wall found at the position; nothing happens if no wall is there.
        /// </summary>
        void RemoveElement_Wall(Vector2 p_v2Position)
        {
            int i = -1;
            for (int j = 0; j < lStoneWall.Count; j++)
            {
                if (lStoneWall[j].m_v2Position == p_v2Position)
                {
                    i = j;
                    break;
                }
            }

            if (i >= 0)
                RemoveElement_Wall(i);
        }
        #endregion //Remove and AddElement
    }
}
