/*
 * Holds the state of an axe-throwing minigame: a thrower character, axes in flight, lanes of
 * targets, poles that rise and fall, a crowd, floating text effects, and the score, combo and hit
 * counters. The nested classes are mostly data holders. Each one's UpdateAnimation advances a
 * private tick and derives a sprite frame from it, so it has to be called once per update. The key
 * helpers compare ksCurState with ksPrevState, so the previous state must be stored before a new
 * current state is read each update.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Dwarves
{
	public class AxeThrowingGame
	{
		/// <summary>
		/// Floating text whose kind depends on the constructor used: a string gives Text, a number
		/// gives Score, and a number plus a bool gives Combo.
		/// </summary>
		public class TextEffect
		{
			public enum Type
			{
				Text, Score, Combo
			}
			
			public Type enType;
			public Vector2 v2Pos;
			public int iExistTime;
			/// <summary>
			/// Only the string constructor sets sText and only the numeric constructors set
			/// iNumber, so the other field stays null or 0.
			/// </summary>
			public string sText;
			public int iNumber;
			
			public TextEffect(Vector2 p_v2Pos, int p_iExistTime, string p_sText)
			{
				v2Pos = p_v2Pos;
				iExistTime = p_iExistTime;
				sText = p_sText;
				enType = Type.Text;
			}
			
			public TextEffect(Vector2 p_v2Pos, int p_iExistTime, int p_iNumber)
			{
				v2Pos = p_v2Pos;
				iExistTime = p_iExistTime;
				iNumber = p_iNumber;
				enType = Type.Score;
			}
			
			/// <summary>
			/// The extra bool only selects this overload; enType becomes Combo whatever value is
			/// passed.
			/// </summary>
			public TextEffect(Vector2 p_v2Pos, int p_iExistTime, int p_iNumber, bool p_bIsCombo)
			{
				v2Pos = p_v2Pos;
				iExistTime = p_iExistTime;
				iNumber = p_iNumber;
				enType = Type.Combo;
			}
		}
		
		public class Character
		{
			public int iDir;
			
			public int iAxeCooldown;
			
			public Vector2 v2Pos = new Vector2(620, 844);
			
			public Texture2D txAnimation;			
			public int iFrame;
			/// <summary>
			/// Tick counter that UpdateAnimation advances and ThrowAxe resets, so a throw always
			/// starts on frame 0.
			/// </summary>
			public int iTickITickIKuk;
			
			public bool bInAxeThrow = false;
			public bool bAxeThrown = false;
			/// <summary>
			/// Starts the throw animation: sets bInAxeThrow, clears bAxeThrown and rewinds the tick
			/// and frame.
			/// </summary>
			public void ThrowAxe()
			{
				bInAxeThrow = true;
				bAxeThrown = false;
				iTickITickIKuk = 0;
				iFrame = 0;
			}
			
			/// <summary>
			/// Cycles through 16 frames, with one frame per 3 ticks when idle and one per 2 ticks
			/// during a throw. Example: at tick 47, idle gives 47/3 = 15, so frame 15; throwing
			/// gives 47/2 = 23, and 23 % 16 = 7.
			/// </summary>
			public void UpdateAnimation()
			{
				if (!bInAxeThrow)
				{
					iFrame = (iTickITickIKuk / 3) % 16;
				}
				else
				{
					iFrame = (iTickITickIKuk / 2) % 16;
				}
				// The tick is incremented after the frame is computed, so the first call after
				// ThrowAxe shows frame 0.
				iTickITickIKuk++;
			}
		}
		
		public class Axe
		{
			public Texture2D txTexture;
			public Vector2 v2Pos;
			public Vector2 v2Dir;
			public int iFrame;
			public int iTickITickIKuk;
			
			public Axe(Vector2 p_v2Pos, Vector2 p_v2Dir, Texture2D p_txTexture)
			{
				v2Pos = p_v2Pos;
				v2Dir = p_v2Dir;
				txTexture = p_txTexture;
			}
			
			/// <summary>
			/// Same 16-frame cycle as the idle character, one frame per 3 ticks.
			/// </summary>
			public void UpdateAnimation()
			{
				iFrame = (iTickITickIKuk / 3) % 16;
				iTickITickIKuk++;
			}
		}
		
		public class CrowdMember
		{
			public Texture2D txTexture;
			public Vector2 v2Pos;
			public int iFrame;
			public int iTickITickIKuk;
			
			public void UpdateAnimation()
			{
				iFrame = (iTickITickIKuk / 3) % 16;
				iTickITickIKuk++;
			}
			
			public CrowdMember(Vector2 p_v2Pos, Texture2D p_txTexture)
			{
				v2Pos = p_v2Pos;
				txTexture = p_txTexture;
			}
		}
		
		public class Target
		{
			public Vector2 v2Pos;
			public Vector2 v2Dir;
			public float fVelocity;
			public string sTargetType;
			public bool bHit;
			/// <summary>
			/// Starts empty; the constructor leaves it and bHit at their defaults.
			/// </summary>
			public List<float> lfHitAxes = new List<float>();
			
			public Target(Vector2 p_v2Pos, Vector2 p_v2Dir, float p_fVelocity, string p_sTargetType)
			{
				v2Pos = p_v2Pos;
				v2Dir = p_v2Dir;
				sTargetType = p_sTargetType;
				fVelocity = p_fVelocity;
			}
		}
		
		public class Pole
		{
			public List<float> lfHitAxes = new List<float>();
			public Vector2 v2Pos;
			public float fCycle;
			public int iMoving;
			public bool bIsUp;
			public float fTimeUp;
			public int iLane;
			public int iFrame;
			
			public Pole(Vector2 p_v2Pos, int p_iLane)
			{
				v2Pos = p_v2Pos;
				iLane = p_iLane;
			}
			
			/// <summary>
			/// fCycle runs from 0 (down) to 1 (up) in steps of 0.04, so a full rise or fall takes
			/// 25 calls. iMoving is 1 while rising, -1 while falling and 0 when still. To raise the
			/// pole, iMoving must be set to 1 and fTimeUp must be given a value from outside this
			/// method.
			/// </summary>
			public void UpdateAnimation()
			{				
				// The frame is taken from fCycle before this call changes it, truncated to 0–3
				// while moving and 4 only when fully up. Example: fCycle 0.52 gives (int)2.08 = 2.
				iFrame = (int)(fCycle * 4);
				// The countdown runs on every call, including during the rise, so a value set when
				// raising starts also covers those 25 calls.
				fTimeUp--;
				if (bIsUp && fTimeUp <= 0)
				{
					bIsUp = false;
					iMoving = -1;
				}
				
				if (iMoving == -1)
				{
					fCycle -= 0.04f;
					if (fCycle <= 0)
					{
						// The clamps make the ends exactly 0 and 1 even though adding 0.04
						// repeatedly drifts in float.
						fCycle = 0;
						iMoving = 0;
					}
				}
				else if (iMoving == 1)
				{
					fCycle += 0.04f;
					if (fCycle >= 1)
					{
						iMoving = 0;
						fCycle = 1;
						bIsUp = true;
					}
				}
			}
		}

		public Vector2 v2ViewPort;

		/// <summary>
		/// One inner list of targets per lane.
		/// </summary>
		public List<List<Target>> lxLaneOfTargets = new List<List<Target>>();
		
		public Character xChar = new Character();
		
		public KeyboardState ksCurState = new KeyboardState();
		public KeyboardState ksPrevState;
		
		public int iScore;
		public int iHighScore;
		public int iComboMeter;
		

		public int iPolesHit;
		public int iGoblinsHit;
		public int iElvesHit;
		public int iZombiesHit;
		
		public int iRemainingAxes = 10;
		public List<Axe> lxAxes = new List<Axe>();
		public List<CrowdMember> lxCrowd = new List<CrowdMember>();
		public List<Pole> lxPoles = new List<Pole>();
		
		public List<TextEffect> lxTextEffects = new List<TextEffect>();
		
		
		public int iSpawnCooldown = 120;
		
		/*		KEYBOARD CONTROLS			*/

		public bool KeyPressed(Keys key)
		{
			return ksPrevState.IsKeyDown(key) == false && ksCurState.IsKeyDown(key);
		}
		
		public bool KeyReleased(Keys key)
		{
			return ksPrevState.IsKeyDown(key) && ksCurState.IsKeyDown(key) == false;
		}

		public bool KeyDown(Keys key)
		{
			return ksCurState.IsKeyDown(key);
		}
	}
}
