/// <summary>
/// Client side of one server service: each Req_ method fills a request object and hands it to
/// TSend_Cmd.Send_Cmd. Replies come back as JSON strings through OnCmdEvent, which the constructor
/// registers under Cmd_Id. OnCmdEvent picks the OnRet_ handler by job id. Each handler parses with
/// SimpleJson and returns null when parsing fails. Otherwise it writes the results into shared
/// singletons such as TLeaderBoard_Datas, TLevel_Datas, TUsers, THelper and TPlay_Game_Window. It
/// then returns a TEventArgs whose ID tells listeners which data changed. The nested classes give
/// the wire shape of each request and reply, paired by Req/Ret job ids.
/// </summary>
public class TTitle_Client {

    private static TTitle_Client FInstance = null;

    /// <summary>
    /// Registration happens in the constructor, so Instance must be accessed before replies under
    /// Cmd_Id can reach OnCmdEvent through it.
    /// </summary>
    public TTitle_Client() {
        TSend_Cmd.Add_OnCmdEvent(TTitle_Client.Cmd_Id, OnCmdEvent);
    }

    public static TTitle_Client Instance {
        get {
            if (FInstance == null) {
                FInstance = new TTitle_Client();
            }
            return FInstance;
        }
    }

    /// <summary>
    /// Routes a reply by job id to its handler. Ids without a case, including any Req id, give
    /// null, as does a handler whose JSON fails to parse.
    /// </summary>
    public TEventArgs OnCmdEvent(string _job_id, string _str) {
        TEventArgs voResult = null;
        switch (_job_id) {
            case TTitle_Client.Job_Ids.TRet_Title_Data:
                voResult = OnRet_Title_Data(_str);
                break;
            case TTitle_Client.Job_Ids.TRet_LeaderBoard_Data:
                voResult = OnRet_LeaderBoard_Data(_str);
                break;
            case TTitle_Client.Job_Ids.TRet_Update_LeaderBoard:
                voResult = OnRet_Update_LeaderBoard(_str);
                break;

            case TTitle_Client.Job_Ids.TRet_Use_Hint:
                voResult = OnRet_Use_Hint(_str);
                break;
            case TTitle_Client.Job_Ids.TRet_Buy_Item:
                voResult = OnRet_Buy_Item(_str);
                break;
            case TTitle_Client.Job_Ids.TRet_Play_Game:
                voResult = OnRet_Play_Game(_str);
                break;

            case TTitle_Client.Job_Ids.TRet_Update_Level:
                voResult = OnRet_Update_Level(_str);
                break;
        }
        return voResult;
    }

    /// <summary>
    /// Service name carried by every request and reply class here through the TBase_Cmd
    /// constructor.
    /// </summary>
    public const string Cmd_Id = "TTitle_Service";
    /// <summary>
    /// Ids come in Req/Ret pairs; OnCmdEvent matches only the Ret ids.
    /// </summary>
    public class Job_Ids {
        public const string TReq_Title_Data = "TReq_Title_Data";
        public const string TRet_Title_Data = "TRet_Title_Data";

        public const string TReq_LeaderBoard_Data = "TReq_LeaderBoard_Data";
        public const string TRet_LeaderBoard_Data = "TRet_LeaderBoard_Data";

        public const string TReq_Update_LeaderBoard = "TReq_Update_LeaderBoard";
        public const string TRet_Update_LeaderBoard = "TRet_Update_LeaderBoard";

        public const string TReq_Buy_Item = "TReq_Buy_Item";
        public const string TRet_Buy_Item = "TRet_Buy_Item";

        public const string TReq_Use_Hint = "TReq_Use_Hint";
        public const string TRet_Use_Hint = "TRet_Use_Hint";

        public const string TReq_Play_Game = "TReq_Play_Game";
        public const string TRet_Play_Game = "TRet_Play_Game";

        public const string TReq_Update_Level = "TReq_Update_Level";
        public const string TRet_Update_Level = "TRet_Update_Level";

    }

