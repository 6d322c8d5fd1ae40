/*
 * Default enemy state that waits for line of sight to the player. Entry starts the Idle animation
 * at a random normalized time so enemies sharing a clip play out of step. While the player is
 * inside the enemy's trigger, each enter and stay event casts a ray toward the player, and a first
 * hit tagged Player marks the player as spotted. UpdateState moves to the alert state only once
 * the player has been spotted and is in the Ready state. Leaving the state hides the detection
 * radius object.
 */
using UnityEngine;

namespace LanreVio.State
{
    public class IdleState : State<Enemy>
    {
        /// <summary>
        /// Nothing in this class clears the flag, so once set the switch to alert only waits for
        /// the player to be in Ready.
        /// </summary>
        bool playerSpotted = false;

        public IdleState(Enemy owner) : base(owner) { }

        public override void EnterState()
        {
            Owner.Animator.Play("Idle", -1, Random.Range(0f, 1f));
        }

        public override void UpdateState()
        {
            if (playerSpotted && Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Ready)
                Owner.StateMachine.ChangeState(Owner.Alert);
        }

        public override void ExitState()
        {
            Owner.DetectionRadiusObj.SetActive(false);
        }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject == Player.PlayerRef.gameObject)
            {
                // The ray stops at the first collider in DetectionMask, so an obstacle in that
                // mask between enemy and player blocks the sighting; a player farther than
                // DetectionRange gives no hit at all.
                RaycastHit2D hit = Physics2D.Raycast(Owner.transform.position, collision.gameObject.transform.position - Owner.transform.position, Owner.DetectionRange, Owner.DetectionMask);
                // Drawn only in the editor's Scene view, always at full DetectionRange length
                // regardless of what the ray hit.
                Debug.DrawLine(Owner.transform.position, Owner.transform.position + (collision.gameObject.transform.position - Owner.transform.position).normalized * Owner.DetectionRange);
                if (hit)
                {
                    if (hit.collider.tag == "Player")
                        playerSpotted = true;
                }
            }
        }

        /// <summary>
        /// Repeats the enter check on each physics step, so a player who stays in the trigger and
        /// then steps out from cover is still seen.
        /// </summary>
        public override void OnTriggerStay2D(Collider2D collision)
        {
            if (collision.gameObject == Player.PlayerRef.gameObject)
            {
                RaycastHit2D hit = Physics2D.Raycast(Owner.transform.position, collision.gameObject.transform.position - Owner.transform.position, Owner.DetectionRange, Owner.DetectionMask);
                Debug.DrawLine(Owner.transform.position, Owner.transform.position + (collision.gameObject.transform.position - Owner.transform.position).normalized * Owner.DetectionRange);
                if (hit)
                {
                    if (hit.collider.tag == "Player")
                        playerSpotted = true;
                }
            }
        }

        public override void OnCollisionStay2D(Collision2D collision) { }
    }
}
