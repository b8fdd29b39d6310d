/*
 * Wraps an XACT audio engine. The full constructor looks up the audio categories, loads the voice
 * banks and creates the title music and ambient cues. The bool constructor only sets bInitFailed,
 * and every public method checks that flag first, so the game can call any method when there is no
 * audio. Music changes go through SwitchMusic, which either stops the old cue or keeps it in
 * cPreviousMusicCue for a crossfade. NextInPlaylist maps playlist entries to background tracks
 * through SwitchMusic. StartGame recreates the ambient loops and starts them silent, and EndGame
 * stops them.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace Dwarves
{
    public class SoundSystem
    {
        /// <summary>
        /// These names mirror the four Fx AudioCategory fields below.
        /// </summary>
        public enum SoundCategory
        {
            GroundLevelSounds, MidLevelSounds, HighMidLevelSounds, TopLevelSounds
        }
        public AudioCategory Music;
        public AudioCategory GroundMusic;
        public AudioCategory GroundLevelSounds;
        public AudioCategory MidLevelSounds;
        public AudioCategory HighMidLevelSounds;
        public AudioCategory TopLevelSounds;
        public AudioCategory VoiceSounds;

        public float fMasterVolume;
        public float fMusicVolume;
        public float fFxVolume;
        public float fVoiceVolume;
        public float fMusicVolumeMod = 1, fMusicVolumeModTarget = 1;

        public float fMusicTargetVolume;
        public bool bMusicTargetVolumeChange;

        /// <summary>
        /// aiBgThemePlaylist has five slots, each holding a theme index that NextInPlaylist maps to
        /// a track. The array starts all zero, so a playlist that is never filled plays BkgMusic02
        /// every time.
        /// </summary>
        public int iNumberOfBgThemes = 3;
        public int[] aiBgThemePlaylist = new int[5];
        /// <summary>
        /// iPlaylistPos is the next slot to play, and NextInPlaylist wraps it back to 0 once it
        /// reaches the array length.
        /// </summary>
        public int iPlaylistPos = 0;
        public int iBgThemeCooldown = 0;

        public Cue cMusicCue;
        public Cue cGroundMusicCue;
        public Cue cWarningCue;
        /// <summary>
        /// During a crossfade this holds the outgoing track, while cMusicCue already holds the
        /// incoming one.
        /// </summary>
        public Cue cPreviousMusicCue;
        public Cue cGUICue;
        public Cue cWindCue;
        public Cue cVoiceCue;


        public Cue cLavaSizzle;
        public Cue cWaterFlow;
        public Cue cWaterAmbience;
        public Cue cBaseBuildAmbience;

        public bool bInitFailed = false;

        /// <summary>
        /// SwitchMusic sets fCrossFade to 0.01 when it starts a crossfade, and PlayWarning sets
        /// fFadeIn to 30.
        /// </summary>
        public float fCrossFade = 0;
        public float fFadeIn = 0;
        public bool bWarningPlaying = false;
        public bool bPlayWarnings;

        public bool bPlayVoices = true;

        public AudioEngine audioEngine;
        public SoundBank soundBank;
        public WaveBank waveBank;
        public WaveBank voiceWaveBank;
        public SoundBank voiceSoundBank;

        public float fTrueWaterDistance = 1000,
            fTrueFloodDistance = 1000,
            fTrueLavaDistance = 1000,
            fTrueBaseBuildDistance = 1000,
            fWaterDistance = 1000,
            fFloodDistance = 1000,
            fLavaDistance = 1000,
            fBaseBuildDistance = 1000;

        /// <summary>
        /// Whatever bFailed holds, this constructor sets bInitFailed and leaves every bank,
        /// category and cue null. The early return in each method is what keeps those nulls from
        /// being touched.
        /// </summary>
        public SoundSystem(bool bFailed)
        {
            bInitFailed = true;
        }

        public SoundSystem(AudioEngine engine, SoundBank soundBank, WaveBank waveBank)
        {
            Music = engine.GetCategory("Music");
            GroundMusic = engine.GetCategory("GroundMusic");

            GroundLevelSounds = engine.GetCategory("GroundLevelFx");
            MidLevelSounds = engine.GetCategory("MidLevelFx");
            HighMidLevelSounds = engine.GetCategory("HighMidLevelFx");
            TopLevelSounds = engine.GetCategory("TopLevelFx");
            VoiceSounds = engine.GetCategory("Voice");

            audioEngine = engine;
            this.soundBank = soundBank;
            this.waveBank = waveBank;

            // The voice banks are loaded here from fixed content paths rather than passed in, and
            // voice cues are fetched only from voiceSoundBank.
            this.voiceWaveBank = new WaveBank(this.audioEngine, "Content/Sound/VoiceWaveBank.xwb");
            this.voiceSoundBank = new SoundBank(this.audioEngine, "Content/Sound/VoiceSoundBank.xsb");

            //Initializing all cues now, to avoid allocating memory during gameplay.
            //Music Cues.
            cMusicCue = soundBank.GetCue("TitleMusicX");

            // These ambient cues are created but not played here; StartGame replaces them with
            // fresh ones.
            cLavaSizzle = soundBank.GetCue("LavaSizzle");
            cWaterFlow = soundBank.GetCue("WaterFlood");
            cWaterAmbience = soundBank.GetCue("WaterAmbient");
            cBaseBuildAmbience = soundBank.GetCue("BaseBuild");
            cWindCue = soundBank.GetCue("AmbientWind");
        }

        /// <summary>
        /// Only stores the target and raises bMusicTargetVolumeChange; no volume changes here.
        /// </summary>
        public void ChangeMusicTargetVolume(float p_fTargetVolume)
        {
            if (bInitFailed)
                return;

            bMusicTargetVolumeChange = true;
            fMusicTargetVolume = p_fTargetVolume;
        }

        public void SwitchMusic(string p_sMusicToSwitchTo, string p_sFadeOptions)
        {
            if (bInitFailed)
                return;

            // The full constructor always creates cMusicCue, and every branch below replaces it
            // with a new cue, so it stays non-null.
            if (cMusicCue.IsPlaying)
            {
                // Any fade option other than the exact string CrossFade takes the hard-stop
                // branch.
                if (p_sFadeOptions == "CrossFade")
                {
                    // The new cue starts at Volume 0 and the previous one at 1, so the mix begins
                    // entirely on the old track.
                    fCrossFade = 0.01f;

                    cPreviousMusicCue = cMusicCue;

                    cMusicCue = soundBank.GetCue(p_sMusicToSwitchTo);
                    cMusicCue.Play();

                    cPreviousMusicCue.SetVariable("Volume", 1);
                    cMusicCue.SetVariable("Volume", 0);
                }
                else
                {
                    // AsAuthored lets the old cue end the way it was authored instead of cutting
                    // it off at once.
                    cMusicCue.Stop(AudioStopOptions.AsAuthored);
                    cMusicCue = soundBank.GetCue(p_sMusicToSwitchTo);
                    cMusicCue.SetVariable("Volume", 1);
                    cMusicCue.Play();
                }
            }
            else
            {
                cMusicCue = soundBank.GetCue(p_sMusicToSwitchTo);
                cMusicCue.SetVariable("Volume", 1);
                cMusicCue.Play();
            }
        }

        public void NextInPlaylist()
        {
            if (bInitFailed)
                return;

            // The position wraps before the read, so the index stays inside the array. For
            // example, after the fifth slot iPlaylistPos is 5, so the next call plays slot 0.
            if (iPlaylistPos >= aiBgThemePlaylist.Length)
                iPlaylistPos = 0;

            // Values 0 to 4 map to BkgMusic02 through BkgMusic06. Any other value plays nothing,
            // but the position still advances.
            if (aiBgThemePlaylist[iPlaylistPos] == 0)
                SwitchMusic("BkgMusic02", "None");
            else if (aiBgThemePlaylist[iPlaylistPos] == 1)
                SwitchMusic("BkgMusic03", "None");
            else if (aiBgThemePlaylist[iPlaylistPos] == 2)
                SwitchMusic("BkgMusic04", "None");
            else if (aiBgThemePlaylist[iPlaylistPos] == 3)
                SwitchMusic("BkgMusic05", "None");
            else if (aiBgThemePlaylist[iPlaylistPos] == 4)
                SwitchMusic("BkgMusic06", "None");

            iPlaylistPos++;
        }

        public void PlayWarning(string p_sWarningToPlay)
        {
            if (bInitFailed)
                return;

            // bPlayWarnings defaults to false, so no warning plays until it is set.
            if (!bPlayWarnings)
                return;

            // Each call fetches a new cue, so cWarningCue refers only to the latest warning.
            cWarningCue = soundBank.GetCue(p_sWarningToPlay);
            cWarningCue.Play();
            bWarningPlaying = true;
            fFadeIn = 30;
        }

        public void PlayInterfaceSound(string p_sSoundToPlay)
        {
            if (bInitFailed)
                return;

            cGUICue = soundBank.GetCue(p_sSoundToPlay);
            cGUICue.Play();
        }
        /// <summary>
        /// A failed system reports a voice as playing; with no voice cue created yet, it reports
        /// false.
        /// </summary>
        public bool IsPlayingVoice()
        {
            if (bInitFailed)
                return true;

            if (cVoiceCue == null)
                return false;
            else
                return cVoiceCue.IsPlaying;
        }

        public void PlayVoiceCue(string p_sVoiceCueToPlay)
        {
            if (bInitFailed)
                return;

            // Voices are skipped when they are turned off or the cue name is empty.
            if (!bPlayVoices || p_sVoiceCueToPlay == "")
                return;

            cVoiceCue = voiceSoundBank.GetCue(p_sVoiceCueToPlay);

            cVoiceCue.Play();
        }
        public void InterruptVoiceCue()
        {
            if (bInitFailed)
                return;

            if (cVoiceCue == null)
                return;

            cVoiceCue.Stop(AudioStopOptions.Immediate);
        }

        public void PlaySound(string p_sSoundToPlay)
        {
            if (bInitFailed)
                return;

            // PlayCue keeps no reference, so a sound started here can't be stopped or queried
            // later.
            soundBank.PlayCue(p_sSoundToPlay);
        }

        public void StartGame()
        {
            if (bInitFailed)
                return;

            // Stopping the old loops before replacing them keeps a repeated StartGame call from
            // leaving earlier loops running with no reference to them.
            if (cLavaSizzle.IsPlaying)
                cLavaSizzle.Stop(AudioStopOptions.Immediate);
            if (cWaterFlow.IsPlaying)
                cWaterFlow.Stop(AudioStopOptions.Immediate);
            if (cWaterAmbience.IsPlaying)
                cWaterAmbience.Stop(AudioStopOptions.Immediate);
            if (cBaseBuildAmbience.IsPlaying)
                cBaseBuildAmbience.Stop(AudioStopOptions.Immediate);
            if (cWindCue.IsPlaying)
                cWindCue.Stop(AudioStopOptions.Immediate);

            // Fresh cues are fetched because an XACT cue that has been stopped can't be played
            // again.
            cLavaSizzle = soundBank.GetCue("LavaSizzle");
            cWaterFlow = soundBank.GetCue("WaterFlood");
            cWaterAmbience = soundBank.GetCue("WaterAmbient");
            cBaseBuildAmbience = soundBank.GetCue("BaseBuild");
            cWindCue = soundBank.GetCue("AmbientWind");

            // Each loop starts playing at Volume 0, so it runs silently until that variable is
            // raised.
            cLavaSizzle.SetVariable("Volume", 0);
            cLavaSizzle.Play();

            cWaterFlow.SetVariable("Volume", 0);
            cWaterFlow.Play();

            cWaterAmbience.SetVariable("Volume", 0);
            cWaterAmbience.Play();

            cBaseBuildAmbience.SetVariable("Volume", 0);
            cBaseBuildAmbience.Play();

            cWindCue.SetVariable("Volume", 0);
            cWindCue.Play();
        }
        public void EndGame()
        {
            if (bInitFailed)
                return;

            // Unlike StartGame, this makes no IsPlaying check and stops each cue whatever its
            // state.
            cLavaSizzle.Stop(AudioStopOptions.Immediate);
            cWaterFlow.Stop(AudioStopOptions.Immediate);
            cWaterAmbience.Stop(AudioStopOptions.Immediate);
            cBaseBuildAmbience.Stop(AudioStopOptions.Immediate);
            cWindCue.Stop(AudioStopOptions.Immediate);
        }
    }
}
