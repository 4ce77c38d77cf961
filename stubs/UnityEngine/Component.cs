// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the Unity 4 shortcuts (transform, collider,
// rigidbody, camera, renderer), enabled with OnEnable/OnDisable, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public Collider collider { get { return owner.collider; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Camera camera { get { return owner.camera; } }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() where T : Component { return owner.GetComponentInParent<T>(); }
        /// <summary>
        /// When no script on the object has a method of that name, this stub returns silently;
        /// Unity's default SendMessage logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value != enabledValue)
                {
                    enabledValue = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine now up to its first yield; an inactive object cannot start one.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}
