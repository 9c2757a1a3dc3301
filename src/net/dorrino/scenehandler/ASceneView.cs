using UnityEngine;

namespace net.dorrino.scenehandler
{
    /// <summary>
    /// The view of a scene: on Awake it creates its controller, hands it this view, makes it the
    /// controller's Get and starts it with Init.
    /// </summary>
    public abstract class ASceneView<TView, TController> : MonoBehaviour
        where TView : ASceneView<TView, TController>
        where TController : ASceneController<TController, TView>, new()
    {
        protected virtual void Awake()
        {
            var controller = new TController { SceneView = (TView)this };
            ASceneController<TController, TView>.Get = controller;
            controller.Init();
        }
    }
}
