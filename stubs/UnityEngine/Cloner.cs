// The engine stand-in's Instantiate and its serialization rules: a clone gets new objects and components with
// the field values of the original (arrays, lists and [Serializable] classes copied deep), references into the
// cloned hierarchy pointing at the copies; fields the engine would not serialize (delegates, dictionaries, sets,
// other plain classes, [NonSerialized]) keep the clone's own initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Any Object that is neither a GameObject nor a Component, such as a ScriptableObject,
            // throws InvalidCastException here, while Unity's Instantiate clones it.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            root.transform.localPositionValue = position ?? source.transform.position;
            root.transform.localRotationValue = rotation ?? source.transform.rotation;

            foreach (var pair in map)
            {
                Component component = pair.Key as Component;
                if (component != null && !(component is Transform))
                {
                    CopyFields(component, pair.Value, map, 0);
                }
            }
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    Engine.ComponentAdded(c);
                }
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.activeSelfValue = source.activeSelfValue;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = Engine.CreateComponent(c.GetType(), go);
            }
            Transform from = source.transform, to = go.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            foreach (Transform child in from.children)
            {
                Transform copy = CloneTree(child.gameObject, map).transform;
                copy.parentTransform = to;
                to.children.Add(copy);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    object copy;
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && !field.IsLiteral
                        && TryCopy(field.GetValue(source), field.FieldType, map, depth, out copy))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                // An element type that is itself an array or list also passes, so nested arrays
                // and lists are copied here, though Unity does not serialize them.
                return Serializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(type.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            // Any struct counts as serializable here, while Unity copies only its built-in structs
            // and custom structs marked [Serializable].
            return type.IsValueType || (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false));
        }

        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = null;
            if (!Serializable(declared) || depth > 8)
            {
                return false;
            }
            if (value == null)
            {
                return true;
            }
            Object obj = value as Object;
            if (obj != null || value is Object)
            {
                Object mapped;
                copy = (object)obj != null && map.TryGetValue(obj, out mapped) ? mapped : value;
                return true;
            }
            if (declared.IsArray)
            {
                Type element = declared.GetElementType();
                Array source = (Array)value, array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    TryCopy(source.GetValue(i), element, map, depth + 1, out item);
                    array.SetValue(item, i);
                }
                copy = array;
                return true;
            }
            if (value is IList && declared.IsGenericType)
            {
                Type element = declared.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(declared);
                foreach (object entry in (IList)value)
                {
                    object item;
                    TryCopy(entry, element, map, depth + 1, out item);
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (declared.IsValueType || value is string)
            {
                copy = value;
                return true;
            }
            // The copy keeps the value's runtime type. Unity serializes such a field as its
            // declared type, so data belonging to a derived class is lost there.
            copy = New(value.GetType());
            CopyFields(value, copy, map, depth + 1);
            return true;
        }

        static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// As a loaded scene or prefab is deserialized: the script's serialized fields (public or [SerializeField])
        /// that are null become an empty string, an empty array or list, or a new [Serializable] object.
        /// </summary>
        internal static void ApplySerializedDefaults(Component component)
        {
            if (component is MonoBehaviour)
            {
                FillDefaults(component, typeof(MonoBehaviour), 0);
            }
        }

        static void FillDefaults(object target, Type stop, int depth)
        {
            for (Type t = target.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsLiteral || !Serializable(field.FieldType)
                        || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    Type type = field.FieldType;
                    if (value == null)
                    {
                        if (type == typeof(string))
                        {
                            value = "";
                        }
                        else if (type.IsArray)
                        {
                            value = Array.CreateInstance(type.GetElementType(), 0);
                        }
                        else if (type.IsClass && depth < 4)
                        {
                            value = New(type);
                        }
                        field.SetValue(target, value);
                    }
                    if (value != null && type.IsClass && !type.IsArray && type != typeof(string) && !(value is IList) && depth < 4)
                    {
                        FillDefaults(value, typeof(object), depth + 1);
                    }
                }
            }
        }
    }
}
