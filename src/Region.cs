/*
 * Holds one region's id, population and upper and lower price as serialized fields with plain
 * accessors. It also computes a world-space corner of the region from its renderer's bounds.
 */
using UnityEngine;

public class Region : MonoBehaviour
{
    [Header("Region")]
    [SerializeField] int regionId = 0;
    [SerializeField] int amountOfPeople = 0;
    
    [SerializeField] int upPrice = 0;
    [SerializeField] int lowPrice = 0;

    public int GetAmountOfPeople()
    {
        return this.amountOfPeople;
    }

    public void AddAmountOfPeople(int amount=0)
    {
        // Neither Add nor Sub clamps the count, so it can go below zero.
        this.amountOfPeople += amount;
    }

    public void SubAmountOfPeople(int amount = 0)
    {
        this.amountOfPeople -= amount;
    }

    public void SetAmountOfPeople(int amount)
    {
        this.amountOfPeople = amount;
    }

    public int GetUpPrice()
    {
        return this.upPrice;
    }

    public int GetLowPrice()
    {
        return this.lowPrice;
    }

    public void SetUpPrice(int i = 0)
    {
        this.upPrice = i;
    }

    public void SetLowPrice(int i = 0)
    {
        this.lowPrice = i;
    }

    public int GetRegionID()
    {
        return this.regionId;
    }

    public void SetRegionID(int i = 0)
    {
        this.regionId = i;
    }

    /// <summary>
    /// Offsets the centre by the world-space bounds extents on X and Z only, and keeps Y. For
    /// example, with centre (10,0,5) and extents (2,1,3), TopLeft is (8,0,8) and BottomRight is
    /// (12,0,2).
    /// </summary>
    public Vector3 SpecificGetCorner(Corner corner)
    {
        Vector3 regionExtents = GetComponent<Renderer>().bounds.extents;
        Vector3 regionPosition = this.transform.position;
            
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
