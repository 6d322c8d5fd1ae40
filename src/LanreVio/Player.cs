/*
 * Drives the player character through a generic state machine that Start builds with ready, dash
 * and death states; Start makes ready the first state. Each frame Update forwards to the machine
 * unless paused, while collision callbacks are forwarded to it with no pause check. The static
 * PlayerRef points to the first Player to run Awake, which lets other objects reach the player.
 * Public properties expose tuning values, dash results, visuals and audio clips to the code that
 * uses them. Update also drives an on-screen alert meter from the list of alerted enemies, and it
 * does so even while paused.
 */
using System.Collections.Generic;
using UnityEngine;
using LanreVio.State;

namespace LanreVio
{
    /// <summary>
    /// A class that handles everything player-related
    /// </summary>
    [RequireComponent(typeof(AudioSource), typeof(CapsuleCollider2D), typeof(LineRenderer))]
    public class Player : MonoBehaviour, IPauseable
    {
        #region Variables
        /// <summary>
        /// Set by Pause and cleared by Unpause; it gates only the state machine update, not
        /// collision forwarding or the alert meter.
        /// </summary>
        private bool isPaused = false;

        /// <summary>
        /// Exposed read/write through HasInput; nothing in this class reads it, so its effect
        /// depends on the code that checks the property.
        /// </summary>
        private bool hasInput = true;

        /// <summary>
        /// Distance also scales the camera's aim lead, which adds a third of it along the aim
        /// direction; with the default 2 the target shifts by about 0.67 units.
        /// </summary>
        [Header("Dash properties: ")]
        [SerializeField]
        private float distance = 2.0f;
        [SerializeField]
        private float forgivenessAngle = 30.0f;
        [SerializeField]
        private float speed = 10.0f;
        [SerializeField]
        private float deacceleration = 0.0f;
        [SerializeField]
        private float minWallCheckLength = 0.2f;
        [SerializeField]
        private float wallCheckOffset = 0.05f;
        /// <summary>
        /// These three are not serialized; they start as zero vectors and change only through their
        /// public setters.
        /// </summary>
        private Vector2 direction;
        private Vector2 hitNormal = Vector2.zero;
        private Vector2 hitPoint = Vector2.zero;
        [SerializeField]
        private float angle = 0.0f;
        [SerializeField]
        private LayerMask dashThrougMask;
        [SerializeField]
        private LayerMask wallMask;

        /// <summary>
        /// Both aim sprites are disabled in Start, so whatever shows them has to enable them again.
        /// </summary>
        [Header("Aiming line properties: ")]
        [SerializeField]
        private SpriteRenderer aimLine;
        [SerializeField]
        private SpriteRenderer aimLineEnd;

        /// <summary>
        /// The hurt box is described by an offset from the player's origin and a size; neither is
        /// used in this class.
        /// </summary>
        [Header("Hurt box properties: ")]
        [SerializeField]
        [Tooltip("Offset from player origin")]
        private Vector2 offset;
        [SerializeField]
        private Vector2 size;

        /// <summary>
        /// Divisor for the alert meter fill in Update.
        /// </summary>
        [Header("Grace Timer: ")]
        [SerializeField]
        private float duration;

        [Header("References: ")]
        [SerializeField]
        private Animator animator;
        /// <summary>
        /// Start overwrites this with GetComponent, so any Inspector assignment is replaced by the
        /// first CapsuleCollider2D on this object.
        /// </summary>
        [SerializeField]
        private CapsuleCollider2D coll;
        /// <summary>
        /// Shown only while at least one enemy is alerted; Update sets its fill every frame.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Image alertMeter;


        [Header("Controls: ")]
        [SerializeField]
        private Controls controls = Controls.Flick;

        /// <summary>
        /// Created empty in Start and handed out by reference through AlertedEnemies, so additions
        /// and removals made by other code change the meter directly; it is null until Start runs.
        /// </summary>
        private List<Enemy> alertedEnemies;
        /// <summary>
        /// Later Players leave this untouched; LanreVioCamera, LaserWall and PitFall reach the
        /// player through it.
        /// </summary>
        public static Player PlayerRef;

        [Header("Audio: ")]
        [SerializeField]
        private AudioClip dashSound;
        [SerializeField]
        private AudioClip deathSound;
        [SerializeField]
        private AudioClip hitSound;
        /// <summary>
        /// Filled lazily by the AudioSource property rather than in Start.
        /// </summary>
        private AudioSource audioSource;

        // State machine
        private LanreVio.State.StateMachine<Player> stateMachine;
        /// <summary>
        /// Each state receives this Player in its constructor and is created once in Start;
        /// comparisons such as CurrentState == Ready in the camera and pit code depend on these
        /// being the same instances.
        /// </summary>
        private LanreVio.State.ReadyState ready;
        private LanreVio.State.DashState dash;
        private LanreVio.State.PlayerDeathState death;
        #endregion

