/*
 * A single on-screen message popup under the Canvas, found or created on demand and animated with
 * LeanTween. Show writes the text, sizes the backdrop to it, and either pops the window in or, if
 * it is already up, fades in just the new text. Hide fades the window out and enlarges it before
 * deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TInfo_Window : MonoBehaviour {

	static private TInfo_Window FInstance;
	static public TInfo_Window Instance {
		get { 
			// Looks for an existing Info_Window under the Canvas first, then falls back to
			// instantiating the Window/Info_Window prefab from Resources. The new copy is parented
			// to the Canvas at unit scale and given the same name, so later searches find it.
			if (FInstance == null) {
				GameObject _view = THelper.Get_GameObject("Canvas", true);
				FInstance = THelper.GetChild_Component<TInfo_Window> (_view, "Info_Window", false); 
				if(FInstance == null){
					TInfo_Window _prefab = Resources.Load<TInfo_Window>("Window/Info_Window");
					FInstance = Instantiate<TInfo_Window>(_prefab);
					FInstance.gameObject.transform.SetParent(_view.transform);
					FInstance.gameObject.transform.localScale = Vector3.one;
					FInstance.name = "Info_Window";									
				}
			}
			return  FInstance;
		}
	}
	static public bool Is_Active {
		get {
			if(FInstance == null){return false;}
			return FInstance.gameObject.activeSelf;
		}
	}
	/// <summary>
	/// Off only searches and never creates the window.
	/// </summary>
	static public void Off(){
		if (FInstance == null) {
			GameObject _view = THelper.Get_GameObject("Canvas", true);
			FInstance = THelper.GetChild_Component<TInfo_Window> (_view, "Info_Window", false);
			if(FInstance == null){return;}
		}
		FInstance.gameObject.SetActive (false);
	}

	private RectTransform FSelf_RectTransform;
	
	private Text 		Info_Text;
	private Image 	Info_Text_Image;
	
	// Use this for initialization
	void Awake () {
		this.FSelf_RectTransform = gameObject.GetComponent<RectTransform>();
		this.Info_Text 			= THelper.GetChild_Component<Text> (gameObject, "Info_Text", true);
		this.Info_Text_Image= THelper.GetChild_Component<Image> (gameObject, "Info_Text_Image", true);
	}
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {

	}

	public void Show(string _info){
		this.FSelf_RectTransform.anchorMax = new Vector2 (1, 1);
		this.FSelf_RectTransform.anchorMin = new Vector2 (0, 0);
		this.FSelf_RectTransform.offsetMax = new Vector2 (0, 0);
		this.FSelf_RectTransform.offsetMin = new Vector2 (0, 0);
		this.Info_Text.text = _info;
		// The backdrop is sized 48 units wider than the text's preferred width: text 200 wide
		// gives a backdrop 248 wide, and the height is kept.
		this.Info_Text_Image.rectTransform.sizeDelta = new Vector2 (this.Info_Text.preferredWidth + 48, this.Info_Text_Image.rectTransform.sizeDelta.y);
		// Hide keeps the object active while it tweens, so a Show during that time takes the else
		// branch; its cancel also drops the Hide completion that would deactivate the window.
		if (!gameObject.activeSelf) {
			this.Info_Text.color = Color.white;
			LeanTween.alpha (this.FSelf_RectTransform, 0.000f, 0.000f);
			LeanTween.alpha (this.FSelf_RectTransform, 1.000f, 0.500f);
			// Starts at double size and settles to normal scale with an elastic ease while it
			// fades in over half a second.
			gameObject.transform.localScale = Vector3.one * 2.000f;
			LeanTween.scale (this.FSelf_RectTransform, Vector3.one*1.000f, 0.500f).setEaseOutElastic();
			gameObject.SetActive (true);
		} else {
			LeanTween.cancel (this.FSelf_RectTransform);
			LeanTween.alpha (this.FSelf_RectTransform, 1.000f, 0.000f);
			gameObject.transform.localScale = Vector3.one;
			LeanTween.alphaText (this.Info_Text.rectTransform, 0.000f, 0.000f);
			LeanTween.alphaText (this.Info_Text.rectTransform, 1.000f, 0.500f);
		}
		this.FSelf_RectTransform.SetAsLastSibling ();
	}
	public void Hide(){
		if (!gameObject.activeSelf) {return;}
		LeanTween.alpha (this.FSelf_RectTransform, 0.000f, 0.250f).setOnComplete (()=>{
			gameObject.SetActive (false);
		});
		LeanTween.scale (this.FSelf_RectTransform, Vector3.one*2.000f, 0.250f);
	}
}
