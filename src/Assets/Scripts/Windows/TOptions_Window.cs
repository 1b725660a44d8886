/*
 * Drives the settings panel: player ID, nickname, account binding label, profile picture, music
 * and sound mute toggles with volume sliders, country flag and a choice between Traditional and
 * Simplified Chinese. Awake finds each child control by name and wires listeners that write
 * straight into THelper, TGameData, TUsers and TClient, so each change applies as soon as it is
 * made, not when the panel closes. Show fills the controls from the current owner and from
 * THelper. It also records the language in effect so Change_SystemLanguage can report a switch
 * later, and it re-attaches the slider listeners only after setting the slider values. Tapping the
 * profile picture subscribes to AndroidCamera's pick event, and the handler unsubscribes itself
 * when the result arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TOptions_Window:MonoBehaviour {
    private static TOptions_Window FInstance;

    #region 元件區

    private Button                              Cancel_Button;
    private Text                                Cancel_Button_Text;

    public AudioClip                            Show_AudioClip;
    public AudioClip                            Press_AudioClip;

    private Text                                ID_Text;
    private InputField                          NickName_InputField;
    private TProFile_Image                      ProFile_Image;
    private Button                              ProFile_Image_Button;
    private Button                              Sound_Button;
    private Image                               Sound_Disabled_Image;
    private Slider                              Sound_Slider;
    private Button                              Music_Button;
    private Image                               Music_Disabled_Image;
    private Slider                              Music_Slider;
    private Text                                NickName_Label_Text;
    private Text                                Binding_Text;

    private TFlag_Image                         Flag_Image;

    private Button                              zh_TW_Button;
    private Button                              zh_CN_Button;
    private Text                                zh_TW_Button_Text;
    private Text                                zh_CN_Button_Text;

    #endregion
    public static TOptions_Window               Instance {
        get {
            if(FInstance==null) {
                GameObject canvas=THelper.Get_GameObject("Canvas", true);
                FInstance=THelper.GetChild_Component<TOptions_Window>( canvas, "Options_Window", false );
            }
            return FInstance;
        }
    }

    public static bool Is_Active {
        get {
            if(FInstance==null) {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    public static void                          Off() {
        if(FInstance==null) {
            GameObject canvas=THelper.Get_GameObject("Canvas", true);
            FInstance=THelper.GetChild_Component<TOptions_Window>(canvas, "Options_Window", false);
            if(FInstance==null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    void Awake() {
        // Only takes the static slot when no instance is cached yet.
        if(FInstance==null) {
            FInstance=this;
        }
            
        // 關閉按鈕
        Cancel_Button=THelper.GetChild_Component<Button>( gameObject, "Cancel_Button", true );
        // This only runs the close callback; the panel stays visible unless the callback hides it,
        // for example through Hiden or Off.
        Cancel_Button.onClick.AddListener(()=> {
            if(FClose_callback!=null) FClose_callback();
        });

        // 音樂
        Music_Button=THelper.GetChild_Component<Button>( gameObject, "Music_Button", true );
        Music_Disabled_Image=THelper.GetChild_Component<Image>( gameObject, "Music_Disabled_Image", true );
        Music_Slider=THelper.GetChild_Component<Slider>( gameObject, "Music_Slider", true );

        // 音效
        Sound_Button=THelper.GetChild_Component<Button>( gameObject, "Sound_Button", true );
        Sound_Disabled_Image=THelper.GetChild_Component<Image>( gameObject, "Sound_Disabled_Image", true );
        Sound_Slider=THelper.GetChild_Component<Slider>( gameObject, "Sound_Slider", true );

        ID_Text=THelper.GetChild_Component<Text>( gameObject, "ID_Text", true );

        ProFile_Image=THelper.GetChild_Component<TProFile_Image>( gameObject, "ProFile_Image", true );
        ProFile_Image_Button=ProFile_Image.GetComponent<Button>();
        // The handler is added on each tap and removed in OnImagePicked once a result comes back,
        // whether it succeeded or not.
        ProFile_Image_Button.onClick.AddListener(()=> {
            AndroidCamera.Instance.OnImagePicked += OnImagePicked;
            AndroidCamera.Instance.GetImageFromGallery();
        });

        NickName_Label_Text=THelper.GetChild_Component<Text>( gameObject, "NickName_Label_Text", true );
        Binding_Text=THelper.GetChild_Component<Text>( gameObject, "Binding_Text", true );

        NickName_InputField=THelper.GetChild_Component<InputField>( gameObject, "NickName_InputField", true );
        // Runs when editing ends. An empty entry is ignored, so the nickname cannot be cleared
        // here; a non-empty one is stored on the owner first and then passed to
        // TClient.Req_Update_ProFile.
        NickName_InputField.onEndEdit.AddListener((string _value)=> {
            // 暱稱
            if(!string.IsNullOrEmpty(_value)) {
                TUsers.Instance.Owner.NickName=_value;
                TClient.Instance.Req_Update_ProFile( TUsers.Instance.Owner.NickName, 0, null );
            }
        });

        // 音樂控制
        Music_Button.onClick.AddListener(()=> {
            // 音樂
            THelper.Music_Flag=!THelper.Music_Flag;
            // The disabled overlay shows the inverse of the flag, and THelper.Music_Volume is sent
            // to MusicManager at once, with 0 as the second argument.
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume( THelper.Music_Volume, 0 );
        });

        // 音效控制
        Sound_Button.onClick.AddListener(()=> {
            // 音效
            THelper.Sound_Flag=!THelper.Sound_Flag;
            // The sound toggle only flips the flag and the overlay; unlike the music toggle, it
            // sends no volume anywhere.
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        });

        Flag_Image=THelper.GetChild_Component<TFlag_Image>( gameObject, "Flag_Image", true );

        // 繁中
        zh_TW_Button=THelper.GetChild_Component<Button>( gameObject, "zh_TW_Button", true );
        // Each language button sets TGameData's language at once and recolours both labels; the
        // language that Show captured lets callers detect the change.
        zh_TW_Button.onClick.AddListener(()=> {
            THelper.PlaySound( Press_AudioClip );
            TGameData.Instance.systemLanguage=SystemLanguage.ChineseTraditional;
            Update_Language_Button();
        });
        // 簡中
        zh_CN_Button=THelper.GetChild_Component<Button>( gameObject, "zh_CN_Button", true );
        zh_CN_Button.onClick.AddListener(()=> {
            THelper.PlaySound( Press_AudioClip );
            TGameData.Instance.systemLanguage=SystemLanguage.ChineseSimplified;
            Update_Language_Button();
        });
        zh_TW_Button_Text=THelper.GetChild_Component<Text>( gameObject, "zh_TW_Button_Text", true );
        zh_CN_Button_Text=THelper.GetChild_Component<Text>( gameObject, "zh_CN_Button_Text", true );

        Cancel_Button_Text=THelper.GetChild_Component<Text>( gameObject, "Cancel_Button_Text", true );
    }

    void OnDestroy() {
        FInstance=null;
    }

    public void Update_Language_Button() {
        // The selected language's label is white and the other is grey; any other language leaves
        // both grey.
        zh_TW_Button_Text.color=TGameData.Instance.systemLanguage==SystemLanguage.ChineseTraditional?Color.white:Color.gray;
        zh_CN_Button_Text.color=TGameData.Instance.systemLanguage==SystemLanguage.ChineseSimplified?Color.white:Color.gray;
    }

    void Start() {
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Cancel_Button.onClick.Invoke();
        }
    }

    private System.Action                       FClose_callback;

    public void Show( System.Action _close_callback=null ) {
        // Stored on every call, so a null argument clears any earlier close callback.
        FClose_callback=_close_callback;
        THelper.PlaySound( Show_AudioClip );

        RectTransform rt=this.gameObject.GetComponent<RectTransform>();
        rt.anchorMax=new Vector2(1,1);
        rt.anchorMin=new Vector2(0,0);
        rt.offsetMax=new Vector2(0,-THelper.AD_Height);
        rt.offsetMin=new Vector2(0,0);

        this.gameObject.SetActive(true);
        transform.SetAsLastSibling();

        // Captured each time the panel opens; Change_SystemLanguage compares against this value.
        FDefault_SystemLanguage=TGameData.Instance.systemLanguage;

        TUser owner=TUsers.Instance.Owner;
        if(owner!=null) {
            ID_Text.text=string.Format("{0}", owner.Id);
            NickName_InputField.text=owner.NickName;
            NickName_InputField.interactable=true;
            // Any binding value other than the three known constants is shown as Guest.
            switch(TClient.Instance.Binding_Account) {
                case TClient.GOOGLEPLAYER:
                    Binding_Text.text="Google";
                    break;
                case TClient.FACEBOOKPLAYER:
                    Binding_Text.text="FaceBook";
                    break;
                case TClient.APPLEPLAYER:
                    Binding_Text.text="Apple";
                    break;
                default:
                    Binding_Text.text="Guest";
                    break;
            }
            ProFile_Image.Show( owner.Image_Url );
        } else {
            ID_Text.text=string.Empty;
            NickName_InputField.text=string.Empty;
            NickName_InputField.interactable=false;
            Binding_Text.text=string.Empty;
        }

        Cancel_Button_Text.text="Close";

        Update_Language_Button();

        // 移除監聽
        Music_Slider.onValueChanged.RemoveAllListeners();
        Sound_Slider.onValueChanged.RemoveAllListeners();

        // 更新音樂關閉按鈕
        Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
        Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);

        // 音樂、音效聲量(滑桿)
        Music_Slider.value=THelper.Music_Silder_Volume;
        Sound_Slider.value=THelper.Sound_Silder_Volume;

        Music_Slider.onValueChanged.AddListener((float a)=> {
            this.SliderOnValueChanged(Music_Slider);
        });
        Sound_Slider.onValueChanged.AddListener((float a)=> {
            this.SliderOnValueChanged(Sound_Slider);
        });

        if(TUsers.Instance.Owner!=null) {
            Flag_Image.Country_Code=TUsers.Instance.Owner.Country;
        }
    }


    private SystemLanguage                      FDefault_SystemLanguage;

    /// <summary>
    /// True when the current language differs from the one in effect when Show was last called.
    /// </summary>
    public bool Change_SystemLanguage {
        get {
            return !(FDefault_SystemLanguage==TGameData.Instance.systemLanguage);
        }
    }

    public void Hiden() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moving a slider to a new value also unmutes that channel by setting its flag to true. The
    /// check must run before the new value is saved into THelper, because afterwards the two values
    /// are equal. The overlay is then updated, and for music the volume is sent to MusicManager.
    /// </summary>
    private void SliderOnValueChanged( UnityEngine.Object obj ) {
        if(obj==this.Music_Slider) {
            if(Music_Slider.value!=THelper.Music_Silder_Volume) {
                THelper.Music_Flag=true;
            }
            THelper.Music_Silder_Volume=Music_Slider.value;
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume( THelper.Music_Volume, 0 );
        } else
        if(obj==this.Sound_Slider) {
            if(Sound_Slider.value!=THelper.Sound_Silder_Volume) {
                THelper.Sound_Flag=true;
            }
            THelper.Sound_Silder_Volume=Sound_Slider.value;
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        }
    }

    /// <summary>
    /// Scales the source by the larger of the two ratios so it covers the target, then samples the
    /// centred window bilinearly. Example: 256x128 into 128x128 gives ratios 0.5 and 1.0; 1.0 is
    /// chosen, the new size is 256x128 and the x offset is 64, so u runs from 0.25 to just under
    /// 0.75, a centre crop.
    /// </summary>
    private Texture2D ClipTexture( Texture2D source, float canv_w, float canv_h ) {
        float source_w = source.width;
        float source_h = source.height;

        float w_ratio = canv_w / source_w;
        float h_ratio = canv_h / source_h;

        float large_ratio = w_ratio > h_ratio ? w_ratio : h_ratio;
        float new_w = source_w * large_ratio;
        float new_h = source_h * large_ratio;
        float new_x = (new_w - canv_w) / 2;
        float new_y = (new_h - canv_h) / 2;

        // Pixels written one by one with SetPixel take effect only after Apply; the false argument
        // creates the texture without mipmaps.
        Texture2D result=new Texture2D( (int)canv_w, (int)canv_h, TextureFormat.RGBA32, false );
        for(int y=0;y < result.height;y++) {
            for(int x=0;x < result.width;x++) {
                Color temp_color=source.GetPixelBilinear( (new_x+x)/new_w, (new_y+y)/new_h );
                result.SetPixel( x, y, temp_color );
            }
        }
        result.Apply();

        return result;
    }

    private void OnImagePicked( AndroidImagePickResult result ) {
        if(result.IsSucceeded) {
            Image image=ProFile_Image.GetComponent<Image>();

            Texture2D temp_texture=ClipTexture( result.Image, 128, 128 );
            Vector2 image_size=new Vector2( temp_texture.width, temp_texture.height );
            // The sprite covers the whole 128x128 texture, with a centred pivot at 100 pixels per
            // unit.
            image.sprite=Sprite.Create( temp_texture, new Rect( 0, 0, image_size.x, image_size.y ), new Vector2( 0.5f, 0.5f ), 100 );

            // 大頭貼
            TClient.Instance.Req_Update_ProFile( TUsers.Instance.Owner.NickName, 0, ProFile_Image.Image_Bytes );
        } else {
        }
        // Unsubscribing on every outcome means the next tap does not register a second copy of
        // this handler.
        AndroidCamera.Instance.OnImagePicked -= OnImagePicked;
    }
}
