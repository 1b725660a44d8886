// Each exchange through TClient / TTitle_Client and TSend_Cmd over HTTP to the server stand-in.
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the client request helpers against the test server and waits for each reply event. It
/// then checks the shared singletons that the replies fill in: users, level data, leaderboard data
/// and the play window. Each test first calls Login or Title from the base class, so a session and
/// an owner exist before any request is sent. Later requests in a test build on server state that
/// earlier ones left behind. The failure cases must each end in a disconnect event.
/// </summary>
public class TServer_Tests : TGame_Test {
    [Fact]
    public void Login_sets_session_owner_and_hints() {
        Login();
        Assert.True(TSend_Cmd.Is_Login());
        // The server names a new owner "Guest" followed by the owner's id.
        Assert.Equal("Guest" + TUsers.Instance.Owner.Id, TUsers.Instance.Owner.NickName);
        Assert.Equal("Android", TUsers.Instance.Owner.OS);
        Assert.Equal(0, TUsers.Instance.Hints);
        // A second Login from the same device must map back to the same account, so the owner id
        // is kept for comparison.
        int voId = TUsers.Instance.Owner.Id;
        Login();
        Assert.Equal(voId, TUsers.Instance.Owner.Id);
    }

    [Fact]
    public void Title_data_after_two_levels_opens_the_first_only() {
        Title();
        Wait_Event(TEventArgs.IDs.Ret_Title_Data, () => TTitle_Client.Instance.Req_Title_Data());
        // With two levels served, only level 1 starts unlocked: levels 1 and 2 map to Unlocked
        // flags 1 and 0.
        Assert.Equal(2, TLevel_Datas.Instance.Total_CC);
        Assert.Equal(new[] { 1, 0 }, new[] { 1, 2 }.Select(l => TLevel_Datas.Instance.Get_Level_Data(l).Unlocked));
        // A fresh owner has no leaderboard row yet.
        Assert.Null(TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data);
    }

