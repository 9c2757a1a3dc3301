/*
 * Swaps the additively loaded level scene. It unloads the current level, works out the next index
 * from the offset or the name, loads the new scene additively and waits for the end of the frame.
 * Then it tracks LevelStart, prepares the view and connects the scene's LevelConfigurator win and
 * lose actions to GameSceneController. All level state lives on the controller's SceneView.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Framework.Service;
using net.dorrino.scenehandler;

namespace net.dorrino.jollyjellies {
    
    public class LoadLevelCommand : AAsyncCommand {
        /// <summary>
        /// The name constructor leaves _offset at 0 and the offset constructor leaves _name null.
        /// </summary>
        private readonly int _offset;
        private readonly string _name;
        
        public LoadLevelCommand(int offset) {
            _offset = offset;
        }
        
        public LoadLevelCommand(string name) {
            _name = name;
        }
        

        public override async Task Execute(CancellationToken cancellationToken) {
            var controller = GameSceneController.Get;
            var view = controller.SceneView;
            var numScenes = LevelService.Get.All.Count;

            // Unload old scene if existing
            if (view.LevelLoaded) {
                Debug.Log($"--- Unloading scene: {view.CurrentLevelName}");
                await SceneManager.UnloadSceneAsync(view.CurrentLevelName);
                Debug.Log($"--- Done unloading scene: {view.CurrentLevelName}");

                // calculate new level number and scene name
                switch (_offset) {
                    // Handles offset 0 and name loads: it uses the name's index, or keeps the
                    // current index when the name is not in the list.
                    default:
                        int id = LevelService.Get.All.FindIndex(name => name == _name);
                        view.LevelNum = id == -1 ? view.LevelNum : id;
                        break;
                    case 1:
                        // Wraps forward: with 5 levels, index 4 becomes 0.
                        view.LevelNum = view.LevelNum < numScenes - 1 ? view.LevelNum + 1 : 0;
                        break;
                    case -1:
                        // Wraps backward: with 5 levels, index 0 becomes 4.
                        view.LevelNum = view.LevelNum == 0 ? numScenes - 1 : view.LevelNum - 1;
                        break;
                }
            }

            // A given name is used as is; otherwise an out-of-range index falls back to the first
            // level's name without changing LevelNum.
            view.CurrentLevelName = _name ?? (view.LevelNum < numScenes
                                                 ? LevelService.Get.All[view.LevelNum]
                                                 : LevelService.Get.All.First());

            view.Reset();
            Debug.Log($"+++ Loading scene: {view.CurrentLevelName}");
            await SceneManager.LoadSceneAsync(view.CurrentLevelName, LoadSceneMode.Additive);
            await new WaitForEndOfFrame();
            Debug.Log($"+++ Done loading scene: {view.CurrentLevelName}");
            view.LevelLoaded = true;
            // Reports a 1-based level number.
            TrackingService.Get.TrackAppEvent("LevelStart", view.LevelNum + 1);
            view.Prepare();
            view.CurrentLevelConfigurator = Object.FindObjectOfType<LevelConfigurator>();

            // Without a configurator, no win or lose handler is attached for this level.
            if (view.CurrentLevelConfigurator == null) {
                Debug.LogWarning("NO LEVEL OBJECTIVE OBSERVER!!!");
            }
            else {
                view.CurrentLevelConfigurator.CompleteAction += controller.WinLevel;
                view.CurrentLevelConfigurator.LoseAction += controller.LoseLevel;
            }
        }
    }

}
