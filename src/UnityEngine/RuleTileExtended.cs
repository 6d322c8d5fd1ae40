/*
 * Adds an isometric rule tile asset that can be created from the Tiles menu, plus generic
 * isometric and hexagonal rule tiles.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Isometric Rule Tile", menuName = "Tiles/Isometric Rule Tile")]
    public class IsometricRuleTile : RuleTile
    {

    }

    public class IsometricRuleTile<T> : IsometricRuleTile
    {
        /// <summary>
        /// The neighbor type is fixed to the type argument and sealed against further overrides.
        /// </summary>
        public sealed override System.Type m_NeighborType { get { return typeof(T); } }
    }

    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        public sealed override System.Type m_NeighborType { get { return typeof(T); } }
    }
}
