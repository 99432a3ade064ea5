// Stand-in for the Unity engine: its player loop and scene loading, driven by the host (example/).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroying = new List<(Object, float)>();
        internal static int? loading;
        internal static float time;

        /// <summary>The host builds scene n here, as Unity reads it from the scene file.</summary>
        public static Action<int> BuildScene;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeSelf).ToList();

        /// <summary>A component of an active object waits for its Start, or a scene load is pending.</summary>
        public static bool Waiting => loading != null || Unstarted.Any();

        static IEnumerable<Component> Unstarted => Objects.SelectMany(o => o.components).Where(c => c is MonoBehaviour && !c.started);

        // Calls a script's callback by its exact name; an exception is printed, as Unity logs it.
        internal static bool Call(Component c, string method)
        {
            var m = c.GetType().GetMethod(method, Members, Type.EmptyTypes);
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return m != null;
        }

        /// <summary>One frame: Start, the mouse, Update, then destroys and a scene load. The input lasts this frame.</summary>
        public static void Frame()
        {
            time += 1f / 60;
            foreach (var c in Unstarted.ToList())
            {
                c.started = true;
                Call(c, "Start");
            }
            if (Input.GetMouseButton(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit))
                hit.collider.gameObject.SendMessage("OnMouseDown");
            foreach (var c in Objects.SelectMany(o => o.components).Where(c => c.started).ToList())
                if (c.gameObject.activeSelf) Call(c, "Update");
            Input.Clear();
            foreach (var d in destroying.Where(d => d.at <= time).ToList())
            {
                destroying.Remove(d);
                d.obj.destroyed = true;
                objects.Remove(d.obj as GameObject);
            }
            if (loading is int n)
            {
                loading = null;
                objects.ForEach(o => o.destroyed = true);
                objects.Clear();
                Application.loadedLevel = n;
                BuildScene(n);
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.loading = index;
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