    public void Req_Title_Data() {
        TReq_Title_Data voReq = new TReq_Title_Data();
        // Any language other than ChineseSimplified, including non-Chinese ones, sends "Zht".
        voReq.Lang = TGameData.Instance.systemLanguage == UnityEngine.SystemLanguage.ChineseSimplified ? "Zhs" : "Zht";
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Title_Data : TBase_Cmd {
        public string Lang;
        public TReq_Title_Data() : base(Cmd_Id, Job_Ids.TReq_Title_Data) {
        }
    }
    /// <summary>
    /// Wire shape of one leaderboard entry, handed to TLeaderBoard_Datas.Decode_Data.
    /// </summary>
    public class TCmd_Rank {
        public int Idx;
        public TClient.TCmd_User_Data User_Data;
        public int Level;
        public int Star;
        public float Play_Time;
        public string Update_DateTime;
    }
    public class TCmd_User_Level_Data {
        public int Level;
        public int Star;
        public float Play_Time;
        public int Unlocked;
        public string Update_DateTime;
    }
    public class TRet_Title_Data : TBase_Cmd {
        public int Total_LeaderBoard_User_Count;
        public TCmd_Rank Owner_LeaderBoard_User_Data;
        public TCmd_User_Level_Data[] User_Level_Data_ary;
        public TRet_Title_Data() : base(Cmd_Id, Job_Ids.TRet_Title_Data) {
        }
    }
    /// <summary>
    /// Stores the total count, the per-level data and the owner's own entry in the shared
    /// singletons before raising Ret_Title_Data. Listeners therefore read them from there rather
    /// than from the event.
    /// </summary>
    public TEventArgs OnRet_Title_Data(string _str) {
        TRet_Title_Data rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Title_Data>(_str);
        if (rsResult == null) {
            return null;
        }
        TLeaderBoard_Datas.Instance.Total_CC = rsResult.Total_LeaderBoard_User_Count;
        TLevel_Datas.Instance.Decode(rsResult.User_Level_Data_ary);
        TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data = TLeaderBoard_Datas.Instance.Decode_Data(rsResult.Owner_LeaderBoard_User_Data);
        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Title_Data);
        return voResult;
    }

    public void Req_LeaderBoard_Data(int _idx) {
        TReq_LeaderBoard_Data voReq = new TReq_LeaderBoard_Data();
        voReq.Idx = _idx;
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_LeaderBoard_Data : TBase_Cmd {
        public int Idx;
        public TReq_LeaderBoard_Data() : base(Cmd_Id, Job_Ids.TReq_LeaderBoard_Data) {
        }
    }
    public class TRet_LeaderBoard_Data : TBase_Cmd {
        public int Idx;
        public TCmd_Rank Rank_Data;
        public TRet_LeaderBoard_Data() : base(Cmd_Id, Job_Ids.TRet_LeaderBoard_Data) {
        }
    }
    public TEventArgs OnRet_LeaderBoard_Data(string _str) {
        TRet_LeaderBoard_Data rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_LeaderBoard_Data>(_str);
        // A reply without Rank_Data is dropped like an unparsable one, so no event is raised.
        if (rsResult == null || rsResult.Rank_Data == null) {
            return null;
        }

        TLeaderBoard_Data voLeaderBoard_Data = TLeaderBoard_Datas.Instance.Decode_Data(rsResult.Rank_Data);

        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_LeaderBoard_Data);
        // The event's Idx comes from the decoded entry, not from the reply's own Idx field.
        voResult.Add("Idx", voLeaderBoard_Data.Idx);
        return voResult;
    }

    public void Req_Update_LeaderBoard(int _level, int _star, float _play_time) {
        TReq_Update_LeaderBoard voReq = new TReq_Update_LeaderBoard();
        voReq.Level = _level;
        voReq.Star = _star;
        voReq.Play_Time = _play_time;
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Update_LeaderBoard : TBase_Cmd {
        public int Level;
        public int Star;
        public float Play_Time;
        public TReq_Update_LeaderBoard() : base(Cmd_Id, Job_Ids.TReq_Update_LeaderBoard) {
        }
    }
    public class TRet_Update_LeaderBoard : TBase_Cmd {
        public int Total_LeaderBoard_User_Count;
        public TCmd_Rank Owner_LeaderBoard_User_Data;
        public TRet_Update_LeaderBoard() : base(Cmd_Id, Job_Ids.TRet_Update_LeaderBoard) {
        }
    }
    /// <summary>
    /// Updates the same total and owner fields as the title reply, but leaves level data unchanged.
    /// </summary>
    public TEventArgs OnRet_Update_LeaderBoard(string _str) {
        TRet_Update_LeaderBoard rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_LeaderBoard>(_str);
        if (rsResult == null) {
            return null;
        }
        TLeaderBoard_Datas.Instance.Total_CC = rsResult.Total_LeaderBoard_User_Count;
        TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data = TLeaderBoard_Datas.Instance.Decode_Data(rsResult.Owner_LeaderBoard_User_Data);
        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Update_LeaderBoard);
        return voResult;
    }

