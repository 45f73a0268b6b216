/*
 * Classifies a map cell by its surrounding walls and hands it to Map.Instance.AddDrawMapTile with
 * a tile index. CheckMapTile first resets the object's rotation, then casts one ray straight up;
 * only when nothing lies within 6 units above does RayCastCheck cast four horizontal rays. Each of
 * those rays sets one of the four direction flags, which keep the latest results between calls.
 */
using UnityEngine;

public class MapDraw : MonoBehaviour
{
    bool west = false;
    bool north = false;
    bool east = false;
    bool south = false;
    
    public void CheckMapTile()
    {
        // Zeroing the rotation makes TransformDirection return world axes, so the left, forward,
        // right and back rays point the same way for every cell.
        transform.eulerAngles = Vector3.zero;

        // Anything within 6 units above the cell blocks the whole check, and no tile is drawn for
        // it.
        if (!Physics.Raycast(transform.position, transform.TransformDirection(Vector3.up), out RaycastHit hit, 6))
        {
            RayCastCheck();
        }
    }

    private void RayCastCheck()
    {
        west = CheckObsticle(castDistance, transform.TransformDirection(Vector3.left));
        north = CheckObsticle(castDistance, transform.TransformDirection(Vector3.forward));
        east = CheckObsticle(castDistance, transform.TransformDirection(Vector3.right));
        south = CheckObsticle(castDistance, transform.TransformDirection(Vector3.back));

        // Index scheme: 0 means no walls, 1 to 4 one wall (north, east, south, west), 5 to 10 two
        // walls and 11 to 14 three walls; for example, walls to the west and south give 9.
        if (!west && !north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 0); return; }

        if (!west && north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 1); return; }
        if (!west && !north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 2); return; }
        if (!west && !north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 3); return; }
        if (west && !north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 4); return; }

        if (!west && north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 5); return; }
        if (west && !north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 6); return; }
        if (!west && north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 7); return; }
        if (!west && !north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 8); return; }
        if (west && !north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 9); return; }
        if (west && north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 10); return; }

        if (west && !north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 11); return; }
        if (west && north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 12); return; }
        if (west && north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 13); return; }
        if (!west && north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 14); return; }

        // Walls on all four sides match no branch, so a message is logged and no tile is added.
        print("Error");
    }

    [Header("Physics RayCast")]
    public float castDistance;
    /// <summary>
    /// Returns true only when the first collider hit within Distance is tagged Wall, so a nearer
    /// collider with another tag hides a wall behind it; endPos is used as a direction, not as a
    /// point.
    /// </summary>
    bool CheckObsticle(float Distance, Vector3 endPos)
    {
        if (Physics.Raycast(transform.position, endPos, out RaycastHit hit, Distance))
        {
            if (hit.transform.tag == "Wall")
            {
                return true;
            }

            return false;
        }
        else 
        {
            return false;
        }
    }
}
