/*
 * Builds an AchievementCollection from content-pipeline data and draws the end-of-game score
 * panel. The panel has a pop-in animation, an optional fade-out that returns to the main menu, and
 * a 2×2 grid of buttons with labels. The file also defines a VideoLibrary that loads a video by
 * asset name. Its DynamicMap keeps per-square direction and length grids for a regular path and a
 * wall path, both seeded from one target square.
 */
#region Using Statements
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading; using System.IO;
using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Audio; using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics; using Microsoft.Xna.Framework.Input; using Microsoft.Xna.Framework.Media; 
#endregion

namespace Dwarves
{
    public class XMLAchievementReader : ContentTypeReader<AchievementCollection>
    {
        /// <summary>
        /// Ignores existingInstance and always returns a new collection; only the achievement
        /// dictionary is filled from the stream.
        /// </summary>
        protected override AchievementCollection Read(ContentReader input, AchievementCollection existingInstance)
        {
            AchievementCollection xCollection = new AchievementCollection();
            xCollection.lxAchievementDefinitions = input.ReadObject<Dictionary<String, AchievementDefinition>>();
                                    
            return xCollection;
        }
    }

	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Called once per drawn frame inside an active spriteBatch Begin/End, because iMenuFade
		/// advances on every call and drives the animation. Everything is centred on screenWidth/2,
		/// screenHeight/2.
		/// </summary>
		void RenderScoreBoard()
		{
			Color colText = Color.White;

			Color colGlobalColor = Color.White;
			float fGlobalScale		= 1;
			float fGlobalOpacity		= 1;
			float fLayoutScale		= 1;
			Vector2 v2MenuFormScale	= new Vector2(0.55f, 1f);
			
			// Pop-in over the first 16 calls. Calls 1–12 grow the scale from about 0.955 to 1.015
			// (e.g. 6 gives 0.95 + 0.07 * 6/13 ≈ 0.982). Calls 13–16 use 1.02 - 0.02 * n/17 (13
			// gives ≈ 1.005). From call 17 on, the scale stays at 1.
			iMenuFade++;
			if (iMenuFade < 13)
			{
				fGlobalScale = 0.95f + 0.07f * ((float)iMenuFade / 13f);
			}
			else if (iMenuFade < 17)
			{
				fGlobalScale = 1.02f - 0.02f * ((float)iMenuFade / 17f);
			}
			
			if (iMenuFade < 17)
			{
				// Opacity rises from about 0.435 on the first call to about 0.965 on call 16, and
				// is 1 after that.
				fGlobalOpacity = 0.4f + 0.6f * ((float) iMenuFade / 17f);
				colGlobalColor = new Color(Color.White, fGlobalOpacity);
			}
				
			// Any non-negative iMenuFadeOut starts a fade-out that overrides the pop-in values and
			// drops 100 per call, so a start of 1000 takes 10 calls. Example: 900 gives scale 0.97
			// and opacity 0.905.
			if (iMenuFadeOut >= 0)
			{
				iMenuFadeOut -= 100;
				fGlobalScale = 0.7f + 0.3f * ((float)iMenuFadeOut / 1000f);
				fGlobalOpacity = 0.05f + 0.95f * ((float) iMenuFadeOut / 1000f);
				colGlobalColor = new Color(Color.White, fGlobalOpacity);
				
				// At 0 the panel is at scale 0.7 and opacity 0.05. Setting iMainMenu to 0 switches
				// menus, and -1 stops this block from running again.
				if (iMenuFadeOut <= 0)
				{	
					iMainMenu = 0;	
					iMenuFadeOut = -1;
				}
			}
						
			// Draws the 480×640 background with its origin at its own centre (240, 320), so
			// scaling keeps it centred on screen.
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2), 
			                 new Rectangle(0, 0, 480, 640),
			                 colGlobalColor, 0.0f, new Vector2(240, 320), 
			                 fGlobalScale * fLayoutScale, SpriteEffects.None, 1f);
			                 
			// Draws the 258×116 title piece, centred 270 px above the screen centre.
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2, screenHeight / 2 - 270 * fLayoutScale), 
			                 new Rectangle(517, 390, 258, 116),
			                 colGlobalColor, 0.0f, new Vector2(129, 58),
			                 fGlobalScale * fLayoutScale, SpriteEffects.None, 1f);
			
			// Half of the 316×84 button cell, so each button is drawn centred on its given
			// position.
			Vector2 v2CenterOfButton = new Vector2(158, 42);
			
			// Each line reads count * per-unit constant = points, and the dwarf lines show 1 +
			// count * constant as a multiplier.
			string sStats1 =
			"Squares Discovered: "	+ resources.m_iScoreSquares + " * " + ciScorePerSquare + " = " + (resources.m_iScoreSquares * ciScorePerSquare) + "p";
			string sStats2 =
			"Cave Discovery Bonus: " + resources.m_iScoreCaveBonus + "p";
			string sStats3 =
			"Caves Disarmed: "		+ resources.m_iScoreCavesDisarmed + " * " + ciScorePerCaveDisarmed + " = " + (resources.m_iScoreCavesDisarmed * ciScorePerCaveDisarmed) + "p";
			string sStats4 =
			"Gold Left: "			+ resources.GetGold() + " * " + ciScorePerGold + " = " + (resources.GetGold() * ciScorePerGold) + "p";
			string sStats5 =
			"Minions Killed: "		+ resources.m_iScoreMinionKills + " * " + ciScorePerMinion + " = " + (resources.m_iScoreMinionKills * ciScorePerMinion) + "p";
			string sStats6 =
			"Bosses Killed: "		+ resources.m_iScoreBossKills + " * " + ciScorePerBoss + " = " + (resources.m_iScoreBossKills * ciScorePerBoss) + "p";
			string sStats7 =
			"Dwarves Alive Now: "	+ resources.m_iScoreLiveDwarves + " = " + (1 + resources.m_iScoreLiveDwarves * ciScoreMultiPerLiveDwarf) + "x Multiplier";
			string sStats8 =
			"Most Dwarves Alive: "	+ resources.m_iScoreMaxDwarves + " = " + (1 + resources.m_iScoreMaxDwarves * ciScoreMultiPerMaxDwarf) + "x Multiplier";
			string sStats9 =
			"Total: "				+ resources.m_iScoreTotal + "p";

			
			string sAnotherStat1 = "Dwarf Death Penalty: " + resources.m_fDeathPenalty + "x Multiplier";	
			
			float fPenaltyMove = 0;	
			
			// The total line moves 20 px down when the death-penalty multiplier is below 1.
			if (resources.m_fDeathPenalty < 1)
			{
				fPenaltyMove += 20;
			}
			
			if (iStateProgressA == 3) // GameOverness
			{
				// Each text is centred by subtracting half its measured size from the anchor
				// point.
				spriteBatch.DrawString(fontCodexCategory, "Game Over!", new Vector2(screenWidth / 2, screenHeight / 2 - 190) - (0.5f * fontCodexCategory.MeasureString("Game Over!")), colGlobalColor);

				spriteBatch.DrawString(fontMenu, xCity.m_sCauseOfDeath,	
					   new Vector2(screenWidth / 2, screenHeight / 2 - 150) - (0.5f * fontMenu.MeasureString(xCity.m_sCauseOfDeath)), colGlobalColor);

				spriteBatch.DrawString(fontLarge,	sStats9,	
				   	   new Vector2(screenWidth / 2, screenHeight / 2 - 30 + fPenaltyMove) - (0.5f * fontLarge.MeasureString(sStats9)), colGlobalColor);
			}
			
			int iFrame;
			// Button sprite row: 2 when this button is the chosen one, 1 when it is selected, 0
			// otherwise. Rows are 84 px apart in the sheet. Choices 6–9 map to the top-left,
			// top-right, bottom-left and bottom-right buttons.
			if (Menu_Pause.m_iChoise == 6)
			{
				iFrame = 2;
			}
			else if (Menu_Pause.m_iSelected == 6)
			{
				iFrame = 1;
			}
			else
			{
				iFrame = 0;
			}
			// The 0.55 horizontal factor in v2MenuFormScale narrows the 316 px cell to about 174
			// px, so two buttons fit side by side.
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 100 + 7, screenHeight / 2 + 145 * fLayoutScale), 
			                 new Rectangle(525, 120 + 84 * iFrame, 316, 84),
			                 colGlobalColor, 0.0f, v2CenterOfButton, fLayoutScale * v2MenuFormScale, SpriteEffects.None, 1);
			
			if (Menu_Pause.m_iChoise == 7)
			{
				iFrame = 2;
			}
			else if (Menu_Pause.m_iSelected == 7)
			{
				iFrame = 1;
			}
			else
			{
				iFrame = 0;
			}
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 80, screenHeight / 2 + 145 * fLayoutScale), 
			                 new Rectangle(525, 120 + 84 * iFrame, 316, 84),
			                 colGlobalColor, 0.0f, v2CenterOfButton, fLayoutScale * v2MenuFormScale, SpriteEffects.None, 1);
			
			if (Menu_Pause.m_iChoise == 8)
			{
				iFrame = 2;
			}
			else if (Menu_Pause.m_iSelected == 8)
			{
				iFrame = 1;
			}
			else
			{
				iFrame = 0;
			}
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 - 100 + 7, screenHeight / 2 + 215 * fLayoutScale), 
			                 new Rectangle(525, 120 + 84 * iFrame, 316, 84),
			                 colGlobalColor, 0.0f, v2CenterOfButton, fLayoutScale * v2MenuFormScale, SpriteEffects.None, 1);
			
			if (Menu_Pause.m_iChoise == 9)
			{
				iFrame = 2;
			}
			else if (Menu_Pause.m_iSelected == 9)
			{
				iFrame = 1;
			}
			else
			{
				iFrame = 0;
			}
			spriteBatch.Draw(txPauseMenu, new Vector2(screenWidth / 2 + 80, screenHeight / 2 + 215 * fLayoutScale), 
			                 new Rectangle(525, 120 + 84 * iFrame, 316, 84),
			                 colGlobalColor, 0.0f, v2CenterOfButton, fLayoutScale * v2MenuFormScale, SpriteEffects.None, 1);
			
			Vector2 v2OffsetToTextCenter = new Vector2(crPauseMenuOption[0].Width / 2, crPauseMenuOption[0].Height / 2);
			
			// Labels are centred on the same points as the buttons, plus 2 px down. Their alpha
			// follows fGlobalOpacity, so they fade with the panel. The leading spaces offset
			// "LOOK" on the first of its two lines.
			spriteBatch.DrawString(	fontMenu, "   LOOK \nAROUND", new Vector2(screenWidth / 2 - 100 + 7 - fontMenu.MeasureString("   LOOK \nAROUND").X / 2, screenHeight / 2 + 145 * fLayoutScale - fontMenu.MeasureString("   LOOK \nAROUND").Y / 2 + 2),
			    			   new Color(colText, fGlobalOpacity));
			
			spriteBatch.DrawString(fontMenu,		   "RESTART",	new Vector2(screenWidth / 2 + 80	- fontMenu.MeasureString("RESTART").X / 2,	screenHeight / 2 + 145 * fLayoutScale	- fontMenu.MeasureString("RESTART").Y / 2			+ 2),
			    			   new Color(colText, fGlobalOpacity));
			
			spriteBatch.DrawString(fontMenu,		   "MAIN MENU",	new Vector2(screenWidth / 2 - 100 + 7 - fontMenu.MeasureString("MAIN MENU").X / 2, screenHeight / 2 + 215 * fLayoutScale - fontMenu.MeasureString("MAIN MENU").Y / 2	+ 2),
			    			   new Color(colText, fGlobalOpacity));
			
			spriteBatch.DrawString(fontMenu,		   "EXIT GAME",	new Vector2(screenWidth / 2 + 80	- fontMenu.MeasureString("EXIT GAME").X / 2, screenHeight / 2 + 215 * fLayoutScale - fontMenu.MeasureString("EXIT GAME").Y / 2		+ 2),
			    			   new Color(colText, fGlobalOpacity)
			);
		}

		public class VideoLibrary
		{
			ContentManager content;

			public Video vidCurrentVid; 
			Video vidToonTest;
			public VideoLibrary(ContentManager p_content) {
				content = p_content;
			}

			/// <summary>
			/// Replaces vidCurrentVid with the loaded asset; loading the same name again returns
			/// the cached instance.
			/// </summary>
			public void LoadVid(string sVideoToLoad) {
				vidCurrentVid = content.Load<Video>(sVideoToLoad);
			}
		}

		/// <summary>
		/// Per-square path data for two path kinds (regular and wall) toward v2MapTarget. Each kind
		/// keeps a direction grid, a length grid, and open and closed waves, each held both as a
		/// HashSet and as a LinkedList.
		/// </summary>
		public class DynamicMap
		{
			public HashSet<Vector2> hv2OpenWaveRegular = new HashSet<Vector2>(); 
			public HashSet<Vector2> hv2CloseWaveRegular = new HashSet<Vector2>();
			public HashSet<Vector2> hv2OpenWaveWall = new HashSet<Vector2>(); 
			public HashSet<Vector2> hv2CloseWaveWall = new HashSet<Vector2>();
			
			public LinkedList<Vector2> lv2OpenWaveRegular = new LinkedList<Vector2>();
			public LinkedList<Vector2> lv2CloseWaveRegular = new LinkedList<Vector2>();
			public LinkedList<Vector2> lv2OpenWaveWall = new LinkedList<Vector2>();
			public LinkedList<Vector2> lv2CloseWaveWall = new LinkedList<Vector2>();

			public bool bRecalculating = true;
			public bool bToBeRecalculated;

			public int iFramesSinceLastCompletion = 100000;

			public Vector2 v2MapOffset;
			public Vector2 v2MapTarget;
			
			public int iWidth;
			public int iHeight;

			/// <summary>
			/// UInt16 caps lengths at 65535, so the 60000 starting value fits.
			/// </summary>
			public UInt16[,] SquareLengthRegularPath;
			public Byte[,] SquareDirRegularPath;
			public UInt16[,] SquareLengthWallPath;
			public Byte[,] SquareDirWallPath;

			public DynamicMap(int p_iMapWidth, int p_iMapHeight, Vector2 p_v2MapOffset, Vector2 p_v2MapTarget)
			{
				iWidth = p_iMapWidth;
				iHeight = p_iMapHeight;

				SquareDirRegularPath = new Byte[p_iMapWidth, p_iMapHeight];
				SquareLengthRegularPath = new UInt16[p_iMapWidth, p_iMapHeight];
				
				SquareDirWallPath = new Byte[p_iMapWidth, p_iMapHeight];
				SquareLengthWallPath = new UInt16[p_iMapWidth, p_iMapHeight];

				// Every square starts at direction 4 and length 60000, and then the target square
				// is overwritten.
				for (int x = 0; x < p_iMapWidth; x++)
				{
					for (int y = 0; y < p_iMapHeight; y++)
					{
						SquareDirRegularPath[x, y] = 4;
						SquareLengthRegularPath[x, y] = 60000;
						SquareDirWallPath[x, y] = 4;
						SquareLengthWallPath[x, y] = 60000;
					}
				}

				v2MapOffset = p_v2MapOffset;
				v2MapTarget = p_v2MapTarget;

				// The target is truncated to int and must lie inside iWidth × iHeight, or these
				// writes throw IndexOutOfRangeException.
				SquareDirRegularPath[(int)v2MapTarget.X, (int)v2MapTarget.Y] = 0;
				SquareLengthRegularPath[(int)v2MapTarget.X, (int)v2MapTarget.Y] = 0;
				SquareDirWallPath[(int)v2MapTarget.X, (int)v2MapTarget.Y] = 0;
				SquareLengthWallPath[(int)v2MapTarget.X, (int)v2MapTarget.Y] = 0;

				// The target is added to both the set and the list of each open wave, so both
				// start with the same single entry.
				hv2OpenWaveRegular.Add(v2MapTarget);
				hv2OpenWaveWall.Add(v2MapTarget);

				lv2OpenWaveRegular.AddLast(v2MapTarget);
				lv2OpenWaveWall.AddLast(v2MapTarget);
			}
		}
	}
}
