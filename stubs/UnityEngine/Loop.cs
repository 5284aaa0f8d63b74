// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    // The scene and the frame loop: which objects are live, their messages, coroutines, delayed
    // calls, end-of-frame destruction and level loads.
    internal static class Loop
    {
        private sealed class InvokeEntry
        {
            internal MonoBehaviour m_target;
            internal string m_method;
            internal float m_due;
            internal float m_rate;
            internal bool m_cancelled;
        }

        // Scene objects (roots and children) in the order they entered the scene.
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        // Awoken scripts in the scene, in the order they woke.
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        internal static string s_pendingLoad;
        internal static int s_sceneLoads;
        internal static bool s_quitRequested;
        private static bool s_quitSent;
        private static bool s_dirty;
        // While a scene's builder runs, its objects wait (as a scene file's do) for Awake until it is done.
        private static bool s_building;

        // ---- the frame ----

        internal static void Step()
        {
            Input.NextFrame();
            Time.BeginFrame();
            RunStarts();
            while (Time.NextFixedStep())
            {
                CallAll(a_m => a_m.m_fixedUpdate);
                Physics.UpdateTriggers();
            }
            Time.EndFixedSteps();
            RunStarts();
            CallAll(a_m => a_m.m_update);
            ResumeCoroutines(false);
            RunInvokes();
            // What the Update loop (its scripts, coroutines and delayed calls) destroyed is gone after it
            ProcessDestroys();
            CallAll(a_m => a_m.m_lateUpdate);
            GUI.BeginOnGUI();
            // OnGUI runs once per frame here, unlike Unity, which calls it at least twice a frame
            // (layout and repaint) and once more for each input event.
            CallAll(a_m => a_m.m_onGUI);
            ResumeCoroutines(true);
            ProcessDestroys();
            if (s_quitRequested && !s_quitSent)
            {
                s_quitSent = true;
                SendToAll("OnApplicationQuit", null);
            }
            if (s_pendingLoad != null)
            {
                string _scene = s_pendingLoad;
                s_pendingLoad = null;
                LoadScene(_scene);
            }
            Compact();
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> _queue = s_startQueue;
            s_startQueue = new List<MonoBehaviour>();
            foreach (MonoBehaviour _mb in _queue)
            {
                if (_mb.m_destroyed || _mb.m_started)
                {
                    continue;
                }
                if (!_mb.m_enabled || !_mb.m_gameObject.m_live)
                {
                    s_startQueue.Add(_mb);
                    continue;
                }
                _mb.m_started = true;
                if (_mb.m_messages.m_start != null && Messages.Invoke(_mb, _mb.m_messages.m_start, null) is IEnumerator _routine)
                {
                    StartCoroutine(_mb, _routine, "Start");
                }
            }
        }

        private static void CallAll(Func<Messages, MethodInfo> a_pick)
        {
            foreach (MonoBehaviour _mb in s_behaviours.ToArray())
            {
                MethodInfo _method = a_pick(_mb.m_messages);
                if (_method != null && !_mb.m_destroyed && _mb.m_started && _mb.m_enabled && _mb.m_gameObject.m_live)
                {
                    Messages.Invoke(_mb, _method, null);
                }
            }
        }

        // Sends a message to every live script (OnLevelWasLoaded, OnApplicationQuit).
        private static void SendToAll(string a_message, object a_value)
        {
            foreach (MonoBehaviour _mb in s_behaviours.ToArray())
            {
                if (!_mb.m_destroyed && _mb.m_gameObject.m_live)
                {
                    Messages.Send(_mb, a_message, a_value);
                }
            }
        }

        private static void Compact()
        {
            if (!s_dirty)
            {
                return;
            }
            s_dirty = false;
            s_objects.RemoveAll(a_go => a_go.m_destroyed || !a_go.m_inScene);
            s_behaviours.RemoveAll(a_mb => a_mb.m_destroyed);
            s_coroutines.RemoveAll(a_co => a_co.m_done);
            s_invokes.RemoveAll(a_i => a_i.m_cancelled);
        }

        // ---- scene membership and active state ----

        private static void CollectTree(GameObject a_go, List<GameObject> a_into)
        {
            a_into.Add(a_go);
            foreach (Transform _child in a_go.m_transform.m_children)
            {
                CollectTree(_child.m_gameObject, a_into);
            }
        }

        internal static void EnterScene(GameObject a_root)
        {
            List<GameObject> _tree = new List<GameObject>();
            CollectTree(a_root, _tree);
            foreach (GameObject _go in _tree)
            {
                if (!_go.m_inScene)
                {
                    _go.m_inScene = true;
                    s_objects.Add(_go);
                }
            }
            UpdateLive(a_root);
        }

        private static void LeaveScene(GameObject a_root)
        {
            List<GameObject> _tree = new List<GameObject>();
            CollectTree(a_root, _tree);
            foreach (GameObject _go in _tree)
            {
                _go.m_inScene = false;
            }
            s_dirty = true;
            UpdateLive(a_root);
        }

        // A transform got a new parent: the subtree follows the parent into or out of the scene.
        internal static void ParentChanged(GameObject a_go)
        {
            Transform _parent = a_go.m_transform.m_parent;
            if (_parent != null && _parent.m_gameObject.m_inScene != a_go.m_inScene)
            {
                if (_parent.m_gameObject.m_inScene)
                {
                    EnterScene(a_go);
                }
                else
                {
                    LeaveScene(a_go);
                }
                return;
            }
            UpdateLive(a_go);
        }

        // Sends Awake/OnEnable or OnDisable where being in the scene and active has changed; the
        // whole trees (a loaded scene's roots all at once) change state before the first message is sent.
        internal static void UpdateLive(params GameObject[] a_roots)
        {
            if (s_building)
            {
                return;
            }
            List<GameObject> _tree = new List<GameObject>();
            foreach (GameObject _root in a_roots)
            {
                CollectTree(_root, _tree);
            }
            List<KeyValuePair<GameObject, bool>> _changed = new List<KeyValuePair<GameObject, bool>>();
            foreach (GameObject _go in _tree)
            {
                bool _live = _go.m_inScene && !_go.m_destroyed && _go.activeInHierarchy;
                if (_live != _go.m_live)
                {
                    _go.m_live = _live;
                    _changed.Add(new KeyValuePair<GameObject, bool>(_go, _live));
                }
            }
            foreach (KeyValuePair<GameObject, bool> _entry in _changed)
            {
                // A message sent earlier in this pass may have changed it again (and told it so).
                if (_entry.Key.m_live != _entry.Value)
                {
                    continue;
                }
                foreach (Component _c in _entry.Key.m_components.ToArray())
                {
                    if (_c is MonoBehaviour _mb && !_mb.m_destroyed && _entry.Key.m_live == _entry.Value)
                    {
                        if (_entry.Value)
                        {
                            Wake(_mb);
                        }
                        else
                        {
                            Disable(_mb);
                        }
                    }
                }
            }
        }

        internal static void ComponentAdded(Component a_component)
        {
            if (a_component is MonoBehaviour _mb)
            {
                // Awake is sent as soon as this is called, whether or not the object is live,
                // unlike Unity, which holds Awake on an inactive object until it is activated.
                Wake(_mb);
            }
        }

        // Awake the first time the script is live, then OnEnable if it is enabled.
        private static void Wake(MonoBehaviour a_mb)
        {
            if (!a_mb.m_awoken)
            {
                a_mb.m_awoken = true;
                a_mb.m_messages = Messages.For(a_mb.GetType());
                s_behaviours.Add(a_mb);
                s_startQueue.Add(a_mb);
                if (a_mb.m_messages.m_awake != null)
                {
                    Messages.Invoke(a_mb, a_mb.m_messages.m_awake, null);
                }
            }
            if (a_mb.m_enabled && !a_mb.m_onEnableSent && !a_mb.m_destroyed && a_mb.m_gameObject.m_live)
            {
                a_mb.m_onEnableSent = true;
                if (a_mb.m_messages.m_onEnable != null)
                {
                    Messages.Invoke(a_mb, a_mb.m_messages.m_onEnable, null);
                }
            }
        }

        // OnDisable; an object going inactive also stops its scripts' coroutines.
        private static void Disable(MonoBehaviour a_mb)
        {
            StopCoroutines(a_mb, null, null);
            if (a_mb.m_onEnableSent)
            {
                a_mb.m_onEnableSent = false;
                if (a_mb.m_messages.m_onDisable != null)
                {
                    Messages.Invoke(a_mb, a_mb.m_messages.m_onDisable, null);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour a_mb)
        {
            if (!a_mb.m_awoken || !a_mb.m_gameObject.m_live)
            {
                return;
            }
            if (a_mb.m_enabled)
            {
                Wake(a_mb);
            }
            else if (a_mb.m_onEnableSent)
            {
                a_mb.m_onEnableSent = false;
                if (a_mb.m_messages.m_onDisable != null)
                {
                    Messages.Invoke(a_mb, a_mb.m_messages.m_onDisable, null);
                }
            }
        }

        // ---- destruction ----

        internal static void RequestDestroy(Object a_object, float a_delay)
        {
            if (!Object.IsNull(a_object))
            {
                s_destroys.Add(new KeyValuePair<Object, float>(a_object, Time.time + a_delay));
            }
        }

        private static void ProcessDestroys()
        {
            for (int _round = 0; _round < 100; _round++)
            {
                List<Object> _due = new List<Object>();
                float _now = Time.time;
                s_destroys.RemoveAll(a_entry =>
                {
                    if (a_entry.Value <= _now || Object.IsNull(a_entry.Key))
                    {
                        _due.Add(a_entry.Key);
                        return true;
                    }
                    return false;
                });
                if (_due.Count == 0)
                {
                    return;
                }
                foreach (Object _object in _due)
                {
                    DestroyNow(_object, false);
                }
            }
        }

        internal static void DestroyNow(Object a_object, bool a_compact)
        {
            if (Object.IsNull(a_object))
            {
                return;
            }
            GameObject _owner = a_object as GameObject ?? (a_object as Component)?.m_gameObject;
            if (_owner != null && !_owner.m_inScene)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (a_object is GameObject _go)
            {
                DestroyTree(_go);
            }
            else if (a_object is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            else if (a_object is Component _c)
            {
                if (_c is MonoBehaviour _mb)
                {
                    Retire(_mb);
                }
                _c.m_destroyed = true;
                _c.m_gameObject.m_components.Remove(_c);
            }
            else
            {
                a_object.m_destroyed = true;
            }
            s_dirty = true;
            if (a_compact)
            {
                Compact();
            }
        }

        private static void DestroyTree(GameObject a_root)
        {
            List<GameObject> _tree = new List<GameObject>();
            CollectTree(a_root, _tree);
            foreach (GameObject _go in _tree)
            {
                foreach (Component _c in _go.m_components.ToArray())
                {
                    if (_c is MonoBehaviour _mb && !_mb.m_destroyed)
                    {
                        Retire(_mb);
                    }
                }
            }
            foreach (GameObject _go in _tree)
            {
                _go.m_destroyed = true;
                _go.m_live = false;
                foreach (Component _c in _go.m_components)
                {
                    _c.m_destroyed = true;
                }
            }
            Transform _parent = a_root.m_transform.m_parent;
            if (_parent != null)
            {
                _parent.m_children.Remove(a_root.m_transform);
            }
        }

        // OnDisable and OnDestroy; its coroutines and delayed calls end.
        private static void Retire(MonoBehaviour a_mb)
        {
            Disable(a_mb);
            CancelInvokes(a_mb, null);
            if (a_mb.m_awoken && a_mb.m_messages.m_onDestroy != null)
            {
                Messages.Invoke(a_mb, a_mb.m_messages.m_onDestroy, null);
            }
            a_mb.m_destroyed = true;
            StopCoroutines(a_mb, null, null);
        }

        // ---- level loading ----

        internal static int SceneIndex(string a_name)
        {
            return s_scenes.FindIndex(a_entry => a_entry.Key == a_name);
        }

        // Destroys the roots not kept by DontDestroyOnLoad, builds the scene, wakes its objects,
        // sends OnLevelWasLoaded (not for the first scene, which the player loads at launch).
        internal static void LoadScene(string a_name, bool a_sendLoaded = true)
        {
            int _index = SceneIndex(a_name);
            if (_index < 0)
            {
                Debug.LogError("Level '" + a_name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject _go in s_objects.ToArray())
            {
                if (!_go.m_destroyed && _go.m_transform.m_parent == null && !_go.m_keepOnLoad)
                {
                    DestroyNow(_go, false);
                }
            }
            Compact();
            Application.s_loadedLevelName = a_name;
            Application.s_loadedLevel = _index;
            s_sceneLoads++;
            Time.LevelLoaded();
            s_building = true;
            try
            {
                s_scenes[_index].Value();
            }
            finally
            {
                s_building = false;
            }
            UpdateLive(s_objects.FindAll(a_go => a_go.m_transform.m_parent == null).ToArray());
            if (a_sendLoaded)
            {
                SendToAll("OnLevelWasLoaded", _index);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour a_owner, IEnumerator a_routine, string a_name)
        {
            if (a_routine == null)
            {
                return null;
            }
            if (!a_owner.m_gameObject.m_live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + a_owner.name + "' is inactive!");
                return null;
            }
            Coroutine _co = new Coroutine();
            _co.m_owner = a_owner;
            _co.m_methodName = a_name;
            _co.m_root = a_routine;
            _co.m_stack.Push(a_routine);
            s_coroutines.Add(_co);
            Advance(_co);
            return _co;
        }

        // Runs the coroutine to its next wait: nested IEnumerators run first, to their end.
        private static void Advance(Coroutine a_co)
        {
            a_co.m_lastStepFrame = Time.frameCount;
            a_co.m_waitingFor = null;
            while (!a_co.m_done)
            {
                IEnumerator _top = a_co.m_stack.Peek();
                bool _moved;
                try
                {
                    _moved = _top.MoveNext();
                }
                catch (Exception _e)
                {
                    Debug.LogException(_e);
                    a_co.m_done = true;
                    s_dirty = true;
                    return;
                }
                if (a_co.m_done)
                {
                    return;
                }
                if (!_moved)
                {
                    a_co.m_stack.Pop();
                    if (a_co.m_stack.Count == 0)
                    {
                        a_co.m_done = true;
                        s_dirty = true;
                    }
                    continue;
                }
                object _current = _top.Current;
                if (_current is IEnumerator _nested)
                {
                    a_co.m_stack.Push(_nested);
                    continue;
                }
                if (_current is Coroutine _other && _other.m_done)
                {
                    continue;
                }
                if (_current is WaitForSeconds _wait)
                {
                    a_co.m_resumeTime = Time.time + _wait.m_seconds;
                }
                a_co.m_waitingFor = _current;
                return;
            }
        }

        private static void ResumeCoroutines(bool a_endOfFrame)
        {
            foreach (Coroutine _co in s_coroutines.ToArray())
            {
                if (_co.m_done)
                {
                    continue;
                }
                object _wait = _co.m_waitingFor;
                bool _ready;
                if (a_endOfFrame)
                {
                    _ready = _wait is WaitForEndOfFrame;
                }
                else if (_co.m_lastStepFrame == Time.frameCount || _wait is WaitForEndOfFrame)
                {
                    _ready = false;
                }
                else if (_wait is WaitForSeconds)
                {
                    _ready = Time.time >= _co.m_resumeTime;
                }
                else if (_wait is Coroutine _other)
                {
                    _ready = _other.m_done;
                }
                else
                {
                    _ready = true;
                }
                if (_ready)
                {
                    Advance(_co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour a_owner, string a_name, IEnumerator a_routine)
        {
            foreach (Coroutine _co in s_coroutines)
            {
                if (_co.m_owner == (object)a_owner && !_co.m_done
                    && ((a_name == null && a_routine == null) || (a_name != null && _co.m_methodName == a_name) || (a_routine != null && _co.m_root == a_routine)))
                {
                    _co.m_done = true;
                    s_dirty = true;
                }
            }
        }

        // ---- Invoke / InvokeRepeating (scaled time) ----

        internal static void AddInvoke(MonoBehaviour a_target, string a_method, float a_time, float a_rate)
        {
            InvokeEntry _entry = new InvokeEntry();
            _entry.m_target = a_target;
            _entry.m_method = a_method;
            _entry.m_due = Time.time + a_time;
            _entry.m_rate = a_rate;
            s_invokes.Add(_entry);
        }

        private static void RunInvokes()
        {
            float _now = Time.time;
            foreach (InvokeEntry _entry in s_invokes.ToArray())
            {
                if (_entry.m_cancelled || _entry.m_due > _now)
                {
                    continue;
                }
                if (Object.IsNull(_entry.m_target))
                {
                    _entry.m_cancelled = true;
                }
                else if (_entry.m_rate < 0f)
                {
                    _entry.m_cancelled = true;
                }
                else
                {
                    _entry.m_due = Math.Max(_entry.m_due + _entry.m_rate, _now + (_entry.m_rate > 0f ? 0f : 1e-6f));
                }
                s_dirty |= _entry.m_cancelled;
                if (!Object.IsNull(_entry.m_target))
                {
                    Messages.Call(_entry.m_target, _entry.m_method, null, true);
                }
            }
        }

        internal static void CancelInvokes(MonoBehaviour a_target, string a_method)
        {
            foreach (InvokeEntry _entry in s_invokes)
            {
                if (_entry.m_target == (object)a_target && (a_method == null || _entry.m_method == a_method))
                {
                    _entry.m_cancelled = true;
                    s_dirty = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour a_target, string a_method)
        {
            return s_invokes.Exists(a_entry => !a_entry.m_cancelled && a_entry.m_target == (object)a_target && (a_method == null || a_entry.m_method == a_method));
        }

        // ---- reset for tests ----

        internal static void Reset()
        {
            foreach (GameObject _go in s_objects)
            {
                _go.m_destroyed = true;
                _go.m_live = false;
                foreach (Component _c in _go.m_components)
                {
                    _c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_pendingLoad = null;
            s_quitRequested = false;
            s_quitSent = false;
            s_dirty = false;
        }
    }
}
