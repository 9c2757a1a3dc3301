// The scenes as the host registers them: Unity builds them from its scene files, which are not
// written here, so each holds just what the game's views and components look up or are handed,
// named as the fields that hold them. Art and sound are blank placeholders, and every level is the
// same placeholder level.
using System.Linq;
using net.dorrino.tinysmash;
using net.dorrino.utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder only creates objects and sets fields; it runs when Engine invokes the lambda passed
/// to RegisterScene for that name, not during Register itself.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers GameScene, LevelSelectScene and a level for every name in level_names. The
    /// prefabs are made here, before any scene is loaded, so they are assets.
    /// </summary>
    public static void Register()
    {
        // The three effect objects are made once, outside every scene, and the same ones are
        // handed to each GameScene build.
        var popFx = Make<ParticleSystem>("PopFx").gameObject;
        var invisibleFx = Make("InvisibleFx");
        var heartFx = Make("HeartFx");
        // The level card is made once in the same way, and every LevelSelectScene build receives
        // this same card.
        var levelCard = LevelCardPrefab();
        Engine.RegisterScene("GameScene", () => BuildGameScene(popFx, invisibleFx, heartFx));
        Engine.RegisterScene("LevelSelectScene", () => BuildLevelSelectScene(levelCard));
        // The text is split on '\n' only, so each line becomes a name exactly as written, and an
        // empty line is registered as a name too.
        var levelNames = Resources.Load<TextAsset>("level_names").text.Split('\n');
        foreach (var levelName in levelNames)
        {
            // The foreach variable is captured fresh on each pass, so each lambda keeps its own
            // name; any name equal to the first line gets the tutorial.
            Engine.RegisterScene(levelName, () => BuildLevel(levelName == levelNames[0]));
        }
    }

    private static void BuildGameScene(GameObject popFx, GameObject invisibleFx, GameObject heartFx)
    {
        // A z of -10 places the camera behind the level objects, which sit at z 0.
        var camera = Make<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CameraOrthographicScaler>();
        camera.gameObject.AddComponent<CameraRenderBounds>();

        var ui = Make<Canvas>("UI");
        var fpsDisplay = Make<FpsDisplay>("FpsDisplay", ui.transform);
        // Each display's label is a component on the display's own object, not on a child.
        fpsDisplay.Label = fpsDisplay.gameObject.AddComponent<TextMeshProUGUI>();
        var debugDisplay = Make<DebugDisplay>("DebugDisplay", ui.transform);
        debugDisplay.Label = debugDisplay.gameObject.AddComponent<TextMeshProUGUI>();

        var ink = Make<InkController>("InkController", ui.transform);
        // The ink fill, the three stars and the progress label are children of the InkController
        // object, so show prints them under it.
        ink.InkFill = Make<Image>("InkFill", ink.transform);
        ink.Star1 = Make("Star1", ink.transform);
        ink.Star2 = Make("Star2", ink.transform);
        ink.Star3 = Make("Star3", ink.transform);
        ink.ProgressLabel = Make<TextMeshProUGUI>("ProgressLabel", ink.transform);

        var particles = Make<ParticleController>("ParticleController");
        // The particle controller receives the shared prefabs made in Register, not copies.
        particles.PopFx = popFx;
        particles.InvisibleFx = invisibleFx;
        particles.HeartFx = heartFx;

        var sound = Make<SoundController>("SoundController");
        sound.GameAudio = Make<AudioSource>("GameAudio", sound.transform);
        sound.ScribbleAudio = Make<AudioSource>("ScribbleAudio", sound.transform);
        sound.LevelAudio = Make<AudioSource>("LevelAudio", sound.transform);
        // Each Clips call makes three clips numbered from 1, for example Scribble1, Scribble2 and
        // Scribble3.
        sound.ScribbleClips = Clips("Scribble");
        sound.SqueekSounds = Clips("Squeek");
        sound.PopSounds = Clips("Pop");
        sound.LevelStartClip = new AudioClip("LevelStart");
        sound.LevelLostClip = new AudioClip("LevelLost");
        sound.LevelWonClip = new AudioClip("LevelWon");

        var view = Make("GameSceneView").AddComponent<GameSceneView>();
        view.UI = ui;
        view.HomeButton = Button("HomeButton", ui.transform);
        view.ReloadButton = Button("ReloadButton", ui.transform);
        view.PrevButton = Button("PrevButton", ui.transform);
        view.NextButton = Button("NextButton", ui.transform);
        view.SettingsButton = Button("SettingsButton", ui.transform);
        view.SoundButton = Button("SoundButton", ui.transform);
        view.VibrationButton = Button("VibrationButton", ui.transform);
        view.LevelWon = Make("LevelWon", ui.transform);
        // LevelWon and LevelLost start hidden; WinLevel and LoseLevel switch them on, and show
        // skips them until then.
        view.LevelWon.SetActive(false);
        view.LevelLost = Make("LevelLost", ui.transform);
        view.LevelLost.SetActive(false);
        view.LevelLabel = Make<TextMeshProUGUI>("LevelLabel", ui.transform);
        view.ButtonColor = Color.white;
        view.DrawController = Make<DrawController>("DrawController");
        view.ParticleController = particles;
        view.InkController = ink;
        view.SoundController = sound;
        view.PaperSprite = Make<SpriteRenderer>("PaperSprite");
        // Four blank sprites named Paper1 to Paper4.
        view.PaperTextures = Enumerable.Range(1, 4).Select(i => Blank($"Paper{i}")).ToArray();
        view.FpsDisplay = fpsDisplay;
    }

    private static void BuildLevelSelectScene(LevelCard levelCard)
    {
        var view = Make("LevelSelectSceneView").AddComponent<LevelSelectSceneView>();
        view.BackButton = Button("BackButton", view.transform);
        view.LevelCardPrefab = levelCard;
        // Container is an empty child of the view; the view receives only its transform.
        view.Container = Make("Container", view.transform).transform;
        view.EventSystem = Make<EventSystem>("EventSystem", view.transform);
    }

    private static LevelCard LevelCardPrefab()
    {
        var card = Make<LevelCard>("LevelCard");
        card.LevelNumLabel = Make<TextMeshProUGUI>("LevelNumLabel", card.transform);
        card.LevelNameLabel = Make<TextMeshProUGUI>("LevelNameLabel", card.transform);
        card.LoadButton = Button("LoadButton", card.transform);
        card.Star1 = Make<Image>("Star1", card.transform);
        card.Star2 = Make<Image>("Star2", card.transform);
        card.Star3 = Make<Image>("Star3", card.transform);
        card.ScreenShotImage = Make<Image>("ScreenShotImage", card.transform);
        // The screenshot slot starts with a blank sprite named NoScreenShot, so show prints that
        // name for it.
        card.ScreenShotImage.sprite = Blank("NoScreenShot");
        card.LockedOverlay = Make<Image>("LockedOverlay", card.transform);
        return card;
    }

    /// <summary>
    /// A red objective, two red jellies of different mass, a pad and, on the first level, a
    /// tutorial hint.
    /// </summary>
    private static void BuildLevel(bool withTutorial)
    {
        // InkPerPoint is 10 here, against the drawing's default of 0.2.
        var configurator = Make<LevelConfigurator>("LevelConfigurator");
        configurator.InkPerPoint = 10;
        // The objective and both jellies are red, so Completed starts out counting two unmerged
        // red shapes and becomes true once only one is left.
        configurator.gameObject.AddComponent<ColorLevelObjective>().ColorType = ShapeColorType.Red;
        Jelly("Jelly", new Vector3(-2, 2), 1);
        // SmallJelly mirrors Jelly across x = 0 at half the scale.
        Jelly("SmallJelly", new Vector3(2, 2), 0.5f);
        var pad = Make<SpriteRenderer>("Pad");
        pad.transform.position = new Vector3(0, -3);
        // The pad is 8 units wide and 0.5 tall, at y -3 under the jellies, which start at y 2.
        pad.transform.localScale = new Vector3(8, 0.5f, 1);
        pad.gameObject.AddComponent<Pad>();

        // Only levels whose name matches the first line get the tutorial objects below.
        if (!withTutorial) return;
        var tutorial = Make<TutorialAnimation>("TutorialAnimation");
        tutorial.Pencil = Make("Pencil", tutorial.transform).transform;
        tutorial.Text = Make("Text", tutorial.transform);
        tutorial.Line = Make<LineRenderer>("Line", tutorial.transform);
        // The three positions form a V from (-3,0) down to (0,-1) and back up to (3,0).
        tutorial.Line.positionCount = 3;
        tutorial.Line.SetPosition(0, new Vector3(-3, 0));
        tutorial.Line.SetPosition(1, new Vector3(0, -1));
        tutorial.Line.SetPosition(2, new Vector3(3, 0));
    }

    private static void Jelly(string name, Vector3 position, float scale)
    {
        var jelly = Make<SpriteRenderer>(name);
        jelly.transform.position = position;
        jelly.transform.localScale = Vector3.one * scale;
        jelly.gameObject.AddComponent<MergableShape>().ShapeColor = ShapeColorType.Red;
        var wobbly = jelly.gameObject.AddComponent<WobblyAddon>();
        wobbly.SadFaces = Faces("SadFaces", jelly.transform);
        wobbly.HappyFaces = Faces("HappyFaces", jelly.transform);
        wobbly.BumpFaces = Faces("BumpFaces", jelly.transform);
        wobbly.SadSmallFaces = Faces("SadSmallFaces", jelly.transform);
        wobbly.HappySmallFaces = Faces("HappySmallFaces", jelly.transform);
        wobbly.BumpSmallFaces = Faces("BumpSmallFaces", jelly.transform);
    }

    private static GameObject Faces(string name, Transform parent)
    {
        var faces = Make(name, parent);
        // For example, "SadFaces" gets children "Sad1" and "Sad2", and "SadSmallFaces" gets
        // "SadSmall1" and "SadSmall2".
        Make(name.Replace("Faces", "1"), faces.transform);
        Make(name.Replace("Faces", "2"), faces.transform);
        return faces;
    }

    private static Button Button(string name, Transform parent)
    {
        var button = Make<Button>(name, parent);
        // Every button also carries an Image, so show lists its colour, fill and sprite alongside
        // the button.
        button.gameObject.AddComponent<Image>();
        return button;
    }

    private static AudioClip[] Clips(string name) =>
        Enumerable.Range(1, 3).Select(i => new AudioClip($"{name}{i}")).ToArray();

    private static Sprite Blank(string name)
    {
        // A 1×1 texture, using its whole rect, with the pivot at the centre.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    private static GameObject Make(string name, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the root of the hierarchy.
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static T Make<T>(string name, Transform parent = null) where T : Component =>
        Make(name, parent).AddComponent<T>();
}
