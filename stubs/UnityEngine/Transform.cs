// Stand-in for Unity's Transform (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Local position, rotation and scale under a parent; world values compose the parents'
    // (rotation composed, scale componentwise, as Unity's for hierarchies without skew).
    public class Transform : Component
    {
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        /// <summary>
        /// Get only in this stub, whereas Unity's Transform.eulerAngles can also be set to turn the
        /// object to the given world angles.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        // Setting it keeps the world position, rotation and scale (SetParent(p, true)).
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(value, m_Parent))
                {
                    return;
                }
                for (Transform t = value; t != null; t = t.m_Parent)
                {
                    if (ReferenceEquals(t, this))
                    {
                        Console.Out.WriteLine("Cannot make '" + name + "' a child of itself or of one of its children.");
                        return;
                    }
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;
                Detach();
                m_Parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
                m_LocalScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
                if (wasActive != gameObject.activeInHierarchy)
                {
                    gameObject.Refresh();
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Turns by the Euler angles about its own axes.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Quaternion q = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            m_LocalRotation = new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        internal void Detach()
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
                m_Parent = null;
            }
        }

        // Instantiate: the original's local values, placed under parent as they are.
        internal void CopyLocal(Transform original, Transform parent)
        {
            m_LocalPosition = original.m_LocalPosition;
            m_LocalRotation = original.m_LocalRotation;
            m_LocalScale = original.m_LocalScale;
            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }
    }
}
