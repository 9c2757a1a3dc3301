/*
 * Runs the level-select scene. Init wires the back button to Close and queues the card-filling
 * command. LoadLevel queues three steps in order: disable input, load the named level, close this
 * scene.
 */
using Extensions;
using net.dorrino.jollyjellies;
using net.dorrino.scenehandler;
using UnityEngine;

public class LevelSelectSceneController : ASceneController<LevelSelectSceneController, LevelSelectSceneView>
{
    public override void Init()
    {
        SceneView.BackButton.onClick.AddListener(() =>
        {
            Close();
        });

        CommandQueue
            .Add(new FillLevelCardsCommand())
            .Execute();
        base.Init();
    }

    public void LoadLevel(string levelName)
    {
        CommandQueue.Add(new ActionCommand(() =>
            {
                // Turning off the event system first stops further clicks while the level loads.
                SceneView.EventSystem.SetActive(false);
            })).Add(new LoadLevelCommand(levelName))
            .Add(new CloseSceneCommand<LevelSelectSceneController>())
            .Execute();
    }
}
