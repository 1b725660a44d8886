/*
 * Draws one ranked player row in the leaderboard scroller and fetches its data when needed.
 * SetData binds a shared TLeaderBoard_Data object from TLeaderBoard_Datas. When the row is
 * unfilled (Flag 0), Update_Data marks it -1, asks the server for that index and shows a busy
 * spinner. When a Ret_LeaderBoard_Data event carries the same Idx, the cell redraws with a fade,
 * reading whatever the shared object now holds. The highlight and the black-to-color fade work
 * from colors captured in Awake.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class TLeaderBoard_User_CellView : EnhancedScrollerCellView {
    private float FFader_Time;

    private Image FSelf_Image;
    private Button FSelf_Button;
    private Color FDefault_Color;

    //----------------------------------------------------
    private Text[] FText_ary;
    private Color[] FText_Color_ary;
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private GameObject Data_Group;
    private TBusy_Image Busy_Image;
    private TProFile_Image ProFile_Image;
    private TFlag_Image Flag_Image;
    private Text Rank_Text;
    private Text NickName_Text;
    private Text Star_Text;
    private Text Play_Time_Text;
    private Text Level_Text;
    private Text Update_DateTime_Text;
    private Image iOS_Image;
    private Image Android_Image;

    //----------------------------------------------------
    public const float Cell_Hieght = 200f;

    //----------------------------------------------------
    public Sprite[] Icon_Sprite_ary;

    //----------------------------------------------------
    private TLeaderBoard_Data FData;

    private void Awake() {
        cellIdentifier = "TLeaderBoard_User_CellView";

        FSelf_Button = GetComponent<Button>();
        FSelf_Button.onClick.AddListener(delegate {
            // FData is read at click time, not when the listener is added, so a recycled cell
            // selects the row it currently holds.
            TLeaderBoard_User_Page.Select_Data = FData;
        });
        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // GetComponentsInChildren also returns components on this object, so the cell's own Image
        // is in FImage_ary. These colors are captured once and used as fade targets.
        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Color_ary = new Color[FText_ary.Length];
        for (int n = 0; n < FText_Color_ary.Length; n++) {
            FText_Color_ary[n] = FText_ary[n].color;
        }
        FImage_ary = transform.GetComponentsInChildren<Image>();
        FImage_Color_ary = new Color[FImage_ary.Length];
        for (int n = 0; n < FImage_Color_ary.Length; n++) {
            FImage_Color_ary[n] = FImage_ary[n].color;
        }

        Data_Group = THelper.GetChild_GameObject(gameObject, "Data_Group");
        Busy_Image = THelper.GetChild_Component<TBusy_Image>(gameObject, "Busy_Image");
        ProFile_Image = THelper.GetChild_Component<TProFile_Image>(gameObject, "ProFile_Image");
        Flag_Image = THelper.GetChild_Component<TFlag_Image>(gameObject, "Flag_Image");
        Rank_Text = THelper.GetChild_Component<Text>(gameObject, "Rank_Text");
        NickName_Text = THelper.GetChild_Component<Text>(gameObject, "NickName_Text");
        Star_Text = THelper.GetChild_Component<Text>(gameObject, "Star_Text");
        Play_Time_Text = THelper.GetChild_Component<Text>(gameObject, "Play_Time_Text");
        Level_Text = THelper.GetChild_Component<Text>(gameObject, "Level_Text");
        iOS_Image = THelper.GetChild_Component<Image>(gameObject, "iOS_Image");
        Android_Image = THelper.GetChild_Component<Image>(gameObject, "Android_Image");
        Update_DateTime_Text = THelper.GetChild_Component<Text>(gameObject, "Update_DateTime_Text");
    }

    // Use this for initialization
    void Start() {
        TEventArgs.OnEventArgs += new TEventArgs.OnEventArgsHandler(OnEventArgs);
    }

    void OnDestroy() {
        // Removes the same handler added in Start, since delegates compare equal by target and
        // method.
        TEventArgs.OnEventArgs -= new TEventArgs.OnEventArgsHandler(OnEventArgs);

    }
    // Update is called once per frame
    void Update() {
        // Counts down from 0.25 s to 0. For example, at 0.05 s left, FaderColor blends 0.05/0.25 =
        // 20% toward black.
        if (FFader_Time > 0) {
            FFader_Time -= Time.deltaTime;
            if (FFader_Time < 0) {
                FFader_Time = 0;
            }
            FaderColor(FFader_Time);
        }
    }
    private bool Is_Selected() {
        // An unbound cell is never highlighted, even when Select_Data is also null.
        if (FData == null) {
            return false;
        }
        return TLeaderBoard_User_Page.Select_Data == FData;
    }
    public void Update_Background() {
        // Rows without user data keep the current FDefault_Color (the Awake color or an earlier
        // highlight) instead of a recomputed one.
        if (FData != null && FData.User_Data != null) {
            FDefault_Color = Color.white * (Is_Selected() ? 1f : 0.75f);
        }
        FSelf_Image.color = FDefault_Color;
    }
    private void FaderColor(float _t) {
        // Scales seconds (0 to 0.25) to a blend factor from 0 to 1, where 1 is fully black.
        _t /= 0.25f;
        for (int n = 0; n < FText_ary.Length; n++) {
            FText_ary[n].color = Color.Lerp(FText_Color_ary[n], Color.black, _t);
        }
        for (int n = 0; n < FImage_ary.Length; n++) {
            FImage_ary[n].color = Color.Lerp(FImage_Color_ary[n], Color.black, _t);
        }
        // Assigned after the loop, so the background blends toward FDefault_Color instead of the
        // Awake snapshot of the same Image in FImage_ary.
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t);
    }
    private void OnEventArgs(TEventArgs e) {
        switch (e.ID) {
            case TEventArgs.IDs.Ret_LeaderBoard_Data:
                // Cells are recycled, so the event's Idx is matched against the row this cell
                // holds now; events for other rows are ignored.
                if (FData != null) {
                    if (FData.Idx == e.Get<int>("Idx")) {
                        Update_Data(true);
                    }
                }
                break;
        }
    }
    public void Update_Data(bool _fader_flag = false) {
        if (FData == null) {
            Busy_Image.Hide();
            Data_Group.gameObject.SetActive(false);
        }
        else if (FData.Flag <= 0) {
            Busy_Image.Show();
            Data_Group.gameObject.SetActive(false);
            if (FData.Flag == 0) {
                // Set before sending, so any other cell or later refresh that shows this same
                // shared object sees -1 and does not request again.
                FData.Flag = -1;
                TTitle_Client.Instance.Req_LeaderBoard_Data(FData.Idx);
            }
        }
        else {
            Busy_Image.Hide();
            Rank_Text.text = THelper.Print_Rank(FData.Idx, false);
            Star_Text.text = string.Format("★ x {0}", FData.Star);
            Play_Time_Text.text = THelper.Print_Timer(FData.Play_Time);
            Level_Text.text = string.Format("Lv{0}", FData.Level);
            if (FData.User_Data != null) {
                NickName_Text.text = FData.User_Data.NickName;
                ProFile_Image.Show(FData.User_Data);
                Flag_Image.Country_Code = FData.User_Data.Country;
                // Exact string match; any other OS value, including null, hides both icons.
                iOS_Image.gameObject.SetActive(FData.User_Data.OS == "iOS");
                Android_Image.gameObject.SetActive(FData.User_Data.OS == "Android");
            }
            else {
                iOS_Image.gameObject.SetActive(false);
                Android_Image.gameObject.SetActive(false);
            }
            Update_DateTime_Text.text = THelper.Print_DateTime(FData.Update_DateTime);
            // Must run before the fade setup below so that the fade targets the current highlight
            // color.
            Update_Background();
            Data_Group.gameObject.SetActive(true);
        }
        if (_fader_flag) {
            // Starting at 0.25 makes the first frame fully black, fading back over a quarter
            // second.
            FFader_Time = 0.25f;
            FaderColor(FFader_Time);
        }
    }
    public void SetData(TLeaderBoard_Data _data) {
        FData = _data;
        // The page calls this each time the scroller asks for a view, so every bind re-checks Flag
        // and may start a request.
        Update_Data(true);
    }
    public override void RefreshCellView() {
        Update_Data();
    }
    /// <summary>
    /// 28 × 6 = 168, the same height the page falls back to for unknown entry types.
    /// </summary>
    public static float CellViewSize = 28f * 6f;
}
