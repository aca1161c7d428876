// Stand-in for DunGen's DungeonGenerator (the DunGen add-on can't be had here): Generate lays the
// flow's tile prefabs out as rooms joined at their doorways under Root, and puts on Root a Dungeon
// listing the tiles, each with its Placement (world bounds, doorways in use).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DunGen
{
    [Serializable]
    public class DungeonGenerator
    {
        public Graph.DungeonFlow DungeonFlow;
        public GameObject Root;

        /// <summary>
        /// Places the flow's tiles in order. The first stays where it is made, at Root. Each next
        /// one is joined to the most recently placed free doorway that faces one of its own: it is
        /// moved so that the two doorways meet, if it then overlaps no placed tile. A tile that fits
        /// nowhere is left out with a warning. Tiles are not rotated.
        /// </summary>
        public void Generate()
        {
            Dungeon dungeon = Root.AddComponent<Dungeon>();
            List<Doorway> free = new List<Doorway>();
            foreach (GameObject prefab in DungeonFlow.Tiles)
            {
                Tile tile = Object.Instantiate(prefab, Root.transform).GetComponent<Tile>();
                // On the prefab, Placement.Bounds is the room's extent around the tile's origin.
                Bounds local = tile.Placement.Bounds;
                Vector3 origin = tile.transform.position;
                Doorway[] doors = tile.GetComponentsInChildren<Doorway>();
                foreach (Doorway door in doors)
                {
                    door.tile = tile;
                    door.facing = Facing(door.transform.position - origin - local.center, local.extents);
                }

                Vector3 position = origin;
                int used = -1, own = -1;
                bool fits = dungeon.AllTiles.Count == 0 && Fits(ref position, local, dungeon);
                for (int i = free.Count - 1; i >= 0 && !fits; i--)
                {
                    for (int j = 0; j < doors.Length && !fits; j++)
                    {
                        if (free[i].facing + doors[j].facing != Vector3.zero) continue;
                        position = free[i].transform.position - (doors[j].transform.position - origin);
                        fits = Fits(ref position, local, dungeon);
                        used = i;
                        own = j;
                    }
                }
                if (!fits)
                {
                    Debug.LogWarning("DunGen: no room for tile " + prefab.name);
                    Object.Destroy(tile.gameObject);
                    continue;
                }

                tile.transform.position = position;
                tile.Placement = new TilePlacementData { Bounds = new Bounds(position + local.center, local.size) };
                dungeon.AllTiles.Add(tile);
                if (used >= 0)
                {
                    tile.Placement.UsedDoorways.Add(doors[own]);
                    free[used].tile.Placement.UsedDoorways.Add(free[used]);
                    free.RemoveAt(used);
                }
                for (int j = 0; j < doors.Length; j++)
                {
                    if (j != own) free.Add(doors[j]);
                }
            }
        }

        /// <summary>The side of the tile a doorway lies on, from its offset to the tile's centre.</summary>
        static Vector3 Facing(Vector3 offset, Vector3 extents)
        {
            if (Mathf.Abs(offset.x) * extents.z >= Mathf.Abs(offset.z) * extents.x) return new Vector3(offset.x >= 0f ? 1f : -1f, 0f, 0f);
            return new Vector3(0f, 0f, offset.z >= 0f ? 1f : -1f);
        }

        /// <summary>
        /// Moves the position so that the tile's bounds start on even coordinates, the lattice of
        /// the battle grid's 2-unit cells (cells centred on odd coordinates), and tells whether the
        /// tile then stays clear of the placed ones (touching is fine).
        /// </summary>
        static bool Fits(ref Vector3 position, Bounds local, Dungeon dungeon)
        {
            Vector3 min = position + local.min;
            position.x -= min.x - 2 * Mathf.RoundToInt(min.x / 2f);
            position.z -= min.z - 2 * Mathf.RoundToInt(min.z / 2f);
            Bounds b = new Bounds(position + local.center, local.size);
            foreach (Tile placed in dungeon.AllTiles)
            {
                Bounds o = placed.Placement.Bounds;
                if (b.min.x < o.max.x - 0.01f && o.min.x < b.max.x - 0.01f && b.min.z < o.max.z - 0.01f && o.min.z < b.max.z - 0.01f) return false;
            }
            return true;
        }
    }
}
