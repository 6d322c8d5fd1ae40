using UnityEngine;
using UnityEngine.SceneManagement;
using LanreVio.Options;

namespace LanreVio
{
    /// <summary>
    /// Class to manage transitions of music
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicManager : MonoBehaviour, IPauseable
    {

        #region Variables
        /// <summary>
        /// The first instance to wake becomes the persistent one. Later copies from reloaded scenes
        /// destroy themselves.
        /// </summary>
        public static MusicManager Ref;

        [Header("Volumes: ")]
        [SerializeField]
        [Range(0f, 1f)]
        float pausedVolume = 0.3f;
        [SerializeField]
        [Range(0f, 1f)]
        float unPausedVolume = 0.6f;

        [Header("Music: ")]
        [SerializeField]
        AudioClip mainMenuMusic;
        [SerializeField]
        AudioClip levelMusic;
        [SerializeField]
        bool mute;

        private AudioSource audioSource;
        #endregion

        #region Methods
        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        void Awake()
        {
            // Read before the duplicate check, so even an instance about to be destroyed reads the
            // saved options.
            LanreVioOptions options = new LanreVioOptions();

            if (Ref == null)
            {
                Ref = this;
            }
            else
            { 
                // Destroy is deferred, so the duplicate stops here and never sets a clip or plays.
                Destroy(gameObject); 
                return;
            }

            DontDestroyOnLoad(gameObject);

            //get components
            audioSource = GetComponent<AudioSource>();

            // Music keeps playing through AudioListener.pause, which is why pausing lowers the
            // volume instead.
            audioSource.ignoreListenerPause = true;
            audioSource.loop = true;

            // The options value overrides the serialized mute flag on every launch.
            mute = options.Music ? false : true;

            //play music
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audioSource.clip = mainMenuMusic;
                audioSource.volume = unPausedVolume;

                if (!mute)
                {
                    audioSource.Play();
                }
            }
        }

        /// <summary>
        /// Conditions for chaning of music to a specific level
        /// </summary>
        /// <param name="level">Index of level</param>
        private void OnLevelWasLoaded(int level)
        {
            // A duplicate still gets this message in the frame it destroys itself; only Ref plays.
            if (Ref != this)
                return;

            // Clip comparisons avoid restarting a track that is already playing when moving
            // between scenes that share it.
            if (level == 0 && audioSource.clip != mainMenuMusic)
            {
                audioSource.clip = mainMenuMusic;
                if (!mute)
                {
                    audioSource.Play();
                }
            }
            else if (level != 0 && audioSource.clip != levelMusic)
            {
                audioSource.clip = levelMusic;
                if (!mute)
                {
                    audioSource.Play();
                }
            }
        }
        
        public void Pause()
        {
            Debug.Log("Paused");
            audioSource.volume = pausedVolume;
        }

        public void Unpause()
        {
            Debug.Log("Unpaused");
            audioSource.volume = unPausedVolume;
        }

        /// <summary>
        /// Stop rather than Pause, so unmuting restarts the current clip from the beginning.
        /// </summary>
        public void Mute()
        {
            mute = true;
            audioSource.Stop();
        }

        public void Unmute()
        {
            mute = false;
            audioSource.Play();
        }
        #endregion
    }
}
