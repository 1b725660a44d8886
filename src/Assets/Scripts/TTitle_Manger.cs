/*
 * Runs the title scene as a small state machine driven by Update. Start hides the windows and
 * queues Req_Login; each Update applies the queued state once its delay has run out and performs
 * that state's action. Server replies come in as TEventArgs through OnEventArgs, which queues the
 * next state or updates the UI. The usual path is Req_Login, then Ret_Login (directly if already
 * logged in, otherwise on the reply event), which initialises game data and moves to
 * Req_Title_Data; the Ret_Title_Data reply hides the busy window and shows the level list. Level
 * and play buttons send a play request whose Ret_Play_Game reply swaps to the play window.
 */
using UnityEngine;

/// <summary>
/// 標題場景管理員
/// </summary>
public class TTitle_Manger : MonoBehaviour {

    #region 遊戲狀態
    /// <summary>
    /// 遊戲狀態
    /// </summary>
    private enum TGameState {
        /// <summary>
        /// None in FNext_GameState means nothing is waiting to be applied.
        /// </summary>
        None,
        Req_Login,
        Ret_Login,
        Req_Title_Data,
        Ret_Title_Data,
    }
    #endregion

    #region 目前/下一個遊戲狀態/下一個狀態的停留時間
    /// <summary>
    /// 下一個狀態
    /// </summary>
    private TGameState FNext_GameState;
    /// <summary>
    /// 目前狀態
    /// </summary>
    private TGameState FGameState = TGameState.None;
    /// <summary>
    /// 下一個狀態的停留時間
    /// </summary>
    private float FNext_Delay;
    #endregion

    private static TTitle_Manger FInstance = null;

    public static TTitle_Manger Instance {
        get {
            if (FInstance == null) {
                // Falls back to finding the object named "Title_Manger" when asked before Awake
                // has run or after OnDestroy cleared it.
                FInstance = THelper.Get_Component<TTitle_Manger>("Title_Manger");
            }
            return FInstance;
        }
    }

