using UnityEngine;

/// <summary>
/// Holds no state, so instances differ only by reference identity.
/// </summary>
public class TLevel_Title_CellView_Data{
	// Use this for initialization
	public TLevel_Title_CellView_Data(){
	}	
}
