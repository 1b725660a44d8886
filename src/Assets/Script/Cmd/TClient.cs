/*
 * Client side of a login and profile service built on TSend_Cmd. Request methods fill a TBase_Cmd
 * subclass tagged with Cmd_Id and a job id, then pass it to TSend_Cmd.Send_Cmd. The constructor
 * hands OnCmdEvent to TSend_Cmd under Cmd_Id, and replies come back through it keyed by job id.
 * Each reply handler parses the JSON with SimpleJson, copies results into TSend_Cmd, TUsers or
 * THelper, and returns a TEventArgs, or null when parsing or decoding fails. The class also caches
 * downloaded sprites and keeps the bound account name in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ionic;
using System.Text;

public class TClient
{
	/// <summary>
	/// Job ids come in request/reply pairs, and OnCmdEvent picks a handler by comparing the reply
	/// ids as plain strings.
	/// </summary>
	public class Job_Ids
	{
		public const string TReq_Login = "TReq_Login";
		public const string TRet_Login = "TRet_Login";

		public const string TReq_User_Data = "TReq_User_Data";
		public const string TRet_User_Data = "TRet_User_Data";

		public const string TReq_Update_Login = "TReq_Update_Login";
		public const string TRet_Update_Login = "TRet_Update_Login";

		public const string TReq_Update_ProFile = "TReq_Update_ProFile";
		public const string TRet_Update_ProFile = "TRet_Update_ProFile";
	}


	public const string GUESTPLAYER = "GuestPlayer";
	public const string GOOGLEPLAYER = "GooglePlayer";
	public const string FACEBOOKPLAYER = "FacebookPlayer";
	public const string APPLEPLAYER = "ApplePlayer";

	static TClient	FInstance = null;

	public const string Cmd_Id = "TClient_Service";

	public int		Free_Life = 0;

	/// <summary>
	/// Keys are the MD5 hash of the URL rather than the URL itself, so Get_Url_Sprite and
	/// Add_Url_Sprite must hash the same way.
	/// </summary>
	private Dictionary<string, Sprite>	FUrl_Sprite_Dict	= new Dictionary<string, Sprite>();

	/// <summary>
	/// Registering here ties OnCmdEvent to Cmd_Id as soon as Instance is first read.
	/// </summary>
	public TClient()
	{
		TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
	}

	public static TClient Instance
	{
		get 
		{
			if (FInstance == null) 
			{
				FInstance = new TClient();
			}
			return FInstance;
		}
	}

	public class TReq_Login : TBase_Cmd
	{
		public string	Device_Id;
		public string	Binding_Account;
		public string	Binding_UID;
		public string	Binding_NickName;
		public string	Binding_Image_Url;
		public string	OS;
		public string 	Banners_Id;
		public string 	Intersrisials_Id;

		/// <summary>
		/// The base constructor stamps the service id and job id that route the message and its
		/// reply.
		/// </summary>
		public TReq_Login() : base(Cmd_Id, Job_Ids.TReq_Login)
		{}
	}

	public class TCmd_User_Data
	{
		public int 		Id;
		public string	NickName;
		public string	Image_Url;
		public string	OS;
		public string	Country;
		public string	Login_DateTime;
	}
	public class TCmd_User_GameData
	{
		public int[] 	Avatar_ary;

		public int		Level;
		public int		Coin;
		public int 		Solves;
	}
	public class TRet_Login : TBase_Cmd
	{
		public string					Session_Id;
		public TCmd_User_Data			User_Data;
		public bool						Admin_Flag = false;
		public	int						Hints;
		public 	int						Remove_AD_Flag;
		public	long					Remove_AD_Time;
		public int						Remove_AD_Day;
		public	TCmd_User_GameData		User_GameData;

		public TRet_Login() : base(Cmd_Id, Job_Ids.TRet_Login)
		{}
	}

	public class TReq_User_Data : TBase_Cmd
	{
		public int	UId;

		public TReq_User_Data() : base(Cmd_Id, Job_Ids.TReq_User_Data)
		{}
	}

	public class TRet_User_Data : TBase_Cmd
	{
		public TCmd_User_Data			User_Data;
		public TRet_User_Data() : base(Cmd_Id, Job_Ids.TRet_User_Data)
		{}
	}

	public class TReq_Update_ProFile : TBase_Cmd
	{
		public string	NickName;
		public int		Image_Type;

		public TReq_Update_ProFile() : base(Cmd_Id, Job_Ids.TReq_Update_ProFile)
		{}
	}

	public class TRet_Update_ProFile : TBase_Cmd
	{
		public TCmd_User_Data			User_Data;

		public TRet_Update_ProFile() : base(Cmd_Id, Job_Ids.TRet_Update_ProFile)
		{}
	}

	/// <summary>
	/// Ids with no case fall through and return null, the same result a handler gives on a failed
	/// parse.
	/// </summary>
	public TEventArgs OnCmdEvent(string _job_id, string _str)
	{
		TEventArgs	e = null;

		switch (_job_id)
		{
		case Job_Ids.TRet_Login:
			e = OnRet_Login(_str);
			break;
		case Job_Ids.TRet_User_Data:
			e = OnRet_User_Data(_str);
			break;
		case Job_Ids.TRet_Update_ProFile:
			e = OnRet_Update_ProFile(_str);
			break;
		};

		return e;
	}

	/// <summary>
	/// Returns null when no sprite was cached under this URL's hash.
	/// </summary>
	public Sprite Get_Url_Sprite(string _url)
	{
		string 		key = THelper.MD5Hash(_url);
		Sprite		spr	= null;

		if (FUrl_Sprite_Dict.TryGetValue(key, out spr))
		{
			return	spr;
		}
		return null;
	}

	/// <summary>
	/// A sprite added again for the same URL replaces the earlier one, so the last call wins.
	/// </summary>
	public void Add_Url_Sprite(string _url, Sprite _spr)
	{
		string 	key = THelper.MD5Hash(_url);
		if (!FUrl_Sprite_Dict.ContainsKey(key))
		{
			FUrl_Sprite_Dict.Add(key, _spr);
		}
		else
		{
			FUrl_Sprite_Dict[key] = _spr;
		}
	}

	/// <summary>
	/// An empty string means "not loaded yet". The getter then reads PlayerPrefs, falling back to
	/// GUESTPLAYER.
	/// </summary>
	private	string	FBinding_Account	= string.Empty;
	public	string	Binding_Account
	{
		get
		{
			// If an empty account is ever set, every later get reads PlayerPrefs again and gets
			// the stored empty string back.
			if (FBinding_Account == string.Empty)
			{
				FBinding_Account	= PlayerPrefs.GetString("Binding_Account", GUESTPLAYER);
			}
			return FBinding_Account;
		}
		set
		{
			FBinding_Account	= value;
			PlayerPrefs.SetString("Binding_Account", FBinding_Account);	
		}
	}

	public	string	Binding_Image_Url	= string.Empty;
	public	string	Binding_UID			= string.Empty;
	public	string	Binding_NickName	= string.Empty;
	//  s 登入送出與接收
	public void	Req_Login()
	{
		TReq_Login	req		= new TReq_Login()
		{
			Device_Id			= THelper.Get_Device_ID(),
			Binding_Account		= this.Binding_Account,
			Binding_UID			= this.Binding_UID,
			Binding_NickName	= this.Binding_NickName,
			Binding_Image_Url	= this.Binding_Image_Url,
			OS					= "Android",					// 上傳的OS 強制 Android
			Banners_Id			= "YOUR_ADMOB_BANNER_ID",
			Intersrisials_Id	= "YOUR_ADMOB_INTERSTITIAL_ID"
		};

		TSend_Cmd.Send_Cmd(req);
	}

	/// <summary>
	/// Stores the session id first, then replaces TUsers' owner and flags. It also turns the
	/// numeric Remove_AD_Flag into a bool, where any nonzero value such as 1 or 2 means true.
	/// </summary>
	public TEventArgs OnRet_Login(string _str)
	{
		TRet_Login	login	= SimpleJson.SimpleJson.DeserializeObject<TRet_Login>(_str);
		if (login == null)
		{
			return null;
		}
			
		TSend_Cmd.Session_Id	= login.Session_Id;
		TUsers.Instance.Owner	= TUsers.Instance.Decode_Data(login.User_Data);
		TUsers.Instance.Admin_Flag	= login.Admin_Flag;
		TUsers.Instance.Hints	= login.Hints;
		THelper.Remove_AD_Flag0		= (login.Remove_AD_Flag != 0);
		THelper.Remove_AD_Time		= login.Remove_AD_Time;
		THelper.Remove_AD_Day		= login.Remove_AD_Day;

		TEventArgs	e = new TEventArgs(TEventArgs.IDs.Ret_Login);
		return e;
	}
	
	//  s 調出其他人的資料 送出與接收
	public	void	Req_User_Data(int _uid)
	{
		TReq_User_Data	req		= new TReq_User_Data()
		{
			UId				= _uid,
		};

		TSend_Cmd.Send_Cmd(req);
	}

	/// <summary>
	/// Returns null both when the JSON fails to parse and when TUsers cannot decode the user. On
	/// success the event carries the decoded TUser under "Data" and its id under "UId".
	/// </summary>
	public TEventArgs OnRet_User_Data(string _str)
	{
		TRet_User_Data	ret	= SimpleJson.SimpleJson.DeserializeObject<TRet_User_Data>(_str);
		if (ret == null)
		{
			return null;
		}

		TUser	user	= TUsers.Instance.Decode_Data(ret.User_Data);
		if (user != null)
		{
			TEventArgs	e = new TEventArgs(TEventArgs.IDs.Ret_User_Data);
			e.Add("UId", user.Id);
			e.Add("Data", user);
			return e;
		}

		return null;
	}

	//  s 更新人物資料 送出與接收
	public	void	Req_Update_ProFile(string _nickname, int _image_type, byte[] _image_bytes)
	{
		TReq_Update_ProFile	req		= new TReq_Update_ProFile()
		{
			NickName			= _nickname,
			Image_Type			= _image_type,
		};
		TSend_Cmd.Send_Cmd(req, _image_bytes);
	}

	private TEventArgs OnRet_Update_ProFile(string _str)
	{
		TRet_Update_ProFile	ret		= SimpleJson.SimpleJson.DeserializeObject<TRet_Update_ProFile>(_str);
		// A null parse result and a failed decode both end in a null return. On success only the
		// user id is put in the event.
		TUser	user			= (ret != null) ? TUsers.Instance.Decode_Data(ret.User_Data) : null;
		if (user == null)
		{
			return null;
		}
		TEventArgs	e = new TEventArgs(TEventArgs.IDs.Ret_Update_ProFile);
		e.Add("UId", user.Id);
		return e;
	}
}
