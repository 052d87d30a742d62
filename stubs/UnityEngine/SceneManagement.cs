// A plain stand-in for the Unity engine's scene manager, not the engine itself. It keeps which scene
// is loaded and which one was asked for; the host builds the scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Host side: the loaded scene, and the scene asked for that the host has not built yet.
        public static string loaded;
        public static string requested;

        public static int sceneCount => 1;

        public static void LoadScene(string sceneName) { requested = sceneName; }

        public static Scene GetActiveScene() => new Scene { name = loaded };

        public static Scene GetSceneAt(int index) => GetActiveScene();

        // One scene is loaded at a time here, and the last loaded scene is never unloaded.
        public static void UnloadSceneAsync(Scene scene) { }
    }
}
