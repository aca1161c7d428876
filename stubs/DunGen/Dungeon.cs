// Stand-in for DunGen's Dungeon component: put on the generator's Root, it lists the placed tiles.
using System.Collections.Generic;
using UnityEngine;

namespace DunGen
{
    public class Dungeon : MonoBehaviour
    {
        public List<Tile> AllTiles = new List<Tile>();
    }
}
