// Stand-in for the engine's player loop: the host (example or test) builds the scene and advances it frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Exceptions thrown by game scripts' messages and coroutines (each also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Where Resources.Load finds text and images: the Resources folder beside the running program.</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Called for Application.LoadLevel* with the level name and whether it is additive.</summary>
        public static Action<string, bool> LevelLoader { get; set; }

        /// <summary>Destroys every object and resets time, input, saved settings and the static UI state.</summary>
        public static void Reset()
        {
            Scene.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            WWW.ClearPending();
            Resources.Clear();
            Time.Reset();
            Screen.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            global::NGUIState.Reset();
            LevelLoader = null;
            Exceptions.Clear();
        }

        /// <summary>
        /// Runs build, which creates the scene's objects; then gives every unassigned saved field of a game
        /// script a blank placeholder, and runs Awake and then OnEnable on every active object in creation order.
        /// </summary>
        public static void LoadScene(Action build)
        {
            Scene.DeferDepth++;
            try
            {
                build();
                foreach (Component c in Scene.Deferred.ToArray())
                    if (!c.mDestroyed && !(c is Transform)) FillPlaceholders(c, new List<Type>());
            }
            finally
            {
                Scene.DeferDepth--;
            }
            if (Scene.DeferDepth > 0) return;

            List<Component> created = new List<Component>(Scene.Deferred);
            Scene.Deferred.Clear();
            foreach (Component c in created) c.mDeferred = false;
            foreach (Component c in created)
            {
                if (c.mDestroyed || c.mAwoken || c.mGameObject == null || !c.mGameObject.activeInHierarchy) continue;
                c.mAwoken = true;
                Scene.Call(c, "Awake");
            }
            foreach (Component c in created) Scene.Refresh(c);
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Placeholders of the game's own scripts are filled in turn (rows inside lists inside panels),
        // down to a type that already stands above them, which ends a cycle.
        static void FillPlaceholders(Component c, List<Type> above)
        {
            if (c.GetType().Assembly == typeof(EngineHost).Assembly || above.Contains(c.GetType()) || above.Count >= 6) return;
            above.Add(c.GetType());
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (ft == typeof(GameObject))
                        f.SetValue(c, Placeholder(c, f.Name));
                    else if (ft == typeof(Transform))
                        f.SetValue(c, Placeholder(c, f.Name).transform);
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        Type concrete = Concrete(ft);
                        if (concrete == null) continue;
                        Component added = Placeholder(c, f.Name).AddComponent(concrete);
                        f.SetValue(c, added);
                        if (added != null) FillPlaceholders(added, above);
                    }
                    else if (ft.IsArray && IsSceneType(ft.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSceneType(ft.GetGenericArguments()[0]))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
            above.RemoveAt(above.Count - 1);
        }

        static bool IsSceneType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ? null : t;
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            return null;
        }

        static GameObject Placeholder(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            go.layer = owner.gameObject.layer;
            return go;
        }

        /// <summary>
        /// One frame: loopback WWW requests started earlier are waited for (up to 10 s of real time); time moves
        /// on by deltaTime (scaled by Time.timeScale); new behaviours Start; Update; Invoke timers; coroutines;
        /// LateUpdate; end-of-frame coroutines; then the frame's destroys.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            WWW.WaitPending(TimeSpan.FromSeconds(10));
            Time.Advance(deltaTime);

            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (Component c in Scene.Components.ToArray())
                if (c is Behaviour b) behaviours.Add(b);

            foreach (Behaviour b in behaviours)
            {
                if (b.mStartCalled || !b.mAwoken || b.mDeferred || !b.isActiveAndEnabled) continue;
                b.mStartCalled = true;
                Scene.Call(b, "Start");
            }
            foreach (Behaviour b in behaviours)
                if (b.mStartCalled && b.isActiveAndEnabled) Scene.Call(b, "Update");
            Invokes.Run();
            Coroutines.ResumeFrame();
            foreach (Behaviour b in behaviours)
                if (b.mStartCalled && b.isActiveAndEnabled) Scene.Call(b, "LateUpdate");
            Coroutines.ResumeEndOfFrame();
            Scene.ProcessDestroys();
            Scene.Compact();
            Input.EndFrame();
        }

        public static void Frames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        /// <summary>Runs frames until cond holds (checked before each frame and after the last); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> cond, int maxFrames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                Frame(deltaTime);
            }
            return cond();
        }
    }
}
