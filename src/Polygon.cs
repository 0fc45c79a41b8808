using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An ordered outline of 2D vertices. The triangulation helpers read it as a closed loop, with the
/// last vertex joined to the first.
/// </summary>
[System.Serializable]
public class Polygon : System.ICloneable {
	public List<Vector2> verts;

	/// <summary>
	/// Copies the given vertices into a new list, so later changes to the source do not reach this
	/// polygon.
	/// </summary>
	public Polygon(IEnumerable<Vector2> verts) {
		this.verts = new List<Vector2>(verts);
	}
	
	/// <summary>
	/// Reads the outline as the two sides of a strip. The first half runs forward and the second
	/// half runs back, so vertex 0 faces the last one. Pairs are stitched from both ends inward,
	/// two triangles per step. Six vertices give (0,5,1), (5,4,1), (1,4,2) and (4,3,2).
	/// </summary>
	public static void TriStrip(Polygon poly, out Vector2[] verts, out Vector2[] uv, out int[] tris) {
		verts = poly.verts.ToArray();

		int outerVertCount = verts.Length;
		int triCount = outerVertCount - 2;

		uv = new Vector2[outerVertCount];
		tris = new int[triCount * 3];

		int outerLeftCounter = 0;
		int outerRightCounter = outerVertCount - 1;

		// With an odd vertex count triCount/2 rounds down, so the last three indices stay 0.
		for (int i = 0; i < triCount/2; i++) {
			int o1 = outerLeftCounter;
			int o2 = o1 + 1;
			int o3 = outerRightCounter;
			int o4 = o3 - 1;

			int t = i * 6;

			tris[t + 0] = o1;
			tris[t + 1] = o3;
			tris[t + 2] = o2;
			tris[t + 3] = o3;
			tris[t + 4] = o4;
			tris[t + 5] = o2;

			outerLeftCounter++;
			outerRightCounter--;
		}

		// The first half of the vertices, one side of the strip, gets UV (1,1) and the rest get
		// (0,0). With an odd count the middle vertex falls in the second half.
		for (int j = 0; j < outerVertCount / 2; j++) {
			uv[j] = Vector2.one;
		}
		for (int j = outerVertCount / 2; j < outerVertCount; j++) {
			uv[j] = Vector2.zero;
		}
	}


	/// <summary>
	/// Same stitching as TriStrip, but every triangle gets its own three vertices, so normals, UVs
	/// and colours are never shared between triangles. The index list is then just 0, 1, 2 and so
	/// on.
	/// </summary>
	public static void TriStripSeperateTriangles(Polygon poly, out Vector2[] verts, out Vector2[] uv, out int[] tris, out Vector3[] normals, out Color[] colors) {
		
		Vector2[] vertsA = poly.verts.ToArray();

		int outerVertCount = vertsA.Length;
		int triCount = outerVertCount - 2;

		verts = new Vector2[triCount * 3];
		normals = new Vector3[triCount * 3];
		uv = new Vector2[triCount * 3];
		colors = new Color[triCount * 3];
		tris = new int[triCount * 3];

		int outerLeftCounter = 0;
		int outerRightCounter = outerVertCount - 1;

		for (int i = 0; i < triCount/2; i++) {
			int o1 = outerLeftCounter;
			int o2 = o1 + 1;
			int o3 = outerRightCounter;
			int o4 = o3 - 1;

			Vector2 uvA1 = new Vector2(0.5f, 0);
			Vector2 uvA2 = new Vector2(0.5f, 0);
			Vector2 uvB1 = new Vector2(0.5f, 1);
			Vector2 uvB2 = new Vector2(0.5f, 1);

			Color colorA1 = Color.white;
			Color colorA2 = Color.white;
			Color colorB1 = Color.white;
			Color colorB2 = Color.white;

			// UV x runs 0 to 0.5 on the first pair, 0.5 to 1 on the last pair, and stays 0.5
			// between. Alpha 0 on the outer edge of the first and last pairs fades the strip ends.
			// With only one pair, only the first branch runs.
			if (i == 0) {
				uvA1 = new Vector2(0, 0);
				uvA2 = new Vector2(0.5f, 0);
				uvB1 = new Vector2(0, 1);
				uvB2 = new Vector2(0.5f, 1);

				colorA1.a = 0;
				colorB1.a = 0;
			} else if (i == triCount/2 - 1) {
				uvA1 = new Vector2(0.5f, 0);
				uvA2 = new Vector2(1, 0);
				uvB1 = new Vector2(0.5f, 1);
				uvB2 = new Vector2(1, 1);

				colorA2.a = 0;
				colorB2.a = 0;
			}

			// Each vertex normal points across the strip toward its partner: o1 toward o3 and o3
			// back toward o1, and likewise o2 and o4.
			Vector3 normalA = (vertsA[o3] - vertsA[o1]).normalized;
			Vector3 normalB = (vertsA[o4] - vertsA[o2]).normalized;

			Vector3 normalA2 = -normalA;
			Vector3 normalB2 = -normalB;

			verts[i * 6 + 0] = vertsA[o1];
			verts[i * 6 + 1] = vertsA[o3];
			verts[i * 6 + 2] = vertsA[o2];
			verts[i * 6 + 3] = vertsA[o3];
			verts[i * 6 + 4] = vertsA[o4];
			verts[i * 6 + 5] = vertsA[o2];

			uv[i * 6 + 0] = uvA1;
			uv[i * 6 + 1] = uvB1;
			uv[i * 6 + 2] = uvA2;
			uv[i * 6 + 3] = uvB1;
			uv[i * 6 + 4] = uvB2;
			uv[i * 6 + 5] = uvA2;

			normals[i * 6 + 0] = normalA;
			normals[i * 6 + 1] = normalA2;
			normals[i * 6 + 2] = normalB;
			normals[i * 6 + 3] = normalA2;
			normals[i * 6 + 4] = normalB2;
			normals[i * 6 + 5] = normalB;

			colors[i * 6 + 0] = colorA1;
			colors[i * 6 + 1] = colorB1;
			colors[i * 6 + 2] = colorA2;
			colors[i * 6 + 3] = colorB1;
			colors[i * 6 + 4] = colorB2;
			colors[i * 6 + 5] = colorA2;

			outerLeftCounter++;
			outerRightCounter--;
		}

		for (int i = 0; i < triCount * 3; i++) {
			tris[i] = i;
		}
	}

