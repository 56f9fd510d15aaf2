// Stand-in for UnityEngine's Rect, Bounds and Ray: geometry value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Rect also has xMin, xMax, center and Contains; this one has only position and size.
	/// </summary>
	public struct Rect : IEquatable<Rect>
	{
		float _x, _y, _w, _h;
		public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }

		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _w; } set { _w = value; } }
		public float height { get { return _h; } set { _h = value; } }

		public bool Equals(Rect o) { return _x == o._x && _y == o._y && _w == o._w && _h == o._h; }
		public override bool Equals(object o) { return o is Rect r && Equals(r); }
		public override int GetHashCode() { return _x.GetHashCode() ^ (_w.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_h.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _w, _h); }
	}

	/// <summary>
	/// Unlike Unity's Bounds, there is no Contains, Intersects or Expand here.
	/// </summary>
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 _center, _extents;
		public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
		public Vector3 extents { get { return _extents; } set { _extents = value; } }
		public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { _extents = (max - min) * 0.5f; _center = min + _extents; }
		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public bool Equals(Bounds o) { return _center.Equals(o._center) && _extents.Equals(o._extents); }
		public override bool Equals(object o) { return o is Bounds b && Equals(b); }
		public override int GetHashCode() { return _center.GetHashCode() ^ (_extents.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + _center + ", Extents: " + _extents; }
	}

	/// <summary>
	/// Unity's Ray also has GetPoint, which this one lacks.
	/// </summary>
	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public override string ToString() { return "Origin: " + _origin + ", Dir: " + _direction; }
	}
}
