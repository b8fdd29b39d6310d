using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Threading;

namespace Dwarves
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		#region Variable definitions

		const int ciBlockWidth = 58;
		
		bool bNoExit;
		bool bOnly15min;
		bool bHasCarnival;
		bool bEraseThemAchievements;
		bool bOfflineMode;
		
		SteamWrap.SteamWrapper _xSteamWrap;
		SteamWrap.SteamStats _xSteamStats;
		SteamWrap.SteamLeaderboards _xSteamLeaderboards;
		
		bool bDemo;
		int iDebugMode;
		bool bUsePostProcess;
		bool bVideoTestCompleted;
		int iIsRunningSlowly;
		bool bInArcadeMode;
		long LastTime;
		
		Thread thrFetchOnlineScores;
		Thread thrSaveOnlineScore;
		Thread thrTestVideo;
		
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		SpriteBatch spriteBatch2;
		AudioEngine audioEngine;
		WaveBank waveBank;
		SoundBank soundBank;
		SoundSystem xSoundSystem;
		
		Microsoft.Xna.Framework.Rectangle recCurrentScreen;
		Exception exceptionFatalError;
		
		string sDebugStringSave;
		
		Microsoft.Xna.Framework.Graphics.Effect fxGradient;
		Microsoft.Xna.Framework.Graphics.Effect fxCooldown;
		Microsoft.Xna.Framework.Graphics.Effect fxGleam;
		Microsoft.Xna.Framework.Graphics.Effect fxBlur;
		Microsoft.Xna.Framework.Graphics.GraphicsDevice device;
		Microsoft.Xna.Framework.Graphics.RenderTarget2D ren_SceneRenderTarget;
		Microsoft.Xna.Framework.Graphics.RenderTarget2D ren_GUIRenderTarget;
		Microsoft.Xna.Framework.Graphics.RenderTarget2D ren_FogOfWarRenderTarget;
		
		short iCrashKeyCount;
		bool bCrashKeyHeld;
		int iCrashCounter;
		
		Microsoft.Xna.Framework.Graphics.SpriteFont font;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontMenu;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontMenuHeader;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontLarge;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontLargeUnderlay;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontTiny;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontCodexCategory;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontCodexEntry;
		Microsoft.Xna.Framework.Graphics.SpriteFont fontCodexDescription;
		Microsoft.Xna.Framework.Graphics.RenderTarget2D rt2dAxeThrow;
		CampaignControls xCampaignControls;
		TextInput xTextInput;
		TextInput xInputHighScore;
		TextureHandler xTextureHandler;
		
		int iDebugDeactivator;
		bool bDebugDeactivatorKey;
		bool bUseBalanceConfig;
		bool bRestartBatchAroundPlayfield;
		bool bUsing360Mode;
		int iTrueFrameUpdates;
		PlayerIndex xControllingPlayer;
		float fGUIScale;
		float fScaleVs1280p;
		
		int ciCostRemove;
		int ciWaterCavesFromStart;

		int randSeedA;
		int randSeedB;

		int iMainMenu;
		int iStateProgressA;
		int iStateProgressB;
		int iMenuFade;
		
		Vector2 v2Debug1;
		Vector2 v2Debug2;
		
		string sDebug1;
		string sDebug2;
		string sDebug3;
		
		bool bDebug;
		
		int frameCounter;
		int frameTime;
		float currentFPS;
		
		Vector2 v2ViewPort;
		
		VideoPlayer xVideoPlayer;
		VideoLibrary xVideoLibrary;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txClock;
		Microsoft.Xna.Framework.Graphics.Texture2D txCooldown;
		Microsoft.Xna.Framework.Graphics.Texture2D txNoTex;
		Microsoft.Xna.Framework.Graphics.Texture2D txBlank;
		Microsoft.Xna.Framework.Graphics.Texture2D txLogo;
		Microsoft.Xna.Framework.Graphics.Texture2D txTextBG;
		Microsoft.Xna.Framework.Graphics.Texture2D txLevelBubbla;
		Microsoft.Xna.Framework.Graphics.Texture2D txExpCircle;
		Microsoft.Xna.Framework.Graphics.Texture2D txLevelUp;
		Microsoft.Xna.Framework.Graphics.Texture2D txBgTiles;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txDwarfDeath;
		Microsoft.Xna.Framework.Graphics.Texture2D txMinionDeath;
		Microsoft.Xna.Framework.Graphics.Texture2D txGoblinDeath;
		Microsoft.Xna.Framework.Graphics.Texture2D txBossDeath;
		Microsoft.Xna.Framework.Graphics.Texture2D txDwarfDiggers;
		Microsoft.Xna.Framework.Graphics.Texture2D txDwarfWarriors;
		Microsoft.Xna.Framework.Graphics.Texture2D txGoblins;
		Microsoft.Xna.Framework.Graphics.Texture2D txShaman;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txDrows;
		Microsoft.Xna.Framework.Graphics.Texture2D txSummonTarget;
		Microsoft.Xna.Framework.Graphics.Texture2D txGreenArrow;
		Microsoft.Xna.Framework.Graphics.Texture2D txMarkerCity;
		Microsoft.Xna.Framework.Graphics.Texture2D txMarkerBoss;
		Microsoft.Xna.Framework.Graphics.Texture2D txMarkerGreen;
		Microsoft.Xna.Framework.Graphics.Texture2D txMarkerGreenZoom;
		Microsoft.Xna.Framework.Graphics.Texture2D txRedCircle;
		Microsoft.Xna.Framework.Graphics.Texture2D txGreenHPCircle;
		Microsoft.Xna.Framework.Graphics.Texture2D txBlueHPCircle;
		Microsoft.Xna.Framework.Graphics.Texture2D txBossCircle;
		Microsoft.Xna.Framework.Graphics.Texture2D txTreasure;
		Microsoft.Xna.Framework.Graphics.Texture2D txGreenMarkerLength;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txIconDigger;
		Microsoft.Xna.Framework.Graphics.Texture2D txIconWarrior;
		Microsoft.Xna.Framework.Graphics.Texture2D txFeather;
		Microsoft.Xna.Framework.Graphics.Texture2D txDynamite;
		Microsoft.Xna.Framework.Graphics.Texture2D txDynamiteCountdown;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txGlitter;
		Microsoft.Xna.Framework.Graphics.Texture2D txDiggingDust;
		Microsoft.Xna.Framework.Graphics.Texture2D txRockExplode;
		Microsoft.Xna.Framework.Graphics.Texture2D txCoin;
		Microsoft.Xna.Framework.Graphics.Texture2D txLavaParticle;
		Microsoft.Xna.Framework.Graphics.Texture2D txShockwaveBlue;
		Microsoft.Xna.Framework.Graphics.Texture2D txSmoke01;
		Microsoft.Xna.Framework.Graphics.Texture2D txSmoke02;
		Microsoft.Xna.Framework.Graphics.Texture2D txSmoke03;
		Microsoft.Xna.Framework.Graphics.Texture2D txSmoke04;
		Microsoft.Xna.Framework.Graphics.Texture2D txHurtStar;
		Microsoft.Xna.Framework.Graphics.Texture2D txAttention;
		Microsoft.Xna.Framework.Graphics.Texture2D txMiss;
		Microsoft.Xna.Framework.Graphics.Texture2D txPauseMenu;
		
		Microsoft.Xna.Framework.Graphics.Texture2D txNumericTileset;
		Microsoft.Xna.Framework.Graphics.Texture2D txNumbersGUI;
		Microsoft.Xna.Framework.Graphics.Texture2D txNumbersPlus;
		Microsoft.Xna.Framework.Graphics.Texture2D txNumbersMinus;
		Microsoft.Xna.Framework.Graphics.Texture2D txNumbersScore;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUIX;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUIMin;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUISec;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUISlash;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUIMousepointer;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUITiles;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUITilesCity;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUIMainInterface;
		Microsoft.Xna.Framework.Graphics.Texture2D txGUICodexMenu;
		Microsoft.Xna.Framework.Graphics.Texture2D txWarning;
		Microsoft.Xna.Framework.Graphics.Texture2D txWarningCircleOuter;
		Microsoft.Xna.Framework.Graphics.Texture2D txWarningCircleInner;
		
		bool bPauseButton;
		bool b_rightMouseFlag;
		bool b_scrollToggle;
		Vector2 v2_rightMouseOrigin;
		Vector2 v2_snapShotViewPort;
		bool b_leftMouseFlag;
		Vector2 v2_cursorPosition;
		int iScrollOffset;
		int iPreviousScroll;
		int iKeyboardScroll;
		
		int iFrameUpdates;
		float fCycleControl;
		
		int playFieldWidth;
		int playFieldHeight;
		
		#region Game Maps
		
		byte[,] abyGameMap;
		short[,] abyGameMapOverlay;
		ushort[,] abyGameMapWater;
		ushort[,] abyGameMapLava;
		byte[,] abyGameMapNoEntry;
		byte[,] abyGameMapMinerals;
		byte[,] abyGameMapDisarmed;
		byte[,] abyGameMapFogOfWar;
		byte[,] abyGameMapEntities;
		
		#endregion
		
		int screenWidth;
		int screenHeight;
		
		CodexControls xCodexControls;
		
		MissionCollection xTutorialDefinitions;
		MissionCollection xChallengeDefinitions;
		SpeechCollection xSpeeches;
		
		int iResolutionsBelowRange;
		
