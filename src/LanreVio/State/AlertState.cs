/*
 * Enemy state entered once the player is spotted. On entry it copies the player's Duration as a
 * countdown, adds the enemy to the player's AlertedEnemies and shows the alert marker with a
 * sound. When the countdown drops below zero it switches to the kill state, attacking toward the
 * player's side.
 */
using LanreVio.State;
using UnityEngine;

namespace LanreVio.State
{
    public class AlertState : State<Enemy>
    {
        private float enemyGrace;
        public float EnemyGrace { get => enemyGrace; }

        public AlertState(Enemy owner) : base(owner) { }

        public override void EnterState()
        {
            enemyGrace = Player.PlayerRef.Duration;
            Player.PlayerRef.AlertedEnemies.Add(Owner);

            Owner.Animator.Play("aEnemyAlert", -1);
            Owner.AlertMarkerObj.SetActive(true);
            Owner.AudioSource.PlayOneShot(Owner.AlertSound);
        }

        public override void UpdateState()
        {
            if (enemyGrace < 0)
            {
                // toRight is true when the enemy is left of or level with the player; for example
                // enemy x 2 and player x 5 plays Attack Right. Kill.EnterState(bool) returns the
                // kill state itself, so its result can go straight to ChangeState.
                if (Owner.transform.position.x <= Player.PlayerRef.transform.position.x)
                    Owner.StateMachine.ChangeState(Owner.Kill.EnterState(true));
                else
                    Owner.StateMachine.ChangeState(Owner.Kill.EnterState(false));
            }

            // The decrement follows the check, so the switch happens on the first frame that
            // starts with a negative value; a grace of exactly 0 waits one more frame.
            enemyGrace -= Time.deltaTime;
        }

        public override void ExitState()
        {
            // Only the marker is cleared; the enemy is not removed from AlertedEnemies here.
            Owner.AlertMarkerObj.SetActive(false);
        }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
    }
}
