using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Class for an easy to use Gibs
    /// </summary>
    public class Gib : MonoBehaviour, IPauseable
    {
        #region Variables
        /// <summary>
        /// Set by Pause/Unpause and stops the lifetime countdown.
        /// </summary>
        bool isPaused = false;
        bool slow = false;
        /// <summary>
        /// Seconds of countdown. Above 1 the gib drifts, at 1 it gains drag, at 0 it sleeps, and at
        /// -2 it is destroyed, so it lives 4 unpaused seconds in total.
        /// </summary>
        float lifeTime = 2.0f;
        #endregion

        /// <summary>
        /// Called when enabled
        /// </summary>
        private void Start()
        {
            // 50% chance to despawn
            if (Random.Range(0f, 1f) <= 0.5f)
            {
                // Destroy is deferred to the end of the frame, so the force below is still applied
                // to a gib that is about to vanish.
                Destroy(this.gameObject);
            }

            // Add a force to the gib
            this.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(Random.insideUnitCircle * Random.Range(750f, 800f), (Vector2)this.transform.position + Random.insideUnitCircle);
        }

        /// <summary>
        /// Called once per fixed update
        /// </summary>
        private void FixedUpdate()
        {
            // Drift only applies while more than a second of lifetime is left.
            if (lifeTime > 1f)
            {
                this.transform.Translate((Vector2.down) * Time.deltaTime);
            }
        }

        /// <summary>
        /// Called every frame.
        /// </summary>
        private void Update()
        {
            // Delete the Gib if it has been alive for too long
            if (lifeTime <= -2f)
            {
                Destroy(this.gameObject);
            }
            // Put the Gib's rigidbody to sleep once its time is up
            else if (lifeTime <= 0f)
            {
                // Sleep is called every frame in this window, so a collision cannot wake the gib
                // back up before it despawns.
                this.gameObject.GetComponent<Rigidbody2D>().Sleep();
            }
            // Just gets it so on ground quicker
            else if (lifeTime <= 1f && !slow)
            {
                // The flag makes the drag multipliers apply once; without it drag would grow every
                // frame.
                this.gameObject.GetComponent<Rigidbody2D>().angularDrag *= 1.5f;
                this.gameObject.GetComponent<Rigidbody2D>().drag *= 10f;
                slow = true;
            }

            // Now counting down
            if (!isPaused)
            {
                // The thresholds above are checked before this subtraction, so each stage begins
                // one frame after its time is crossed.
                lifeTime -= Time.deltaTime;
            }
        }

        public void Pause()
        {
            isPaused = true;
            // Sleeping the body freezes physics motion while paused.
            this.gameObject.GetComponent<Rigidbody2D>().Sleep();
        }

        public void Unpause()
        {
            isPaused = false;
            // Don't wake it up if the gib is about to despawn
            if (lifeTime > 0f)
                this.gameObject.GetComponent<Rigidbody2D>().WakeUp();
        }
    }
}
