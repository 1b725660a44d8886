/*
 * Singleton holding per-user game progress in an INI file, plus the chosen UI language. The
 * language is stored in PlayerPrefs and limited to Simplified or Traditional Chinese unless set
 * directly. Init must run before any progress method, because they all use FIniFile, which Init
 * creates. Init also needs TUsers.Instance.Owner set, because its Id picks the file path. Level
 * data is kept in "Level_N" sections, and the map number is kept in "GameData".
 */
using UnityEngine;
using Ionic;

public class TGameData
{
	static TGameData	FInstance = null;

	IniFile		FIniFile;
	string		FFileName;
	SystemLanguage	FSystemLanguage	= SystemLanguage.ChineseTraditional;

	public TGameData ()
	{
	}

	public static TGameData Instance
	{
		get
		{
			if (FInstance == null)
			{
				FInstance = new TGameData ();
			}

			return FInstance;
		}
	}

	/// <summary>
	/// On first read, any system language other than Chinese becomes Traditional Chinese, and that
	/// choice is saved.
	/// </summary>
	public SystemLanguage systemLanguage
	{
		get
		{
			if (PlayerPrefs.HasKey("SystemLanguage"))
			{
				FSystemLanguage	= (SystemLanguage)PlayerPrefs.GetInt("SystemLanguage");
			}
			else
			{
				switch (Application.systemLanguage)
				{
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.ChineseTraditional:
					FSystemLanguage	= Application.systemLanguage;
					break;
				default:
					FSystemLanguage	= SystemLanguage.ChineseTraditional;
					break;
				}
				PlayerPrefs.SetInt("SystemLanguage", (int)FSystemLanguage);
			}
			return FSystemLanguage;
		}
		set
		{
			FSystemLanguage	= value;
			Debug.Log(FSystemLanguage);
			PlayerPrefs.SetInt("SystemLanguage", (int)value);
		}
	}

	public string LanguageFolder
	{
		get
		{
			// Every language except Simplified Chinese maps to "zh_TW".
			switch(systemLanguage)
			{
			case SystemLanguage.ChineseSimplified:	return "zh_CN";
			}

			return "zh_TW";
		}
	}

	public IniFile IniFile
	{
		get
		{
			return FIniFile;
		}
	}

	public void Init()
	{
		// s Local 版本的讀取方式 data
		FIniFile		= new IniFile();
		// e Local 版本的讀取方式 data
		FFileName		= Application.temporaryCachePath + string.Format("/user/{0}/gamedata.txt", TUsers.Instance.Owner.Id);

		string	FolderPath	= System.IO.Path.GetDirectoryName(FFileName);
		if (System.IO.Directory.Exists(FolderPath) == false)
		{
			System.IO.Directory.CreateDirectory(FolderPath);
		}

		FIniFile.Load (FFileName);
	}

	/// <summary>
	/// Clears the in-memory data as well as deleting the file on disk.
	/// </summary>
	public void Clear()
	{
		FIniFile.RemoveAllSections();
		System.IO.File.Delete(FFileName);
	}

	public void Save ()
	{
		FIniFile.Save (FFileName);
	}

	public bool Have_Save_File ()
	{
		return FIniFile.GetSection ("GameData") != null;
	}

	public int Get_Door_Locked(int _level, string _name)
	{
		string key = string.Format ("Level_{0}", _level);

		// Doors count as locked (1) until a value has been stored.
		return FIniFile.GetValue_AsInt (key, _name, 1);
	}

	public void Set_Door_Locked (int _level, string _name, int _value)
	{
		string key = string.Format ("Level_{0}", _level);
		FIniFile.SetKeyValue (key, _name, _value.ToString ());
	}

	/// <summary>
	/// _ary is indexed [x, y] and must be at least 50 by 50. Each row y is read from key "Mask{y}"
	/// as 50 characters of '0' or '1'.
	/// </summary>
	public void Get_MaskCell_ary(int _level, ref int[,] _ary)
	{
		string key		= string.Format ("Level_{0}", _level);

		for (int y = 0; y < 50; ++y)
		{
			string	mask	= string.Format("Mask{0}", y);
			string	s		= FIniFile.GetValue_AsString(key, mask, string.Empty);
			// A row that is missing or not exactly 50 characters long is treated as all ones.
			if (s.Length != 50)
			{
				s	= "11111111111111111111111111111111111111111111111111";
			}

			for (int x = 0; x < 50; ++x)
			{
				_ary[x, y]	= (s[x] == '1' ? 1 : 0);			
			}
		}

	}
	public void Set_MaskCell_ary(int _level, int[,] _ary)
	{
		string key		= string.Format ("Level_{0}", _level);

		for (int y = 0; y < 50; ++y)
		{
			string	mask	= string.Format("Mask{0}", y);
			string	s		= string.Empty;

			for (int x = 0; x < 50; ++x)
			{
				// Any nonzero cell is written as '1', so values other than 0 and 1 do not survive
				// a save.
				s	+= (_ary[x, y] == 0 ? "0" : "1");
			}
			FIniFile.SetKeyValue (key, mask, s);
		}
	}

	// s GameInfo 
	public int MapNo
	{
		get
		{
			// The default of 0 is used when no map number has been stored.
			return FIniFile.GetValue_AsInt ("GameData", "MapNo", 0);
		}
		set
		{
			FIniFile.SetKeyValue ("GameData", "MapNo", value.ToString ());
		}
	}
		
}
