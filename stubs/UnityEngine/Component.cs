// Stand-in for Unity's Component (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// <summary>
        /// Still returns the GameObject after this component has been destroyed, unlike Unity,
        /// which throws a MissingReferenceException there.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        // Destroys this component only (OnDisable, then OnDestroy for a script).
        internal void DestroyComponent()
        {
            if (this is Transform)
            {
                Console.Out.WriteLine("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (this is MonoBehaviour behaviour)
            {
                behaviour.Teardown();
                MonoBehaviour.all.Remove(behaviour);
            }
            m_GameObject.components.Remove(this);
            destroyed = true;
        }
    }
}
