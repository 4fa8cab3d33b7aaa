/*
 * Drains a fill gauge by kaikanMinus every frame, without time scaling, while the game manager's
 * stopFlag and feverFlag are both false. SetKaikan is reached by SendMessage from
 * TutorialSpringGridVertex.
 */
using UnityEngine;

public class TutorialGaugeKaikan : MonoBehaviour 
{
	[SerializeField]
	private GameObject gameManager = null;
	[SerializeField]
	private GameObject mItemSelect = null;
	[SerializeField]
	private GameObject mLabelPP = null;
	private TutorialGameManager mGamemnager;

	public float kaikanMinus;
	private UISprite kaikanSprite;

	private UISprite mKlapPanelSprite;
	private UISprite mKlapPanelBackSprite;
	private UISprite mStrokePanelSprite;
	private UISprite mStrokePanelBackSprite;

	// Use this for initialization
	void Start () 
	{
		kaikanSprite = gameObject.GetComponent<UISprite>();

		mGamemnager = gameManager.GetComponent<TutorialGameManager> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mGamemnager.stopFlag == false && mGamemnager.feverFlag == false)
		{
			kaikanSprite.fillAmount -= kaikanMinus;
		}
	}

	void SetKaikan(float value)
	{
		// Adds the value plus 5% of the current fill: 0.4 with value 0.1 becomes 0.52.
		kaikanSprite.fillAmount += value+0.05f*kaikanSprite.fillAmount;
	}
}
