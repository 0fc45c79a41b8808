// Stand-in for the Unity engine's scripting API: Application (scene loading, paths, platform) and AsyncOperation.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		/// <summary>
		/// Settable in this stub, whereas Unity's persistentDataPath is read-only.
		/// </summary>
		public static string persistentDataPath { get; set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(int index) { Host.RequestLoad(Host.SceneIndex(index)); }
		public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			AsyncOperation op = new AsyncOperation(Host.SceneIndex(index));
			Host.asyncOps.Add(op);
			return op;
		}
	}

	public class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal readonly int scene;
		internal bool done;
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		internal AsyncOperation(int scene) { this.scene = scene; }
		bool IYieldWait.KeepWaiting { get { return !done; } }
	}
}
