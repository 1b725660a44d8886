/*
 * Shows short pop-up messages one at a time. Show pauses music, plays a sound and starts a state
 * machine that slides the panel in from above the screen, holds it, slides it back out and hides
 * it. Next only records a pending state and delay; Update applies that state once the delay runs
 * down and drives each state's animation. Messages that arrive while one is visible wait in a
 * static queue. Hiden runs the finished message's callback and then takes one entry from that
 * queue each time it hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using System;


public class TMessage_Toast : MonoBehaviour
{
	/// <summary>
	/// Static so Add_Toast can queue messages before any instance exists; created on first use.
	/// </summary>
	private static Queue<TToast_Data> FToast_Queue = null;

	public class TToast_Data
	{
		public string Message = null;
		public Action Finish_callback = null;
		/// <summary>
		/// Total seconds on screen, including the one-second slide in and the one-second slide out.
		/// </summary>
		public float Display_time = 5;
	}

	public AudioClip Show_audioClip = null;

	private RectTransform FSelf_RectTransform = null;
	private Text Message_Text = null;


	private Image FSelf_Image = null;
	private Color FDefault_Color = Color.white;
	
	private Text[] FText_ary = null;
	private Color[] FText_Color_ary = null;
	private Image[] FImage_ary = null;
	private Color[] FImage_Color_ary = null;



	private static TMessage_Toast FInstance = null;
	public static TMessage_Toast Instance
	{
		get
		{
			if (FInstance == null)
			{
				GameObject _canvas = THelper.Get_GameObject("Canvas");
				FInstance = THelper.GetChild_Component<TMessage_Toast>(_canvas, "Message_Toast");
				if (FInstance == null)
				{
					TMessage_Toast _prefab = Resources.Load<TMessage_Toast>("Window/Message_Toast");
					FInstance = Instantiate(_prefab);
					FInstance.gameObject.transform.SetParent(_canvas.transform);
					FInstance.gameObject.transform.localScale = Vector3.one;
					// Starts hidden, so Add_Toast sees it inactive and shows the first message
					// directly.
					FInstance.gameObject.SetActive(false);
					FInstance.name = "Message_Toast";
				}
			}
			return FInstance;
		}
    
	}

	public static bool Is_Active
	{
		get {
			if (FInstance == null)
			{
				return false;
			}
			return FInstance.gameObject.activeSelf;
		}
	}

	public static void Off()
	{
		if (FInstance == null)
		{
			GameObject _canvas = THelper.Get_GameObject("Canvas");
			FInstance = THelper.GetChild_Component<TMessage_Toast>(_canvas, "Message_Toast");
			if (FInstance == null) return;
		}
		FInstance.gameObject.SetActive(false);
	}

	public static void Add_Toast(string _str, Action _finish_callback = null, float _display_time = 5.0f)
	{
		if (FToast_Queue == null)
		{
			FToast_Queue = new Queue<TToast_Data>();
		}
        // Instance creates the toast if needed; an inactive toast means nothing is showing, so the
        // message skips the queue.
        if (!Instance.gameObject.activeSelf)
		{
            
            Instance.Show(_str, _finish_callback, _display_time);
        }
        else
		{
            
            FToast_Queue.Enqueue(new TToast_Data()
			{
				Message = _str,
				Finish_callback = _finish_callback,
				Display_time = _display_time,
			});
		}
	}

	void Awake()
	{
		// Set here as well as in Instance so that a toast already in the scene registers itself;
		// OnDestroy clears it again.
		FInstance = this;

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        Message_Text = THelper.GetChild_Component<Text>(gameObject, "Message_Text", true);
        FSelf_RectTransform = GetComponent<RectTransform>();

        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Color_ary = new Color[FText_ary.Length];
        for (int i = 0; i < FText_Color_ary.Length; i++)
        {
            FText_Color_ary[i] = FText_ary[i].color;
        }
        FImage_ary = transform.GetComponentsInChildren<Image>();
        FImage_Color_ary = new Color[FImage_ary.Length];
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_Color_ary[i] = FImage_ary[i].color;
        }

    }

    // Use this for initialization
    private float FScreen_Rate = 1.0f;
    void Start ()
    {
        // Scale factor against a reference height of 1280: at a Screen.height of 1920 it is 1.5,
        // so the off-screen start y is 1920/2*1.5+240 = 1680.
        FScreen_Rate = Screen.height / 1280.0f;
    }

    void OnDestroy()
    {
        FInstance = null;
    }

    private enum TGameState
    {
        None,
        DisplayIn,
        Display,
        DisplayOut,
        Hiden,
    }

    TGameState FNext_GameState = TGameState.None;
	private TGameState FGameState = TGameState.None;
	private float FNext_Delay = 0.0f;
	private float FDisplay_Time = 0.0f;
	private float FToast_Time = 5.0f;
	
	Action FFinish_callback = null;

	/// <summary>
	/// Update applies the state once FNext_Delay reaches 0, at the earliest on the next frame.
	/// Passing None cancels at once by clearing both states.
	/// </summary>
	private void Next(TGameState _state, float delay=0.0f)
	{
		FNext_Delay = delay;
		FNext_GameState = _state;
		if (_state == TGameState.None) FGameState = TGameState.None;
	}

    // Update is called once per frame
    void Update ()
	{
		if (FNext_Delay > 0)
		{
			FNext_Delay -= Time.deltaTime;
			if (FNext_Delay < 0) FNext_Delay = 0;
		}

		// Entering a state sets up its timer. Display schedules DisplayOut after whatever time is
		// left once both one-second slides are counted: for 5 seconds that is 1 + 3 + 1, and for
		// any time up to 2 the hold is 0.
		if (FNext_Delay == 0 && FNext_GameState != TGameState.None)
		{
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;
			
			switch (FGameState)
			{
				case TGameState.DisplayIn:
					FDisplay_Time = 1.0f;
					break;
				case TGameState.Display:
					Next(TGameState.DisplayOut, Mathf.Max(FToast_Time - 2.0f, 0.0f));
					break;
				case TGameState.DisplayOut:
					FDisplay_Time = 1.0f;
					break;
				case TGameState.Hiden:
					// Music paused in Show resumes here, before the next queued message can pause
					// it again.
					THelper.UnpauseMusic ();
					Hiden ();
					break;
			}
		}

		switch (FGameState)
		{
			case TGameState.DisplayIn:
				if (FDisplay_Time > 0)
				{
					FDisplay_Time -= Time.deltaTime;
					if (FDisplay_Time < 0) { FDisplay_Time = 0; }

                    // easeOutBack drives the slide from above the screen to the center, while
                    // scale goes from 2 to 1 and alpha from 0 to full.
                    FSelf_RectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0, (Screen.height / 2 * FScreen_Rate) + 240), Vector2.zero, Mathfx.easeOutBack(0, 1, 1 - FDisplay_Time / 1.0f));
                    FSelf_RectTransform.transform.localScale = Vector3.one * Mathf.Lerp(2, 1, 1 - FDisplay_Time / 1.0f);


                    FaderColor(1 - FDisplay_Time / 1.0f);

                    if (FDisplay_Time == 0)
					{
						Next(TGameState.Display);
					}
				}
				break;
			case TGameState.Display:
				break;
			case TGameState.DisplayOut:
				if (FDisplay_Time > 0)
				{
					FDisplay_Time -= Time.deltaTime;
					if (FDisplay_Time < 0) { FDisplay_Time = 0; }

                    // The reverse of DisplayIn: easeInBack moves the panel back up off screen,
                    // scale goes from 1 to 2 and alpha goes from full to 0.
                    FSelf_RectTransform.anchoredPosition = Vector2.Lerp(Vector2.zero, new Vector2(0, (Screen.height / 2 * FScreen_Rate) + 240), Mathfx.easeInBack(0, 1, 1 - FDisplay_Time / 1.0f));
                    FSelf_RectTransform.transform.localScale = Vector3.one * Mathf.Lerp(1, 2, 1 - FDisplay_Time / 1.0f);

                    FaderColor(FDisplay_Time / 1.0f);

                    if (FDisplay_Time == 0)
					{
						Next(TGameState.Hiden);
					}
				}
				break;
		}
	}

    public void Show(string _str, Action _finish_callback = null, float _display_time = 5.0f)
	{
		// A second Show while a message is visible is queued instead of replacing the current
		// message.
		if (gameObject.activeSelf)
		{
            
			Add_Toast(_str, _finish_callback, _display_time);
			return;
		}
        FFinish_callback = _finish_callback;
		FToast_Time = _display_time;

		THelper.PauseMusic ();

		FDisplay_Time = 0f;
		Message_Text.text = _str;
		THelper.PlaySound (Show_audioClip);

        // Starts at the same off-screen point that the DisplayIn slide begins from.
        FSelf_RectTransform.anchoredPosition = new Vector3(0, (Screen.height / 2 * FScreen_Rate) + 240, 0);
        FSelf_RectTransform.SetAsLastSibling();
        gameObject.SetActive(true);

		Next(TGameState.DisplayIn);
	}

	public void Hiden()
	{
		// Deactivated before the callback, so a toast added from inside the callback is shown at
		// once instead of queued. The message dequeued right after is then queued behind it.
		gameObject.SetActive(false);

		if (FFinish_callback != null)
		{
			FFinish_callback();
		}
		if (FToast_Queue != null && FToast_Queue.Count > 0)
		{
			TToast_Data _data = FToast_Queue.Dequeue();
			Show(_data.Message, _data.Finish_callback, _data.Display_time);
		}
	}

    private void FaderColor(float _t)
    {
        Color _color;
        for (int i = 0; i < FText_ary.Length; i++)
        {
            _color = FText_ary[i].color;
            // Only alpha changes: it becomes t times the alpha captured in Awake, and the current
            // RGB is kept.
            _color.a = _t * FText_Color_ary[i].a;
            FText_ary[i].color = _color;
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            _color = FImage_ary[i].color;
            _color.a = _t * FImage_Color_ary[i].a;
            FImage_ary[i].color = _color;
        }

        // The root image is set from FDefault_Color last, which overrides its own entry in
        // FImage_ary.
        _color = FDefault_Color;
        _color.a = _t * FDefault_Color.a;
        FSelf_Image.color = _color;
    }
}
