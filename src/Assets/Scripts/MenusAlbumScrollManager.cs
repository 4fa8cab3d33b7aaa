/*
 * Shows or hides the scroll arrows each frame based on the sibling UIScrollBar's value: the left
 * arrow is hidden at exactly 0 and the right arrow at exactly 1. If either arrow is missing, Start
 * switches this behaviour off.
 */
using UnityEngine;

public class MenusAlbumScrollManager : MonoBehaviour {
	
	[SerializeField]
	GameObject mRightArrow;
	[SerializeField]
	GameObject mLeftArrow;
	float mScrollValue;
	bool mSCrollFlag = true;

	void Start () {
	if (mRightArrow == null || mLeftArrow == null) {
			mSCrollFlag = false;
		}
	}
	
	void Update () {
		if (mSCrollFlag) {
			mScrollValue = this.GetComponent<UIScrollBar>().scrollValue;
			if (mScrollValue == 0) {
				mLeftArrow.SetActive(false);;
			} else {
				if (mLeftArrow.activeSelf == false) {
					mLeftArrow.SetActive(true);
				}
			}
			if (mScrollValue == 1) {
				mRightArrow.SetActive(false);;
			} else {
				if (mRightArrow.activeSelf == false) {
					mRightArrow.SetActive(true);
				}
			}
		}
	}
}
