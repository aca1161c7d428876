// Instantiate for the Unity stand-in: a deep clone of a GameObject hierarchy. Serialized fields
// (public or [SerializeField], not [NonSerialized]) are copied; references to objects inside the
// original hierarchy point at their counterparts in the clone; [Serializable] classes, arrays and
// lists are copied by value, as Unity's serializer does. Awake runs once the clone is whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Engine.BeginDefer();
            try
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                GameObject clone = CloneStructure(srcGo, map);
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
                clone.name = srcGo.name + "(Clone)";
                Transform t = clone.transform;
                if (placement != null)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = placement.Item1;
                    t.rotation = placement.Item2;
                }
                else if (parent != null)
                {
                    if (worldSpace)
                    {
                        Vector3 p = srcGo.transform.position; Quaternion r = srcGo.transform.rotation;
                        t.SetParent(parent, false);
                        t.position = p; t.rotation = r;
                    }
                    else t.SetParent(parent, false);
                }
                Engine.Activate(clone);
                return original is GameObject ? (Object)clone : map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CloneStructure(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)CreateInstance(c.GetType());
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneStructure(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] cached;
            if (fieldCache.TryGetValue(type, out cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CloneValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null here, even in a [Serializable] class field, which Unity's
            // serializer fills with a new instance.
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return Skip;
            // Nested arrays and lists, such as an array of arrays or a List of Lists, are copied
            // here as well; Unity's serializer does not serialize them.
            if (v is Array arr)
            {
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CloneValue(arr.GetValue(i), map, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CloneValue(item, map, depth + 1);
                    list.Add(e == Skip ? null : e);
                }
                return list;
            }
            if (t.IsValueType)
            {
                object copy = v;
                if (t.Namespace != "UnityEngine") { copy = Activator.CreateInstance(t); CopyFields(v, copy, map, depth + 1); }
                return copy;
            }
            // The copy takes the value's runtime type, so a subclass survives; Unity serializes
            // such a field by its declared type.
            if (t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = CreateInstance(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
