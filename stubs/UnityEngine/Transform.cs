// stand-in of Unity's Transform and RectTransform (the object hierarchy): a host, not rebuilt
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>
		/// Restores only world position and rotation after reparenting and leaves localScale as is,
		/// whereas Unity also adjusts scale to keep the world scale.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			if (point != position)
				rotation = Quaternion.LookRotation(point - position, worldUp);
		}

		internal virtual void CopyTo(Transform t)
		{
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These are plain fields with no link between them, whereas in Unity setting sizeDelta or
		/// the offsets recomputes the others.
		/// </summary>
		public Vector2 anchorMin, anchorMax, pivot, offsetMin, offsetMax, sizeDelta;
		/// <summary>
		/// Maps straight to localPosition, while Unity measures it from the anchors to the pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }

		internal override void CopyTo(Transform t)
		{
			base.CopyTo(t);
			RectTransform r = (RectTransform)t;
			r.anchorMin = anchorMin;
			r.anchorMax = anchorMax;
			r.pivot = pivot;
			r.offsetMin = offsetMin;
			r.offsetMax = offsetMax;
			r.sizeDelta = sizeDelta;
		}
	}
}
