/*
 * Drives a level through typed commands such as draw, collide, move, tap and frames, then checks
 * what the player would see and what gets stored. The checks cover labels, sprites, physics
 * constraints, spawned effects, the Output log of sounds and events, and saved progress. The level
 * in play holds jellies named Jelly and SmallJelly and a Pad. Data set before Restart shows what a
 * fresh start reads back from the saved player data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using net.dorrino.jollyjellies;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void StartOpensTheSavedLevel()
    {
        // CurrentLevel is zero-based for display: a saved 5 shows as "Level 6", and the LevelStart
        // event reports the same 6.
        PlayerService.Get.PlayerData.CurrentLevel = 5;
        Restart();

        Assert.Equal("Level 6", View.LevelLabel.text);
        Assert.Equal("100%", View.InkController.ProgressLabel.text);
        Assert.True(View.InkController.Star3.activeSelf);
        Assert.Equal("Paper2", View.PaperSprite.sprite.name);
        Assert.Equal(new Vector2(5.625f, 10), View.PaperSprite.size);
        Assert.Equal(10, Camera.main.orthographicSize);
        Assert.Equal(Constants.PadColor, Find<SpriteRenderer>("Pad").color);
        // Jelly stays fully frozen until the player draws, so nothing moves before the first
        // stroke.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Find<Rigidbody2D>("Jelly").constraints);
        Assert.Contains("Sound: LevelStart", Output);
        Assert.Contains("Event LevelStart: 6", Output);
    }

    [Fact]
    public void DrawingCostsInkAndTheFirstStrokeUnfreezes()
    {
        // Three 100-pixel segments take ink from the starting 100% down to 70, which shows as a
        // 70% label and a 0.7 fill.
        Type("draw 100 1000 200 1000 300 1000 400 1000");

        Assert.Equal(70, View.DrawController.Ink, 3);
        Assert.Equal("70%", View.InkController.ProgressLabel.text);
        Assert.Equal(0.7f, View.InkController.InkFill.fillAmount, 3);
        Assert.Contains("Sound: Scribble", Output);
        Assert.Equal(RigidbodyConstraints2D.None, Find<Rigidbody2D>("Jelly").constraints);

        // This stroke lists nine points, but the last line keeps only 8 and ink stops at 0, so the
        // stroke is cut off once ink runs out.
        Type("draw 100 500 100 600 100 700 100 800 100 900 100 1000 100 1100 100 1200 100 1300");

        Assert.Equal(0, View.DrawController.Ink, 3);
        Assert.Equal(8, Object.FindObjectsOfType<LineRenderer>().Last().positionCount);
    }

    [Fact]
    public void StarsFallAtTheThirds()
    {
        var ink = View.InkController;

        // Stars drop at two thirds and one third: 66.8 keeps three stars, while 66.6, just under
        // 66.67, drops Star3; 33.2, just under 33.33, drops Star2.
        ink.SetProgress(66.8f);
        Assert.True(ink.Star3.activeSelf);
        ink.SetProgress(66.6f);
        Assert.False(ink.Star3.activeSelf);
        Assert.True(ink.Star2.activeSelf);
        ink.SetProgress(33.2f);
        Assert.False(ink.Star2.activeSelf);
        Assert.True(ink.Star1.activeSelf);
        // The label shows whole percent, so 33.2 reads "33%".
        Assert.Equal("33%", ink.ProgressLabel.text);
    }

    [Fact]
    public void TheTutorialHintStopsOnAStrokeAndGoesWhenItEnds()
    {
        var pencil = Object.FindObjectOfType<TutorialAnimation>().Pencil;
        var positions = new HashSet<Vector3>();
        for (var i = 0; i < 100; i++)
        {
            // While idle, the hint pencil moves through exactly three distinct positions over
            // these 100 frames.
            Engine.Frame();
            positions.Add(pencil.position);
        }
        Assert.Equal(3, positions.Count);

        // Pressing hides only the pencil; the TutorialAnimation object stays until the stroke
        // ends.
        Input.SetMouse(new Vector2(500, 500), true);
        Engine.Frame();
        Assert.False(pencil.gameObject.activeSelf);
        Assert.NotNull(Find("TutorialAnimation"));

        Input.SetMouse(new Vector2(500, 500), false);
        Type("frames 1");
        Assert.Null(Find("TutorialAnimation"));
    }

    [Fact]
    public void JelliesOfOneColourMerge()
    {
        // A same-colour collision at speed 0.5 still merges. Jelly grows from scale 1 to 1.125,
        // SmallJelly is removed, and the pop effect takes the red of the merged colour.
        Type("collide Jelly SmallJelly 0.5");

        Assert.Equal(1.125f, Find("Jelly").transform.localScale.x, 3);
        Assert.Null(Find("SmallJelly"));
        var pop = Find<ParticleSystem>("PopFx(Clone)");
        Assert.Equal(ColorHelper.ColorForType(ShapeColorType.Red), pop.colorOverLifetime.color.colorKeys[0].color);
        Assert.Contains("Sound: Pop", Output);
        Assert.Contains("Haptic: LightImpact", Output);
    }

    [Fact]
    public void OtherColoursAndEqualMassesOnlyBump()
    {
        var bumps = 0;
        Find<MergableShape>("Jelly").CollisionAction += () => bumps++;
        Find<MergableShape>("SmallJelly").ShapeColor = ShapeColorType.Blue;
        // A blue SmallJelly bumps but does not merge, whatever the speed.
        Type("collide Jelly SmallJelly 2");
        Assert.Equal(1, Find("Jelly").transform.localScale.x);
        Assert.NotNull(Find("SmallJelly"));

        // The 60 frames let the bump cooldown pass, so the second bump is counted too.
        Type("frames 60");
        Find<MergableShape>("SmallJelly").ShapeColor = ShapeColorType.Red;
        Find("SmallJelly").transform.localScale = Vector3.one;
        // Both jellies now have the same colour and scale, and equal masses only bump, which makes
        // two counted bumps in all.
        Type("collide Jelly SmallJelly 2");
        Assert.Equal(1, Find("Jelly").transform.localScale.x);
        Assert.Equal(2, bumps);
    }

    [Fact]
    public void BumpsCountAtMostOnceASecondAndOnlyWhenFast()
    {
        var bumps = 0;
        Find<MergableShape>("Jelly").CollisionAction += () => bumps++;
        // At speed 1.2 the collision is too slow to count as a bump.
        Type("collide Jelly Pad 1.2");
        Assert.Equal(0, bumps);

        Type("collide Jelly Pad 2");
        // The bump face is either Bump1 or Bump2.
        Assert.NotNull(Find("Bump1") ?? Find("Bump2"));
        // An immediate second bump falls inside the cooldown, so the count stays at 1.
        Type("collide Jelly Pad 2");
        Assert.Equal(1, bumps);
        Assert.Contains("Sound: Squeek", Output);

        // After 50 frames a new bump counts again.
        Type("frames 50;collide Jelly Pad 2");
        Assert.Equal(2, bumps);
    }

    [Fact]
    public void WinningSavesTheStarsAndLoadsTheNextLevel()
    {
        // No ink was drawn, so the level is won with full ink, which is stored as 1 for
        // Level_SimplePushing_3.
        Type("tap 500 500;collide Jelly SmallJelly 1");

        Assert.True(View.LevelWon.activeSelf);
        Assert.False(View.ReloadButton.interactable);
        Assert.Contains("Sound: LevelWon", Output);
        Assert.Contains("Event LevelWon: 1", Output);
        Assert.NotNull(Find("HeartFx(Clone)"));
        Assert.NotNull(Find("Happy1") ?? Find("Happy2"));
        Assert.Equal(1, ProgressModel.Instance.LevelData.Single(l => l.Id == "Level_SimplePushing_3").Ink);

        // The saved CurrentLevel of 1 is already the next level, shown as "Level 2".
        Assert.Contains("\"CurrentLevel\":1", File.ReadAllText(Path.Combine(PathConstants.DataPath, PathConstants.PlayerDataJson)));

        // The next level loads on its own after the win, and Restart confirms it came from the
        // saved file.
        Type("frames 120");
        Assert.Equal("Level 2", View.LevelLabel.text);
        Restart();
        Assert.Equal("Level 2", View.LevelLabel.text);
    }

    [Fact]
    public void TheBestInkIsKept()
    {
        ProgressModel.Instance.LevelData.Add(new LevelProgress { Id = "Level_SimplePushing_3", Ink = 0.9f });
        // This run leaves 0.7 ink, which is less than the stored 0.9, so the single existing entry
        // keeps 0.9 and no second entry is added.
        Type("draw 100 1000 200 1000 300 1000 400 1000;collide Jelly SmallJelly 1");

        Assert.Equal(0.9f, ProgressModel.Instance.LevelData.Single().Ink, 3);
    }

    [Fact]
    public void TheWinNeedsObjectivesEachWithOneJellyOfItsColourLeft()
    {
        var objective = Find<ColorLevelObjective>("LevelConfigurator");
        // The objective now asks for blue, so merging the red jellies does not win.
        objective.ColorType = ShapeColorType.Blue;
        Type("collide Jelly SmallJelly 1");
        Assert.False(View.LevelWon.activeSelf);

        Type("click ReloadButton");
        // With the objective removed after the reload, the level has none, and the merge still
        // does not win.
        Object.Destroy(Find<ColorLevelObjective>("LevelConfigurator"));
        Type("frames 1;collide Jelly SmallJelly 1");
        Assert.False(View.LevelWon.activeSelf);
    }

    [Fact]
    public void CommandsAddedWhileTheQueueRunsWaitTheirTurn()
    {
        Type("frames 1");
        // Both loads are queued in the same frame. The end state is Level 3 with a single
        // LevelConfigurator, so the second load waits for the first and the earlier level is
        // unloaded.
        GameSceneController.Get.CommandQueue.Add(new LoadLevelCommand(1)).Execute();
        GameSceneController.Get.CommandQueue.Add(new LoadLevelCommand(1)).Execute();
        Type("frames 10");

        Assert.Equal("Level 3", View.LevelLabel.text);
        Assert.Single(Object.FindObjectsOfType<LevelConfigurator>());
    }

    [Fact]
    public void LeavingTheScreenLosesAndReloadStartsAgain()
    {
        // Moving a jelly off screen loses the level, shows the invisible effect and turns drawing
        // off.
        Type("move SmallJelly 100 100");

        Assert.True(View.LevelLost.activeSelf);
        Assert.NotNull(Find("InvisibleFx(Clone)"));
        Assert.Contains("Sound: LevelLost", Output);
        Assert.Contains("Event LevelLost: 1", Output);
        Assert.False(View.DrawController.gameObject.activeSelf);

        Type("click ReloadButton");
        Assert.False(View.LevelLost.activeSelf);
        // Reloading puts SmallJelly back at its starting x of 2.
        Assert.Equal(2, Find("SmallJelly").transform.position.x);
    }

    [Fact]
    public void OnlyTheFirstLeavingShowsAnEffectAndALostLevelIsNotWon()
    {
        Type("move SmallJelly 100 100;move Jelly 100 100");
        // Two jellies leave, but only one InvisibleFx is spawned.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "InvisibleFx(Clone)");

        // After the reload a jelly leaves first, so the later merge must not turn the lost level
        // into a win.
        Type("click ReloadButton;move SmallJelly 100 100;collide Jelly SmallJelly 1");
        Assert.False(View.LevelWon.activeSelf);
    }

    [Fact]
    public void AMergedJellyLeavingTheScreenIsNoLoss()
    {
        // A jelly already marked as merged can leave the screen without losing the level.
        Find<MergableShape>("SmallJelly").Merged = true;
        Type("move SmallJelly 100 100");

        Assert.False(View.LevelLost.activeSelf);
    }
}
