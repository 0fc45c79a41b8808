// Stand-in for the Unity engine's scripting API: cameras (orthographic only; nothing is rendered).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>Viewport area on the screen, 0..1.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)o;
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		/// <summary>For an orthographic camera looking along +z from its position: 0..1 across the view, z is the depth.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(
				(position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f,
				(position.y - c.y) / (2 * orthographicSize) + 0.5f,
				position.z - c.z);
		}
	}
}
