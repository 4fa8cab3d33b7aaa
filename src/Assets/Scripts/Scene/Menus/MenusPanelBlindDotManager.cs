/*
 * Animates a label as cycling dots, replacing its text every 30 frames counted in Update.
 */
using UnityEngine;

public class MenusPanelBlindDotManager : MonoBehaviour
{
	UILabel	mLabel;

	private string	labelText = string.Empty;
	private int		mFlameCounter;

	// Use this for initialization
	private void Start ()
	{
		mLabel = gameObject.GetComponent<UILabel>();
	}

	/// <summary>
	/// The next text comes from the current text length: length 0, 1 or 2 gives one, two or three
	/// dots, and 3 or more wraps back to one dot.
	/// </summary>
	private string GetTextDot(int length)
	{
		string	tmp = string.Empty;
	
		if (length >= 3)
		{
			tmp = ".";
			return tmp;
		}
		else
		{
			for(int i = 0; i < length + 1; ++i)
			{
				tmp += ".";
			}
		}
	
		return tmp;
	}

	private void RoopTextDot()
	{
		mLabel.text = GetTextDot(mLabel.text.Length);
	}

	// Update is called once per frame
	private void Update ()
	{
		++mFlameCounter;
		if (mFlameCounter >= 30)
		{
			mFlameCounter = 0;
			RoopTextDot();
		}
	}
}
