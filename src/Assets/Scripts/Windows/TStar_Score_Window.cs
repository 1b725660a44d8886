/*
 * A result window shown after a level. It pops in, reveals up to three stars one after another
 * while counting them onto a previous total, and requests a leaderboard update, showing and
 * speaking the rank when the reply arrives. Show resets all state, disables the buttons and starts
 * the star timers; Update then advances the star, button-delay and speed-line timers every frame.
 * The buttons become usable only after the Ret_Update_LeaderBoard event sets a 3 s delay and that
 * delay runs out, at which point an interstitial ad is requested. Each button runs its callback
 * and then hides the window with a shrink-out tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class TStar_Score_Window : MonoBehaviour {
	static TStar_Score_Window FInstance;
	RectTransform FSelf_RectTransform;
	
	/// <summary>
	/// Each star scales in over 0.5 s, successive stars start 0.5 s apart, and the buttons unlock 3
	/// s after the leaderboard reply.
	/// </summary>
	const float STAR_DISP_TIME = 0.5f;
	const float STAR_DISP_DELAY_TIME = 0.5f;
	const float DISP_DELAY_TIME = 3f;

	/// <summary> Back button. </summary>
	Button Back_Button;
	/// <summary> Retry button. </summary>
	Button Retry_Button;
	/// <summary> Next button. </summary>
	Button Next_Button;
	/// <summary> Back_Button_Text </summary>
	Text Back_Button_Text;
	/// <summary> Retry_Button_Text </summary>
	Text Retry_Button_Text;
	/// <summary> Next_Button_Text </summary>
	Text Next_Button_Text;
	/// <summary> Star_Image_ary </summary>
	Image[] Star_Image_ary = new Image[3];
	/// <summary> Old_Stars_Text </summary>
	Text Old_Stars_Text;
	/// <summary> Rank_Image_Text </summary>
	Text Rank_Image_Text;
	/// <summary> Play_Time_Text </summary>
	Text Play_Time_Text;
	/// <summary> SpeedLine_Image </summary>
	Image SpeedLine_Image;
	/// <summary> Star_AudioClip </summary>
	public AudioClip Star_AudioClip;
	/// <summary> Winner_AudioClip </summary>
	public AudioClip Winner_AudioClip;

	/// <summary> Back callback. </summary>
    System.Action FBack_callback;
	/// <summary> Retry callback. </summary>
    System.Action FRetry_callback;
	/// <summary> Next callback. </summary>
    System.Action FNext_callback;
	
	/// <summary>
	/// Per star, these hold the remaining scale-in time and the remaining wait before it starts; a
	/// star is done when its scale-in time reaches 0.
	/// </summary>
	float[] Star_Time_ary = new float[3];
	float[] Star_Delay_Time_ary = new float[3];
	bool FDisp_Star_Flag;
	float FButton_Delay_Time;
	/// <summary>
	/// The star total shown as "xN": it starts at the previous total and grows by one as each star
	/// appears.
	/// </summary>
	int FOld_Stars;
	bool FUpdate_LeaderBoard_Flag;



	public TStar_Score_Window()
	{
	}
	
	/// <summary>
	/// For the speed-line fade, FColor_Time1 counts down from FColor_Time0 and alpha is 1 minus
	/// remaining over total.
	/// </summary>
	float FColor_Time0 = 1f;
	float FColor_Time1 = 1f;

	#region UNITY
	public static TStar_Score_Window Instance {
		get {
			if (FInstance == null) {
				GameObject _objCanvas = THelper.Get_GameObject("Canvas", true);
				FInstance = THelper.GetChild_Component<TStar_Score_Window>(_objCanvas, "Star_Score_Window", false);
				if (FInstance == null) {
					TStar_Score_Window _prefabs = Resources.Load<TStar_Score_Window> ("Window/Star_Score_Window");
					FInstance = Instantiate (_prefabs);
					FInstance.gameObject.transform.SetParent (_objCanvas.transform);
					FInstance.gameObject.transform.localScale = Vector3.one;
					FInstance.name = "Star_Score_Window";
				}
			}
			return FInstance;
		}
	}

	public static bool Is_Active {
		get {
			if (FInstance == null)
				return false;
			return FInstance.gameObject.activeSelf;
		}
	}
	
	public static void Off () {

		if (FInstance == null) {
			GameObject _objCanvas = THelper.Get_GameObject("Canvas", true);
			FInstance = THelper.GetChild_Component<TStar_Score_Window>(_objCanvas, "Star_Score_Window", false);
			if (FInstance == null) {
				return;
			}
		}
		FInstance.gameObject.SetActive(false);
	}
	
	void Awake ()
	{
		FSelf_RectTransform = GetComponent<RectTransform>();
		
		Back_Button = THelper.GetChild_Component<Button>(gameObject, "Back_Button", true);
		Back_Button.onClick.AddListener( () => {
			if (FBack_callback != null) FBack_callback();
			Hide();
		} );

		Retry_Button = THelper.GetChild_Component<Button>(gameObject, "Retry_Button", true);
		Retry_Button.onClick.AddListener( () => {
			if (FRetry_callback != null) FRetry_callback();
			Hide();
		} );

		Next_Button = THelper.GetChild_Component<Button>(gameObject, "Next_Button", true);
		Next_Button.onClick.AddListener( () => {
			if (FNext_callback != null) FNext_callback();
			Hide();
		} );
		
		Back_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Back_Button_Text", true);
		Retry_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Retry_Button_Text", true);
		Next_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Next_Button_Text", true);
		
		Star_Image_ary[0] = THelper.GetChild_Component<Image>(gameObject, "Star0", true);
		Star_Image_ary[1] = THelper.GetChild_Component<Image>(gameObject, "Star1", true);
		Star_Image_ary[2] = THelper.GetChild_Component<Image>(gameObject, "Star2", true);
		Old_Stars_Text = THelper.GetChild_Component<Text>(gameObject, "Old_Stars_Text", true);
		Rank_Image_Text = THelper.GetChild_Component<Text>(gameObject, "Rank_Image_Text", true);
		Play_Time_Text = THelper.GetChild_Component<Text>(gameObject, "Play_Time_Text", true);

		SpeedLine_Image = THelper.GetChild_Component<Image>(gameObject, "SpeedLine_Image", true);
	}
	
	public void OnDestroy ()
	{
		// Matches the subscription in Start, so the static event stops calling a destroyed window.
		TEventArgs.OnEventArgs -= new TEventArgs.OnEventArgsHandler(OnEventArgs);
		FInstance = null;
	}
	
	void Start ()
	{
		TEventArgs.OnEventArgs += new TEventArgs.OnEventArgsHandler(OnEventArgs);
	}

	void OnEventArgs (TEventArgs e)
	{
		switch (e.ID) {
		case TEventArgs.IDs.Ret_Update_LeaderBoard :
			// Menu text 35 is a format string given Total_CC and the owner's zero-based Idx plus
			// one, so Idx 0 shows as 1.
			string _text = string.Format ( TText_Datas.Instance.Get_Menu_Text(35), TLeaderBoard_Datas.Instance.Total_CC, TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data.Idx+1 );
			Rank_Image_Text.text = _text;
			// Picks a zh-CN voice when the language folder is zh_CN and a zh-TW voice for every
			// other folder.
			Crosstales.RTVoice.Speaker.SpeakNative (_text, Crosstales.RTVoice.Speaker.VoiceForCulture (TGameData.Instance.LanguageFolder == "zh_CN" ? "zh-CN" : "zh-TW"), 1.0f, THelper.Sound_Volume);
			
			// Starts the countdown that enables the buttons; until this event arrives, they stay
			// disabled.
			FButton_Delay_Time = DISP_DELAY_TIME;
			break;
		}
	}

	void Update ()
	{
		// ESC キー
		if (Input.GetKeyDown (KeyCode.Escape) && Next_Button.interactable) {
			Next_Button.onClick.Invoke();
			return;
		}
		
		if (FDisp_Star_Flag) {
			float 		_t;
			bool _finish = true;
			
			// Stars tick in parallel, each against its own delay: with delays of 0.25, 0.75 and
			// 1.25 s, they start at roughly those times after Show.
			for (int i = 0; i < Star_Image_ary.Length; i++) {
				if (!Star_Image_ary [i].gameObject.activeSelf)
					continue;
				
				// A star whose scale-in time is 0 is finished; inactive stars are skipped too, so
				// with no stars the loop finishes on the first frame.
				if (Star_Time_ary [i] == 0)
					continue;
				
				_finish = false;
				
				if (Star_Delay_Time_ary[i] > 0) {
					Star_Delay_Time_ary[i] -= Time.deltaTime;
					if (Star_Delay_Time_ary[i] < 0) {
						Star_Delay_Time_ary[i] = 0;
					}
					// The sound and count increment happen once, on the frame the delay reaches 0;
					// the scale-in starts on the next frame.
					if (Star_Delay_Time_ary[i] == 0) {
						THelper.PlaySound (Star_AudioClip);
						FOld_Stars ++;
						Old_Stars_Text.text = "x" + FOld_Stars.ToString ();

					}
				}
				else {
					Star_Time_ary [i] -= Time.deltaTime;
					if (Star_Time_ary [i] < 0) {
						Star_Time_ary [i] = 0;
						
					}
					// t runs from 0 to 1 over STAR_DISP_TIME: with 0.25 s left, t = 0.5.
					_t = 1.0f - (Star_Time_ary [i] / STAR_DISP_TIME);
					Star_Image_ary [i].transform.localScale = Vector3.one * Mathfx.easeOutElastic (0f, 1f, _t);
				}
				
			}
			
			// Runs once, when all shown stars are fully scaled.
			if (_finish) {
				TFX_Camera.Instance.Display_Confetti_FX (true);
				TPlay_Game_Window.Instance.Hide_Words_Button ();
				FDisp_Star_Flag = false;
				THelper.PlayMusic ("Bgm/Waiting", 2f, 2f, true);
			}
		}
		if (FButton_Delay_Time > 0) {
			FButton_Delay_Time -= Time.deltaTime;
			if (FButton_Delay_Time < 0) {
				FButton_Delay_Time = 0;
			}
			// Clamping to exactly 0 makes this enabling block run on one frame only.
			if (FButton_Delay_Time == 0) {
				Back_Button.interactable = true;
				Retry_Button.interactable = true;
				Next_Button.interactable = true;
				THelper.Show_Admob_InterstitialAd (true, true);
			}
		}

		if (FColor_Time1 > 0) {
			FColor_Time1 -= Time.deltaTime;
			if (FColor_Time1 < 0) {
				FColor_Time1 = 0;
			}
			SpeedLine_Image.color = new Color(1, 1, 1, 1-(FColor_Time1/FColor_Time0));
		}
	}
	#endregion

	public void Show (int _level, int _star, float _play_time, int _old_stars, System.Action _back_callback, System.Action _retry_callback, System.Action _next_callback)
	{
		FColor_Time0 = FColor_Time1 = 1f;

		THelper.PlaySound (Winner_AudioClip);
		
		// Clearing the delay keeps a countdown left from an earlier display from enabling the new
		// buttons early.
		FButton_Delay_Time = 0;
		Back_Button.interactable = false;
		Retry_Button.interactable = false;
		Next_Button.interactable = false;

		Rank_Image_Text.text = TText_Datas.Instance.Get_Menu_Text(36);

		// The reply arrives as the Ret_Update_LeaderBoard event handled in OnEventArgs.
		TTitle_Client.Instance.Req_Update_LeaderBoard(_level, _star, _play_time);

		FOld_Stars = _old_stars;
		Play_Time_Text.text = TPlay_Game_Window.Instance.Print_Timer (_play_time, 40, false);
		Old_Stars_Text.text = "x" + FOld_Stars.ToString ();
		Rank_Image_Text.text = string.Empty;
		for (int i = 0; i < Star_Image_ary.Length; i++) {
			// Stars at an index below _star are shown, so _star = 2 shows Star0 and Star1; all
			// start at scale 0.
			Star_Image_ary[i].gameObject.SetActive (_star > i);
			Star_Image_ary[i].gameObject.transform.localScale = Vector3.one * 0;
			Star_Delay_Time_ary[i] = i * STAR_DISP_DELAY_TIME  + 0.25f;
			Star_Time_ary[i] = STAR_DISP_TIME;
		}
		FDisp_Star_Flag = true;

		FBack_callback = _back_callback;
		FRetry_callback = _retry_callback;
		FNext_callback = _next_callback;

		FSelf_RectTransform.anchorMax = new Vector2(1, 1);
		FSelf_RectTransform.anchorMin = new Vector2(0, 0);
		FSelf_RectTransform.offsetMax = new Vector2(0, 0);
		FSelf_RectTransform.offsetMin = new Vector2(0, 0);

		SpeedLine_Image.color = new Color(1, 1, 1, 0);
		
		Back_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(32);
		Retry_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(33);
		Next_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(34);
		
		// The entry tween plays only when the window was hidden; if it is already shown, the
		// content resets without animation.
		if (!gameObject.activeSelf) {
			
			LeanTween.alpha (FSelf_RectTransform, 0f, 0f);
			LeanTween.alpha (FSelf_RectTransform, 1f, 0.5f);
			
			gameObject.transform.localScale = Vector3.one * 2.0f;
			LeanTween.scale (FSelf_RectTransform, Vector3.one * 1f, 0.5f).setEaseOutElastic ();
			gameObject.SetActive (true);
			
		}
		
		FSelf_RectTransform.SetAsLastSibling();
		
	}
	
	public void Hide ()
	{
		if (!gameObject.activeSelf)
			return;
		
		TFX_Camera.Instance.Display_Confetti_FX (false);
		
		// Deactivation waits for the 0.25 s tween, so Is_Active stays true until the tween
		// completes.
		LeanTween.alpha (FSelf_RectTransform, 0f, 0.25f).setOnComplete ( () =>
		{
			gameObject.SetActive (false);
		}
		);
		LeanTween.scale (FSelf_RectTransform, Vector3.one * 2.0f, 0.25f);
	}

}
