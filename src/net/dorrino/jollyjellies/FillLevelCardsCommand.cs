/*
 * Builds one level card per line of the level_names text resource, numbered from 1 in file order.
 * A level with a progress record shows its Ink value as progress and loads when clicked. Among
 * levels without a record, only the card numbered one past the record count is unlocked. Cards are
 * set up one after another, each waiting for its screenshot.
 */
namespace net.dorrino.jollyjellies
{
    using System.Linq;
    using System.Threading.Tasks;
    using net.dorrino.scenehandler;
    using UnityEngine;
    using UnityEngine.Events;

    public class FillLevelCardsCommand : AAsyncCommand
    {
        public override async Task Execute(System.Threading.CancellationToken cancellationToken)
        {
            var sceneView = LevelSelectSceneController.Get.SceneView;
            var levelData = ProgressModel.Instance.LevelData;

            var levelNames = Resources.Load<TextAsset>("level_names").text.Split('\n').ToList();

            var currentLevel = levelData.Count;

            var levelNum = 1;
            foreach (var levelName in levelNames)
            {
                var levelObj = Object.Instantiate(sceneView.LevelCardPrefab, sceneView.Container);
                // slot copies the number before the increment, so each card and its closure get
                // their own 1-based number.
                var slot = levelNum;
                levelNum++;

                // Records are matched to names by Id; a name with no record goes to the else
                // branch.
                var level = levelData.FirstOrDefault(l => l.Id == levelName);

                if (level != null)
                {
                    await levelObj.Setup(slot, level.Ink, true, levelName);

                    levelObj.LoadButton.onClick.AddListener(() =>
                    {
                        LevelSelectSceneController.Get.LoadLevel(levelName);
                    });
                }
                else
                {
                    // Example: with 3 records, card 4 is the only card without a record that is
                    // unlocked and clickable.
                    var unlocked = slot == currentLevel + 1;

                    await levelObj.Setup(slot, 0f, unlocked, levelName);

                    if (unlocked)
                    {
                        levelObj.LoadButton.onClick.AddListener(() =>
                        {
                            LevelSelectSceneController.Get.LoadLevel(levelName);
                        });
                    }
                }
            }
        }
    }
}
