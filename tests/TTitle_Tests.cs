// The title screen from the program's start (the example's scene, the server stand-in), and the
// windows that the game part opens, through their Show.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the title scene through Title and drives it as a player would: clicking named objects,
/// pressing Escape and stepping frames. It reads the result through TScenes.Screen, Shown and Find.
/// Where a window needs server data, the test waits for the matching reply event before asserting,
/// because the windows fill in from those replies. Shared singletons carry state from one step to
/// the next, such as the owner, leaderboard counts and the saved game. Each test therefore relies
/// on the order of its own steps.
/// </summary>
public class TTitle_Tests : TGame_Test {
    [Fact]
    public void Start_logs_in_and_shows_the_levels_first_open_and_the_rank_line() {
        Title();
        Assert.False(TBusy_Window.Is_Active);
        // Screen lists each shown text as "object: text". The rank shows "--" because the owner
        // has no leaderboard row yet, followed by the total player count.
        Assert.Equal(new[] { "Rank_Image_Text: 排名 -- / 總人數 " + TLeaderBoard_Datas.Instance.Total_CC, "Hints_Button_Text: 0",
            "Play_Game_Button_Text: 開始遊戲", "Level_Text: 1", "Level_Text: 2" }, TScenes.Screen());
        // Only the locked second level group carries a Locked_Image child.
        Assert.Null(THelper.GetChild_GameObject(TScenes.Find<TLevel_Data_Group>("Level_Data_Group0").gameObject, "Locked_Image", false));
        Assert.NotNull(THelper.GetChild_GameObject(TScenes.Find<TLevel_Data_Group>("Level_Data_Group1").gameObject, "Locked_Image", false));
    }

    [Fact]
    public void An_open_level_starts_the_play_window_and_a_locked_one_does_not() {
        Title();
        // Clicking a locked level plays the lock animation, seen in the log, and never opens the
        // play window.
        Click("Level_Data_Group1");
        Frames(10);
        Assert.False(TPlay_Game_Window.Is_Active);
        Assert.Contains("Animation.Play Locked_Image", Log.ToString());
        // An open level sends a play request, and the play window opens on the reply with level
        // 1's traditional Chinese data "TW1".
        Wait_Event(TEventArgs.IDs.Ret_Play_Game, () => Click("Level_Data_Group0"));
        Assert.True(TPlay_Game_Window.Is_Active);
        Assert.Equal((1, "TW1"), (TPlay_Game_Window.Instance.Level, TPlay_Game_Window.Instance.Level_Data));
        Assert.False(TBusy_Window.Is_Active);
    }

    [Fact]
    public void Play_with_a_saved_game_asks_and_play_new_clears_the_save() {
        Title();
        // Setting a map number and saving creates a save file. Refreshing the cells redraws them,
        // so the button text and the save marker change.
        TGameData.Instance.MapNo = 1;
        TGameData.Instance.Save();
        TLevels_Window.Instance.RefreshActiveCellViews();
        Assert.Equal("繼續遊戲", Shown("Play_Game_Button_Text"));
        Assert.NotNull(TScenes.Find<TFlash_Image>("SaveFile_Image"));
        // With a save present, Play asks first instead of starting.
        Click("Play_Game_Button");
        Assert.Equal("有尚未完成的遊戲，要繼續嗎？", Shown("Message_Text"));
        // Choosing to play new deletes the save, restores the button text and still opens level 1.
        Click("PlayNew_Button");
        Assert.False(TPlay_Save_Window.Is_Active);
        Assert.False(TGameData.Instance.Have_Save_File());
        Assert.Equal("開始遊戲", Shown("Play_Game_Button_Text"));
        Until(() => TPlay_Game_Window.Is_Active, "the play window");
        Assert.Equal(1, TPlay_Game_Window.Instance.Level);
    }

