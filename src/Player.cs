/*
 * Per-player state for a match: id, title, money, bot flag, color index, and the materials used
 * for the player's bar and units. Money changes only by plain addition and subtraction, with no
 * floor or cap.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour
{
    [Header("Player Attributes")]
    public int playerId;
    public string playerTitle;
    public int money;
    [SerializeField] private bool isBot;
    /// <summary>
    /// Index into the Players color tables. Text and outline colors are also chosen by it.
    /// </summary>
    public int color;
    

    [Header("Inspector")]
    [SerializeField] private Material playerColor;
    [SerializeField] private Material unitColor;

    public Player()
    {
        SetMoney();
        SetBot();
    }
    public Player(int x = 0)
    {
        SetMoney(x);
        SetBot();
    }
    public Player(bool x = false)
    {
        SetMoney();
        SetBot(x);
    }
    public Player(int x = 0, bool y = false)
    {
        SetMoney(x);
        SetBot(y);
    }

    public int GetMoney(){ return money; }

    public void SetMoney(int x = 0){ money = x; }

    public bool GetBot(){ return isBot; }

    public void SetBot(bool x = false){ isBot = x; }  

    public void AddMoney(int x = 0)
    {
        money += x;
    }

    public void SubMoney(int x = 0)
    {
        // There is no lower bound: subtracting 30 from 20 leaves money at -10.
        money -= x;
    }

    public void SetPlayerColor(Material color){ this.playerColor = color; }

    public Material GetPlayerColor(){ return this.playerColor; }

    public void SetUnitColor(Material color){ this.unitColor = color; }

    public Material GetUnitColor(){ return this.unitColor; }
}
