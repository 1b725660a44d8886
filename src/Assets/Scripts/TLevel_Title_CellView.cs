/*
 * A scroller cell for the level list's title row: clicking it makes its data the page's selected
 * item, and its play button forwards to the title manager. SetData stores the data and calls
 * Update_Data with the fade flag. Update_Data picks the play sprite, flash state and label from
 * whether a saved game exists, and with the flag it turns every text and image black. Update then
 * eases those colors back to the ones captured in Awake over 0.25 seconds. RefreshCellView, which
 * the scroller calls on refresh, repeats Update_Data without the fade.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TLevel_Title_CellView : EnhancedScrollerCellView
{
    public static float CellViewSize = 480;
    /// <summary>
    /// Seconds left in the fade from black; 0 means idle, and Update only does work while it is
    /// above 0.
    /// </summary>
    private float FFader_Time = 0;

    private Image FSelf_Image = null;
    private Button FSelf_Button = null;
    private Color FDefault_Color = Color.white;

    private Text[] FText_ary = null;
    private Color[] FText_Color_ary = null;
    private Image[] FImage_ary = null;
    private Color[] FImage_Color_ary = null;

    public Sprite[] Play_Sprite_ary;
    private Button Play_Game_Button = null;
    private Image Play_Game_Image = null;
    private Text Play_Game_Button_Text = null;

	private bool FSave_Game = false;

    private TLevel_Title_CellView_Data FData = null;


	// Use this for initialization
	void Awake ()
    {
        cellIdentifier = "TLevel_Title_CellView";

        FSelf_Button = GetComponent<Button>();
        // Setting Select_Data makes the page refresh its active cells, so this cell's
        // RefreshCellView runs again right after the click.
        FSelf_Button.onClick.AddListener(delegate
        {
            TLevels_Page.Select_Data = FData;
        });

        FSelf_Image = GetComponent<Image>();
        
        FDefault_Color = FSelf_Image.color;

        // GetComponentsInChildren includes this object's own components, so FSelf_Image is also in
        // FImage_ary; the colors captured here are what FaderColor fades back to.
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

        Play_Game_Button = THelper.GetChild_Component<Button>(gameObject, "Play_Game_Button", true);
        Play_Game_Button.onClick.AddListener(delegate
        {
            TTitle_Manger.Instance.OnClick_Play_Button();
        });
        Play_Game_Image = THelper.GetChild_Component<Image>(gameObject, "Play_Game_Image", true);
        Play_Game_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Play_Game_Button_Text", true);
    }

    void Start()
    {
        TEventArgs.OnEventArgs += new TEventArgs.OnEventArgsHandler(OnEventArgs);
    }

    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= new TEventArgs.OnEventArgsHandler(OnEventArgs);
    }

	// Update is called once per frame
	void Update ()
    {
        if (FFader_Time > 0)
        {
            FFader_Time -= Time.deltaTime;
            // Clamped so the last call passes exactly 0 and every color lands back on its stored
            // value.
            if (FFader_Time < 0)
            {
                FFader_Time = 0;
            }
            
            FaderColor(FFader_Time);
        }
	}

    private bool Is_Selected()
    {
        return (TLevels_Page.Select_Data == FData);
    }

    public void Update_Background()
    {
        // Multiplying a Color by a float scales alpha too: unselected gives (0.75, 0.75, 0.75,
        // 0.75), selected gives plain white.
        FDefault_Color = Color.white * (Is_Selected() ? 1.0f : 0.75f);
        FSelf_Image.color = FDefault_Color;
    }

    private void FaderColor(float _t)
    {
        // Maps the 0.25-to-0 countdown onto 1-to-0: with 0.1 seconds left t is 0.4, so each color
        // sits 40% of the way to black.
        _t /= 0.25f;
        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }
        // Runs after the image loop so the root image, which that loop also set, ends at
        // FDefault_Color rather than at its Awake color.
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t);
    }
    private void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_LeaderBoard_Data:
                break;
        }
    }

	public void Update_Data(bool _fader_flag = false)
    {
		FSave_Game = TTitle_Manger.Instance.Is_Have_SaveGame ();
		if (FSave_Game) {
			Play_Game_Image.GetComponent<TFlash_Image> ().Show (true);
			Play_Game_Button_Text.GetComponent<TFlash_Text> ().Show (true);
			// Play_Sprite_ary needs at least two entries: index 1 is used when a save exists and
			// index 0 otherwise.
			Play_Game_Image.sprite = Play_Sprite_ary [1];
			Play_Game_Button_Text.text = TText_Datas.Instance.Get_Menu_Text (21);
		} else {
			Play_Game_Image.sprite = Play_Sprite_ary [0];
			Play_Game_Image.GetComponent<TFlash_Image> ().Show (false);
			Play_Game_Button_Text.GetComponent<TFlash_Text> ().Show (false);
			Play_Game_Button_Text.text = TText_Datas.Instance.Get_Menu_Text (20);
		}

		if (_fader_flag)
        {
            // Applied at once so the cell is fully black this frame, not one frame later.
            FFader_Time = 0.25f;
            FaderColor(FFader_Time);
        }
    }

    public void SetData(TLevel_Title_CellView_Data _data)
    {
        FData = _data;
        Update_Data(true);
    }

    public override void RefreshCellView()
    {
        Debug.Log("RefreshCellView!!!");
        Update_Data();
    }
}
