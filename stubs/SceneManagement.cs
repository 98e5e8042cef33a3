// Stand-in for Unity's UnityEngine.SceneManagement. A scene here is only a name: the objects made
// after a load stand for its contents. LoadScene is the host's side, done at once.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene? active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        // Single: the old scene's objects go, but those kept by DontDestroyOnLoad; Additive: only
        // the new scene is announced.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var scene = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Transform.roots.Where(r => !r.gameObject.persistent).ToList())
                    Object.Destroy(root.gameObject);
                if (active is Scene old) sceneUnloaded?.Invoke(old);
                active = scene;
            }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
