// Stand-in for the Unity engine's Object.Instantiate: clones a whole hierarchy with new component instances
// whose serialized fields are copied, references inside the clone remapped to the clone's own objects
// (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    static class Cloner {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement) {
            if (original is ScriptableObject so) {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(sourceGo, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (placement.HasValue) root.transform.SetPositionAndRotation(placement.Value.position, placement.Value.rotation);
            root.activeSelfValue = sourceGo.activeSelf;
            if (root.activeInHierarchy) Engine.HierarchyActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelfValue = false;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            var st = source.transform;
            var t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform srt && t is RectTransform rt) {
                rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
            }
            foreach (var c in source.components.Skip(1)) {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in st.children.ToList()) {
                var childGo = CloneTree(child.gameObject, map);
                childGo.activeSelfValue = child.gameObject.activeSelf;
                childGo.transform.SetParent(t, false);
            }
            return go;
        }

        static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object);

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0) {
            for (var type = source.GetType(); type != null && !IsCore(type); type = type.BaseType) {
                bool stub = type.Assembly == stubs;
                foreach (var f in type.GetFields(Fields)) {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    // Every field declared in a type from this stub assembly is copied, including
                    // private and readonly ones, while Unity copies its own components' settings
                    // natively. For other types, only the fields Unity would serialize are copied.
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth, stub));
                }
            }
        }

        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute)) || t.Assembly == stubs;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool stub) {
            switch (value) {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
            case string or Delegate: return value;
            }
            var type = value.GetType();
            // A struct is returned whole, so references inside it to objects of the cloned tree
            // are not remapped, which Unity does for serialized struct fields. Past ten levels of
            // nesting, the original object is shared instead of copied.
            if (type.IsValueType || depth > 10) return value;
            if (value is Array array) {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, stub), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1, stub));
                return list;
            }
            if (!Serializable(type) && !stub) return null;
            if (!Serializable(type)) return value;
            var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
