/*
 * Caches its own UISprite and the GameManager in Start. Each frame Update checks that the game is
 * neither paused nor in fever and returns early when the sprite's fill is exactly 1.
 */
using UnityEngine;

/// <summary>
/// Kaikanゲージのスプライトを扱うクラスです。
/// </summary>
public class GaugeKaikan : MonoBehaviour
{
	//'GameManager'
	[SerializeField]
	private GameObject gameManager = null;

	private GameManager mGamemnager;		//GameManager

	private UISprite kaikanSprite;

	void Start ()
	{
		kaikanSprite = this.gameObject.GetComponent<UISprite>();
		mGamemnager = gameManager.GetComponent<GameManager>();
	}

	void Update ()
	{
		if(mGamemnager.stopFlag == false && mGamemnager.feverFlag == false)	//一時停止がオフだったら
		{
			if(kaikanSprite.fillAmount == 1.0f)			//Max1
			{
				return;
			}
		}
	}
}
