/*
 * Drives the game's audio each update from camera zoom, game state and nearby terrain.
 * UpdateSoundSystem copies the option volumes into xSoundSystem and calls
 * SoundSystem_DetermineWaterLavaDistance to find the nearest water and lava tiles around the view.
 * It eases the smoothed distances toward those values, turns them into ambience cue volumes, then
 * picks the music behavior for the current game state and sets each sound category's volume. The
 * scan also stores recCurrentScreen, which SoundSystem_PlaySound uses to drop positional sounds
 * outside the scanned area or at zoom levels where their layer is muted.
 * SoundSystem_RandomizePlaylist fills and shuffles the background theme order.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
#endregion
using GameState = Dwarves.GameStateFade.GameState;
namespace Dwarves {
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game {
        #region Sound System
        /// <summary>
        /// Returns early when iGameState is -10 or audio init failed, so no cue or category volume
        /// is touched in those cases.
        /// </summary>
        private void UpdateSoundSystem() {
            // Check if we want to even bother
            if (iGameState == -10)
                return;

            // Initialized correctly?
            if (xSoundSystem.bInitFailed)
                return;

            // Make sure we have up to date volumes
            xSoundSystem.fMusicVolume = xOptions.m_fMusicVolume;
            xSoundSystem.fFxVolume = xOptions.m_fFxVolume;
            // Voice is held to 80% of its option value, so a voice option of 1.0 gives 0.8.
            xSoundSystem.fVoiceVolume = xOptions.m_fVoiceVolume * 0.8f;
            xSoundSystem.fMasterVolume = xOptions.m_fMasterVolume;
            xSoundSystem.bPlayWarnings = xOptions.m_bPlayWarningTunes;

            // Handles Master Volume
            // -----------------------------------
            // -----------------------------------
            float fVolumeMod = xSoundSystem.fMasterVolume;
            // Per-category multipliers start at 1; the game-state switch lowers some of them, then
            // each is scaled by master and its option volume near the end.
            float fVolumeMod_Music = 1;
            float fVolumeMod_Top = 1;
            float fVolumeMod_Mid = 1;
            float fVolumeMod_HighMid = 1;
            float fVolumeMod_Ground = 1;
            float fVolumeMod_Voice = 1;

            // Update local environment
            if (xSoundSystem.fFxVolume > 0) {

                // Wind only sounds below zoom 0.5 and the value is not clamped, e.g. fZoom 0.35
                // gives (0.5-0.35)/0.15 = 1 and fZoom 0.2 gives 2.
                float fWindVolume = 0;

                // Wind
                // ----------
                if (fZoom < 0.5f)
                    fWindVolume = (0.5f - fZoom) / 0.15f;
                xSoundSystem.cWindCue.SetVariable("Volume", fWindVolume);

                // Water and Lava
                // ----------
                SoundSystem_DetermineWaterLavaDistance();

                // Smoothed distances snap down at once when a source gets closer but drift back
                // out by 0.4 tiles per update, so the sound fades instead of cutting off when the
                // source leaves view; flood, base build, lava and water all follow this rule.
                if (xSoundSystem.fTrueFloodDistance <= xSoundSystem.fFloodDistance) {
                    xSoundSystem.fFloodDistance = xSoundSystem.fTrueFloodDistance;
                }
                else {
                    xSoundSystem.fFloodDistance += 0.4f;
                }

                if (xSoundSystem.fTrueBaseBuildDistance <= xSoundSystem.fBaseBuildDistance) {
                    xSoundSystem.fBaseBuildDistance = xSoundSystem.fTrueBaseBuildDistance;
                }
                else {
                    xSoundSystem.fBaseBuildDistance += 0.4f;
                }

                if (xSoundSystem.fTrueLavaDistance <= xSoundSystem.fLavaDistance) {
                    xSoundSystem.fLavaDistance = xSoundSystem.fTrueLavaDistance;
                }
                else {
                    xSoundSystem.fLavaDistance += 0.4f;
                }

                if (xSoundSystem.fTrueWaterDistance <= xSoundSystem.fWaterDistance) {
                    xSoundSystem.fWaterDistance = xSoundSystem.fTrueWaterDistance;
                }
                else {
                    xSoundSystem.fWaterDistance += 0.4f;
                }

                // Water
                float fWaterVolume = (1 - xSoundSystem.fWaterDistance * ciBlockWidth / fZoom / screenWidth);
                // The tile distance is turned into pixels and divided by the screen width at this
                // zoom, giving 0 at the camera and 1 a screen width away; the 1.5 gain reaches
                // full volume within a third of a screen. E.g. fraction 0.2 gives 0.8*1.5 = 1.2,
                // clamped to 1; fraction 0.95 gives 0.075, below 0.1, so silent.
                fWaterVolume *= 1.5f;
                if (fWaterVolume > 1)
                    fWaterVolume = 1;
                else if (fWaterVolume < 0.1f)
                    fWaterVolume = 0;

                xSoundSystem.cWaterAmbience.SetVariable("Volume", fWaterVolume);

                // Lava
                float fLavaVolume = (1 - xSoundSystem.fLavaDistance * ciBlockWidth / fZoom / screenWidth);
                // Same curve as water, driven by the smoothed lava distance.
                fLavaVolume *= 1.5f;
                if (fLavaVolume > 1)
                    fLavaVolume = 1;
                else if (fLavaVolume < 0.1f)
                    fLavaVolume = 0;

                xSoundSystem.cLavaSizzle.SetVariable("Volume", fLavaVolume);

                // Flood
                float fFloodVolume = (1 - (xSoundSystem.fFloodDistance * ciBlockWidth / fZoom / screenWidth) / 2.5f);
                // Flood divides the screen fraction by 2.5 so it carries farther, with a smaller
                // 1.1 gain; e.g. fraction 1 gives (1-0.4)*1.1 = 0.66.
                fFloodVolume *= 1.1f;
                if (fFloodVolume > 1)
                    fFloodVolume = 1;
                else if (fFloodVolume < 0.1f)
                    fFloodVolume = 0;

                xSoundSystem.cWaterFlow.SetVariable("Volume", fFloodVolume);


                // BaseBuild
                float fBaseBuildVolume = (1 - xSoundSystem.fBaseBuildDistance * ciBlockWidth / fZoom / screenWidth);
                fBaseBuildVolume *= 1.5f;
                if (fBaseBuildVolume > 1)
                    fBaseBuildVolume = 1;
                else if (fBaseBuildVolume < 0.1f)
                    fBaseBuildVolume = 0;

                xSoundSystem.cBaseBuildAmbience.SetVariable("Volume", fBaseBuildVolume);
            }

            // Music
            // ----------
            if (xSoundSystem.fMusicVolumeMod < xSoundSystem.fMusicVolumeModTarget) {
                // fMusicVolumeMod moves 0.01 per update toward fMusicVolumeModTarget and is
                // clamped so it never overshoots; going from 0 to a target of 1 takes 100 updates.
                xSoundSystem.fMusicVolumeMod += 0.01f;

                if (xSoundSystem.fMusicVolumeMod > xSoundSystem.fMusicVolumeModTarget)
                    xSoundSystem.fMusicVolumeMod = xSoundSystem.fMusicVolumeModTarget;
            }
            else if (xSoundSystem.fMusicVolumeMod > xSoundSystem.fMusicVolumeModTarget) {
                xSoundSystem.fMusicVolumeMod -= 0.01f;

                if (xSoundSystem.fMusicVolumeMod < xSoundSystem.fMusicVolumeModTarget)
                    xSoundSystem.fMusicVolumeMod = xSoundSystem.fMusicVolumeModTarget;
            }

            // Title and any unlisted state use a fixed 0.75 music level and leave the effect
            // layers at 1; only Game and Paused apply zoom-based layer levels.
            switch (iGameState) {
                case (int)GameState.Title:
                    // Title music
                    if (xSoundSystem.cMusicCue.IsStopped) {
                        // Restarts the title theme whenever the current music cue has stopped.
                        xSoundSystem.SwitchMusic("TitleMusicX", "None");
                    }
                    fVolumeMod_Music = 0.75f;
                    break;
                case (int)GameState.Game:
                case (int)GameState.Paused:
                    if (xSoundSystem.cMusicCue.IsStopped) {
                        // Cooldown between playing themes
                        xSoundSystem.iBgThemeCooldown--;
                        // While the music is stopped the cooldown counts down once per update;
                        // when it reaches 0 the next playlist theme starts and the cooldown resets
                        // to 600 (10 * 60) updates.
                        if (xSoundSystem.iBgThemeCooldown <= 0) {
                            xSoundSystem.iBgThemeCooldown = 10 * 60;
                            xSoundSystem.NextInPlaylist();
                        }
                    }

                    // Music gets quieter as zoom rises: fZoom 1 gives 0.7, fZoom 0.5 gives 0.85.
                    // Skipped while a warning plays, since the warning branch below sets the
                    // level.
                    if (!xSoundSystem.bWarningPlaying)
                        fVolumeMod_Music = 1 - fZoom * 0.3f;

                    // Ground layer is silent at zoom 0.5 or below and rises linearly to 1 at zoom
                    // 1; e.g. fZoom 0.75 gives 1 - 0.25*2 = 0.5.
                    if (fZoom <= 0.5f)
                        fVolumeMod_Ground = 0;
                    else
                        fVolumeMod_Ground = 1 - (1 - fZoom) * 2f;

                    // Mid layer cuts out at zoom 0.4 or below; e.g. fZoom 0.7 gives 1 - 0.3*1.66 =
                    // 0.502.
                    if (fZoom <= 0.4f)
                        fVolumeMod_Mid = 0;
                    else
                        fVolumeMod_Mid = 1 - (1 - fZoom) * 1.66f;
                    
                    // High-mid layer never cuts out; fZoom 0.5 gives 1 - 0.5*0.3 = 0.85.
                    fVolumeMod_HighMid = 1 - (1 - fZoom) * 0.3f;

                    // Checks for crossfading
                    if (xSoundSystem.fCrossFade > 0) {
                        // A positive fCrossFade advances 0.01 per update, fading the previous cue
                        // out and the current cue in over about 100 updates; at 1 the previous cue
                        // stops, the new cue is pinned at full volume and fCrossFade returns to 0,
                        // which ends the fade.
                        xSoundSystem.fCrossFade += 0.01f;

                        xSoundSystem.cPreviousMusicCue.SetVariable("Volume", 1 - xSoundSystem.fCrossFade);
                        xSoundSystem.cMusicCue.SetVariable("Volume", xSoundSystem.fCrossFade);
                        if (xSoundSystem.fCrossFade >= 1) {
                            xSoundSystem.fCrossFade = 0;
                            xSoundSystem.cPreviousMusicCue.Stop(AudioStopOptions.AsAuthored);
                            xSoundSystem.cMusicCue.SetVariable("Volume", 1);
                        }
                    }

                    // Check if done playing warning
                    if (xSoundSystem.bWarningPlaying) {
                        // Music is muted while the warning cue is still playing.
                        fVolumeMod_Music = 0;

                        // After the warning stops, music returns as fFadeIn counts down: with
                        // fFadeIn 30 the ramp factor is (60-60)/60 = 0 and with 1 it is 58/60,
                        // times 0.6 and the zoom factor; once fFadeIn reaches 0 bWarningPlaying
                        // clears and the normal zoom-based level applies.
                        if (xSoundSystem.cWarningCue.IsStopped) {
                            // Prepare to fade into normal music again
                            fVolumeMod_Music = 0.6f * ((60 - xSoundSystem.fFadeIn * 2) / 60) * (1 - fZoom * 0.3f);
                            xSoundSystem.fFadeIn--;

                            // Warning finished, start playing music again
                            if (xSoundSystem.fFadeIn == 0)
                                xSoundSystem.bWarningPlaying = false;
                        }
                    }
                    break;
                default:
                    fVolumeMod_Music = 0.75f;
                    break;
            }


            // Each local multiplier is combined with master and its option volume, and music also
            // takes the smoothed fMusicVolumeMod; e.g. in game at zoom 0.5 with master 0.8, music
            // 0.5 and mod 1 this gives 0.85*0.8*0.5 = 0.34.
            fVolumeMod_Music *= fVolumeMod * xSoundSystem.fMusicVolume * xSoundSystem.fMusicVolumeMod;
            // Top layer keeps multiplier 1 in every state; its zoom cut-off is applied per sound
            // in SoundSystem_PlaySound instead.
            fVolumeMod_Top *= fVolumeMod * xSoundSystem.fFxVolume;
            fVolumeMod_Mid *= fVolumeMod * xSoundSystem.fFxVolume;
            fVolumeMod_HighMid *= fVolumeMod * xSoundSystem.fFxVolume;
            fVolumeMod_Ground *= fVolumeMod * xSoundSystem.fFxVolume;
            fVolumeMod_Voice *= fVolumeMod * xSoundSystem.fVoiceVolume;

            // Update volumes
            // ----------
            xSoundSystem.Music.SetVolume(fVolumeMod_Music);
            xSoundSystem.VoiceSounds.SetVolume(fVolumeMod_Voice);
            xSoundSystem.TopLevelSounds.SetVolume(fVolumeMod_Top);
            xSoundSystem.MidLevelSounds.SetVolume(fVolumeMod_Mid);
            xSoundSystem.GroundLevelSounds.SetVolume(fVolumeMod_Ground);
            xSoundSystem.HighMidLevelSounds.SetVolume(fVolumeMod_HighMid);
        }

        /// <summary>
        /// Scans a square of tiles around the view and stores the distance, in tiles from the
        /// camera center, of the nearest water and lava tile without an overlay into
        /// fTrueWaterDistance and fTrueLavaDistance. With none found the value stays 10000, which
        /// drives the matching volume to 0. Also sets recCurrentScreen as a side effect.
        /// </summary>
        private void SoundSystem_DetermineWaterLavaDistance() {
            Vector2 v2Camera;
            Vector2 v2Offset;
            float fTemp;
            float fSmallestLavaDistance = 10000;
            float fSmallestWaterDistance = 10000;
            int iStartX, iStartY;
            int iEndX, iEndY;

            // Keep location of camera/ViewPort
            v2Camera = v2ViewPort / ciBlockWidth;
            // Determine TileMap offset
            v2Offset = new Vector2(v2ViewPort.X - (screenWidth / fZoom / 2), v2ViewPort.Y - (screenWidth / fZoom / 2));

            // Determine absolute position of map within screen
            iStartX = (int)(v2Offset.X / ciBlockWidth) - 20;
            iStartY = (int)(v2Offset.Y / ciBlockWidth) - 20;

            // The scan starts 20 tiles above and left of the view offset and extends screenWidth /
            // ciBlockWidth / fZoom tiles plus 20 past it on both axes, using screen width for
            // both.
            iEndX = iStartX = (int)(v2Offset.X / ciBlockWidth) - 20;
            iEndY = iStartY = (int)(v2Offset.Y / ciBlockWidth) - 20;

            int iBoundaryX = (int)(iEndX + (screenWidth / ciBlockWidth / fZoom) + 20);
            int iBoundaryY = (int)(iEndY + (screenWidth / ciBlockWidth / fZoom) + 20);

            // X and Y hold the start tile and Width and Height hold the end tile, and
            // SoundSystem_PlaySound compares against them as edges, not sizes.
            recCurrentScreen = new Rectangle(iEndX, iEndY, iBoundaryX, iBoundaryY);

            // Scan the map
            // ============
            while (iEndY < iStartY + (screenWidth / ciBlockWidth / fZoom) + 20) {
                // The cursor advances before each tile is read and wraps to the next row on
                // passing the row end or map width; negative coordinates are clamped to 0, so edge
                // tiles may be read more than once, which does not change the minimum.
                iEndX++;
                if (iEndX >= iStartX + (screenWidth / ciBlockWidth / fZoom) + 20) {
                    iEndY++;
                    iEndX = iStartX;
                }
                if (iEndX >= playFieldWidth) {
                    iEndY++;
                    iEndX = iStartX;
                }
                if (iEndY >= playFieldHeight)
                    break;
                if (iEndX < 0)
                    iEndX = 0;
                if (iEndY < 0)
                    iEndY = 0;

                // Tiles with any overlay value are skipped, and water takes precedence over lava
                // on the same tile.
                if (abyGameMapOverlay[iEndX, iEndY] > 0)
                    continue;

                if (abyGameMapWater[iEndX, iEndY] > 0) {
                    fTemp = Vector2.Distance(new Vector2(iEndX, iEndY), v2Camera);

                    if (fSmallestWaterDistance > fTemp)
                        fSmallestWaterDistance = fTemp;
                }
                else if (abyGameMapLava[iEndX, iEndY] > 0) {
                    fTemp = Vector2.Distance(new Vector2(iEndX, iEndY), v2Camera);

                    if (fSmallestLavaDistance > fTemp)
                        fSmallestLavaDistance = fTemp;
                }
            }

            xSoundSystem.fTrueWaterDistance = fSmallestWaterDistance;
            xSoundSystem.fTrueLavaDistance = fSmallestLavaDistance;
        }

        /// <summary>
        /// Plays a sound bank cue only when the location lies inside recCurrentScreen from the last
        /// scan and its layer is audible at this zoom: top-level needs fZoom 0.5 or more and
        /// mid-level 0.4 or more, matching the layer cut-offs in UpdateSoundSystem. v2Location is
        /// compared directly against those tile bounds.
        /// </summary>
        private void SoundSystem_PlaySound(Vector2 v2Location, string sSound, SoundSystem.SoundCategory eSoundCategory) {
            if (xSoundSystem.bInitFailed)
                return;

            // Are we in our zone
            if (v2Location.X < recCurrentScreen.X ||
                v2Location.X > recCurrentScreen.Width ||
                v2Location.Y < recCurrentScreen.Y ||
                v2Location.Y > recCurrentScreen.Height)
                return;

            // Still want this sound?
            if (eSoundCategory == SoundSystem.SoundCategory.TopLevelSounds && fZoom < 0.5f)
                return;

            if (eSoundCategory == SoundSystem.SoundCategory.MidLevelSounds && fZoom < 0.4f)
                return;

            xSoundSystem.soundBank.PlayCue(sSound);
        }

        void SoundSystem_RandomizePlaylist() {
            if (xSoundSystem.bInitFailed)
                return;

            // Fills the playlist with 0 to Length-1, then swaps each slot with one picked at
            // random from the whole array, so the result keeps every index exactly once in a new
            // order.
            for (int i = 0; i < xSoundSystem.aiBgThemePlaylist.Length; i++)
                xSoundSystem.aiBgThemePlaylist[i] = i;

            int j = 0;
            for (int i = 0; i < xSoundSystem.aiBgThemePlaylist.Length; i++) {
                int x = randomizer.Next(xSoundSystem.aiBgThemePlaylist.Length);

                j = xSoundSystem.aiBgThemePlaylist[x];
                xSoundSystem.aiBgThemePlaylist[x] = xSoundSystem.aiBgThemePlaylist[i];
                xSoundSystem.aiBgThemePlaylist[i] = j;
            }
        }
        #endregion
    }
}
