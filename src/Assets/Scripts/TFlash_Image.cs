/*
 * Makes a UI Image blink by dropping its alpha near the end of every second while flashing is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFlash_Image : MonoBehaviour
{
	private Image	Self_Image = null;
	private bool	FAction_Flag = false;

	/// <summary>
	/// Reading color before Awake has run throws, because Self_Image is still null.
	/// </summary>
	public Color	color	{ get { return Self_Image.color; } }

	void Awake()
	{
		Self_Image = GetComponent<Image>();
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

		// ct runs from 1 to 100 over each second. At time 3.9 it is 10, so alpha is 0.5. Fading
		// covers only the last fifth of the second.
		int ct	= (100 - ((int)(Time.time * 100.0f) % 100));
		if (ct < 20)
		{
			Self_Image.color	= new Color(Self_Image.color.r,
				Self_Image.color.g,
				Self_Image.color.b,
				ct / 20.0f);
		}
		else
		{
			Self_Image.color	= new Color(Self_Image.color.r,
				Self_Image.color.g,
				Self_Image.color.b,
				1);
		}
	}

	/// <summary>
	/// Turning flashing off resets alpha to 1. Either way the object is made active.
	/// </summary>
	public void	Show(bool _flag)
	{
		FAction_Flag	= _flag;
		if (FAction_Flag == false)
		{
			Self_Image.color	= new Color(Self_Image.color.r,
				Self_Image.color.g,
				Self_Image.color.b,
				1);
		}
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
