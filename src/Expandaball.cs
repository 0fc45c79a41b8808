using UnityEngine;

namespace Expandaball
{
	/// <summary>
	/// A closed outline of control points; the last point joins the first.
	/// </summary>
	[System.Serializable]
	public class Path
	{
		public ControlPoint[] points;

		public Path()
		{
			points = new ControlPoint[0];
		}

		/// <summary>
		/// Straight control points at the given positions.
		/// </summary>
		public Path(Vector3[] positions)
		{
			points = new ControlPoint[positions.Length];
			for (int i = 0; i < positions.Length; i++)
			{
				points[i] = new ControlPoint(new Vector2(positions[i].x, positions[i].y));
			}
		}
	}

	/// <summary>
	/// A point of a Path. Handle1 shapes the curve arriving at it, Handle2 the curve leaving it;
	/// both sit on the point itself while it is straight.
	/// </summary>
	[System.Serializable]
	public class ControlPoint
	{
		public Vector2 Position;
		public Vector2 Handle1;
		public Vector2 Handle2;
		public bool Curved;

		public ControlPoint()
		{
		}

		public ControlPoint(Vector2 position)
		{
			Position = Handle1 = Handle2 = position;
			Curved = false;
		}
	}
}
