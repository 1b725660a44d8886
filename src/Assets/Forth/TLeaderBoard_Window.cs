/*
 * Leaderboard panel reached through a static instance under "Canvas". It is created from a
 * Resources prefab when no child of that name exists. Its close button, also triggered by the
 * Escape key, runs the callback passed to Show; without a callback it hides the panel. Show sizes
 * the panel to its parent minus a top strip, plays a sound, brings it forward and shows the user
 * page before activating.
 */
using UnityEngine;
using UnityEngine.UI;

public class TLeaderBoard_Window : MonoBehaviour {
    private static TLeaderBoard_Window FInstance = null;
    private Button Close_Button;
    private TLeaderBoard_User_Page FLeaderBoard_User_Page;
    public AudioClip Show_AudioClip;

    private System.Action FCancel_callback;

    public TLeaderBoard_Window() {
    }

    public static TLeaderBoard_Window Instance {
        get {
            if (FInstance == null) {
                GameObject voParent = THelper.Get_GameObject("Canvas");
                FInstance = THelper.GetChild_Component<TLeaderBoard_Window>(voParent, "LeaderBoard_Window");
                if (FInstance == null) {
                    // Prefab path: the copy is parented under Canvas, its scale is reset to one,
                    // and it is renamed so later name lookups in Instance and Off find it instead
                    // of making another.
                    TLeaderBoard_Window voWindow = Resources.Load<TLeaderBoard_Window>("Window/LeaderBoard_Window");
                    FInstance = GameObject.Instantiate(voWindow);
                    FInstance.gameObject.transform.SetParent(voParent.transform);
                    FInstance.gameObject.transform.localScale = Vector3.one;
                    FInstance.name = "LeaderBoard_Window";
                }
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
            FInstance = THelper.GetChild_Component<TLeaderBoard_Window>(voParent, "LeaderBoard_Window");
            if (FInstance == null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Static and a no-op when no window is cached, so it never creates the window just to clear
    /// it.
    /// </summary>
    public static void Clear() {
        if (FInstance == null) {
            return;
        }
        FInstance.Clear_Page();
    }

    private void Awake() {
        Close_Button = THelper.GetChild_Component<Button>(this.gameObject, "Close_Button");
        Close_Button.onClick.AddListener(() => {
            if (FCancel_callback != null) {
                FCancel_callback();
            } else {
                Hide();
            }
        });

        FLeaderBoard_User_Page = THelper.GetChild_Component<TLeaderBoard_User_Page>(this.gameObject, "LeaderBoard_User_Page");
    }

    public void Clear_Page() {
        FLeaderBoard_User_Page.Datas.Clear();
    }

    private void Start() {

    }

    private void Update() {
        // Escape goes through the button's onClick, so it follows the same callback-or-hide rule
        // as a click.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Close_Button.onClick.Invoke();
        }
    }

    public void Show(System.Action _cancel_callback) {
        // A null callback makes closing simply hide the window; a non-null one replaces hiding
        // entirely.
        FCancel_callback = _cancel_callback;

        RectTransform voTransform = this.gameObject.GetComponent<RectTransform>();
        voTransform.anchorMax = new Vector2(1, 1);
        voTransform.anchorMin = new Vector2(0, 0);
        // The top edge sits THelper.AD_Height units below the parent's top, leaving a strip of
        // that height uncovered. For example, 100 leaves the top 100 units free.
        voTransform.offsetMax = new Vector2(0, -THelper.AD_Height);
        voTransform.offsetMin = new Vector2(0, 0);
        
        THelper.PlaySound(Show_AudioClip);
        this.transform.SetAsLastSibling();
        FLeaderBoard_User_Page.Show();

        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
}
