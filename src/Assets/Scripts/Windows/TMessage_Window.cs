/*
 * Shows a message panel under the scene's Canvas, with a text, up to two labelled buttons and a
 * quarter-second fade of its own background image. The static Instance and Off members find the
 * window by the child name Message_Window under Canvas. Awake also registers the window as the
 * instance, and OnDestroy clears it so the next access searches again. Show stores labels and
 * callbacks that the button listeners added in Awake read at click time, so each call replaces the
 * earlier callbacks. Neither button closes the window; the callbacks must do that through Hide or
 * Off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TMessage_Window:MonoBehaviour {
    [HideInInspector]
    public Button                               OK_Button;
    private Text                                OK_Button_Text;
    [HideInInspector]
    public Button                               Cancel_Button;
    private Text                                Cancel_Button_Text;

    [HideInInspector]
    private Text                                Message_Text;

    private static TMessage_Window              FInstance;
    public static TMessage_Window               Instance {
        get {
            if(FInstance==null) {
                GameObject canvas=THelper.Get_GameObject("Canvas", true);
                FInstance=THelper.GetChild_Component<TMessage_Window>( canvas, "Message_Window", false );
            }
            return FInstance;
        }
    }

    /// <summary>
    /// Reads only the cached reference without searching, so it stays false until Instance, Off or
    /// Awake has set it.
    /// </summary>
    public static bool                          Is_Active {
        get {
            if(FInstance==null) {
                return false;
            }
            return FInstance.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Searches for the window only when nothing is cached, and does nothing if no Message_Window
    /// child exists.
    /// </summary>
    public static void                          Off() {
        if(FInstance==null) {
            GameObject canvas=THelper.Get_GameObject("Canvas", true);
            FInstance=THelper.GetChild_Component<TMessage_Window>(canvas, "Message_Window", false);
            if(FInstance==null) {
                return;
            }
        }
        FInstance.gameObject.SetActive(false);
    }

    private Image                               Background_Image;
    private Image                               FSelf_Image;

    void Awake() {
        FInstance=this;
        FSelf_Image=GetComponent<Image>();
        Background_Image=THelper.GetChild_Component<Image>( gameObject, "Background_Image", true );

        Message_Text=THelper.GetChild_Component<Text>( gameObject, "Message_Text", true );

        OK_Button=THelper.GetChild_Component<Button>( gameObject, "OK_Button", true );
        OK_Button_Text=THelper.GetChild_Component<Text>( gameObject, "OK_Button_Text", true );

        Cancel_Button=THelper.GetChild_Component<Button>( gameObject, "Cancel_Button", true );
        Cancel_Button_Text=THelper.GetChild_Component<Text>( gameObject, "Cancel_Button_Text", true );

        // The lambdas read the callback fields when clicked, not when registered, so they use
        // whatever the latest Show stored; a null callback makes the click do nothing.
        OK_Button.onClick.AddListener(()=> {
            if(FOK_callback!=null) FOK_callback();
        });
        Cancel_Button.onClick.AddListener(()=> {
            if(FCancel_callback!=null) FCancel_callback();
        });
    }

    void OnDestroy() {
        FInstance=null;
    }

    void Start() {
    }

    void Update() {
        // Escape fires the Cancel button's listeners, which run the stored cancel callback; the
        // return skips the fade step for that frame.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Cancel_Button.onClick.Invoke();
            return;
        }

        if(FAction_Time1>0) {
            FAction_Time1-=Time.deltaTime;
            if(FAction_Time1<0) FAction_Time1=0;
            // Alpha rises from 0 to 1 as the timer counts down: with Time0 at 0.25 and 0.1 s
            // elapsed, Time1 is 0.15 and alpha is 1-0.6=0.4; clamping at 0 ends at full opacity
            // and stops further updates.
            FSelf_Image.color=new Color(0,0,0,1-(FAction_Time1/FAction_Time0));
        }
    }

    private string                              FMessage;
    private string                              FOK_Label;
    private System.Action                       FOK_callback;
    private string                              FCancel_Label;
    private System.Action                       FCancel_callback;

    public AudioClip                            Show_AudioClip;
    private float                               FAction_Time0;
    private float                               FAction_Time1;

    public void Show( string _message, string _ok_label, System.Action _ok_callback=null, string _cancel_label="", System.Action _cancel_callback=null ) {
        RectTransform rt=gameObject.GetComponent<RectTransform>();
        rt.anchorMax=new Vector2(1,1);
        rt.anchorMin=new Vector2(0,0);
        // Stretches over the parent but leaves THelper.AD_Height units free at the top;
        // SetAsLastSibling draws the panel above its siblings.
        rt.offsetMax=new Vector2(0,-THelper.AD_Height);
        rt.offsetMin=new Vector2(0,0);
        rt.SetAsLastSibling();

        FMessage=_message;
        FOK_Label=_ok_label;
        FOK_callback=_ok_callback;
        FCancel_Label=_cancel_label;
        FCancel_callback=_cancel_callback;

        Message_Text.text=FMessage;

        OK_Button_Text.text=FOK_Label;
        Cancel_Button_Text.text=FCancel_Label;

        // A button is shown only when its label is non-empty, so with the default empty cancel
        // label only OK appears.
        OK_Button.gameObject.SetActive(!string.IsNullOrEmpty(OK_Button_Text.text));
        Cancel_Button.gameObject.SetActive(!string.IsNullOrEmpty(Cancel_Button_Text.text));
        
        // Every Show restarts the fade from fully transparent.
        FAction_Time0=FAction_Time1=0.25f;
        FSelf_Image.color=new Color( 0, 0, 0, 0 );

        THelper.PlaySound( Show_AudioClip );
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }	
}
