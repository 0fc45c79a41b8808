/*
 * Builds a filled 2D mesh from a path of control points. The path is flattened into a polygon,
 * ear-clipped into triangles, and assigned to the MeshFilter and to the MeshCollider if one is
 * present. Reset seeds a 2x2 square and rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using Expandaball;


[RequireComponent(typeof(MeshFilter))]
public class Shape : MonoBehaviour {

	public Path path;
	public int bezierCurveResolution = 10;

	public void Reset() {
		Vector3[] pnts = new [] {
			new Vector3(1, 1),
			new Vector3(-1, 1),
			new Vector3(-1, -1),
			new Vector3(1, -1)
		};
		path = new Expandaball.Path(pnts);
		UpdateMesh();
	}

	private Polygon CreatePolygon() {
		
		List<Vector2> points = new List<Vector2>();
		
		for (int i = 0; i < path.points.Length; i++) {
			ControlPoint p0 = path.points[i];
			// The modulo wraps the last point back to the first, closing the outline.
			ControlPoint p2 = path.points[(i + 1) % path.points.Length];
			points.Add(p0.Position);
			
			// A segment is sampled when either end is curved. t stays strictly between 0 and 1;
			// for example, a resolution of 10 gives t = 1/11 through 10/11. This keeps the end
			// points from being added twice.
			if (p0.Curved || p2.Curved) {
				for (int j = 0; j < bezierCurveResolution; j++) {
					float t = (float) (j + 1) / (bezierCurveResolution + 1);
					Vector2 spline = Util.Bezier3(p0.Position, p0.Handle2, p2.Handle1, p2.Position, t);
					points.Add(spline);
				}
			}
		}

		Vector2[] pts = points.ToArray();

		return new Polygon(pts);
	}
	
	private Mesh CreateMesh(Mesh mesh) {

		Polygon poly = CreatePolygon();

		Vector2[] verts;
		int[] tris;

		Polygon.EarClipping(poly, out verts, out tris);
		
		Vector3[] vertices = new Vector3[verts.Length];
		for (int i = 0; i < vertices.Length; i++) {
			vertices[i] = verts[i];
		}
		
		//assign vertices to mesh
		mesh.Clear();
		mesh.vertices = vertices;

		//assign triangles to mesh
		mesh.triangles = tris;
		//assign uvs to mesh
		mesh.uv = new Vector2[vertices.Length];

		mesh.RecalculateNormals();
		
		return mesh;
	}
	
	[ContextMenu("Update Mesh")]
	public void UpdateMesh() {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		MeshCollider collider = GetComponent<MeshCollider>();
		
		try {
			Mesh mesh = new Mesh();
			CreateMesh(mesh);
			meshFilter.sharedMesh = mesh;

		} catch {
			Debug.LogError("Misformed Polygon!", this);
		}
		
		if (collider) {
			collider.sharedMesh = meshFilter.sharedMesh;
		}
	}

}
