using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Glass class, Derives from breakable.
    /// </summary>
    public class Glass : Breakable
    {
        #region Variables
        [SerializeField]
        private GameObject glass;
        [SerializeField]
        private GameObject glassBroken;
        [SerializeField]
        private GameObject gibs;
        [SerializeField]
        private AudioClip glassBreakSound;
        #endregion

        #region Methods
        /// <summary>
        /// Overridden only to call the base; any extra setup has to keep base.Start first.
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Disables the collider first so the same impact cannot break the glass twice while the
        /// broken pieces take over.
        /// </summary>
        public override void Break()
        {
            // Turn off the collider
            GetComponent<Collider2D>().enabled = false;

            // Change the objects from unbroken to broken
            glass.SetActive(false);
            glassBroken.SetActive(true);
            gibs.SetActive(true);

            // Play a glass/shatter sound
            if (!Player.PlayerRef.AudioSource.isPlaying)
            {
                // Borrows the player's AudioSource and skips the sound if it is already playing,
                // so overlapping shatters never cut off another clip.
                Player.PlayerRef.AudioSource.clip = glassBreakSound;
                Player.PlayerRef.AudioSource.Play();
            }
        }
        #endregion
    }
}
