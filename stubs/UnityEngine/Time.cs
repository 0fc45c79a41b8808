// Stand-in for the Unity engine's scripting API: Time, advanced by the host's frame loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		internal static float time { get; set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			deltaTime = Host.FrameTime; fixedDeltaTime = 0.02f; timeScale = 1f;
			time = 0; realtimeSinceStartup = 0; frameCount = 0;
		}
	}
}
