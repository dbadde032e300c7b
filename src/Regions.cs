/*
 * Holds the scene's region objects and travel costs set in the inspector. It also offers a corner
 * lookup that works on any object with a Renderer.
 */
using UnityEngine;

// Just an index master data
public class Regions : MonoBehaviour
{
    [Header("Regions")]
    public GameObject[] locationRegion;
    
    [Header("Travel Cost")]
    public int shortRoute = 0;
    public int longRoute = 0;
    public int diagonalRoute = 0;
    public int specialShortRoute = 0;
    public int specialDiagonalRoute = 0;
    public int starterShortRoute = 0;
    public int starterSpecialRoute = 0;

    /// <summary>
    /// Uses the same corner math as Region.SpecificGetCorner but takes the object as a parameter,
    /// so the object needs a Renderer. "Top" means +Z, and an unmatched value returns the centre.
    /// </summary>
    public Vector3 GetCorner(GameObject gameObject, Corner corner)
    {
        Vector3 regionExtents = gameObject.GetComponent<Renderer>().bounds.extents;
        Vector3 regionPosition = gameObject.transform.position;
            
        if (corner == Corner.TopLeft)
        {
            regionPosition.x -= regionExtents.x;
            regionPosition.z += regionExtents.z;
        } else if (corner == Corner.TopRight)
        {
            regionPosition.x += regionExtents.x;
            regionPosition.z += regionExtents.z;
        } else if (corner == Corner.BottomLeft)
        {
            regionPosition.x -= regionExtents.x;
            regionPosition.z -= regionExtents.z;
        } else if (corner == Corner.BottomRight)
        {
            regionPosition.x += regionExtents.x;
            regionPosition.z -= regionExtents.z;
        }

        return regionPosition;
    }
}
