// Stand-in for Unity's UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.Advertisements
// (Unity Ads: no ad is ever ready here; calls are logged).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    /// <summary>
    /// Imitates Unity's UI components, events and ads as plain state: events call their listeners
    /// in the order they were added, and no ad is ever shown.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase {
        public abstract void RemoveAllListeners();
    }
    public class UnityEvent : UnityEventBase {
        private readonly List<UnityAction> FCalls = new List<UnityAction>();
        public void AddListener(UnityAction call) {
            FCalls.Add(call);
        }
        public override void RemoveAllListeners() {
            FCalls.Clear();
        }
        public void Invoke() {
            foreach (UnityAction vo in FCalls.ToArray()) vo();
        }
    }
    public abstract class UnityEvent<T0> : UnityEventBase {
        private readonly List<UnityAction<T0>> FCalls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) {
            FCalls.Add(call);
        }
        public override void RemoveAllListeners() {
            FCalls.Clear();
        }
        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> vo in FCalls.ToArray()) vo(arg0);
        }
    }
}

namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
    }
}

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public abstract class MaskableGraphic : Graphic {
    }
    public class Image : MaskableGraphic {
        public Sprite sprite { get; set; }
    }
    public class Text : MaskableGraphic {
        public virtual string text { get; set; } = string.Empty;
        // About half an em a character at a 28 point font.
        public virtual float preferredWidth { get { return (text ?? string.Empty).Length * 14f; } }
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
    }
    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent {
        }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
    public class InputField : Selectable {
        public class SubmitEvent : UnityEvent<string> {
        }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text { get; set; } = string.Empty;
    }
    public class Slider : Selectable {
        public class SliderEvent : UnityEvent<float> {
        }
        private float FValue;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        // Between 0 and 1; a change fires onValueChanged.
        public virtual float value {
            get { return FValue; }
            set {
                // The range is fixed to 0 to 1 here, while Unity's Slider clamps to its minValue
                // and maxValue.
                float vo = Mathf.Clamp01(value);
                if (vo == FValue) return;
                FValue = vo;
                onValueChanged.Invoke(vo);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour {
    }
    public class Shadow : BaseMeshEffect {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }
    public class Outline : Shadow {
    }
}

namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }
    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }
    public static class Advertisement {
        public static bool IsReady(string placementId) {
            Debug.Log("Advertisement.IsReady " + placementId + ": no ad here");
            return false;
        }
        public static void Show(string placementId, ShowOptions showOptions) {
            Debug.Log("Advertisement.Show " + placementId + ": no ad here");
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}
