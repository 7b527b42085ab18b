// Does the Unity player's part: builds the scenes, runs the frames, takes the typed commands and
// prints what a player sees.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Shell {
    /// <summary>
    /// Indexed by Player.scene; a scene past the end of the list prints with an empty name, because
    /// ElementAtOrDefault gives null.
    /// </summary>
    static readonly string[] sceneNames = { "Splash", "Main menu", "Game", "My cats", "Promo", "Level editor" };

    // a new start of the game: the splash, then where it leads by itself
    public static string Start() {
        // Player is reset before the scenes are registered and scene 0 is loaded, so the
        // registration and the load start from that reset state.
        Player.Reset();
        Scenes.Register();
        Player.LoadScene(0);
        // The splash is described before any frame runs, because settling can already move on to
        // the next scene.
        string splash = Describe();
        Settle(1);
        return splash + Environment.NewLine + Describe();
    }

    public static string Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words from the third on are joined by single spaces, so runs of spaces collapse: "set A
        // b   c" gives "b c". With fewer than three words this is null, which Set turns into empty
        // text.
        string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
        int frames = 1;
        try {
            switch (words.FirstOrDefault()) {
                // The argument of a call starts at the fourth word, after the object and method
                // names.
                case "call": Call(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                case "set": Set(Find(words[1]), rest); break;
                case "touch": Input.SetTouch(new Vector2(Number(words[1]), Number(words[2]))); break;
                case "release": Input.Release(); break;
                case "hit": Hit(Find(words[1])); break;
                case "out": Out(); break;
                case "place": Place(words[1], Number(words[2]), Number(words[3])); break;
                // Seconds are rounded to whole frames: with a step of 0.02, "wait 1" runs 50
                // frames. A wait shorter than half a step runs none, as "screen" does.
                case "wait": frames = (int)Math.Round(Number(words[1]) / Player.step); break;
                case "focus": Player.Focus(words[1] == "on"); break;
                case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(int.Parse(words[1])); break;
                // Only describes what is shown, without advancing the game.
                case "screen": frames = 0; break;
                // An empty line reaches here too, since FirstOrDefault gives null.
                default: return "commands: call OBJECT METHOD [ARG], set OBJECT VALUE, touch X Y, release, hit OBJECT, out, place PREFAB X Y, wait SECONDS, focus on|off, load N, screen, quit";
            }
        } catch (TargetInvocationException e) {
            Debug.LogError(e.InnerException);
        } catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException) {
            return "cannot do that: " + e.Message;
        }
        Settle(frames);
        return Describe();
    }

    // runs the frames, then more after a scene load so that the new scene starts
    static void Settle(int frames) {
        // Holds only the last frame's result, so a load is followed up only when the final frame
        // asked for it.
        bool loaded = false;
        for (int i = 0; i < frames; i++) {
            loaded = Player.Frame();
        }
        // At most 10 more frames, one for each chained load, such as the splash leading to the
        // main menu.
        for (int i = 0; loaded && i < 10; i++) {
            loaded = Player.Frame();
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static GameObject Find(string name) {
        // An object's name is tried before its tag.
        GameObject go = GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name);
        if (go == null) {
            throw new ArgumentException("nothing named or tagged " + name + " is shown");
        }
        return go;
    }

    // a button's call: the named public method of a script on the object, when a button of the loaded scene calls it
    static void Call(GameObject go, string name, string arg) {
        // Keys are "scene object method", so only a method wired to a button of the loaded scene
        // can be called.
        if (!Scenes.clicks.Contains(Player.scene + " " + go.name + " " + name)) {
            throw new ArgumentException("no button calls " + go.name + " " + name);
        }
        // The first script on the object with a public method of that name gets the call.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
            MethodInfo method = b.GetType().GetMethod(name);
            if (method != null) {
                ParameterInfo[] parameters = method.GetParameters();
                // Every parameter gets the same argument, converted invariantly. A parameterless
                // method ignores it, and a missing argument for a value parameter fails the cast.
                object[] args = parameters.Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(b, args);
                return;
            }
        }
        throw new ArgumentException(go.name + " has no " + name);
    }

    static void Set(GameObject go, string value) {
        // An input field is preferred over a dropdown, and a missing value empties it.
        if (go.GetComponent<InputField>() is InputField field) {
            field.text = value ?? "";
        } else {
            Dropdown dropdown = go.GetComponent<Dropdown>() ?? throw new ArgumentException(go.name + " has no input field or dropdown");
            dropdown.value = dropdown.options.FindIndex(o => o.text == value);
            if (dropdown.value < 0) {
                throw new ArgumentException(value + " is not a choice");
            }
        }
    }

    static GameObject[] LiveBalls() {
        return GameObject.FindGameObjectsWithTag("Ball").Where(b => b.GetComponent<BallController>().IsAlive).ToArray();
    }

    // the live ball meets the object
    static void Hit(GameObject target) {
        GameObject ball = LiveBalls().FirstOrDefault();
        if (ball == null) {
            throw new ArgumentException("no ball is in play");
        }
        // Both messages are sent, so the target gets the hit whether it reacts to triggers or to
        // collisions.
        target.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        target.SendMessage("OnCollisionEnter2D", new Collision2D());
    }

    // every live ball leaves the play area
    static void Out() {
        foreach (GameObject ball in LiveBalls()) {
            // One unit past rightBound, at the same height, so the frames after the command can
            // count the ball out.
            ball.transform.position = new Vector3(ball.GetComponent<BallController>().rightBound + 1, ball.transform.position.y, 0);
        }
    }

    // the designer drops a copy of one of the level editor's prefabs into the scene
    static void Place(string prefab, float x, float y) {
        GameObject original = Find("GameController").GetComponent<LevelEditor>().objectPrefabs.FirstOrDefault(p => p.name == prefab);
        if (original == null) {
            throw new ArgumentException("no prefab " + prefab);
        }
        UnityEngine.Object.Instantiate(original, new Vector3(x, y, 0), Quaternion.identity);
    }

    public static string Describe() {
        // The header names the scene by its index and, when listed, by its name.
        var s = new StringBuilder("== scene " + Player.scene + ": " + sceneNames.ElementAtOrDefault(Player.scene) + " ==");
        foreach (GameObject go in Player.Active()) {
            foreach (Component c in go.GetComponents<Component>()) {
                string seen = Seen(c);
                if (seen != null) {
                    s.Append(Environment.NewLine + "  " + seen);
                }
            }
        }
        return s.ToString();
    }

    static string Seen(Component c) {
        string name = c.gameObject.name;
        switch (c) {
            // Newlines are escaped so each component stays on one output line.
            case Text t: return "text " + name + ": \"" + t.text.Replace("\n", "\\n") + "\"" + Tint(t.color);
            case InputField f: return "input " + name + ": \"" + f.text + "\"";
            case Dropdown d: return "dropdown " + name + ": " + string.Join(" ", d.options.Select((o, i) => i == d.value ? "[" + o.text + "]" : o.text));
            case Button b: return "button " + name + (b.enabled ? "" : " (disabled)");
            case Image i when i.sprite != null:
                // The position is left out for an image at the origin.
                return "image " + name + ": " + i.sprite.name + (i.transform.position.x != 0 || i.transform.position.y != 0 ? " at " + (Vector2)i.transform.position : "") + Tint(i.color);
            case SpriteRenderer r when r.sprite != null:
                Transform at = r.transform;
                // Scale, turn and alpha are printed only when they differ from 1, 0 and 1; only
                // the x scale and the z angle are shown.
                return "sprite " + name + ": " + r.sprite.name + " at " + (Vector2)at.position
                    + (at.localScale.x != 1 ? " scale " + at.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) : "")
                    + (at.rotation.eulerAngles.z != 0 ? " turned " + at.rotation.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture) : "")
                    + (r.color.a != 1 ? " alpha " + r.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "") + Tint(r.color);
            // An animator shows only once it has been triggered.
            case Animator a when a.lastTrigger != null: return "animation " + name + ": " + a.lastTrigger;
            default: return null;
        }
    }

    static string Tint(Color color) {
        // Only exact equality names a colour, so a near-red prints no tint.
        return color.Equals(Color.red) ? " (red)" : color.Equals(Color.green) ? " (green)" : color.Equals(Color.yellow) ? " (yellow)" : "";
    }
}
