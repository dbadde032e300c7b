// Starts the program afresh, as the README's command does, with repeatable random draws, and plays
// typed commands through the host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Session
{
    readonly StringWriter output = new StringWriter();

    public Session()
    {
        Engine.Reset();
        MainMenu.numberPlayer = 2;
        MainMenu.gameSpeed = 1;
        MainMenu.gameDifficulty = 1;
        MainMenu.customMaxTurn = 15;
        MainMenu.MlTraining = false;
        UnityEngine.Random.InitState(7);
        Engine.Out = output;
        Host.Start();
    }

    // Plays the commands; what was printed since the last call.
    public string Play(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public string Look() => Play("look");

    // Chooses in the menu, presses Play and waits for the first human's turn.
    public string StartGame(params string[] menu) => Play(new[] { "press Canvas/Start" }.Concat(menu).Concat(new[] { "press Canvas/StartPanel/Play", "wait 4" }).ToArray());

    public static T Find<T>() => Engine.Components<T>().First();
    public GameManager Manager => Find<GameManager>();
    public Control Control => Find<Control>();
    public Player Player(int no) => Find<Players>().playerList[no - 1].GetComponent<Player>();
    public Unit Unit(int playerNo) => Control.unitList.First(u => u.GetPlayerNo() == playerNo);
    public Region Region(int id) => Find<Regions>().locationRegion[id].GetComponent<Region>();
    public MarketPrice Market => Find<MarketPrice>();

    public string ClickAt(Vector3 p) => Play(FormattableString.Invariant($"click {p.x} {p.z}"));
}
