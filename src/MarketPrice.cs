/*
 * Holds five wages, four jobs and the turtle, addressed by index 1 to 5, plus a second set copied
 * from the inspector values in Start. Getters return 0 for any other index and setters ignore it.
 * Setting a wage never touches the second set: after SetJobWages(2, 40), GetJobWages(2) returns
 * 40, while GetJobWagesOG(2) still returns the value held when Start ran. Changes made before
 * Start runs are captured into that second set.
 */
using UnityEngine;

public class MarketPrice : MonoBehaviour
{
    [Header("Job Wages")]
    [SerializeField] private int firstJobWages;
    [SerializeField] private int secondJobWages;
    [SerializeField] private int thirdJobWages;
    [SerializeField] private int fourthJobWages;
    [SerializeField] private int turtleWages;

    /// <summary>
    /// Copied in Start and changed afterwards only through SetJobWagesOG.
    /// </summary>
    private int firstJobWagesOG, secondJobWagesOG, thirdJobWagesOG, fourthJobWagesOG, turtleWagesOG;
    
    void Start()
    {
        firstJobWagesOG = firstJobWages;
        secondJobWagesOG = secondJobWages;
        thirdJobWagesOG = thirdJobWages;
        fourthJobWagesOG = fourthJobWages;
        turtleWagesOG = turtleWages;
    }

    public int GetJobWages(int x)
    {
        switch (x)
        {
            case 1:
                return firstJobWages;

            case 2:
                return secondJobWages;
            
            case 3:
                return thirdJobWages;
            
            case 4:
                return fourthJobWages;
            
            case 5:
                return turtleWages;
            
            // Index 0, negative indices and indices above 5 all read as a zero wage.
            default:
                return 0;
        }
    }

    public void SetJobWages(int x, int y)
    {
        switch (x)
        {
            case 1:
                firstJobWages = y;
                break;
            case 2:
                secondJobWages = y;
                break;
            case 3:
                thirdJobWages = y;
                break;
            case 4:
                fourthJobWages = y;
                break;
            case 5:
                turtleWages = y;
                break;
        }
    }

    public int GetJobWagesOG(int x)
    {
        switch (x)
        {
            case 1:
                return firstJobWagesOG;

            case 2:
                return secondJobWagesOG;
            
            case 3:
                return thirdJobWagesOG;
            
            case 4:
                return fourthJobWagesOG;
            
            case 5:
                return turtleWagesOG;
            
            default:
                return 0;
        }
    }

    public void SetJobWagesOG(int x, int y)
    {
        switch (x)
        {
            case 1:
                firstJobWagesOG = y;
                break;
            case 2:
                secondJobWagesOG = y;
                break;
            case 3:
                thirdJobWagesOG = y;
                break;
            case 4:
                fourthJobWagesOG = y;
                break;
            case 5:
                turtleWagesOG = y;
                break;
        }
    }

    
}
