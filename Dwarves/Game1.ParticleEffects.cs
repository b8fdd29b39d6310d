/*
 * Builds named particle effects. AddParticleEffect takes a position, an effect name and up to
 * three numeric parameters. It then creates a fixed number of Particle objects, setting their
 * position, speed, direction, scale, rotation, color, lifetime and texture from constants plus
 * random jitter drawn from the shared randomizer. Each new particle goes into one of three lists,
 * lParticles, lGUIParticles or lParticlesGround, and which list is used depends on the effect.
 * Most effects use the loop index to give particle 0 a large, slow cloud and the higher indices
 * faster or smaller pieces. An effect name that matches no branch adds nothing, and the method
 * returns nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using Dwarves;
namespace Dwarves
{
    /// <summary>
    /// These are the main class for the game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// p_sType is compared by exact, case-sensitive string equality against each effect name in
        /// turn, so a misspelled name passes every branch and adds no particles. p_fPar1 selects a
        /// variant in WarningEcho, Quest Glimmer, Hurt Stars and Dwarf Death Explosion, and p_fPar2
        /// is read only by Quest Glimmer. The float parameters are matched with ==, so callers must
        /// pass exact whole values such as 0, 1, 2 or 3.
        /// </summary>
        private void AddParticleEffect(Vector2 p_v2Position, string p_sType, float p_fPar1, float p_fPar2 = 0f, float p_fPar3 = 0f)
        {
            // Adds the particles of the given effect type to the particle lists.
            if (p_sType == "Dynamite Explosion")
            {
                // Six particles are made. Index 0 is a slow, large Smoke01 core, indices 1 to 3
                // pick Smoke02 or Smoke03 at random, and indices 4 and 5 are faster Smoke03 puffs.
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    // Next(10) returns 0 to 9, so each coordinate is shifted by -5 to +4 units
                    // from the given position. For example, a draw of 7 puts X at p_v2Position.X +
                    // 2.
                    temp.m_v2Position = new Vector2(p_v2Position.X - 5 + randomizer.Next(10), p_v2Position.Y - 5 + randomizer.Next(10));
                    // The behaviour string is stored as given on the particle and is shared by the
                    // Grand and Skeleton explosions for their smoke.
                    temp.m_sBehaviour = "Explosion";

                    temp.m_fAlphaTrigger = 50.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    // Next(5) - 2 ranges from -2 to 2, so the rotation speed is -0.01, -0.005, 0,
                    // 0.005 or 0.01. Some clouds turn one way, some the other, and some not at
                    // all.
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The base scale is 0.4, 0.45 or 0.5, before the per-index factors below.
                    temp.m_fScale = 0.4f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    // Every particle in this effect gets a lifetime of 200, and the same value is
                    // used by most explosion effects here.
                    temp.m_fTimeToExist = 200;
                    temp.m_fVelocity = 0.8f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    // Each axis is drawn from [-1, 1) and the vector is then normalized to unit
                    // length, so only the direction is random and m_fVelocity alone sets the
                    // speed. For example, (0.3, -0.4) becomes (0.6, -0.8).
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.OrangeRed;

                    // Index 0 replaces the shared speed with 0.1 and enlarges the scale by 1.4, so
                    // 0.45 becomes 0.63 and one big cloud stays close to the blast point.
                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.4f;
                    }
                    else if (i > 3)
                    {
                        // Indices 4 and 5 move at 0.8 * 1.8 = 1.44, nearly twice the speed of the
                        // middle clouds.
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.8f;
                    }
                    else
                    {
                        // Next(2) returns 0 or 1, a coin flip between the two smoke textures.
                        if (randomizer.Next(2) == 0)
                            temp.m_sTexture = "Smoke02";
                        else
                            temp.m_sTexture = "Smoke03";
                    }

                    // Each particle is appended to lParticles, so it follows any particles already
                    // in the list.
                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Grand Explosion")
            {
                // Nine white particles with a larger base scale and base speed 1.05. Index 0 is
                // the slow core, 1 and 2 are fast Smoke03, 3 to 5 are random smoke, 6 and 7 are
                // random smoke at a fixed speed, and 8 is a SkeletonHead piece with its own
                // motion.
                for (int i = 0; i < 9; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 5 + randomizer.Next(10), p_v2Position.Y - 5 + randomizer.Next(10));
                    temp.m_sBehaviour = "Explosion";

                    temp.m_fAlphaTrigger = 50.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The scale is 0.75, 0.8 or 0.85. The index 0 core gets 1.4 times that, giving
                    // 1.05 to 1.19.
                    temp.m_fScale = 0.75f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 200;
                    temp.m_fVelocity = 1.05f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.4f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.8f;
                    }
                    else if (i < 6)
                    {
                        if (randomizer.Next(2) == 0)
                            temp.m_sTexture = "Smoke02";
                        else
                            temp.m_sTexture = "Smoke03";
                    }
                    else if (i < 8)
                    {
                        if (randomizer.Next(2) == 0)
                            temp.m_sTexture = "Smoke02";
                        else
                            temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity = 1.5f;
                    }
                    else
                    {
                        // The last branch replaces the smoke settings with a debris profile:
                        // behaviour "Bajs", speed 2.3 with an acceleration factor of 0.99 instead
                        // of 0.95, and an alpha trigger of 35 with a 0.9 multiple. Rotation speed
                        // is -0.06 to 0.06 in steps of 0.03, six times the smoke range.
                        temp.m_cColor = Color.White;
                        temp.m_sBehaviour = "Bajs";
                        temp.m_fVelocity = 2.3f;
                        temp.m_fAccelerationTrigger = 5f;
                        temp.m_fAcceleration = 0.99f;
                        temp.m_fAlphaTrigger = 35f;
                        temp.m_fAlphaMultiple = 0.9f;
                        temp.m_fRotationSpeed = 0.03f * (randomizer.Next(5) - 2);
                        // With nine particles, index 8 is the only index that reaches the else
                        // branch, so this test always holds here and the head texture is always
                        // set.
                        if (i == 8)
                        {
                            temp.m_sTexture = "SkeletonHead";
                        }

                    }


                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Skeleton Explosion")
            {
                // Sixteen orange-red particles. Indices 0 to 8 use the same layout as Grand
                // Explosion, and every index from 8 upward takes the debris profile, so this
                // effect throws several skeleton pieces at once.
                for (int i = 0; i < 16; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 5 + randomizer.Next(10), p_v2Position.Y - 5 + randomizer.Next(10));
                    temp.m_sBehaviour = "Explosion";

                    temp.m_fAlphaTrigger = 50.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The base scale is 0.75, 0.8 or 0.85, matching Grand Explosion.
                    temp.m_fScale = 0.75f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 200;
                    temp.m_fVelocity = 1.05f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.OrangeRed;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.4f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.8f;
                    }
                    else if (i < 6)
                    {
                        if (randomizer.Next(2) == 0)
                            temp.m_sTexture = "Smoke02";
                        else
                            temp.m_sTexture = "Smoke03";
                    }
                    else if (i < 8)
                    {
                        if (randomizer.Next(2) == 0)
                            temp.m_sTexture = "Smoke02";
                        else
                            temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity = 1.5f;
                    }
                    else
                    {
                        // The debris settings are identical to Grand Explosion, so a change to the
                        // flying-bone motion must be made in both branches to keep the two effects
                        // alike.
                        temp.m_cColor = Color.White;
                        temp.m_sBehaviour = "Bajs";
                        temp.m_fVelocity = 2.3f;
                        temp.m_fAccelerationTrigger = 5f;
                        temp.m_fAcceleration = 0.99f;
                        temp.m_fAlphaTrigger = 35f;
                        temp.m_fAlphaMultiple = 0.9f;
                        temp.m_fRotationSpeed = 0.03f * (randomizer.Next(5) - 2);
                        // Each debris index chooses one bone texture by exact index. The arm
                        // pieces repeat: indices 9 and 10 use SkeletonArmPart1, and indices 11 and
                        // 14 use SkeletonArmPart2.
                        if (i == 8)
                        {
                            temp.m_sTexture = "SkeletonHead";
                        }
                        else if (i == 9)
                        {
                            temp.m_sTexture = "SkeletonArmPart1";
                        }
                        else if (i == 10)
                        {
                            temp.m_sTexture = "SkeletonArmPart1";
                        }
                        else if (i == 11)
                        {
                            temp.m_sTexture = "SkeletonArmPart2";
                        }
                        else if (i == 12)
                        {
                            temp.m_sTexture = "SkeletonWholeArm";
                        }
                        else if (i == 13)
                        {
                            temp.m_sTexture = "SkeletonRibcage";
                        }
                        else if (i == 14)
                        {
                            temp.m_sTexture = "SkeletonArmPart2";
                        }
                    }


                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "SkeletonSpark")
            {
                // A single spark. The loop and the i == 0 test each run once and always select the
                // SkeletonSpark texture.
                for (int i = 0; i < 1; i++)
                {
                    Particle temp = new Particle();

                    // Next(4) - 2 ranges from -2 to +1, a tighter jitter than the explosions use.
                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(4), p_v2Position.Y - 2 + randomizer.Next(4));
                    temp.m_sBehaviour = "Bajs";

                    temp.m_fAlphaTrigger = 50.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    // 0.25 + 0.05 * (Next(5) - 3) ranges from 0.1 to 0.3. The value is always
                    // positive, so every spark spins in the same sense, many times faster than the
                    // smoke.
                    temp.m_fRotationSpeed = 0.25f + 0.05f * (randomizer.Next(5) - 3);
                    temp.m_fScaleTrigger = 0f;
                    // Next(7) adds 0 to 0.3, so the scale starts between 0.75 and 1.05. The scale
                    // multiple of 0.99 is below 1, where the smoke effects use 1.005.
                    temp.m_fScale = 0.75f + 0.05f * randomizer.Next(7);
                    temp.m_fScaleMultiple = 0.99f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 100;
                    temp.m_fVelocity = 0.2f;
                    temp.m_fAccelerationTrigger = 100;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_cColor = Color.White;
                    if (i == 0)
                    {
                        temp.m_sTexture = "SkeletonSpark";
                    }

                    lParticles.Add(temp);
                }
            }

            else if (p_sType == "WarningEcho")
            {
                // One echo, placed exactly at p_v2Position with no jitter and zero velocity. It is
                // added to lGUIParticles rather than lParticles.
                for (int i = 0; i < 1; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = p_v2Position;
                    temp.m_sBehaviour = "Bajs";
                    // m_fAlpha is set explicitly to 0.8 here. Besides this effect, only
                    // LavaWaterSteam sets it.
                    temp.m_fAlpha = 0.8f;
                    temp.m_fAlphaTrigger = 30.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    temp.m_fRotationSpeed = 0f;
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 1.0f;
                    // The scale multiple of 1.012 is the largest used anywhere in this method.
                    temp.m_fScaleMultiple = 1.012f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 120;
                    temp.m_fVelocity = 0.0f;
                    temp.m_fAccelerationTrigger = 100f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_cColor = Color.Red;
                    // A p_fPar1 of exactly 1 turns the echo orange, and any other value leaves it
                    // red.
                    if (p_fPar1 == 1.0f)
                    {
                        temp.m_cColor = Color.Orange;
                    }

                    if (i == 0)
                    {
                        temp.m_sTexture = "WarningEcho";
                    }

                    lGUIParticles.Add(temp);
                }
            }

            else if (p_sType == "Quest Glimmer")
            {
                // One particle per call with no loop, added to lGUIParticles.
                Particle temp = new Particle();

                temp.m_v2Position = p_v2Position;
                temp.m_sBehaviour = "Quest Glimmer";

                temp.m_fAlphaTrigger = 10.0f;
                temp.m_fAlphaMultiple = 0.935f;
                temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                temp.m_fScaleTrigger = 0f;
                // The scale is 0.8 to 0.95 in steps of 0.05, and the scale multiple of 0.999 sits
                // just below 1.
                temp.m_fScale = 0.8f + 0.05f * randomizer.Next(4);
                temp.m_fScaleMultiple = 0.999f;
                // A coin flip chooses Left or Right rotation direction. Every other particle in
                // this method uses Left.
                if (randomizer.Next(2) == 0)
                    temp.m_sRotationDirection = "Left";
                else
                    temp.m_sRotationDirection = "Right";

                temp.m_fTimeToExist = 200;
                temp.m_fVelocity = 0.6f;
                temp.m_fAccelerationTrigger = 5f;
                temp.m_fAcceleration = 0.992f;
                // X is 0 and Y lies between -1.0 and -0.8. Normalizing a vector with zero X always
                // gives (0, -1), so every glimmer moves straight along negative Y and the random
                // term does not change the result.
                temp.m_v2Direction = new Vector2(0, -(float)randomizer.NextDouble() * 0.2f - 0.8f);
                temp.m_v2Direction.Normalize();

                // A p_fPar1 of 0 gives white whatever p_fPar2 is. Otherwise, p_fPar2 of 1 gives
                // red with rotation speed times 5 (up to ±0.05), and p_fPar2 of 2 gives light
                // yellow with times 2 (up to ±0.02). Any other p_fPar2 assigns no color here and
                // keeps the rotation speed as drawn.
                if (p_fPar1 == 0.0f)
                    temp.m_cColor = Color.White;
                else if (p_fPar2 == 1.0f)
                {
                    temp.m_cColor = Color.Red;
                    temp.m_fRotationSpeed *= 5;
                }
                else if (p_fPar2 == 2.0f)
                {
                    temp.m_cColor = Color.LightYellow;
                    temp.m_fRotationSpeed *= 2;
                }

                temp.m_sTexture = "GlimmerParticle";

                lGUIParticles.Add(temp);
            }

            else if (p_sType == "Hurt Stars")
            {
                // mult is 1, so the loop bound i is 2 * 1 = 2 and two stars are made. j counts the
                // stars.
                float mult = 1;
                for (int i = 2 * (int)mult, j = 0; j < i; j++)
                {
                    //Here a star that signal that you are hurt is created
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 5 + randomizer.Next(10), p_v2Position.Y - 5 + randomizer.Next(10));
                    temp.m_sBehaviour = "Hurt Star";

                    temp.m_fAlphaTrigger = 25.0f;
                    temp.m_fAlphaMultiple = 0.9f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The scale is 0.25 to 0.4 in steps of 0.05.
                    temp.m_fScale = 0.25f + 0.05f * randomizer.Next(4);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 200;
                    // Next(5) adds 0 to 1.6, so the speed starts at 3.0 to 4.6. The upper end is
                    // the highest initial speed in this method, and it is paired with a 0.9
                    // acceleration factor.
                    temp.m_fVelocity = 3f + 0.4f * randomizer.Next(5);
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.9f;
                    // p_fPar1 picks the main axis: 0 gives -Y, 2 gives +Y, 1 gives +X and 3 gives
                    // -X. Each adds a sideways component in [-0.5, 0.5). For example, p_fPar1 = 1
                    // with a draw of 0.8 gives (1, 0.3), which normalizes to about (0.958, 0.287).
                    if (p_fPar1 == 0.0f)
                        temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() - 0.5f, -1.0f);
                    else if (p_fPar1 == 2)
                        temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() - 0.5f, 1.0f);
                    else if (p_fPar1 == 1)
                        temp.m_v2Direction = new Vector2(1.0f, (float)randomizer.NextDouble() - 0.5f);
                    else if (p_fPar1 == 3)
                        temp.m_v2Direction = new Vector2(-1.0f, (float)randomizer.NextDouble() - 0.5f);
                    temp.m_v2Direction.Normalize();
                    // Every hurt star is orange and uses the HurtStar texture, whichever direction
                    // is chosen.
                    temp.m_cColor = Color.Orange;

                    temp.m_sTexture = "HurtStar";

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Dwarf Death Explosion")
            {
                // Four particles. Next(5) - 2 gives an offset of -2 to +2 on each axis, symmetric
                // unlike the -5 to +4 of the explosions.
                for (int i = 0; i < 4; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Dwarf Death Explosion";

                    temp.m_fAlphaTrigger = 50.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The base scale is 0.3, 0.35 or 0.4.
                    temp.m_fScale = 0.3f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 200;
                    temp.m_fVelocity = 0.8f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    // p_fPar1 selects the tint: 0 is white, 1 is azure and 2 is orange.
                    if (p_fPar1 == 0.0f)
                        temp.m_cColor = Color.White;
                    else if (p_fPar1 == 1.0f)
                        temp.m_cColor = Color.Azure;
                    else if (p_fPar1 == 2.0f)
                        temp.m_cColor = Color.Orange;

                    // Index 0 is the slow core, with the scale times 1.5 (0.45 to 0.6). Index 1 is
                    // Smoke03 at the base speed of 0.8. Indices 2 and 3 move at 0.8 * 1.6 = 1.28
                    // with the scale times 0.8.
                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.5f;
                    }
                    else if (i == 1)
                    {
                        temp.m_sTexture = "Smoke03";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.6f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Minion Death Explosion")
            {
                // Same four-particle layout as Dwarf Death Explosion, but always red, with an
                // alpha trigger of 20 and a 0.95 multiple. The core is enlarged by 1.3, and
                // indices 2 and 3 move at 0.8 * 1.3 = 1.04.
                for (int i = 0; i < 4; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.95f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.3f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 200;
                    temp.m_fVelocity = 0.8f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.Red;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i == 1)
                    {
                        temp.m_sTexture = "Smoke03";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Boss Death Explosion")
            {
                // Twelve purple particles with a scale of 0.9, 0.96 or 1.02, a base speed of 1.8,
                // a lifetime of 260 and an acceleration trigger of 10, all larger than the minion
                // effects.
                for (int i = 0; i < 12; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Boss Death Explosion";

                    temp.m_fAlphaTrigger = 40.0f;
                    temp.m_fAlphaMultiple = 0.96f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.9f + 0.06f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 260;
                    temp.m_fVelocity = 1.8f;
                    temp.m_fAccelerationTrigger = 10f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.Purple;

                    // The alpha trigger varies by role. It is 55 for the core and 45 for indices 1
                    // to 4 (Smoke02). Indices 5 to 11 keep the shared 40 and are Smoke03 moving at
                    // 1.8 * 1.3 = 2.34.
                    if (i == 0)
                    {
                        temp.m_fAlphaTrigger = 55;
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.7f;
                    }
                    else if (i < 5)
                    {
                        temp.m_fAlphaTrigger = 45;
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Minion Summon Explosion")
            {
                // Six white particles that reuse the "Minion Death Explosion" behaviour string.
                // Index 0 is the core, indices 1 and 2 are Smoke02 at the base speed of 1.15, and
                // indices 3 to 5 are Smoke03 at 1.15 * 1.3 = 1.495 with the scale times 0.8. Dirt
                // Explosion, Remove Wall, Boss Summon Explosion and Water Summon Explosion share
                // this layout.
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    // The base scale is 0.5, 0.55 or 0.6, so the core reaches 0.65 to 0.78 after
                    // its 1.3 factor.
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Dust")
            {
                // A single particle, so only the i == 0 branch runs. It is Smoke03 at speed 0.1
                // with a scale of 0.45 to 0.495 (0.5 to 0.55 times 0.9), and it goes to
                // lParticlesGround.
                for (int i = 0; i < 1; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    // The alpha trigger of 10 with a 0.985 multiple is the lowest trigger of the
                    // smoke effects paired with the multiple closest to 1.
                    temp.m_fAlphaTrigger = 10.0f;
                    temp.m_fAlphaMultiple = 0.985f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.18f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 0.9f;
                    }

                    lParticlesGround.Add(temp);
                }
            }
            else if (p_sType == "Dirt Explosion")
            {
                // Same settings and layout as Minion Summon Explosion, tinted BlanchedAlmond.
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.BlanchedAlmond;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Boss Summon Explosion")
            {
                // Uses its own behaviour string and an IndianRed tint, with an alpha trigger of 30
                // and a 0.98 multiple. The scale is 0.9, 1.0 or 1.1, stepping by 0.1 rather than
                // 0.05.
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Boss Summon Explosion";

                    temp.m_fAlphaTrigger = 30.0f;
                    temp.m_fAlphaMultiple = 0.98f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.9f + 0.1f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.IndianRed;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Water Summon Explosion")
            {
                // Same numbers as Boss Summon Explosion, but tinted Azure and given the behaviour
                // string "Water Death Explosion".
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Water Death Explosion";

                    temp.m_fAlphaTrigger = 30.0f;
                    temp.m_fAlphaMultiple = 0.98f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.9f + 0.1f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.Azure;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Remove Wall")
            {
                // The settings match Minion Summon Explosion value for value, including the white
                // tint.
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Remove Walldecoration")
            {
                // Six white particles, smaller than Remove Wall, with a base scale of 0.3 to 0.4.
                // Index 0 keeps its scale at speed 0.1, indices 1 and 2 are Smoke02 at 0.8 scale,
                // and indices 3 to 5 are Smoke03 at 1.495 with half scale (0.15 to 0.2).
                for (int i = 0; i < 6; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.3f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    // Y is fixed at 0.5 before normalizing, so every particle has a positive Y
                    // component. For example, X = 1 gives about (0.894, 0.447), and X = 0 gives
                    // (0, 1).
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, 0.5f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Smoke02";
                        temp.m_fScale *= 0.8f;
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.5f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Remove Dynamite")
            {
                // Four Tomato-tinted particles, added to lParticlesGround.
                for (int i = 0; i < 4; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.Tomato;

                    // The 1.0 factor leaves the core scale at 0.5 to 0.6. Index 1 is the only
                    // Smoke02, and indices 2 and 3 are Smoke03 at 1.495.
                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.0f;
                    }
                    else if (i < 2)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticlesGround.Add(temp);
                }
            }
            else if (p_sType == "Remove Arrow")
            {
                // Like Remove Dynamite, but PaleGreen, with the core enlarged by 1.3. Indices 2
                // and 3 move at 1.15 * 1.1 = 1.265 with the scale times 0.8.
                for (int i = 0; i < 4; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.PaleGreen;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 2)
                    {
                        temp.m_sTexture = "Smoke02";
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.1f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticlesGround.Add(temp);
                }
            }
            else if (p_sType == "Cut Arrow")
            {
                // Three PaleGreen particles with no Smoke01 core, all added to lParticlesGround.
                for (int i = 0; i < 3; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.965f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.005f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.PaleGreen;

                    // Index 0 is Smoke02 at the full base speed of 1.15 with a scale of 0.3 to
                    // 0.36. Indices 1 and 2 are Smoke03 at 1.265 with a scale of 0.2 to 0.24.
                    if (i < 1)
                    {
                        temp.m_sTexture = "Smoke02";
                        temp.m_fScale *= 0.6f;
                    }
                    else
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.1f;
                        temp.m_fScale *= 0.4f;
                    }

                    lParticlesGround.Add(temp);
                }
            }
            else if (p_sType == "Outpost Destroyed")
            {
                // Twenty particles, the most of any effect here, with a base scale of 1.5 to 1.6,
                // a scale multiple of 1.008 and an acceleration factor of 0.97.
                for (int i = 0; i < 20; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Outpost Destroyed";

                    temp.m_fAlphaTrigger = 20.0f;
                    temp.m_fAlphaMultiple = 0.94f;
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(5) - 2);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 1.5f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1.008f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.15f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.97f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;

                    if (i == 0)
                    {
                        temp.m_sTexture = "Smoke01";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 5)
                    {
                        // Indices 1 to 4 also stay slow at 0.1, with the alpha multiple raised to
                        // 0.95, so five large clouds sit near the centre.
                        temp.m_sTexture = "Smoke02";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fAlphaMultiple = 0.95f;
                    }
                    else if (i < 12)
                    {
                        // For indices 5 to 11, the two speed factors combine to 1.15 * 1.3 * 1.5 ≈
                        // 2.24, and the scale is times 0.7 (1.05 to 1.12).
                        temp.m_sTexture = "Smoke02";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.7f;
                        temp.m_fVelocity *= 1.5f;
                    }
                    else
                    {
                        // For indices 12 to 19, the speed is 1.15 * 1.3 * 2.0 = 2.99 and the scale
                        // is halved to 0.75 to 0.8.
                        temp.m_sTexture = "Smoke03";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.5f;
                        temp.m_fVelocity *= 2.0f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "LavaWaterSteam")
            {
                // Two steam clouds with zero velocity, a lifetime of 999999999, and an alpha
                // multiple and scale multiple of 1. m_bDestroyWhenInvisible is set only in this
                // effect.
                for (int i = 0; i < 2; i++)
                {
                    //Here a smoke cloud is added.
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "LavaWaterSteam";

                    temp.m_fAlpha = 0.45f;
                    temp.m_fAlphaTrigger = 0.0f;
                    temp.m_fAlphaMultiple = 1.0f;
                    // The starting angle is random in [0, 6.28), about one full turn.
                    temp.m_fRotation = (float)(randomizer.NextDouble() * 3.14 * 2.0);
                    // The spin speed is 0.002, 0.004 or 0.006, and a coin flip below may negate
                    // it, so clouds turn either way.
                    temp.m_fRotationSpeed = 0.002f * (randomizer.Next(3) + 1);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.9f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 999999999;
                    temp.m_fVelocity = 0f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();

                    temp.m_bDestroyWhenInvisible = true;

                    if (randomizer.Next(2) == 0)
                    {
                        temp.m_fRotationSpeed *= -1;
                    }

                    // Index 0 is Smoke01 at 1.5 times scale, and index 1 is Smoke03. In each
                    // branch the second alpha assignment wins, so both clouds start at alpha 1
                    // instead of the 0.45 set above.
                    if (i == 0)
                    {
                        
                        temp.m_sTexture = "Smoke01";
                        temp.m_fScale *= 1.5f;
                        temp.m_fAlpha = 0.75f;
                        temp.m_fAlpha = 1f;
                    }
                    else if (i == 1)
                    {
                        temp.m_sTexture = "Smoke03";
                        temp.m_fAlpha = 0.8f;
                        temp.m_fAlpha = 1f;
                    }
                    else
                    {
                        
                        temp.m_sTexture = "Smoke03";
                        temp.m_fScale *= 0.8f;
                        temp.m_fAlpha = 0.7f;
                        temp.m_fAlpha = 1f;
                    }

                    // The cloud is inserted at index 0, ahead of every particle already in
                    // lParticles, whereas other effects append.
                    lParticles.Insert(0, temp);
                }
            }
            else if (p_sType == "Levelup First Flap")
            {
                // Six white Feather particles with an alpha trigger of 60 and a scale multiple of
                // 1.
                for (int i = 0; i < 6; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 60.0f;
                    temp.m_fAlphaMultiple = 0.95f;
                    // The spin is 0.005, 0.01 or 0.015, then a coin flip below may negate it.
                    temp.m_fRotationSpeed = 0.005f * (randomizer.Next(3) + 1);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.8f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1f;
                    temp.m_fAccelerationTrigger = 5f;
                    temp.m_fAcceleration = 0.96f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;
                    if (randomizer.Next(2) == 0)
                    {
                        temp.m_fRotationSpeed *= -1;
                    }

                    // Index 0 moves at 0.1 with the scale times 1.3. Indices 1 and 2 move at 1,
                    // and indices 3 to 5 move at 1.3 with the scale times 0.8.
                    if (i == 0)
                    {
                        temp.m_sTexture = "Feather";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Feather";
                    }
                    else
                    {
                        temp.m_sTexture = "Feather";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
            else if (p_sType == "Levelup Second Flap")
            {
                // Compared with the first flap, this uses an alpha trigger of 80, a slower spin of
                // 0.002 to 0.006, a base scale of 0.9 to 1.0, a base speed of 1.6 (2.08 for
                // indices 3 to 5) and an acceleration trigger of 7.
                for (int i = 0; i < 6; i++)
                {
                    Particle temp = new Particle();

                    temp.m_v2Position = new Vector2(p_v2Position.X - 2 + randomizer.Next(5), p_v2Position.Y - 2 + randomizer.Next(5));
                    temp.m_sBehaviour = "Minion Death Explosion";

                    temp.m_fAlphaTrigger = 80.0f;
                    temp.m_fAlphaMultiple = 0.95f;
                    temp.m_fRotationSpeed = 0.002f * (randomizer.Next(3) + 1);
                    temp.m_fScaleTrigger = 0f;
                    temp.m_fScale = 0.9f + 0.05f * randomizer.Next(3);
                    temp.m_fScaleMultiple = 1f;
                    temp.m_sRotationDirection = "Left";
                    temp.m_fTimeToExist = 300;
                    temp.m_fVelocity = 1.6f;
                    temp.m_fAccelerationTrigger = 7f;
                    temp.m_fAcceleration = 0.95f;
                    temp.m_v2Direction = new Vector2((float)randomizer.NextDouble() * 2.0f - 1.0f, (float)randomizer.NextDouble() * 2.0f - 1.0f);
                    temp.m_v2Direction.Normalize();
                    temp.m_cColor = Color.White;
                    if (randomizer.Next(2) == 0)
                    {
                        temp.m_fRotationSpeed *= -1;
                    }

                    if (i == 0)
                    {
                        temp.m_sTexture = "Feather";
                        temp.m_fVelocity = 0.1f;
                        temp.m_fScale *= 1.3f;
                    }
                    else if (i < 3)
                    {
                        temp.m_sTexture = "Feather";
                    }
                    else
                    {
                        temp.m_sTexture = "Feather";
                        temp.m_fVelocity *= 1.3f;
                        temp.m_fScale *= 0.8f;
                    }

                    lParticles.Add(temp);
                }
            }
        }
    }
}
