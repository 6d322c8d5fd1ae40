/*
 * Enemy attack state: the enemy moves straight toward the player at KillSpeed until within
 * KillRange, then puts the player into the Death state and fails the level. The overload
 * EnterState(bool) picks a left or right attack animation and returns this state, so a caller can
 * pass its result to ChangeState. The parameterless EnterState only plays the attack sound.
 */
using UnityEngine;

namespace LanreVio.State
{
    public class KillState : State<Enemy>
    {
        public KillState(Enemy owner) : base(owner) { }

        public override void EnterState()
        {
            Owner.AudioSource.PlayOneShot(Owner.AttackSound);
        }

        /// <summary>
        /// Starts the chosen attack clip at a random normalized time between 0 and 1.
        /// </summary>
        public State<Enemy> EnterState(bool toRight)
        {
            if (toRight)
                Owner.Animator.Play("Attack Right", -1, Random.Range(0f, 1f));
            else
                Owner.Animator.Play("Attack Left", -1, Random.Range(0f, 1f));

            return this;
        }

        public override void UpdateState()
        {
            // Moves towards player
            if ((Player.PlayerRef.transform.position - Owner.transform.position).magnitude > Owner.KillRange)
            {
                // MoveTowards never overshoots; for example, KillSpeed 10 at 0.02 s per frame
                // moves at most 0.2 units each frame.
                Owner.transform.position = Vector2.MoveTowards(Owner.transform.position, Player.PlayerRef.transform.position, Owner.KillSpeed * Time.deltaTime);
            }
            else if (Player.PlayerRef.StateMachine.CurrentState != Player.PlayerRef.Death)
            {
                Player.PlayerRef.StateMachine.ChangeState(Player.PlayerRef.Death);
                LevelManager.Ref.FailGame();
            }
        }

        public override void ExitState() { }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
    }
}
