/*
 * Serializable value type holding one level's award requirement and three par values as integers.
 * The private fields are serialized so the Inspector can set them, while the getters give other
 * code read-only access; a default instance has every value at zero.
 */
using UnityEngine;

namespace LanreVio
{
    /// <summary>
    /// Requirements and par values of a single level
    /// </summary>
    [System.Serializable]
    public struct LevelInfo
    {
        #region Variables
        [SerializeField]
        private int awardsRequired;

        [Header("Par Settings")]
        [SerializeField]
        private int parTime;
        [SerializeField]
        private int parKillScore;
        [SerializeField]
        private int parOverallScore;
        #endregion

        #region Properties
        public int AwardsRequired { get { return awardsRequired; } }
        public int ParTime { get { return parTime; } }
        public int ParKillScore { get { return parKillScore; } }
        public int ParOverallScore { get { return parOverallScore; } }
        #endregion
    }
}
