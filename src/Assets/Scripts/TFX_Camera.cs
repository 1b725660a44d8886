/*
 * Keeps pools of on-screen effects (ten "words OK", ten fireworks, ten aim markers) plus one
 * confetti object, all children of the FX_Camera object. Awake finds each pooled TFX_Object by its
 * indexed child name, and Start hides them all so every slot begins free. Each Display method
 * shows the first inactive slot at a given position for 3 seconds. TFX_Object's own countdown then
 * hides that slot, which makes it free again.
 */
using UnityEngine;

public class TFX_Camera : MonoBehaviour {

	static private TFX_Camera FInstance;
	/// <summary>
	/// Cached after the first successful lookup of FX_Camera; while the lookup fails, each access
	/// retries it and returns null.
	/// </summary>
	static public TFX_Camera Instance {
		get { 
			if (FInstance == null) {
				FInstance = THelper.Get_Component<TFX_Camera> ("FX_Camera", false); 
			}
			return  FInstance;
		}
	}
	/// <summary>
	/// Returns false whenever no instance has been cached yet, even if an FX_Camera object is
	/// active; only Instance and Off fill the cache.
	/// </summary>
	static public bool Is_Active {
		get {
			if(FInstance == null){return false;}
			return FInstance.gameObject.activeSelf;
		}
	}
	static public void Off(){
		if (FInstance == null) {
			FInstance = THelper.Get_Component<TFX_Camera>("FX_Camera", false);
			if(FInstance == null){return;}
		}
		FInstance.gameObject.SetActive (false);
	}

	private GameObject 	Confetti_FX;
	/// <summary>
	/// Each pool has ten slots, and Awake expects child names suffixed 0 through 9 to match these
	/// array lengths.
	/// </summary>
	private TFX_Object[] FX_Words_OK_ary = new TFX_Object[10];
	private TFX_Object[] FX_Firework_ary = new TFX_Object[10];
	private TFX_Object[] FX_Aim_ary = new TFX_Object[10];

	// Use this for initialization
	void Awake () {
		this.Confetti_FX = THelper.GetChild_GameObject (this.gameObject, "Confetti_FX", true);
		for(int i=0;i<this.FX_Words_OK_ary.Length;i++){
			this.FX_Words_OK_ary [i] = THelper.GetChild_Component<TFX_Object> (this.gameObject, string.Format ("FX_Words_OK_{0}", i), true);
		}
		for(int i=0;i<this.FX_Firework_ary.Length;i++){
			this.FX_Firework_ary [i] = THelper.GetChild_Component<TFX_Object> (this.gameObject, string.Format ("FX_Firework_{0}", i), true);
		}
		for(int i=0;i<this.FX_Aim_ary.Length;i++){
			this.FX_Aim_ary [i] = THelper.GetChild_Component<TFX_Object> (this.gameObject, string.Format ("FX_Aim_{0}", i), true);
		}
	}
	// Use this for initialization
	void Start () {
		// Hiding everything here is what marks each slot as available, since the Display methods
		// treat inactive slots as free.
		this.Confetti_FX.gameObject.SetActive (false);
		for(int i=0;i<this.FX_Words_OK_ary.Length;i++){
			this.FX_Words_OK_ary [i].Hide ();
		}
		for(int i=0;i<this.FX_Firework_ary.Length;i++){
			this.FX_Firework_ary [i].Hide ();
		}
		for(int i=0;i<this.FX_Aim_ary.Length;i++){
			this.FX_Aim_ary [i].Hide ();
		}
	} 	
	// Update is called once per frame
	void Update(){
	}

	public void Show(){
		this.gameObject.SetActive (true);
	}

	public void Display_Confetti_FX(bool _flag){
		this.Confetti_FX.gameObject.SetActive (_flag);
	}
	public void Display_Words_OK(Vector3 _vec){
		// Takes the first inactive slot; if all ten are still showing, the request is silently
		// dropped.
		for(int i=0;i<this.FX_Words_OK_ary.Length;i++){
			TFX_Object _obj = this.FX_Words_OK_ary [i];
			if(_obj.gameObject.activeSelf){continue;}
			_obj.Show (_vec, 3.000f);
			break;
		}
	}
	public void Diplay_Fire_Work(Vector3 _vec){
		for(int i=0;i<this.FX_Firework_ary.Length;i++){
			TFX_Object _obj = this.FX_Firework_ary [i];
			if(_obj.gameObject.activeSelf){continue;}
			_obj.Show (_vec, 3.000f);
			break;
		}
	}
	public void Diplay_Aim(Vector3 _vec){
		for(int i=0;i<this.FX_Aim_ary.Length;i++){
			TFX_Object _obj = this.FX_Aim_ary [i];
			if(_obj.gameObject.activeSelf){continue;}
			_obj.Show (_vec, 3.000f);
			break;
		}
	}
}
