/*
 * Fills one level-select card with its labels, button state, star colours from a progress
 * fraction, and a screenshot sprite loaded from the capture folder. Setup finishes only after the
 * screenshot load is awaited. The lock overlay and stars are only changed for unlocked cards, so
 * locked cards keep their prefab look.
 */
using System.IO;
using System.Threading.Tasks;
using Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelCard : MonoBehaviour
{
    public TextMeshProUGUI LevelNumLabel;
    public TextMeshProUGUI LevelNameLabel;
    public Button LoadButton;
    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Image ScreenShotImage;
    public Image LockedOverlay;

    public async Task Setup(int i, float progress, bool unlocked, string levelname)
    {
        LevelNameLabel.SetText(levelname);
        LevelNumLabel.SetText(i.ToString());
        LoadButton.interactable = unlocked;

        if (unlocked)
        {
            LockedOverlay.SetActive(false);
            // Example: progress 0.5 colours Star1 (0.5 > 0) and Star2 (0.5 > 0.3333) yellow, but
            // not Star3.
            Star1.color = progress > 0 ? Color.yellow : Color.white;
            Star2.color = progress > 0.3333f ? Color.yellow : Color.white;
            Star3.color = progress > 0.6667f ? Color.yellow : Color.white;
        }


        await LoadScreenShot(levelname);
    }

    private async Task LoadScreenShot(string levelname)
    {
        var filePath = Path.Combine(PathConstants.DefaultCapturePath, $"{levelname}.jpg");

        using var www = new WWW(filePath);
        await www;

        // If the file is missing or can't be read, error is set and the image keeps whatever
        // sprite it already had.
        if (www.error == null)
        {
            ScreenShotImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height),
                new Vector2(0.5f, 0.5f));
        }
    }
}
