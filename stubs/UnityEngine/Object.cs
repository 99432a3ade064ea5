// Stand-in for the Unity engine: objects, components and scripts, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool alive => !destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.alive == true ? a : null, b?.alive == true ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original)
        {
            var clone = new GameObject(original.name + "(Clone)");
            foreach (var c in original.components)
            {
                // Unlike Unity, which copies only serialized fields, this loop copies every
                // instance field, private ones too, of each class below Component. The clone's
                // Transform gets the original's position and parent the same way.
                var copy = c is Transform ? clone.transform : (Component)Activator.CreateInstance(c.GetType());
                // Fields as Unity's serializer copies them: every clone gets its own lists and arrays.
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        f.SetValue(copy, v is Array a ? a.Clone() : v is IList l ? Activator.CreateInstance(v.GetType(), l) : v);
                    }
                if (!(c is Transform)) clone.Add(copy);
            }
            foreach (var c in clone.components) Engine.Call(c, "Awake");
            return clone;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroying.Add((obj, Engine.time + t));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Add(new T());
            if (activeSelf) Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName)
        {
            var received = false;
            foreach (var c in components.ToList()) received |= Engine.Call(c, methodName);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => !destroyed && gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field, so setting parent moves nothing, unlike Unity, where a child's world
        /// position follows its parent.
        /// </summary>
        public Vector3 position;
        public Transform parent;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }
}