	/// <summary>
	/// Expects a simple, counter-clockwise outline, since only a left turn counts as convex. Each
	/// cut emits one triangle and drops one vertex from poly2.
	/// </summary>
	public static void EarClipping(Polygon poly, out Vector2[] verts, out int[] tris) {
		verts = poly.verts.ToArray();
		List<int> _tris = new List<int>();

		List<int> poly2 = new List<int>();
		List<int> concave = new List<int>();
		List<int> convex = new List<int>();
		List<int> ears = new List<int>();


		//# Evaluate each vertex
		for (int i = 0; i < verts.Length; i++) {
			poly2.Add(i); //add vertex's index to polyList
		}
		
		// Pass c looks at the triple c, c+1, c+2 and files the middle vertex, so vertex 0 is
		// classified in the last pass.
		for (int c = 0; c < poly2.Count; c++) {

			int i0 = c;
			int i1 = Util.Mod(c + 1, verts.Length);
			int i2 = Util.Mod(c + 2, verts.Length);

			bool reflex = IsReflex(verts[i0], verts[i1], verts[i2]);
			bool isEar = false;

			//check if reflex
			if (reflex) {// add to concave
				concave.Add(i1);
				
			} else {
				convex.Add(i1);

				isEar = IsEar(poly.verts, poly2, i1);
				
				if (isEar) { //if center ear add it to ears
					ears.Add(i1);
				}
			}
		}

		int cuts = 0;

		// Ears are taken from the front. If none is left, ears[0] throws
		// ArgumentOutOfRangeException, as with a clockwise outline where every vertex reads as
		// reflex.
		while(poly2.Count > 2) { //there are more than 2 vertices in list

			cuts++;
			// An outline of n vertices needs n - 2 cuts, so beyond 102 vertices the mesh keeps
			// only 100 triangles.
			if (cuts > 100) {
				break;
			}

			//chooseVertex ear
			int vertex = ears[0];


			//get Adjacent vertices i2,i1,i0
			int i2 = poly2[Util.Mod(poly2.IndexOf(vertex) - 2, poly2.Count)];
			// i1 and i0 are the ear's previous and next vertices, i2 and i3 the ones beyond them.
			// The triangle is written next, ear, previous, the reverse of the outline's order.
			int i1 = poly2[Util.Mod(poly2.IndexOf(vertex) - 1, poly2.Count)];
			int i0 = poly2[Util.Mod(poly2.IndexOf(vertex) + 1, poly2.Count)];
			int i3 = poly2[Util.Mod(poly2.IndexOf(vertex) + 2, poly2.Count)];

			Vector2 v2 = verts[i2]; //get position of adjacent verts
			Vector2 v1 = verts[i1];
			Vector2 v0 = verts[i0];
			Vector2 v3 = verts[i3];

			//add triangle i0,vertex,i1
			_tris.Add(i0);
			_tris.Add(vertex);
			_tris.Add(i1);
			
			//remove from lists
			convex.Remove(vertex);
			ears.Remove(vertex);
			// Removing the ear changes the neighbours of i1 and i0 only, so only those two are
			// reclassified below. A newly found ear goes to the front of the list and is clipped
			// next.
			poly2.Remove(vertex);
			
			//check i1 of triangle
			//if concave
			if (concave.Contains(i1)) {
				//check if still concave
				if (!IsReflex(v2, v1, v0)) { //if convex
											 // remove from concave
					concave.Remove(i1);
					// add vector to convex
					convex.Add(i1);
					if (IsEar(verts, poly2, i1)) {
						ears.Insert(0, i1); //add to ears
					}
				}
					
			} else if (ears.Contains(i1)) { //is convex and in ears
				if (!IsEar(verts, poly2, i1)) { //is not ear
					ears.Remove(i1); //remove from earlist
				}
			} else if (convex.Contains(i1)) {  //is convex and not in ears
				if (!ears.Contains(i1) && IsEar(verts, poly2, i1)) { // is ear, but not on earlist
					ears.Insert(0, i1); //add to ears
				}
			}
			
			// check i0 of triangle
			//if concave
			if (concave.Contains(i0)) {
				//check if still concave
				if (!IsReflex(v1, v0, v3)) { //if convex
											 // remove from concave
					concave.Remove(i0);
					// add vector to convex
					convex.Add(i0);
					if (IsEar(verts, poly2, i0)) {
						ears.Insert(0, i0); //add to ears
					}
				}
					
			} else if (ears.Contains(i0)) { //is convex and in ears
				if (!IsEar(verts, poly2, i0)) { //is not ear
					ears.Remove(i0); //remove from earlist
				}
			} else if (convex.Contains(i0)) {  //is convex and not in ears
				if (!ears.Contains(i0) && IsEar(verts, poly2, i0)) { // is ear, but not on earlist
					ears.Insert(0, i0); //add to ears
				}
			}
		}

		tris = _tris.ToArray();
	}

