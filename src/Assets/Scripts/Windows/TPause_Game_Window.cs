/*
 * Shows the pause panel during play, with back, retry and continue buttons, the current play time,
 * the level's stored time and two rows of three star images. Instance first looks for a
 * Pause_Game_Window child under Canvas. If none exists, it instantiates the prefab from Resources
 * and names it so later lookups find it. Show fetches every label from TText_Datas, reads progress
 * from TPlay_Game_Window and TLevel_Datas, and then stores the callbacks. Each button runs its
 * callback and then hides the panel, and Escape counts as Continue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TPause_Game_Window:MonoBehaviour {
    private static TPause_Game_Window FInstance;

    #region 元件區

    private Button                              Back_Button;
    private Text                                Back_Button_Text;
    private Button                              Continue_Button;
    private Text                                Continue_Button_Text;

    private Button                              Retry_Button;
    private Text                                Retry_Button_Text;

    private Text                                Play_Time_Label_Text;
    private Text                                Play_Time_Text;
    private Text                                You_Time_Label_Text;
    private Text                                You_Time_Text;

    public AudioClip                            Show_AudioClip;

    private Image[]                             StarA_ary           =new Image[3];
    private Image[]                             StarB_ary           =new Image[3];

    #endregion
    public static TPause_Game_Window            Instance {
        get {
            if(FInstance==null) {
                GameObject canvas=THelper.Get_GameObject("Canvas", true);
                FInstance=THelper.GetChild_Component<TPause_Game_Window>( canvas, "Pause_Game_Window", false );
                if(FInstance==null) {
                    // Loads the prefab from the Resources path Window/Pause_Game_Window. The copy
                    // is parented to Canvas, its scale is reset to one, and it is renamed to match
                    // the name searched for above.
                    TPause_Game_Window temp_window=Resources.Load<TPause_Game_Window>( "Window/Pause_Game_Window" );
                    FInstance=GameObject.Instantiate(temp_window);
                    FInstance.transform.SetParent( canvas.transform );
                    FInstance.transform.localScale=Vector3.one;
                    FInstance.name="Pause_Game_Window";
                }
            }
            return FInstance;
        }
    }

    /// <summary>
    /// Neither searches nor creates, so it stays false until something has cached the window.
    /// </summary>
    public static bool Is_Active {
        get {
            if(FInstance==null) {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    public static void                          Off() {
        if(FInstance==null) {
            GameObject canvas=THelper.Get_GameObject("Canvas", true);
            FInstance=THelper.GetChild_Component<TPause_Game_Window>( canvas, "Pause_Game_Window", false );
            if(FInstance==null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    void Awake() {

        Back_Button=THelper.GetChild_Component<Button>( gameObject, "Back_Button", true );
        // The callback runs before Hide, so it sees the panel still active; a null callback only
        // hides the panel.
        Back_Button.onClick.AddListener(()=> {
            if(FBack_callback!=null) FBack_callback();
            this.Hide();
        });
        Continue_Button=THelper.GetChild_Component<Button>( gameObject, "Continue_Button", true );
        Continue_Button.onClick.AddListener(()=> {
            if(FContinue_callback!=null)FContinue_callback();
            this.Hide();
        });

        Play_Time_Label_Text=THelper.GetChild_Component<Text>( gameObject, "Play_Time_Label_Text", true );
        Play_Time_Text=THelper.GetChild_Component<Text>( gameObject, "Play_Time_Text", true );
        You_Time_Label_Text=THelper.GetChild_Component<Text>( gameObject, "You_Time_Label_Text", true );
        You_Time_Text=THelper.GetChild_Component<Text>( gameObject, "You_Time_Text", true );

        // The children must be named StarA_0 to StarA_2 and StarB_0 to StarB_2 to fill the fixed
        // three-slot arrays.
        for(int i=0;i < 3;i++) {
            StarA_ary[i]=THelper.GetChild_Component<Image>( gameObject, string.Format( "StarA_{0}", i ), true );
            StarB_ary[i]=THelper.GetChild_Component<Image>( gameObject, string.Format( "StarB_{0}", i ), true );
        }

        Retry_Button=THelper.GetChild_Component<Button>( gameObject, "Retry_Button", true );
        Retry_Button.onClick.AddListener(()=> {
            if(FRetry_callback!=null) FRetry_callback();
            this.Hide();
        });

        Back_Button_Text=THelper.GetChild_Component<Text>( gameObject, "Back_Button_Text", true );
        Retry_Button_Text=THelper.GetChild_Component<Text>( gameObject, "Retry_Button_Text", true );
        Continue_Button_Text=THelper.GetChild_Component<Text>( gameObject, "Continue_Button_Text", true );
    }

    void Start() {
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Escape counts as Continue: it runs the continue callback and then hides the panel.
            Continue_Button.onClick.Invoke();
        }
    }

    /// <summary>
    /// Builds whole minutes, leftover seconds and hundredths, with the hundredths in a smaller
    /// rich-text size. Example: 75.5 gives m=1, s=15 and ss=50, so the result is
    /// 01:15&lt;size=24&gt;.50&lt;/size&gt;. The cast happens before the division and modulo, so
    /// both are integer operations.
    /// </summary>
    public string Print_Timer( float _time ) {
        int m=(int)_time/60;
        int s=(int)_time%60;
        int ss=(int)(_time*100%100);
        return string.Format("{0:00}:{1:00}<size=24>.{2:00}</size>",m,s,ss);
    }

    private System.Action                       FBack_callback;
    private System.Action                       FRetry_callback;
    private System.Action                       FContinue_callback;
    public void Show( System.Action _back_callback, System.Action _retry_callback, System.Action _continue_callback ) {
        Back_Button_Text.text=TText_Datas.Instance.Get_Menu_Text( 9 );
        Retry_Button_Text.text=TText_Datas.Instance.Get_Menu_Text( 10 );
        Continue_Button_Text.text=TText_Datas.Instance.Get_Menu_Text( 11 );

        Play_Time_Label_Text.text=TText_Datas.Instance.Get_Menu_Text( 12 );
        Play_Time_Text.text=Print_Timer( TPlay_Game_Window.Instance.Play_Time );

        You_Time_Label_Text.text=TText_Datas.Instance.Get_Menu_Text(13);
        TLevel_Data temp_level_data=TLevel_Datas.Instance.Get_Level_Data( TPlay_Game_Window.Instance.Level );

        // A stored play time of 0 shows a text entry in place of a 00:00.00 timer.
        if(temp_level_data.Play_Time==0) {
            You_Time_Text.text=TText_Datas.Instance.Get_Menu_Text(14);
        } else {
            You_Time_Text.text=Print_Timer(temp_level_data.Play_Time);
        }

        // Row A follows TPlay_Game_Window.Is_Display_Star for the current run. Row B shows as many
        // images as the saved level's Star value; for example, Star 2 shows StarB_0 and StarB_1.
        for(int i=0;i < 3;i++) {
            StarA_ary[i].gameObject.SetActive(TPlay_Game_Window.Instance.Is_Display_Star(i));
            StarB_ary[i].gameObject.SetActive((temp_level_data.Star>i));
        }

        FBack_callback=_back_callback;
        FRetry_callback=_retry_callback;
        FContinue_callback=_continue_callback;

        RectTransform rt=this.gameObject.GetComponent<RectTransform>();
        rt.anchorMax=new Vector2(1,1);
        rt.anchorMin=new Vector2(0,0);
        // Fills the whole parent with no top offset, unlike the other windows.
        rt.offsetMax=new Vector2(0,0);
        rt.offsetMin=new Vector2(0,0);

        THelper.PlaySound( Show_AudioClip );

        // Moved to the last sibling position so it draws above the other Canvas children.
        this.transform.SetAsLastSibling();
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }


}
