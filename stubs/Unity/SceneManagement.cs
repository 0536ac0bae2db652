// Stand-in for Unity's scene management: the active scene and loads that happen at the start of
// the next frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        volatile bool done;
        public bool isDone { get => done; internal set => done = value; }
        /// <summary>
        /// Progress jumps straight from 0 to 1, while Unity reports values in between during the
        /// load.
        /// </summary>
        public float progress => done ? 1f : 0f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene < 0
            ? new Scene { name = "", buildIndex = -1 }
            : new Scene { name = Engine.scenes[Engine.activeScene].name, buildIndex = Engine.activeScene };

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            Engine.RequestScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
