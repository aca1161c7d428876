// Stand-in for DunGen's Doorway component: a child of a tile placed on the tile's outer edge,
// where a neighbouring tile may join. Two tiles join where their doorways meet.
using UnityEngine;

namespace DunGen
{
    public class Doorway : MonoBehaviour
    {
        internal Tile tile;
        internal Vector3 facing;
    }
}
