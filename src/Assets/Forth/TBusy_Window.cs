/*
 * Full-screen busy overlay found as the child "Busy_Window" of the "Canvas" object and reached
 * through a static instance. It runs the same twelve-image spinner as the standalone busy image.
 * Awake records the instance and gathers the images, and OnDestroy clears the instance again. Show
 * stretches the window over its parent and moves it on top before activating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBusy_Window : MonoBehaviour {

    private static TBusy_Window FInstance = null;

    private Image[] Loading_Image_ary = new Image[12];

    public TBusy_Window() {
    }

    public static TBusy_Window Instance {
        get {
            // Falls back to a lookup by name when Awake has not set the cached instance yet, for
            // example while the window object is still inactive.
            if (FInstance == null) {
                GameObject voParent = THelper.Get_GameObject("Canvas");
                FInstance = THelper.GetChild_Component<TBusy_Window>(voParent, "Busy_Window");
            }
            return FInstance;
        }
    }

    public static bool Is_Active {
        get {
            if (FInstance == null) {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    public static void Off() {
        if (FInstance == null) {
            GameObject voParent = THelper.Get_GameObject("Canvas");
            FInstance = THelper.GetChild_Component<TBusy_Window>(voParent, "Busy_Window");
            // There is nothing to hide when no child of that name exists.
            if (FInstance == null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    void Awake () {
        FInstance = this;
        for (int i = 0; i < 12; i++) {
            Loading_Image_ary[i] = THelper.GetChild_Component<Image>(gameObject, string.Format("Loading_Image{0}", i));
        }
    }

    void OnDestroy () {
        FInstance = null;
    }

    void Start () {

    }

    void Update () {
        int voI = (int)(Time.time * 12);
        for (int i = 0; i < 12; i++) {
            Loading_Image_ary[(voI + i) % 12].color = Color.Lerp(Color.black, Color.white, i / 12f);
        }
    }

    public void Show() {
        // The early return means a second Show on an active window leaves layout and sibling order
        // untouched.
        if (gameObject.activeSelf) {
            return;
        }
        // Anchors at 0 and 1 with zero offsets make the window cover its parent entirely.
        RectTransform voTransform = gameObject.GetComponent<RectTransform>();
        voTransform.anchorMax = new Vector2(1, 1);
        voTransform.anchorMin = new Vector2(0, 0);
        voTransform.offsetMax = new Vector2(0, 0);
        voTransform.offsetMin = new Vector2(0, 0);
        voTransform.anchoredPosition = Vector2.zero;

        gameObject.SetActive(true);

        // The last sibling is drawn above the other UI under the same parent.
        gameObject.transform.SetAsLastSibling();
    }
    public void Hide() {
        gameObject.SetActive(false);
    }

}