	/// <summary>
	/// True when no other remaining vertex, reflex or not, lies in the triangle formed with the
	/// current neighbours in poly. Convexity is not checked here.
	/// </summary>
	private static bool IsEar(IList<Vector2> verts, List<int> poly, int vertex) {

		int index = vertex;

		int i2 = poly[Util.Mod(poly.IndexOf(index) - 1, poly.Count)];
		int i1 = index;
		int i0 = poly[Util.Mod(poly.IndexOf(index) + 1, poly.Count)];

		Vector2 v2 = verts[i2];
		Vector2 v1 = verts[i1];
		Vector2 v0 = verts[i0];

		//is ear
		bool isEar = true;
		
		// for each other vertex, check if in triangle
		for (int i = 0; i < poly.Count; i++) {
			int test = poly[i];
			if (test != i2 && test != i1 && test != i0) {
				Vector2 v = verts[test];
				if (IsInTriangle(v, v2, v1, v0)) {
					isEar = false; //triangle is not an ear!
					break;
				}
			}
		}

		return isEar;
	}

	private static bool IsEar(List<Vector2> verts, int index) {
		
		int i2 = (index - 1 + verts.Count) % verts.Count;
		int i1 = (index + 1) % verts.Count;
		int i0 = (index + 2) % verts.Count;
		
		Vector2 v2 = verts[i2];
		Vector2 v1 = verts[i1];
		Vector2 v0 = verts[i0];
		
		//is ear
		bool isEar = true;
		
		// for each other vertex, check if in triangle
		for (int i = 0; i < verts.Count; i++) {
			if (i != i2 && i != i1 && i != i0) {
				Vector2 v = verts[i];
				if (IsInTriangle(v, v2, v1, v0)) {
					isEar = false; //triangle is not an ear!
					break;
				}
			}
		}
		
		return isEar;
	}

	/// <summary>
	/// Sign of the cross product of b-a and c-a, positive for a left turn at b. Zero counts as
	/// reflex, so a collinear vertex is not filed as convex. For example, (0,0), (1,0), (1,1) gives
	/// 1, which is convex.
	/// </summary>
	public static bool IsReflex(Vector2 a, Vector2 b, Vector2 c) {
		float cp = (b.x - a.x)*(c.y - a.y) - (b.y - a.y)*(c.x - a.x);
		
		return cp <= 0;
	}


	/// <summary>
	/// Barycentric test with u along a to c and v along a to b. Points on edges a-b and a-c count
	/// as inside, points on edge b-c do not.
	/// </summary>
	public static bool IsInTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
	{
		Vector2 v0 = c - a;
		Vector2 v1 = b - a;
		Vector2 v2 = p - a;
		
		// Compute dot products
		float dot00 = Vector2.Dot(v0, v0);
		float dot01 = Vector2.Dot(v0, v1);
		float dot02 = Vector2.Dot(v0, v2);
		float dot11 = Vector2.Dot(v1, v1);
		float dot12 = Vector2.Dot(v1, v2);
		
		// Compute barycentric coordinates
		float invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
		float u = (dot11 * dot02 - dot01 * dot12) * invDenom;
		float v = (dot00 * dot12 - dot01 * dot02) * invDenom;
		
		// Check if point is in triangle
		return (u >= 0) && (v >= 0) && (u + v < 1);
	}

	/// <summary>
	/// The constructor copies the list, so the clone's vertices can be edited independently.
	/// </summary>
	public object Clone() {
		return new Polygon(verts);
	}
}
