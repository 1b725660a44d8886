/*
 * Shows a profile picture in a UI Image, downloaded from a URL and cached on disk, and falls back
 * to the sprite the Image held at Awake. Show and Empty only record the request and raise
 * FUpdate_Flag. The next Update consumes the flag, stops any running download, and either starts
 * DownloadImage or applies a fallback sprite. Every change restarts a 0.125 s fade from black to
 * white. URLs that failed are kept in a static list shared by all instances, so later requests for
 * them go straight to the fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TProFile_Image : MonoBehaviour {
	Image Self_Image;
	Sprite FProFile_Sprite;

	string FImage_Url = "Default";
	bool FUpdate_Flag;
	float FFader_Time = 0f;
	Sprite FEmpty_Sprite = null;

	static List<string> Error_Url_List = null;

	#region UNITY
	public byte[] Image_Bytes
	{
		get
		{
			return Self_Image.sprite.texture.EncodeToJPG();
		}
	}
	
	void Awake () {
		Self_Image = GetComponent<Image>();
		FProFile_Sprite = Self_Image.sprite;
	}
	
	void Start () {
	}
	
	void Update () {
		if (FUpdate_Flag) {
			FUpdate_Flag = false;
			// Stopping first keeps an older, slower download from overwriting the newly requested
			// image.
			StopAllCoroutines();
			if (THelper.IsUrl(FImage_Url)) {
				StartCoroutine(DownloadImage(FImage_Url));
			}
			else {
				if (FEmpty_Sprite != null) {
					Self_Image.sprite = FEmpty_Sprite;
				}
				else
					Self_Image.sprite = FProFile_Sprite;
					// This assignment sits outside the else, so the fade restarts whichever
					// fallback sprite was chosen.
					FFader_Time = 0.125f;
			}
		}
		if (FFader_Time > 0) {
			FFader_Time -= Time.deltaTime;
			if (FFader_Time < 0) {
				FFader_Time = 0;
			}
			// The colour goes from black with 0.125 s left to white at 0; with 0.0625 s left it is
			// mid grey.
			Self_Image.color = Color.Lerp(Color.white, Color.black, FFader_Time / 0.125f);
		}
	}

	/// <summary>
	/// Resamples by bilinear lookup at normalized coordinates: for a 100-wide result, column 50
	/// samples u = 0.5 of the source.
	/// </summary>
	Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight){
		Texture2D result = new Texture2D(targetWidth,targetHeight,TextureFormat.ARGB32,false);
		for(int i = 0; i < result.height; ++i){
			for(int j = 0; j < result.width; ++j){
				Color newColor = source.GetPixelBilinear((float)j/result.width,(float)i/result.height);
				result.SetPixel(j,i,newColor);
			}
		}
		result.Apply();
		return result;
	}

	IEnumerator DownloadImage(string _url)
	{
		bool _error = false;
		// https://graph.facebook.com/{user-id} /picture

		if (_url.IndexOf("https://graph.facebook.com") == 0) {
			// Requests JSON describing the picture instead of a redirect; its data.url then
			// replaces _url.
			_url += "&redirect=false";
			WWW www = new WWW(_url);
			yield return www;
			if (www.error == null)
			{ // エラーなし
				try {
					Debug.Log(www.text);
					SimpleJson.JsonObject jo = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(www.text);
					SimpleJson.JsonObject data = jo["data"] as SimpleJson.JsonObject;
					_url = data["url"] as string;
				}
				catch
				{
					_error = true;
					Self_Image.sprite = FProFile_Sprite;
					FFader_Time = 0.125f;
				}
			}
			else
			{ // エラーあり
				// _error stays false here, so the code continues to the cache step with this URL;
				// unless a cached file exists for it, the list check below then gives the
				// fallback.
				if (Error_Url_List == null)
					Error_Url_List = new List<string>();
				if (!Error_Url_List.Contains(_url))
					Error_Url_List.Add(_url);
				Self_Image.sprite = FProFile_Sprite;
			}
		}
		if (!_error)
		{
			// The cache file name is the MD5 of the final image URL, so each distinct URL gets its
			// own file.
			string _filename = Application.temporaryCachePath + "/user/" + THelper.MD5Hash(_url);
			string _path = Path.GetDirectoryName(_filename);
			
			if (!Directory.Exists(_path))
			{
				Directory.CreateDirectory(_path);
			}
			
			Texture2D _tex = null;
			if (File.Exists(_filename))
			{
				byte[] _bytes = File.ReadAllBytes(_filename);
				
				_tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				// LoadImage replaces the 2x2 size with the decoded image's size.
				_tex.LoadImage(_bytes);
				Self_Image.sprite = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f));
				
				FFader_Time = 0.125f;//なめらかにフェードイン
			}
			else
			{
				if (Error_Url_List == null)
					Error_Url_List = new List<string>();
				if (Error_Url_List.Contains(_url)) {
					Self_Image.sprite = FProFile_Sprite;
				}
				else {
					WWW www = new WWW(_url);
					yield return www;
					
					if (www.error == null)
					{ // エラーなし
						// Downloads are stored at 100x100 as PNG, so later cache hits load the
						// scaled copy.
						_tex = ScaleTexture(www.texture, 100, 100);

						File.WriteAllBytes(_filename, _tex.EncodeToPNG());
						Self_Image.sprite = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f));
					}
					else
					{ // エラーあり
						if (!Error_Url_List.Contains(_url))
							Error_Url_List.Add(_url);
						Self_Image.sprite = FProFile_Sprite;
					}
				}
				FFader_Time = 0.125f;//なめらかにフェードイン
			}
		}
	}
	#endregion

	public void Show (TUser _user)
	{
		Show ( _user.Image_Url );
	}
	
	public void Show (string _image_url)
	{
		// Repeated calls with the same URL while visible do nothing, so a running download is not
		// restarted.
		if (FImage_Url != _image_url || !gameObject.activeSelf) {
			FImage_Url = _image_url;
			FUpdate_Flag = true;
			Self_Image.color = Color.black;
			gameObject.SetActive (true);
		}
	}

	public void Empty () {
		FUpdate_Flag = true;
		FEmpty_Sprite = null;
		FImage_Url = string.Empty;
		Self_Image.color = Color.black;
		gameObject.SetActive (true);
	}

	public void Show (Sprite _empty_sprite)
	{
		FUpdate_Flag = true;
		FEmpty_Sprite = _empty_sprite;
		FImage_Url = string.Empty;
		Self_Image.color = Color.black;
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Deactivating the GameObject also stops its coroutines.
	/// </summary>
	public void Hiden () {
		gameObject.SetActive (false);
	}
}
