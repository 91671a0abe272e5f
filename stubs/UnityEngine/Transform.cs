// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine not available here): hierarchy and placement.
// World position = parent's world position + localPosition (scale and rotation of parents do not move children).
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentT; p != null; p = p.parentT)
                    s = Vector3.Scale(s, p.localScale);
                return s;
            }
        }

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root => parentT == null ? this : parentT.root;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this)
                    return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy)
                Player.ActiveChanged(gameObject, !was);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
                return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
        }

        /// <summary>
        /// Only the world position is added here, so rotation and scale are ignored, unlike Unity,
        /// which applies the transform's position, rotation and scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + p;

        /// <summary>
        /// Only the world position is subtracted, whereas Unity's version also undoes rotation and
        /// scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here sizeDelta, offsetMin and offsetMax are stored independently, whereas in Unity they
        /// derive from anchors, pivot and anchoredPosition, so setting one changes the others.
        /// </summary>
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // Stretched to the parent: the edges sit offsetMin/offsetMax from the parent's edges.
        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }
    }
}
