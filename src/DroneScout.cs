/*
 * Flies a scout over the middle of the map along a fixed eight-point route at height 8, then
 * removes itself. Start builds a square centred on the fog-of-war mapOffset, with mapOffset.y used
 * as world z and a half-width of a quarter of mapSize. With mapSize 40 and offset (0,0), the
 * corners are at ±10. Update steers toward the current point each frame and advances the index
 * once within 0.5 units.
 */
using UnityEngine;

public class DroneScout : MonoBehaviour
{
    public Vector3[] path;
    int currentPathPoint = 0;

    public float speed = 15f;
    // Start is called before the first frame update
    void Start()
    {
        Vector3 topLeftCorner = new Vector3(BattleManager.instance.fowScript.mapOffset.x - BattleManager.instance.fowScript.mapSize * 0.25f, 8f,
             BattleManager.instance.fowScript.mapOffset.y - BattleManager.instance.fowScript.mapSize * 0.25f);

        Vector3 topRightCorner = new Vector3(BattleManager.instance.fowScript.mapOffset.x + BattleManager.instance.fowScript.mapSize * 0.25f, 8f,
             BattleManager.instance.fowScript.mapOffset.y - BattleManager.instance.fowScript.mapSize * 0.25f);

        Vector3 botLeftCorner = new Vector3(BattleManager.instance.fowScript.mapOffset.x - BattleManager.instance.fowScript.mapSize * 0.25f, 8f,
             BattleManager.instance.fowScript.mapOffset.y + BattleManager.instance.fowScript.mapSize * 0.25f);

        Vector3 botRightCorner = new Vector3(BattleManager.instance.fowScript.mapOffset.x + BattleManager.instance.fowScript.mapSize * 0.25f, 8f,
             BattleManager.instance.fowScript.mapOffset.y + BattleManager.instance.fowScript.mapSize * 0.25f);

        // Route crosses both diagonals, then walks three sides of the square. Assigned in Start,
        // so any path set in the Inspector is replaced.
        path = new Vector3[] { topLeftCorner, botRightCorner, botLeftCorner, topRightCorner, topLeftCorner, botLeftCorner, botRightCorner, topRightCorner };
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, path[currentPathPoint]) > 0.5f)
        {
            transform.LookAt(path[currentPathPoint]);
            transform.position = Vector3.MoveTowards(transform.position, path[currentPathPoint], speed * Time.deltaTime);
        }
        else
        {
            // After the last point is reached, the drone destroys its own GameObject instead of
            // looping.
            if(currentPathPoint < path.Length - 1)
            {
                currentPathPoint += 1;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
