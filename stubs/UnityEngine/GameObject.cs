// Stand-in for Unity's GameObject (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Live objects in creation order.
        internal static List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.m_GameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; }

        /// <summary>
        /// Any int is accepted in this stub, unlike Unity, which logs an error and keeps the old
        /// layer when the value is outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (wasActive != activeInHierarchy)
            {
                Refresh();
            }
        }

        // Brings every behaviour below here in line with its state: Awake/OnEnable when active,
        // OnDisable (and coroutines stopped) when not.
        internal void Refresh()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.UpdateState();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Components named by [RequireComponent] are added first, as Unity does.
        public Component AddComponent(Type componentType)
        {
            foreach (CustomAttributeData data in componentType.GetCustomAttributesData())
            {
                if (data.AttributeType == typeof(RequireComponent) && data.ConstructorArguments[0].Value is Type required
                    && GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            Component component = AddRaw(componentType);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.UpdateState();
            }
            return component;
        }

        // Creates and attaches a component without running any of its methods.
        internal Component AddRaw(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        // Calls the method on every behaviour of an active object, disabled ones included.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component component in components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && !behaviour.destroyed && behaviour.Receive(methodName, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received)
            {
                Console.Out.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Only the whole name is compared in this stub, while Unity's Find also takes a path such
        /// as Parent/Child.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        // Used by Instantiate: the same tree with fresh, not yet awoken components.
        internal static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name);
            clone.m_Active = original.m_Active;
            clone.layer = original.layer;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.CopyLocal(original.transform, parent);
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    map[component] = clone.AddRaw(component.GetType());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // This object and its children: OnDisable for all, then OnDestroy for all, then gone.
        internal void DestroyHierarchy()
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            foreach (GameObject go in tree)
            {
                foreach (MonoBehaviour behaviour in go.Behaviours())
                {
                    behaviour.Disable();
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (MonoBehaviour behaviour in go.Behaviours())
                {
                    behaviour.Teardown();
                }
            }
            transform.Detach();
            foreach (GameObject go in tree)
            {
                go.Forget();
            }
        }

        void Collect(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(tree);
            }
        }

        internal List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        // Marks this object and its components destroyed and drops them from the registries.
        internal void Forget()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    MonoBehaviour.all.Remove(behaviour);
                }
            }
            all.Remove(this);
        }
    }
}
