// The host's part of a Unity player: it starts the engine stand-in, loads GameScene, runs frames,
// and turns typed commands into the player's touches and the collisions that the physics would
// report.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Printed once at start by Program and again whenever the first word is not one of the cases
    /// below.
    /// </summary>
    public const string Commands =
        "Commands: frames N, click NAME, tap X Y, draw X1 Y1 X2 Y2 ..., collide A B SPEED, move NAME X Y, show [NAME], quit";

    /// <summary>
    /// Engine is reset and the scenes are registered before GameScene is loaded, because the load
    /// looks the scene up by name; the ten frames then give that load and anything it starts time
    /// to run before the first command.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadSceneAsync("GameScene", LoadSceneMode.Additive);
        Frames(10);
    }

    /// <summary>
    /// Runs one typed command; each that acts is followed by ten frames, so that what it starts
    /// takes place.
    /// </summary>
    public static void Execute(string line)
    {
        // Splitting with RemoveEmptyEntries turns "  click  HomeButton" into two words; an empty
        // or all-space line gives no words, so FirstOrDefault returns null and the null case
        // returns at once.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "frames":
                // A missing count throws IndexOutOfRangeException and a non-numeric one
                // FormatException, both of which Program catches and reports.
                Frames(int.Parse(words[1]));
                return;
            case "show":
                // With a name, only that object's tree is printed; without one, every active
                // object that has no parent is a root.
                var roots = words.Length > 1 ? new[] { Find(words[1]) } : Active().Where(o => o.transform.parent == null);
                foreach (var root in roots) Show(root, 0);
                return;
            case "click":
                // Only an interactable button with exactly this name is clicked; if several match,
                // the first one found is used.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable);
                if (button == null)
                {
                    Console.WriteLine($"No interactable button {words[1]}");
                    return;
                }

                button.onClick.Invoke();
                break;
            case "tap":
            case "draw":
                // Numbers are parsed in the invariant culture, so "1.5" reads the same in every
                // locale; they are taken as x,y pairs, and an odd last number is ignored.
                var numbers = words.Skip(1).Select(Number).ToArray();
                // Example: "draw 0 0 10 0 10 10" holds the pointer down at three points for one
                // frame each; "tap 5 5" is a single pair.
                for (var i = 0; i + 1 < numbers.Length; i += 2)
                {
                    Input.SetMouse(new Vector2(numbers[i], numbers[i + 1]), true);
                    Engine.Frame();
                }

                // Releases the pointer where it was last put, which ends the stroke there; with no
                // numbers at all this is only a release.
                Input.SetMouse(Input.mousePosition, false);
                break;
            case "collide":
                var a = Find(words[1]);
                var b = Find(words[2]);
                // The speed goes on the x axis only, and both objects get the same velocity in a
                // Collision2D that names the other object.
                var velocity = new Vector2(Number(words[3]), 0);
                a.SendMessage("OnCollisionEnter2D", new Collision2D(b, velocity));
                b.SendMessage("OnCollisionEnter2D", new Collision2D(a, velocity));
                break;
            case "move":
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]));
                break;
            default:
                Console.WriteLine(Commands);
                return;
        }

        // Reached only by click, tap, draw, collide and move; frames, show, an empty line, a
        // missing button and unknown words have already returned.
        Frames(10);
    }

    private static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Engine.Frame();
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// FindObjectsOfType leaves out inactive objects, so neither Find nor show without a name can
    /// reach a hidden object.
    /// </summary>
    private static GameObject[] Active() => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToArray();

    /// <summary>
    /// The exception is an InvalidOperationException, which Program reports as a command that was
    /// not understood.
    /// </summary>
    private static GameObject Find(string name) =>
        Active().FirstOrDefault(o => o.name == name) ?? throw new InvalidOperationException($"no active object {name}");

    private static void Show(GameObject gameObject, int depth)
    {
        var line = new string(' ', depth * 2) + gameObject.name;
        var position = gameObject.transform.position;
        // The position is printed only when it is away from the origin, and then only as x and y.
        if (position.x != 0 || position.y != 0) line += $" at {(Vector2)position}";
        if (gameObject.transform.localScale.x != 1) line += $" scale {gameObject.transform.localScale.x:0.###}";
        var label = gameObject.GetComponent<TextMeshProUGUI>();
        if (label != null) line += $" \"{label.text?.Replace("\n", " | ")}\"";
        var button = gameObject.GetComponent<Button>();
        if (button != null) line += button.interactable ? " [button]" : " [button, not interactable]";
        var image = gameObject.GetComponent<Image>();
        // A colour is listed only when it differs from white, and a fill only when it is below 1,
        // so default images print nothing extra.
        if (image != null && !image.color.Equals(Color.white)) line += $" {image.color}";
        if (image != null && image.fillAmount < 1) line += $" fill {image.fillAmount:0.00}";
        // An Image's sprite takes precedence; a SpriteRenderer's sprite is shown only when the
        // object has no Image.
        var sprite = image != null ? image.sprite : gameObject.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) line += $" sprite {sprite.name}";
        var body = gameObject.GetComponent<Rigidbody2D>();
        if (body != null) line += body.constraints == RigidbodyConstraints2D.FreezeAll ? " frozen" : " free";
        var audio = gameObject.GetComponent<AudioSource>();
        if (audio != null && audio.mute) line += " muted";
        Console.WriteLine(line);
        for (var i = 0; i < gameObject.transform.childCount; i++)
        {
            var child = gameObject.transform.GetChild(i).gameObject;
            // Inactive children and their whole subtrees are skipped, which matches what Find and
            // Active can reach.
            if (child.activeSelf) Show(child, depth + 1);
        }
    }
}
