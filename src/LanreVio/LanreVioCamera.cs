using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Working Camera class
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class LanreVioCamera : MonoBehaviour, IPauseable
    {
        #region Variables
        private bool isPaused = false;

        [SerializeField]
        private float targetReachtime = 0.2f;
        /// <summary>
        /// Fraction of the remaining gap to black closed each frame, so the fade speed depends on
        /// frame rate. At 0.5 a white flash is about 1/8 white after 3 frames.
        /// </summary>
        private float flashLerp = 0.5f;

        private float shakeAmount = 0.0f;
        private float shakeDuration = 0.0f;
        private float punchDuration = 0.0f;
        private Vector3 punchTargetDirection = Vector3.zero;
        /// <summary>
        /// Z of -10 keeps the camera in front of the 2D scene; it is reapplied every frame.
        /// </summary>
        private Vector3 targetPos = new Vector3(0, 0, -10);
        private Vector3 velocity = Vector3.zero;

        public static LanreVioCamera CameraRef;

        private float setSize;
        #endregion

        #region Methods
        private void Start()
        {
            // A saved "Sound" preference of 0 silences all audio by disabling the listener.
            if (PlayerPrefs.GetInt("Sound", 1) == 0)
                GetComponent<AudioListener>().enabled = false;

            // A duplicate camera destroys itself, but Destroy is deferred, so this frame still
            // runs on it.
            if (!CameraRef)
            {
                CameraRef = this;
            }
            else
            {
                Destroy(gameObject);
            }
            
            // Stored as the landscape size; portrait screens divide by aspect below so the
            // horizontal view stays the same.
            setSize = Camera.main.orthographicSize;
        }

        private void Update()
        {
            // Update aiming assistance and screenshake if game is not paused
            if (!isPaused)
            {
                // Reset target pos to current state
                targetPos = (Player.PlayerRef.transform.position) + new Vector3(0, 0, -10);

                // SCREENSHAKE CODE /////////////////////////////////////////
                if (shakeDuration > 0)
                {
                    // The offset is added after the previous SmoothDamp, and SmoothDamp then pulls
                    // it back, so shake is jitter around the target rather than drift.
                    transform.position += (Vector3)UnityEngine.Random.insideUnitCircle * shakeAmount;
                    shakeDuration -= Time.deltaTime;
                }
                // If it reaches 0 then reset shake amount
                else
                {
                    // Shake sizes add up across calls while shaking and are only cleared here once
                    // the duration runs out.
                    shakeAmount = 0;
                }

                // Screen Punch Code  ///////////////////////////////////////
                // If below 0 then do nothing as screen punch has taken effect
                if (punchDuration > 0)
                {
                    // Punch though updating target position
                    targetPos += punchTargetDirection;

                    punchDuration -= Time.deltaTime;
                }

                // Flash code  /////////////////////////////////////////////
                if (Camera.main.backgroundColor != Color.black)
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, Color.black, flashLerp);
                }

                // AIM ASSIST CODE  //////////////////////////////////////////
                // If in the ready state, move the camera in the direction of the aimerVector
                if (Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Ready)
                {
                    // If we are aiming past the dead zone then lead the camera towards the aim
                    if(Player.PlayerRef.Ready.AimVector.magnitude > Player.PlayerRef.Ready.DeadZone)
                    {
                        // 0.333 is the aim assist strength
                        targetPos += (Vector3)Player.PlayerRef.Ready.AimVector.normalized * Player.PlayerRef.Distance * 0.333f;
                    }
                }
                
                // Reaches the target position after targetReachtime seconds via SmoothDamp
                transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, targetReachtime);
            }

            // Zoom is changed even while paused so rotating the device still reframes the view.
            if (Screen.width > Screen.height)
            {
                Camera.main.orthographicSize = setSize;
            }
            else
            {
                Camera.main.orthographicSize = setSize / Camera.main.aspect;
            }
        }

        /// <summary>
        /// Flashes camera colors whenever called
        /// </summary>
        /// <param name="color">Color for camera to set to</param>
        /// <param name="fadeLerpAmount">Speed to lerp back to black</param>
        public void Flash(Color color, float fadeLerpAmount)
        {
            Camera.main.backgroundColor = color;
            flashLerp = fadeLerpAmount;
        }

        /// <summary>
        /// Whenever called freezeframes the player.
        /// </summary>
        /// <param name="time"></param>
        public void Freeze(float time)
        {
            // The "FreezeFrame" preference scales the freeze, so 0 turns hit-stops off. The
            // coroutine runs on this camera, so destroying the camera cuts it short.
            StartCoroutine(LevelManager.Ref.FreezeForSeconds(time * PlayerPrefs.GetFloat("FreezeFrame", 1f)));
        }

        /// <summary>
        /// Camera punch is a push of the camera in a specific direction
        /// </summary>
        /// <param name="direction">Direction of the punch</param>
        /// <param name="amount">How far the punch travels</param>
        /// <param name="duration">How long the punch lasts</param>
        public void Punch(Vector2 direction, float amount, float duration)
        {
            // The "ScreenShake" preference scales punches too. A new punch replaces the current
            // one instead of adding to it.
            punchTargetDirection = direction.normalized * amount * PlayerPrefs.GetFloat("ScreenShake", 1f);
            punchDuration = duration;
        }

        /// <summary>
        /// Called to shake the camera.
        /// </summary>
        /// <param name="amount">How much the camera will shake</param>
        /// <param name="duration">How long the camera will shake</param>
        public void Shake(float amount, float duration)
        {
            shakeAmount += amount * PlayerPrefs.GetFloat("ScreenShake", 1f);
            // Duration is replaced, not added, while the size adds up, so rapid hits shake harder
            // without shaking longer.
            shakeDuration = duration;
        }

        /// <summary>
        /// Called when the game is paused
        /// </summary>
        public void Pause()
        {
            // Pause the camera
            isPaused = true;
        }

        /// <summary>
        /// Called when the game is unpaused
        /// </summary>
        public void Unpause()
        {
            // Unpause the camera
            isPaused = false;
        }
        #endregion
    }
}
