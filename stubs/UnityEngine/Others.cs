// Stand-in for Unity's scene loading, pointer events and assertions (UnityEngine.SceneManagement,
// .EventSystems, .Assertions).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame a scene the host registered with the Engine.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName))
                Engine.sceneToLoad = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no scene of that name is registered");
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Assertions
{
    // Building.cs only imports this namespace, which needs a type to exist.
    public static class Assert { }
}
