#define ENABLE_VIDEO
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Net.Sockets;
using System.Diagnostics;
using System.Globalization;

using Hashtable = System.Collections.Hashtable;
using Debug = UnityEngine.Debug;
using System.Net.NetworkInformation;
using SimpleJson;

public class THelper
{
    #region Member variables
    public const Byte b0000 = 0;
    public const Byte b0001 = 1;
    public const Byte b0010 = 2;
    public const Byte b0011 = 3;
    public const Byte b0100 = 4;
    public const Byte b0101 = 5;
    public const Byte b0110 = 6;
    public const Byte b0111 = 7;

    public const Byte b1000 = 8;
    public const Byte b1001 = 9;
    public const Byte b1010 = 10;
    public const Byte b1011 = 11;
    public const Byte b1100 = 12;
    public const Byte b1101 = 13;
    public const Byte b1110 = 14;
    public const Byte b1111 = 15;

    // Startup volume for sound
    static float mGlobalVolume = 1f;

    // Audio listener on the scene
    static AudioListener mListener = null;

    static bool mLoaded = false;
    static string FMusic_name = string.Empty;

    // pause music bool
    static bool FPauseMusic = false;

    public static bool Remove_AD_Flag0;
    public static long Remove_AD_Time;
    public static int Remove_AD_Day;

    #endregion member variables end

    // ------------------------- Game hepler function start ---------------------------

    #region Get_GameObject
    public static GameObject Get_GameObject(String _name, bool throw_error = true)
    {
        GameObject _obj = GameObject.Find(_name);

        if (_obj == null && throw_error)
			throw new Exception(_name + "(game object) is null !!!");

        return _obj;
    }
    #endregion Get_GameObject

    #region Get_Component
    public static T Get_Component<T>(String _name, bool throw_error = true) where T : Component
    {
        GameObject _obj = GameObject.Find(_name);

        if (_obj == null)
        {
            if (throw_error)
                throw new Exception(_name + "(game object) is null !!!");

            return null;
        }

        Component _com = _obj.GetComponent<T>();
        if (_com == null)
        {
            if (throw_error)
                throw new Exception(_obj.name + "(game object) is null !!!");

            return null;
        }
        return (T)_com;
    }
    #endregion Get_Component

    #region UnixTimeNow
    // Get Unix Time Now
    public static long UnixTimeNow()
    {
        DateTime epoch = new DateTime(1970, 1, 1);
        TimeSpan span = (DateTime.UtcNow - epoch);

        return (long)span.TotalSeconds;
    }
    #endregion UnixTimeNow

    #region UnixMillisecondsNow
    public static double UnixMillisecondsNow()
    {
        DateTime epoch = new DateTime(1970, 1, 1);
        TimeSpan span = (DateTime.UtcNow - epoch);

        return span.TotalMilliseconds;
    }
    #endregion UnixMillisecondsNow

