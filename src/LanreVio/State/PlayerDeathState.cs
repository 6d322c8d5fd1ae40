/*
 * On entering, plays the death sound and the "aDeath" clip and hides both aim line sprites. Every
 * other hook is empty, so this state does nothing further on its own.
 */
using UnityEngine;

namespace LanreVio.State
{
    /// <summary>
    /// The player is dead; whatever killed it may play its own clip after this
    /// </summary>
    public class PlayerDeathState : State<Player>
    {
        #region Methods
        public PlayerDeathState(Player owner) : base(owner) { }

        public override void EnterState()
        {
            Owner.AudioSource.PlayOneShot(Owner.DeathSound);
            Owner.Animator.Play("aDeath", -1);

            // Both aim sprites are hidden here as well, so no aim stays drawn on a dead player.
            Owner.AimLine.enabled = false;
            Owner.AimLineEnd.enabled = false;
        }

        public override void UpdateState() { }

        public override void ExitState() { }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
        #endregion
    }
}
