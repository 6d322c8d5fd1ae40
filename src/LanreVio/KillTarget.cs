using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Class to denote that an enemy is a target
    /// </summary>
    public class KillTarget : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Marker object hidden once the enemy dies. The null check lets enemies without one skip
        /// hiding.
        /// </summary>
        [SerializeField]
        private GameObject targetObject = null;

        private Enemy enemy = null;
        #endregion

        // Update is called once per frame
        void Update()
        {
            // The Enemy is fetched on the first Update rather than in Start. It assumes an Enemy
            // on the same object; without one, the next line throws.
            if (!enemy)
            {
                // Set the cache Enemy to the Enemy we want to target
                enemy = gameObject.GetComponent<Enemy>();
            }

            // Remove the target when enemy dies.
            if (enemy.StateMachine.CurrentState == enemy.Death && targetObject)
            {
                // Expects a child named exactly "sTarget"; renaming it makes Find return null and
                // this line throw.
                transform.Find("sTarget").gameObject.SetActive(false);
                targetObject.SetActive(false);
            }
        }

        private void OnValidate()
        {
        }

        /// <summary>
        /// Called to register kill
        /// </summary>
        public void Neutralize()
        {
            // Scoring and level progress belong to LevelManager; this component only reports
            // itself.
            LevelManager.Ref.NeutralizeTarget(this);
        }
    }
}
