/*
 * Keeps a single game window under the Canvas and times the current play. Instance looks up a
 * Play_Game_Window child of the Canvas through THelper, or instantiates the
 * Window/Play_Game_Window prefab there, and caches it in FInstance until OnDestroy clears it. Show
 * resets the timer, shows the Words button, stretches the window over the canvas except for
 * THelper.AD_Height at the top, and brings it to the front. Update adds frame time only while no
 * pause window is active, and Escape opens the pause window unless the star score window is up.
 * Play_Time, Is_Display_Star and Print_Timer all read or format that timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲視窗: 關卡, 關卡資料, 遊戲時間與星等(謎題本身不在此)
/// </summary>
public class TPlay_Game_Window:MonoBehaviour {
    private static TPlay_Game_Window FInstance;

    /// <summary> 每多一顆星要在幾秒內完成 </summary>
    private const float STAR_TIME = 60f;

    private Button                              Words_Button;
    private float                               FPlay_Time;

    public int                                  Level { get; set; }
    public string                               Level_Data { get; set; }

    public static TPlay_Game_Window             Instance {
        get {
            if(FInstance==null) {
                GameObject canvas=THelper.Get_GameObject("Canvas", true);
                FInstance=THelper.GetChild_Component<TPlay_Game_Window>( canvas, "Play_Game_Window", false );
                if(FInstance==null) {
                    TPlay_Game_Window temp_window=Resources.Load<TPlay_Game_Window>( "Window/Play_Game_Window" );
                    FInstance=GameObject.Instantiate(temp_window);
                    FInstance.transform.SetParent( canvas.transform );
                    FInstance.transform.localScale=Vector3.one;
                    FInstance.name="Play_Game_Window";
                }
            }
            return FInstance;
        }
    }

    public static bool Is_Active {
        get {
            if(FInstance==null) {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// If nothing is cached yet, this only looks for an existing window and never creates one, so
    /// calling Off before any Show does nothing.
    /// </summary>
    public static void                          Off() {
        if(FInstance==null) {
            GameObject canvas=THelper.Get_GameObject("Canvas", true);
            FInstance=THelper.GetChild_Component<TPlay_Game_Window>( canvas, "Play_Game_Window", false );
            if(FInstance==null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    void Awake() {
        Words_Button=THelper.GetChild_Component<Button>( gameObject, "Words_Button", true );
    }

    void OnDestroy() {
        // Clearing the static makes the next Instance or Off call look the window up again instead
        // of using a destroyed object.
        FInstance=null;
    }

    /// <summary> 暫停視窗開著時時間停止; Escape 開暫停視窗(返回: 回到關卡, 重玩: 時間歸零, 繼續: 暫停視窗自己關閉) </summary>
    void Update() {
        if(TPause_Game_Window.Is_Active) {
            return;
        }
        if(Input.GetKeyDown(KeyCode.Escape) && !TStar_Score_Window.Is_Active) {
            TPause_Game_Window.Instance.Show(delegate {
                Off();
                TLevels_Window.Instance.Show();
            }, Show, null);
            return;
        }
        FPlay_Time+=Time.deltaTime;
    }

    /// <summary> 這次遊戲的時間(秒) </summary>
    public float Play_Time {
        get {
            return FPlay_Time;
        }
    }

    /// <summary> 第 _index 顆星: 第一顆一定有, 其餘要在 (3-_index)*STAR_TIME 秒內 </summary>
    public bool Is_Display_Star( int _index ) {
        // Index 1 needs under 120 seconds and index 2 under 60 seconds, so a play of 75 seconds
        // shows stars 0 and 1 but not 2; index 3 or higher would need under 0 seconds and is never
        // shown.
        return _index==0 || FPlay_Time < (3-_index)*STAR_TIME;
    }

    public void Hide_Words_Button() {
        Words_Button.gameObject.SetActive(false);
    }

    /// <summary> 如 TPause_Game_Window.Print_Timer, 小數部分的字大小為 _size (_flag: 唯一的呼叫者給 false, 用途不明, 不使用) </summary>
    public string Print_Timer( float _time, int _size, bool _flag ) {
        // The cast binds to _time before the division, so 90.5 seconds gives m=1, s=30 and ss=50,
        // printed as 01:30<size=N>.50</size>.
        int m=(int)_time/60;
        int s=(int)_time%60;
        int ss=(int)(_time*100%100);
        return string.Format("{0:00}:{1:00}<size={3}>.{2:00}</size>",m,s,ss,_size);
    }

    public void Show() {
        FPlay_Time=0;
        Words_Button.gameObject.SetActive(true);

        RectTransform rt=this.gameObject.GetComponent<RectTransform>();
        rt.anchorMax=new Vector2(1,1);
        rt.anchorMin=new Vector2(0,0);
        // A negative top offset leaves a band of AD_Height units at the top of the canvas
        // uncovered.
        rt.offsetMax=new Vector2(0,-THelper.AD_Height);
        rt.offsetMin=new Vector2(0,0);

        // Moving it to the last sibling draws it above the Canvas's other windows.
        this.transform.SetAsLastSibling();
        this.gameObject.SetActive(true);
    }
}
