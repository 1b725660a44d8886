/*
 * Runs the main level-select window, which owns the levels page. It wires its buttons to the exit
 * prompt, to an ad that grants free hints, to external links, and to the leaderboard and options
 * windows, which each open and close behind a 0.25-second fade. The static Instance finds the
 * window under the Canvas by name or builds it from a prefab, while Off and Is_Active only use an
 * object that already exists. Show fits the window below the ad banner, refreshes the page and
 * labels, and activates it. Update keeps the banner gap current and maps Escape to the exit
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TLevels_Window : MonoBehaviour
{
    private static TLevels_Window FInstance = null;

    private TLevels_Page FLevels_Page = null;
    private Button Exit_Button = null;
    public Button Hints_Button = null;
    public Text Hints_Button_Text = null;
    private Button Mivotec_Button = null;
    private Button Rank_Button = null;
    private Button Rate_Button = null;
    private Button Options_Button = null;
    private Image Rank_Image = null;
    private Text Rank_Image_Text = null;

    private TFlash_Image Free_Hits_Image = null;


    public static TLevels_Window Instance
    {
        get
        {
            if (FInstance == null)
            {
                // Looks for an existing child first; only when none is found is the prefab
                // instantiated under the Canvas at unit scale.
                GameObject _canvas = THelper.Get_GameObject("Canvas");
                FInstance = THelper.GetChild_Component<TLevels_Window>(_canvas, "Levels_Window");
                if (FInstance == null)
                {
                    TLevels_Window _prefab = Resources.Load<TLevels_Window>("Window/TLevels_Window");
                    FInstance = Instantiate(_prefab);
                    FInstance.gameObject.transform.SetParent(_canvas.transform);
                    FInstance.gameObject.transform.localScale = Vector3.one;
                    FInstance.name = "TLevels_Window";
                }
            }
            return FInstance;
        }
    }

    /// <summary>
    /// Reports false until some call has resolved the instance, even if the window already exists
    /// in the scene.
    /// </summary>
    public static bool Is_Active
    {
        get
        {
            if (FInstance == null)
            {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Unlike Instance, this never creates the window; when none is found it does nothing.
    /// </summary>
    public static void Off()
    {
        if (FInstance == null)
        {
            GameObject _canvas = THelper.Get_GameObject("Canvas");
            FInstance = THelper.GetChild_Component<TLevels_Window>(_canvas, "Levels_Window");
            if (FInstance == null) return;
        }
        FInstance.gameObject.SetActive(false);
    }

    void Awake()
    {
        FLevels_Page = THelper.GetChild_Component<TLevels_Page>(gameObject, "Levels_Page", true);
        Exit_Button = THelper.GetChild_Component<Button>(gameObject, "Exit_Button", true);
        Exit_Button.onClick.AddListener(delegate
        {
            // In the confirm dialog, OK fades the screen over one second into the "ExitGame" step
            // and Cancel just closes the dialog.
            TMessage_Window.Instance.Show(TText_Datas.Instance.Get_Menu_Text(17), TText_Datas.Instance.Get_Menu_Text(18),
                delegate        // OK CallBack
                {
                    TFader_Image.Instance.FaderIn(1.0f, "ExitGame");

                },
                TText_Datas.Instance.Get_Menu_Text(19),
                delegate                    // Cancel CallBack
                {
                    TMessage_Window.Instance.Hide();
                }
            );
        });
        Hints_Button = THelper.GetChild_Component<Button>(gameObject, "Hints_Button", true);
        Hints_Button.onClick.AddListener(delegate
        {
            // The free-hints marker is hidden on every press, whatever the ad outcome.
            Free_Hits_Image.Hide();

            // When the rewarded video can play, hints are granted only from its result callback.
            // Otherwise an interstitial is shown and Finished is passed straight in, so the grant
            // request is sent without a watched video.
            if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
            {
                UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
                options.resultCallback = Buy_Free_Hints_HandleShowResult;

                UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                THelper.Show_Admob_InterstitialAd(true, true);
                Buy_Free_Hints_HandleShowResult(UnityEngine.Advertisements.ShowResult.Finished);
            }
        });
        Hints_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Hints_Button_Text", true);
        Mivotec_Button = THelper.GetChild_Component<Button>(gameObject, "Mivotec_Button", true);
        Mivotec_Button.onClick.AddListener(delegate
        {
            Application.OpenURL("https://www.facebook.com/example-studio/");
        });
        Rank_Button = THelper.GetChild_Component<Button>(gameObject, "Rank_Button", true);
        Rank_Button.onClick.AddListener(delegate
        {
            // Fades to black, shows the leaderboard with a close callback, then fades back. The
            // close callback repeats the fade around turning the leaderboard off, so the swap
            // happens while the screen is covered.
            TFader_Image.Instance.FaderIn(0.25f, delegate
            {
                TLeaderBoard_Window.Instance.Show(delegate
                {
                    TFader_Image.Instance.FaderIn(0.25f, delegate
                    {
                        TLeaderBoard_Window.Off();
                        TFader_Image.Instance.FaderOut(0.25f);
                    });
                });
                TFader_Image.Instance.FaderOut(0.25f);
            });
        });
        Rate_Button = THelper.GetChild_Component<Button>(gameObject, "Rate_Button", true);
        Rate_Button.onClick.AddListener(delegate
        {
            Application.OpenURL("market://details?id=com.example.puzzlegame");
        });
        Options_Button = THelper.GetChild_Component<Button>(gameObject, "Options_Button", true);
        Options_Button.onClick.AddListener(delegate
        {
            TFader_Image.Instance.FaderIn(0.25f, delegate
            {
                TOptions_Window.Instance.Show(delegate
                {
                    TFader_Image.Instance.FaderIn(0.25f, delegate
                    {
                        // If the language changed, the text data is reloaded and this window is
                        // relabelled before the options window goes away.
                        if (TOptions_Window.Instance.Change_SystemLanguage)
                        {
                            TText_Datas.Instance.Init();
                            Update_Language();
                        }
                        TOptions_Window.Off();
                        TFader_Image.Instance.FaderOut(0.25f);
                    });
                });
                TFader_Image.Instance.FaderOut(0.25f);
            });
        });

        // The rank badge is the Image on the Rank_Button object itself; Update_Language sizes it
        // to fit its text.
        Rank_Image = THelper.GetChild_Component<Image>(gameObject, "Rank_Button", true);
        Rank_Image_Text = THelper.GetChild_Component<Text>(gameObject, "Rank_Image_Text", true);

        Free_Hits_Image = THelper.GetChild_Component<TFlash_Image>(gameObject, "Free_Hits_Image", true);
    }

    void Start()
    {

    }

    private float FAD_Height = 0;
    void Update()
    {
        // Escape acts as the exit button only when none of the listed overlay windows is active,
        // so it does not fire underneath a dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && !TMessage_Window.Is_Active && !TPlay_Save_Window.Is_Active &&
			!TLeaderBoard_Window.Is_Active && !TOptions_Window.Is_Active && !TStar_Score_Window.Is_Active && !TPause_Game_Window.Is_Active)
        {
            Exit_Button.onClick.Invoke();
        }
        // Re-anchors only when the banner height changes. The top edge then sits AD_Height units
        // below the parent's top, so a 100-unit banner leaves the window 100 units short at the
        // top.
        if (THelper.AD_Height != FAD_Height)
        {
            FAD_Height = THelper.AD_Height;
            RectTransform _rect = gameObject.GetComponent<RectTransform>();
            _rect.anchorMax = new Vector2(1.0f, 1.0f);
            _rect.anchorMin = new Vector2(0.0f, 0.0f);
            _rect.offsetMax = new Vector2(0.0f, -THelper.AD_Height);
            _rect.offsetMin = new Vector2(0.0f, 0.0f);
        }
    }

    public void Show()
    {
        // Recorded here so the next Update does not redo the same layout.
        FAD_Height = THelper.AD_Height;
        RectTransform _rect = gameObject.GetComponent<RectTransform>();
        _rect.anchorMax = new Vector2(1.0f, 1.0f);
        _rect.anchorMin = new Vector2(0.0f, 0.0f);
        _rect.offsetMax = new Vector2(0.0f, -THelper.AD_Height);
        _rect.offsetMin = new Vector2(0.0f, 0.0f);

		// Moves the window to the end of its parent's children so it draws above its siblings.
		transform.SetAsLastSibling ();

		FLevels_Page.Show ();

        Free_Hits_Image.Show(true);

        Update_Language();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void RefreshActiveCellViews()
    {
        FLevels_Page.RefreshActiveCellViews();
    }


    private void Update_Language()
    {
        // Menu text 22 is a format string. It is given the player's rank, or "--" when the player
        // has no leaderboard entry, and the leaderboard's total count.
        Rank_Image_Text.text = string.Format(TText_Datas.Instance.Get_Menu_Text(22), 
            (TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data != null) ? THelper.Print_Rank(TLeaderBoard_Datas.Instance.Owner_LeaderBoard_User_Data.Idx, false) : "--",
            TLeaderBoard_Datas.Instance.Total_CC);
        Instance.Hints_Button_Text.text = string.Format("{0}", TUsers.Instance.Hints);
        // The badge width follows the text's preferred width so it fits the rank string; its
        // height stays 40.
        Rank_Image.rectTransform.sizeDelta = new Vector2(Rank_Image_Text.preferredWidth, 40.0f);
    }

    private void Buy_Free_Hints_HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            // Only Finished requests the item; Skipped and Failed grant nothing.
            case UnityEngine.Advertisements.ShowResult.Finished:
                TTitle_Client.Instance.Req_Buy_Item("Free_Hints", 0);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                break;
        }
    }

}
