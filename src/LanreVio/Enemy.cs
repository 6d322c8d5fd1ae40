using UnityEngine;
using LanreVio.State;

namespace LanreVio
{
    /// <summary>
    /// A class that handles everything enemy-related
    /// </summary>
    [RequireComponent(typeof(AudioSource), typeof(CapsuleCollider2D))]
    public class Enemy : MonoBehaviour, IPauseable
    {
        #region Exposed Variables
        // General settings
        [SerializeField]
        protected float detectionRange = 3.0f;
        /// <summary>
        /// Half-width in world units of the capsule trigger and the radius sprite scale; OnValidate
        /// sets the trigger to detectionRange * 2 wide by detectionRange tall, so 3 gives a 6 x 3
        /// capsule.
        /// </summary>
        [SerializeField]
        protected float killRange = 0.25f;
        [SerializeField]
        protected float killSpeed = 50.0f;
        [SerializeField]
        protected int baseScoreReward = 1000;

        // Patrol settings
        [Header("Patrol: ")]
        [SerializeField]
        protected bool isPatrolling = false;
        [SerializeField]
        protected float patrolSpeed = 1.0f;
        /// <summary>
        /// Seconds handed to the patrol state through PauseDuration.
        /// </summary>
        [SerializeField]
        protected float pauseDuration = 1.0f;
        /// <summary>
        /// World-space positions, not local offsets, since the gizmos draw them directly.
        /// OnValidate forces at least two entries while patrolling and nulls the array otherwise.
        /// </summary>
        [SerializeField]
        protected Vector2[] patrolNodes = null;
        /// <summary>
        /// Exposed for the states through DetectionMask.
        /// </summary>
        [SerializeField]
        protected LayerMask detectionMask;

        [Header("Audio: ")]
        [SerializeField]
        protected AudioClip alertSound;
        [SerializeField]
        protected AudioClip attackSound;
        [SerializeField]
        protected AudioClip deathSound;

        [Header("References: ")]
        [SerializeField]
        protected Animator animator;
        [SerializeField]
        protected GameObject detectionRadiusObj;
        [SerializeField]
        protected GameObject alertMarkObj;
        [SerializeField]
        protected GameObject sliceFXObj;
        [SerializeField]
        protected GameObject gibsGameObject;
        [SerializeField]
        protected SpriteRenderer sprite;
        #endregion

        #region Hidden Varaibles
        // General
        protected bool isPaused = false;

        // Components
        protected AudioSource audioSource;
        /// <summary>
        /// Filled lazily by DetectionTrigger, which picks the first CapsuleCollider2D marked as a
        /// trigger. A non-trigger capsule on the same object is skipped.
        /// </summary>
        protected CapsuleCollider2D detectionTrigger;
        /// <summary>
        /// May be null for enemies that are not marked targets, because Start fetches it with
        /// GetComponent and never checks the result.
        /// </summary>
        protected KillTarget killTarget;

        // State management
        protected StateMachine<Enemy> stateMachine;
        /// <summary>
        /// Every state is built in Start with this enemy as owner. They are exposed so states can
        /// switch to one another through StateMachine.ChangeState.
        /// </summary>
        protected IdleState idle;
        protected AlertState alert;
        protected KillState kill;
        protected EnemyDeathState death;
        protected PatrolState patrol;
        #endregion

        #region Properties
        // Exposed Variable Properties /////////////////////////////////////////
        public float DetectionRange { get { return detectionRange; } }
        public float KillRange { get { return killRange; } }
        public float KillSpeed { get { return killSpeed; } }
        public int BaseScoreReward { get { return baseScoreReward; } }

        public float PatrolSpeed { get { return patrolSpeed; } }
        public float PauseDuration { get { return pauseDuration; } }
        public Vector2[] PatrolNodes { get { return patrolNodes; } }
        public LayerMask DetectionMask { get { return detectionMask; } }

        public AudioClip AlertSound { get { return alertSound; } }
        public AudioClip AttackSound { get { return attackSound; } }
        public AudioClip DeathSound { get { return deathSound; } }

        public Animator Animator { get { return animator; } }
        public GameObject DetectionRadiusObj { get { return detectionRadiusObj; } }
        public GameObject AlertMarkerObj { get { return alertMarkObj; } }
        public GameObject SliceFXObj { get { return sliceFXObj; } }
        public GameObject GibsGameObject { get { return gibsGameObject; } }

        public StateMachine<Enemy> StateMachine { get { return stateMachine; } }
        public SpriteRenderer Sprite { get { return sprite; } }

