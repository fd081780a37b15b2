// Stand-in for the Unity player's loop (UnityEngine): the host registers each scene's set-up, loads the first scene
// and runs the frames; each frame sends Start and Update, resumes coroutines, carries out due destroys and a scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of a fixed sixtieth of a second. Each frame starts behaviours not yet started,
    /// updates them, resumes due coroutines, removes due destroys and clears the input flags, then
    /// builds any scene asked for and wakes its new behaviours.
    /// </summary>
    public static class Engine
    {
        public static string scene;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<(GameObject obj, double time)> destroys = new List<(GameObject, double)>();
        static List<Routine> routines = new List<Routine>();
        static string load;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
            public int frame;
        }

        internal static double time
        {
            get { return frame / 60.0; }
        }

        // A fresh player: no object, scene, coroutine or leaderboard score is left from before.
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray())
                obj.Remove();
            scenes.Clear();
            destroys.Clear();
            routines.Clear();
            Social.boards.Clear();
            scene = load = null;
            quit = false;
            frame = 0;
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Takes an object and its children out of the scene: an asset such as a prefab.
        public static GameObject Asset(GameObject obj)
        {
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children)
                Asset(child.gameObject);
            return obj;
        }

        // The components of every live, active object in the scene.
        public static IEnumerable<T> Find<T>()
        {
            return objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.GetComponents<T>()).ToList();
        }

        public static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
                behaviour.Send(message, args);
        }

        public static void Quit()
        {
            Send("OnApplicationQuit");
            quit = true;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not in the build");
            load = name;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++)
                Frame();
        }

        static void Frame()
        {
            frame++;
            IEnumerable<MonoBehaviour> behaviours = Find<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (MonoBehaviour behaviour in behaviours)
                if (!quit)
                    behaviour.Send("Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.frame < frame && routine.until <= time)
                    Step(routine);
            foreach (var due in destroys.ToArray())
                if (due.time <= time)
                {
                    destroys.Remove(due);
                    due.obj.Remove();
                }
            Input.mouseDown = Input.mouseUp = Input.escape = false;
            if (load != null)
                Load();
        }

        static void Load()
        {
            foreach (GameObject obj in objects.ToArray())
                if (!obj.kept)
                    obj.Remove();
            scene = load;
            load = null;
            scenes[scene]();
            foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
                if (!behaviour.awoken)
                    behaviour.Wake();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            // A WaitForSeconds wait is counted on Engine.time, which ignores Time.timeScale,
            // unlike Unity, where such a wait runs on scaled time.
            if (routine.owner == null || !routine.steps.MoveNext())
                routines.Remove(routine);
            else if (routine.steps.Current is WaitForSeconds wait)
                routine.until = time + wait.seconds - 1e-4; // a float's error is no reason to wait one frame more
            else
                routine.until = time;
        }
    }
}
