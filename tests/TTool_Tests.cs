// The two tools, through the scenes the example builds.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the two tool scenes against the test server and checks their effects through the log and
/// the files they write. The level tool uploads level text files per language. Its uploads are then
/// read back through the normal play request. The dictionary tool fetches numbered pages from a URL
/// template and writes each word's parts to a text file.
/// </summary>
public class TTool_Tests : TGame_Test {
    [Fact]
    public void Update_level_uploads_each_pair_and_quits_after_the_last() {
        // Writes level files 1 and 2 for each language under "_Levels/<language>/Levels", each
        // holding its language and number.
        for (int i = 1; i <= 2; i++) {
            foreach (string voLanguage in new[] { "zh_TW", "zh_CN" }) {
                Directory.CreateDirectory(Path.Combine(Dir, "_Levels", voLanguage, "Levels"));
                File.WriteAllText(Path.Combine(Dir, "_Levels", voLanguage, "Levels", i + ".txt"), voLanguage + " level " + i);
            }
        }
        TScenes.Load("Update_Level");
        // The tool quits after uploading level 2 and makes no attempt at a third.
        Until(() => Log.ToString().Contains("Application.Quit"), "the tool to quit");
        Assert.Contains("Update..OK2", Log.ToString());
        Assert.DoesNotContain("Update..3", Log.ToString());
        // Reading the uploads back needs the canvas, and each language's level 2 must return
        // exactly what was written for it.
        Canvas();
        foreach (SystemLanguage vo in new[] { SystemLanguage.ChineseTraditional, SystemLanguage.ChineseSimplified }) {
            Language(vo);
            Wait_Event(TEventArgs.IDs.Ret_Play_Game, () => TTitle_Client.Instance.Req_Play_Game(2));
            Assert.Equal(TGameData.Instance.LanguageFolder + " level 2", TPlay_Game_Window.Instance.Level_Data);
        }
    }

    [Fact]
    public void Dictionary_tool_writes_the_nine_parts_of_a_served_page_and_logs_a_missing_one() {
        // The page address is formed by putting the page number into "{0}".
        PlayerPrefs.SetString("Idiom_Url", Url + "{0}.html");
        TScenes.Load("Tools");
        // The tool is done once it has requested page 36204.
        Until(() => Log.ToString().Contains("Get 36204 "), "the last page");
        Until(() => File.Exists(Path.Combine(Application.dataPath, "Forth", "_text_temp", "36000", "36001.txt")), "the word file");
        string[] vo = File.ReadAllLines(Path.Combine(Application.dataPath, "Forth", "_text_temp", "36000", "36001.txt"));
        // The word file holds nine lines, one for each part taken from the page.
        Assert.Equal(new[] { "半途而廢", "bàn tú ér fèi", "ㄅㄢˋ ㄊㄨˊ ㄦˊ ㄈㄟˋ", "功虧一簣", "持之以恆", "禮記", "事情沒有做完就停止。", "學習不可半途而廢。", "比喻做事有始無終。" }, vo);
        Assert.Contains("<td>半途而廢</td>", File.ReadAllText(Path.Combine(Application.dataPath, "Forth", "_html_temp", "36000", "36001.html")));
        Assert.Contains("Get 36001 OK!!!", Log.ToString());
        // A page the server does not serve is logged as an error rather than stopping the run.
        Assert.Contains("Error: Get 36002 Error!!!", Log.ToString());
    }
}