        // Non-exposed Variable Properties /////////////////////////////////////
        public AudioSource AudioSource
        {
            // Lazily caches the AudioSource. RequireComponent should guarantee one, so the null
            // branch only logs and returns null, and callers still have to cope with that.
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
                    Debug.LogError("Enemy DOES NOT contain an audio source!", gameObject);
                    return null;
                }
            }
        }
        public CapsuleCollider2D DetectionTrigger
        {
            // Unity's overloaded bool test also treats a destroyed collider as missing, so a stale
            // cache is searched again.
            get
            {
                // Return the cached CapsuleCollider trigger
                if (detectionTrigger)
                {
                    return detectionTrigger;
                }
                // If there is no cached CapsuleCollider trigger, search for one
                else
                {
                    // Cache all of the existing CapsuleCollider components
                    CapsuleCollider2D[] colliders = GetComponents<CapsuleCollider2D>();

                    // Iterate through all cached colliders
                    for (int i = 0; i < colliders.Length; ++i)
                    {
                        // Return the first valid trigger
                        if (colliders[i].isTrigger)
                        {
                            // Caches the first trigger capsule only; with several trigger
                            // capsules, component order decides which one is resized by
                            // OnValidate.
                            detectionTrigger = colliders[i];
                            return detectionTrigger;
                        }
                    }

                    // If there is no valid CapsuleCollider trigger, return null and log an error
                    Debug.LogError("Enemy DOES NOT contain a collider trigger!", gameObject);
                    return null;
                }
            }
        }
        public KillTarget KillTarget { get { return killTarget; } }

        public IdleState Idle { get { return idle; } }
        public AlertState Alert { get { return alert; } }
        public KillState Kill { get { return kill; } }
        public EnemyDeathState Death { get { return death; } }
        public PatrolState Patrol { get { return patrol; } }
        #endregion

        #region Methods
        // Unity built-in functions ////////////////////////////////////////////
        /// <summary>
        /// Start is called before the first frame update.
        /// </summary>
        private void Start()
        {
            // Initialize cached variables
            detectionTrigger = DetectionTrigger;
            // Reads through the DetectionTrigger property so the cache is filled even if
            // OnValidate never ran in a build.
            killTarget = GetComponent<KillTarget>();

            // Initialize state machine and states
            stateMachine = new StateMachine<Enemy>(this);
            idle = new IdleState(this);
            alert = new AlertState(this);
            kill = new KillState(this);
            death = new EnemyDeathState(this);
            patrol = new PatrolState(this);
            // The initial state is fixed here; changing isPatrolling at runtime has no effect
            // after Start.
            if (isPatrolling)
            {
                stateMachine.ChangeState(patrol);
            }
            else
            {
                stateMachine.ChangeState(idle);
            }
        }

        /// <summary>
        /// Update is called once per frame.
        /// </summary>
        private void Update()
        {
            // Update the state machine if the player is not paused.
            if(!isPaused)
            {
                // Trigger callbacks below are forwarded even while paused; only Update is gated.
                stateMachine.Update();
            }
        }

        /// <summary>
        /// Called on Frst Damage collision enter.
        /// </summary>
        /// <param name="collision"></param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            stateMachine.OnTriggerEnter2D(collision);
        }

        /// <summary>
        /// Called every the frame damage collision occurs.
        /// </summary>
        /// <param name="collision"></param>
        private void OnTriggerStay2D(Collider2D collision)
        {
            stateMachine.OnTriggerStay2D(collision);
        }

        /// <summary>
        /// Runs in the editor whenever a value changes, and also on load. It resizes the trigger
        /// and the radius visual so they follow detectionRange.
        /// </summary>
        private void OnValidate()
        {
            detectionTrigger = DetectionTrigger;
            // Update the detection collider size; a newly added enemy has no trigger capsule or
            // radius object yet
            if (detectionTrigger)
                detectionTrigger.size = new Vector2(detectionRange * 2, detectionRange);
            // The Z scale is 0 because only the 2D footprint matters for the sprite.
            if (detectionRadiusObj)
                detectionRadiusObj.transform.localScale = new Vector3(detectionRange, detectionRange, 0);

            // Add two patrol nodes if there are none and this is a patroller
            if (isPatrolling && patrolNodes.Length < 2)
                patrolNodes = new Vector2[2];
            // Remove all the patrol nodes if it is no longer a patroller
            else if (!isPatrolling && patrolNodes.Length != 0)
                patrolNodes = null;
        }

        /// <summary>
        /// Draws a closed loop through the patrol nodes. The index-based drawing relies on
        /// OnValidate having kept at least two nodes.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            // Draw the paths if this is a patroller
            if (isPatrolling)
            {
                // Set the correct color
                Gizmos.color = Color.cyan;

                // Draw the path between each node
                for (int i = 0; i < patrolNodes.Length; i++)
                {
                    // Visualize the node with the android icon
                    Gizmos.DrawIcon(patrolNodes[i], "BuildSettings.Android.Small");

                    // Draw a line between the current and the next node as long
                    // as it is the first node or not the last node
                    if (i == 0 || i != patrolNodes.Length - 1)
                        Gizmos.DrawLine(patrolNodes[i], patrolNodes[i + 1]);
                    // Connect the last node with the first node to form a circle
                    else
                        Gizmos.DrawLine(patrolNodes[i], patrolNodes[0]);
                }
            }
        }

        /// <summary>
        /// Stops the state machine and freezes the body and slice-effect animators in place. Audio
        /// and physics are not touched here.
        /// </summary>
        public void Pause()
        {
            // Pause the idle state, pause gameplay
            isPaused = true;

            // Pause anything in the manager that needs pausing (animator)
            animator.enabled = false;
            sliceFXObj.GetComponent<Animator>().enabled = false;
        }

        /// <summary>
        /// Must mirror Pause exactly so both animators resume together.
        /// </summary>
        public void Unpause()
        {
            // Unpause the idle state, unpause gameplay
            isPaused = false;

            // Unpause anything in the manager that needs pausing (animator)
            animator.enabled = true;
            sliceFXObj.GetComponent<Animator>().enabled = true;
        }
        #endregion
    }
}
