// The menu texts (TText_Datas) and the save file (TGameData) through IniFile.
using System.IO;
using UnityEngine;
using Xunit;

public class TData_Tests : TGame_Test {
    [Fact]
    public void Menu_texts_follow_the_language_and_an_unknown_key_is_empty() {
        // The base class sets ChineseTraditional and reloads the texts before each test, so key 21
        // reads in traditional characters.
        Assert.Equal("繼續遊戲", TText_Datas.Instance.Get_Menu_Text(21));
        // Print_Rank(2, false) prints "3rd", so the rank it takes is counted from zero.
        Assert.Equal("排名 3rd / 總人數 9", string.Format(TText_Datas.Instance.Get_Menu_Text(22), THelper.Print_Rank(2, false), 9));
        TGameData.Instance.systemLanguage = SystemLanguage.ChineseSimplified;
        // Changing systemLanguage alone does not change the loaded texts; they still read in
        // traditional characters until Init reloads them at the next line.
        Assert.Equal("繼續遊戲", TText_Datas.Instance.Get_Menu_Text(21));
        TText_Datas.Instance.Init();
        Assert.Equal("继续游戏", TText_Datas.Instance.Get_Menu_Text(21));
        // Key 35 takes the player count as {0} and the rank as {1}, the reverse of key 22.
        Assert.Equal("恭喜！在 9 位玩家中，你排名第 3 名！", string.Format(TText_Datas.Instance.Get_Menu_Text(35), 9, 3));
        // A key with no text gives an empty string, not null or an exception.
        Assert.Equal(string.Empty, TText_Datas.Instance.Get_Menu_Text(15));
    }

    [Fact]
    public void Clamp_angle_wraps_a_negative_angle_into_0_to_360() {
        Assert.Equal(330f, THelper.ClampAngle(-30));
        // -400 + 360 = -40 is still negative, so another 360 gives 320: the wrap can take more
        // than one turn.
        Assert.Equal(320f, THelper.ClampAngle(-400));
    }

    [Fact]
    public void Save_file_keeps_doors_mask_and_map_until_it_is_cleared() {
        // The owner id picks the save folder user/4242, which the check after Clear looks for.
        TUsers.Instance.Owner.Id = 4242;
        TGameData vo = TGameData.Instance;
        // With no file yet, Init gives the defaults: map 0, every door locked (1) and a mask of
        // all 1s.
        vo.Init();
        Assert.False(vo.Have_Save_File());
        Assert.Equal(0, vo.MapNo);
        Assert.Equal(1, vo.Get_Door_Locked(3, "Door_A"));
        int[,] voMask = new int[50, 50];
        vo.Get_MaskCell_ary(3, ref voMask);
        Assert.Equal(1, voMask[49, 49]);

        voMask[2, 7] = 0;
        vo.Set_MaskCell_ary(3, voMask);
        vo.Set_Door_Locked(3, "Door_A", 0);
        vo.MapNo = 3;
        vo.Save();
        vo.Init();
        Assert.True(vo.Have_Save_File());
        Assert.Equal(3, vo.MapNo);
        Assert.Equal(0, vo.Get_Door_Locked(3, "Door_A"));
        int[,] rs = new int[50, 50];
        vo.Get_MaskCell_ary(3, ref rs);
        // Only [2, 7] was cleared: [7, 2] stays 1, so the indices are not swapped on save or load,
        // and the neighbour [2, 8] is untouched.
        Assert.Equal((0, 1, 1), (rs[2, 7], rs[7, 2], rs[2, 8]));

        vo.Clear();
        Assert.False(vo.Have_Save_File());
        Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "user", "4242", "gamedata.txt")));
    }
}
