// Stand-in for the LeanTween asset-store plug-in: alpha, alphaText and scale tweens that run over the frames
// (a time of 0 applies at once), with an elastic ease and a completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr {
    internal RectTransform FTarget;
    internal float FTime;
    internal float FPassed;
    internal Action<float> FApply;
    internal bool FElastic;
    internal Action FComplete;

    /// <summary>
    /// Only the elastic ease and the completion callback can be set on a tween here; LeanTween's
    /// LTDescr also offers other chained setters, such as delays and other eases.
    /// </summary>
    public LTDescr setEaseOutElastic() {
        FElastic = true;
        return this;
    }
    public LTDescr setOnComplete(Action onComplete) {
        FComplete = onComplete;
        return this;
    }
    // false once done
    internal bool Advance(float _dt) {
        FPassed = Math.Min(FPassed + _dt, FTime);
        float vo = FTime <= 0 ? 1 : FPassed / FTime;
        FApply(FElastic ? Mathfx.easeOutElastic(0, 1, vo) : vo);
        return vo < 1;
    }
}

public class LeanTween : MonoBehaviour {
    private static readonly List<LTDescr> FTweens = new List<LTDescr>();
    private static LeanTween FRunner;

    // The alpha of the object's graphics and of its children's.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) {
        Graphic voGraphic = rectTrans.GetComponent<Graphic>();
        float voFrom = voGraphic != null ? voGraphic.color.a : 1f;
        return Add(rectTrans, time, t => {
            foreach (Graphic vo in rectTrans.GetComponentsInChildren<Graphic>()) Set_Alpha(vo, voFrom + (to - voFrom) * t);
        });
    }
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time) {
        Text voText = rectTransform.GetComponent<Text>();
        float voFrom = voText.color.a;
        return Add(rectTransform, time, t => Set_Alpha(voText, voFrom + (to - voFrom) * t));
    }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) {
        Vector3 voFrom = rectTrans.localScale;
        return Add(rectTrans, time, t => rectTrans.localScale = new Vector3(voFrom.x + (to.x - voFrom.x) * t, voFrom.y + (to.y - voFrom.y) * t, voFrom.z + (to.z - voFrom.z) * t));
    }
    public static void cancel(RectTransform rect) {
        FTweens.RemoveAll(t => t.FTarget == rect);
    }

    private static void Set_Alpha(Graphic _graphic, float _alpha) {
        Color vo = _graphic.color;
        vo.a = _alpha;
        _graphic.color = vo;
    }

    private static LTDescr Add(RectTransform _target, float _time, Action<float> _apply) {
        LTDescr vo = new LTDescr { FTarget = _target, FTime = _time, FApply = _apply };
        if (_time <= 0) {
            vo.Advance(0);
            return vo;
        }
        if (FRunner == null) {
            GameObject voGO = new GameObject();
            voGO.name = "LeanTween";
            DontDestroyOnLoad(voGO);
            FRunner = voGO.AddComponent<LeanTween>();
        }
        FTweens.Add(vo);
        return vo;
    }

    void Update() {
        foreach (LTDescr vo in FTweens.ToArray()) {
            if (!FTweens.Contains(vo)) continue;
            if (vo.FTarget == null) {
                FTweens.Remove(vo);
            } else if (!vo.Advance(Time.deltaTime)) {
                FTweens.Remove(vo);
                vo.FComplete?.Invoke();
            }
        }
    }
}
