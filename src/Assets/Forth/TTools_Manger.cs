/*
 * Downloads pages by numeric id, from 36000 through 36204, starting one request per frame with at
 * most 50 in flight. Each reply is saved raw as HTML. After tags and blank lines are stripped, the
 * text is split at fixed section headings into nine fields, written one per line to a text file.
 * Awake separately loads a Dict section from an ini resource into a dictionary and a key list; the
 * fetch loop does not read them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Text;
using System;
using System.Text.RegularExpressions;

public class TTools_Manger : MonoBehaviour {
    private Button Get_Words_Button;
    private Text Get_Words_Text;
    Dictionary<string, string> FDict = new Dictionary<string, string>();
    Dictionary<string, string> FOld_Dict = new Dictionary<string, string>();
    Dictionary<string, string> FNew_Dict = new Dictionary<string, string>();

    List<string> FDict_List;
    List<string> FGet_Words_List;
    private string FIni_Str;

    void Awake() {
        FDict_List = new List<string>();
        FGet_Words_List = new List<string>();
        TextAsset voText = Resources.Load<TextAsset>(string.Format("Text/zh_TW/Dict", TGameData.Instance.LanguageFolder));
        IniFile voIniFile = new IniFile();
        if (voText != null) {
            voIniFile.Load(voText);
        }
        IniFile.IniSection voIniSection = voIniFile.GetSection("Dict");
        foreach (IniFile.IniSection.IniKey voIniKey in voIniSection.Keys) {
            // For a duplicate key name the first value is kept; later ones are left out of both
            // the dictionary and the list.
            if (!FDict.ContainsKey(voIniKey.Name)) {
                FDict.Add(voIniKey.Name, voIniKey.Value);
                FDict_List.Add(voIniKey.Name);
            }
        }
    }

    /// <summary>
    /// Next id to request; Update stops issuing requests once it reaches 36205.
    /// </summary>
    int FGetId = 36000;
    /// <summary>
    /// Ids whose download is still running. Each coroutine adds its id on start and removes it on
    /// every exit path, which is what caps concurrency at 50.
    /// </summary>
    List<int> FGet_List = new List<int>();
    void Start() {

    }

    void Update() {
        if (FGet_List.Count<50 && FGetId<36205) {
            StartCoroutine(OnCoroutine_Get_Words(FGetId));
            FGetId++;
        }
    }

    /// <summary>
    /// Tags are removed first; then, in multiline mode, lines holding only whitespace are deleted
    /// along with their newline.
    /// </summary>
    string StripHtml(string source) {
        String output;

        //get rid of HTML tags
        output = Regex.Replace(source, "<[^>]*>", string.Empty);

        //get rid of multiple blank lines
        output = Regex.Replace(output, @"^\s*$\n", string.Empty, RegexOptions.Multiline);

        return output;
    }

    private IEnumerator OnCoroutine_Get_Words(int _id) {
        FGet_List.Add(_id);
        // The URL template is read from the PlayerPrefs key Idiom_Url, falling back to a built-in
        // default, and {0} receives the id.
        string _url = string.Format(PlayerPrefs.GetString("Idiom_Url", "http://idiom.wlps.kl.edu.tw/&id={0}"), _id);
        WWW www = new WWW(_url);
        yield return www;
        if (www.error == null) {
            try {
                string voHtml = Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);

                string voText = StripHtml(voHtml);
                // Files are grouped in folders by thousand: id 36123 goes to folder 36000 as
                // 36123.txt.
                string voPath = Application.dataPath + string.Format("/Forth/_text_temp/{0}/{1}.txt", _id / 1000 * 1000, _id);
                string voFile_Dir = Path.GetDirectoryName(voPath);
                if (!Directory.Exists(voFile_Dir)) {
                    Directory.CreateDirectory(voFile_Dir);
                }
                string voHtml_Path = Application.dataPath + string.Format("/Forth/_html_temp/{0}/{1}.html", _id/1000*1000, _id);
                voFile_Dir = Path.GetDirectoryName(voHtml_Path);
                if (!Directory.Exists(voFile_Dir)) {
                    Directory.CreateDirectory(voFile_Dir);
                }

                int[] voB_Index = new int[10];
                // voB holds nine fields; voB_Index has a tenth slot used only as the end marker
                // for the last field.
                string[] voB = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                // Each index points at the newline before a heading. A value of -1 means the
                // heading is absent, and its field stays empty.
                voB_Index[0] = voText.IndexOf("\n\t詞目\n");
                voB_Index[1] = voText.IndexOf("\n\t拼音\n");
                voB_Index[2] = voText.IndexOf("\n\t\t注音\n");
                voB_Index[3] = voText.IndexOf("\n\t相似詞\n");
                voB_Index[4] = voText.IndexOf("\n\t相反詞\n");
                voB_Index[5] = voText.IndexOf("\n\t出處\n");
                voB_Index[6] = voText.IndexOf("\n\t釋義\n");
                voB_Index[7] = voText.IndexOf("\n\t例句\n");
                voB_Index[8] = voText.IndexOf("\n\t用法\n");
                voB_Index[9] = voText.IndexOf("\n萌典");
                int voBegin = 0;
                int voEnd = 0;
                for (int i = 0; i < 9; i++) {
                    if (voB_Index[i] != -1) {
                        // The offset skips the heading itself. A newline, a tab, two characters
                        // and a newline make 5. Heading 2 has an extra tab and headings 3 and 4 a
                        // third character, which makes 6.
                        if (i==2) {
                            if (voB_Index[i] != -1) {
                                voBegin = voB_Index[i] += 6;
                            }
                        } else if (i == 3 || i == 4) {
                            if (voB_Index[i] != -1) {
                                voBegin = voB_Index[i] += 6;
                            }
                        } else {
                            if (voB_Index[i] != -1) {
                                voBegin = voB_Index[i] += 5;
                            }
                        }
                        // A field runs to the next heading found after it, or to the end of the
                        // text when none follows. For example, if headings 7 and 8 are absent,
                        // field 6 ends at heading 9's position.
                        voEnd = voText.Length;
                        for (int j = i + 1; j < 10; j++) {
                            if (voB_Index[j] != -1) {
                                voEnd = voB_Index[j];
                                break;
                            }
                        }
                        // The += above changes only entries at or before i, so the later indices
                        // used as end positions still point at heading starts.
                        voB[i] = voText.Substring(voBegin, voEnd - voBegin);
                    }
                }
                for (int i = 0; i < 9; i++) {
                    voB[i]=voB[i].Replace("\t", string.Empty);
                    // Newlines become a literal backslash-n so each field stays on one line,
                    // giving nine lines in the output file.
                    voB[i] = voB[i].Replace("\n", "\\n");
                    voB[i] = voB[i].Replace("\r", string.Empty);
                    // These labels are removed after newline conversion, which is why the patterns
                    // start with the escaped "\\n".
                    voB[i] = voB[i].Replace("\\n成語故事", string.Empty);
                    voB[i] = voB[i].Replace("\\n成語典故影片", string.Empty);
                }
                // The HTML is written only after parsing succeeds; any exception in decoding,
                // slicing or writing lands in the catch.
                File.WriteAllText(voHtml_Path, voHtml);
                File.WriteAllText(voPath, voB[0] + "\n"
                                        + voB[1] + "\n"
                                        + voB[2] + "\n"
                                        + voB[3] + "\n"
                                        + voB[4] + "\n"
                                        + voB[5] + "\n"
                                        + voB[6] + "\n"
                                        + voB[7] + "\n"
                                        + voB[8]);
            } catch {
                // The failure path removes the id and ends the coroutine, skipping the success log
                // and the final removal.
                Debug.LogError("Get " + _id + " Error!!!");
                FGet_List.Remove(_id);
                yield break;
            }
            Debug.Log("Get " + _id + " OK!!!");
        } else {
            // A download error is logged and falls through to the removal below.
            Debug.LogError("Get " + _id + " Error!!!");
        }
        FGet_List.Remove(_id);
    }
}