    public void Req_Buy_Item(string _item_type, int _item_no = 0) {
        TReq_Buy_Item voReq = new TReq_Buy_Item();
        voReq.Item_Type = _item_type;
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Buy_Item : TBase_Cmd {
        public string Item_Type;
        public int Item_No;
        public TReq_Buy_Item() : base(Cmd_Id, Job_Ids.TReq_Buy_Item) {
        }
    }
    public class TRet_Buy_Item : TBase_Cmd {
        public string Item_Type;
        public int[] Item_No_ary;
        public int Remove_AD_Flag;
        public long Remove_AD_Time;
        public int Hints;
        public int Select_Item_No;
        public TRet_Buy_Item() : base(Cmd_Id, Job_Ids.TRet_Buy_Item) {
        }
    }
    public TEventArgs OnRet_Buy_Item(string _str) {
        TRet_Buy_Item rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Buy_Item>(_str);
        if (rsResult == null) {
            return null;
        }
        // Any nonzero flag from the server counts as ads removed.
        THelper.Remove_AD_Flag0 = rsResult.Remove_AD_Flag != 0;
        THelper.Remove_AD_Time = rsResult.Remove_AD_Time;
        // The hint count is overwritten with the server's value, not added to.
        TUsers.Instance.Hints = rsResult.Hints;

        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Buy_Item);
        // Only the item type travels in the event; the state it changed is already stored in
        // THelper and TUsers.
        voResult.Add("Item_Type", rsResult.Item_Type);
        return voResult;
    }

    public void Req_Use_Hint() {
        TReq_Use_Hint voReq = new TReq_Use_Hint();
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Use_Hint : TBase_Cmd {
        public TReq_Use_Hint() : base(Cmd_Id, Job_Ids.TReq_Use_Hint) {
        }
    }
    public class TRet_Use_Hint : TBase_Cmd {
        public int Hints;
        public TRet_Use_Hint() : base(Cmd_Id, Job_Ids.TRet_Use_Hint) {
        }
    }
    public TEventArgs OnRet_Use_Hint(string _str) {
        TRet_Use_Hint rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Use_Hint>(_str);
        if (rsResult == null) {
            return null;
        }
        // The server value replaces the local hint count.
        TUsers.Instance.Hints = rsResult.Hints;
        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Use_Hint);
        return voResult;
    }

    public void Req_Play_Game(int _level) {
        TReq_Play_Game voReq = new TReq_Play_Game();
        voReq.Level = _level;
        voReq.Language = TGameData.Instance.LanguageFolder;
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Play_Game : TBase_Cmd {
        public int Level;
        public string Language;
        public TReq_Play_Game() : base(Cmd_Id, Job_Ids.TReq_Play_Game) {
        }
    }
    public class TRet_Play_Game : TBase_Cmd {
        public int Level;
        public string Data;
        public TRet_Play_Game() : base(Cmd_Id, Job_Ids.TRet_Play_Game) {
        }
    }
    public TEventArgs OnRet_Play_Game(string _str) {
        TRet_Play_Game rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Play_Game>(_str);
        if (rsResult == null) {
            return null;
        }
        // The level number and raw level text are stored on the play window's instance; the event
        // itself carries no data.
        TPlay_Game_Window.Instance.Level = rsResult.Level;
        TPlay_Game_Window.Instance.Level_Data = rsResult.Data;
        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Play_Game);
        return voResult;
    }

    //Update_Level
    public void Req_Update_Level(int _level, string _zh_TW_Data, string _zh_CN_Data) {
        // Sends both language versions of one level in a single request; TUpdate_Level uses this
        // to upload level files one after another.
        TReq_Update_Level voReq = new TReq_Update_Level();
        voReq.Level = _level;
        voReq.zh_TW_Data = _zh_TW_Data;
        voReq.zh_CN_Data = _zh_CN_Data;
        TSend_Cmd.Send_Cmd(voReq);
    }
    public class TReq_Update_Level : TBase_Cmd {
        public int Level;
        public string zh_TW_Data;
        public string zh_CN_Data;
        public TReq_Update_Level() : base(Cmd_Id, Job_Ids.TReq_Update_Level) {
        }
    }
    public class TRet_Update_Level : TBase_Cmd {
        public TRet_Update_Level() : base(Cmd_Id, Job_Ids.TRet_Update_Level) {
        }
    }
    /// <summary>
    /// The reply has no fields, so a successful parse alone raises Ret_Update_Level. TUpdate_Level
    /// waits for that event before sending the next level.
    /// </summary>
    public TEventArgs OnRet_Update_Level(string _str) {
        TRet_Update_Level rsResult = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Level>(_str);
        if (rsResult == null) {
            return null;
        }
        TEventArgs voResult = new TEventArgs(TEventArgs.IDs.Ret_Update_Level);
        return voResult;
    }

}
