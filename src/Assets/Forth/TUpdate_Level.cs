/*
 * Uploads level files to the server one by one through a small state machine driven from Update.
 * It logs in first, or skips that step when already logged in. It then reads matching zh_TW and
 * zh_CN files for level 1, 2, 3 and so on, and sends each pair with
 * TTitle_Client.Req_Update_Level. Server replies arrive as TEventArgs and queue the next state
 * through Next. Update applies the queued state once any delay has run out. The run ends by
 * calling THelper.Exit at the first level number missing either file.
 */
using UnityEngine;

using System.IO;

/// <summary>
/// 關卡資料更新管理員
/// </summary>
public class TUpdate_Level : MonoBehaviour {

    #region 遊戲狀態
    /// <summary>
    /// 遊戲狀態
    /// </summary>
    private enum TGameState {
        None,
        Req_Login,
        Ret_Login,
        Req_Update_Level,
        Ret_Update_Level,
    }
    #endregion

    #region 目前/下一個遊戲狀態/下一個狀態的停留時間
    /// <summary>
    /// 目前更新的關卡
    /// </summary>
    private int FUpdate_Level;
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

    #region Start, Update
    /// <summary>
    /// 初始化
    /// </summary>
    private void Start() {
        // Subscribing here and unsubscribing in OnDestroy keeps the static event from calling a
        // destroyed component.
        TEventArgs.OnEventArgs += OnEventArgs;
        Next(TGameState.Req_Login);
    }
    void OnDestroy() {
        TEventArgs.OnEventArgs -= OnEventArgs;
    }
    /// <summary>
    /// 更新
    /// </summary>
    /// <remarks>
    /// 遊戲狀態轉換處理
    /// </remarks>
    private void Update() {
        if (FNext_Delay > 0) {
            FNext_Delay -= Time.deltaTime;
            // Clamping to exactly zero matters because the transition below tests FNext_Delay ==
            // 0. For example, 0.05 minus a 0.1-second frame would otherwise sit at -0.05 and never
            // transition.
            if (FNext_Delay < 0) {
                FNext_Delay = 0;
            }
        }
        if (FNext_Delay == 0 && FNext_GameState != TGameState.None) {
            FGameState = FNext_GameState;
            // Clearing the queued state first makes each state run once; a case that calls Next
            // queues the following step for a later frame.
            FNext_GameState = TGameState.None;
            Camera voMain_Camera = Camera.main;
            switch (FGameState) {
                case TGameState.Req_Login:
                    // When already logged in this jumps straight to Ret_Login; otherwise the
                    // server's Ret_Login event queues it.
                    if (TSend_Cmd.Is_Login()) {
                        Next(TGameState.Ret_Login);
                    } else {
                        TClient.Instance.Req_Login();
                    }
                    break;
                case TGameState.Ret_Login:
                    FUpdate_Level = 0;
                    Next(TGameState.Req_Update_Level);
                    break;
                case TGameState.Req_Update_Level:
                    // Level numbers start at 1 because Ret_Login resets the counter to 0 before
                    // this first increment.
                    FUpdate_Level++;
                    string voPath_zh_TW = Application.dataPath + string.Format("/../_Levels/zh_TW/Levels/{0}.txt", FUpdate_Level);
                    string voPath_zh_CN = Application.dataPath + string.Format("/../_Levels/zh_CN/Levels/{0}.txt", FUpdate_Level);
                    // Both language files must exist, and the first gap in numbering ends the
                    // whole run, so levels after a gap are never sent.
                    if (File.Exists(voPath_zh_TW) && File.Exists(voPath_zh_CN)) {
                        string voZh_TW_Data = File.ReadAllText(voPath_zh_TW);
                        string voZh_CN_Data = File.ReadAllText(voPath_zh_CN);
                        TTitle_Client.Instance.Req_Update_Level(FUpdate_Level, voZh_TW_Data, voZh_CN_Data);
                        Debug.Log("Update.." + FUpdate_Level);
                    } else {
                        THelper.Exit();
                    }
                    break;
                case TGameState.Ret_Update_Level:
                    Debug.Log("Update..OK" + FUpdate_Level );
                    Next(TGameState.Req_Update_Level);
                    break;
            }
        }
    }
    #endregion

    #region Next, OnEventArgs

    /// <summary>
    /// 下次的狀態及停留時間(秒)
    /// </summary>
    /// <remarks>
    /// 依照狀態停留時間的設定，等待後自動跳轉到下種狀態
    /// </remarks>
    private void Next(TGameState _state, float delay = 0) {
        FNext_Delay = delay;
        FNext_GameState = _state;
        // Queuing None also resets the current state.
        if (_state == TGameState.None) {
            FGameState = TGameState.None;
        }
    }

    void OnEventArgs(TEventArgs e) {
        switch (e.ID) {
            case TEventArgs.IDs.Ret_Login:
                Next(TGameState.Ret_Login);
                break;
            case TEventArgs.IDs.Ret_Disconnect:
                // Disconnects are ignored, leaving the state machine in whatever state it was
                // waiting in.
                break;
            case TEventArgs.IDs.Ret_Update_Level:
                Next(TGameState.Ret_Update_Level);
                break;
        }
    }
#endregion

}
