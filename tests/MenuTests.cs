/*
 * Opens the level select, settings and hidden debug menu through typed clicks and taps, and checks
 * the cards, saved settings and debug toggles that result. It also checks the camera extension
 * methods against set screen sizes. Level progress and screen size are set before the scene reads
 * them, so each test controls what the cards and camera are built from.
 */
using System.IO;
using System.Linq;
using net.dorrino.jollyjellies;
using net.dorrino.utils;
using UnityEngine;
using Xunit;

/// <summary>
/// The level select, the settings, the hidden debug menu and the camera bounds.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looks up the live cards on every access, so an empty result means the select screen has been
    /// torn down.
    /// </summary>
    private static LevelCard[] Cards => Object.FindObjectsOfType<LevelCard>();

    [Fact]
    public void LevelSelectShowsTheCardsAndLoadsAnOpenOne()
    {
        Type("click HomeButton");

        // There are 86 cards in level order. Only the first is open on a fresh save; the second is
        // locked and covered by its overlay.
        Assert.Equal(86, Cards.Length);
        Assert.Equal("1", Cards[0].LevelNumLabel.text);
        Assert.Equal("Level_Staircase", Cards[1].LevelNameLabel.text);
        Assert.True(Cards[0].LoadButton.interactable);
        Assert.False(Cards[1].LoadButton.interactable);
        Assert.True(Cards[1].LockedOverlay.gameObject.activeSelf);

        Type("click LoadButton");
        Assert.Empty(Cards);
        Assert.Equal("Level 1", View.LevelLabel.text);

        // Going back from the select also removes every card.
        Type("click HomeButton;click BackButton");
        Assert.Empty(Cards);
    }

    [Fact]
    public void CardsShowSavedStarsAndOpenTheNextSlot()
    {
        var levels = ProgressModel.Instance.LevelData;
        // Stars follow the stored ink: 0.5 lights two, 0.7 lights all three and 0 lights none.
        levels.Add(new LevelProgress { Id = "Level_SimplePushing_3", Ink = 0.5f });
        levels.Add(new LevelProgress { Id = "Level_TheSpike", Ink = 0.7f });
        levels.Add(new LevelProgress { Id = "Level_Magazine", Ink = 0f });
        var captures = Path.Combine(Application.streamingAssetsPath, "Captures");
        Directory.CreateDirectory(captures);
        // The capture is written before the select opens and deleted right after, so the
        // screenshot sprite must be read while the cards are built.
        File.WriteAllBytes(Path.Combine(captures, "Level_Staircase.jpg"), new byte[] { 0xFF, 0xD8 });
        Type("click HomeButton");
        Directory.Delete(captures, true);

        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.white }, Stars(Cards[0]));
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.yellow }, Stars(Cards[15]));
        Assert.Equal(new[] { Color.white, Color.white, Color.white }, Stars(Cards[8]));
        // A level with saved progress stays open even with 0 ink. With three saved levels, card 3
        // also opens, while cards 1 and 4 stay locked.
        Assert.True(Cards[8].LoadButton.interactable);
        Assert.False(Cards[1].LoadButton.interactable);
        Assert.True(Cards[3].LoadButton.interactable);
        Assert.False(Cards[4].LoadButton.interactable);
        Assert.Equal("Level_Staircase.jpg", Cards[1].ScreenShotImage.sprite.name);
        // A card with no capture file falls back to the NoScreenShot sprite.
        Assert.Equal("NoScreenShot", Cards[2].ScreenShotImage.sprite.name);
    }

    private static Color[] Stars(LevelCard card) => new[] { card.Star1.color, card.Star2.color, card.Star3.color };

    [Fact]
    public void SettingsMuteAndStopVibrationAndAreKept()
    {
        Type("click SettingsButton");
        Assert.True(View.SoundButton.gameObject.activeSelf);

        Type("click SoundButton;click VibrationButton;collide Jelly SmallJelly 1");
        Assert.All(View.SoundController.GetComponentsInChildren<AudioSource>(), source => Assert.True(source.mute));
        // An alpha of 0.5 marks a button as switched off.
        Assert.Equal(0.5f, View.SoundButton.GetComponent<UnityEngine.UI.Image>().color.a);
        // Muted sounds still reach the log with a muted note, while haptics are not logged at all.
        Assert.Contains("(muted: Pop", Output);
        Assert.DoesNotContain("Haptic", Output);

        // Both settings survive the restart, and switching vibration back on brings haptics back.
        Restart();
        Assert.Equal(0.5f, View.VibrationButton.GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.True(View.SoundController.LevelAudio.mute);
        Type("click SettingsButton;click VibrationButton");
        Assert.Contains("Haptic: LightImpact", Output);

        Type("click SettingsButton");
        Assert.False(View.SoundButton.gameObject.activeSelf);
    }

    [Fact]
    public void FiveTapsInTheTopRightCornerToggleTheDebugMenu()
    {
        // Five taps at the top-right corner open the debug menu, the FPS display and the event
        // log.
        Type(string.Concat(Enumerable.Repeat("tap 1050 1900;", 4)) + "tap 1050 1900");
        Assert.True(View.PrevButton.gameObject.activeSelf);
        Assert.Equal("60 FPS", View.FpsDisplay.Label.text);
        Assert.True(DebugDisplay.Get.gameObject.activeSelf);
        Assert.Contains("Event LevelStart: 1", DebugDisplay.Get.Label.text);

        Type("click PrevButton");
        // Prev from Level 1 wraps around to Level 86, and Next wraps back again.
        Assert.Equal("Level 86", View.LevelLabel.text);
        Type("click NextButton");
        Assert.Equal("Level 1", View.LevelLabel.text);

        Type(string.Concat(Enumerable.Repeat("tap 1050 1900;", 4)) + "tap 1050 1900");
        Assert.False(View.NextButton.gameObject.activeSelf);
        Assert.False(DebugDisplay.Get.gameObject.activeSelf);
    }

    [Fact]
    public void DebugTapsCountOnlyInTheCornerAndWithinThreeSeconds()
    {
        // Taps near the bottom edge do not count toward the five.
        Type(string.Concat(Enumerable.Repeat("tap 1050 10;", 5)));
        Assert.False(View.PrevButton.gameObject.activeSelf);

        // A 150-frame pause before the fifth tap resets the count.
        Type(string.Concat(Enumerable.Repeat("tap 1050 1900;", 4)) + "frames 150;tap 1050 1900");
        Assert.False(View.PrevButton.gameObject.activeSelf);
    }

    [Fact]
    public void ANameThatIsNoLevelKeepsTheLevelNumber()
    {
        Type("frames 1");
        // The load by name fails and is logged, and LevelNum keeps the value from the load before
        // it.
        GameSceneController.Get.CommandQueue.Add(new LoadLevelCommand(1)).Add(new LoadLevelCommand("NoLevel")).Execute();
        Type("frames 10");

        Assert.Equal(1, View.LevelNum);
        Assert.Contains("Scene 'NoLevel' couldn't be loaded", Output);
    }

    [Fact]
    public void CameraBoundsFollowTheirSummaries()
    {
        Screen.width = 1000;
        Screen.height = 2000;
        var camera = Camera.main;
        camera.orthographicSize = 10;

        // A 1000 by 2000 screen with size 10 gives a height of 20 and a width of 20 × 0.5 = 10.
        Assert.Equal(new Vector3(10, 20, 500), camera.OrthographicBounds().size);
        Assert.Equal(camera.OrthographicBounds(), camera.GetComponent<CameraRenderBounds>().Bounds);
        var wide = camera.WideBounds();
        Assert.Equal(13.333f, wide.size.y, 3);
        // Wide bounds keep the screen bottom at -10.
        Assert.Equal(-10, wide.min.y, 3);
        Assert.Equal(21.654f, camera.TallBounds().size.y, 3);
        // A width of 10 over the reference height of 17.778 is 0.5625, and 0.5 / 0.5625 gives the
        // 0.889 aspect scale.
        Assert.Equal(17.778f, camera.ReferenceBounds().size.y, 3);
        Assert.Equal(0.889f, camera.AspectScale(), 3);
        Screen.width = 4000;
        // At a 4000 width the aspect is 2, and the scale is capped at 1.
        Assert.Equal(1, camera.AspectScale());
    }

    [Fact]
    public void TheCameraSizeIsClampedForTheScreen()
    {
        Screen.width = 900;
        Screen.height = 2000;
        Restart();
        // A narrow 900 by 2000 screen raises the size to 12, and a square screen lowers it to 8.
        Assert.Equal(12, Camera.main.orthographicSize);

        Screen.width = 2000;
        Restart();
        Assert.Equal(8, Camera.main.orthographicSize);
    }
}
