/*
 * Holds a shared static turn index that wraps to zero once it reaches the configured player count.
 */
using UnityEngine;

public class flow : MonoBehaviour
{
    public static int id;
    [SerializeField]
    private int numberPlayer = 2;
    void Start()
    {
        id = 0;
    }

    void Update()
    {
        if (id == numberPlayer)
        {
            id = 0;
        }
    }

    public void NextTurn()
    {
        Debug.Log("Turn: " + id);
    }
}
