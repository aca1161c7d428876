// Stand-in for DunGen's TilePlacementData: where a generated tile lies and which doorways it uses.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DunGen
{
    [Serializable]
    public class TilePlacementData
    {
        public Bounds Bounds;
        public List<Doorway> UsedDoorways = new List<Doorway>();
    }
}
