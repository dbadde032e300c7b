// Jobs 1 to 4 of the main menu, through typed commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new MenuTests for each test, so each test gets its own Session, whose
    /// constructor resets the engine and the static MainMenu values that the tests below assert on.
    /// </summary>
    readonly Session game = new Session();

    /// <summary>
    /// Matches by bare object name, not by the Canvas/Players/... path that the typed commands use.
    /// </summary>
    PlayerCreation Panel(string name) => GameObject.Find(name).GetComponent<PlayerCreation>();

    [Fact]
    public void PanelsAreAddedDeletedLaidOutAgainAndSetTheirCreation()
    {
        string start = game.Look();
        Assert.Contains("Name [input \"Player 1\"]", start);
        Assert.Contains("Name [input \"Player 2\"]", start);
        Assert.DoesNotContain("Delete", start);

        game.Play("press Canvas/AddPlayer");
        PlayerCreation third = Panel("PlayerPanel3");
        // A newly added third panel defaults to its numbered name, colour code 2 and the bot flag
        // on.
        Assert.Equal(("Player 3", 2, true), (third.title, third.colorCode, third.isBot));
        Assert.Contains("Delete [button]", game.Look());
        float thirdPlace = third.transform.position.y;

        game.Play("press Canvas/AddPlayer");
        Assert.Equal(4, MainMenu.numberPlayer);
        // Two presses take the count from 2 to 4, and then the add button is hidden, so four is
        // the cap.
        Assert.Contains("Canvas/AddPlayer is not shown", game.Play("press Canvas/AddPlayer"));

        // The short wait lets the engine run on before the count and layout are checked.
        game.Play("press Canvas/Players/PlayerPanel3/Delete", "wait 0.1");
        Assert.Equal(3, MainMenu.numberPlayer);
        Assert.Null(GameObject.Find("PlayerPanel3"));
        // Panel 4 keeps its name but moves up into panel 3's old height, compared to 3 decimal
        // places.
        Assert.Equal(thirdPlace, Panel("PlayerPanel4").transform.position.y, 3);
        Assert.Contains("AddPlayer [button]", game.Look());

        game.Play("type Canvas/Players/PlayerPanel1/Name Ann", "choose Canvas/Players/PlayerPanel1/Colour 5", "toggle Canvas/Players/PlayerPanel1/Bot on");
        PlayerCreation first = Panel("PlayerPanel1");
        Assert.Equal(("Ann", 5, true), (first.title, first.colorCode, first.isBot));
    }

    [Fact]
    public void OptionsSetModeSpeedDifficultyAndMaxTurns()
    {
        game.Play("press Canvas/Start", "choose Canvas/StartPanel/Speed 2", "choose Canvas/StartPanel/Difficulty 0");
        Assert.Equal((2, 0), (MainMenu.gameSpeed, MainMenu.gameDifficulty));

        game.Play("choose Canvas/StartPanel/Mode 1");
        string training = game.Look();
        Assert.True(MainMenu.MlTraining);
        // Picking mode 1 turns training on and forces speed 3 over the 2 chosen just before; Speed
        // is hidden and MaxTurns is shown.
        Assert.Equal(3, MainMenu.gameSpeed);
        Assert.Contains("MaxTurns [input", training);
        Assert.DoesNotContain("Speed [dropdown", training);

        game.Play("type Canvas/StartPanel/MaxTurns 7");
        Assert.Contains("Error: FormatException", game.Play("type Canvas/StartPanel/MaxTurns abc"));
        Assert.Contains("Error: FormatException", game.Play("type Canvas/StartPanel/MaxTurns"));
        // Text that isn't a number, or empty text, reports FormatException and leaves the last
        // good value, 7.
        Assert.Equal(7, MainMenu.customMaxTurn);

        game.Play("choose Canvas/StartPanel/Mode 0");
        string play = game.Look();
        Assert.False(MainMenu.MlTraining);
        // Going back to mode 0 sets speed to 1, not to the earlier 2.
        Assert.Equal(1, MainMenu.gameSpeed);
        Assert.Contains("Speed [dropdown 1]", play);
        Assert.DoesNotContain("MaxTurns", play);
    }

    [Fact]
    public void PlayCarriesThePlayersToTheGameScene()
    {
        game.Play("type Canvas/Players/PlayerPanel2/Name Bob", "press Canvas/Start", "press Canvas/StartPanel/Play");
        Assert.Equal("Game", Engine.SceneName);
        // Names follow panel order, and an untouched panel keeps its default name.
        Assert.Equal(new[] { "Player 1", "Bob" }, PlayerSceneConnector.playerCreationsList.Select(p => p.title));
        Assert.Equal(2, GameObject.Find("PlayerSceneConnector").transform.childCount);
        Assert.DoesNotContain("Name [input", game.Look());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Assert.True(Host.Run("look"));
        // Run returns true while the program goes on and false once Quit is pressed.
        Assert.False(Host.Run("press Canvas/Quit"));
        // The quit text is still in Session's writer, so a Play with no commands returns it.
        Assert.Contains("Quit!@", game.Play());
    }

    [Fact]
    public void MusicFollowsTheSceneAndEffectsPlay()
    {
        string menu = game.Play("press Canvas/AddPlayer");
        Assert.Contains("[sound] play menu music", menu);
        Assert.Contains("[sound] effect button click", menu);

        string load = game.Play("press Canvas/Start", "press Canvas/StartPanel/Play", "wait 4");
        foreach (string line in new[] { "effect load complete", "play gameplay music", "stop menu music", "effect new turn", "effect selection" })
        {
            Assert.Contains("[sound] " + line, load);
        }
        // The click gives world x and z, in the same order Session.ClickAt writes.
        Assert.Contains("[sound] effect complete movement", game.Play("key Alpha1", "click -10 12", "key Space"));
    }
}
