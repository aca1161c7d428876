using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Path search on the battle grid. Callers pass a square window of the grid cut out by
/// BattleManager.GetLimitedCells, whose cells keep their grid coordinates (off-grid places are
/// Unwalkable placeholders), so a grid coordinate maps into the window by the coordinates of its
/// [0,0] cell.
/// </summary>
public class Pathfinding : MonoBehaviour
{
	public static Pathfinding instance;

	// Straight steps come first so that, among paths of equal length, the first one found bends
	// least.
	static readonly int[] stepX = { -1, 1, 0, 0, -1, 1, -1, 1 };
	static readonly int[] stepY = { 0, 0, 1, -1, 1, 1, -1, -1 };

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Returns the cells to walk from (fromX, fromY) to (toX, toY): the first step first, the
	/// goal last, so Length is the number of steps (an empty array when start and goal are the
	/// same). Returns null when the goal lies outside the window or can't be reached in it.
	/// A step goes to any of the 8 neighbours, diagonals included, and costs 1, as the movement
	/// ranges count; it must land on a Walkable cell and climb at most one level (any drop is
	/// allowed). The start cell holds the moving unit and is not tested.
	/// </summary>
	public Cell[] PathFinding(int fromX, int fromY, int toX, int toY, Cell[,] area)
	{
		int w = area.GetLength(0);
		int h = area.GetLength(1);
		if (w == 0 || h == 0)
			return null;
		int sx = fromX - area[0, 0].x;
		int sy = fromY - area[0, 0].y;
		int gx = toX - area[0, 0].x;
		int gy = toY - area[0, 0].y;
		if (sx < 0 || sy < 0 || sx >= w || sy >= h || gx < 0 || gy < 0 || gx >= w || gy >= h)
			return null;

		// Breadth-first search: all steps cost the same, so a cell is first reached by a
		// shortest path. previous holds, per window index x * h + y, the index it was reached
		// from (-1 while unreached).
		int[] previous = new int[w * h];
		for (int i = 0; i < previous.Length; i++)
			previous[i] = -1;
		int start = sx * h + sy;
		int goal = gx * h + gy;
		previous[start] = start;
		Queue<int> open = new Queue<int>();
		open.Enqueue(start);
		while (open.Count > 0 && previous[goal] < 0)
		{
			int current = open.Dequeue();
			int cx = current / h;
			int cy = current % h;
			for (int d = 0; d < 8; d++)
			{
				int nx = cx + stepX[d];
				int ny = cy + stepY[d];
				if (nx < 0 || ny < 0 || nx >= w || ny >= h || previous[nx * h + ny] >= 0)
					continue;
				Cell next = area[nx, ny];
				if (next == null || next.content != CellContent.Walkable || next.level > area[cx, cy].level + 1)
					continue;
				previous[nx * h + ny] = current;
				open.Enqueue(nx * h + ny);
			}
		}
		if (previous[goal] < 0)
			return null;

		List<Cell> path = new List<Cell>();
		for (int i = goal; i != start; i = previous[i])
			path.Add(area[i / h, i % h]);
		path.Reverse();
		return path.ToArray();
	}
}
