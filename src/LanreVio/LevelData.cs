/*
 * Editor-creatable asset that stores an array of LevelInfo entries, empty by default.
 */
using UnityEngine;

namespace LanreVio
{
    [CreateAssetMenu(fileName = "Level Data Object", menuName = "Custom/Level Data", order = 1)]
    public class LevelData : ScriptableObject
    {
        [SerializeField]
        public LevelInfo[] levelInfos = new LevelInfo[0];
    }
}
