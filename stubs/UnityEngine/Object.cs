// Stand-in for Unity's Object and SerializeField (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Marks a non-public field that Instantiate copies, as Unity's serializer does.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        static int nextId;
        static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly object Skip = new object();

        int id = ++nextId;
        string m_Name;
        internal bool destroyed;
        internal float destroyAt = float.NaN;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        // A destroyed object counts as null, as in Unity.
        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aDead = Dead(a), bDead = Dead(b);
            return aDead || bDead ? aDead && bDead : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // Takes effect at the end of the first frame whose time reaches now + t.
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj))
            {
                return;
            }
            float due = Time.time + t;
            if (float.IsNaN(obj.destroyAt))
            {
                pending.Add(obj);
            }
            else if (obj.destroyAt <= due)
            {
                return;
            }
            obj.destroyAt = due;
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyHierarchy();
            }
            else if (obj is Component component)
            {
                component.DestroyComponent();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // Called by PlayerLoop at the end of a frame; destroys queued meanwhile are done too.
        internal static void DestroyPending()
        {
            while (true)
            {
                List<Object> due = pending.FindAll(o => o.destroyAt <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                pending.RemoveAll(o => o.destroyAt <= Time.time);
                foreach (Object o in due)
                {
                    if (!o.destroyed)
                    {
                        DestroyNow(o);
                    }
                }
            }
        }

        internal static void ClearPending()
        {
            pending.Clear();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which moves the target's root object into a
        /// scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // The first live object of that type (a GameObject or a component) on an active object.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                Component component = go.GetComponent(type);
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        // Clones the whole object (for a component, its GameObject) with fresh components whose
        // serialized fields are copied; references into the original point at the clone's parts.
        public static Object Instantiate(Object original)
        {
            if (Dead(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject root = original as GameObject;
            if (root == null && original is Component c)
            {
                root = c.gameObject;
            }
            if (root == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.destroyAt = float.NaN;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = GameObject.CloneTree(root, null, map);
            clone.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map, 0);
                    if (from is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).m_Enabled = behaviour.m_Enabled;
                    }
                }
            }
            clone.Refresh();
            return map[original];
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                object value = CopyValue(field.GetValue(from), map, depth);
                if (value != Skip)
                {
                    field.SetValue(to, value);
                }
            }
        }

        // Unity's rule for scripts: public or [SerializeField], not static, readonly or
        // [NonSerialized]. The engine's own types (stand-ins not deriving from MonoBehaviour) keep
        // all their state, as Unity's native serialization does. Delegates are never copied.
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            bool native = type.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(type);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (native || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                    {
                        fields.Add(f);
                    }
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null here, while Unity's serializer gives a null field of a
            // serializable custom class a new instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object counterpart) ? counterpart : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (depth > 10)
            {
                return Skip;
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    return Skip;
                }
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = CopyValue(array.GetValue(i), map, depth + 1);
                    result.SetValue(element == Skip ? null : element, i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = CopyValue(item, map, depth + 1);
                    result.Add(element == Skip ? item : element);
                }
                return result;
            }
            if (IsSystemType(type))
            {
                // .NET structs are plain values; .NET classes are not serialized (left as created).
                return type.IsValueType ? value : Skip;
            }
            // Copies any such class or struct here, while Unity's serializer copies only types
            // marked [Serializable] and leaves other fields as the clone's constructor set them.
            object copy = type.IsValueType ? value : NewPlain(type);
            CopyFields(value, copy, type, map, depth + 1);
            return copy;
        }

        static bool IsSystemType(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return type.Assembly == typeof(object).Assembly || assembly.StartsWith("System") || assembly.StartsWith("Microsoft")
                || assembly == "netstandard" || assembly == "mscorlib";
        }

        static object NewPlain(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
