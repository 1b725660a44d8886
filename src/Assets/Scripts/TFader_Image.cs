/*
 * Drives a full-screen Image child of the Canvas named Fader_Image to fade in, fade out, show an
 * instant mask or flash briefly. Each public call stretches the image over its parent, moves it to
 * draw last, activates it, and starts a coroutine that sets the alpha each frame. The coroutines
 * measure unscaled real time, so fades still run when Time.timeScale is zero. FaderIn ends fully
 * opaque and leaves the image active, while FaderOut and Shake_Red end by deactivating it.
 * FBusy_Flag is raised for the length of each coroutine and read through IsBusy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TFader_Image : MonoBehaviour {

	static private TFader_Image FInstance;
	static public TFader_Image Instance {
		get { 
			if (FInstance == null) {
				GameObject _view = THelper.Get_GameObject("Canvas", true);
				FInstance = THelper.GetChild_Component<TFader_Image> (_view, "Fader_Image", false); 
			}
			return FInstance;
		}
	}
	static public bool Is_Active {
		get {
			if(FInstance == null){return false;}
			return FInstance.gameObject.activeSelf;
		}
	}
	static public void Off(){
		if (FInstance == null) {
			GameObject _view = THelper.Get_GameObject("Canvas", true);
			FInstance = THelper.GetChild_Component<TFader_Image> (_view, "Fader_Image", false);
			if(FInstance == null){return;}
		}
		FInstance.gameObject.SetActive (false);
	}

	public AudioClip FaderIn_AudioClip;
	public AudioClip FaderOut_AudioClip;

	private bool FBusy_Flag = false;
	private Image FSelf_Image;
	/// <summary>
	/// Starting color of the image; the fades overwrite only its alpha, so the original RGB is kept
	/// across calls.
	/// </summary>
	private Color FDefault_Color;

	public bool IsBusy {get{return this.FBusy_Flag;}}
	
	// Use this for initialization
	void Awake () {
		// Registering here and clearing in OnDestroy keeps the static cache pointing at a live
		// object, so Instance searches only when no fader has woken.
		FInstance = this;
		this.FSelf_Image = GetComponent<Image> ();
		this.FDefault_Color = this.FSelf_Image.color; 
	}
	void OnDestroy(){
		FInstance = null;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	//--------------------------------------------------
	public void Mask_On(){
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(1, 1);
		rt.anchorMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2(0, 0);
		rt.offsetMin = new Vector2(0, 0);
		rt.SetAsLastSibling();
		// Shows the mask at full opacity at once, with no coroutine and without touching
		// FBusy_Flag.
		this.FDefault_Color.a = 1.000f;
		this.FSelf_Image.color = this.FDefault_Color;
		gameObject.SetActive (true);
	}
	public void FaderIn(float _time, string _scene_name = null){
		// When the fader is already showing, the fade is skipped and the scene load runs at once,
		// so a second FaderIn does not restart from transparent.
		if(this.gameObject.activeSelf){
			if(!string.IsNullOrEmpty(_scene_name)){
				UnityEngine.SceneManagement.SceneManager.LoadScene(_scene_name, UnityEngine.SceneManagement.LoadSceneMode.Single);
			}
			return;
		}
		RectTransform _RectTransform = gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1, 1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		// Zero offsets on full anchors cover the parent, and being last sibling draws the image
		// over the other Canvas children.
		_RectTransform.SetAsLastSibling();
		gameObject.SetActive (true);
		// The scene loads only after the coroutine reaches full opacity, so the screen stays
		// covered during the switch.
		StartCoroutine (this.OnCoroutine_FaderIn (_time, ()=>{
			if(!string.IsNullOrEmpty(_scene_name)){
				UnityEngine.SceneManagement.SceneManager.LoadScene(_scene_name, UnityEngine.SceneManagement.LoadSceneMode.Single);
			}
		}));
	}
	public void FaderIn(float _time, System.Action _callback=null){
		// Same already-showing shortcut as the scene overload, but it runs the callback
		// immediately instead.
		if(this.gameObject.activeSelf){
			if (_callback != null){
				_callback( );
			}
			return;
		}
		RectTransform _RectTransform = gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1, 1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		_RectTransform.SetAsLastSibling();
		gameObject.SetActive (true);
		StartCoroutine (this.OnCoroutine_FaderIn (_time, ()=>{
			if (_callback != null){
				_callback( );
			}
		}));
	}
	public IEnumerator OnCoroutine_FaderIn(float _time, System.Action _callback){
		this.FBusy_Flag = true;
		float _t0 = Time.realtimeSinceStartup;
		while (true) {
			float _t = Time.realtimeSinceStartup - _t0;
			Debug.Log(_t);
			if (_t >= _time) {
				_t = _time;
			}

			// Alpha is elapsed time over duration: with _time 0.5, at 0.25 seconds the alpha is
			// 0.5; clamping _t to _time makes the last pass exactly 1 and ends the loop on the
			// equality test.
			this.FDefault_Color.a = _t / _time;
			this.FSelf_Image.color = this.FDefault_Color;
			if (_t == _time){break;}
			yield return new WaitForEndOfFrame ();
		}
		this.FBusy_Flag = false;
		_callback ();
	}
	//--------------------------------------------------
	public void Shake_Red(float _time){
		RectTransform _RectTransform = gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1, 1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		_RectTransform.SetAsLastSibling();
		// Starts from white at 0.75 alpha; the Image color is replaced rather than FDefault_Color,
		// so later fades still use the saved RGB.
		this.FSelf_Image.color = new Color (1, 1, 1, 0.750f);
		gameObject.SetActive (true);
		StartCoroutine (this.OnCoroutine_Shake_Red (_time));
	}
	public IEnumerator OnCoroutine_Shake_Red(float _time){
		this.FBusy_Flag = true;
		float _t0 = Time.realtimeSinceStartup;
		while (true) {
			float _t = Time.realtimeSinceStartup - _t0;
			if (_t >= _time) {
				_t = _time;
			}
			// The third argument to Mathfx.easeInBack runs from 1 down to 0 as time passes, with
			// 0.75 and 0 as the other two arguments.
			this.FSelf_Image.color = new Color (1, 1, 1, Mathfx.easeInBack(0.750f, 0.000f, 1.000f - _t / _time));
			if (_t == _time){break;}
			yield return new WaitForEndOfFrame ();
		}
		gameObject.SetActive (false);
		this.FBusy_Flag = false;
	}
	//--------------------------------------------------
	public void FaderOut(float _time, System.Action _callback=null){
		RectTransform _RectTransform = gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1, 1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		_RectTransform.SetAsLastSibling();
		gameObject.SetActive (true);
		StartCoroutine (this.OnCoroutine_FaderOut (_time, ()=>{
			if (_callback != null){
				_callback( );
			}
		}));
	}
	public IEnumerator OnCoroutine_FaderOut(float _time, System.Action _callback){
		this.FBusy_Flag = true;
		float _t0 = Time.realtimeSinceStartup;
		while (true) {
			float _t = Time.realtimeSinceStartup - _t0;
			if (_t >= _time) {
				_t = _time;
			}
			this.FDefault_Color.a = 1.000f-_t / _time;
			this.FSelf_Image.color = this.FDefault_Color;
			if (_t == _time){break;}
			yield return new WaitForEndOfFrame ();
		}
		gameObject.SetActive (false);
		this.FBusy_Flag = false;
		_callback ();
	}
}
