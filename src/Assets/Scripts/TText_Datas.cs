/*
 * Loads the menu text for the current language from an ini file in Resources when Instance is
 * first used, and looks up entries by number in its Menu section.
 */
using UnityEngine;

public class TText_Datas {
    private static TText_Datas FInstance;
    private IniFile FText_ini;

    public TText_Datas() {
        Init();
    }
    public static TText_Datas Instance {
        get {
            if (FInstance == null) {
                FInstance = new TText_Datas();
            }
            return FInstance;
        }
    }
    public void Init() {
        // The language folder is read when Init runs; calling Init again reloads the text for a
        // changed language.
        TextAsset _text_asset = Resources.Load<TextAsset>(string.Format("text/{0}/Text", TGameData.Instance.LanguageFolder));
        FText_ini = new IniFile();
        FText_ini.Load(_text_asset, false);
    }
    private string Replace_Str(string _str) {
        _str = _str.Replace(":", "：");
        _str = _str.Replace(",", "，");
        _str = _str.Replace(".", "。");
        _str = _str.Replace("?", "？");
        _str = _str.Replace("!", "！");
        return _str;
    }
    //取選單文字.
    public string Get_Menu_Text(int _no) {
        string _section = "Menu";
        string _key = string.Format("{0}", _no);
        // A missing key returns an empty string. For example, Get_Menu_Text(28) reads key "28".
        string _str = FText_ini.GetValue_AsString(_section, _key, string.Empty);
        return _str;
    }
}
