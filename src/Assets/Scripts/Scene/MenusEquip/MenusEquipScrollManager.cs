/*
 * Shows scroll arrows only where further scrolling is possible: the left arrow hides when the
 * attached UIScrollBar value is 0, and the right arrow hides when it is 1. Start turns the checks
 * off if either arrow is unassigned.
 */
using UnityEngine;

public class MenusEquipScrollManager : MonoBehaviour
{
	private float	mScrollValue = 0.0f;					// スクロールの位置を管理	
	private bool	mSCrollFlag = true;						// スクロールを終了するかを管理するためのフラグ

	[SerializeField]
	private GameObject	mRightArrow = null;					// 右想定のスクロール
	[SerializeField]
	private GameObject	mLeftArrow = null;					// 左想定のスクロール

	// Use this for initialization
	void Start ()
	{
		if (mRightArrow == null || mLeftArrow == null)
		{
			mSCrollFlag = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mSCrollFlag)
		{
			mScrollValue = GetComponent<UIScrollBar>().scrollValue;

			if (mScrollValue == 0f)
			{
				mLeftArrow.SetActive (false);
			}
			else if (!mLeftArrow.activeSelf)
			{
				mLeftArrow.SetActive (true);
			}

			// The comparison is exact, so a value such as 0.999 still shows the right arrow.
			if (mScrollValue == 1f)
			{
				mRightArrow.SetActive (false);
			}
			else if (!mRightArrow.activeSelf)
			{
				mRightArrow.SetActive(true);
			}
		}
	}
}
