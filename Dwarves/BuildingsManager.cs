/*
 * Describes the buildings that can be placed in a settlement and where their art sits on a
 * tileset. BuildingsManager holds the placed SpecialBuilding instances, a queue of building types,
 * digger and warrior level and experience bonuses, and dirt decor entries. Each SpecialBuilding
 * gets its name, footprint and tileset source rectangle from the static GetBuildingInfo lookup
 * when it is constructed. The lookup turns a footprint in squares into pixels at 60 per square,
 * and writes tileset offsets as multiples of 6.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dwarves
{
    /// <summary>
    /// Holds containers and values only; nothing here adds to the lists or sets the bonuses, which
    /// start at 0 and 0f.
    /// </summary>
    public class BuildingsManager
    {
        public List<SpecialBuilding> lxBuildings = new List<SpecialBuilding>();
        /// <summary>
        /// Holds types but no positions, and allows duplicates; building one needs a position
        /// passed to the SpecialBuilding constructor.
        /// </summary>
        public List<SpecialBuilding.BuildingType> lenBuildingsInQueue = new List<SpecialBuilding.BuildingType>();

        public int iDiggerLevelBonus;
        public float fDiggerExpBonus;

        public int iWarriorLevelBonus;
        public float fWarriorExpBonus;

        public string sAuP4 = "4Ff";

        public List<GrassDirtDecor> lxDirt = new List<GrassDirtDecor>();
    }

    public class GrassDirtDecor
    {
        public Vector2 v2Pos;
        /// <summary>
        /// A plain int with no range check here.
        /// </summary>
        public int iType;

        public GrassDirtDecor(Vector2 p_v2Pos, int p_iType)
        {
            v2Pos = p_v2Pos;
            iType = p_iType;
        }
    }

    public class SpecialBuilding
    {
        public Vector2 v2Position;

        public BuildingType enBuildingType;

        /// <summary>
        /// Filled once by the constructor; if enBuildingType is changed later, xInfo still
        /// describes the old type.
        /// </summary>
        public BuildingInfo xInfo;

        /// <summary>
        /// Values are implicit, 0 to 25 in declaration order, so inserting a name mid-list
        /// renumbers every later one for any code that stores the integers.
        /// </summary>
        public enum BuildingType
        {
            Well,
            House,
            GreenRuin,
            SuperOutpost,
            WellVariation1,
            WellVariation2,
            Flagpost1,
            Flagpost2,
            Flagpost3,
            Outhouse1,
            Outhouse2,
            SmallHouse1,
            SmallHouse2,
            MediumHouse1,
            MediumHouse2,
            MediumHouse3,
            MediumHouse4,
            MediumHouse5,
            MediumHouse6,
            LargeHouse1,
            LargeHouse2,
            LargeHouse3,
            Tree1,
            Tree2,
            Windmill,
            Watchtower
        }

        public SpecialBuilding(Vector2 p_v2Position, BuildingType p_enBuildingType)
        {
            // Uses the parameter rather than the field, so the order of these three assignments
            // does not matter; each call gets its own new BuildingInfo object.
            xInfo = GetBuildingInfo(p_enBuildingType);
            v2Position = p_v2Position;
            enBuildingType = p_enBuildingType;
        }

        /// <summary>
        /// Walks an if/else chain covering every enum value and fills a new BuildingInfo. A value
        /// cast from an int outside the enum matches no branch and comes back with a null name,
        /// zero size and an empty rectangle. Width and height are size in squares times 60, so a
        /// 2×2 footprint maps to a 120×120 pixel region.
        /// </summary>
        public static BuildingInfo GetBuildingInfo(BuildingType p_enBuildingType)
        {
            BuildingInfo xResult = new BuildingInfo();

            if (p_enBuildingType == BuildingType.Well)
            {
                xResult.sName = "Drinking Well";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                // Worked example: X = 20*6 = 120, width 2*60 = 120 and height 120 give (120, 0,
                // 120, 120), directly right of the House region that ends at x 120.
                xResult.recTilesetSrc = new Rectangle(20 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.House)
            {
                xResult.sName = "Plain House";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(0 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.GreenRuin)
            {
                xResult.sName = "Old Ruin";
                xResult.v2SizeInSquares = new Vector2(3, 2);
                // 3×2 squares give 180×120 pixels starting at (0, 120), just under the row of
                // House and Well, which are 120 tall.
                xResult.recTilesetSrc = new Rectangle(0 * 6, 20 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.SuperOutpost)
            {
                xResult.sName = "Fancy Outpost";
                xResult.v2SizeInSquares = new Vector2(3, 3);
                // 3×3 squares give 180×180 pixels at (0, 240), under the Old Ruin region that
                // spans y 120 to 240.
                xResult.recTilesetSrc = new Rectangle(0 * 6, 40 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.WellVariation1)
            {
                xResult.sName = "Small Well";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(30 * 6, 20 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.WellVariation2)
            {
                // Shares its display name with WellVariation1, so sName cannot tell building types
                // apart; enBuildingType can.
                xResult.sName = "Small Well";
                xResult.v2SizeInSquares = new Vector2(1, 2);
                xResult.recTilesetSrc = new Rectangle(30 * 6, 40 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Flagpost1)
            {
                xResult.sName = "Flagpost";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                // Flagpost1 at x 240 and Flagpost2 at x 360 are both 120 wide, so the two regions
                // sit side by side.
                xResult.recTilesetSrc = new Rectangle(40 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Flagpost2)
            {
                xResult.sName = "Flagpost";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(60 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Flagpost3)
            {
                xResult.sName = "Flagpost";
                xResult.v2SizeInSquares = new Vector2(1, 2);
                xResult.recTilesetSrc = new Rectangle(40 * 6, 40 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Outhouse1)
            {
                xResult.sName = "Outhouse";
                xResult.v2SizeInSquares = new Vector2(1, 1);
                // A 1×1 footprint is 60×60 pixels; Outhouse2 starts at y 60, directly below this
                // one.
                xResult.recTilesetSrc = new Rectangle(100 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Outhouse2)
            {
                xResult.sName = "Outhouse";
                xResult.v2SizeInSquares = new Vector2(1, 1);
                xResult.recTilesetSrc = new Rectangle(100 * 6, 10 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.SmallHouse1)
            {
                xResult.sName = "Small House";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(80 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.SmallHouse2)
            {
                xResult.sName = "Small House";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(100 * 6, 50 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse1)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(2, 3);
                xResult.recTilesetSrc = new Rectangle(110 * 6, 0 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse2)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(2, 3);
                xResult.recTilesetSrc = new Rectangle(130 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse3)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(3, 2);
                // MediumHouse3, 4 and 5 share x 900 and start at y 0, 120 and 240, each 180×120,
                // so they form a vertical stack with no gaps.
                xResult.recTilesetSrc = new Rectangle(150 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse4)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(3, 2);
                xResult.recTilesetSrc = new Rectangle(150 * 6, 20 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse5)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(3, 2);
                xResult.recTilesetSrc = new Rectangle(150 * 6, 40 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.MediumHouse6)
            {
                xResult.sName = "Medium House";
                xResult.v2SizeInSquares = new Vector2(3, 2);
                xResult.recTilesetSrc = new Rectangle(120 * 6, 50 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.LargeHouse1)
            {
                xResult.sName = "Large House";
                xResult.v2SizeInSquares = new Vector2(4, 2);
                // 4×2 squares give a 240×120 region at (660, 180).
                xResult.recTilesetSrc = new Rectangle(110 * 6, 30 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.LargeHouse2)
            {
                xResult.sName = "Large House";
                xResult.v2SizeInSquares = new Vector2(4, 3);
                // The only 4×3 footprint: 240×180 pixels at (420, 120).
                xResult.recTilesetSrc = new Rectangle(70 * 6, 20 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.LargeHouse3)
            {
                xResult.sName = "Large House";
                xResult.v2SizeInSquares = new Vector2(3, 3);
                xResult.recTilesetSrc = new Rectangle(150 * 6, 60 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Windmill)
            {
                // Tested before Tree1 even though it follows the trees in the enum; branch order
                // does not matter because each test compares one exact value.
                xResult.sName = "Windmill";
                xResult.v2SizeInSquares = new Vector2(2, 3);
                xResult.recTilesetSrc = new Rectangle(180 * 6, 0, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Tree1)
            {
                xResult.sName = "Tree";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(180 * 6, 30 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Tree2)
            {
                xResult.sName = "Tree";
                xResult.v2SizeInSquares = new Vector2(2, 2);
                xResult.recTilesetSrc = new Rectangle(180 * 6, 50 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            else if (p_enBuildingType == BuildingType.Watchtower)
            {
                xResult.sName = "Watchtower";
                xResult.v2SizeInSquares = new Vector2(2, 3);
                // Windmill, Tree1, Tree2 and Watchtower share x 1080 and start at y 0, 180, 300
                // and 420, so each region begins where the one above ends.
                xResult.recTilesetSrc = new Rectangle(180 * 6, 70 * 6, (int)(xResult.v2SizeInSquares.X * 60), (int)(xResult.v2SizeInSquares.Y * 60));
            }
            
            return xResult;
        }
    }

    /// <summary>
    /// Plain value holder whose fields stay null and zero until GetBuildingInfo sets them.
    /// </summary>
    public class BuildingInfo
    {
        public string sName;
        public Rectangle recTilesetSrc;
        public Vector2 v2SizeInSquares;
    }
}
