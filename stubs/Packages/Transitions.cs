// Stand-in for Beautiful Transitions: a transition out ends at once and hands completion on to the
// OnTransitionOutComplete of the dialog the objects belong to; camera shake prints.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeautifulTransitions.Scripts.Transitions.Components
{
    public class TransitionManager
    {
        public static TransitionManager Instance { get; } = new TransitionManager();

        public void TransitionOut(GameObject[] transitionGameObjects)
        {
            foreach (GameObject go in transitionGameObjects) go.SendMessageUpwards("OnTransitionOutComplete");
        }

        public void TransitionOutAndLoadScene(string sceneName) { SceneManager.LoadSceneAsync(sceneName); }
    }
}

namespace BeautifulTransitions.Scripts.Shake.Components
{
    public class ShakeCamera
    {
        public static ShakeCamera Instance { get; } = new ShakeCamera();
        public void Shake() { Engine.Log("shake", "camera"); }
    }
}
