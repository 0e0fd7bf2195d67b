// A stand-in for the Unity engine's player loop, not Unity itself: scenes built by the host, a frame step
// with a fixed delta time (Starts, then Updates, then coroutines), touches and button taps handed in by
// the host, and a plain print of what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();   // builders, by name
        public static string scene { get; private set; }
        internal static string pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(IEnumerator steps, double resume)> routines = new List<(IEnumerator, double)>();
        static double now;
        static readonly HashSet<string> written = new HashSet<string>();

        // Drops the current scene's objects and coroutines and builds the scene of that name.
        public static void Load(string name)
        {
            objects.Clear();
            started.Clear();
            routines.Clear();
            scene = name;
            scenes[name]();
        }

        public static void Step()
        {
            now += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
                if (started.Add(behaviour))
                    Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
                Call(behaviour, "Update");
            foreach (var routine in routines.Where(r => now >= r.resume).ToList())
            {
                routines.Remove(routine);
                StartCoroutine(routine.steps);
            }
            Input.touches = new Touch[0];
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        // Runs the coroutine up to its next yield.
        internal static void StartCoroutine(IEnumerator steps) => Guard(() =>
        {
            if (steps.MoveNext())
                routines.Add((steps, now + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
        });

        // Runs a button's click listener when it is interactable and its object active; says whether it ran.
        public static bool Tap(string name)
        {
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null || !button.interactable)
                return false;
            Guard(button.onClick);
            return true;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                Guard(() => info.Invoke(behaviour, null));
        }

        // As in Unity, a script's exception is written out (repeats collapsed) and the frame goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException ? e.InnerException : e;
                if (written.Add(thrown.Message))
                    Console.Error.WriteLine(thrown);
            }
        }

        // Each object active in the hierarchy that shows something, by name.
        public static string Screen()
        {
            List<string> lines = new List<string>();
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy))
            {
                List<string> parts = new List<string>();
                foreach (Component component in o.components)
                    switch (component)
                    {
                        case Camera camera: parts.Add($"background {Hex(camera.backgroundColor)}, size {camera.orthographicSize}"); break;
                        case Canvas canvas: parts.Add($"scale {canvas.scaleFactor}"); break;
                        case SpriteRenderer sprite: parts.Add(Hex(sprite.color)); break;
                        case Image image: parts.Add(Hex(image.color)); break;
                        case ParticleSystem particles: parts.Add("particles " + Hex(particles.main.startColor.color)); break;
                        case TextMeshPro text: parts.Add($"\"{text.text}\" {Hex(text.color)}"); break;
                        case TextMeshProUGUI text: parts.Add($"\"{text.text}\""); break;
                        case Button button: parts.Add(button.interactable ? "[button]" : "[button, disabled]"); break;
                    }
                if (parts.Count > 0)
                    lines.Add(o.name + ": " + string.Join(", ", parts));
            }
            return string.Join("\n", lines);
        }

        public static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)MathF.Round(v * 255)).ToString("X2")));
    }
}
