/*
 * Holds INI text in memory as sections, each with key/value pairs, both kept in the order they
 * were first read or added. Load reads a file or a TextAsset through Parse, and Save writes the
 * same order back. Section and key names are trimmed both when stored and when looked up, so
 * surrounding spaces don't matter, but matching is case-sensitive. Values are plain strings;
 * GetValue_AsString and GetValue_AsInt fall back to the caller's default when the section or key
 * is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Ini 檔: [Section] 與 Key=Value, 依讀入順序保存.
/// </summary>
public class IniFile {
    private readonly List<IniSection> FSections = new List<IniSection>();

    public class IniSection {
        public readonly string Name;
        private readonly List<IniKey> FKeys = new List<IniKey>();

        public IniSection(string _name) {
            Name = _name;
        }

        public class IniKey {
            public IniKey(string _name, string _value) {
                Name = _name;
                Value = _value;
            }
            public string Name { get; }
            public string Value { get; set; }
        }

        public ICollection Keys {
            get {
                return FKeys;
            }
        }

        public IniKey GetKey(string _name) {
            _name = _name.Trim();
            // Finds the first key whose trimmed name matches exactly, or null.
            return FKeys.Find(k => k.Name == _name);
        }

        /// <summary>
        /// Duplicate keys never pile up: a second "a=2" after "a=1" replaces the value, leaving one
        /// key a=2.
        /// </summary>
        public void SetKey(string _name, string _value) {
            IniKey voKey = GetKey(_name);
            if (voKey == null) {
                FKeys.Add(new IniKey(_name.Trim(), _value));
            } else {
                voKey.Value = _value;
            }
        }
    }

    public void Load(string sFileName) {
        FSections.Clear();
        // A missing file leaves the list empty, since it was cleared first.
        if (File.Exists(sFileName)) {
            Parse(File.ReadAllText(sFileName));
        }
    }

    public void Load(TextAsset textAsset, bool bMerge = false) {
        // With bMerge the existing sections stay; sections of the same name in the new text get
        // their keys added or overwritten.
        if (!bMerge) {
            FSections.Clear();
        }
        if (textAsset != null) {
            Parse(textAsset.text);
        }
    }

    private void Parse(string _text) {
        IniSection voSection = null;
        // Splitting on '\n' and trimming also removes a trailing '\r', so Windows line ends read
        // the same.
        foreach (string voRaw in _text.Split('\n')) {
            string voLine = voRaw.Trim();
            if (voLine.StartsWith("[") && voLine.EndsWith("]")) {
                string voName = voLine.Substring(1, voLine.Length - 2).Trim();
                voSection = GetSection(voName);
                if (voSection == null) {
                    voSection = new IniSection(voName);
                    FSections.Add(voSection);
                }
                continue;
            }
            int voEq = voLine.IndexOf('=');
            // Lines before any section, blank lines and lines starting with '=' are dropped; only
            // the first '=' splits, so "a = b=c" gives key "a" and value "b=c".
            if (voSection != null && voEq > 0) {
                voSection.SetKey(voLine.Substring(0, voEq), voLine.Substring(voEq + 1).Trim());
            }
        }
    }

    /// <summary>
    /// Rewrites the whole file from memory; blank lines and any lines Parse dropped are not kept.
    /// </summary>
    public void Save(string sFileName) {
        using (StreamWriter voWriter = new StreamWriter(sFileName)) {
            foreach (IniSection voSection in FSections) {
                voWriter.WriteLine("[" + voSection.Name + "]");
                foreach (IniSection.IniKey voKey in voSection.Keys) {
                    voWriter.WriteLine(voKey.Name + "=" + voKey.Value);
                }
            }
        }
    }

    public IniSection GetSection(string sSection) {
        sSection = sSection.Trim();
        return FSections.Find(s => s.Name == sSection);
    }

    public bool RemoveAllSections() {
        FSections.Clear();
        return true;
    }

    public bool SetKeyValue(string sSection, string sKey, string sValue) {
        IniSection voSection = GetSection(sSection);
        if (voSection == null) {
            // A new section goes at the end of the list, so Save writes it last.
            voSection = new IniSection(sSection.Trim());
            FSections.Add(voSection);
        }
        voSection.SetKey(sKey, sValue);
        return true;
    }

    public string GetValue_AsString(string sSection, string sKey, string sDefault) {
        IniSection voSection = GetSection(sSection);
        IniSection.IniKey voKey = voSection == null ? null : voSection.GetKey(sKey);
        return voKey == null ? sDefault : voKey.Value;
    }

    public int GetValue_AsInt(string sSection, string sKey, int iDefault) {
        int voValue;
        // Both a missing key (null string) and a non-numeric value fail TryParse and give
        // iDefault.
        return int.TryParse(GetValue_AsString(sSection, sKey, null), out voValue) ? voValue : iDefault;
    }
}
