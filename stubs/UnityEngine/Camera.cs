// Stand-in for UnityEngine's Camera: projection settings and real screen/world conversions (orthographic and perspective)
// from the camera's transform and the Screen size. Renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	/// <summary>
	/// Unity's Camera also has the static main and allCameras; this one has neither.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		float? _aspect;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public TransparencySortMode transparencySortMode { get; set; }
		/// <summary>Normalized viewport rectangle on the screen.</summary>
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect
		{
			get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		/// <summary>
		/// Once set, aspect keeps that value for good; Unity's ResetAspect, which goes back to the
		/// ratio of pixelRect, does not exist here.
		/// </summary>
		public float aspect
		{
			get { if (_aspect.HasValue) return _aspect.Value; var p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { _aspect = value; }
		}

		// ---- conversions: camera space has x right, y up, z forward along the transform ----
		float HalfHeightAt(float dist) { return orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeightAt(v.z);
			var local = new Vector3((v.x * 2f - 1f) * hh * aspect, (v.y * 2f - 1f) * hh, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeightAt(local.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (hh * aspect) * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic)
				return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			var near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}
}