    #region UnixTimeStampToDateTime
    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }
    #endregion UnixTimeStampToDateTime

    #region Print_DateTime_Hour
    public static string Print_DateTime_Hour(int time)
    {
        DateTime _date_time = UnixTimeStampToDateTime(time);
        string _s = _date_time.ToString("yyyy-MM-dd HH:mm:ss");

        return _s;
    }
    #endregion Print_DateTime_Hour

    #region Print_DateTime
    public static string Print_DateTime(int time)
    {
        DateTime _date_time = UnixTimeStampToDateTime(time);

        return Print_DateTime(_date_time);
    }
    /// <summary>
    /// Print_DateTime
    /// </summary>
    /// <param name="_str">"2012/10/7 下午 04:45:41"</param>
    /// <returns></returns>
    public static string Print_DateTime(string _str)
    {
        try
        {
            return Print_DateTime(System.Convert.ToDateTime(_str));
        }
        catch (FormatException _e)
        {
            Debug.Log(_str);
            Debug.Log(_e.Message);

            return string.Empty;
        }
    }
    #endregion Print_DateTime

    #region Print_Timer
    public static string Print_Timer(float _time)
    {
        int min = (int)_time / 60;
        int sec = (int)_time % 60;
        int msec = (int)(_time * 100 % 100);

        return String.Format("{0:00}:{1:00}.{2:00}", min, sec, msec);
    }
    #endregion Print_Timer

    #region Print_Hour_Time
	public static string Print_Hour_Time(long _sec)
	{
        if (_sec < 0)
            return String.Format("00:00:00");

		if (_sec > (24 * 60 * 60))
		{
            return String.Format("{0:#.#}Day", (float)_sec / (24 * 60 * 60));
		}

		int _s = (int)(_sec % 60);   // Seconds
		int _M = (int)((_sec / 60) % 60);	// Minutes
		int _H = (int)((_sec / 60) / 60);   // Hours

		return String.Format("{0:00}:{1:00}:{2:00}", _H, _M, _s);
	}
	#endregion Print_Hour_Time

    #region Print_Waiting_Time
    public static string Print_Waiting_Time(string _str)
    {
        try
        {
            DateTime _start = System.Convert.ToDateTime(_str);
            DateTime _end = System.DateTime.Now;

            TimeSpan _ts = _start - _end;

            return Print_Hour_Time((long)_ts.TotalSeconds);
        }
        catch (FormatException _e)
        {
            return _e.Message;
        }
    }
    #endregion Print_Waiting_Time

    #region Print_DateTime
    /// <summary>
    /// Converts a DateTime into a human readable string relative to the current time.
    /// (A Twitter kind of thing)
    /// </summary>
    /// <param name="date">DateTime to make readable</param>
    /// <returns>Human Readable date (yyyy-MM-dd HH:mm:ss if 3 days or more, otherwise relative time).</returns>
    public static string Print_DateTime(DateTime date)
    {
        const int MINUTE = 60;
        const int HOUR = 60 * MINUTE;
        const int DAY = 24 * HOUR;

        TimeSpan span = DateTime.Now - date;
        double seconds = span.TotalSeconds;

        if (seconds < 0)
        {
            return "Now";
        }
        if (seconds < 1 * MINUTE)
            return span.Seconds == 1 ? "one second ago" : span.Seconds + " seconds ago";
        if (seconds < 2 * MINUTE)
            return "a minute ago";
        if (seconds < 45 * MINUTE)
            return span.Minutes + " minutes ago";
        if (seconds < 90 * MINUTE)
            return "an hour ago";
        if (seconds < 24 * HOUR)
            return span.Hours + " hours ago";
        if (seconds < 48 * HOUR)
            return "yesterday";
        if (seconds < 3 * DAY)
            return span.Days + " days ago";

        return date.ToString("yyyy-MM-dd HH:mm:ss");
    }
    #endregion Print_DateTime

    #region _getChild_GameObject
    static GameObject _getChild_GameObject(GameObject _obj, String _name)
    {
        Transform[] _children = _obj.transform.GetComponentsInChildren<Transform>();
        GameObject _child = null;

        foreach (Transform _child_tran in _children)
        {
            _child = _child_tran.gameObject;

            if (_child.name == _name)
                break;

            _child = null;
        }

        return _child;
    }
    #endregion _getChild_GameObject

    #region GetChild_GameObject
    public static GameObject GetChild_GameObject(GameObject _parent, String _name, bool throw_error = true)
    {
        GameObject _child = _getChild_GameObject(_parent, _name);

        if (throw_error && _child == null)
            throw new Exception(_parent.name + " Child " + _name + "(game object) is null !!!");

        return _child;
    }
    #endregion GetChild_GameObject

    #region GetChild_Component
    public static T GetChild_Component<T>(GameObject _parent, String _name, bool throw_error = true) where T : Component
    {
        GameObject _child = GetChild_GameObject(_parent, _name, throw_error);
        if (_child == null)
            return null;

        Component _com = _child.GetComponent<T>();
        if (throw_error && _com == null)
            throw new Exception(_child.name + " Child " + _name + " is null !!!");

        return (T)_com;
    }
    #endregion GetChild_Component

    #region Exit
    public static void Exit()
    {
        Application.Quit();
    }
    #endregion Exit

    #region MD5 Hash
    public static string MD5Hash(byte[] _bytes)
    {
        MD5 _md5 = new MD5CryptoServiceProvider();
        _md5.ComputeHash(_bytes);

        byte[] _out = _md5.Hash;

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder _sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data
        // and format each one as a hexadecimal string.
        for (int i = 0; i < _out.Length; i++)
        {
            _sBuilder.Append(_out[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return _sBuilder.ToString();
    }

    public static string MD5Hash(string text)
    {
        return THelper.MD5Hash(Encoding.ASCII.GetBytes(text));
    }
    #endregion MD5 Hash

	#region Regular Expression
	public static bool IsEmail(string strEmail)
	{
		if (string.IsNullOrEmpty(strEmail)) return false;

		Regex _r = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

		return _r.IsMatch(strEmail);
	}

	public static bool IsUrl(string strUrl)
	{
		if (string.IsNullOrEmpty(strUrl)) return false;

		Regex _r = new Regex(@"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?");

		return _r.IsMatch(strUrl);
	}
	#endregion Regular Expression

    #region soundVolume
    public static float soundVolume
    {
        get
        {
            if (!mLoaded)
            {
                mLoaded = true;
                mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
            }
            return mGlobalVolume;
        }
        set
        {
            if (!mLoaded || mGlobalVolume != value)
            {
                mLoaded = true;
                mGlobalVolume = value;
                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }
    #endregion soundVolume

    #region PlayMusic
    // PlayMusic
    public static bool isPlayMusic()
    {
        return MusicManager.isPlaying();
    }

    // PlayMusic
    public static void PlayMusic(AudioClip clip, float fadeOut = 0.0f, float fadeIn = 0.0f, bool loop = false)
    {
        if (FPauseMusic)
            return;

        MusicManager.play(clip, fadeOut, fadeIn);
        MusicManager.setVolume(Music_Volume, 0.0f);
        MusicManager.setLoop(loop);
    }

    // PlayMusic
    public static bool isPauseMusic()
    {
        return FPauseMusic;
    }

    // PlayMusic
    public static void StopMusic(float fadeOut = 0.0f)
    {
        FMusic_name = string.Empty;
        MusicManager.stop(fadeOut);
    }

    // PlayMusic
    public static void PauseMusic()
    {
        if (!Music_Flag)
            return;

        FPauseMusic = true;
        MusicManager.pause();
    }

    // PlayMusic
    public static void UnpauseMusic()
    {
        if (!Music_Flag)
            return;

        MusicManager.unpause();
        FPauseMusic = false;
    }

    // PlayMusic
	public static void PlayMusic(String name, float fadeOut = 0.0f, float fadeIn = 0.0f, bool loop = false)
	{
        if (!Music_Flag)
            return;

        if (FMusic_name == name && MusicManager.isPlaying())
            return;

        FMusic_name = name;
        FPauseMusic = false;
        MusicManager.play(name, fadeOut, fadeIn);
        MusicManager.setVolume(Music_Volume * 0.25f, 0.0f);
		MusicManager.setLoop(loop);
	}

    // PlayMusic
    public static void Force_PlayMusic(String name, float fadeOut = 0.0f, float fadeIn = 0.0f, bool loop = false)
    {
        FMusic_name = name;
        FPauseMusic = false;
        MusicManager.play(name, fadeOut, fadeIn);
        MusicManager.setVolume(Music_Volume, 0.0f);
        MusicManager.setLoop(loop);
    }
    #endregion PlayMusic end

    #region PlaySound
    //Play a sound by clip
	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	// Play a sound by clip with a volume
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
	    return PlaySound(clip, Sound_Volume * volume, 1f);
	}
    //------------------------------------------------------------------------------
    //! Description
    /*! 
		
		\fn bool GetActive ( GameObject go)
		\brief Get the active state of a game object

		\return bool
	*/
    //------------------------------------------------------------------------------
    [DebuggerStepThrough]
    [DebuggerHidden]
    public static bool GetActive(GameObject go)
    {
        return go && go.activeInHierarchy;
    }

    //------------------------------------------------------------------------------
    //! Description
    /*! 
		
		\fn bool GetActive ( Behaviour mb)
		\brief Get the active state of a behaviour.

		\return bool
    
	*/
    //------------------------------------------------------------------------------
    [DebuggerStepThrough]
    [DebuggerHidden]
    public static bool GetActive(Behaviour mb)
    {
        return mb && mb.enabled && mb.gameObject.activeInHierarchy;
    }

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
        volume *= THelper.soundVolume;

		if (clip != null && volume > 0.01f)
		{
			// If the listener is missing, try to find a new one
			if (mListener == null || !GetActive(mListener))
			{

				AudioListener[] listeners = UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

				if (listeners != null)
                { 
                    for (int i = 0; i < listeners.Length; ++i)
                    {
                        if (GetActive(listeners[i]))
                        {
                            mListener = listeners[i];
                            break;
                        }
                    }
                }
                
				// No listener found? Find a camera, then
				if (mListener == null)
				{
					Camera cam = Camera.main;
                    
					if (cam == null)
						cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;

					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			// If we have a listener, play the sound
			if (mListener != null && mListener.enabled && GetActive(mListener.gameObject))
			{
				AudioSource source = mListener.GetComponent<AudioSource>();
		
				if (source == null)
					source = mListener.gameObject.AddComponent<AudioSource>();

				source.pitch = pitch;
				source.PlayOneShot(clip, volume);

                return source;
            }
		}

        return null;
    }
    #endregion PlaySound end


    #region Swap
    // int x,y; THelper.Swap(ref x, ref y)
    // GameObject a,b; THelper.Swap(ref a, ref b)
    public static void Swap<T>(ref T my, ref T other)
    {
        T tmp = my;
        my = other;
        other = tmp;
    }
    #endregion

    #region Screen_FrameRate
    // Screen_FrameRate
    public static int Screen_FrameRate
    {
        get
        {
            if (!PlayerPrefs.HasKey("Screen_FrameRate"))
                PlayerPrefs.SetInt("Screen_FrameRate", 30);

            return PlayerPrefs.GetInt("Screen_FrameRate");
        }
        set
        {
            value = Mathf.Clamp(value, 15, 60);

            //Set rate here
            PlayerPrefs.SetInt("Screen_FrameRate", value);

            QualitySettings.vSyncCount = 0; // default disabled

            Application.targetFrameRate = value;
        }
    }

    public static void Init_Screen_FrameRate()
    {
        QualitySettings.vSyncCount = 0; // default disabled
        Application.targetFrameRate = Screen_FrameRate;
    }
    #endregion

    #region Music_Flag
    // Music_Flag
    public static bool Music_Flag
    {
        get
        {
            if (!PlayerPrefs.HasKey("Music_Flag"))
                PlayerPrefs.SetInt("Music_Flag", 1);

            return (PlayerPrefs.GetInt("Music_Flag") != 0);
        }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("Music_Flag", 1);
            else
                PlayerPrefs.SetInt("Music_Flag", 0);
        }
    }

	// Music_Flag
	public static float Music_Silder_Volume
	{
		get
		{
			if (!PlayerPrefs.HasKey("Music_Volume"))
                PlayerPrefs.SetFloat("Music_Volume", 1f);

			return PlayerPrefs.GetFloat("Music_Volume");
		}
		set
		{
			PlayerPrefs.SetFloat("Music_Volume", value);
		}
	}
	
	// Music_Flag
	public static float Music_Volume
	{
		get
		{
			return (Music_Flag)?Music_Silder_Volume:0f;
		}
	}
    #endregion Music_Flag

	#region Puzzle_Shadow_Flag
	// Puzzle_Shadow_Flag
	public static bool Puzzle_Shadow_Flag
	{
		get
		{
			if (!PlayerPrefs.HasKey("Puzzle_Shadow_Flag"))
				PlayerPrefs.SetInt("Puzzle_Shadow_Flag", 1);
			
			return (PlayerPrefs.GetInt("Puzzle_Shadow_Flag") != 0);
		}
		set
		{
			PlayerPrefs.SetInt("Puzzle_Shadow_Flag", (value == true)?1:0);
		}
	}
	#endregion Puzzle_Shadow_Flag

#region Sound_Flag
    // Sound_Flag
    public static bool Sound_Flag
    {
        get
        {
            if (!PlayerPrefs.HasKey("Sound_Flag"))
                PlayerPrefs.SetInt("Sound_Flag", 1);

            return (PlayerPrefs.GetInt("Sound_Flag") != 0);
        }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("Sound_Flag", 1);
            else
                PlayerPrefs.SetInt("Sound_Flag", 0);
        }
    }

	// Sound_Flag
	public static float Sound_Silder_Volume
	{
		get
		{
			if (!PlayerPrefs.HasKey("Sound_Volume"))
                PlayerPrefs.SetFloat("Sound_Volume", 1f);

			return PlayerPrefs.GetFloat("Sound_Volume");
		}
		set
		{
			PlayerPrefs.SetFloat("Sound_Volume", value);
		}
	}
	
	// Sound_Flag
	public static float Sound_Volume
	{
		get
		{
			return (Sound_Flag)?Sound_Silder_Volume:0f;
		}
	}
#endregion Sound_Flag

	#region Get_Device_ID
	public static string Get_Device_ID()
	{
        // In the editor returns the network adapter mac, but on the device returns device id
        if (Application.isEditor)
        {
            NetworkInterfaceType _type = default(NetworkInterfaceType);
            string _maccAddr = string.Empty;

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in nics)
            {
                _type = adapter.NetworkInterfaceType;

                if (_type == NetworkInterfaceType.Ethernet ||
                    _type == NetworkInterfaceType.GigabitEthernet ||
                    _type == NetworkInterfaceType.FastEthernetFx)
                {
                    _maccAddr = adapter.GetPhysicalAddress().ToString();
                    break;
                }
            }

            return _maccAddr;
        }

		return SystemInfo.deviceUniqueIdentifier;
	}
	#endregion Get_Device_ID

    #region Print_KM_Number
    // Print_KM_Number
    public static string Print_KM_Number(int _value)
    {
        if (_value < 1000)
        {
            return String.Format("{0}", _value);
        }
        else
        if (_value < 1000000)
        {
            return String.Format("{0:#.##}K", _value / 1000f);
        }

        return String.Format("{0:#.##}M", _value / 1000000f);
    }

    // Print_KM_Number
    public static string Print_Chip(long _value)
    {
        if (_value < 0)
        {
            return "-$" + Print_KM_Number(-_value);
        }

        return "$" + Print_KM_Number( _value);
    }

    // Print_KM_Number
    public static string Print_KM_Number(long _value)
    {
        if (_value < 1000)
        {
            return String.Format("{0}", _value);
        }
        else
        if (_value < 1000000)
        {
            return String.Format("{0:#.##}K", _value / 1000f);
        }
        else
        if (_value < 1000000000)
        {
            return String.Format("{0:#.##}M", _value / 1000000f);
        }

        return String.Format("{0:#.##}G", _value / 1000000000f);
    }
    #endregion Print_KM_Number

    #region Decode_WWW_Data
    public static object Decode_WWW_Data(string text)
    {
        object _value = null;
        try
        {
            JsonObject _json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(text);
            _json.TryGetValue("data", out _value);
        }// Decode Data from JSON
        catch (Exception e)
        {
        }
        return _value;
    }
    #endregion Decode_WWW_Data



    #region isVisible
    public static bool isVisible(Camera _cam, RectTransform _tran)
    {
        Rect _scr_rect = new Rect(0, 0, Screen.width, Screen.height);
        
        Vector3[] _corners = new Vector3[4];
        _tran.GetWorldCorners(_corners);
        _corners[0] = RectTransformUtility.WorldToScreenPoint(_cam, _corners[0]);
        _corners[1] = RectTransformUtility.WorldToScreenPoint(_cam, _corners[1]);
        _corners[2] = RectTransformUtility.WorldToScreenPoint(_cam, _corners[2]);
        _corners[3] = RectTransformUtility.WorldToScreenPoint(_cam, _corners[3]);

        float maxY = Mathf.Max(new float[] { _corners[0].y, _corners[1].y, _corners[2].y, _corners[3].y });
        float minY = Mathf.Min(new float[] { _corners[0].y, _corners[1].y, _corners[2].y, _corners[3].y });
        float maxX = Mathf.Max(new float[] { _corners[0].x, _corners[1].x, _corners[2].x, _corners[3].x });
        float minX = Mathf.Min(new float[] { _corners[0].x, _corners[1].x, _corners[2].x, _corners[3].x });

        Rect _tran_rect = new Rect(minX, minY, maxX - minX, maxY - minY);

        return _scr_rect.Overlaps(_tran_rect);
    }

    public static Rect GetScreenRect(RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        // Get the bottom left corner.
        float xMin = float.PositiveInfinity;
        float xMax = float.NegativeInfinity;
        float yMin = float.PositiveInfinity;
        float yMax = float.NegativeInfinity;
        for (int i = 0; i < 4; i++)
        {
            // For Canvas mode Screen Space - Overlay there is no Camera; best solution I've found
            // is to use RectTransformUtility.WorldToScreenPoint) with a null camera.
            Vector3 screenCoord = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
            if (screenCoord.x < xMin)
                xMin = screenCoord.x;
            if (screenCoord.x > xMax)
                xMax = screenCoord.x;
            if (screenCoord.y < yMin)
                yMin = screenCoord.y;
            if (screenCoord.y > yMax)
                yMax = screenCoord.y;
        }
        Rect result = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        return result;
    }

    /// <summary>
    /// 캔버스에서 유니티 엔진이 리턴해주는 색상 값을 실제 색상 코드(#FFFFFF)로 변경
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }


    /// <summary>
    /// 실제 색상 코드(#FFFFFF)를 캔버스가 인식하는 색상 코드로 변경(0~1)
    /// </summary>
    /// <param name="hex"></param>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
    #endregion isVisible

    #region Show_Form
    // Show_Form
    public static void Show_Form(RectTransform _rt, float _rw = 0f, float _rh = 0f)
    {
        _rt.anchoredPosition = Vector2.zero;

        float _banner_height = 170;

        _rt.offsetMax = new Vector2(-1080 * _rw, -(1920 * _rh) - _banner_height);
        _rt.offsetMin = new Vector2(1080 * _rw, 1920 * _rh);

        _rt.anchorMax = new Vector2(1, 1);
        _rt.anchorMin = new Vector2(0, 0);
    }
    #endregion Show_Form

    #region SetColorAlhpa
    // Set Color Alhpa
    public static Color SetColorAlhpa(Color _color, float _alpha)
    {
        return new Color(_color.r, _color.g, _color.b, _alpha);
    }
    #endregion SetColorAlhpa

    #region Print_Rank
	public static string Print_Rank(int _rank, bool _th_flag)
	{
		string _s = string.Empty;

		if (_rank >= 0)
		{
			switch(_rank)
			{
			case 0:
				_s = "1st";
				break;
			case 1:
				_s = "2nd";
				break;
			case 2:
				_s = "3rd";
				break;
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
				_s = String.Format("{0}th", _rank + 1);
				break;
			default:
                if (_th_flag)
                    _s = String.Format("{0}{1}", _rank + 1, ((_rank + 1) % 100 / 10 != 1 && (_rank + 1) % 10 >= 1 && (_rank + 1) % 10 <= 3) ? new[] { "st", "nd", "rd" }[(_rank + 1) % 10 - 1] : "th");
                else 
                    _s = String.Format("#{0}", _rank + 1);
				break;
			}
		}
		else
		{
			_s = "---";
		}

		return _s;
	}
    #endregion Print_Rank

    #region ClampAngle
    // ClampAngle
    public static float ClampAngle(float angle)
    {
        if (angle < 0)
            return angle + 360 * ((int)(-angle / 360) + 1);
        else if (angle > 360)
            return angle - 360 * (int)(angle / 360);
        return angle;
    }
    #endregion ClampAngle

	#region Get_Larp_Color
    // Get_Larp_Color
    public static Color Get_Larp_Color(Color _color, float _f)
    {
         _f = Mathf.Clamp01(_f);
         return new Color(_color.r * _f, _color.g * _f, _color.b * _f, _color.a);
    }
	#endregion Get_Larp_Color

    #region Print_Win_Chip
    // Print_Win_Chip
    public static string Print_Win_Chip(long _win_chip)
    {
        if (_win_chip == 0)
            return "$ 0";

        if (_win_chip > 0)
            return String.Format("+ ${0:#,#}", _win_chip);
        else
            return String.Format("- ${0:#,#}", -_win_chip);
    }
    #endregion Print_Win_Chip

    // ------------------------- Game hepler function end ---------------------------

    #region Angle_in_Rad
    // Angle_in_Rad( vec1, vec2 );
    public static float AngleInRad(Vector3 vec1, Vector3 vec2) {
        return Mathf.Atan2(vec2.y - vec1.y, vec2.x - vec1.x);
    }
    #endregion

    #region AngleInDeg
    // AngleInDeg(vec0, vec1) 	Find angle between vec0 and vec1 in degree.
    public static float AngleInDeg(Vector3 vec1, Vector3 vec2) {
        vec2.x -= vec1.x;
        vec2.y -= vec1.y;
        float Degs;
        if (vec1.x > 0) {
            Degs = 360 - Mathf.Atan2(vec2.x, vec2.y) * Mathf.Rad2Deg * -1.0f;
        }else{
            Degs = Mathf.Atan2(vec2.x, vec2.y) * Mathf.Rad2Deg;
        }

        Degs = -Degs;

        while (Degs > 360) Degs -= 360;
        while (Degs < 0) Degs += 360;

        return Degs;
    }
    #endregion AngleInDeg

    #region AngleInDeg1
    public static float AngleInDeg1(Vector3 vec1, Vector3 vec2) {
        vec2.x -= vec1.x;
        vec2.z -= vec1.z;
        float Degs;
        if (vec1.x > 0) {
            Degs = 360 - Mathf.Atan2(vec2.x, vec2.z) * Mathf.Rad2Deg * -1.0f;
        }else{
            Degs = Mathf.Atan2(vec2.x, vec2.z) * Mathf.Rad2Deg;
        }

        Degs = -Degs;

        while (Degs > 360) Degs -= 360;
        while (Degs < 0) Degs += 360;

        return Degs;
    }
    #endregion AngleInDeg1

    #region Get_Dir
    // return 6, 4, 2 or 0 by the angle quadrant
    public static Int32 Get_Dir(Vector3 _vec0, Vector3 _vec1)
    {
        float _deg = THelper.AngleInDeg(_vec0, _vec1);

        int _dir = 0;
        if (_deg > 45 && _deg <= 135)
        {
            _dir = 6;
        }
        else if (_deg > 135 && _deg < 225)
        {
            _dir = 4;
        }
        else if (_deg > 225 && _deg < 315)
        {
            _dir = 2;
        }
        else
        {
            _dir = 0;
        }

        return _dir;
    }
    #endregion Get_Dir

    #region Remove_AD_Flag
    public static bool Remove_AD_Flag
    {
        get
        {
            return (Remove_AD_Flag0 || (Remove_AD_Time > UnixTimeNow()));
        }
    }
    #endregion Remove_AD_Flag

    #region GoogleMobileAds

    public const bool Unity_Ads_TestMode = false;

    public const string ANDROID_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	public const string ANDROID_INTERSTISIALS_AD_UNIT_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	public const string IOS_BANNERS_AD_UNIT_ID = "YOUR_IOS_BANNER_AD_UNIT_ID";
	public const string IOS_INTERSTISIALS_AD_UNIT_ID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	public const string AppID = "com.mivotec.PlayWordSudoku";
	public const string Unity_Ads_AppID = "YOUR_UNITY_ADS_GAME_ID";

public static int AD_Height
    {
        get
        {
            if (Remove_AD_Flag)
                return 0;

            float _height = 0;

            if (FAdMob_Banner != null && FAdMob_Banner.IsOnScreen && FAdMob_Banner.IsLoaded)
            {
                _height = FAdMob_Banner.height;
            }
            else
            {
                _height = 108;
            }

            return Mathf.RoundToInt(_height * 800 / Screen.width);
        }
    }

	private static GoogleMobileAdBanner FAdMob_Banner;
    private static float ShowBanner_Time;
    private static float ShowBanner_Delay_Time = (300f);

    #region OnInAppRequest
    private static void OnInAppRequest(string productId)
    {
        Debug.Log("In App Request for product Id: " + productId + " received");
        GoogleMobileAd.RecordInAppResolution(GADInAppResolution.VIEWED);
    }
    #endregion OnInAppRequest
    #region AdMob_Banner
    private static GoogleMobileAdBanner AdMob_Banner
    {
        get
        {
            // Start Get Ad Banner ID -----------------------------------------------------------------
            if (!GoogleMobileAd.IsInited)
            {
                GoogleMobileAd.Init();
                GoogleMobileAd.AddTestDevice(string.Empty);
                GoogleMobileAd.AddKeyword("game");
                GoogleMobileAd.TagForChildDirectedTreatment(false);

                // Set banner id
                GoogleMobileAd.SetBannersUnitID(THelper.ANDROID_BANNERS_AD_UNIT_ID, THelper.IOS_BANNERS_AD_UNIT_ID, string.Empty);

                GoogleMobileAd.SetInterstisialsUnitID(THelper.ANDROID_INTERSTISIALS_AD_UNIT_ID, THelper.IOS_INTERSTISIALS_AD_UNIT_ID, string.Empty);

                GoogleMobileAd.OnAdInAppRequest += OnInAppRequest;
            }

            if (FAdMob_Banner == null)
            {
                FAdMob_Banner = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
                FAdMob_Banner.OnLoadedAction += OnBannerLoadedAction;
                FAdMob_Banner.ShowOnLoad = false;
            }

            // End Get Ad Banner ID -----------------------------------------------------------------
            return FAdMob_Banner;
        }
    }
    #endregion AdMob_Banner

    #region Init_Admob_InterstitialAd
    // Init_Admob_InterstitialAd
    public static void Init_Admob_InterstitialAd()
    {
        // Start Get Ad Banner ID -----------------------------------------------------------------
#if UNITY_ANDROID
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
            GoogleMobileAd.AddKeyword("game");
            GoogleMobileAd.TagForChildDirectedTreatment(false);
            GoogleMobileAd.SetBannersUnitID(THelper.ANDROID_BANNERS_AD_UNIT_ID, THelper.IOS_BANNERS_AD_UNIT_ID, string.Empty);
            GoogleMobileAd.SetInterstisialsUnitID(THelper.ANDROID_INTERSTISIALS_AD_UNIT_ID, THelper.IOS_INTERSTISIALS_AD_UNIT_ID, string.Empty);
            GoogleMobileAd.OnAdInAppRequest += OnInAppRequest;

            GoogleMobileAd.LoadInterstitialAd();
        }

#else
		// too much interstitial
		return;
#endif

    }
    #endregion Init_Admob_InterstitialAd

    #region Show_Admob_InterstitialAd
    public static void Show_Admob_InterstitialAd(bool _immediately, bool _is_bonus)
    {
        if (!_is_bonus && THelper.Remove_AD_Flag)
            return;

        if (!_immediately)
        {
            if (ShowBanner_Time == 0)
            {
                ShowBanner_Time = Time.time;
            }

            if (Time.time - ShowBanner_Time < ShowBanner_Delay_Time)
            {
                return;
            }
        }

        ShowBanner_Time = Time.time;

        if (!Application.isEditor)
        {
            THelper.Init_Admob_InterstitialAd();
            GoogleMobileAd.ShowInterstitialAd();
            GoogleMobileAd.LoadInterstitialAd();
        }
    }
    #endregion Show_Admob_InterstitialAd

    // Refresh_AdMob_Banner
    private static float FRefresh_AdMob_Banner_Time;
    public static void Refresh_AdMob_Banner(float _t = 60)
    {
        if (FRefresh_AdMob_Banner_Time == 0)
        {
            FRefresh_AdMob_Banner_Time = Time.time;
        }
        if (Time.time - FRefresh_AdMob_Banner_Time < _t)
        {
            return;
        }

        FRefresh_AdMob_Banner_Time = Time.time;

        if (!Application.isEditor)
        {
            if (THelper.Remove_AD_Flag)
            {
                if (FAdMob_Banner != null && FAdMob_Banner.IsOnScreen)
                    FAdMob_Banner.Hide();
            }
            else
                THelper.AdMob_Banner.Refresh();
        }
    }

    #region Show_AdMob_Banner
    // Show_AdMob_Banner
    public static void Show_AdMob_Banner()
    {
        if (!Application.isEditor)
        {
            if (THelper.Remove_AD_Flag)
            {
                if (FAdMob_Banner != null && FAdMob_Banner.IsOnScreen)
                    FAdMob_Banner.Hide();
            }
            else
                THelper.AdMob_Banner.Show();
        }
    }
    #endregion Show_AdMob_Banner

    #region OnBannerLoadedAction
    private static void OnBannerLoadedAction(GoogleMobileAdBanner banner)
    {
        banner.OnLoadedAction -= OnBannerLoadedAction;

        banner.Show();
    }
	#endregion OnBannerLoadedAction

	#region Is_AdMob_Banner_Show
	// Is_AdMob_Banner_Show
	public static bool Is_AdMob_Banner_Show()
	{
		if (FAdMob_Banner == null || !FAdMob_Banner.IsOnScreen)
			return false;
		
		return true;
	}
	#endregion Is_AdMob_Banner_Show

	#region Hide_AdMob_Banner
	// Hide_AdMob_Banner
    public static void Hide_AdMob_Banner()
    {
        if (!Is_AdMob_Banner_Show())
            return;

		FAdMob_Banner.Hide();
    }
    #endregion Hide_AdMob_Banner

    #endregion GoogleMobileAds end

    #region RectTransformToScreenSpace
    // RectTransformToScreenSpace
    public static Rect RectTransformToScreenSpace(RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y , size.x, size.y);
        rect.x -= (transform.pivot.x * size.x);
        rect.y -= ((1.0f - transform.pivot.y) * size.y);
        return rect;
    }
    #endregion RectTransformToScreenSpace

    #region HtmlStringToColor
    // HtmlStringToColor
    public static Color HtmlStringToColor(string _str)
    {
	    Color col;
	    ColorUtility.TryParseHtmlString(_str, out col);
	    
	    return col;
    }
    #endregion HtmlStringToColor
}
