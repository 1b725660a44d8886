// Stand-in for Unity: the player loop that the host drives (not Unity API: the host's handle on the stand-in),
// the scenes the host registers, SceneManager and Resources (TextAssets from .txt, prefabs from .prefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Runs the host-driven imitation of Unity's player loop. The host registers scene builders and
    /// presses keys. Each Step then wakes, starts and updates the live behaviours of the active
    /// hierarchy under FRoots, steps their coroutines and, once the frame ends, builds any scene
    /// whose load was put off. Messages are found by reflection and cached per type and name.
    /// </summary>
    public static class Player {
        internal static readonly List<Transform> FRoots = new List<Transform>();
        internal static int FFrame;
        internal static bool FQuit;
        internal static readonly List<string> FLabels = new List<string>();
        private static int FLoading;
        private static bool FIn_Frame;
        private static string FNext_Scene;
        private static readonly Dictionary<string, Action> FScenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> FMessages = new Dictionary<(Type, string), MethodInfo>();

        // The host registers the scenes that SceneManager.LoadScene builds.
        public static void Add_Scene(string _name, Action _build) {
            FScenes[_name] = _build;
        }

        // The host presses a key: Input.GetKeyDown sees it during the next frame.
        public static void Press(KeyCode _key) {
            Input.FPressed.Add(_key);
        }

        // One frame of _dt seconds: Start, Update, coroutines, LateUpdate; false once Application.Quit was called.
        public static bool Step(float _dt) {
            FFrame++;
            FIn_Frame = true;
            Input.FDown = new HashSet<KeyCode>(Input.FPressed);
            Input.FPressed.Clear();
            Time.time += _dt;
            Time.realtimeSinceStartup += _dt;
            Time.deltaTime = _dt;
            foreach (MonoBehaviour vo in Behaviours()) {
                if (Live(vo) && !vo.FStarted) {
                    vo.FStarted = true;
                    Send(vo, "Start");
                }
            }
            foreach (MonoBehaviour vo in Behaviours()) {
                if (Live(vo) && vo.FStarted) Send(vo, "Update");
            }
            foreach (MonoBehaviour vo in Behaviours()) {
                foreach (Coroutine voRoutine in vo.FRoutines.ToArray()) {
                    if (Live(vo) && vo.FRoutines.Contains(voRoutine) && voRoutine.Ready) voRoutine.Step();
                }
            }
            foreach (MonoBehaviour vo in Behaviours()) {
                if (Live(vo) && vo.FStarted) Send(vo, "LateUpdate");
            }
            Input.FDown.Clear();
            FIn_Frame = false;
            if (FNext_Scene != null) {
                string voName = FNext_Scene;
                FNext_Scene = null;
                Load(voName);
            }
            return !FQuit;
        }

        // OnGUI of every live behaviour; returns what GUI.Label drew.
        public static List<string> Gui() {
            // OnGUI runs once per call here, unlike Unity, which sends it several times a frame,
            // once for each GUI event such as layout and repaint.
            FLabels.Clear();
            foreach (MonoBehaviour vo in Behaviours()) {
                if (Live(vo)) Send(vo, "OnGUI");
            }
            return new List<string>(FLabels);
        }

        internal static void Load(string _name) {
            if (!FScenes.TryGetValue(_name, out Action voBuild)) {
                Debug.LogError("Scene '" + _name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Outside a frame the scene is built at once here, while Unity always loads it in the
            // next frame.
            if (FIn_Frame) {
                FNext_Scene = _name;
                return;
            }
            foreach (Transform vo in FRoots.ToArray()) {
                if (!vo.gameObject.FKeep) Destroy(vo.gameObject);
            }
            FLoading++;
            voBuild();
            FLoading--;
            foreach (Transform vo in FRoots.ToArray()) Wake(vo.gameObject);
        }

        internal static List<Transform> Roots(Transform _transform) {
            return _transform.gameObject.FTemplate ? new List<Transform>() : FRoots;
        }

        internal static IEnumerable<GameObject> Tree(GameObject _root, bool _active_only) {
            if (_active_only && !_root.activeInHierarchy) yield break;
            yield return _root;
            foreach (Transform vo in _root.transform.FChildren.ToArray()) {
                foreach (GameObject voChild in Tree(vo.gameObject, _active_only)) yield return voChild;
            }
        }

        internal static IEnumerable<GameObject> Active_Objects() {
            return FRoots.ToArray().SelectMany(o => Tree(o.gameObject, true));
        }

        private static List<MonoBehaviour> Behaviours() {
            return Active_Objects().SelectMany(o => o.FComponents.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Live(MonoBehaviour _mb) {
            return _mb.FAwake && !_mb.FDestroyed && _mb.enabled && _mb.gameObject.activeInHierarchy;
        }

        // Awake, once, for every behaviour of the active part of _root (deferred while a scene or a copy is built).
        internal static void Wake(GameObject _root) {
            if (FLoading > 0) return;
            foreach (GameObject vo in Tree(_root, true).ToList()) {
                foreach (MonoBehaviour voMB in vo.FComponents.OfType<MonoBehaviour>().ToList()) {
                    if (!voMB.FAwake && vo.activeInHierarchy) {
                        voMB.FAwake = true;
                        Send(voMB, "Awake");
                    }
                }
            }
        }

        // An object that goes inactive stops its coroutines.
        internal static void Stop(GameObject _root) {
            foreach (GameObject vo in Tree(_root, false)) {
                foreach (MonoBehaviour voMB in vo.FComponents.OfType<MonoBehaviour>()) voMB.FRoutines.Clear();
            }
        }

        internal static void Destroy(GameObject _root) {
            List<GameObject> vo = Tree(_root, false).ToList();
            foreach (MonoBehaviour voMB in vo.SelectMany(o => o.FComponents.OfType<MonoBehaviour>())) {
                if (voMB.FAwake) Send(voMB, "OnDestroy");
            }
            Stop(_root);
            Transform voParent = _root.transform.FParent;
            (voParent != null ? voParent.FChildren : FRoots).Remove(_root.transform);
            foreach (GameObject voGO in vo) {
                voGO.FDestroyed = true;
                foreach (Component voC in voGO.FComponents) voC.FDestroyed = true;
            }
        }

        // Instantiate: copies the hierarchy (public fields shallowly), then wakes the copy.
        internal static GameObject Clone(GameObject _source) {
            FLoading++;
            GameObject vo = Copy(_source, null);
            vo.name = _source.name + "(Clone)";
            FLoading--;
            Wake(vo);
            return vo;
        }

        private static GameObject Copy(GameObject _source, Transform _parent) {
            GameObject vo = new GameObject(_source.name, false);
            vo.FActive = _source.FActive;
            if (_parent != null) vo.transform.SetParent(_parent);
            foreach (Component voSource in _source.FComponents.Skip(1)) {
                Component voCopy = vo.Add(voSource.GetType());
                // Only public fields are copied, and only by reference, so a copied list or array
                // is shared and private serialized fields and properties are lost. Unity's
                // Instantiate copies all serialized fields, gives the copy its own lists and
                // points references inside the hierarchy at the copies.
                foreach (FieldInfo voField in voSource.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    voField.SetValue(voCopy, voField.GetValue(voSource));
                }
            }
            foreach (Transform voChild in _source.transform.FChildren) Copy(voChild.gameObject, vo.transform);
            return vo;
        }

        private static void Send(MonoBehaviour _mb, string _message) {
            Type voType = _mb.GetType();
            if (!FMessages.TryGetValue((voType, _message), out MethodInfo voMethod)) {
                for (Type vo = voType; vo != null && vo != typeof(MonoBehaviour) && voMethod == null; vo = vo.BaseType) {
                    voMethod = vo.GetMethod(_message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                FMessages[(voType, _message)] = voMethod;
            }
            try {
                // The return value is dropped, so a Start that returns IEnumerator does not run as
                // a coroutine here, as it would in Unity.
                voMethod?.Invoke(_mb, null);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }
    }

    namespace SceneManagement {
        public enum LoadSceneMode {
            Single = 0,
        }
        public class SceneManager {
            // Unloads the scene's roots (not DontDestroyOnLoad ones) and builds the registered scene, after the frame.
            public static void LoadScene(string sceneName, LoadSceneMode mode) {
                // The mode is ignored; only Single exists here, whereas Unity also has Additive.
                Player.Load(sceneName);
            }
        }
    }

    public class TextAsset : Object {
        public TextAsset(string text) {
            this.text = text;
        }
        public string text { get; }
    }

    public sealed class Resources {
        private static readonly Dictionary<string, GameObject> FPrefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, Type> FTypes;

        public static T Load<T>(string path) where T : Object {
            if (typeof(T) == typeof(TextAsset)) {
                // Only .txt files load as TextAssets here; Unity also reads other extensions such
                // as .json, .csv and .bytes.
                string voFile = Find(path + ".txt");
                return voFile == null ? null : new TextAsset(File.ReadAllText(voFile)) as T;
            }
            if (typeof(T) != typeof(GameObject) && !typeof(Component).IsAssignableFrom(typeof(T))) return null;
            if (!FPrefabs.TryGetValue(path, out GameObject vo)) {
                string voFile = Find(path + ".prefab");
                FPrefabs[path] = vo = voFile == null ? null : Read_Prefab(voFile);
            }
            if (vo == null) return null;
            return vo as T ?? vo.GetComponent<T>();
        }

        // Case-insensitive, under the Resources folder beside the assemblies.
        private static string Find(string _path) {
            string voBase = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(voBase)) return null;
            return Directory.EnumerateFiles(voBase, "*", SearchOption.AllDirectories).FirstOrDefault(
                f => string.Equals(Path.GetRelativePath(voBase, f).Replace('\\', '/'), _path, StringComparison.OrdinalIgnoreCase));
        }

        // One line an object: two spaces of indent a depth, its name, its component types, and Field=N
        // for a Sprite array of N blank placeholder sprites. The result is a template that never wakes.
        private static GameObject Read_Prefab(string _file) {
            List<GameObject> voPath = new List<GameObject>();
            foreach (string voLine in File.ReadAllLines(_file)) {
                string[] voWords = voLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (voWords.Length == 0) continue;
                int voDepth = (voLine.Length - voLine.TrimStart(' ').Length) / 2;
                GameObject vo = new GameObject(voWords[0], true);
                voPath.RemoveRange(voDepth, voPath.Count - voDepth);
                if (voDepth > 0) vo.transform.SetParent(voPath[voDepth - 1].transform);
                voPath.Add(vo);
                foreach (string voWord in voWords.Skip(1)) {
                    string[] voField = voWord.Split('=');
                    if (voField.Length == 1) {
                        Type voType = Type_Of(voWord);
                        if (!typeof(Transform).IsAssignableFrom(voType)) vo.Add(voType);
                        continue;
                    }
                    Sprite[] voSprites = Enumerable.Range(0, int.Parse(voField[1])).Select(i => new Sprite(null, new Rect(0, 0, 0, 0))).ToArray();
                    foreach (Component voC in vo.FComponents) voC.GetType().GetField(voField[0])?.SetValue(voC, voSprites);
                }
            }
            return voPath.Count > 0 ? voPath[0] : null;
        }

        // Project and stand-in components by class name, from the assemblies built on UnityEngine.
        private static Type Type_Of(string _name) {
            for (int i = 0; FTypes == null || !FTypes.ContainsKey(_name); i++) {
                if (i == 2) throw new Exception("No component named " + _name);
                if (i == 1) {
                    foreach (AssemblyName vo in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList()) {
                        try { Assembly.Load(vo); } catch (Exception) { }
                    }
                }
                FTypes = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            }
            return FTypes[_name];
        }
    }
}
