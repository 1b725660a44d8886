/*
 * A modal dialog with Cancel, PlaySave and PlayNew buttons, kept as one shared instance under the
 * scene's Canvas. Instance finds the child named Play_Save_Window or instantiates the prefab from
 * Resources. Show stores the three callbacks and fills the texts, and each button runs its
 * callback and then hides the window. OnDestroy clears the static reference, so the next Instance
 * access looks up or creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPlay_Save_Window : MonoBehaviour {
	static TPlay_Save_Window FInstance;
	RectTransform FSelf_RectTransform;
	
	/// <summary> Cancel button. </summary>
	Button Cancel_Button;
	/// <summary> PlaySave button. </summary>
	Button PlaySave_Button;
	/// <summary> PlayNew button. </summary>
	Button PlayNew_Button;
	/// <summary> PlaySave_Button_Text </summary>
	Text PlaySave_Button_Text;
	/// <summary> PlayNew_Button_Text </summary>
	Text PlayNew_Button_Text;
	/// <summary> Message_Text </summary>
	Text Message_Text;


	/// <summary> Cancel callback. </summary>
    System.Action FCancel_callback;
	/// <summary> PlaySave callback. </summary>
    System.Action FPlaySave_callback;
	/// <summary> FPlayNew callback. </summary>
    System.Action FPlayNew_callback;

	public TPlay_Save_Window()
	{
	}
	
	#region UNITY
	public static TPlay_Save_Window Instance {
		get {
			if (FInstance == null) {
				GameObject _objCanvas = THelper.Get_GameObject("Canvas", true);
				FInstance = THelper.GetChild_Component<TPlay_Save_Window>(_objCanvas, "Play_Save_Window", false);
				if (FInstance == null) {
					TPlay_Save_Window _prefabs = Resources.Load<TPlay_Save_Window> ("Window/Play_Save_Window");
					FInstance = Instantiate (_prefabs);
					// Scale is reset to one after reparenting, since SetParent keeps the world
					// transform by default.
					FInstance.gameObject.transform.SetParent (_objCanvas.transform);
					FInstance.gameObject.transform.localScale = Vector3.one;
					FInstance.name = "Play_Save_Window";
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
	
	/// <summary>
	/// Unlike Instance, this never creates the window; if none exists, there is nothing to hide.
	/// </summary>
	public static void Off () {

		if (FInstance == null) {
			GameObject _objCanvas = THelper.Get_GameObject("Canvas", true);
			FInstance = THelper.GetChild_Component<TPlay_Save_Window>(_objCanvas, "Play_Save_Window", false);
			if (FInstance == null) {
				return;
			}
		}
		FInstance.gameObject.SetActive(false);
	}
	
	void Awake ()
	{
		FSelf_RectTransform = GetComponent<RectTransform>();
		
		Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
		// The callback runs before Hide, so it still sees the window active; with a null callback
		// the button just closes the window.
		Cancel_Button.onClick.AddListener( () => {
			if (FCancel_callback != null) FCancel_callback();
			Hide();
		} );

		PlaySave_Button = THelper.GetChild_Component<Button>(gameObject, "PlaySave_Button", true);
		PlaySave_Button.onClick.AddListener( () => {
			if (FPlaySave_callback != null) FPlaySave_callback();
			Hide();
		} );
		PlaySave_Button_Text = THelper.GetChild_Component<Text>(gameObject, "PlaySave_Button_Text", true);

		PlayNew_Button = THelper.GetChild_Component<Button>(gameObject, "PlayNew_Button", true);
		PlayNew_Button.onClick.AddListener( () => {
			if (FPlayNew_callback != null) FPlayNew_callback();
			Hide();
		} );
		PlayNew_Button_Text = THelper.GetChild_Component<Text>(gameObject, "PlayNew_Button_Text", true);

		Message_Text = THelper.GetChild_Component<Text>(gameObject, "Message_Text", true);

	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// Update runs only while the window is active, so Escape acts as Cancel only when the
		// dialog is shown.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Cancel_Button.onClick.Invoke();
		}
	}
	
	public void OnDestroy ()
	{
		FInstance = null;
	}
	
	public void Show (System.Action _cancel_callback = null, System.Action _playsave_callback = null, System.Action _playnew_callback = null)
	{
		RectTransform _rt = gameObject.GetComponent<RectTransform>();
		
		_rt.anchorMax = new Vector2(1, 1);
		_rt.anchorMin = new Vector2(0, 0);
		// Stretches over the whole parent except a top strip THelper.AD_Height units tall.
		_rt.offsetMax = new Vector2(0f, -THelper.AD_Height);
		_rt.offsetMin = new Vector2(0, 0);
		// As the last sibling, it draws above the other Canvas children.
		_rt.SetAsLastSibling();
		
		// Each Show replaces all three callbacks; omitted ones become null, and their buttons just
		// close the window.
		FCancel_callback = _cancel_callback;
		FPlaySave_callback = _playsave_callback;
		FPlayNew_callback = _playnew_callback;
		Message_Text.text = TText_Datas.Instance.Get_Menu_Text(23);
		PlaySave_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(24);
		PlayNew_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(25);
		
		gameObject.SetActive (true);
		
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	#endregion
}
