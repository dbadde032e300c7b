/*
 * Stores a unit's owning player, action count, regions and travel cost. On Start it records its
 * spawn position and starting action count so callers can read them back.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    [Header("Player")]
    [SerializeField] int playerNo = 0;
    [SerializeField] int doneAction = 0;
    [SerializeField] int travelCost = 0;
    public int currentRegion = 0;
    [SerializeField] Vector3 originPosition = new Vector3(0, 0, 0);
    public Vector3 startPosition = new Vector3(0, 0, 0);
    [SerializeField] int originRegion = 0;

    void Start()
    {
        // Both fields take the spawn position. Only originPosition has a setter, so startPosition
        // changes only when the public field is written directly.
        originPosition = transform.position;
        startPosition = transform.position;
        // This snapshots the inspector value of action, which GetOriginAction later returns.
        originAction = action;
    }

    [Header("Attribute")]
    [SerializeField] int action = 1;
    
    [Header("Original")]
    [SerializeField] int originAction = 1;

    // Constructor
    public Unit(int x=0)
    {
        this.playerNo = x;
        this.action = 1;
    }

    public Unit(int x=0, int y=1)
    {
        this.playerNo = x;
        this.action = y;
    }

    // Getter
    public int GetPlayerNo()
    {
        return this.playerNo;
    }

    public int GetAction()
    {
        return this.action;
    }

    // Setter
    public void SetPlayerNo(int i=0)
    {
        this.playerNo = i;
    }

    public void SetAction(int i=1)
    {
        this.action = i;
    }

    // Arithmetic

    public void AddAction(int i = 0)
    {
        this.action += i;
    }

    /// <summary>
    /// Action counts are not clamped, so they can go negative.
    /// </summary>
    public void SubAction(int i = 0)
    {
        this.action -= i;
    }

    /// <summary>
    /// Sets doneAction, which GetActivateAction reads back.
    /// </summary>
    public void ActivateAction(int i=0)
    {
        this.doneAction = i;
    }
    
    public int GetActivateAction(int i = 0)
    {
        return this.doneAction;
    }

    public int GetOriginAction()
    {
        return this.originAction;
    }

    public Vector3 GetOriginPosition()
    {
        return this.originPosition;
    }

    public void SetOriginPosition(Vector3 vector3)
    {
        this.originPosition = vector3;
    }

    public void SetOriginRegion(int i = 0)
    {
        this.originRegion = i;
    }

    public int GetOriginRegion()
    {
        return this.originRegion;
    }

    /// <summary>
    /// currentRegion is also public, so it can be written without this setter.
    /// </summary>
    public int GetCurrentRegion()
    {
        return this.currentRegion;
    }

    public void SetCurrentRegion(int i = 0)
    {
        this.currentRegion = i;
    }

    public int GetTravelCost()
    {
        return this.travelCost;
    }

    public void SetTravelCost(int i = 0)
    {
        this.travelCost = i;
    }
    
}
