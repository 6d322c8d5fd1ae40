/*
 * Moves an enemy back and forth between its patrol nodes, pausing at each one, and hands control
 * to the alert state once the player has been seen. The trigger callbacks run a line-of-sight
 * raycast and set a flag. UpdateState reads that flag every frame and also drives movement and the
 * wait timer. EnterState must run first so that the target node and the walk animation are set.
 */
using UnityEngine;

namespace LanreVio.State
{
    public class PatrolState : State<Enemy>
    {
        private float waitTime;
        private int targetNode;
        private bool isWaiting = false;
        private bool playerSpotted = false;

        public PatrolState(Enemy owner) : base(owner) { }

        public override void EnterState()
        {
            // Patrol starts by heading to the second node, so PatrolNodes needs at least two
            // entries.
            targetNode = 1;

            if (Owner.PatrolNodes[targetNode].x > Owner.transform.position.x)
            {
                // A random normalized start time keeps enemies that share this animation from
                // stepping in sync.
                Owner.Animator.Play("WalkRight", -1, Random.Range(0f, 1f));
            }
            else
            {
                Owner.Animator.Play("WalkLeft", -1, Random.Range(0f, 1f));
            }
        }

        public override void UpdateState()
        {
            Vector2 position = Owner.transform.position;

            // Check StateMachine of player
            if (playerSpotted)
            {
                // Nothing in this class clears playerSpotted, so after a sighting the switch to
                // alert happens on the first frame the player's state machine is in Ready.
                if (Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Ready)
                {
                    Owner.StateMachine.ChangeState(Owner.Alert);
                }
            }

            if (isWaiting)
            {
                if (waitTime <= 0)
                {
                    isWaiting = false;
                    // The index wraps after the last node. With three nodes, the order is 1, 2, 0,
                    // 1 and so on.
                    if (targetNode == Owner.PatrolNodes.Length - 1)
                    {
                        targetNode = 0;
                    }
                    else
                    {
                        targetNode++;
                    }

                    // Facing depends only on x. When the x values are equal, WalkLeft plays.
                    if (Owner.PatrolNodes[targetNode].x > Owner.transform.position.x)
                    {
                        Owner.Animator.Play("WalkRight", -1, Random.Range(0f, 1f));
                    }
                    else
                    {
                        Owner.Animator.Play("WalkLeft", -1, Random.Range(0f, 1f));
                    }
                }
                else
                {
                    waitTime -= Time.deltaTime;
                }
            }
            else
            {
                // Once the remaining distance is within one step, MoveTowards returns the target
                // itself, so this comparison eventually succeeds.
                if (Owner.PatrolNodes[targetNode] != position)
                {
                    // The step is speed times frame time. At speed 2 and a 0.02-second frame, the
                    // enemy moves 0.04 units.
                    Owner.transform.position = Vector2.MoveTowards(position, Owner.PatrolNodes[targetNode], Owner.PatrolSpeed * Time.deltaTime);
                }
                else
                {
                    isWaiting = true;
                    waitTime = Owner.PauseDuration;
                    Owner.Animator.Play("Idle", -1, Random.Range(0f, 1f));
                }
            }
        }

        public override void ExitState()
        {
            // Turns off the detection radius object when the enemy leaves this state.
            Owner.DetectionRadiusObj.SetActive(false);
        }

        public override void OnCollisionEnter2D(Collision2D collision)
        {
        }

        public override void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject == Player.PlayerRef.gameObject)
            {
                // The ray is aimed at the player, capped at DetectionRange and filtered by
                // DetectionMask. The player counts as spotted only when the first collider hit
                // carries the Player tag, meaning nothing on the mask lies between them.
                RaycastHit2D hit = Physics2D.Raycast(Owner.transform.position, collision.gameObject.transform.position - Owner.transform.position, Owner.DetectionRange, Owner.DetectionMask);
                Debug.DrawLine(Owner.transform.position, Owner.transform.position + (collision.gameObject.transform.position - Owner.transform.position).normalized * Owner.DetectionRange);

                if (hit)
                {
                    if (hit.collider.tag == "Player")
                    {
                        playerSpotted = true;
                    }
                }
            }
        }

        public override void OnTriggerStay2D(Collider2D collision)
        {
            // Repeats the line-of-sight check on every physics step while the player stays inside
            // the trigger.
            if (collision.gameObject == Player.PlayerRef.gameObject)
            {
                RaycastHit2D hit = Physics2D.Raycast(Owner.transform.position, collision.gameObject.transform.position - Owner.transform.position, Owner.DetectionRange, Owner.DetectionMask);
                Debug.DrawLine(Owner.transform.position, Owner.transform.position + (collision.gameObject.transform.position - Owner.transform.position).normalized * Owner.DetectionRange);

                if (hit)
                {
                    if (hit.collider.tag == "Player")
                    {
                        playerSpotted = true;
                    }
                }
            }
        }

        public override void OnCollisionStay2D(Collision2D collision)
        {
        }
    }

}
