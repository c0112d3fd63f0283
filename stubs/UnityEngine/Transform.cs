// Stand-in for the Unity engine: the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps both local and world values, so a world position that was set reads back exactly.
    /// A child's world position goes through its parent's position, rotation and scale.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 worldPos;
        Quaternion localRot = Quaternion.identity;
        Quaternion worldRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 position
        {
            get => worldPos;
            set
            {
                worldPos = value;
                localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
                foreach (Transform child in children) child.Refresh();
            }
        }

        public Vector3 localPosition
        {
            get => localPos;
            set { localPos = value; Refresh(); }
        }

        public Quaternion rotation
        {
            get => worldRot;
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.worldRot) * value; Refresh(); }
        }

        public Vector3 localScale
        {
            get => scale;
            set { scale = value; Refresh(); }
        }

        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keepPosition = worldPos;
                Quaternion keepRotation = worldRot;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                rotation = keepRotation;
                position = keepPosition;
            }
        }

        internal Vector3 TransformPoint(Vector3 point) => worldPos + worldRot * Vector3.Scale(lossyScale, point);

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(worldRot) * (point - worldPos);
            Vector3 s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        // Takes the local values of another transform under a new parent (used by Instantiate).
        internal void Place(Transform newParent, Transform like)
        {
            parentTransform = newParent;
            newParent?.children.Add(this);
            localPos = like.localPos;
            localRot = like.localRot;
            scale = like.scale;
            Refresh();
        }

        void Refresh()
        {
            worldPos = parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            worldRot = parentTransform == null ? localRot : parentTransform.worldRot * localRot;
            foreach (Transform child in children) child.Refresh();
        }
    }
}
