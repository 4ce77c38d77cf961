// Stand-in for the engine's Object: names, instance ids, Instantiate/Destroy/FindObjectOfType, and the engine's
// null semantics (a destroyed object equals null and converts to false).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;

        readonly int instanceId = ++nextInstanceId;
        string objectName;

        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || o != null) && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return (IsNull(this) ? "null" : name) + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        /// <summary>Destroys the object at the end of the frame; until then it still compares unequal to null.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        /// <summary>Finds a component of the type on an active object of the scene; prefabs are never found.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (type == typeof(GameObject))
                {
                    return go;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
