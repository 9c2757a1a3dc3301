namespace net.dorrino.scenehandler
{
    /// <summary>
    /// A command that is done when Execute returns.
    /// </summary>
    public abstract class ASyncCommand
    {
        public abstract void Execute();
    }
}
