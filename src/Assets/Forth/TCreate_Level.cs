/*
 * Component with no behaviour; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCreate_Level : MonoBehaviour {

	void Start () {
	    
	}

    void Update () {
	
	}
}
