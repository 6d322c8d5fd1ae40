using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Behavior for activating a lazer trap
    /// </summary>
    public class LaserWall : MonoBehaviour
    {
        /// <summary>
        /// The laser needs a non-trigger collider because it uses OnCollisionEnter2D, so the player
        /// is physically stopped as well as killed.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Kill the player if touching
            if (collision.collider.GetComponent<Player>() == Player.PlayerRef)
            {
                // The Death state is entered before the animation plays so the Death state's setup
                // does not override this laser-specific clip.
                Player.PlayerRef.StateMachine.ChangeState(Player.PlayerRef.Death);
                Player.PlayerRef.Animator.Play("aLaserDeath");
                LevelManager.Ref.FailGame();
            }
        }
    }
}
