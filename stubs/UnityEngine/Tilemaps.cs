// A plain stand-in for the Unity engine's tile package: the rule tiles, with only the neighbour type the game overrides.
namespace UnityEngine.Tilemaps
{
    public class RuleTile : ScriptableObject
    {
        /// <summary>The type that the tile's neighbour rules are written in.</summary>
        public virtual System.Type m_NeighborType { get { return typeof(RuleTile); } }
    }

    public class HexagonalRuleTile : RuleTile { }
}
