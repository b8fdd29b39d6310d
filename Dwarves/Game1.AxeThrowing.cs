/*
 * Runs the axe-throwing minigame, with all of its play state held in the shared xAxeThrow object.
 * Init_AxeThrowing must run before any frame: it clears the lists, resets the counters and places
 * the crowd, twelve poles and five empty target lanes. Update_AxeThrowing runs once per frame and
 * first calls Interface_AxeThrowing, which reads the keyboard and drives the pause, game-over and
 * high-score menus through iMainMenu, iMenuFadeOut and Menu_Pause. While any menu is open the
 * frame stops there. Otherwise it checks for game over, moves the effects, axes and targets,
 * spawns targets, handles movement and throwing, scores hits and clamps the player to the field.
 */
using System;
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
    public partial class Game1 : Game
    {
        /// <summary>
        /// Puts the minigame back to a fresh round with ten axes and zero score and hit counts.
        /// iHighScore is left untouched, so the best score carries over between rounds.
        /// </summary>
        public void Init_AxeThrowing()
        {
            // The lists are cleared rather than replaced, so anything that holds a reference to
            // them keeps seeing the live round.
            xAxeThrow.lxCrowd.Clear();
            xAxeThrow.lxAxes.Clear();
            xAxeThrow.lxPoles.Clear();
            xAxeThrow.lxTextEffects.Clear();

            xAxeThrow.xChar = new AxeThrowingGame.Character();

            xAxeThrow.iScore = 0;
            xAxeThrow.iComboMeter = 0;
            // This count of ten also sets the ceiling that the "Pole Dancer" and "Sharpshooter"
            // achievement checks in Update_AxeThrowing compare against.
            xAxeThrow.iRemainingAxes = 10;

            xAxeThrow.iPolesHit = 0;
            xAxeThrow.iGoblinsHit = 0;
            xAxeThrow.iElvesHit = 0;
            xAxeThrow.iZombiesHit = 0;

            fZoom = 1.0f;

            // Nine fixed crowd sprites are placed along the bottom of the field, below the
            // player's area, which is clamped to Y 718 to 905.
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(236f, 855f), xTextureHandler.AxeThrow_Cheer04));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(994f, 902f), xTextureHandler.AxeThrow_Cheer02));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(288f, 965f), xTextureHandler.AxeThrow_Cheer01));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(416f, 1007f), xTextureHandler.AxeThrow_Cheer03));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(600f, 955f), xTextureHandler.AxeThrow_Cheer01));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(718f, 958f), xTextureHandler.AxeThrow_Cheer05));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(661f, 1024f), xTextureHandler.AxeThrow_Cheer01));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(873f, 975f), xTextureHandler.AxeThrow_Cheer05));
            xAxeThrow.lxCrowd.Add(new AxeThrowingGame.CrowdMember(new Vector2(953f, 755f), xTextureHandler.AxeThrow_TheDude));

            // Builds six pairs of poles, twelve in all, in two staggered rows. For example, i = 0
            // gives poles at (360, 445) and (405, 267), and i = 5 gives (810, 445) and (855, 267).
            for (int i = 0; i < 6; i++)
            {
                xAxeThrow.lxPoles.Add(new AxeThrowingGame.Pole(new Vector2(360+90*i, 445f),2));
                xAxeThrow.lxPoles.Add(new AxeThrowingGame.Pole(new Vector2(405+90*i, 267f),4));
            }

            // Five lanes are created because the hit code chooses scoring by lane index 0 to 4,
            // but spawning only ever fills lanes 0, 2 and 4.
            xAxeThrow.lxLaneOfTargets = new List<List<AxeThrowingGame.Target>>();
            for (int i = 0; i < 5; i++)
            {
                xAxeThrow.lxLaneOfTargets.Add(new List<AxeThrowingGame.Target>());
            }
        }

        /// <summary>
        /// Handles per-frame input that sits outside play: edge detection for keys, Escape to open
        /// or close the pause menu, and mouse selection in the pause and game-over menus. It also
        /// lets the player dismiss the high-score screen.
        /// </summary>
        public void Interface_AxeThrowing()
        {
            // Shifting the current state into the previous one before reading the new state is
            // what lets KeyPressed spot a key going down this frame. This method must therefore
            // run exactly once per frame, or key presses would be missed or seen twice.
            xAxeThrow.ksPrevState = xAxeThrow.ksCurState;
            xAxeThrow.ksCurState = Keyboard.GetState();

            // Escape only acts from play (state 0) or from the pause menu (state 1). In states 2
            // and 3 the press is ignored here, though state 3 also reacts to Escape further down.
            if (xAxeThrow.KeyPressed(Keys.Escape))
            {
                if (iMainMenu == 0)
                {
                    //GoTo Main Menu
                    iMenuFade = 0;
                    xPlayerInteraction.m_bPause = true;
                    xSoundSystem.PlayInterfaceSound("OpenMenu");
                    iMainMenu = 1; // Game gets paused - fades to black
                }
                else if (iMainMenu == 1)
                {
                    // Escape in the pause menu starts a 1000-unit fade-out, but only if no
                    // fade-out is already running, so holding or repeating the key does not
                    // restart it.
                    if (iMenuFadeOut <= 0)
                        iMenuFadeOut = 1000;
                }
            }

            if (iMainMenu == 1) // bool for pausemenu
            {
                // Mouse input is ignored while the menu is fading out, so a click cannot land on
                // an option that is about to vanish.
                if (iMenuFadeOut <= 0)
                {
                    MouseState xMouseState = Mouse.GetState();
                    int mouseX = xMouseState.X;
                    int mouseY = xMouseState.Y;

                    // Records whether nothing was hovered last frame, so the hover sound plays
                    // once when the cursor moves onto an option, not on every frame it stays
                    // there.
                    bool bIsNotSelected = false;
                    if (Menu_Pause.m_iSelected == 0)
                        bIsNotSelected = true; // no choise from last frame to this time, sound has to be played

                    // Each option is a 316 by 84 pixel box centred horizontally. The box centres
                    // sit at screen-centre Y offsets of -160, -70, +20, +110 and +200. The tests
                    // are strict, so a cursor exactly on an edge selects nothing.
                    if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) - 160 - 42) && mouseY < ((screenHeight / 2) - 160 + 42))
                    {
                        Menu_Pause.m_iSelected = 1;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) - 70 - 42) && mouseY < ((screenHeight / 2) - 70 + 42))
                    {
                        Menu_Pause.m_iSelected = 2;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 20 - 42) && mouseY < ((screenHeight / 2) + 20 + 42))
                    {
                        Menu_Pause.m_iSelected = 3;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 110 - 42) && mouseY < ((screenHeight / 2) + 110 + 42))
                    {
                        Menu_Pause.m_iSelected = 4;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 200 - 42) && mouseY < ((screenHeight / 2) + 200 + 42))
                    {
                        Menu_Pause.m_iSelected = 5;
                    }
                    else
                    {
                        // Leaving every option also clears the pending choice, so a press that is
                        // dragged off all buttons and released does nothing.
                        Menu_Pause.m_iSelected = 0;
                        Menu_Pause.m_iChoise = 0;
                    }

                    if (bIsNotSelected == true && Menu_Pause.m_iSelected != 0)
                    {
                        xSoundSystem.PlayInterfaceSound("MenuHover");
                    }
                    // A choice fires on release only, and only if it was set by an earlier press.
                    // The press handler below stores the hovered option into m_iChoise.
                    if (xPlayerInteraction.m_bLeftMouseUp && Menu_Pause.m_iChoise != 0) // on release over an option
                    {
                        if (Menu_Pause.m_iChoise == 1)
                        {
                            // Return to Game
                            iMenuFadeOut = 1000;
                        }
                        else if (Menu_Pause.m_iChoise == 2)
                        {
                            // Main Menu
                            xGamestateFade.iFadeState = 1;
                            // Starts a game-state fade towards state 7 and returns at once. The
                            // rest of this frame's menu handling, including the reset of
                            // m_iChoise, is skipped.
                            xGamestateFade.iTargetGameState = 7;
                            return;
                        }
                        else if (Menu_Pause.m_iChoise == 3)
                        {
                            // Options 3 to 5 are passed to the shared MenuInput handler with the
                            // same numbers.
                            MenuInput(3);
                        }
                        else if (Menu_Pause.m_iChoise == 4)
                        {
                            MenuInput(4);
                        }
                        else if (Menu_Pause.m_iChoise == 5)
                        {
                            MenuInput(5);
                        }
                        Menu_Pause.m_iChoise = 0;
                    }
                    // A new press captures whatever is hovered as the pending choice. The press
                    // flag is then cleared so the same press is not handled again.
                    if (xPlayerInteraction.m_bLeftMouseDown) // just pressed left mouse down
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        xSoundSystem.PlayInterfaceSound("MenuClick");
                    }
                    // Stores the wheel value so that later wheel movement is measured from this
                    // frame's reading.
                    iPreviousScroll = xMouseState.ScrollWheelValue;
                }
            }
            else if (iMainMenu == 2) // input for gameover menu
            {
                // The game-over menu works like the pause menu but has three options, with box
                // centres at +80, +150 and +220 from screen centre.
                if (iMenuFadeOut <= 0)
                {
                    MouseState xMouseState = Mouse.GetState();
                    int mouseX = xMouseState.X;
                    int mouseY = xMouseState.Y;

                    bool bIsNotSelected = false;
                    if (Menu_Pause.m_iSelected == 0)
                        bIsNotSelected = true; // no choise from last frame to this time, sound has to be played

                    if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 80 - 42) && mouseY < ((screenHeight / 2) + 80 + 42))
                    {
                        Menu_Pause.m_iSelected = 1;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 150 - 42) && mouseY < ((screenHeight / 2) + 150 + 42))
                    {
                        Menu_Pause.m_iSelected = 2;
                    }
                    else if (mouseX > ((screenWidth / 2) - 158) && mouseX < ((screenWidth / 2) + 158) && mouseY > ((screenHeight / 2) + 220 - 42) && mouseY < ((screenHeight / 2) + 220 + 42))
                    {
                        Menu_Pause.m_iSelected = 3;
                    }
                    else
                    {
                        Menu_Pause.m_iSelected = 0;
                        Menu_Pause.m_iChoise = 0;
                    }

                    if (bIsNotSelected == true && Menu_Pause.m_iSelected != 0)
                    {
                        xSoundSystem.PlayInterfaceSound("MenuHover");
                    }
                    if (xPlayerInteraction.m_bLeftMouseUp && Menu_Pause.m_iChoise != 0) // on release over an option
                    {
                        if (Menu_Pause.m_iChoise == 1)
                        {
                            // Main Menu
                            xGamestateFade.iFadeState = 1;
                            xGamestateFade.iTargetGameState = 7;
                            return;
                        }
                        else if (Menu_Pause.m_iChoise == 2)
                        {
                            // Hall of Glory
                            MenuInput(4);
                        }
                        else if (Menu_Pause.m_iChoise == 3)
                        {
                            // End Game
                            MenuInput(5);
                        }
                        Menu_Pause.m_iChoise = 0;
                    }
                    if (xPlayerInteraction.m_bLeftMouseDown) // just pressed left mouse down
                    {
                        Menu_Pause.m_iChoise = Menu_Pause.m_iSelected;
                        xPlayerInteraction.m_bLeftMouseDown = false;
                        xSoundSystem.PlayInterfaceSound("MenuClick");
                    }
                    iPreviousScroll = xMouseState.ScrollWheelValue;
                }
            }

            if (iMainMenu == 3) // input for hiscore screen
            {
                if (iMenuFadeOut <= 0)
                {
                    // The high-score screen closes on a right click, Escape or Enter, each of
                    // which starts the usual 1000-unit fade-out.
                    if (xPlayerInteraction.m_bRightMouseDown || xAxeThrow.KeyPressed(Keys.Escape) || xAxeThrow.KeyPressed(Keys.Enter))
                    {
                        iMenuFadeOut = 1000;
                    }
                }
            }
        }

        /// <summary>
        /// Advances one frame of the minigame. The order matters: input and menus come first, then
        /// the game-over check, then movement, spawning, the player, hit resolution and finally
        /// clamping. As a result, hits are tested against the positions after this frame's
        /// movement.
        /// </summary>
        public void Update_AxeThrowing()
        {
            // Restarts the background track whenever it has stopped. bInitFailed is tested first,
            // so the cue is never queried when sound failed to start.
            if (!xSoundSystem.bInitFailed && xSoundSystem.cMusicCue.IsStopped) 
            {
                xSoundSystem.SwitchMusic("BkgMusic04", "None");
            }

            AxeThrowingGame.Character xChar = xAxeThrow.xChar;

            // interface stuff
            Interface_AxeThrowing();

            // While any menu is open the whole game simulation is frozen. The Interface call above
            // is the only thing that runs.
            if (iMainMenu != 0)
            {
                return;
            }

			// GameOver
			if (xAxeThrow.iRemainingAxes == 0 && xAxeThrow.lxAxes.Count == 0 && xAxeThrow.xChar.bInAxeThrow == false && xAxeThrow.lxTextEffects.Count == 0)
            {
                // The round ends only when no axes are left in hand or in flight, no throw
                // animation is still playing and every score pop-up has expired. This lets the
                // last hit finish scoring and display before the menu appears.
                iMenuFade = 0;
                xPlayerInteraction.m_bPause = true;
                // The game-over block does not return, so the rest of this frame still updates.
                // From the next frame on, the non-zero iMainMenu stops the simulation early.
                iMainMenu = 2; // Gameover Menu
                if (xAxeThrow.iScore > xAxeThrow.iHighScore)
                {
                    // The options file is saved only when the record improves, so ordinary rounds
                    // do not rewrite it.
                    xAxeThrow.iHighScore = xAxeThrow.iScore;
                    SaveOptionsFile();
                };
                // Achievements
                if (xAxeThrow.iScore >= 500) Achievement_GrantAchievement("Bronze Axe", 3);
                if (xAxeThrow.iScore >= 1000) Achievement_GrantAchievement("Silver Axe", 3);
                if (xAxeThrow.iScore >= 2500) Achievement_GrantAchievement("Gold Axe", 3);
                // "Headshot!" and "You Perv!" need at least five hits on one target type and none
                // on the other two. The type is decided by the lane an axe hit, not by the
                // target's type string.
                if (xAxeThrow.iZombiesHit >= 5 && xAxeThrow.iElvesHit == 0 && xAxeThrow.iGoblinsHit == 0) Achievement_GrantAchievement("Headshot!", 3);
                if (xAxeThrow.iElvesHit >= 5 && xAxeThrow.iZombiesHit == 0 && xAxeThrow.iGoblinsHit == 0) Achievement_GrantAchievement("You Perv!", 3);
                // With ten axes and each axe removed on contact, ten pole hits means every throw
                // struck a pole.
                if (xAxeThrow.iPolesHit == 10) Achievement_GrantAchievement("Pole Dancer", 3);
                if (xAxeThrow.iElvesHit == 0 && xAxeThrow.iZombiesHit == 0 && xAxeThrow.iGoblinsHit == 0) Achievement_GrantAchievement("Try Again", 3);
                // "Sharpshooter" needs exactly ten target hits in total across all three types.
                // "Try Again" above is granted when no target at all was hit.
                if ((xAxeThrow.iElvesHit + xAxeThrow.iZombiesHit + xAxeThrow.iGoblinsHit) == 10) Achievement_GrantAchievement("Sharpshooter", 3);
            }

            // update
            xChar.UpdateAnimation();

            // The spawn countdown ticks down by one each frame and is acted on further below.
            xAxeThrow.iSpawnCooldown--;
            float fAxeSpeed = 10.0f;
            // Each score pop-up ages by one frame and drifts up one pixel. For example, one
            // created with 90 moves up 89 pixels and is removed on its 90th update. The i-- after
            // RemoveAt makes the loop revisit the index that the next item has shifted into.
            for (int i = 0; i < xAxeThrow.lxTextEffects.Count; i++)
            {
                xAxeThrow.lxTextEffects[i].iExistTime--;
                if (xAxeThrow.lxTextEffects[i].iExistTime <= 0)
                    xAxeThrow.lxTextEffects.RemoveAt(i--);
                else
                    xAxeThrow.lxTextEffects[i].v2Pos.Y-=1;
            }

            for (int i = 0; i < xAxeThrow.lxAxes.Count; i++)
            {
                AxeThrowingGame.Axe thisAxe = xAxeThrow.lxAxes[i];
                thisAxe.UpdateAnimation();
                // Axes fly 10 pixels per frame along their direction. They are tested for hits
                // only after this move, later in the same frame.
                thisAxe.v2Pos += thisAxe.v2Dir * fAxeSpeed;
                // An axe that leaves the area from X -50 to 1350 or Y -50 to 1100 counts as a
                // miss. It is dropped and the combo streak resets to zero.
                if (thisAxe.v2Pos.X < -50 || thisAxe.v2Pos.X > 1200+150 || thisAxe.v2Pos.Y < -50 || thisAxe.v2Pos.Y > 1100)
                {
                    xAxeThrow.lxAxes.RemoveAt(i--);
                    xAxeThrow.iComboMeter = 0;
                }
            }

            for (int i = 0; i < xAxeThrow.lxCrowd.Count; i++)
            {
                xAxeThrow.lxCrowd[i].UpdateAnimation();
            }

            for (int i = 0; i < xAxeThrow.lxPoles.Count; i++)
            {
                // A lowered, idle pole rises with a 1 in 300 chance each frame, and only while
                // fTimeUp is below 300. The new value of 180 is set before UpdateAnimation runs this
                // frame.
                if (xAxeThrow.lxPoles[i].bIsUp == false && xAxeThrow.lxPoles[i].iMoving == 0 && xAxeThrow.lxPoles[i].fTimeUp < 300 && randomizer.Next(300) == 0)
                {
                    xAxeThrow.lxPoles[i].iMoving = 1;
                    xAxeThrow.lxPoles[i].fTimeUp = 180;
                }
                xAxeThrow.lxPoles[i].UpdateAnimation();
            }

            // Targets move by direction times velocity each frame. Left-movers are dropped once X
            // falls below 242, and right-movers once X passes 994. Only exact unit vectors along X
            // are checked, so a target with any other direction would never be removed.
            for (int i = 0; i < xAxeThrow.lxLaneOfTargets.Count; i++)
            {
                for (int j = 0; j < xAxeThrow.lxLaneOfTargets[i].Count; j++)
                {
                    AxeThrowingGame.Target thisTarget = xAxeThrow.lxLaneOfTargets[i][j];
                    thisTarget.v2Pos += thisTarget.v2Dir * thisTarget.fVelocity;
                    if (thisTarget.v2Dir == new Vector2(-1, 0))
                    {
                        if (thisTarget.v2Pos.X < 242)
                        {
                            xAxeThrow.lxLaneOfTargets[i].RemoveAt(j--);
                        }
                    }
                    else if (thisTarget.v2Dir == new Vector2(1, 0))
                    {
                        if (thisTarget.v2Pos.X > 994)
                        {
                            xAxeThrow.lxLaneOfTargets[i].RemoveAt(j--);
                        }
                    }            
                }
            }

            // When the countdown expires, the next spawn is scheduled 60 to 119 frames ahead.
            if (xAxeThrow.iSpawnCooldown <= 0)
            {
                xAxeThrow.iSpawnCooldown = 60+randomizer.Next(60);

                string sTargetType = "Goblin";
                // Next(3) * 2 picks lane 0, 2 or 4. Their heights are 531, 357 and 165, and the
                // hit code scores them as goblin, elf and zombie.
                int iLanes = randomizer.Next(3) * 2;

                // A lane holds at most one target. If the chosen lane is busy, nothing spawns and
                // the next try comes 20 frames later.
                if (xAxeThrow.lxLaneOfTargets[iLanes].Count == 0)
                {
                    // Evaluates to 2.5 plus a random value below 1, so speeds range from 2.5 up to
                    // under 3.5 pixels per frame. At 3.0, crossing from 981 down to 242 takes
                    // about 247 frames.
                    float velo = 1 * (float)(randomizer.NextDouble()) + 5.0f * 0.5f;
                    float height = 531;
                    if (iLanes == 2)
                        height = 357;
                    else if (iLanes == 4)
                        height = 165;

                    Vector2 direction;
                    Vector2 startingPos;
                    if (randomizer.Next(2) == 1)
                    {
                        direction = new Vector2(-1, 0);
                        // Both start points lie just inside their removal limits. A left-mover
                        // starts at 981 and is removed below 242, and a right-mover starts at 243
                        // and is removed above 994.
                        startingPos = new Vector2(1000 - 19, height);
                    }
                    else
                    {
                        direction = new Vector2(1, 0);
                        startingPos = new Vector2(243, height);
                    }

                    xAxeThrow.lxLaneOfTargets[iLanes].Add(new AxeThrowingGame.Target(startingPos, direction, velo, sTargetType));
                }
                else
                {
                    xAxeThrow.iSpawnCooldown = 20;
                }
            }

            // player input
            float charMoveSpeed = 4.0f;
            bool bWasMoving = false;
            // Movement and throwing are allowed only outside a throw animation. Once a throw
            // starts, the player is locked in place until it ends.
            if (xChar.bInAxeThrow == false)
            {
                // Right beats Left and Up beats Down when both are held. The vertical branch runs
                // second, so on a diagonal iDir ends up facing up or down, and the sprite shows
                // that.
                if (xAxeThrow.KeyDown(Keys.Right))
                {
                    xChar.v2Pos.X += charMoveSpeed;
                    bWasMoving = true;
                    xChar.iDir = 1;
                }
                else if (xAxeThrow.KeyDown(Keys.Left))
                {
                    xChar.v2Pos.X -= charMoveSpeed;
                    bWasMoving = true;
                    xChar.iDir = 3;
                }

                // Speed is 4 pixels per frame on each axis, so diagonal movement is faster than
                // straight movement. Position limits are applied at the end of Update.
                if (xAxeThrow.KeyDown(Keys.Up))
                {
                    xChar.v2Pos.Y -= charMoveSpeed;
                    xChar.iDir = 0;
                    bWasMoving = true;
                }
                else if (xAxeThrow.KeyDown(Keys.Down))
                {
                    xChar.v2Pos.Y += charMoveSpeed;
                    bWasMoving = true;
                    xChar.iDir = 2;
                }

                /// Animations depending on lastkeypressed
                if (bWasMoving)
                {
                    if (xChar.iDir == 0)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_MoveUp;
                    }
                    else if (xChar.iDir == 1)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_MoveRight;
                    }
                    else if (xChar.iDir == 2)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_MoveDown;
                    }
                    else if (xChar.iDir == 3)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_MoveLeft;
                    }
                }
                else
                {
                    if (xChar.iDir == 0)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_IdleUp;
                    }
                    else if (xChar.iDir == 1)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_IdleRight;
                    }
                    else if (xChar.iDir == 2)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_IdleDown;
                    }
                    else if (xChar.iDir == 3)
                    {
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_IdleLeft;
                    }
                }


                // A throw needs a fresh Space press and at least one axe left. The axe count drops
                // at once, but the axe itself only appears at frame 9 of the animation.
                if (xAxeThrow.KeyPressed(Keys.Space))
                {
                    if (xAxeThrow.iRemainingAxes > 0)
                    {
                        xChar.ThrowAxe();
                        // The up-facing throw animation is the default, and it stays when iDir is
                        // 0.
                        xChar.txAnimation = xTextureHandler.AxeThrow_Char_ThrowUp;
                        xAxeThrow.iRemainingAxes--;

                        if (xChar.iDir == 1)
                        {
                            xChar.txAnimation = xTextureHandler.AxeThrow_Char_ThrowRight;
                        }
                        else if (xChar.iDir == 2)
                        {
                            xChar.txAnimation = xTextureHandler.AxeThrow_Char_ThrowDown;
                        }
                        else if (xChar.iDir == 3)
                        {
                            xChar.txAnimation = xTextureHandler.AxeThrow_Char_ThrowLeft;
                        }
                    }
                }
            }
            else  /// In AxeThrowAnim
            {
                // Releases the axe once at animation frame 9, with bAxeThrown stopping repeats
                // while that frame is shown. The axe spawns offset from the player towards the
                // facing side: right (50,30), down (-30,50), left (-50,-30), otherwise up
                // (30,-50).
                if(xChar.iFrame == 9 && xChar.bAxeThrown == false)
                {
                    xChar.bAxeThrown = true;
                    Texture2D tmpAxeImg = xTextureHandler.AxeThrow_Axe_Up;
                    Vector2 addToAxe = xChar.v2Pos;

                    if (xChar.iDir == 1)
                    {
                        tmpAxeImg = xTextureHandler.AxeThrow_Axe_Right;
                        addToAxe += new Vector2(50,30);
                    }
                    else if (xChar.iDir == 2)
                    {
                        tmpAxeImg = xTextureHandler.AxeThrow_Axe_Down;
                        addToAxe += new Vector2(-30,50);
                    }
                    else if (xChar.iDir == 3)
                    {
                        tmpAxeImg = xTextureHandler.AxeThrow_Axe_Left;
                        addToAxe += new Vector2(-50,-30);
                    }
                    else
                    {
                        addToAxe += new Vector2(30, -50);
                    }

                    xSoundSystem.PlaySound("TowerArrowWeak");

                    xAxeThrow.lxAxes.Add(new AxeThrowingGame.Axe(addToAxe, DirectionToVector2(xChar.iDir), tmpAxeImg));
                }

                // The throw ends when the animation wraps back to frame 0 after the axe has been
                // released. That returns control to movement and lets a new throw begin.
                if (xChar.iFrame == 0 && xChar.bAxeThrown == true)
                {
                    xChar.bInAxeThrow = false;
                }
            }

            // check for axehitting things
            for (int i = 0; i < xAxeThrow.lxAxes.Count; i++)
            {
                AxeThrowingGame.Axe thisAxe = xAxeThrow.lxAxes[i];

                // Removal is delayed until every target and pole has been checked. One axe can
                // therefore score on several overlapping objects in the same frame.
                bool bActuallyRemove = false;
                for (int j = 0; j < xAxeThrow.lxLaneOfTargets.Count; j++)
                {
                    for (int k = 0; k < xAxeThrow.lxLaneOfTargets[j].Count; k++)
                    {
                        AxeThrowingGame.Target thisTarget = xAxeThrow.lxLaneOfTargets[j][k];
                        // Only the axe's position point is tested, against a 92 by 23 box spanning
                        // X from -45 to +46 and Y from -77 to -55 relative to the target.
                        // Rectangle.Contains includes the left and top edges but not the right and
                        // bottom ones.
                        Rectangle boundingBox = new Rectangle((int)thisTarget.v2Pos.X - 45, (int)thisTarget.v2Pos.Y - 77, 92, 23);
                        if (boundingBox.Contains((int)thisAxe.v2Pos.X, (int)thisAxe.v2Pos.Y))
                        {
                            // Only the first hit on a target scores. Later axes that strike an
                            // already-hit target are still used up and recorded, but add no points
                            // and do not touch the combo.
                            if (thisTarget.bHit == false)
                            {
                                int worth = 25;
                                // Value depends on the lane index: 25 for lane 0, 50 for lane 2
                                // and 100 for lane 4.
                                if (j == 2)
                                {
                                    worth = 50;
                                    xAxeThrow.iElvesHit++;
                                }
                                else if (j == 4)
                                {
                                    worth = 100;
                                    xAxeThrow.iZombiesHit++;
                                }
                                else
                                {
                                    xAxeThrow.iGoblinsHit++;
                                }

                                if (xAxeThrow.iComboMeter > 0)
                                {
                                    // The combo multiplies the base value by one plus the current
                                    // streak. For example, a lane 2 hit with a streak of 2 is
                                    // worth 50 + 50 * 2 = 150. The combo pop-up is shown above and
                                    // to the left of the hit.
                                    worth += worth * xAxeThrow.iComboMeter;
                                    xAxeThrow.lxTextEffects.Add(new AxeThrowingGame.TextEffect(thisAxe.v2Pos + new Vector2(-80, -85), 90, xAxeThrow.iComboMeter, true));
                                }

                                xSoundSystem.PlaySound("Slice");
                                xSoundSystem.PlaySound("MoneyIncrease");
                                xAxeThrow.lxTextEffects.Add(new AxeThrowingGame.TextEffect(thisAxe.v2Pos + new Vector2(0, -25), 90, worth));
                                // The streak grows only after the value has been worked out, so
                                // the first hit in a streak earns the base value.
                                xAxeThrow.iComboMeter++;
                                xAxeThrow.iScore += worth;
                            }

                            bActuallyRemove = true;
                            thisTarget.bHit = true;
                            // Stores the axe's horizontal offset from the target's position, so
                            // each hit is kept relative to the target as it moves.
                            thisTarget.lfHitAxes.Add(thisAxe.v2Pos.X - thisTarget.v2Pos.X);
                        }
                    }
                }

                for (int j = 0; j < xAxeThrow.lxPoles.Count; j++)
                {
                    // Poles can only be hit while up. A lowered pole lets axes pass through to
                    // whatever lies beyond.
                    if (xAxeThrow.lxPoles[j].bIsUp == true)
                    {
                        AxeThrowingGame.Pole thisPole = xAxeThrow.lxPoles[j];
                        // A pole's box is 54 by 23, spanning X from -31 to +22 and Y from -45 to
                        // -23 relative to the pole.
                        Rectangle boundingBox = new Rectangle((int)thisPole.v2Pos.X - 31, (int)thisPole.v2Pos.Y - 45, 54, 23);
                        if (boundingBox.Contains((int)thisAxe.v2Pos.X, (int)thisAxe.v2Pos.Y))
                        {
                            bActuallyRemove = true;
                            thisPole.lfHitAxes.Add(thisAxe.v2Pos.X - thisPole.v2Pos.X);

                            // A pole hit ends the combo streak but still gives a flat 10 points
                            // and counts towards "Pole Dancer".
                            if (xAxeThrow.iComboMeter > 0)
                            {
                                xAxeThrow.iComboMeter = 0;
                            }

                            xSoundSystem.PlaySound("ShamanAttackHit");
                            xAxeThrow.lxTextEffects.Add(new AxeThrowingGame.TextEffect(thisAxe.v2Pos + new Vector2(0, -25), 90, 10));
                            xAxeThrow.iScore += 10;

                            xAxeThrow.iPolesHit++;
                        }
                    }
                }

                if (bActuallyRemove == true)
                {
                    // i-- keeps the loop from skipping the next axe after this one is removed.
                    xAxeThrow.lxAxes.RemoveAt(i--);
                }
            }

            #region Boring screen boundaries stuff
            // Clamping runs last, after movement, so the player always ends the frame with X
            // between 330 and 850 and Y between 718 and 905.
            if (xChar.v2Pos.X < 330)
            {
                xChar.v2Pos.X = 330;
            }
            else if (xChar.v2Pos.X > 850)
            {
                xChar.v2Pos.X = 850;
            }

            if (xChar.v2Pos.Y < 718)
            {
                xChar.v2Pos.Y = 718;
            }
            else if (xChar.v2Pos.Y > 905)
            {
                xChar.v2Pos.Y = 905;
            }
            #endregion
        }
    }
}
