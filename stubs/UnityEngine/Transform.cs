// Stand-in for the Unity engine (part Transform): position, rotation, scale and the parent/child hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentRef;
		[NonSerialized] internal List<Transform> Children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		internal void TakeOver(Transform old)
		{
			localPos = old.localPos; localRot = old.localRot; localScl = old.localScl;
			Children = old.Children; foreach (var c in Children) c.parentRef = this;
			parentRef = old.parentRef;
			if (parentRef != null) parentRef.Children[parentRef.Children.IndexOf(old)] = this;
			old.Children = new List<Transform>(); old.parentRef = null;
		}

		public bool hasChanged { get; set; } = true;
		public Vector3 localPosition { get => localPos; set { localPos = value; hasChanged = true; } }
		public Quaternion localRotation { get => localRot; set { localRot = value; hasChanged = true; } }
		public Vector3 localScale { get => localScl; set { localScl = value; hasChanged = true; } }

		public Vector3 position
		{
			get => parentRef == null ? localPos : parentRef.TransformPoint(localPos);
			set => localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentRef == null ? localRot : parentRef.rotation * localRot;
			set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
		}
		public Vector3 lossyScale => parentRef == null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl);

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = localPos + localRot * Vector3.Scale(localScl, p);
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentRef != null) p = parentRef.InverseTransformPoint(p);
			var v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;


		public Transform parent { get => parentRef; set => SetParent(value, true); }
		public Transform root => parentRef == null ? this : parentRef.root;
		public int childCount => Children.Count;
		public Transform GetChild(int index) => Children[index];
		public int GetSiblingIndex() => parentRef == null ? Engine.Objects.Where(o => o.transform.parentRef == null && o.scene == go.scene).ToList().IndexOf(go) : parentRef.Children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			// With no parent this does nothing, whereas Unity reorders the root objects of the
			// scene.
			if (parentRef == null) return;
			parentRef.Children.Remove(this);
			parentRef.Children.Insert(Mathf.Clamp(index, 0, parentRef.Children.Count), this);
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentRef) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				t = part == ".." ? t.parentRef : t?.Children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || p != null && p.IsChildOf(this)) return;
			if (ReferenceEquals(p, null) == false && p.destroyed) p = null;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool before = go.activeInHierarchy;
			DetachFromParent();
			parentRef = p;
			if (p != null) { p.Children.Add(this); if (go.scene != p.go.scene) go.MoveToScene(p.go.scene); }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			hasChanged = true;
			if (before != go.activeInHierarchy) Engine.HierarchyActivityChanged(go, !before);
		}
		internal void DetachFromParent() { parentRef?.Children.Remove(this); parentRef = null; }
	}

	public class RectTransform : Transform
	{

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		/// <summary>
		/// Maps straight onto localPosition. Unity measures it from the anchor reference point, so
		/// the two differ once anchors and pivots don't line up.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect
		{
			get
			{
				var size = sizeDelta;
				if (parent is RectTransform pr) size += Vector2.Scale(pr.rect.size, anchorMax - anchorMin);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
