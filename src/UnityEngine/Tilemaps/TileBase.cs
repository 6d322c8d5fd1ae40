/*
 * Declares serializable tilemap data types: an enum of grid value kinds, and a sprite paired with
 * an integer weight.
 */
using System;
using Object = UnityEngine.Object;

namespace UnityEngine.Tilemaps
{
    [Serializable]
    internal enum GridInformationType
    {
        Integer,
        String,
        Float,
        Double,
        UnityObject,
        Color
    }

    [Serializable]
    public struct WeightedSprite
    {
        public Sprite Sprite;
        public int    Weight;
    }

}
