// Stand-in for DunGen's Tile component: the root of a room prefab, with the Doorway objects among
// its children.
using UnityEngine;

namespace DunGen
{
    public class Tile : MonoBehaviour
    {
        /// <summary>
        /// On a prefab, the scene data sets Placement.Bounds to the room's extent around the tile's
        /// origin: centred on it in x and z, with sizes in multiples of 2 (one battle cell per 2
        /// units). Once generated, the bounds are in world space and UsedDoorways lists the
        /// doorways joined to other tiles.
        /// </summary>
        public TilePlacementData Placement = new TilePlacementData();

        public Bounds Bounds { get { return Placement.Bounds; } }
    }
}
