// Stand-in for the FoW add-on's unit component: on a player unit's GameObject, it clears the fog
// within its sight radius while it is enabled and active. It receives the "AssignFoWRadius"
// message that BattleCharacter sends to its own GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace FoW
{
    public class FogOfWarUnit : MonoBehaviour
    {
        internal static readonly List<FogOfWarUnit> active = new List<FogOfWarUnit>();

        /// <summary>Sight radius in world units; the Perceptive trait raises it to 35.</summary>
        public float radius = 30f;

        void OnEnable()
        {
            active.Add(this);
        }

        void OnDisable()
        {
            active.Remove(this);
        }

        void AssignFoWRadius(float value)
        {
            radius = value;
        }
    }
}