#if false // repeats of Game1.Initialize.cs, which holds them with their initializers
		System.Random randomizer;
		
		Difficulty xDifficulty;
		
		int ciEnemyViewrange;
		
		City xCity;
		List<Dwarf> lDwarf;
		List<Enemy> lEnemy;
#endif
		#endregion
		#region ShamanFunctions
		int Shaman_Update(int i)
		{
			// The scan for nearby warriors runs only when m_iCounter is a multiple of 20, not
			// every frame. The view range is an axis-aligned square of ±ciEnemyViewrange around
			// the shaman, with strict bounds. At most one beacon is raised per scan, because the
			// loop breaks on the first warrior found.
			if (lEnemy[i].m_iCounter % 20 == 0)
			{
				Vector2 v2DwarfPosition;
				
				for(int i2 = 0; i2 < lDwarf.Count; i2++)
				{
					v2DwarfPosition = lDwarf[i2].m_v2Position;
					if (lDwarf[i2].m_sClass == "Warrior" && v2DwarfPosition.X > lEnemy[i].m_v2Position.X - ciEnemyViewrange && v2DwarfPosition.X < lEnemy[i].m_v2Position.X + ciEnemyViewrange &&
						v2DwarfPosition.Y > lEnemy[i].m_v2Position.Y - ciEnemyViewrange && v2DwarfPosition.Y < lEnemy[i].m_v2Position.Y + ciEnemyViewrange)
					{
						FindPath_Beacon(lEnemy[i].m_v2Position, 100, "Warrior Dwarf", 8, false, "Boss");
						break;
					}
				}
			}
			
			// The animation clock runs from 0 to 1000 for one cycle. Here it advances 15 per
			// frame, or 11 while in the Variant animation, so Variant plays more slowly.
			lEnemy[i].m_iAnimation += 15;
			
			if (lEnemy[i].m_sEnemyType == "Shaman" && lEnemy[i].m_sAnimation == "Variant")
			{
				lEnemy[i].m_iAnimation -= 4;
			}
			
			if (lEnemy[i].m_iIsHit > 0)
			{
				lEnemy[i].m_iIsHit -= 1;
			}
			
			// With no path direction set, the boss heads toward the city along the axis of greater
			// distance, and ties go to the vertical axis. Direction 0 means upward (decreasing Y),
			// 2 downward, 1 rightward and 3 leftward.
			if (lEnemy[i].m_iDirection == -1)
			{
				//MANUAL_PATHFINDING//
				int iXDistance = (int)(lEnemy[i].m_v2Position.X - xCity.m_v2Position.X);
				int iYDistance = (int)(lEnemy[i].m_v2Position.Y - xCity.m_v2Position.Y);
				
				if (iXDistance < 0)
					iXDistance *= -1;
				if (iYDistance < 0)
					iYDistance *= -1;
				
				if (iYDistance >= iXDistance)
				{
					if (lEnemy[i].m_v2Position.Y > xCity.m_v2Position.Y)
						lEnemy[i].m_iDirection = 0;
					else lEnemy[i].m_iDirection = 2;
				}
				
				else if (lEnemy[i].m_v2Position.X < xCity.m_v2Position.X)
					lEnemy[i].m_iDirection = 1;
				else lEnemy[i].m_iDirection = 3;
			}
			
			if (lEnemy[i].m_iAction == -2 && lEnemy[i].m_iAnimation >= 1000)
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			// A Hit animation lasts half a cycle (500) before returning to Fight. Every other
			// animation ends at 1000.
			if (lEnemy[i].m_sAnimation == "Hit")
			{
				if (lEnemy[i].m_iAnimation >= 500)
				{
					lEnemy[i].m_sAnimation = "Fight";
					lEnemy[i].m_iAnimation = 0;
				}
			}
			else if (lEnemy[i].m_iAnimation >= 1000)
			{
				if (lEnemy[i].m_sAnimation == "Attack")
				{
					lEnemy[i].m_sAnimation = "Fight";
				}
				else if (lEnemy[i].m_sAnimation == "Variant")
				{
					lEnemy[i].m_sAnimation = "Idle";
				}
				lEnemy[i].m_iAnimation = 0;
			}
			
			if (lEnemy[i].m_iAction == -1)
			{
				lEnemy[i].m_fActionProgress += 1;//Generic timer
				
				// Every 250 idle frames there is a 4-in-10 chance (Next(10) returns 6 to 9) of
				// playing the idle Variant animation. This is cosmetic only.
				if (lEnemy[i].m_fActionProgress % 250 == 0 && randomizer.Next(10) > 5)
				{
					lEnemy[i].m_sAnimation = "Variant";
					lEnemy[i].m_iAnimation = 0;
				}
				
				// The summon interval grows as the difficulty enum value drops: 1000 + (4 - d) *
				// 450 frames. For example, d = 4 gives 1000 and d = 0 gives 2800. A summon is only
				// tried while minions remain.
				if (lEnemy[i].m_fActionProgress > (1000 + (4 - (int)xDifficulty.m_enDifficulty) * 450) && lEnemy[i].m_iMinionsLeft > 0)
				{
					lEnemy[i].m_fActionProgress = 0;
					lEnemy[i].m_iAction = 1;
					lEnemy[i].m_iAnimation = 0;
					lEnemy[i].m_sAnimation = "Chant";
					
					// Integer division means the summon count rises by one every two successful
					// summons. Phases 0-1 summon 1, phases 2-3 summon 2, and phases 4-5 summon 3.
					int iSummonCount = lEnemy[i].m_iBossPhase / 2 + 1;// 0 1 - 2 3 - 4 5
					bool bSummoned = SummonMinion(i, iSummonCount, iSummonCount);
					
					// A failed summon drops straight back to idle with the timer cleared, so the
					// boss waits a full interval again. The boss phase does not advance.
					if (!bSummoned)//Failed summon
					{
						lEnemy[i].m_fActionProgress = 0;
						lEnemy[i].m_iAction = -1;
						lEnemy[i].m_iAnimation = 0;
						lEnemy[i].m_sAnimation = "Idle";
					}
					else
					{
						lEnemy[i].m_iBossPhase ++;
						
						SoundSystem_PlaySound(lEnemy[i].m_v2Position, "BossSummon", SoundSystem.SoundCategory.MidLevelSounds);
						
						// Because this is an equality test, the rage warning fires exactly once,
						// on the eighth successful summon.
						if (lEnemy[i].m_iBossPhase == 8)
						{
							AddElement_Warning(lEnemy[i].m_v2Position, 5, "A Shaman has entered Rage Mode!", Color.Red);
							xSoundSystem.PlayWarning("GreenskinTheme");
						}
					}
				}
			}
			else if (lEnemy[i].m_iAction == 1)//Casting summon
			{
			}
			else if (lEnemy[i].m_iAction == 3)//Summon timer passed, wait until animation ended to reset to idle mode
			{
				// Action 3 waits until the animation is nearly finished, then moves to action 2.
				// Action 2 returns to idle once the animation clock has wrapped back below 100.
				if (lEnemy[i].m_iAnimation >= 900)
				{
					AddDynamicEffect(lEnemy[i].m_v2Position, 0, "ShamanShockwave");
					lEnemy[i].m_iAction = 2;
				}
			}
			else if (lEnemy[i].m_iAction == 2 && lEnemy[i].m_iAnimation <= 100)
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_sAnimation = "Idle";
			}
			return 0;
		}
		#endregion
		#region LichFunctions
		int Lich_Update(int i)
		{
			if (iFrameUpdates % 20 == 0)
			{
				FindPath_Beacon(lEnemy[i].m_v2Position, 75, "Warrior Dwarf", 8, false, "Boss");
			}
			
			lEnemy[i].m_iAnimation += 11;
			
			// The per-frame animation step is 13 for Attack, 9 for Blast and 11 otherwise. These
			// speeds set how long each state lasts in frames.
			if (lEnemy[i].m_sAnimation == "Attack")
				lEnemy[i].m_iAnimation += 2;
			else if (lEnemy[i].m_sAnimation == "Blast")
				lEnemy[i].m_iAnimation -= 2;
			
			if (lEnemy[i].m_iIsHit > 0) lEnemy[i].m_iIsHit -= 1;
			
			if (lEnemy[i].m_iDirection == -1)
			{
				//MANUAL_PATHFINDING//
				int iXDistance = (int)(lEnemy[i].m_v2Position.X - xCity.m_v2Position.X);
				int iYDistance = (int)(lEnemy[i].m_v2Position.Y - xCity.m_v2Position.Y);
				
				if (iXDistance < 0)
					iXDistance *= -1;
				if (iYDistance < 0)
					iYDistance *= -1;
				
				if (iYDistance >= iXDistance)
				{
					if (lEnemy[i].m_v2Position.Y > xCity.m_v2Position.Y)
						lEnemy[i].m_iDirection = 0;
					else lEnemy[i].m_iDirection = 2;
				}
				
				else if (lEnemy[i].m_v2Position.X < xCity.m_v2Position.X)
					lEnemy[i].m_iDirection = 1;
				else lEnemy[i].m_iDirection = 3;
			}
			
			if (lEnemy[i].m_iAction == -2 && lEnemy[i].m_iAnimation >= 1000)
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			if (lEnemy[i].m_iAnimation >= 1000 && lEnemy[i].m_sAnimation == "Blast")
			{
				lEnemy[i].m_iAnimation = 0;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			if (lEnemy[i].m_sAnimation == "Hit")
			{
				if (lEnemy[i].m_iAnimation >= 500)
				{
					lEnemy[i].m_sAnimation = "Fight";
					lEnemy[i].m_iAnimation = 0;
				}
			}
			
			// At counter value 14400 the lich switches permanently to the enraged phase. The
			// counter is then reset to 6000, so this check is not hit again at once.
			if (lEnemy[i].m_iCounter == 14400)
			{
				lEnemy[i].m_iBossPhase = 2;
				AddElement_Warning(lEnemy[i].m_v2Position, 5, "A Lich has entered Rage Mode!!!", Color.Red);
				xSoundSystem.PlayWarning("GreenskinTheme");
				lEnemy[i].m_iCounter = 6000;
			}
			
			if (lEnemy[i].m_iAction == 1337)
			{
				lEnemy[i].m_iCounter -= 1;
			}
			
			if (lEnemy[i].m_iAnimation >= 1000)
			{
				if (lEnemy[i].m_sAnimation == "Attack")
				{
					lEnemy[i].m_sAnimation = "Fight";
				}
				else if (lEnemy[i].m_sAnimation == "Blast")
				{
					lEnemy[i].m_sAnimation = "Idle";
				}
				lEnemy[i].m_iAnimation = 0;
			}
			
			if (lEnemy[i].m_iBossPhase == 0)
			{
				if (lEnemy[i].m_iAction == -1)
				{
					lEnemy[i].m_fActionProgress += 1;//Generic timer
					
					if (lEnemy[i].m_fActionProgress > 1000 && lEnemy[i].m_iMinionsLeft > 0)
					{
						lEnemy[i].m_iAnimation = 0;
						lEnemy[i].m_sAnimation = "Blast";
						lEnemy[i].m_iAction = 1;
						lEnemy[i].m_fActionProgress = 0;
					}
				}
				else if (lEnemy[i].m_iAction == 1)//Cast
				{
					// The blast releases its effect partway through the animation, at 475. The
					// action is set straight to 2, so the -1 assignment just before it has no
					// lasting effect.
					if (lEnemy[i].m_iAnimation >= 475 && lEnemy[i].m_iMinionsLeft > 0)
					{
						lEnemy[i].m_iAction = -1;
						AddDynamicEffect(lEnemy[i].m_v2Position, 1, "ShamanShockwave");
						lEnemy[i].m_iAction = 2;
						
						DeathGrip(lEnemy[i].m_v2Position);
					}
				}
				else if (lEnemy[i].m_iAction == 3)//Summon timer passed, wait until animation ended to reset to idle mode
				{
					if (lEnemy[i].m_iAnimation >= 900)
					{
						AddDynamicEffect(lEnemy[i].m_v2Position, 0, "ShamanShockwave");
						lEnemy[i].m_iAction = 2;
					}
				}
				else if (lEnemy[i].m_iAction == 2 && lEnemy[i].m_iAnimation <= 100)
				{
					lEnemy[i].m_iAction = -1;
					lEnemy[i].m_sAnimation = "Idle";
				}
			}
			else// enrage post ritual
			{
				if (lEnemy[i].m_iAction == -1)
				{
					// While enraged, every 900 counter ticks one of four phantom attacks spawns at
					// a random offset around the city. Each offset pairs with its own direction
					// value. A shockwave also fires every 60 ticks.
					if (lEnemy[i].m_iCounter % 900 == 0)
					{
						int iRand = randomizer.Next(4);
						if (iRand == 0)
							AddDynamicEffect(xCity.m_v2Position + new Vector2(2,3), 0, "LichPhantom");
						else if (iRand == 1)
							AddDynamicEffect(xCity.m_v2Position + new Vector2(0,2), 1, "LichPhantom");
						else if (iRand == 2)
							AddDynamicEffect(xCity.m_v2Position + new Vector2(1,0), 2, "LichPhantom");
						else
							AddDynamicEffect(xCity.m_v2Position + new Vector2(3,1), 3, "LichPhantom");
					}
					lEnemy[i].m_sAnimation = "Fight";
					
					if (lEnemy[i].m_iCounter % 60 == 0)
					{
						AddDynamicEffect(lEnemy[i].m_v2Position, 1, "ShamanShockwave");
					}
				}
			}
			return 0;
		}
		#endregion
		#region SpiderqueenFunctions
		int Spiderqueen_Update(int i)
		{
			if (iFrameUpdates % 20 == 0)
			{
				FindPath_Beacon(lEnemy[i].m_v2Position, 75, "Warrior Dwarf", 8, false, "Boss");
			}
			
			lEnemy[i].m_iAnimation += 11;
			
			if (lEnemy[i].m_sAnimation == "Attack")
				lEnemy[i].m_iAnimation += 2;
			else if (lEnemy[i].m_sAnimation == "Jump")
				lEnemy[i].m_iAnimation -= 2;
			
			if (lEnemy[i].m_iIsHit > 0) lEnemy[i].m_iIsHit -= 1;
			
			if (lEnemy[i].m_iDirection == -1)
			{
				//MANUAL_PATHFINDING//
				int iXDistance = (int)(lEnemy[i].m_v2Position.X - xCity.m_v2Position.X);
				int iYDistance = (int)(lEnemy[i].m_v2Position.Y - xCity.m_v2Position.Y);
				
				if (iXDistance < 0)
					iXDistance *= -1;
				if (iYDistance < 0)
					iYDistance *= -1;
				
				if (iYDistance >= iXDistance)
				{
					if (lEnemy[i].m_v2Position.Y > xCity.m_v2Position.Y)
						lEnemy[i].m_iDirection = 0;
					else lEnemy[i].m_iDirection = 2;
				}
				
				else if (lEnemy[i].m_v2Position.X < xCity.m_v2Position.X)
					lEnemy[i].m_iDirection = 1;
				else lEnemy[i].m_iDirection = 3;
			}
			
			if (lEnemy[i].m_iAction == -2 && lEnemy[i].m_iAnimation >= 1000)
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			// A finished Jump resets the queen fully to idle with a zeroed timer, so the next jump
			// waits the whole 1000-frame interval.
			if (lEnemy[i].m_iAnimation >= 1000 && lEnemy[i].m_sAnimation == "Jump")
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_iAnimation = 0;
				lEnemy[i].m_fActionProgress = 0;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			if (lEnemy[i].m_sAnimation == "Hit")
			{
				if (lEnemy[i].m_iAnimation >= 500)
				{
					lEnemy[i].m_sAnimation = "Fight";
					lEnemy[i].m_iAnimation = 0;
				}
			}
			
			if (lEnemy[i].m_iAnimation >= 1000)
			{
				if (lEnemy[i].m_sAnimation == "Attack")
				{
					lEnemy[i].m_sAnimation = "Fight";
				}
				else if (lEnemy[i].m_sAnimation == "Blast")
				{
					lEnemy[i].m_sAnimation = "Idle";
				}
				lEnemy[i].m_iAnimation = 0;
			}
			
			if (lEnemy[i].m_iBossPhase == 0)
			{
				if (lEnemy[i].m_iAction == -1)
				{
					lEnemy[i].m_fActionProgress += 1;//Generic timer
					
					if (lEnemy[i].m_fActionProgress > 500 && lEnemy[i].m_iMinionsLeft > 0)
					{
						Spiderqueen_LayEgg("LargeSpider", i);
						lEnemy[i].m_fActionProgress = 0;
					}
					
					// Rage starts after roughly 12600 counter ticks, and the threshold is lowered
					// by the difficulty enum value. Eggs are laid every 500 idle frames only while
					// minions remain.
					if (lEnemy[i].m_iCounter > 12600 - (int)xDifficulty.m_enDifficulty)//Switch to phase 2
					{
						lEnemy[i].m_iBossPhase = 1;
						AddElement_Warning(lEnemy[i].m_v2Position, 5, "A Spider Queen has entered Rage Mode!!!", Color.Red);
						xSoundSystem.PlayWarning("GreenskinTheme");
					}
				}
			}
			else
			{
				if (lEnemy[i].m_iAction == -1)//Idle
				{
					lEnemy[i].m_fActionProgress += 1;//Jump timer
					
					if (lEnemy[i].m_fActionProgress > 1000 && lEnemy[i].m_iMinionsLeft > 0)
					{
						if (!lEnemy[i].m_bSpiderqueen_NextToBase)
						{
							if (!Spiderqueen_Jump(i))
							{
								// If no jump is possible, the timer is set to 600 so that another
								// attempt comes about 400 frames later instead of 1000.
								lEnemy[i].m_fActionProgress = 600;
							}
						}
						else lEnemy[i].m_fActionProgress = 0;
					}
				}
				else if (lEnemy[i].m_iAction == 1)//Pre jump
				{
					if (lEnemy[i].m_iAnimation >= 350)
					{
						lEnemy[i].m_iAction = 3;
						lEnemy[i].m_fActionProgress = 0;
					}
				}
				else if (lEnemy[i].m_iAction == 3)
				{
					// During flight the animation is held at 500, the mid-air frame, until
					// landing. Landing happens once progress reaches 120 at 1.6 per frame, which
					// takes 75 frames.
					if (lEnemy[i].m_iAnimation >= 500)
					{
						lEnemy[i].m_iAnimation = 500;
					}
					
					if (lEnemy[i].m_fActionProgress >= 120 )
					{
						lEnemy[i].m_iAction = 4;//Landed
						lEnemy[i].m_v2Position = lEnemy[i].m_v2BufferPosition;
						
						// Spiderqueen_Land can add or remove entries in lEnemy, so the boss's
						// index may shift. Keep a reference before the call and search for it
						// afterwards to recover the new index; using the old i would touch a
						// different enemy.
						Enemy xEnemyRef = lEnemy[i];
						Spiderqueen_Land(i);
						for (int i2 = 0; i2 < lEnemy.Count; i2++)
						{
							if (lEnemy[i2] == xEnemyRef)
							{
								i = i2;
								break;
							}
						}
						
						lEnemy[i].m_iDirection = -1;
						
						// The queen counts as next to the base within ±10 units of the city on
						// both axes. After that it stops jumping, and the swarm call is told so.
						if (lEnemy[i].m_v2Position.X >= xCity.m_v2Position.X-10 && lEnemy[i].m_v2Position.X <= xCity.m_v2Position.X+10 &&
							lEnemy[i].m_v2Position.Y >= xCity.m_v2Position.Y-10 && lEnemy[i].m_v2Position.Y <= xCity.m_v2Position.Y+10)
						{
							lEnemy[i].m_bSpiderqueen_NextToBase = true;
							Spiderqueen_SummonSwarm(i, true);
						}
						else
						{
							Spiderqueen_SummonSwarm(i, false);
						}
					}
					lEnemy[i].m_fActionProgress += 1.6f;
				}
			}
			return 0;
		}
		#endregion
		#region DragonFunctions
		int Dragon_Update(int i)
		{
			if (iFrameUpdates % 20 == 0)
			{
				FindPath_Beacon(lEnemy[i].m_v2Position, 150, "Warrior Dwarf", 8, false, "Boss");
			}
			
			lEnemy[i].m_iAnimation += 11;
			
			if (lEnemy[i].m_sAnimation == "Attack")
				lEnemy[i].m_iAnimation += 2;
			else if (lEnemy[i].m_sAnimation == "Jump")
				lEnemy[i].m_iAnimation -= 2;
			
			if (lEnemy[i].m_iIsHit > 0) lEnemy[i].m_iIsHit -= 1;
			
			if (lEnemy[i].m_iDirection == -1)
			{
				//MANUAL_PATHFINDING//
				int iXDistance = (int)(lEnemy[i].m_v2Position.X - xCity.m_v2Position.X);
				int iYDistance = (int)(lEnemy[i].m_v2Position.Y - xCity.m_v2Position.Y);
				
				if (iXDistance < 0)
					iXDistance *= -1;
				if (iYDistance < 0)
					iYDistance *= -1;
				
				if (iYDistance >= iXDistance)
				{
					if (lEnemy[i].m_v2Position.Y > xCity.m_v2Position.Y)
						lEnemy[i].m_iDirection = 0;
					else lEnemy[i].m_iDirection = 2;
				}
				
				else if (lEnemy[i].m_v2Position.X < xCity.m_v2Position.X)
					lEnemy[i].m_iDirection = 1;
				else lEnemy[i].m_iDirection = 3;
			}
			
			if (lEnemy[i].m_iAction == -2 && lEnemy[i].m_iAnimation >= 1000)
			{
				lEnemy[i].m_iAction = -1;
				lEnemy[i].m_sAnimation = "Idle";
			}
			
			if (lEnemy[i].m_iAnimation >= 1000)
			{
				if (lEnemy[i].m_sAnimation == "Attack")
				{
					lEnemy[i].m_sAnimation = "Fight";
				}
				else if (lEnemy[i].m_sAnimation == "Blast")
				{
					lEnemy[i].m_sAnimation = "Idle";
				}
				lEnemy[i].m_iAnimation = 0;
			}
			
			// In phase 0 the dragon only counts its timer. Its phase 1 reuses the spider queen's
			// jump, land and swarm routines and flags.
			if (lEnemy[i].m_iBossPhase == 0)
			{
				if (lEnemy[i].m_iAction == -1)
				{
					lEnemy[i].m_fActionProgress += 1;//Generic timer
				}
			}
			else
			{
				if (lEnemy[i].m_iAction == -1)//Idle
				{
					lEnemy[i].m_fActionProgress += 1;//Jump timer
					
					if (lEnemy[i].m_fActionProgress > 1000 && lEnemy[i].m_iMinionsLeft > 0)
					{
						if (!lEnemy[i].m_bSpiderqueen_NextToBase)
						{
							if (!Spiderqueen_Jump(i))
							{
								lEnemy[i].m_fActionProgress = 600;
							}
						}
						else lEnemy[i].m_fActionProgress = 0;
					}
				}
				else if (lEnemy[i].m_iAction == 1)//Pre jump
				{
					if (lEnemy[i].m_iAnimation >= 350)
					{
						lEnemy[i].m_iAction = 3;
						lEnemy[i].m_fActionProgress = 0;
					}
				}
				else if (lEnemy[i].m_iAction == 3)
				{
					if (lEnemy[i].m_iAnimation >= 500)
					{
						lEnemy[i].m_iAnimation = 500;
					}
					
					if (lEnemy[i].m_fActionProgress >= 120 )
					{
						lEnemy[i].m_iAction = 4;//Landed
						lEnemy[i].m_v2Position = lEnemy[i].m_v2BufferPosition;
						
						// Spiderqueen_Land can add or remove entries in lEnemy, so the index is
						// recovered by reference after the call. If the reference is no longer in
						// the list, i keeps its old value.
						Enemy xEnemyRef = lEnemy[i];
						Spiderqueen_Land(i);
						for (int i2 = 0; i2 < lEnemy.Count; i2++)
						{
							if (lEnemy[i2] == xEnemyRef)
							{
								i = i2;
								break;
							}
						}
						
						lEnemy[i].m_iDirection = -1;

						if (lEnemy[i].m_v2Position.X >= xCity.m_v2Position.X-10 && lEnemy[i].m_v2Position.X <= xCity.m_v2Position.X+10 &&
							lEnemy[i].m_v2Position.Y >= xCity.m_v2Position.Y-10 && lEnemy[i].m_v2Position.Y <= xCity.m_v2Position.Y+10)
						{
							lEnemy[i].m_bSpiderqueen_NextToBase = true;
							Spiderqueen_SummonSwarm(i, true);
						}
						else
						{
							Spiderqueen_SummonSwarm(i, false);
						}
					}
					lEnemy[i].m_fActionProgress += 1.6f;
				}
				
			}
			return 0;
		}
		#endregion
	}
}
