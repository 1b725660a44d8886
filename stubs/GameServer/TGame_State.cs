// Stand-in for the game's server: its state (users by device, sessions, levels, each user's best stars and
// time per level, hints) and the reply to each request, computed from the request and that state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SimpleJson;

public class TGame_State {
    private const int FREE_HINTS = 1;

    private class TRecord {
        public int Star;
        public float Play_Time;
        public string Update_DateTime;
    }
    private class TUser_Record {
        public TClient.TCmd_User_Data Data;
        public int Hints;
        public byte[] Image;
        public int Image_Version;
        public readonly SortedDictionary<int, TRecord> Records = new SortedDictionary<int, TRecord>();
        public int Stars { get { return Records.Values.Sum(r => r.Star); } }
        public float Time { get { return Records.Values.Sum(r => r.Play_Time); } }
    }

    private readonly object FLock = new object();
    private readonly Dictionary<string, TUser_Record> FDevices = new Dictionary<string, TUser_Record>();
    private readonly Dictionary<string, TUser_Record> FSessions = new Dictionary<string, TUser_Record>();
    private readonly SortedDictionary<int, TTitle_Client.TReq_Update_Level> FLevels = new SortedDictionary<int, TTitle_Client.TReq_Update_Level>();
    private int FNext_Id = 1001;

    public byte[] Image(int _id) {
        lock (FLock) {
            return FDevices.Values.FirstOrDefault(u => u.Data.Id == _id)?.Image;
        }
    }

    public TSend_Cmd.TWWW_Data Handle(string _session, string _cmd, byte[] _image, string _base_url) {
        lock (FLock) {
            TBase_Cmd vo = null;
            string voJob = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(_cmd)["Job_Id"] as string;
            FSessions.TryGetValue(_session ?? string.Empty, out TUser_Record voUser);
            if (voJob == TClient.Job_Ids.TReq_Login) {
                vo = Login(Read<TClient.TReq_Login>(_cmd));
            } else if (voUser != null) {
                vo = Reply(voUser, voJob, _cmd, _image, _base_url);
            }
            if (vo == null) {
                return new TSend_Cmd.TWWW_Data { Error = true, Error_Message = voUser == null ? "No session" : "Unknown job " + voJob };
            }
            return new TSend_Cmd.TWWW_Data { Cmd_Id = vo.Service_Id, Job_Id = vo.Job_Id, Cmd = vo };
        }
    }

    private static T Read<T>(string _cmd) {
        return SimpleJson.SimpleJson.DeserializeObject<T>(_cmd);
    }

