using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace net.dorrino.scenehandler
{
    /// <summary>
    /// Unloads the scene of TController and waits until it is gone.
    /// </summary>
    public class CloseSceneCommand<TController> : AAsyncCommand
    {
        public override async Task Execute(CancellationToken cancellationToken)
        {
            await SceneManager.UnloadSceneAsync(typeof(TController).Name.Replace("Controller", ""));
        }
    }
}
