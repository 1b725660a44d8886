/*
 * One pooled effect: Show places it at a position, sets its audio volume from THelper.Sound_Volume
 * and activates it, and a countdown in seconds hides it again.
 */
using UnityEngine;

public class TFX_Object : MonoBehaviour {

	private AudioSource FSelf_AudioSource;
	private float FAction_Time;

	// Use this for initialization
	void Awake(){
		this.FSelf_AudioSource = GetComponent<AudioSource> ();
	}
	void Start () {
	}	
	// Update is called once per frame
	void Update () {
		// Update runs only while the object is active; a time of zero or less given to Show never
		// counts down, so the object stays visible until Hide is called.
		if (this.FAction_Time > 0.000f) {
			this.FAction_Time -= Time.deltaTime;
			if (this.FAction_Time < 0.000f) {
				this.FAction_Time = 0.000f;
			}
			if (this.FAction_Time == 0.000f) {
				this.Hide ();
			}
		}
	}
		
	public void Show(Vector3 _vec, float _t){
		if (this.FSelf_AudioSource != null) {
			this.FSelf_AudioSource.volume = THelper.Sound_Volume;
		}
		transform.position = _vec;
		this.FAction_Time = _t;
		gameObject.SetActive (true);
	}
	public void Hide(){
		gameObject.SetActive (false);
	}
}
