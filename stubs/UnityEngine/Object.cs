// Stand-in for Unity (UnityEngine): objects, game objects, components, transforms and coroutines.
// Only the members that the game's scripts call, with Unity's semantics; the frame loop is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool FDestroyed;
        private string FName = string.Empty;

        public virtual string name { get { return FName; } set { FName = value; } }

        public static implicit operator bool(Object exists) {
            return !(exists is null) && !exists.FDestroyed;
        }
        public static bool operator ==(Object x, Object y) {
            if (x is null) return y is null || y.FDestroyed;
            if (y is null) return x.FDestroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) {
            return !(x == y);
        }

        public static T Instantiate<T>(T original) where T : Object {
            GameObject voSource = original as GameObject ?? (original as Component).gameObject;
            GameObject voCopy = Player.Clone(voSource);
            if (original is GameObject) return voCopy as T;
            return voCopy.FComponents[voSource.FComponents.IndexOf(original as Component)] as T;
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject vo = target as GameObject ?? (target as Component).gameObject;
            vo.FKeep = true;
        }

        public static Object FindObjectOfType(Type type) {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type) {
            // Only components are searched, so typeof(GameObject) gives an empty array here,
            // unlike Unity, which returns the game objects.
            Component[] vo = Player.Active_Objects().SelectMany(o => o.FComponents).Where(type.IsInstanceOfType).ToArray();
            Array rs = Array.CreateInstance(type, vo.Length);
            Array.Copy(vo, rs, vo.Length);
            return (Object[])rs;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> FComponents = new List<Component>();
        internal bool FActive = true;
        internal bool FTemplate;
        internal bool FKeep;

        public GameObject() : this("New Game Object", false) {
        }
        internal GameObject(string _name, bool _template) {
            name = _name;
            FTemplate = _template;
            // Every game object here starts with a RectTransform; in Unity a plain GameObject gets
            // a Transform, and only UI objects get a RectTransform.
            Add(typeof(RectTransform));
            if (!_template) Player.FRoots.Add(transform);
        }

        public Transform transform { get { return (Transform)FComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return FActive; } }
        public bool activeInHierarchy {
            get { return FActive && !FTemplate && !FDestroyed && (transform.FParent == null || transform.FParent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (FActive == value) return;
            bool voWas = activeInHierarchy;
            FActive = value;
            if (!voWas && activeInHierarchy) Player.Wake(this);
            if (voWas && !activeInHierarchy) Player.Stop(this);
        }

        public T AddComponent<T>() where T : Component {
            return (T)Add(typeof(T));
        }
        internal Component Add(Type _type) {
            Component vo = (Component)Activator.CreateInstance(_type, true);
            vo.FGameObject = this;
            FComponents.Add(vo);
            if (activeInHierarchy) Player.Wake(this);
            return vo;
        }

        public T GetComponent<T>() {
            return FComponents.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The whole name is compared, so a path such as "Canvas/Window" finds nothing here, unlike
        /// Unity, which follows a path split at '/'.
        /// </summary>
        public static GameObject Find(string name) {
            return Player.Active_Objects().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object {
        internal GameObject FGameObject;

        public GameObject gameObject { get { return FGameObject; } }
        public Transform transform { get { return FGameObject.transform; } }
        public override string name { get { return FGameObject.name; } set { FGameObject.name = value; } }

        public T GetComponent<T>() {
            return FGameObject.GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() {
            return Player.Tree(FGameObject, true).SelectMany(o => o.FComponents.OfType<T>()).ToArray();
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool FAwake;
        internal bool FStarted;
        internal readonly List<Coroutine> FRoutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine vo = new Coroutine(this, routine);
            FRoutines.Add(vo);
            vo.Step();
            return vo;
        }
        public void StopAllCoroutines() {
            FRoutines.Clear();
        }
    }

    public class YieldInstruction {
    }
    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    // Runs to its first yield at once; resumes on a later frame (null, WaitForEndOfFrame), when a WWW is done,
    // or runs a nested IEnumerator first.
    public sealed class Coroutine : YieldInstruction {
        private readonly MonoBehaviour FOwner;
        private readonly Stack<IEnumerator> FStack = new Stack<IEnumerator>();
        private object FWait;
        private int FFrame;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine) {
            FOwner = _owner;
            FStack.Push(_routine);
        }
        internal bool Ready {
            get {
                if (FWait is WWW voWWW) return voWWW.isDone;
                // A yielded Coroutine here waits only one frame, unlike Unity, which resumes the
                // caller once that coroutine has finished.
                return Player.FFrame > FFrame;
            }
        }
        // An exception ends the coroutine and is logged, as in Unity.
        internal void Step() {
            while (FStack.Count > 0) {
                IEnumerator vo = FStack.Peek();
                bool voNext;
                try {
                    voNext = vo.MoveNext();
                } catch (Exception e) {
                    Debug.LogError(e);
                    FStack.Clear();
                    break;
                }
                if (!voNext) {
                    FStack.Pop();
                    continue;
                }
                if (vo.Current is IEnumerator voNested) {
                    FStack.Push(voNested);
                    continue;
                }
                FWait = vo.Current;
                FFrame = Player.FFrame;
                return;
            }
            FOwner.FRoutines.Remove(this);
        }
    }

    public class Transform : Component {
        internal Transform FParent;
        internal readonly List<Transform> FChildren = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// The position is stored alone and does not follow the parent, unlike Unity, where moving
        /// a parent moves its children's world positions.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 lossyScale {
            get {
                Vector3 vo = FParent == null ? Vector3.one : FParent.lossyScale;
                return new Vector3(vo.x * localScale.x, vo.y * localScale.y, vo.z * localScale.z);
            }
        }

        public void SetParent(Transform parent) {
            bool voWas = gameObject.activeInHierarchy;
            (FParent != null ? FParent.FChildren : Player.Roots(this)).Remove(this);
            FParent = parent;
            (FParent != null ? FParent.FChildren : Player.Roots(this)).Add(this);
            if (!voWas && gameObject.activeInHierarchy) Player.Wake(gameObject);
            if (voWas && !gameObject.activeInHierarchy) Player.Stop(gameObject);
        }

        public void SetAsLastSibling() {
            List<Transform> vo = FParent != null ? FParent.FChildren : Player.Roots(this);
            vo.Remove(this);
            vo.Add(this);
        }
    }

    public sealed class RectTransform : Transform {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray) {
            Rect vo = rect;
            for (int i = 0; i < 4; i++) {
                // Corners come from the position and rect alone; Unity also applies the rotation
                // and scale, which this stub leaves out.
                fourCornersArray[i] = new Vector3(position.x + vo.x + (i >= 2 ? vo.width : 0), position.y + vo.y + (i == 1 || i == 2 ? vo.height : 0), position.z);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }
}
