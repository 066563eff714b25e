// Stand-in for Vectrosity's VectorLine (asset-store line-drawing library, not available here): keeps the line's points and state, draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous = 0, Discrete = 1 }

	public class VectorLine
	{
		public string name;
		public List<Vector3> points3;
		public float lineWidth;
		public LineType lineType;
		public Material material;
		public Transform drawTransform;
		public bool active = true;

		private readonly GameObject line_object;
		private bool auto_drawing;
		private bool normals;
		private bool tangents;

		public VectorLine(string name, List<Vector3> points, float width, LineType lineType)
		{
			this.name = name;
			points3 = points;
			lineWidth = width;
			this.lineType = lineType;
			line_object = new GameObject(name, typeof(RectTransform), typeof(MeshRenderer));
		}

		/// <summary>The line's own object (a RectTransform with a MeshRenderer), as Vectrosity creates it.</summary>
		public RectTransform rectTransform { get { return line_object.transform as RectTransform; } }

		/// <summary>Fills the points with a circle around origin in the plane whose normal is up; a continuous line closes on its first point.</summary>
		public void MakeCircle(Vector3 origin, Vector3 up, float radius)
		{
			int count = points3.Count;
			if (count < 2) return;
			Vector3 normal = up.normalized;
			Vector3 side = Vector3.Cross(normal, Mathf.Abs(normal.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
			Vector3 forward = Vector3.Cross(side, normal).normalized;
			int segments = lineType == LineType.Continuous ? count - 1 : count / 2;
			for (int i = 0; i < count; i++) {
				int step = lineType == LineType.Continuous ? i : (i + 1) / 2;
				float angle = 2f * Mathf.PI * step / segments;
				points3[i] = origin + (side * Mathf.Cos(angle) + forward * Mathf.Sin(angle)) * radius;
			}
		}

		public void Draw3DAuto() { auto_drawing = true; }
		public void StopDrawing3DAuto() { auto_drawing = false; }
		public void AddNormals() { normals = true; }
		public void AddTangents() { tangents = true; }
	}
}
