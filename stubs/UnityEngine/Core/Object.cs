// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Destroy at the end of the frame, Instantiate (deep clone of a hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        readonly int m_id = s_nextId++;
        internal bool m_destroyed;
        string m_name = "";

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name; }
            set
            {
                if (this is Component c && c.m_gameObject != null)
                {
                    c.m_gameObject.name = value;
                }
                else
                {
                    m_name = value ?? "";
                }
            }
        }

        public int GetInstanceID()
        {
            return m_id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return this == (other as Object) && (other == null || other is Object);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any non-root object marks its root here instead. Unity accepts only root
            // GameObjects, or components on them, for DontDestroyOnLoad and warns for any other
            // object.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_dontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    {
                        list.Add(c);
                    }
                }
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, true, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, position, rotation);
        }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // MemberwiseClone copies every field, so the copy keeps the original's instance ID
                // and hash code and shares its reference fields. For example, a Material copy
                // shares the original's colour and texture dictionaries. Unity gives an
                // instantiated object a new instance ID and its own copy of its data.
                Object copy = (Object)Cloner.ShallowCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Engine.BeginBuild();
            try
            {
                clone = Cloner.CloneHierarchy(sourceGo, map);
                clone.name = sourceGo.name + "(Clone)";
                Transform t = clone.transform;
                Transform src = sourceGo.transform;
                if (parent != null && !worldStays && position == null)
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t.localPosition = src.position;
                    t.localRotation = src.rotation;
                    t.localScale = src.lossyScale;
                    if (parent != null)
                    {
                        t.SetParent(parent, true);
                    }
                }
                if (position != null)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.EndBuild();
            }
            if (original is Component)
            {
                return (Object)map[original];
            }
            return clone;
        }
    }

    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        public static object ShallowCopy(object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mc.Invoke(o, null);
        }

        public static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = Build(src, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map);
            }
            return root;
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_active = src.m_active;
            if (src.transform.GetType() != typeof(Transform))
            {
                go.ReplaceTransform(src.transform.GetType());
            }
            map[src.transform] = go.transform;
            Transform t = go.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            pairs.Add((src.transform, t));
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = go.AddComponentUnawake(c.GetType());
                // Awake/OnEnable come when the clone's build ends (or when it is first activated).
                Engine.ComponentAdded(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.m_children.ToArray())
            {
                Build(child.gameObject, t, map, pairs);
            }
            return go;
        }

        static bool Serialized(FieldInfo f, bool script)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!script)
            {
                return true;
            }
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            {
                return !typeof(Delegate).IsAssignableFrom(f.FieldType);
            }
            return false;
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out FieldInfo[] found))
                {
                    return found;
                }
                List<FieldInfo> list = new List<FieldInfo>();
                bool script = typeof(MonoBehaviour).IsAssignableFrom(type);
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (t == typeof(Transform) || Serialized(f, script))
                        {
                            if (t != typeof(Transform) || !f.Name.StartsWith("m_"))
                            {
                                list.Add(f);
                            }
                        }
                    }
                }
                found = list.ToArray();
                s_fields[type] = found;
                return found;
            }
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).m_enabled = b.m_enabled;
            }
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // Null is returned as null, even for a field whose type is a [Serializable] class.
            // Unity's serializer fills such a field with a new instance when it instantiates.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object uo)
            {
                return map.TryGetValue(uo, out object mapped) ? mapped : value;
            }
            if (depth > 8)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            // Dictionary fields are copied entry by entry: keys are shared and values go through
            // CopyValue. Unity does not serialize dictionaries, so in Unity an instantiated script
            // keeps whatever its own field initializer gives.
            if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict)
                {
                    copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Namespace != "System" && !(value is Delegate))
            {
                object copy = ShallowCopy(value);
                // Every instance field is copied here, including private fields without
                // SerializeField and NonSerialized fields. Unity copies only the fields it
                // serializes.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
