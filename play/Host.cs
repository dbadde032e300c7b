// The console host: each typed command is the input of the next frame, which then runs; `look`
// prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("MainMenu");
    }

    // Plays one command; false once the game should end.
    public static bool Run(string line)
    {
        // At most three parts: the third keeps any further spaces, so `type Canvas/Name Ann Lee`
        // passes "Ann Lee" as the text.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
        switch (words.FirstOrDefault())
        {
            // A blank line gives no words, so nothing runs and no frame passes.
            case null:
                break;
            case "quit":
                return false;
            case "look":
                Look();
                break;
            case "wait":
                // Rounds seconds / Step to whole frames, so a wait of half a step or less, or a
                // negative one, runs no frame.
                if (Number(arg, out float seconds)) for (int i = 0; i < Math.Round(seconds / Engine.Step); i++) Engine.Frame();
                break;
            case "key":
                // Only the enum's names pass this check, so a digit string that Enum.Parse would
                // take as a number is refused too.
                if (!Enum.GetNames(typeof(KeyCode)).Contains(arg)) Say("Unknown key: " + arg);
                else
                {
                    Input.keysDown.Add(Enum.Parse<KeyCode>(arg));
                    Engine.Frame();
                }
                break;
            case "click":
                // Only the Game scene builds a camera; the menu has no map to click.
                if (Camera.main == null) Say("No map in this scene");
                else if (Number(arg, out float x) && Number(rest, out float z))
                {
                    // y 1 is the top face of the Land collider (centre 0.5, height 1), where a ray
                    // down from the camera lands.
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 1, z));
                    Input.mouseDown = true;
                    Engine.Frame();
                }
                break;
            case "hold":
                if (Number(rest, out float value))
                {
                    // The axis keeps this value on later frames until it is held again with
                    // another value.
                    Input.axes[arg] = value;
                    Engine.Frame();
                }
                break;
            case "button":
                if (rest != "down" && rest != "up") Say("Say down or up: " + line);
                else
                {
                    (rest == "down" ? Input.buttonsDown : Input.buttonsUp).Add(arg);
                    Engine.Frame();
                }
                break;
            case "press":
                Button button = Control<Button>(arg);
                // A disabled button is reported, not clicked, as a player could not press it.
                if (button != null && !button.interactable) Say(arg + " cannot be pressed now");
                else if (button != null) Click(() => button.onClick.Invoke());
                break;
            case "choose":
                TMP_Dropdown dropdown = Control<TMP_Dropdown>(arg);
                if (dropdown != null && int.TryParse(rest, out int choice)) Click(() => dropdown.value = choice);
                else if (dropdown != null) Say("Not a number: " + rest);
                break;
            case "type":
                TMP_InputField field = Control<TMP_InputField>(arg);
                if (field != null) Click(() =>
                {
                    field.text = rest;
                    // Listeners wired to onEndEdit, as on the MaxTurns field, are reached through
                    // this call.
                    field.onEndEdit.Invoke(rest);
                });
                break;
            case "toggle":
                Toggle toggle = Control<Toggle>(arg);
                if (toggle != null && (rest == "on" || rest == "off")) Click(() => toggle.isOn = rest == "on");
                else if (toggle != null) Say("Say on or off: " + line);
                break;
            default:
                Say("Unknown command: " + words[0]);
                break;
        }
        // A game script calling Application.Quit ends the loop as `quit` does.
        return !Engine.QuitRequested;
    }

    // A frame whose mouse press lands on a UI control.
    static void Click(Action uiEvent)
    {
        // Both flags last this one frame; overUI marks the press as landing on the UI rather than
        // the map.
        Input.mouseDown = Input.overUI = true;
        Engine.Frame(uiEvent);
    }

    /// <summary>
    /// Reports why the control cannot be used and returns null, and callers then do nothing. A
    /// control under an inactive parent counts as not shown.
    /// </summary>
    static T Control<T>(string path) where T : Component
    {
        GameObject target = Find(path);
        if (target == null) Say("No object at " + path);
        else if (target.GetComponent<T>() == null) Say(path + " is no " + typeof(T).Name);
        else if (!target.activeInHierarchy) Say(path + " is not shown");
        else return target.GetComponent<T>();
        return null;
    }

    // Object names joined by '/', from a root object.
    static GameObject Find(string path)
    {
        // The first name must be a root object, and each later name takes the first child of that
        // name. A missing step leaves null for the rest of the path.
        string[] names = path.Split('/');
        Transform found = Engine.Objects().FirstOrDefault(o => o.transform.parent == null && o.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            found = Enumerable.Range(0, found?.childCount ?? 0).Select(i => found.GetChild(i)).FirstOrDefault(c => c.gameObject.name == name);
        }
        return found?.gameObject;
    }

    static void Look()
    {
        Say("== " + Engine.SceneName + " ==");
        GameObject canvas = Find("Canvas");
        if (canvas != null) Draw(canvas.transform, "");
        Camera camera = Camera.main;
        if (camera == null) return;
        Say("Map, camera at x " + F(camera.transform.position.x) + ", z " + F(camera.transform.position.z));
        foreach (Region region in Engine.Components<Region>())
        {
            Vector3 low = region.SpecificGetCorner(Corner.BottomLeft), high = region.SpecificGetCorner(Corner.TopRight);
            Say($"  {region.gameObject.name}: x {F(low.x)}..{F(high.x)}, z {F(low.z)}..{F(high.z)}, {region.GetAmountOfPeople()} people");
        }
        // Any scene with a camera must hold a Players component, as Game does; First throws
        // otherwise.
        Players players = Engine.Components<Players>().First();
        foreach (Unit unit in Engine.Components<Unit>())
        {
            Vector3 p = unit.transform.position;
            // Player numbers start at 1. Child 0 (Outline) and child 2's first child (ActionAlert)
            // follow the Worker child order built in Scenes.
            Say($"  worker of {players.playerList[unit.GetPlayerNo() - 1].GetComponent<Player>().playerTitle} at x {F(p.x)}, z {F(p.z)}:"
                + $" region {unit.GetCurrentRegion()}, {unit.GetAction()} action(s) left,"
                + $" outline {F(unit.transform.GetChild(0).GetComponent<Outline>().outlineColor.a)},"
                + $" alert {(unit.transform.GetChild(2).GetChild(0).gameObject.activeSelf ? "on" : "off")}");
        }
    }

    // Every active object under the canvas, with its text or control state.
    static void Draw(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        // An inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        string line = indent + go.name;
        if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) line += ": " + text.text;
        if (go.GetComponent<Image>() is Image image && image.material != null) line += " (" + image.material.name + ")";
        if (go.GetComponent<Button>() is Button button) line += button.interactable ? " [button]" : " [button, cannot be pressed]";
        if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) line += " [dropdown " + dropdown.value + "]";
        if (go.GetComponent<TMP_InputField>() is TMP_InputField field) line += " [input \"" + field.text + "\"]";
        if (go.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " [toggle on]" : " [toggle off]";
        Say(line);
        for (int i = 0; i < t.childCount; i++) Draw(t.GetChild(i), indent + "  ");
    }

    static bool Number(string text, out float value)
    {
        // Invariant culture makes "1.5" parse the same on any machine; signs and exponents are
        // allowed.
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
        Say("Not a number: " + text);
        return false;
    }

    /// <summary>
    /// At most one decimal: 3.14 gives "3.1" and 2.0 gives "2".
    /// </summary>
    static string F(float value) => value.ToString("0.#", CultureInfo.InvariantCulture);

    static void Say(string line) => Engine.Out.WriteLine(line);
}
