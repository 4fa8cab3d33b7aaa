/*
 * Drives the round's timer gauge from TimeManager.gameTime, which Start sets to zero. Each frame,
 * while the game is neither paused nor in fever and timeStart is on, Update turns elapsed time
 * into a sprite fill and rotates the gauge hand to match. Once the fill reaches 1 it shows the
 * time-up cut-in and sets GameManager's stop flag.
 */
using UnityEngine;

/// <summary>
/// タイマーで使用するゲームで1回だけ動くクラスです。
/// </summary>
public class GameTimer : MonoBehaviour
{
	//'たいむあっぷ'
	[SerializeField]
	private GameObject timeUpCutin = null;

	//'TimeManager.prefab'
	[SerializeField]
	private GameObject timeManager = null;

	//'GameManager'
	[SerializeField]
	private GameObject gameManager = null;

	//タイマーゲージ
	[SerializeField]
	private GameObject mTimeGauge = null;

	private GameManager mGamemnager;		//GameManager

	public bool mTimeStart = false;		//タイマーのリセットするのはTimeManagerです。

	public float mTimeFillAmount = 0.0f;

	private TimeManager mTimeManager;

	public float gameMaxTime = 20.0f;

	//タイマースタートフラグ
	public bool timeStart
	{
		get { return mTimeStart; }
		set { mTimeStart = value; }
	}

	public float timeFillAmount
	{
		get { return mTimeFillAmount; }
		set { mTimeFillAmount = value; }
	}

	/// <summary>
	/// タイマー開始。
	/// </summary>
	void SetTimer(bool flag)
	{
		mTimeStart = flag;
	}

	/// <summary>
	/// 初期化処理。
	/// </summary>
	void Start ()
	{
		mTimeManager = timeManager.GetComponent<TimeManager>();
		mGamemnager = gameManager.GetComponent<GameManager>();

		mTimeManager.gameTime = 0.0f;
	}

	/// <summary>
	/// 更新処理。
	/// </summary>
	void Update ()
	{
		//一時停止中でもフィーバー中でもなく、なおかつタイマー開始フラグがオンだったら
		if (mGamemnager.stopFlag == false && mGamemnager.feverFlag == false &&  mTimeStart == true)
		{
			UISprite sprite = this.gameObject.GetComponent<UISprite>();

			// Example: with gameTime 10 and gameMaxTime 20 the fill is 0.5, and the gauge below
			// turns to -180 degrees.
			sprite.fillAmount = mTimeManager.gameTime/gameMaxTime;		//1で時間切れ

			mTimeFillAmount = sprite.fillAmount;

			mTimeGauge.transform.rotation = Quaternion.Euler(0, 0, 360 * -sprite.fillAmount);

			if(sprite.fillAmount >= 1.0f)
			{
				timeUpCutin.SetActive(true);

				// Setting stopFlag makes the condition above false, so the cut-in and the
				// SetPinkBG message run once per stop.
				mGamemnager.stopFlag = true;

				mGamemnager.SendMessage("SetPinkBG");
			}
		}
	}
}
