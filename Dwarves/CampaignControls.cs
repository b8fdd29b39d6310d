/*
 * Holds the campaign state of a mission in public fields that other code reads and writes: mission
 * number, progress counters, quest log, speech playback state, info bubble and a camera target.
 * RestartLevel resets only the mission part of it, so the mission number, tutorial flag, speech
 * fields and lost-axe flags keep their values. SetSpeech records which speech id is active, while
 * the speech data itself comes from the dictionary handed to the constructor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public class CampaignControls
    {
        public bool bCampaignActive = false;
        public int iMission;
        public bool bInTutorial = false;
        public List<Quest> lxQuestLog = new List<Quest>();
        public bool bLostThreeAxe = false;
        public bool bLostTwoAxe = false;
        public bool bDisableOutpostDwarfbuy = false;

        public bool bHoverSoundOff = false;

        //Timing for "cutscene" events.
        public int iTimer = 0;
        public int iMissionProgress = 0;

        public int iVoicedByCreditTimer = -1;

        public bool bInSpeech = false;
        public string sSpeechID;
        public int iSpeechProgress = 0;
        public int iPopUpCounter = 0;
        public bool bPlayVoice = true;

        public bool bRemoveControl = false;
        public int iWinLoseSelect = 0;
        public int iWinLoseChoise = 0;

        public int iAxesThisMission = 0;

        public string sInfoBubbleCodexPath = "";
        public Texture2D txInfoBubble = null;
        public bool bInfoCloseHover = false;
        public bool bInfoCloseDown = false;

        public Dictionary<string, Speech> dxSpeeches = new Dictionary<string, Speech>();

        public CameraTarget xCameraTarget = new CameraTarget();
        /// <summary>
        /// Clears mission progress, the quest log, the timer, the control lock and the info bubble,
        /// and replaces the camera target.
        /// </summary>
        public void RestartLevel()
        {

            iMissionProgress = 0;

            lxQuestLog.Clear();

            iTimer = 0;
            bRemoveControl = false;

            txInfoBubble = null;

            // A fresh CameraTarget has bInPosition true, so no camera move is pending after a
            // restart.
            xCameraTarget = new CameraTarget();
        }

        /// <summary>
        /// Setting the id, the flag and a zero progress together restarts the speech from its first
        /// step, even if the same id was already active.
        /// </summary>
        public void SetSpeech(string p_sSpeechID)
        {
            sSpeechID = p_sSpeechID;
            bInSpeech = true;
            iSpeechProgress = 0;
        }

        public CampaignControls(Dictionary<string, Speech> p_dxSpeeches)
        {
            // The passed dictionary replaces the empty one created by the field initializer.
            dxSpeeches = p_dxSpeeches;
        }
    }

    public class CameraTarget
    {
        public Vector2 v2TargetPosition;
        public float fVelocity;
        public float fZoomSpeed;
        public float fTargetZoom;
        public bool bInPosition = true;
    }
}
