// Stand-in for DunGen's DungeonFlow asset: here, simply the tile prefabs a generated dungeon is
// made of, in the order the generator places them.
using System.Collections.Generic;
using UnityEngine;

namespace DunGen.Graph
{
    public class DungeonFlow : Object
    {
        public List<GameObject> Tiles = new List<GameObject>();
    }
}
