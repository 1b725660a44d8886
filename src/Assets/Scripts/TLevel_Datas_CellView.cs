/*
 * Builds the level-select list. TLevel_Datas holds one TLevel_Data per level, rebuilt by Decode
 * from the server's TCmd_User_Level_Data array, and each TLevel_Datas_CellView row of an
 * EnhancedScroller shows four levels through four TLevel_Data_Group buttons. A row receives four
 * list indices; each is resolved with Get_Idx_Data, and an index outside the list yields null,
 * which hides that button's content. Each button picks one of three looks (locked, unplayed, or
 * played with stars) and sends clicks on unlocked levels to TTitle_Manger. New row data fades the
 * row in from black over a quarter second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

public class TLevel_Data_Group : MonoBehaviour {

	private Text 		Level_Text;
	private Text 		Play_Text;
	private 	Image[] StarA_ary = new Image[3];
	private 	Image[] Star_ary = new Image[3];
	private Image 	Self_Image;
	private Image 	Locked_Image;
	private Animation		Locked_Image_Animation;
	private GameObject Data_Group;
	private TBusy_Image	Busy_Image;

	/// <summary>
	/// Needs at least three sprites: index 0 for unplayed, 1 for played and 2 for locked, as chosen
	/// in Update_Data.
	/// </summary>
	public Sprite[] Bg_Sprite_ary;

	private TFlash_Image 	SaveFile_Image;

	private Button Self_Button;
	public AudioClip Block_AudioClip;
	
	private TLevel_Data FData;
	
	// Use this for initialization
	void Awake(){
		this.Level_Text 	= THelper.GetChild_Component<Text> (gameObject, "Level_Text", true);
		this.Play_Text 	= THelper.GetChild_Component<Text> (gameObject, "Play_Text", true);
		for(int i=0;i<3;i++){
			this.StarA_ary [i] = THelper.GetChild_Component<Image> (gameObject, string.Format("StarA_{0}", i), true);
			this.Star_ary [i] = THelper.GetChild_Component<Image> (gameObject, string.Format("Star{0}", i), true);
		}
		this.Locked_Image 	= THelper.GetChild_Component<Image> (gameObject, "Locked_Image", true);
		this.Locked_Image_Animation = Locked_Image.GetComponent<Animation>();
		this.Data_Group		= THelper.GetChild_GameObject (gameObject, "Data_Group", true);
		this.Busy_Image 	= THelper.GetChild_Component<TBusy_Image> (gameObject, "Busy_Image", true);
		this.Self_Image 	= gameObject.GetComponent<Image> ();
		this.Self_Button = gameObject.GetComponent<Button>();
		// A click before SetData or on an empty slot does nothing; a locked level (Unlocked of 0)
		// plays the block sound and the lock animation instead of opening.
		this.Self_Button.onClick.AddListener (() => {
			if (this.FData == null) return;
			if (this.FData.Unlocked != 0) {
				TTitle_Manger.Instance.OnClick_Level_Button(this.FData.Level);
			}else{
				THelper.PlaySound(this.Block_AudioClip);
				this.Locked_Image_Animation.Play();
			}
		});

		this.SaveFile_Image 	= THelper.GetChild_Component<TFlash_Image> (gameObject, "SaveFile_Image", true);

	}
	// Use this for initialization
	void Start () {
	}
	public void OnDestroy(){
	}
	// Update is called once per frame
	void Update(){
	}

	public void Update_Data(){
		// Null data hides only the content group; the button stays in place and its click handler
		// ignores it.
		if (this.FData == null) {
			this.Busy_Image.gameObject.SetActive(false);
			this.Data_Group.gameObject.SetActive(false);
		}
		else{
			this.Busy_Image.gameObject.SetActive(false);
			this.Data_Group.gameObject.SetActive(true);
			this.Level_Text.text = string.Format ("{0}", this.FData.Level);
			if (this.FData.Unlocked == 0) {
				this.Locked_Image.gameObject.SetActive (true);
				this.StarA_ary[0].gameObject.SetActive(false);
				this.StarA_ary[1].gameObject.SetActive(false);
				this.StarA_ary[2].gameObject.SetActive(false);
				this.Play_Text.gameObject.SetActive(false);
				this.Self_Image.sprite = this.Bg_Sprite_ary[2];
				this.SaveFile_Image.Hide ();
			} else {
				this.Locked_Image.gameObject.SetActive (false);
				// A Play_Time of exactly zero counts as never played, so the Play label is shown
				// instead of stars.
				if (this.FData.Play_Time == 0.000f) {
					this.StarA_ary[0].gameObject.SetActive(false);
					this.StarA_ary[1].gameObject.SetActive(false);
					this.StarA_ary[2].gameObject.SetActive(false);
					this.Play_Text.gameObject.SetActive(true);
					this.Self_Image.sprite = this.Bg_Sprite_ary[0];
				}
				else{
					this.StarA_ary[0].gameObject.SetActive(true);
					this.StarA_ary[1].gameObject.SetActive(true);
					this.StarA_ary[2].gameObject.SetActive(true);
					// For a played level all three star slots show and are filled up to the Star
					// count: Star 2 lights Star0 and Star1 and leaves Star2 empty, and any value
					// of 3 or more fills all three.
					this.Star_ary[0].gameObject.SetActive(this.FData.Star>0);
					this.Star_ary[1].gameObject.SetActive(this.FData.Star>1);
					this.Star_ary[2].gameObject.SetActive(this.FData.Star>2);
					this.Play_Text.gameObject.SetActive(false);
					this.Self_Image.sprite = this.Bg_Sprite_ary[1];
				}
				// Only unlocked levels can carry the save marker, which shows when this level
				// equals the saved game level held by TTitle_Manger.
				if (TTitle_Manger.Instance.SaveGame_Level == this.FData.Level) {
					this.SaveFile_Image.Show (true);
				} else {
					this.SaveFile_Image.Hide ();
				}
			}
		}
	}
	public void SetData(TLevel_Data _data){
		this.FData = _data;
		Update_Data ();
	}
}



/// <summary>
/// Plain record for one level; Decode fills every field except Title and Words_ary.
/// </summary>
public class TLevel_Data {
	public int Level;
	public string 	Title;
	public string[] Words_ary;
	public int 		Star;
	public float 	Play_Time;
	public int 		Unlocked;
	public string Update_DateTime;
	
	// Use this for initialization
	public TLevel_Data(){
	}	
}

public class TLevel_Datas {
	
	static private TLevel_Datas FInstance;
	static public TLevel_Datas Instance {
		get { 
			if (FInstance == null) {
				FInstance = new TLevel_Datas ();
			}
			return FInstance;
		}
	}
	
	/// <summary>
	/// Only Decode writes this list, and it clears it first, so each call replaces all levels
	/// rather than merging.
	/// </summary>
	private List<TLevel_Data> FList 	= new List<TLevel_Data> ();
	//-------------------------------------------------------------------------
	public int Total_CC {get{return this.FList.Count;}}
	/// <summary>
	/// Out-of-range indices return null rather than throwing, which is how rows show empty slots
	/// past the last level.
	/// </summary>
	public TLevel_Data Get_Idx_Data(int _idx){
		if (_idx >= 0 && _idx < this.FList.Count) {
			return this.FList [_idx];
		}
		return null;
	}
	/// <summary>
	/// Linear search for the first entry with this level number; _data is reset after each miss, so
	/// the method returns null when nothing matches.
	/// </summary>
	public TLevel_Data Get_Level_Data(int _level){
		TLevel_Data _data = null;
		for (int i = 0; i < this.FList.Count; i++) {
			_data = this.FList[i];
			if (_data.Level == _level) {
				break;
			}
			_data = null;
		}
		return _data;
	}
	//-------------------------------------------------------------------------
	public void Decode(TTitle_Client.TCmd_User_Level_Data[] _ary){
		this.FList.Clear();
		TTitle_Client.TCmd_User_Level_Data _cmd_data;
		TLevel_Data _data;
		for(int i=0;i<_ary.Length;i++){
			_cmd_data = _ary [i];
			_data = new TLevel_Data();
			_data.Level = _cmd_data.Level;
			_data.Star = _cmd_data.Star;
			_data.Play_Time = _cmd_data.Play_Time;
			_data.Unlocked = _cmd_data.Unlocked;
			_data.Update_DateTime = _cmd_data.Update_DateTime;
			this.FList.Add(_data);
		}
	}
	/// <summary>
	/// Sums stars over every decoded level; an empty list gives 0.
	/// </summary>
	public int Get_User_Total_Star(){
		int _sum = 0;
		TLevel_Data _data;
		for(int i=0;i<this.FList.Count;i++){
			_data = this.FList[i];
			_sum += _data.Star;
		}
		return _sum;
	}
}


/// <summary>
/// Holds indices into TLevel_Datas, not level numbers, one for each button of a row.
/// </summary>
public class TLevel_Datas_CellView_Data{
	public int Idx0;
	public int Idx1;
	public int Idx2;
	public int Idx3;
	// Use this for initialization
	public TLevel_Datas_CellView_Data(){
	}	
}

public class TLevel_Datas_CellView : EnhancedScrollerCellView {
		
	public static float CellViewSize = 168;
	
	/// <summary>
	/// Seconds left in the fade from black; zero means no fade is running.
	/// </summary>
	private float FFader_Time = 0.000f;
	private Text[] FText_ary; 
	private Color[] FText_Color_ary; 
	private Image[] FImage_ary; 
	private Color[] FImage_Color_ary; 
	private Outline[] FOutline_ary; 
	private Color[] FOutline_Color_ary; 
	private Shadow[] FShadow_ary; 
	private Color[] FShadow_Color_ary; 
	
	private TLevel_Data_Group Level_Data_Group0;
	private TLevel_Data_Group Level_Data_Group1;
	private TLevel_Data_Group Level_Data_Group2;
	private TLevel_Data_Group Level_Data_Group3;
	private TLevel_Datas_CellView_Data FData;
	// Use this for initialization
	private void Awake () {
		// Names this cell type so the scroller can match it when it recycles cells.
		this.cellIdentifier 				= "TLevel_Datas_CellView";
		// Snapshots the starting colors of the Text, Image, Outline and Shadow components below
		// the row so FaderColor can blend back to them. GetComponentsInChildren without arguments
		// skips inactive objects, so anything inactive at Awake is not faded. Outline derives from
		// Shadow, so outlines appear in both arrays and receive the same color either way.
		this.FText_ary				= transform.GetComponentsInChildren<Text>();
		this.FText_Color_ary	= new Color[this.FText_ary.Length];
		for(int i=0;i<this.FText_Color_ary.Length;i++){
			this.FText_Color_ary[i] = this.FText_ary[i].color;
		}
		this.FImage_ary			 = transform.GetComponentsInChildren<Image>();
		this.FImage_Color_ary	= new Color[this.FImage_ary.Length];
		for(int i=0;i<this.FImage_Color_ary.Length;i++){
			this.FImage_Color_ary[i] = this.FImage_ary[i].color;
		}
		this.FOutline_ary 				= transform.GetComponentsInChildren<Outline>();
		this.FOutline_Color_ary	= new Color[this.FOutline_ary.Length];
		for(int i=0;i<this.FOutline_Color_ary.Length;i++){
			this.FOutline_Color_ary[i] = this.FOutline_ary[i].effectColor;
		}
		this.FShadow_ary 				= transform.GetComponentsInChildren<Shadow>();
		this.FShadow_Color_ary	= new Color[this.FShadow_ary.Length];
		for(int i=0;i<this.FShadow_Color_ary.Length;i++){
			this.FShadow_Color_ary[i] = this.FShadow_ary[i].effectColor;
		}

		this.Level_Data_Group0 = THelper.GetChild_Component<TLevel_Data_Group>(gameObject, "Level_Data_Group0", true);
		this.Level_Data_Group1 = THelper.GetChild_Component<TLevel_Data_Group>(gameObject, "Level_Data_Group1", true);
		this.Level_Data_Group2 = THelper.GetChild_Component<TLevel_Data_Group>(gameObject, "Level_Data_Group2", true);
		this.Level_Data_Group3 = THelper.GetChild_Component<TLevel_Data_Group>(gameObject, "Level_Data_Group3", true);
	}
	
	// Use this for initialization
	private	void Start () {
		// Subscribed in Start and removed in OnDestroy; removing with a new delegate works because
		// delegates to the same method on the same object compare equal.
		TEventArgs.OnEventArgs += new TEventArgs.OnEventArgsHandler (OnEventArgs);
	}

	
	private	void OnDestroy () {
		TEventArgs.OnEventArgs -= new TEventArgs.OnEventArgsHandler (OnEventArgs);
	}
	
	// Update is called once per frame
	private	void Update () {
		// Counts down and clamps at zero, so the last FaderColor call gets exactly 0 and restores
		// the snapshot colors.
		if (this.FFader_Time > 0.000f) {
			this.FFader_Time -= Time.deltaTime;
			if (this.FFader_Time < 0.000f) {
				this.FFader_Time = 0.000f;
			}
			FaderColor (this.FFader_Time);
		}
	}

	private bool Is_Selected(){
		return TLevels_Page.Select_Data == this.FData;
	}
	
	//---------------------------------------------
	public void Update_Background(){
	}

	private void FaderColor(float _t){
		// Maps remaining time to a blend weight toward black: 0.25 seconds left gives 1 (black),
		// 0.125 gives 0.5 (halfway), and 0 gives the original colors.
		_t /= 0.250f;
		for(int i=0;i<this.FText_ary.Length;i++){
			this.FText_ary[i].color = Color.Lerp(this.FText_Color_ary[i], Color.black, _t);
		}
		for(int i=0;i<this.FImage_ary.Length;i++){
			this.FImage_ary[i].color = Color.Lerp(this.FImage_Color_ary[i], Color.black, _t);
		}
		for(int i=0;i<this.FOutline_ary.Length;i++){
			this.FOutline_ary[i].effectColor = Color.Lerp(this.FOutline_Color_ary[i], Color.black, _t);
		}
		for(int i=0;i<this.FShadow_ary.Length;i++){
			this.FShadow_ary[i].effectColor = Color.Lerp(this.FShadow_Color_ary[i], Color.black, _t);
		}
	}

	private void OnEventArgs (TEventArgs e) {
		switch (e.ID) {
		case TEventArgs.IDs.Ret_LeaderBoard_Data:
			break;
		}
	}

	//------------------------------------------------
	public void Update_Data(bool _fader_flag=false){
		// Needs SetData to have run first, since FData is read without a null check.
		this.Level_Data_Group0.SetData(TLevel_Datas.Instance.Get_Idx_Data(this.FData.Idx0));
		this.Level_Data_Group1.SetData(TLevel_Datas.Instance.Get_Idx_Data(this.FData.Idx1));
		this.Level_Data_Group2.SetData(TLevel_Datas.Instance.Get_Idx_Data(this.FData.Idx2));
		this.Level_Data_Group3.SetData(TLevel_Datas.Instance.Get_Idx_Data(this.FData.Idx3));

		// Only SetData asks for the fade; RefreshCellView redraws the four buttons without
		// darkening the row.
		if (_fader_flag) {
			this.FFader_Time = 0.250f;
			FaderColor (this.FFader_Time);
		}
	}
	public void SetData(TLevel_Datas_CellView_Data _data){
		this.FData = _data;
		Update_Data (true);
	}	
	public override void RefreshCellView () {
		Update_Data ();
	}
}
