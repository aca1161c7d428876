// Stand-in for the FoW (fog of war) add-on's FogOfWar component: a point is in fog unless one of
// the player's active FogOfWarUnit objects sees it. Nothing is drawn.
using UnityEngine;

namespace FoW
{
    public class FogOfWar : MonoBehaviour
    {
        /// <summary>
        /// Centre (x, z) and side of the square that the fog covers, set for each battle map. They
        /// are kept for the scripts that read them; IsInFog does not need them.
        /// </summary>
        public Vector2 mapOffset;
        public float mapSize;

        /// <summary>
        /// Starts the fog over for a new map. What is seen is worked out from the units at each
        /// IsInFog, so there is nothing kept to clear.
        /// </summary>
        public void Reinitialize()
        {
        }

        /// <summary>
        /// True when no active fog unit sees any part of a thing of this radius at this position,
        /// distances being measured on the ground plane.
        /// </summary>
        public bool IsInFog(Vector3 position, float radius)
        {
            foreach (FogOfWarUnit unit in FogOfWarUnit.active)
            {
                Vector3 d = unit.transform.position - position;
                if (new Vector2(d.x, d.z).magnitude <= unit.radius + radius) return false;
            }
            return true;
        }
    }
}
