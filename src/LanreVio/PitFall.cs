using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Behavior for a pit that things can fall into
    /// </summary>
    public class PitFall : MonoBehaviour
    {
        /// <summary>
        /// Checked on every contact frame so the player dies as soon as they settle while touching
        /// the pit.
        /// </summary>
        private void OnCollisionStay2D(Collision2D collision)
        {
            Enemy enemy = collision.gameObject.GetComponent<Enemy>();

            // Kill the player if they come to rest over the pit
            if (collision.gameObject.GetComponent<Player>() == Player.PlayerRef && Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Ready)
            {
                Player.PlayerRef.StateMachine.ChangeState(Player.PlayerRef.Death);
                Player.PlayerRef.Animator.Play("aFall");
                LevelManager.Ref.FailGame();
            }
            // Let an attacking enemy fall in as well once the player is dead
            else if (enemy != null && enemy.StateMachine.CurrentState == enemy.Kill && Player.PlayerRef.StateMachine.CurrentState == Player.PlayerRef.Death)
            {
                // Expects a child named exactly "sEnemy" holding an Animator with an "aFall" clip.
                collision.gameObject.transform.Find("sEnemy").GetComponent<Animator>().Play("aFall");
            }
        }
    }
}
