/*
 * Tracks a sheriff's stage counter and a stored maximum stage.
 */
using UnityEngine;

public class Sheriff : MonoBehaviour
{
    public GameObject sheriffUnit;
    [SerializeField] int sheriffStage;
    [SerializeField] int sheriffMaxStage;

    // Start is called before the first frame update
    void Start()
    {
        // Start overwrites any inspector value, or any value set before Start, with zero.
        sheriffStage = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetSheriffStage(int i = 0)
    {
        this.sheriffStage = i;
    }

    /// <summary>
    /// The stage is not checked against sheriffMaxStage, so callers must compare it themselves.
    /// </summary>
    public void AddSheriffStage(int i = 1)
    {
        this.sheriffStage += i;
    }

    public void SubSheriffStage(int i = 1)
    {
        this.sheriffStage -= i;
    }

    public void SetSheriffMaxStage(int i = 0)
    {
        this.sheriffMaxStage = i;
    }

    public int GetSheriffStage()
    {
        return this.sheriffStage;
    }

    public int GetSheriffMaxStage()
    {
        return this.sheriffMaxStage;
    }
}