        #region Properties
        // Exposed Variable Properties /////////////////////////////////////////
        public bool HasInput {
            get { return hasInput; }
            set { hasInput = value; }
        }
        public float Distance { get { return distance; } }
        public float ForgivenessAngle { get { return forgivenessAngle; } }
        public float Speed { 
            get { return speed; } 
            set { speed = value; } 
        }
        public float Deacceleration {
            get { return deacceleration; }
            set { deacceleration = value; } 
        }
        public Vector2 Direction { 
            get { return direction; }
            set { direction = value; } 
        }
        public Vector2 HitNormal { 
            get { return hitNormal; }
            set { hitNormal = value; } 
        }
        public Vector2 HitPoint { 
            get { return hitPoint; }
            set { hitPoint = value; } 
        }
        public SpriteRenderer AimLine {
            get { return aimLine; }
            set { aimLine = value; } 
        }
        public SpriteRenderer AimLineEnd {
            get { return aimLineEnd; }
            set { aimLineEnd = value; } 
        }
        public Vector2 Offset {
            get { return offset; }
            set { offset = value; } 
        }
        public Vector2 Size {
            get { return size; }
            set { size = value; } 
        }
        public float Angle {
            get { return angle; }
            set { angle = value; } 
        }
        public float MinWallCheckLength {
            get { return minWallCheckLength; }
            set { minWallCheckLength = value; }
        }
        public float WallCheckOffset {
            get { return wallCheckOffset; }
            set { wallCheckOffset = value; }
        }
        public LayerMask DashThrougMasK {
            get { return dashThrougMask; }
            set { dashThrougMask = value; } 
        }
        public LayerMask WallMask {
            get { return wallMask; }
            set { wallMask = value; } 
        }
        public Animator Animator { get { return animator; } }
        public CapsuleCollider2D Coll { 
            get { return coll; }
            set { coll = value; } 
        }
        public float Duration { get { return duration; }  set { duration = value; } }
        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Enemy> AlertedEnemies { get { return alertedEnemies; } }

        // State Machine /////////////////////////////////////////
        public LanreVio.State.StateMachine<Player> StateMachine { get { return stateMachine; } }
        public LanreVio.State.ReadyState Ready { get { return ready; } }
        public LanreVio.State.DashState Dash { get { return dash; } }
        public LanreVio.State.PlayerDeathState Death { get { return death; } }

        // Controls
        public Controls GetControls { get { return controls; } set { controls = value; } }

        // Audio
        public AudioClip DashSound { get { return dashSound; } set { dashSound = value; } }
        public AudioClip DeathSound { get { return deathSound; } set { deathSound = value; } }
        public AudioClip HitSound { get { return hitSound; } set { hitSound = value; } }

        // Non-exposed Variable Properties /////////////////////////////////////
        public AudioSource AudioSource
        {
            // Caches the first successful lookup; if no AudioSource is found, it logs an error and
            // returns null, and the next call tries the lookup again because the cache is still
            // empty.
            get
            {
                // Return the cached AudioSource
                if (audioSource)
                {
                    return audioSource;
                }
                // If there is no cached AudioSorce check for one on the object
                else
                {
                    audioSource = GetComponent<AudioSource>();

                    // If there is an AudioSource return it
                    if (audioSource)
                    {
                        return audioSource;
                    }

                    // If there is no AudioSource return null and log an error
                    Debug.LogError("Player DOES NOT contain an audio source!", gameObject);
                    return null;
                }
            }
        }
        #endregion

        #region Methods
        // Unity built-in functions ////////////////////////////////////////////
        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            // Set the static reference to the first player
            if (PlayerRef == null)
                PlayerRef = this;
        }

        /// <summary>
        /// Start is called before the first frame update.
        /// </summary>
        private void Start()
        {
            // Initialize state machine and states
            stateMachine = new StateMachine<Player>(this);
            // The states are constructed before ChangeState so that the machine has a built ready
            // state to enter.
            ready = new ReadyState(this);
            dash = new DashState(this);
            death = new PlayerDeathState(this);

            coll = GetComponent<CapsuleCollider2D>();
            
            // Set the inital state to the ready state 
            // (ie. make the player ready to dash at start)
            stateMachine.ChangeState(ready);

            // Created after the ready state is entered, so anything that uses AlertedEnemies
            // during that first entry sees null.
            alertedEnemies = new List<Enemy>();

            // Aim visuals start hidden.
            AimLine.enabled = false;
            AimLineEnd.enabled = false;
        }

        /// <summary>
        /// Update is called once per frame.
        /// </summary>
        private void Update()
        {
            // Update the state machine if the player is not paused.
            if (!isPaused)
            {
                // Skipped while paused, but the alert meter below still refreshes every frame.
                stateMachine.Update();
            }
           
                // Check if ANY enemies are alerted and update the grace timer
                if (alertedEnemies.Count > 0)
                {
                    alertMeter.gameObject.SetActive(true);
                // The two subtractions cancel, leaving grace divided by duration, read only from
                // the first alerted enemy; for example, a grace of 0.5 with a duration of 2 fills
                // a quarter of the meter.
                alertMeter.fillAmount = 1.0f - (1.0f - (alertedEnemies[0].Alert.EnemyGrace / duration));
                }
                else
                {
                    alertMeter.gameObject.SetActive(false);
                    alertMeter.fillAmount = 1.0f;
                }
        }
        
        /// <summary>
        /// Called on collisions
        /// </summary>
        /// <param name="collision"></param>
        public void OnCollisionEnter2D(Collision2D collision)
        {
            // Forwarded even while paused, since no pause check is made here; the current state
            // decides what the contact means.
            stateMachine.OnCollisionEnter2D(collision);
        }
        
        /// <summary>
        /// Called whole on collision
        /// </summary>
        /// <param name="collision"></param>
        public void OnCollisionStay2D(Collision2D collision)
        {
            // The same forwarding for every frame of continued contact, again without a pause
            // check.
            stateMachine.OnCollisionStay2D(collision);
        }

        /// <summary>
        /// IPauseable entry point; it only stops the state machine update and does not touch the
        /// animator or any Rigidbody.
        /// </summary>
        public void Pause()
        {
            // Pause the player
            isPaused = true;
        }

        /// <summary>
        /// Restores the state machine update; the alert meter never stopped.
        /// </summary>
        public void Unpause()
        {
            // Unpause the player
            isPaused = false;
        }
        #endregion
    }
}