    [Fact]
    public void Stars_on_the_leaderboard_open_the_next_level_and_rank_the_owner() {
        Title();
        int voBefore = TLeaderBoard_Datas.Instance.Total_CC;
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(1, 0, 50f));
        Wait_Event(TEventArgs.IDs.Ret_Title_Data, () => TTitle_Client.Instance.Req_Title_Data());
        // A zero-star result on level 1 is not enough to unlock level 2.
        Assert.Equal(0, TLevel_Datas.Instance.Get_Level_Data(2).Unlocked);
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(1, 2, 40f));
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(1, 1, 10f));
        // Three results for the same level add only one row to the leaderboard.
        Assert.Equal(voBefore + 1, TLeaderBoard_Datas.Instance.Total_CC);
        TLeaderBoard_Data vo = TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data;
        Assert.Equal(TUsers.Instance.Owner.Id, vo.User_Data.Id);
        // The row keeps the two-star, 40-second result. The earlier zero-star, 50-second result
        // and the later one-star, 10-second result do not replace it.
        Assert.Equal((2, 40f), (vo.Star, vo.Play_Time));
        Wait_Event(TEventArgs.IDs.Ret_Title_Data, () => TTitle_Client.Instance.Req_Title_Data());
        // Once level 1 has stars, the next title data reports level 2 as unlocked and level 1's
        // time as 40.
        Assert.Equal(1, TLevel_Datas.Instance.Get_Level_Data(2).Unlocked);
        Assert.Equal(40f, TLevel_Datas.Instance.Get_Level_Data(1).Play_Time);
    }

    [Fact]
    public void Leaderboard_row_and_another_users_data_decode_the_user() {
        Title();
        // Gives the owner a row (level 2, 3 stars) so there is an index to ask for.
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(2, 3, 0.5f));
        int voIdx = TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data.Idx;
        TLeaderBoard_Datas.Instance.Total_CC = TLeaderBoard_Datas.Instance.Total_CC;
        // The reply to a row request carries the requested index under "Idx".
        TEventArgs vo = Wait_Event(TEventArgs.IDs.Ret_LeaderBoard_Data, () => TTitle_Client.Instance.Req_LeaderBoard_Data(voIdx));
        Assert.Equal(voIdx, vo.Get<int>("Idx"));
        TLeaderBoard_Data voRow = TLeaderBoard_Datas.Instance.Get_By_Idx(voIdx);
        Assert.Equal((1, TUsers.Instance.Owner.Id, 3), (voRow.Flag, voRow.User_Data.Id, voRow.Star));

        int voOwner = TUsers.Instance.Owner.Id;
        // A different device identifier makes the next Login create a second user, so the first
        // owner becomes "another user".
        SystemInfo.deviceUniqueIdentifier = Device + "-other";
        Login();
        // An id the server does not know gives null.
        Assert.Null(TUsers.Instance.Get_From_WWW(voOwner + 1000000));
        TUsers.Instance.Clear();
        // After Clear, the cache no longer holds the first owner, so the call returns null. The
        // wait below then catches the Ret_User_Data reply for that same id, with an empty action.
        Assert.Null(TUsers.Instance.Get_From_WWW(voOwner));
        TEventArgs voUser = Wait_Event(TEventArgs.IDs.Ret_User_Data, () => { });
        Assert.Equal(voOwner, voUser.Get<int>("UId"));
        // Once that reply arrives, the user is cached with the nickname the server assigned.
        Assert.Equal("Guest" + voOwner, TUsers.Instance.Get_From_WWW(voOwner).NickName);
    }

    [Fact]
    public void Using_hints_stops_at_zero() {
        Login();
        // Buying "Free_Hints" adds one hint, which the next use spends, leaving 0.
        Wait_Event(TEventArgs.IDs.Ret_Buy_Item, () => TTitle_Client.Instance.Req_Buy_Item("Free_Hints"));
        Wait_Event(TEventArgs.IDs.Ret_Use_Hint, () => TTitle_Client.Instance.Req_Use_Hint());
        Assert.Equal(0, TUsers.Instance.Hints);
        // Using a hint at zero leaves the count at 0 rather than going negative.
        Wait_Event(TEventArgs.IDs.Ret_Use_Hint, () => TTitle_Client.Instance.Req_Use_Hint());
        Assert.Equal(0, TUsers.Instance.Hints);
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseTraditional, "TW2")]
    [InlineData(SystemLanguage.ChineseSimplified, "CN2")]
    public void Playing_a_level_returns_its_data_in_the_players_language(SystemLanguage _language, string _data) {
        Title();
        Language(_language);
        // Level 2's data depends on the language set just before, for example "TW2" for
        // traditional and "CN2" for simplified Chinese.
        Wait_Event(TEventArgs.IDs.Ret_Play_Game, () => TTitle_Client.Instance.Req_Play_Game(2));
        Assert.Equal((2, _data), (TPlay_Game_Window.Instance.Level, TPlay_Game_Window.Instance.Level_Data));
    }

    [Fact]
    public void New_nickname_and_picture_come_back_and_the_profile_image_shows_and_caches_it() {
        Title();
        Texture2D voTexture = new Texture2D(3, 3, TextureFormat.RGBA32, false);
        Wait_Event(TEventArgs.IDs.Ret_Update_ProFile, () => TClient.Instance.Req_Update_ProFile("小華", 0, voTexture.EncodeToJPG()));
        // Clearing the local fields makes sure the values checked next come from the server's user
        // data reply.
        TUsers.Instance.Owner.NickName = TUsers.Instance.Owner.Image_Url = null;
        Wait_Event(TEventArgs.IDs.Ret_User_Data, () => TClient.Instance.Req_User_Data(TUsers.Instance.Owner.Id));
        string voUrl = TUsers.Instance.Owner.Image_Url;
        Assert.Equal("小華", TUsers.Instance.Owner.NickName);
        Assert.StartsWith(Url + "image/", voUrl);

        Click("Options_Button");
        Until(() => TOptions_Window.Is_Active, "the options window");
        UnityEngine.UI.Image vo = TScenes.Find<UnityEngine.UI.Image>("ProFile_Image");
        Until(() => vo.sprite != null, "the profile picture");
        // The shown picture is 100 pixels wide, although the uploaded JPEG was 3 by 3.
        Assert.Equal(100, vo.sprite.texture.width);
        // The downloaded picture is cached under the temporary cache path in "user", named by the
        // MD5 hash of its URL.
        Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "user", THelper.MD5Hash(voUrl))));

        // Showing a URL that yields no picture leaves the image with no sprite.
        vo.GetComponent<TProFile_Image>().Show(Url + "image/0/1.jpg");
        Until(() => vo.sprite == null, "its own sprite back");

        // A download that is still on its way when the image is emptied does not come back into it.
        vo.GetComponent<TProFile_Image>().Show(voUrl + "?v=2");
        // One frame lets the component start its download before Empty is called.
        Frames(1);
        vo.GetComponent<TProFile_Image>().Empty();
        // A separate request for the same URL shows when the server has answered. The sleep and
        // extra frames then give the component's own download time to finish and be handled.
        WWW voSame = new WWW(voUrl + "?v=2");
        Until(() => voSame.isDone, "the same download");
        System.Threading.Thread.Sleep(100);
        Frames(2);
        Assert.Null(vo.sprite);
    }

    [Fact]
    public void Unknown_service_unreadable_reply_unreachable_server_and_an_error_status_end_in_disconnect() {
        Login();
        // A well-formed, compressed reply that names an unknown Cmd_Id is rejected: OnRcv_Cmd
        // returns false.
        Assert.False(new GameObject().AddComponent<TSend_Cmd>().OnRcv_Cmd(Ionic.Zlib.ZlibStream.CompressString(
            "{\"Cmd_Id\":\"No_Service\",\"Job_Id\":\"TRet_Login\",\"Cmd\":{}}")));
        // Empty bytes, uncompressed text and a compressed reply with no Cmd_Id are each rejected
        // as well.
        foreach (byte[] vo in new[] { new byte[0], System.Text.Encoding.UTF8.GetBytes("OK"), Ionic.Zlib.ZlibStream.CompressString("{\"Job_Id\":\"TRet_Login\",\"Cmd\":{}}") }) {
            Assert.False(new GameObject().AddComponent<TSend_Cmd>().OnRcv_Cmd(vo));
        }
        foreach (string voUrl in new[] { "http://127.0.0.1:1/", Url + "no_such_page" }) {
            // The client reads the server address from the "Server_Url" preference. Port 1 on the
            // local host cannot be reached, and the unknown page gives an error status; either
            // must raise Ret_Disconnect.
            PlayerPrefs.SetString("Server_Url", voUrl);
            Wait_Event(TEventArgs.IDs.Ret_Disconnect, () => TTitle_Client.Instance.Req_Use_Hint());
        }
    }
}
