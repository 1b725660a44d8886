/*
 * Makes a UI Text blink like TFlash_Image, but the blink period in seconds is set by Flash_Time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFlash_Text : MonoBehaviour
{
	private Text 	Self_Text = null;
	public float	Flash_Time	= 0;

	private bool	FAction_Flag = false;

	public Color	color	{ get { return Self_Text.color; } }

	void Awake()
	{
		Self_Text = GetComponent<Text>();
	}

	void Start ()
	{	
	}

	void Update ()
	{
		if (FAction_Flag == false)
		{
			return;
		}

		// A zero or negative period is replaced with 1 second, which also avoids dividing by zero.
		if (Flash_Time <= 0)
		{
			Flash_Time	= 1.0f;
		}
		// With Flash_Time 2 and time 1.9 the phase is about 95, so ct is about 5 and alpha about
		// 0.25.
		int ct	= (100 - ((int)(Time.time * 1.0f / Flash_Time * 100.0f) % 100));
		if (ct < 20)
		{
			Self_Text.color	= new Color(Self_Text.color.r, 
				Self_Text.color.g, 
				Self_Text.color.b,
				ct / 20.0f);
		}
		else
		{
			Self_Text.color	= new Color(Self_Text.color.r, 
				Self_Text.color.g, 
				Self_Text.color.b,
				1.0f);
		}
	}

	/// <summary>
	/// Turning flashing off restores full opacity. Calling Hiden deactivates the object.
	/// </summary>
	public void	Show(bool _flag)
	{
		FAction_Flag	= _flag;
		if (FAction_Flag == false)
		{
			Self_Text.color	= new Color(Self_Text.color.r, 
				Self_Text.color.g, 
				Self_Text.color.b,
				1.0f);
		}

		this.gameObject.SetActive(true);
	}

	public void Hiden()
	{
		this.gameObject.SetActive(false);
	}
}
