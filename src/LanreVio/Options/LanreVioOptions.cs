/*
 * Keeps the player's settings (sound, music, screen shake, freeze frame and control scheme) in
 * PlayerPrefs and keeps them in step with the options menu widgets. Each property reads and writes
 * its own PlayerPrefs key, so values persist between sessions without any field of their own.
 * GetOptions copies the stored values into the toggles, sliders and dropdown. The Music setter
 * also mutes or unmutes the music at once. SaveControls stores the dropdown choice and re-enters
 * the player's Ready state so the new scheme takes effect.
 */
using UnityEngine.UI;
using UnityEngine;

namespace LanreVio.Options
{
    public class LanreVioOptions : MonoBehaviour
    {
        [Header("References: ")]

        [SerializeField] Toggle soundToggle;
        /// <summary>
        /// Stored as an int where 0 means off and any other value means on; a missing key reads as
        /// 1, so sound starts enabled.
        /// </summary>
        public bool Sound
        {
            get
            {
                if (PlayerPrefs.GetInt("Sound", 1) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt("Sound", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("Sound", 0);
                }
            }
        }

        [SerializeField] Toggle musicToggle;
        /// <summary>
        /// Same 0/1 encoding and default as Sound, but the setter also mutes or unmutes
        /// MusicManager.Ref right away, so that instance must exist whenever this is set.
        /// </summary>
        public bool Music
        {
            get
            {
                if (PlayerPrefs.GetInt("Music", 1) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt("Music", 1);
                    MusicManager.Ref.Unmute();
                }
                else
                {
                    PlayerPrefs.SetInt("Music", 0);
                    MusicManager.Ref.Mute();
                }
            }
        }

        [SerializeField] Slider shakeSlider;
        /// <summary>
        /// The setter clamps to 0..1, so 1.5 is stored as 1 and -0.2 as 0; the getter returns the
        /// stored value, defaulting to 1.
        /// </summary>
        public float ScreenShake { get => PlayerPrefs.GetFloat("ScreenShake", 1); set => PlayerPrefs.SetFloat("ScreenShake", Mathf.Clamp(value, 0, 1)); }

        [SerializeField] Slider freezeSlider;
        /// <summary>
        /// Same clamp and default as ScreenShake, under its own key.
        /// </summary>
        public float FreezeFrame { get => PlayerPrefs.GetFloat("FreezeFrame", 1); set => PlayerPrefs.SetFloat("FreezeFrame", Mathf.Clamp(value, 0, 1)); }

        [SerializeField] Dropdown controlDropdown;
        /// <summary>
        /// Stored as given with no range check; defaults to 0 when nothing is saved.
        /// </summary>
        public int ControlScheme { get => PlayerPrefs.GetInt("ControlScheme", 0); set => PlayerPrefs.SetInt("ControlScheme", value); }
        /// <summary>
        /// Reads the dropdown directly instead of going through ControlScheme; the player is
        /// re-entered into Ready only if a player exists and is already in Ready.
        /// </summary>
        public void SaveControls()
        {
            PlayerPrefs.SetInt("ControlScheme", controlDropdown.value);

            // Updates current player state
            if (Player.PlayerRef != null && Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Ready)
                Player.PlayerRef.StateMachine.ChangeState(Player.PlayerRef.Ready);
        }

        /// <summary>
        /// Needs a camera tagged MainCamera that carries an AudioListener; the listener follows the
        /// saved Sound value.
        /// </summary>
        public void UpdateSoundListener()
        {
            if (Sound)
            {
                Camera.main.GetComponent<AudioListener>().enabled = true;
            }
            else
            {
                Camera.main.GetComponent<AudioListener>().enabled = false;
            }
        }

        /// <summary>
        /// Unity widgets raise their change events when isOn or value is assigned, so any handler
        /// wired to these widgets also runs during this refresh.
        /// </summary>
        public void GetOptions()
        {
            soundToggle.isOn = Sound;
            musicToggle.isOn = Music;
            shakeSlider.value = ScreenShake;
            freezeSlider.value = FreezeFrame;
            controlDropdown.value = ControlScheme;
        }
    }
}
