/*
 * Shows a flag sprite for a country code, loading sprites from Resources under flags/ and caching
 * them in a dictionary shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TFlag_Image : MonoBehaviour {

	private Image FSelf_Image;
	private string FCountry_Code;
	public string Country_Code {
		get { 
			return this.FCountry_Code;
		}
		set { 
			// Codes are lower-cased and null becomes empty, so the cache key and the resource path
			// agree whatever case the caller uses.
			if (value != null) {
				this.FCountry_Code = value.ToLower ();
			} else {
				this.FCountry_Code = string.Empty;
			}
			// Before Awake has found the Image, only the code is stored; no sprite is applied and
			// visibility is left unchanged.
			if (this.FSelf_Image) {
				Sprite _sprite;
				if (Flags_Sprite_Dict.TryGetValue (this.FCountry_Code, out _sprite)) {
					this.FSelf_Image.sprite = _sprite;
				} else {
					_sprite = Resources.Load<Sprite> ("flags/" + this.FCountry_Code.ToLower ());
					if (_sprite != null) {
						Flags_Sprite_Dict.Add (this.FCountry_Code, _sprite);
						this.FSelf_Image.sprite = _sprite;
					}
				}
				// A code with no sprite hides the object; misses are not cached, so each later set
				// tries the load again.
				gameObject.SetActive (_sprite != null);
			}
		}
	}
	
	// Use this for initialization
	void Awake () {
		FSelf_Image = GetComponent<Image>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}

	static private Dictionary<string, Sprite> Flags_Sprite_Dict = new Dictionary<string, Sprite>();
	public void Hiden(){
		this.gameObject.SetActive (false);
	}
}
