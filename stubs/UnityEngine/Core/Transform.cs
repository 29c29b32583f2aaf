// Engine stand-in (replaces Unity's UnityEngine): Transform with parent/children and local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> Children = new List<Transform>();
        private Transform parentT;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentT != null)
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        public int childCount => Children.Count;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        /// <summary>
        /// Applies the lossy scale and then the world rotation. This matches Unity's matrix result
        /// except where a rotated child sits under a non-uniformly scaled parent, where Unity's
        /// matrix carries a skew that this cannot show.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
        }

        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT || (p != null && (p == this || p.IsChildOf(this))))
            {
                return;
            }
            var wp = position;
            var wr = rotation;
            var ws = lossyScale;
            var scene = go.Root.sceneData;
            DetachFromParent();
            parentT = p;
            if (p != null)
            {
                p.Children.Add(this);
            }
            else
            {
                go.sceneData = scene;
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x != 0f ? ws.x / ps.x : ws.x, ps.y != 0f ? ws.y / ps.y : ws.y, ps.z != 0f ? ws.z / ps.z : ws.z);
            }
            Lifecycle.Refresh(go);
        }

        internal void DetachFromParent()
        {
            parentT?.Children.Remove(this);
            parentT = null;
        }

        internal void AttachRaw(Transform p)
        {
            parentT = p;
            p?.Children.Add(this);
        }

        public Transform GetChild(int index) => Children[index];

        /// <summary>
        /// Every root gives 0 here, and SetSiblingIndex leaves roots unmoved, whereas Unity orders
        /// root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() => parentT != null ? parentT.Children.IndexOf(this) : 0;

        public void SetSiblingIndex(int index)
        {
            if (parentT != null)
            {
                parentT.Children.Remove(this);
                parentT.Children.Insert(Mathf.Clamp(index, 0, parentT.Children.Count), this);
            }
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentT)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = part.Length == 0 ? t : t.Children.Find(c => c.name == part && !c.destroyed);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();

        internal override Object CloneObject()
        {
            var copy = (Transform)base.CloneObject();
            copy.Children = new List<Transform>();
            copy.parentT = null;
            return copy;
        }
    }
}
