/*
 * Shows or hides a blind sprite and the two connecting labels as one unit; Start calls OffBlind,
 * so all three stay hidden until OnBlind runs.
 */
using UnityEngine;

public class MenusPanelBlindManager : MonoBehaviour
{
	[SerializeField]
	GameObject	mSprite = null;
	public GameObject	mLabelConnecting = null;
	public GameObject	mLabelConnectingDot = null;

	public void OnBlind()
	{
		mSprite.SetActive(true);

		mLabelConnecting.SetActive(true);
		mLabelConnectingDot.SetActive(true);
	}

	public void OffBlind()
	{		
		mSprite.SetActive(false);

		mLabelConnecting.SetActive(false);
		mLabelConnectingDot.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
		OffBlind();
	}
}