    [Fact]
    public void Leaderboard_fetches_its_rows_marks_the_pressed_one_and_closes() {
        Title();
        Click("Rank_Button");
        // With no owner row, the name lines shown match Total_CC exactly.
        Until(() => TScenes.Screen().Count(s => s.StartsWith("NickName_Text")) == TLeaderBoard_Datas.Instance.Total_CC && TLeaderBoard_Window.Is_Active, "every other player's row");
        Player.Press(KeyCode.Escape);
        Until(() => !TLeaderBoard_Window.Is_Active && !TFader_Image.Is_Active, "the leaderboard to close");
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(1, 3, 0.25f));
        Click("Rank_Button");
        // After the owner has a result, one more name line is shown than Total_CC.
        Until(() => TScenes.Screen().Count(s => s.StartsWith("NickName_Text")) == TLeaderBoard_Datas.Instance.Total_CC + 1, "every row");
        Assert.Equal("你的排名", Shown("Your_Lebel_Text"));
        string voName = TUsers.Instance.Owner.NickName;
        // Name lines sit one place after the row indexes, so the owner's line is at Idx + 1.
        int voRow = TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data.Idx + 1;
        Assert.Equal("NickName_Text: " + voName, TScenes.Screen().Where(s => s.StartsWith("NickName_Text")).ElementAt(voRow));
        Click("LeaderBoard_User_CellView(Clone)", voRow);
        Frames(10);
        // The pressed cell is tinted with a red channel of 1, while the title cell keeps 0.75.
        Assert.Equal(1f, TScenes.Find<TLeaderBoard_User_CellView>("LeaderBoard_User_CellView(Clone)", voRow).GetComponent<Image>().color.r);
        Assert.Equal(0.75f, TScenes.Find<TLeaderBoard_Title_CellView>("LeaderBoard_Title_CellView(Clone)").GetComponent<Image>().color.r);
        Player.Press(KeyCode.Escape);
        Until(() => !TLeaderBoard_Window.Is_Active && !TFader_Image.Is_Active, "the leaderboard to close");
        // Closing the leaderboard with Escape must not open the exit message as well.
        Assert.False(TMessage_Window.Is_Active);
    }

    [Fact]
    public void A_new_nickname_reaches_the_server_and_an_empty_one_changes_nothing() {
        Title();
        Click("Options_Button");
        Until(() => TOptions_Window.Is_Active, "the options window");
        InputField vo = TScenes.Find<InputField>("NickName_InputField");
        // The nickname field starts with the server-assigned "Guest" name.
        Assert.Equal("Guest" + TUsers.Instance.Owner.Id, vo.text);
        vo.text = "阿明";
        // Ending the edit sends the new name, and the test waits for the update reply.
        Wait_Event(TEventArgs.IDs.Ret_Update_ProFile, () => vo.onEndEdit.Invoke(vo.text));
        // An empty name is ended without waiting, because no request is expected. Logging in again
        // shows the server still has the earlier name.
        vo.text = string.Empty;
        vo.onEndEdit.Invoke(vo.text);
        Login();
        Assert.Equal("阿明", TUsers.Instance.Owner.NickName);
    }

    [Fact]
    public void Simplified_Chinese_in_options_changes_the_levels_texts_on_close() {
        Title();
        Click("Options_Button");
        Until(() => TOptions_Window.Is_Active, "the options window");
        // Picking simplified Chinese greys out the traditional Chinese button's text.
        Click("zh_CN_Button");
        Assert.Equal(Color.gray, TScenes.Find<Text>("zh_TW_Button_Text").color);
        Click("Cancel_Button");
        Until(() => !TOptions_Window.Is_Active && !TFader_Image.Is_Active, "the options window to close");
        // The level screen's rank line uses the simplified wording once the options window has
        // closed.
        Assert.StartsWith("排名 -- / 总人数", Shown("Rank_Image_Text"));
    }

    [Fact]
    public void Free_hints_raise_the_count_shown_and_a_paid_item_stays_unpaid() {
        Title();
        // The hints button buys the free hints item, and the shown count rises from 0 to 1.
        Wait_Event(TEventArgs.IDs.Ret_Buy_Item, () => Click("Hints_Button"));
        Assert.Equal("1", Shown("Hints_Button_Text"));
        // Buying the ad removal item through the same request sets no flag and leaves the hint
        // count alone.
        Wait_Event(TEventArgs.IDs.Ret_Buy_Item, () => TTitle_Client.Instance.Req_Buy_Item("Remove_AD"));
        Assert.False(THelper.Remove_AD_Flag);
        Assert.Equal("1", Shown("Hints_Button_Text"));
    }

    [Fact]
    public void Mivotec_and_rate_buttons_open_their_addresses() {
        Title();
        // Each button's OpenURL call is written to the log, where its address is checked.
        Click("Mivotec_Button");
        Click("Rate_Button");
        Assert.Contains("OpenURL https://www.facebook.com/example-studio/", Log.ToString());
        Assert.Contains("OpenURL market://details?id=com.example.puzzlegame", Log.ToString());
    }

    [Fact]
    public void Exit_asks_cancel_stays_and_ok_ends_the_game() {
        Title();
        Click("Exit_Button");
        Assert.Equal("確定要離開遊戲嗎？", Shown("Message_Text"));
        Click("Cancel_Button");
        Assert.False(TMessage_Window.Is_Active);
        Assert.True(TLevels_Window.Is_Active);
        // Escape on the levels screen opens the same exit question.
        Player.Press(KeyCode.Escape);
        Frames(1);
        Assert.True(TMessage_Window.Is_Active);
        Click("OK_Button");
        // After OK, Player.Step returns false once the application has ended.
        Until(() => !Player.Step(1 / 30f), "the game to end");
    }

    [Fact]
    public void Escape_in_play_pauses_the_time_continue_goes_on_retry_restarts_and_back_returns_to_the_levels() {
        Title();
        Wait_Event(TEventArgs.IDs.Ret_Play_Game, () => Click("Level_Data_Group0"));
        Assert.False(TLevels_Window.Is_Active);
        // A single 65.5-second frame moves the play time past one minute.
        Frames(1, 65.5f);
        float voTime = TPlay_Game_Window.Instance.Play_Time;
        Player.Press(KeyCode.Escape);
        Frames(30);
        // While paused, thirty frames leave the play time unchanged.
        Assert.Equal(voTime, TPlay_Game_Window.Instance.Play_Time);
        // Times show as minutes:seconds, with the hundredths in a smaller size. With no best time
        // saved, the second line shows the no-record text.
        Assert.Equal(new[] { "01:05<size=24>.53</size>", "尚無紀錄" }, new[] { Shown("Play_Time_Text"), Shown("You_Time_Text") });
        // At this time the current result earns stars 0 and 1 but not 2. The best-result stars are
        // absent because there is no best result.
        Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => TScenes.Find<Image>("StarA_" + i) != null));
        Assert.Null(TScenes.Find<Image>("StarB_0"));
        // A second Escape resumes play, with neither the pause window nor a message shown.
        Player.Press(KeyCode.Escape);
        Frames(1);
        Assert.False(TPause_Game_Window.Is_Active || TMessage_Window.Is_Active);
        Player.Press(KeyCode.Escape);
        Frames(1);
        Assert.True(TPause_Game_Window.Is_Active);
        // Retry restarts the level with the play time back at zero.
        Click("Retry_Button");
        Assert.Equal(0f, TPlay_Game_Window.Instance.Play_Time);
        Player.Press(KeyCode.Escape);
        Frames(1);
        Click("Back_Button");
        Frames(1);
        Assert.True(TLevels_Window.Is_Active && !TPlay_Game_Window.Is_Active && !TPause_Game_Window.Is_Active && !TMessage_Window.Is_Active);
        // Saving a two-star, 75.5-second result and refreshing the title data gives the pause
        // window a best time to show on the next visit.
        Wait_Event(TEventArgs.IDs.Ret_Update_LeaderBoard, () => TTitle_Client.Instance.Req_Update_LeaderBoard(1, 2, 75.5f));
        Wait_Event(TEventArgs.IDs.Ret_Title_Data, () => TTitle_Client.Instance.Req_Title_Data());
        Wait_Event(TEventArgs.IDs.Ret_Play_Game, () => Click("Level_Data_Group0"));
        Player.Press(KeyCode.Escape);
        Frames(1);
        Assert.Equal("01:15<size=24>.50</size>", Shown("You_Time_Text"));
        Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => TScenes.Find<Image>("StarB_" + i) != null));
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseTraditional, "zh-TW")]
    [InlineData(SystemLanguage.ChineseSimplified, "zh-CN")]
    public void Star_score_counts_its_stars_speaks_the_rank_and_enables_its_buttons(SystemLanguage _language, string _voice) {
        Title();
        Language(_language);
        TPlay_Game_Window.Instance.Show();
        bool voNext = false;
        // Arguments as used here: level 1, 2 new stars, 75.5 seconds, 3 earlier stars, and a
        // callback for Next.
        TStar_Score_Window.Instance.Show(1, 2, 75.5f, 3, null, null, () => voNext = true);
        // The score text shows seconds in a larger size than in the pause window. The star count
        // starts at the earlier 3.
        Assert.Equal(("01:15<size=40>.50</size>", "x3"), (Shown("Play_Time_Text"), Shown("Old_Stars_Text")));
        // Next stays disabled while the stars are being awarded.
        Assert.False(TScenes.Find<Button>("Next_Button").interactable);
        Text voRank = THelper.GetChild_Component<Text>(TStar_Score_Window.Instance.gameObject, "Rank_Image_Text");
        Until(() => voRank.text != string.Empty, "the rank line");
        // The rank line is spoken with the voice tag for the current language.
        Assert.Contains("Speaker [" + _voice + "] " + voRank.text, Log.ToString());
        // Only two stars were earned, so the third (index 2) never appears.
        Assert.Null(TScenes.Find<Image>("Star2"));
        // The count climbs to 5, the earlier 3 plus 2 new ones, and the Words button is gone.
        Until(() => Shown("Old_Stars_Text") == "x5" && TScenes.Find<Button>("Words_Button") == null, "the stars");
        Assert.NotNull(GameObject.Find("Confetti_FX"));
        Assert.True(MusicManager.isPlaying());
        Until(() => TScenes.Find<Button>("Next_Button").interactable, "the buttons");
        Click("Next_Button");
        Assert.True(voNext);
        Frames(10);
        // Next runs the callback, and ten frames later the score window has closed.
        Assert.False(TStar_Score_Window.Is_Active);
    }
}
