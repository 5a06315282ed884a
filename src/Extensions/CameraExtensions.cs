/*
 * Works out a camera's visible extent from the viewport corners mapped with the near and far clip
 * distances. The two mapped points are ordered per axis into a box or rectangle.
 */
using UnityEngine;

namespace Terminus.Extensions
{
	public static class CameraExtensions
	{
		public static Bounds GetWorldBounds(this Camera camera)
		{
			Vector3 p1 = camera.ViewportToWorldPoint(Vector2.zero.GetVector3(camera.nearClipPlane));
			Vector3 p2 = camera.ViewportToWorldPoint(Vector2.one.GetVector3(camera.farClipPlane));

			return new Bounds
			{
				min = Vector3.Min(p1, p2),
				max = Vector3.Max(p1, p2)
			};
		}

		/// <summary>
		/// Converting the points to Vector2 drops z, so the rect covers only the x and y world
		/// extent.
		/// </summary>
		public static Rect GetWorldRect(this Camera camera)
		{
			Vector3 p1 = camera.ViewportToWorldPoint(Vector2.zero.GetVector3(camera.nearClipPlane));
			Vector3 p2 = camera.ViewportToWorldPoint(Vector2.one.GetVector3(camera.farClipPlane));

			return new Rect
			{
				min = Vector2.Min(p1, p2),
				max = Vector2.Max(p1, p2)
			};
		}

		public static Rect GetScreenRect(this Camera camera)
		{
			// ViewportToScreenPoint scales x and y to pixels, so a full-screen 1920x1080 camera
			// yields a rect from (0,0) to (1920,1080).
			Vector3 p1 = camera.ViewportToScreenPoint(Vector2.zero.GetVector3(camera.nearClipPlane));
			Vector3 p2 = camera.ViewportToScreenPoint(Vector2.one.GetVector3(camera.farClipPlane));

			return new Rect
			{
				min = Vector2.Min(p1, p2),
				max = Vector2.Max(p1, p2)
			};
		}
	}
}
