// Stand-in for the Unity engine (see README): transforms. Children move and turn with their parent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent scale is ignored here: world position is the parent's position plus its
            // rotation applied to localPosition, whereas Unity also multiplies by the parent's
            // scale.
            get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform is null ? 0 : parentTransform.children.IndexOf(this); }
        /// <summary>
        /// Only direct children whose name matches exactly are found; unlike Unity, a
        /// slash-separated path is not followed down the hierarchy.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            SetParentRaw(p, p is null ? 0 : p.children.Count);
            position = pos;
            rotation = rot;
        }

        internal void SetParentRaw(Transform p, int index)
        {
            if (parentTransform is object)
            {
                // A detached object stays in the scene of the root it leaves.
                gameObject.scene = root.gameObject.scene;
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            p?.children.Insert(index, this);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>The local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
