using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace net.dorrino.scenehandler
{
    /// <summary>
    /// Loads the scene of TController additively and waits until it is loaded.
    /// </summary>
    public class LoadSceneCommand<TController> : AAsyncCommand
    {
        public override async Task Execute(CancellationToken cancellationToken)
        {
            await SceneManager.LoadSceneAsync(typeof(TController).Name.Replace("Controller", ""), LoadSceneMode.Additive);
        }
    }
}
