namespace net.dorrino.scenehandler
{
    /// <summary>
    /// The logic of a scene, made by its view. The scene is named after the controller type less
    /// "Controller".
    /// </summary>
    public abstract class ASceneController<TController, TView>
        where TController : ASceneController<TController, TView>
    {
        public static TController Get { get; internal set; }

        public TView SceneView { get; internal set; }

        public CommandQueue CommandQueue { get; } = new CommandQueue();

        public virtual void Init()
        {
        }

        public void Close()
        {
            CommandQueue.Add(new CloseSceneCommand<TController>()).Execute();
        }
    }
}
