// The jobs that stand on the plug-ins' stand-ins and SimpleJson, through the game's scripts.
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TPlugin_Tests : TGame_Test {
    [Fact]
    public void Levels_page_fills_rows_of_four_with_locked_played_and_unplayed_looks() {
        // Title has uploaded levels 1 and 2 and logged in, so the levels window exists before the
        // data below replaces its rows.
        Title();
        // Level 1 is played with 2 stars, level 2 is unlocked but not played, and level 3 is
        // locked because Unlocked is left at 0.
        TLevel_Datas.Instance.Decode(new[] {
            new TTitle_Client.TCmd_User_Level_Data { Level = 1, Star = 2, Play_Time = 30, Unlocked = 1 },
            new TTitle_Client.TCmd_User_Level_Data { Level = 2, Unlocked = 1 },
            new TTitle_Client.TCmd_User_Level_Data { Level = 3 },
        });
        TLevels_Window.Instance.Show();
        Frames(1);
        TLevel_Data_Group[] vo = Enumerable.Range(0, 4).Select(i => TScenes.Find<TLevel_Data_Group>("Level_Data_Group" + i)).ToArray();
        // Asking with false gives null for a missing or inactive child, so Active is true only for
        // a child that is shown.
        bool Active(int _group, string _child) => THelper.GetChild_GameObject(vo[_group].gameObject, _child, false) != null;
        // "Level_Text: " is 10 + 2 = 12 characters, so Substring(12) keeps only the shown number.
        Assert.Equal(new[] { "1", "2", "3" }, TScenes.Screen().Where(s => s.StartsWith("Level_Text")).Select(s => s.Substring(12)));
        // The background sprite marks each state: index 1 for a played level, 0 for an unlocked
        // one and 2 for a locked one.
        Assert.Same(vo[0].Bg_Sprite_ary[1], vo[0].GetComponent<Image>().sprite);
        // Two stars show Star0 and Star1 and hide Star2; a played level hides its Play_Text.
        Assert.True(Active(0, "Star0") && Active(0, "Star1") && !Active(0, "Star2") && !Active(0, "Play_Text"));
        Assert.Same(vo[1].Bg_Sprite_ary[0], vo[1].GetComponent<Image>().sprite);
        Assert.True(Active(1, "Play_Text") && !Active(1, "StarA_0") && !Active(1, "Locked_Image"));
        Assert.Same(vo[2].Bg_Sprite_ary[2], vo[2].GetComponent<Image>().sprite);
        Assert.True(Active(2, "Locked_Image") && !Active(2, "Play_Text"));
        // The fourth group has no level in the data, so its Data_Group is hidden.
        Assert.False(Active(3, "Data_Group"));
    }

    [Fact]
    public void Info_window_shows_then_hides_after_its_tween_and_shows_whole_again_while_hiding() {
        Canvas();
        TInfo_Window.Instance.Show("第一關");
        Frames(20);
        // The vectors are compared through ToString, which rounds to one decimal place, so tiny
        // float differences left by the easing do not fail the check.
        Assert.Equal(Vector3.one.ToString(), TInfo_Window.Instance.transform.localScale.ToString());
        TInfo_Window.Instance.Hide();
        // The hide tween has not ended after 5 frames (about 0.17 s) but has ended after 10 (about
        // 0.33 s).
        Frames(5);
        Assert.True(TInfo_Window.Is_Active);
        Frames(5);
        Assert.False(TInfo_Window.Is_Active);
        TInfo_Window.Instance.Show("第一關");
        Frames(20);
        TInfo_Window.Instance.Hide();
        Frames(5);
        // Show is called half way through a hide; the window must stay active and come back at
        // full scale and full alpha.
        TInfo_Window.Instance.Show("第二關");
        Frames(20);
        Assert.True(TInfo_Window.Is_Active);
        Assert.Equal(Vector3.one.ToString(), TInfo_Window.Instance.transform.localScale.ToString());
        Assert.Equal(1f, TScenes.Find<Image>("Info_Text_Image").color.a);
    }

    [Fact]
    public void Toast_queues_a_second_toast_and_shows_it_after_the_first_and_keeps_a_toast_its_own_time() {
        Title();
        int voDone = 0;
        TMessage_Toast.Add_Toast("甲", () => voDone++);
        TMessage_Toast.Add_Toast("乙", () => voDone++);
        // After 30 frames (1 s) the first toast is showing, while the second waits in the queue.
        Frames(30);
        Assert.Equal("甲", Shown("Message_Text"));
        Until(() => Shown("Message_Text") == "乙", "the second toast");
        // Each callback runs as its own toast ends, so the count is 1 when the second toast
        // appears and 2 once it has gone.
        Assert.Equal(1, voDone);
        Until(() => !TMessage_Toast.Is_Active, "the second toast to end");
        Assert.Equal(2, voDone);
        TMessage_Toast.Add_Toast("丙", null, 3f);
        // With a time of 3 s, the toast is still shown after 80 frames (about 2.67 s) and gone
        // after 100 (about 3.33 s).
        Frames(80);
        Assert.Equal("丙", Shown("Message_Text"));
        Frames(20);
        Assert.False(TMessage_Toast.Is_Active);
    }

    [Fact]
    public void Options_music_button_turns_the_music_volume_off_and_on_and_sounds_play_at_the_sound_slider_volume() {
        Title();
        Click("Options_Button");
        Until(() => TOptions_Window.Is_Active, "the options window");
        Click("Music_Button");
        Assert.Contains("MusicManager: volume 0", Log.ToString());
        Assert.NotNull(TScenes.Find<Image>("Music_Disabled_Image"));
        Click("Music_Button");
        // EndsWith checks that the last volume set was 1, not just that 1 appears somewhere in the
        // log.
        Assert.EndsWith("MusicManager: volume 1", Log.ToString().Trim());
        Assert.Null(TScenes.Find<Image>("Music_Disabled_Image"));
        TOptions_Window.Instance.Press_AudioClip = new AudioClip { name = "Press" };
        TScenes.Find<Slider>("Sound_Slider").value = 0.5f;
        // The button press plays the Press clip at the slider's 0.5; moving the slider to 1
        // afterwards must not change the volume already logged.
        Click("zh_TW_Button");
        TScenes.Find<Slider>("Sound_Slider").value = 1;
        Assert.Contains("AudioSource.PlayOneShot Press 0.5", Log.ToString());
    }

    [Fact]
    public void Gallery_picture_becomes_the_profile_picture_and_is_sent_as_jpeg() {
        Title();
        Click("Options_Button");
        Until(() => TOptions_Window.Is_Active, "the options window");
        Image voImage = TScenes.Find<Image>("ProFile_Image");
        // This file does not exist yet, so the first pick must leave both the sprite and the image
        // URL empty.
        AndroidCamera.Picked_File = Path.Combine(Dir, "none.png");
        Click("ProFile_Image");
        Frames(10);
        Assert.Null(voImage.sprite);
        Assert.Empty(TUsers.Instance.Owner.Image_Url);

        Texture2D vo = new Texture2D(4, 2, TextureFormat.RGBA32, false);
        vo.SetPixel(0, 0, Color.white);
        File.WriteAllBytes(AndroidCamera.Picked_File, vo.EncodeToPNG());
        Wait_Event(TEventArgs.IDs.Ret_Update_ProFile, () => Click("ProFile_Image"));
        // The 4 by 2 picture becomes a 128 by 128 texture.
        Assert.Equal(128, voImage.sprite.texture.width);
        Assert.Equal(128, voImage.sprite.texture.height);
        byte[] voSent = new HttpClient().GetByteArrayAsync(TUsers.Instance.Owner.Image_Url).Result;
        // FF D8 is the JPEG start-of-image marker, so the uploaded bytes are JPEG even though the
        // picked file was a PNG.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, voSent.Take(2));
    }

    [Fact]
    public void Reply_json_with_nested_objects_and_arrays_reads_into_the_command_classes() {
        string vo = "{\"Cmd_Id\":\"TTitle_Service\",\"Job_Id\":\"TRet_Title_Data\",\"Cmd\":{\"Total_LeaderBoard_User_Count\":7,"
            + "\"Owner_LeaderBoard_User_Data\":{\"Idx\":2,\"User_Data\":{\"Id\":1005,\"NickName\":\"小明\"},\"Star\":9,\"Play_Time\":12.5},"
            + "\"User_Level_Data_ary\":[{\"Level\":1,\"Star\":3,\"Unlocked\":1},{\"Level\":2,\"Unlocked\":0}]}}";
        TSend_Cmd.TWWW_Data voData = SimpleJson.SimpleJson.DeserializeObject<TSend_Cmd.TWWW_Data>(vo);
        // Cmd is typed object, so the converter gives a JsonObject; its ToString writes it back to
        // JSON, which the next line reads as the typed reply.
        Assert.IsType<SimpleJson.JsonObject>(voData.Cmd);
        TTitle_Client.TRet_Title_Data rs = SimpleJson.SimpleJson.DeserializeObject<TTitle_Client.TRet_Title_Data>(voData.Cmd.ToString());
        Assert.Equal(7, rs.Total_LeaderBoard_User_Count);
        Assert.Equal("小明", rs.Owner_LeaderBoard_User_Data.User_Data.NickName);
        // The number 12.5 is read into a float field.
        Assert.Equal(12.5f, rs.Owner_LeaderBoard_User_Data.Play_Time);
        Assert.Equal(new[] { 1, 0 }, rs.User_Level_Data_ary.Select(l => l.Unlocked));
        // The Cmd JSON has no Service_Id, so this value comes from the reply class itself, not
        // from the reply.
        Assert.Equal("TTitle_Service", rs.Service_Id);
    }
}
