/*
 * Caches leaderboard rows by rank index as placeholders that are created on first request, and
 * fills them from rank commands. Total_CC sets how many indices are valid and clears both this
 * cache and the leaderboard window whenever it is assigned. Get_By_Idx returns a Flag 0
 * placeholder for any index in range. Decode_Data fills that same object in place and sets Flag to
 * 1, so any view already holding the reference sees the new values.
 */
using UnityEngine;
using System.Collections.Generic;
public class TLeaderBoard_Data {
    public int Idx;
    public TUser User_Data;
    public int Level;
    public int Star;
    public float Play_Time;
    public string Update_DateTime;

    /// <summary>
    /// 0 means not filled yet and 1 means filled by Decode_Data; TLeaderBoard_User_CellView also
    /// sets -1 while a request is pending.
    /// </summary>
    public int Flag;
}
public class TLeaderBoard_Datas {
    private static TLeaderBoard_Datas FInstance;
    private Dictionary<int, TLeaderBoard_Data> FDict;

    public TLeaderBoard_Data Owner_LeaderBoard_User_Data;

    private int FTotal_CC;

    public TLeaderBoard_Datas() {
        FDict = new Dictionary<int, TLeaderBoard_Data>();
    }
    public static TLeaderBoard_Datas Instance {
        get {
            if (FInstance == null) {
                FInstance = new TLeaderBoard_Datas();
            }
            return FInstance;
        }
    }
    public void Clear() {
        FDict.Clear();
    }
    public int Total_CC {
        get {
            return FTotal_CC;
        }
        set {
            FTotal_CC = value;
            // Every assignment drops all cached rows, even when the value is unchanged. Objects
            // handed out earlier are then no longer the ones Get_By_Idx returns.
            FDict.Clear();
            TLeaderBoard_Window.Clear();
        }
    }
    public TLeaderBoard_Data Get_By_Idx(int _idx) {
        TLeaderBoard_Data _LeaderBoard_Data = null;
        // Out-of-range indices return null and add nothing. While Total_CC is 0, every index is
        // out of range.
        if (_idx >= 0 && _idx < Total_CC) {
            if (FDict.TryGetValue(_idx, out _LeaderBoard_Data) == false) {
                _LeaderBoard_Data = new TLeaderBoard_Data();
                _LeaderBoard_Data.Idx = _idx;
                _LeaderBoard_Data.Flag = 0;
                FDict.Add(_idx, _LeaderBoard_Data);
            }
        }
        return _LeaderBoard_Data;
    }
    public TLeaderBoard_Data Decode_Data(TTitle_Client.TCmd_Rank _cmd) {
        if (_cmd == null) {
            return null;
        }
        // A rank whose Idx is outside 0..Total_CC-1 is dropped, and null is returned.
        TLeaderBoard_Data _LeaderBoard_Data = Get_By_Idx(_cmd.Idx);
        if (_LeaderBoard_Data == null) {
            return null;
        }
        _LeaderBoard_Data.Flag = 1;
        _LeaderBoard_Data.User_Data = TUsers.Instance.Decode_Data(_cmd.User_Data);
        _LeaderBoard_Data.Level = _cmd.Level;
        _LeaderBoard_Data.Star = _cmd.Star;
        _LeaderBoard_Data.Play_Time = _cmd.Play_Time;
        _LeaderBoard_Data.Update_DateTime = _cmd.Update_DateTime;
        return _LeaderBoard_Data;
    }
}
