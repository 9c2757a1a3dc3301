/*
 * Holds the level-select UI references. On destruction it frees each card's screenshot texture and
 * sprite, clears the container and forces a garbage collection.
 */
using Extensions;
using net.dorrino.scenehandler;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectSceneView : ASceneView<LevelSelectSceneView, LevelSelectSceneController>
{
    public Button BackButton;
    public LevelCard LevelCardPrefab;
    public Transform Container;
    public EventSystem EventSystem;

    private void OnDestroy()
    {
        foreach (var levelCard in Container.GetComponentsInChildren<LevelCard>())
        {
            // The texture is destroyed before the sprite because it is reached through the sprite.
            Destroy(levelCard.ScreenShotImage.sprite.texture);
            Destroy(levelCard.ScreenShotImage.sprite);
        }

        Container.Clear();

        System.GC.Collect();
    }
}
