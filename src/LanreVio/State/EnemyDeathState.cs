/*
 * Final enemy state: all of its work happens on entry, and update, exit and physics callbacks do
 * nothing. Entry removes the enemy from the player's alerted list, plays the death sound, flashes,
 * freezes and shakes the camera, adds the enemy's score reward and swaps the enemy's visuals for
 * slice and gib effects. It also disables the enemy's colliders so it stops taking part in
 * physics.
 */
using UnityEngine;

namespace LanreVio.State
{
    public class EnemyDeathState : State<Enemy>
    {
        public EnemyDeathState(Enemy owner) : base(owner) { }

        public override void EnterState()
        {
            // Remove from player list of alerted enemies
            if (Player.PlayerRef.AlertedEnemies.Contains(Owner))
                Player.PlayerRef.AlertedEnemies.Remove(Owner);

            // Play SFX
            Owner.AudioSource.PlayOneShot(Owner.DeathSound);

            // Turn off dust 
            Owner.transform.Find("sEnemy/Dust Particle Object").gameObject.SetActive(false);

            // Apply juice
            LanreVioCamera.CameraRef.Flash(Color.white, 0.04f);
            // Freeze and shake follow the flash in the same frame; the numbers are durations and
            // strengths handed to the camera.
            LanreVioCamera.CameraRef.Freeze(0.2f);
            LanreVioCamera.CameraRef.Shake(1f, 0.2f);

            // Update Score
            LevelManager.Ref.AddScore(Owner.BaseScoreReward);

            // Effects
            Owner.Sprite.enabled = false;
            // Find paths must match the enemy's child hierarchy exactly, otherwise Find returns
            // null and the .gameObject access throws.
            Owner.transform.Find("sEnemy/Spark Particle Object").gameObject.SetActive(false);
            // Turn off colliders
            foreach (Collider2D coll in Owner.GetComponents<Collider2D>())
            {
                // Only Collider2D components on the enemy's own GameObject are disabled; colliders
                // on child objects stay active.
                coll.enabled = false;
            }
            // The slice and gib objects are children switched on here rather than spawned.
            Owner.SliceFXObj.SetActive(true);
            Owner.GibsGameObject.SetActive(true);
        }

        public override void UpdateState() { }

        public override void ExitState() { }

        public override void OnCollisionEnter2D(Collision2D collision) { }

        public override void OnCollisionStay2D(Collision2D collision) { }

        public override void OnTriggerEnter2D(Collider2D collision) { }

        public override void OnTriggerStay2D(Collider2D collision) { }
    }
}
