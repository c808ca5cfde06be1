// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with consistent local and world values, RectTransform layout values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _lp, _ls = Vector3.one;
		Quaternion _lr = Quaternion.identity;

		public Vector3 localPosition { get => _lp; set { _lp = value; hasChanged = true; } }
		public Quaternion localRotation { get => _lr; set { _lr = Quaternion.Normalize(value); hasChanged = true; } }
		public Vector3 localScale { get => _ls; set { _ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get => _lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 position { get => _parent == null ? _lp : _parent.TransformPoint(_lp); set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		public Quaternion rotation { get => _parent == null ? _lr : _parent.rotation * _lr; set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public bool hasChanged { get; set; }
		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

		public Vector3 TransformPoint(Vector3 position) { var v = _lp + _lr * Vector3.Scale(_ls, position); return _parent == null ? v : _parent.TransformPoint(v); }
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(_lr) * ((_parent == null ? position : _parent.InverseTransformPoint(position)) - _lp);
			return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
		public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));
		public Vector3 TransformVector(Vector3 vector) { var v = _lr * Vector3.Scale(_ls, vector); return _parent == null ? v : _parent.TransformVector(v); }
		public Vector3 InverseTransformVector(Vector3 vector) { var v = Quaternion.Inverse(_lr) * (_parent == null ? vector : _parent.InverseTransformVector(vector)); return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z)); }
		public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(_lp, _lr, _ls) : _parent.localToWorldMatrix * Matrix4x4.TRS(_lp, _lr, _ls);
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				var s = lossyScale;
				return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Div(1, s.x), Div(1, s.y), Div(1, s.z))) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rotation), Vector3.one) * Matrix4x4.TRS(-position, Quaternion.identity, Vector3.one);
			}
		}

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 translation, Transform relativeTo) => position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = _lr * q; else rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = _lr * Quaternion.AngleAxis(angle, axis); else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp); }

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == _parent) return;
			for (var t = parent; t != null; t = t._parent) if (t == this) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			var old = _parent;
			old?._children.Remove(this);
			_parent = Object.IsNull(parent) ? null : parent;
			_parent?._children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (old != null) ChildrenChanged(old);
			if (_parent != null) ChildrenChanged(_parent);
			foreach (var mb in gameObject._components.OfType<MonoBehaviour>().ToArray()) Messages.Send(mb, "OnTransformParentChanged", null, false);
			PlayerLoop.RefreshHierarchy(gameObject);
		}
		static void ChildrenChanged(Transform t) { foreach (var mb in t.gameObject._components.OfType<MonoBehaviour>().ToArray()) Messages.Send(mb, "OnTransformChildrenChanged", null, false); }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t._parent; if (t == null) return null; continue; }
				t = t._children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public int GetSiblingIndex() => _parent == null ? PlayerLoop.SceneObjects.Where(g => g._transform._parent == null).ToList().IndexOf(gameObject) : _parent._children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			// On a root transform this stub does nothing, while Unity reorders the scene's root
			// objects.
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
			ChildrenChanged(_parent);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		internal virtual void CopyLocalTo(Transform t) { t._lp = _lp; t._lr = _lr; t._ls = _ls; }
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;
		// Where the anchors sit in the parent's local space (the origin that anchoredPosition is measured from).
		Vector2 AnchorReference
		{
			get
			{
				if (!(parent is RectTransform p)) return Vector2.zero;
				var r = p.rect;
				return new Vector2(r.x + r.width * Mathf.LerpUnclamped(anchorMin.x, anchorMax.x, pivot.x), r.y + r.height * Mathf.LerpUnclamped(anchorMin.y, anchorMax.y, pivot.y));
			}
		}
		public Vector2 anchoredPosition { get => (Vector2)localPosition - AnchorReference; set { var a = AnchorReference; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); } }
		public Rect rect
		{
			get
			{
				var s = Vector2.Scale(ParentSize, anchorMax - anchorMin) + sizeDelta;
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
		public Vector2 offsetMin { get => anchoredPosition - Vector2.Scale(sizeDelta, pivot); set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); } }
		public Vector2 offsetMax { get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis; var sd = sizeDelta;
			sd[i] = size - ParentSize[i] * (anchorMax[i] - anchorMin[i]);
			sizeDelta = sd;
		}
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			var r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin); fourCornersArray[1] = new Vector3(r.xMin, r.yMax);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax); fourCornersArray[3] = new Vector3(r.xMax, r.yMin);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
		internal override void CopyLocalTo(Transform t)
		{
			base.CopyLocalTo(t);
			if (t is RectTransform r) { r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; r.sizeDelta = sizeDelta; }
		}
	}

	public sealed class RectTransformUtility
	{
		/// <summary>
		/// This stub always returns true. With a camera it converts the point at depth 0 instead of
		/// casting a ray onto the rect's plane as Unity does, and Unity returns false when that
		/// plane is not hit.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p) && rect.rect.Contains(p);
	}
}
