using System.Threading;
using System.Threading.Tasks;

namespace net.dorrino.scenehandler
{
    /// <summary>
    /// A command that the queue awaits before the next one runs.
    /// </summary>
    public abstract class AAsyncCommand
    {
        public abstract Task Execute(CancellationToken cancellationToken);
    }
}
