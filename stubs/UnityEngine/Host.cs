// The engine's side of the Unity stand-in: runs frames and the life cycle, feeds input, holds the scene (no Unity counterpart).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingLevel;
        internal static readonly List<Action> javaMessages = new List<Action>(); // messages Java sends back later (a pay dialog's answer), delivered in the next frame

        /// <summary>
        /// Each frame advances both game time and real time by exactly this amount, so
        /// Time.deltaTime stays constant and real time does not follow the wall clock, unlike
        /// Unity, where frame times vary with the machine.
        /// </summary>
        public static float frameTime = 0.02f;
        public static bool verbose;
        public static bool quitRequested;
        public static bool editMode;   // the editor outside play mode (editor commands): Application.isPlaying is false
        /// <summary>
        /// A fixed folder under the user's local application data, whereas Unity derives the path
        /// from the platform and the project's company and product names.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RunnerGame");
        public static readonly List<string> loadedLevels = new List<string>();
        // Exceptions thrown by game code in engine calls (Unity logs them and goes on); each distinct one is also written to stderr.
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static event Action onReset;

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components) c.destroyed = true;
            foreach (GameObject g in objects.ToArray()) g.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); javaMessages.Clear();
            sceneNames.Clear(); scenes.Clear(); loadedLevels.Clear(); pendingLevel = null; exceptions.Clear();
            Resources.registered.Clear(); Resources.loaded.Clear();
            Time.Reset(); Input.Reset(); frameTime = 0.02f; quitRequested = false; editMode = false;
            // The platform and screen size are fixed defaults set here or through SetPlatform and
            // SetScreen, not read from a device as Unity does.
            Application.plat = RuntimePlatform.Android; Application.levelName = "";
            Screen.w = 640; Screen.h = 1136;
            Random.InitState(0);
            PlayerPrefs.Load();
            onReset?.Invoke();
        }

        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
        public static void StepSeconds(float seconds) { Step((int)Math.Ceiling(seconds / frameTime - 1e-4)); }

        static void Frame()
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.dt = frameTime;
            Time.timeD += frameTime; Time.realD += frameTime;
            RunStarts();
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-7)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { Each("FixedUpdate"); Physics.Step(); ResumeAll(Coroutine.Wait.Fixed); }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            foreach (Action m in javaMessages.ToArray()) { javaMessages.Remove(m); m(); }
            Each("Update");
            ResumeAll(Coroutine.Wait.Frame);
            RunInvokes();
            Each("LateUpdate");
            Each("OnGUI");
            ResumeAll(Coroutine.Wait.EndOfFrame);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.timeD + 1e-7) { destroyQueue.Remove(d); Object.DestroyNow(d.Key); }
            if (pendingLevel != null) LoadPendingLevel();
        }

        static MonoBehaviour[] Live()
        {
            behaviours.RemoveAll(m => { if (m.isLive && !m.destroyed) return false; m.listed = false; return true; });
            return behaviours.ToArray();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour m in Live())
                if (m.isLive && !m.started) { m.started = true; Call(m, "Start", null, false); }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour m in Live()) if (m.isLive && m.started) Call(m, method, null, false);
        }

        static void ResumeAll(Coroutine.Wait phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.Kill(); continue; }
                bool due = phase == Coroutine.Wait.Frame
                    ? (c.wait == Coroutine.Wait.Frame || (c.wait == Coroutine.Wait.Seconds && Time.timeD >= c.resumeAt - 1e-7)) && c.lastFrame < Time.frameCount
                    : c.wait == phase;
                if (due) c.Resume();
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.timeD < i.at - 1e-7) continue;
                i.at += i.rate;
                if (!Call(i.owner, i.method, null, false)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        static void LoadPendingLevel()
        {
            string level = pendingLevel; pendingLevel = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent is null && !g.asset && !g.keep) Object.DestroyNow(g);
            Application.levelName = level;
            Action build;
            // A level with no registered build action leaves the scene empty after the unload
            // above, whereas Unity refuses to load a level that is not in the build and logs an
            // error.
            if (scenes.TryGetValue(level, out build)) build();
        }

        // ---- messages by name ----
        static readonly Dictionary<(Type, string), (MethodInfo m, int n)[]> methodCache = new Dictionary<(Type, string), (MethodInfo, int)[]>();
        static (MethodInfo m, int n)[] Methods(Type type, string name)
        {
            (MethodInfo, int)[] found;
            if (methodCache.TryGetValue((type, name), out found)) return found;
            var list = new List<(MethodInfo m, int n)>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.m.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add((m, m.GetParameters().Length));
            return methodCache[(type, name)] = list.ToArray();
        }

        // Calls target's method by name with 0 parameters, or 1 when an argument is given (a null one too).
        internal static object Invoke(Component target, string method, object arg, bool hasArg, out bool found)
        {
            MethodInfo pick = null; int pn = 0;
            foreach (var (m, n) in Methods(target.GetType(), method))
            {
                if (n == 1 && !hasArg) continue;
                if (pick == null || (n == 1) == (arg != null)) { pick = m; pn = n; if ((n == 1) == (arg != null)) break; }
            }
            found = pick != null;
            if (pick == null) return null;
            try { return pick.Invoke(target, pn == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static bool Call(Component target, string method, object arg, bool hasArg)
        {
            bool found;
            object r = Invoke(target, method, arg, hasArg, out found);
            if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartRoutine(e, method);
            return found;
        }

        static readonly HashSet<string> printed = new HashSet<string>();
        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            if (printed.Add(e.ToString())) Console.Error.WriteLine(e);
        }

        // ---- the host's part: assets, scenes, device ----
        public static GameObject NewPrefab(string name) { return new GameObject(name, true, true); }
        public static void RegisterResource(string path, Object asset) { Resources.registered[Resources.Clean(path)] = asset; }
        public static void RegisterScene(string levelName, Action build)
        {
            if (!sceneNames.Contains(levelName)) sceneNames.Add(levelName);
            scenes[levelName] = build;
        }
        public static void SetPlatform(RuntimePlatform p) { Application.plat = p; }
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }

        public static Touch MakeTouch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition)
        {
            return new Touch { m_FingerId = fingerId, m_Position = position, m_Phase = phase, m_PositionDelta = deltaPosition };
        }
        public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])(touches ?? new Touch[0]).Clone(); }
        public static void Swipe(Vector2 from, Vector2 to, int frames = 5)
        {
            frames = Math.Max(2, frames);
            Vector2 prev = from;
            for (int i = 0; i < frames; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / (float)(frames - 1));
                TouchPhase ph = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                SetTouches(MakeTouch(0, p, ph, p - prev));
                SetMouse(new Vector3(p.x, p.y, 0f), ph != TouchPhase.Ended);
                Step(1);
                prev = p;
            }
            SetTouches();
        }
        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SetMouse(Vector3 position, bool button0) { Input.mousePos = position; Input.SetKey(KeyCode.Mouse0, button0); }
        public static void SetAcceleration(Vector3 a) { Input.accel = a; }
        public static void Click(GameObject go) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }

        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void ApplicationQuit() { Broadcast("OnApplicationQuit", null); }
        static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour m in Live()) if (m.isLive) Call(m, method, arg, arg != null);
        }
    }
}
