/*
 * Drains a fill gauge by oshiokiMinus every frame, without time scaling, while the game manager's
 * stopFlag and feverFlag are both false. SetOshioki is reached by SendMessage from
 * TutorialSpringGridVertex.
 */
using UnityEngine;

public class TutorialGaugeOshioki : MonoBehaviour 
{
	[SerializeField]
	private GameObject gameManager = null;
	[SerializeField]
	private GameObject mItemSelect = null;
	[SerializeField]
	private GameObject mLabelPP = null;
	private TutorialGameManager mGamemnager;

	public float oshiokiMinus;
	private UISprite oshiokiSprite;

	private UISprite mKlapPanelSprite;
	private UISprite mKlapPanelBackSprite;
	private UISprite mStrokePanelSprite;
	private UISprite mStrokePanelBackSprite;

	// Use this for initialization
	void Start () 
	{
		oshiokiSprite = gameObject.GetComponent<UISprite>();
		
		mGamemnager = gameManager.GetComponent<TutorialGameManager> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mGamemnager.stopFlag == false && mGamemnager.feverFlag == false)
		{
			oshiokiSprite.fillAmount -= oshiokiMinus;
		}
	}

	void SetOshioki(float value)
	{
		// Adds the value plus 5% of the current fill: 0.4 with value 0.1 becomes 0.52.
		oshiokiSprite.fillAmount += value+0.05f*oshiokiSprite.fillAmount;
	}
}