    #region Awake, Start, Update
    void Awake() {
        FInstance = this;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <remarks>
    /// 場景中的視窗一開始是開啟的(醒來並找到子物件), 在此關閉
    /// </remarks>
    private void Start() {
        // Subscribed here and removed in OnDestroy, so the static event never calls a destroyed
        // manager.
        TEventArgs.OnEventArgs += OnEventArgs;
        TLevels_Window.Off();
        TLeaderBoard_Window.Off();
        TMessage_Window.Off();
        TOptions_Window.Off();
        TMessage_Toast.Off();
        TFader_Image.Off();
        TBusy_Window.Off();
        Next(TGameState.Req_Login);
    }
    void OnDestroy() {
        TEventArgs.OnEventArgs -= OnEventArgs;
        FInstance = null;
    }
    /// <summary>
    /// 更新
    /// </summary>
    /// <remarks>
    /// 遊戲狀態轉換處理
    /// </remarks>
    private void Update() {
        // The delay counts down by frame time and is clamped to exactly 0 so the equality test
        // below can fire; e.g. 0.05 with 1/30 s frames goes 0.0167, then below zero, then 0,
        // applying on the second frame.
        if (FNext_Delay > 0) {
            FNext_Delay -= Time.deltaTime;
            if (FNext_Delay < 0) {
                FNext_Delay = 0;
            }
        }
        if (FNext_Delay == 0 && FNext_GameState != TGameState.None) {
            // The pending state is cleared before the switch, so a Next called inside a case
            // queues a fresh state that is applied on a later Update; one state is applied per
            // frame.
            FGameState = FNext_GameState;
            FNext_GameState = TGameState.None;
            switch (FGameState) {
                case TGameState.Req_Login:
                    TBusy_Window.Instance.Show();
                    // An existing login skips the request and goes straight to Ret_Login.
                    if (TSend_Cmd.Is_Login()) {
                        Next(TGameState.Ret_Login);
                    } else {
                        TClient.Instance.Req_Login();
                    }
                    break;
                case TGameState.Ret_Login:
                    TGameData.Instance.Init();
                    Next(TGameState.Req_Title_Data);
                    break;
                case TGameState.Req_Title_Data:
                    // Nothing is queued here; the machine waits for the Ret_Title_Data event.
                    TTitle_Client.Instance.Req_Title_Data();
                    break;
                case TGameState.Ret_Title_Data:
                    TBusy_Window.Instance.Hide();
                    TLevels_Window.Instance.Show();
                    break;
            }
        }
    }
    #endregion

    #region 存檔, 關卡按鈕, 開始按鈕
    /// <summary>
    /// 存檔的關卡(沒有存檔是 0)
    /// </summary>
    public int SaveGame_Level {
        get {
            return TGameData.Instance.MapNo;
        }
    }

    public bool Is_Have_SaveGame() {
        return TGameData.Instance.Have_Save_File();
    }

    /// <summary>
    /// 按下已開啟的關卡
    /// </summary>
    public void OnClick_Level_Button(int _level) {
        // Only the level that holds the save asks whether to continue or restart; any other level
        // starts straight away.
        if (Is_Have_SaveGame() && SaveGame_Level == _level) {
            Show_Play_Save(_level);
        } else {
            Play_Level(_level);
        }
    }

    /// <summary>
    /// 按下開始/繼續: 有存檔玩存檔的關卡, 否則玩第一個未玩過的開啟關卡(都玩過就玩最後開啟的)
    /// </summary>
    public void OnClick_Play_Button() {
        if (Is_Have_SaveGame()) {
            Show_Play_Save(SaveGame_Level);
            return;
        }
        // voLevel ends as the first unlocked level with no play time, or the last unlocked one if
        // all were played; e.g. unlocked levels 1, 2, 3 with play times 40, 0, 0 give 2. With none
        // unlocked it stays 0 and nothing starts.
        int voLevel = 0;
        for (int i = 0; i < TLevel_Datas.Instance.Total_CC; i++) {
            TLevel_Data vo = TLevel_Datas.Instance.Get_Idx_Data(i);
            if (vo.Unlocked != 0) {
                voLevel = vo.Level;
                if (vo.Play_Time == 0) {
                    break;
                }
            }
        }
        if (voLevel != 0) {
            Play_Level(voLevel);
        }
    }

    /// <summary>
    /// 玩存檔或重新開始
    /// </summary>
    private void Show_Play_Save(int _level) {
        // The second callback plays the level as saved; the third clears the saved game and
        // refreshes the visible level cells before playing.
        TPlay_Save_Window.Instance.Show(null, delegate {
            Play_Level(_level);
        }, delegate {
            TGameData.Instance.Clear();
            TLevels_Window.Instance.RefreshActiveCellViews();
            Play_Level(_level);
        });
    }

    private void Play_Level(int _level) {
        // The busy window stays up until the Ret_Play_Game event hides it.
        TBusy_Window.Instance.Show();
        TTitle_Client.Instance.Req_Play_Game(_level);
    }
    #endregion

    #region Next, OnEventArgs

    /// <summary>
    /// 下次的狀態及停留時間(秒)
    /// </summary>
    private void Next(TGameState _state, float delay = 0) {
        // A later call overwrites any state still pending, so the last Next before Update applies
        // wins.
        FNext_Delay = delay;
        FNext_GameState = _state;
        // Queuing None also resets the current state, stopping the machine.
        if (_state == TGameState.None) {
            FGameState = TGameState.None;
        }
    }

    void OnEventArgs(TEventArgs e) {
        switch (e.ID) {
            case TEventArgs.IDs.Ret_Login:
                Next(TGameState.Ret_Login);
                break;
            case TEventArgs.IDs.Ret_Title_Data:
                Next(TGameState.Ret_Title_Data);
                break;
            case TEventArgs.IDs.Ret_Buy_Item:
            case TEventArgs.IDs.Ret_Use_Hint:
                // Buying an item and using a hint both change the count, so both replies refresh
                // the hints button text.
                TLevels_Window.Instance.Hints_Button_Text.text = string.Format("{0}", TUsers.Instance.Hints);
                break;
            case TEventArgs.IDs.Ret_Play_Game:
                TBusy_Window.Instance.Hide();
                TLevels_Window.Instance.Hide();
                TPlay_Game_Window.Instance.Show();
                break;
        }
    }
    #endregion

}