    private static string Now() {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    private TClient.TRet_Login Login(TClient.TReq_Login _req) {
        if (!FDevices.TryGetValue(_req.Device_Id ?? string.Empty, out TUser_Record voUser)) {
            int voId = FNext_Id++;
            voUser = new TUser_Record { Data = new TClient.TCmd_User_Data { Id = voId, NickName = "Guest" + voId, Image_Url = string.Empty } };
            FDevices[_req.Device_Id ?? string.Empty] = voUser;
        }
        voUser.Data.OS = _req.OS;
        voUser.Data.Login_DateTime = Now();
        string voSession = Guid.NewGuid().ToString("N");
        FSessions[voSession] = voUser;
        return new TClient.TRet_Login { Session_Id = voSession, User_Data = voUser.Data, Hints = voUser.Hints };
    }

    private TBase_Cmd Reply(TUser_Record _user, string _job, string _cmd, byte[] _image, string _base_url) {
        switch (_job) {
            case TClient.Job_Ids.TReq_User_Data:
                int voUId = Read<TClient.TReq_User_Data>(_cmd).UId;
                return new TClient.TRet_User_Data { User_Data = FDevices.Values.FirstOrDefault(u => u.Data.Id == voUId)?.Data };
            case TClient.Job_Ids.TReq_Update_ProFile:
                TClient.TReq_Update_ProFile voProFile = Read<TClient.TReq_Update_ProFile>(_cmd);
                if (!string.IsNullOrEmpty(voProFile.NickName)) _user.Data.NickName = voProFile.NickName;
                if (_image != null) {
                    _user.Image = _image;
                    _user.Image_Version++;
                    _user.Data.Image_Url = string.Format("{0}/image/{1}/{2}.jpg", _base_url, _user.Data.Id, _user.Image_Version);
                }
                return new TClient.TRet_Update_ProFile { User_Data = _user.Data };
            case TTitle_Client.Job_Ids.TReq_Title_Data:
                return new TTitle_Client.TRet_Title_Data {
                    Total_LeaderBoard_User_Count = Ranked().Count,
                    Owner_LeaderBoard_User_Data = Rank(Ranked().IndexOf(_user)),
                    User_Level_Data_ary = Level_Data(_user),
                };
            case TTitle_Client.Job_Ids.TReq_LeaderBoard_Data:
                int voIdx = Read<TTitle_Client.TReq_LeaderBoard_Data>(_cmd).Idx;
                return new TTitle_Client.TRet_LeaderBoard_Data { Idx = voIdx, Rank_Data = Rank(voIdx) };
            case TTitle_Client.Job_Ids.TReq_Update_LeaderBoard:
                TTitle_Client.TReq_Update_LeaderBoard voPlay = Read<TTitle_Client.TReq_Update_LeaderBoard>(_cmd);
                _user.Records.TryGetValue(voPlay.Level, out TRecord voBest);
                if (voBest == null || voPlay.Star > voBest.Star || (voPlay.Star == voBest.Star && voPlay.Play_Time < voBest.Play_Time)) {
                    _user.Records[voPlay.Level] = new TRecord { Star = voPlay.Star, Play_Time = voPlay.Play_Time, Update_DateTime = Now() };
                }
                return new TTitle_Client.TRet_Update_LeaderBoard {
                    Total_LeaderBoard_User_Count = Ranked().Count,
                    Owner_LeaderBoard_User_Data = Rank(Ranked().IndexOf(_user)),
                };
            case TTitle_Client.Job_Ids.TReq_Buy_Item:
                string voItem = Read<TTitle_Client.TReq_Buy_Item>(_cmd).Item_Type;
                if (voItem == "Free_Hints") _user.Hints += FREE_HINTS;
                return new TTitle_Client.TRet_Buy_Item { Item_Type = voItem, Hints = _user.Hints, Item_No_ary = new int[0] };
            case TTitle_Client.Job_Ids.TReq_Use_Hint:
                _user.Hints = Math.Max(0, _user.Hints - 1);
                return new TTitle_Client.TRet_Use_Hint { Hints = _user.Hints };
            case TTitle_Client.Job_Ids.TReq_Play_Game:
                TTitle_Client.TReq_Play_Game voReq = Read<TTitle_Client.TReq_Play_Game>(_cmd);
                FLevels.TryGetValue(voReq.Level, out TTitle_Client.TReq_Update_Level voLevel);
                return new TTitle_Client.TRet_Play_Game { Level = voReq.Level, Data = voLevel == null ? null : voReq.Language == "zh_CN" ? voLevel.zh_CN_Data : voLevel.zh_TW_Data };
            case TTitle_Client.Job_Ids.TReq_Update_Level:
                TTitle_Client.TReq_Update_Level voUpload = Read<TTitle_Client.TReq_Update_Level>(_cmd);
                FLevels[voUpload.Level] = voUpload;
                return new TTitle_Client.TRet_Update_Level();
        }
        return null;
    }

    // Level one is open; each next level opens once the one before has a star.
    private TTitle_Client.TCmd_User_Level_Data[] Level_Data(TUser_Record _user) {
        bool voOpen = true;
        List<TTitle_Client.TCmd_User_Level_Data> rs = new List<TTitle_Client.TCmd_User_Level_Data>();
        foreach (int voLevel in FLevels.Keys) {
            _user.Records.TryGetValue(voLevel, out TRecord vo);
            rs.Add(new TTitle_Client.TCmd_User_Level_Data { Level = voLevel, Star = vo?.Star ?? 0, Play_Time = vo?.Play_Time ?? 0, Unlocked = voOpen ? 1 : 0, Update_DateTime = vo?.Update_DateTime });
            voOpen = vo != null && vo.Star > 0;
        }
        return rs.ToArray();
    }

    // The users with records, by total stars, then total time.
    private List<TUser_Record> Ranked() {
        return FDevices.Values.Where(u => u.Records.Count > 0).OrderByDescending(u => u.Stars).ThenBy(u => u.Time).ThenBy(u => u.Data.Id).ToList();
    }

    private TTitle_Client.TCmd_Rank Rank(int _idx) {
        List<TUser_Record> voRanked = Ranked();
        if (_idx < 0 || _idx >= voRanked.Count) return null;
        TUser_Record vo = voRanked[_idx];
        return new TTitle_Client.TCmd_Rank {
            Idx = _idx, User_Data = vo.Data, Level = vo.Records.Keys.Max(), Star = vo.Stars, Play_Time = vo.Time,
            Update_DateTime = vo.Records.Values.Max(r => r.Update_DateTime),
        };
    }
}
