/*
 * Runs the point shop: it queries four products through GoogleIAB, shows their prices, and starts
 * purchases only after an age-based monthly spending cap and a point ceiling pass. Awake registers
 * this object with the StoreKit and GoogleIAB listener objects. The public
 * DispPopUpPurchaseSuccess and DispPopUpPurchaseFail methods show a purchase's outcome. SetYenText
 * fills itemPrices, which feeds the limit checks, the purchase log and the monthly total. Spending
 * history lives in PlayerPrefs under MONTHLY_PURCHASE and LAST_PURCHASE_DATE. setWaitScreen also
 * drives SceneLoader.instance.sceanLoaderStart, which the navigation handlers check before acting.
 */
using UnityEngine;
using Prime31;

public class InterfaceMenusShopPurchasePoint : MonoBehaviour
{
	// ラベル
	[SerializeField] private GameObject mLabelItem01Yen;
	[SerializeField] private GameObject mLabelItem02Yen;
	[SerializeField] private GameObject mLabelItem03Yen;
	[SerializeField] private GameObject mLabelItem04Yen;
	[SerializeField] private GameObject mLabelItem01PP;
	[SerializeField] private GameObject mLabelItem02PP;
	[SerializeField] private GameObject mLabelItem03PP;
	[SerializeField] private GameObject mLabelItem04PP;
	// くるくる
	[SerializeField] private GameObject mBrindObject;
	// ポップアップ
	[SerializeField] private GameObject mPopUpLimitOver;
	[SerializeField] private GameObject mPopUpPurchaseSuccess;
	[SerializeField] private GameObject mPopUpPurchaseFail;
	[SerializeField] private GameObject mPopUpPurchaseHistroy;
	[SerializeField] private GameObject mLabelBuyPP;
	[SerializeField] private GameObject mLabelGetPP;

	private GoogleIABEventListener listenerAndroid;

	/// <summary>
	/// Prices in button order, index 0 to 3, parsed from the strings given to SetYenText; they stay
	/// 0 until that call.
	/// </summary>
	private int[] itemPrices = new int[4];

	/**
	 *  ポップアップを初期化
	 */
	private void InitPouUp()
	{
		// ポップアップの非表示
		mPopUpLimitOver.SetActive(false);
		// Hides every popup, shows both the yen and the PP label of each item, and then clears the
		// wait screen, which also lets taps through again.
		mPopUpPurchaseSuccess.SetActive(false);
		mPopUpPurchaseFail.SetActive(false);
		mPopUpPurchaseHistroy.SetActive(false);

		// 円・ＰＰ表記のを切り替え
		mLabelItem01PP.SetActive(true);
		mLabelItem01Yen.SetActive(true);
		mLabelItem02PP.SetActive(true);
		mLabelItem02Yen.SetActive(true);
		mLabelItem03PP.SetActive(true);
		mLabelItem03Yen.SetActive(true);
		mLabelItem04PP.SetActive(true);
		mLabelItem04Yen.SetActive(true);

		// waitぐるぐる無効
		setWaitScreen(false);
	}
	/**
	 *  商品情報を受けとり表示
	 */
	public void SetYenText( string[] priceList )
	{
		// priceList is read in reverse: priceList[3] feeds item 1 and itemPrices[0], down to
		// priceList[0] for item 4. Substring(1) drops the leading character and the rest is parsed
		// with thousands separators, so "¥1,200" gives 1200. Fewer than four entries or a
		// non-numeric remainder throws.
		UILabel item01 = mLabelItem01Yen.GetComponent<UILabel>();
		item01.text = priceList[3];
		itemPrices[0] = int.Parse( priceList[3].Substring(1), System.Globalization.NumberStyles.AllowThousands);

		UILabel item02 = mLabelItem02Yen.GetComponent<UILabel>();
		item02.text = priceList[2];
		itemPrices[1] = int.Parse( priceList[2].Substring(1), System.Globalization.NumberStyles.AllowThousands);

		UILabel item03 = mLabelItem03Yen.GetComponent<UILabel>();
		item03.text = priceList[1];
		itemPrices[2] = int.Parse( priceList[1].Substring(1), System.Globalization.NumberStyles.AllowThousands);

		UILabel item04 = mLabelItem04Yen.GetComponent<UILabel>();
		item04.text = priceList[0];
		itemPrices[3] = int.Parse( priceList[0].Substring(1), System.Globalization.NumberStyles.AllowThousands);
	}

	/**
	 *  ポップアップを閉じる
	 */
	public void OnClickPopUpOK()
	{
// Closing any of these popups resets the whole screen through InitPouUp.
InitPouUp();
SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	/**
	 *  ポップアップをOKを押された
	 */
	public void OnClickPopUpFailOK()
	{
		// Leaves the failure popup by switching to the Shop sub-scene instead of resetting this
		// screen in place.
		SceneLoader.instance.SendMessage("SwitchSubScene", "Shop");
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	/**
	 *  ボタン効果音処理
	 */
	private void OnClickBack()
	{
		// Ignored while sceanLoaderStart is set, which setWaitScreen(true) does whenever a popup
		// or the wait screen is up.
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			SceneLoader.instance.SendMessage("SwitchSubScene", "Shop");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
		}
	}

	private void OnClickHistory()
	{
		// データを読み込む
		SaveData.Load<SaveDataPoint>();
		// Reloads from storage before reading, so the popup shows getPoint and purchasePoint as
		// last saved.
		SaveDataPoint saveData = SaveData.GetContentsInstance<SaveDataPoint>();

		int pp = saveData.items[0].getPoint;

		int buyPP = saveData.items[0].purchasePoint;

		UILabel item = mLabelGetPP.GetComponent<UILabel>();
		item.text = pp.ToString();

		UILabel item2 = mLabelBuyPP.GetComponent<UILabel>();
		item2.text = buyPP.ToString();

		DispPopUpPurchaseHistory();
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	/**
	 *  ボタン効果音処理
	 */
	private void OnClickCommercialTransact()
	{
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			SceneLoader.instance.SendMessage("SwitchSubScene", "CommercialTransact");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}

	/**
	 *  ボタン効果音処理
	 */
	private void OnClickFundsTransact()
	{
		if(!(SceneLoader.instance.sceanLoaderStart))
		{
			SceneLoader.instance.SendMessage("SwitchSubScene", "FundsTransact");
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
		}
	}

	/// <summary>
	/// Button n passes index n - 1, matching the itemPrices order and the product identifiers
	/// chosen in PurchasePP.
	/// </summary>
	private void OnClickPurchase1()
	{
		PurchasePP( 0 );
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	private void OnClickPurchase2()
	{
		PurchasePP( 1 );
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	private void OnClickPurchase3()
	{
		PurchasePP( 2 );
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	private void OnClickPurchase4()
	{
		PurchasePP( 3 );
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
	}

	/// <summary>
	/// PPを課金.
	/// </summary>
	private void PurchasePP(int productId)
	{
		// 購入ログ
		int price = itemPrices[productId];
		// The price is logged under the name InterfaceMenusShopPurchasePoint.PurchasePP before any
		// limit check, so refused attempts are logged too.
		System.Collections.Hashtable log = new System.Collections.Hashtable();
		log.Add("price",price);
		FlurryManager.logEvent(this.GetType().Name + "." + "PurchasePP",log);

		// Wait画面を表示する
		setWaitScreen(true);

		// 年齢制限チェック
		if (IsPurchaseLimitOfMonth(productId))
		{
			// The wait screen stays on beneath the limit popup and blocks taps until OK calls
			// InitPouUp.
			DispPopUpLimitOver();
			return;
		}
		if (IsOverMaxPPLimit(productId))
		{
			DispPopUpLimitOver();
			return;
		}

		// 課金
		string productIdentifiler = string.Empty;
		// Indexes 0 to 3 map to the four store product identifiers; any other index leaves the
		// identifier empty.
		if (productId == 0) {
			productIdentifiler = "jp.co.brivolio.fentalor.001";
		} else if (productId == 1) {
			productIdentifiler = "jp.co.brivolio.fentalor.002";
		} else if (productId == 2) {
			productIdentifiler = "jp.co.brivolio.fentalor.003";
		} else if (productId == 3) {
			productIdentifiler = "jp.co.brivolio.fentalor.004";
		}
		// This method does not wait for a result; DispPopUpPurchaseSuccess and
		// DispPopUpPurchaseFail are the public entry points that show one.
		GoogleIAB.purchaseProduct(productIdentifiler);
	}

	/// <summary>
	/// Is over max point limit
	/// </summary>
	/// <returns><c>true</c>, if over max point limit was ised, <c>false</c> otherwise.</returns>
	/// <param name="productId">Product identifier.</param>
	private bool IsOverMaxPPLimit(int productId)
	{
		// True when the saved getPoint plus this item's price reaches 999999. For example, 998900
		// plus 1200 gives 1000100, so the purchase is refused.
		bool result = false;

		int price = itemPrices[productId];

		// データを読み込む
		SaveData.Load<SaveDataPoint>();
		SaveDataPoint pointData = SaveData.GetContentsInstance<SaveDataPoint>();
		// データを反映
		if (pointData.items[0].getPoint + price >= 999999)
		{
			result = true;
		}

		return result;
	}

	/**
	 *  月の購入制限
	 */
	private bool IsPurchaseLimitOfMonth( int productId )
	{
		// Caps the month's spending by age: 13 to 19 may reach 30000, under 13 only 5000, and 20
		// or over has no cap. A missing BIRTHDAY gives age 0 and so falls under the 5000 cap. For
		// example, age 15 with 29000 spent and a 1200 item gives 30200, which is refused.
		bool result = false;
		
		int price = itemPrices[productId];
		
		int age = GetPlayerAge();
		
		// Read before IsOverMonthLastPurchase, which may reset the stored total. When it does, the
		// cap check is skipped, so this earlier value is not used.
		int total = PlayerPrefs.GetInt("MONTHLY_PURCHASE");
		
		if (!IsOverMonthLastPurchase())
		{
			if (age >= 13 && age < 20)
			{
				if (total + price > 30000)
				{
					result = true;
				}
			}
			else if (age < 13)
			{
				if (total + price > 5000)
				{
					result = true;
				}
			}
		}
		
		return result;
	}
	
	/**
	 *  年齢を取得
	 */
	private int GetPlayerAge()
	{
		// Returns 0 when BIRTHDAY is unset or empty; a value that DateTime.Parse cannot read
		// throws.
		int age = 0;
		
		string birthday = PlayerPrefs.GetString("BIRTHDAY");
		if (!string.IsNullOrEmpty(birthday))
		{
			System.DateTime birthDate = System.DateTime.Parse(birthday);
			System.DateTime today     = System.DateTime.Now;
			
			return GetAge( birthDate, today );
		}
		
		return age;
	}
	
	/**
	 *  年齢を求める
	 */
	private int GetAge( System.DateTime birthDate, System.DateTime today ) {
		
		// Counts whole years: with a birthday in May and today in April, the year difference is
		// reduced by one.
		int age = today.Year - birthDate.Year;
		
		// 今年まだ誕生日を迎えてないなら、１引く
		if (today.Month < birthDate.Month ||
		    (today.Month == birthDate.Month && today.Day < birthDate.Day))
			age--;
		
		return age;
	}
	
	/**
	 *  商品IDから値段を取得
	 */
	private int GetProductPrice( string identifier )
	{
		// Maps a product identifier back to its itemPrices entry; an unknown identifier gives 0.
		int result = 0;
		if (identifier == "jp.co.brivolio.fentalor.001")
		{
			result = itemPrices[ 0 ];
		}
		else if (identifier == "jp.co.brivolio.fentalor.002")
		{
			result = itemPrices[ 1 ];
		}
		else if (identifier == "jp.co.brivolio.fentalor.003")
		{
			result = itemPrices[ 2 ];
		}
		else if (identifier == "jp.co.brivolio.fentalor.004")
		{
			result = itemPrices[ 3 ];
		}
		
		return result;
	}
	
	/**
	 *  課金日を加算
	 */
	public void SetPurchaseDate( string identifier )
	{
		// Adds the bought item's price to MONTHLY_PURCHASE. It starts over from this price when
		// there is no last date or that date's month differs from now. Today is then stored as the
		// new last purchase date.
		System.DateTime now = System.DateTime.Now;
		
		string lastDate = PlayerPrefs.GetString("LAST_PURCHASE_DATE");
		
		int monthlyTotal = 0;
		if (!string.IsNullOrEmpty(lastDate))
		{
			System.DateTime lastPurchaseDate = System.DateTime.Parse(lastDate);
			if (lastPurchaseDate.Month != now.Month)
			{
				monthlyTotal = GetProductPrice(identifier);
			}
			else
			{
				monthlyTotal = PlayerPrefs.GetInt("MONTHLY_PURCHASE") + GetProductPrice(identifier);
			}
		}
		else
		{
			monthlyTotal = GetProductPrice(identifier);
		}
		
		PlayerPrefs.SetInt("MONTHLY_PURCHASE", monthlyTotal);
		// 課金日
		PlayerPrefs.SetString( "LAST_PURCHASE_DATE", now.ToString("yyyy/MM/dd") );
		PlayerPrefs.Save();
	}
	
	/**
	 *  前回の課金が今月より前か
	 */
	private bool IsOverMonthLastPurchase()
	{
		// Returns true, meaning no monthly cap applies, unless the last purchase fell in the
		// current year and month. Whenever it returns true it also resets MONTHLY_PURCHASE to 0
		// and saves.
		bool result = true;
		
		string lastDate = PlayerPrefs.GetString("LAST_PURCHASE_DATE");
		if (!string.IsNullOrEmpty(lastDate))
		{
			System.DateTime now = System.DateTime.Now;
			System.DateTime lastPurchaseDate = System.DateTime.Parse(lastDate);
			if (now.Year == lastPurchaseDate.Year && now.Month == lastPurchaseDate.Month)
			{
				result = false;
			}
			else
			{
				PlayerPrefs.SetInt("MONTHLY_PURCHASE", 0);
				PlayerPrefs.Save();
			}
		}
		else
		{
			PlayerPrefs.SetInt("MONTHLY_PURCHASE", 0);
			PlayerPrefs.Save();
		}
		
		return result;
	}

	/// <summary>
	/// Gets the add point.
	/// </summary>
	/// <returns>The add point.</returns>
	/// <param name="productId">Product identifier.</param>
	private int GetAddPoint(string productId)
	{
		// Points granted per product: 3000, 7000, 18000 and 38000 for the four identifiers in
		// order; any other identifier adds nothing.
		int result = 0;
		if (productId == "jp.co.brivolio.fentalor.001") {
			result = 3000;
		} else if (productId == "jp.co.brivolio.fentalor.002") {
			result = 7000;
		} else if (productId == "jp.co.brivolio.fentalor.003") {
			result = 18000;
		} else if (productId == "jp.co.brivolio.fentalor.004") {
			result = 38000;
		}
		return result;
	}

	/// <summary>
	/// Disps the pop up purchase fail.
	/// </summary>
	public void DispPopUpPurchaseFail()
	{
		// 画面を隠す
		setWaitScreen(true);

		// The wait screen stays on beneath the popup, and its OK button switches back to the Shop
		// sub-scene.
		mPopUpPurchaseFail.SetActive(true);
	}

	/// <summary>
	/// Disps the pop up purchase success.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public void DispPopUpPurchaseSuccess(string productId)
	{
		//購入したポイントをデータベースに登録
		int addPoint = GetAddPoint( productId );
		// Reloads, adds the granted points to purchasePoint and saves before recording the monthly
		// total, so both stores are updated before the popup shows.
		SaveData.Load<SaveDataPoint>();
		SaveDataPoint saveDataPoint = SaveData.GetContentsInstance<SaveDataPoint>();
		int saveData = saveDataPoint.items[0].purchasePoint;
		saveDataPoint.items[0].purchasePoint = saveData + addPoint;
		saveDataPoint.Save();
		SetPurchaseDate( productId );

		// ポップアップ表示
		setWaitScreen(true);
		mPopUpPurchaseSuccess.SetActive(true);
	}

	/// <summary>
	/// Disps the pop up limit over.
	/// </summary>
	public void DispPopUpLimitOver()
	{
		setWaitScreen(true);
		mPopUpLimitOver.SetActive(true);
	}

	/// <summary>
	/// Disps the pop up purchase history.
	/// </summary>
	public void DispPopUpPurchaseHistory()
	{
		setWaitScreen(true);
		mPopUpPurchaseHistroy.SetActive(true);
	}

	/// <summary>
	/// Sets the wait screen.
	/// </summary>
	/// <param name="set">If set to <c>true</c> set.</param>
	public void setWaitScreen( bool set )
	{
		// 画面隠す
		mBrindObject.SetActive(set);
		
		// クリックできないように
		if (set)
		{
			// While true, OnClickBack, OnClickCommercialTransact, OnClickFundsTransact and other
			// menu handlers that test this flag ignore taps.
			SceneLoader.instance.sceanLoaderStart = true;
		}
		else
		{
			SceneLoader.instance.sceanLoaderStart = false;
		}
	}
	
	//プラットフォーム固有で違う部分
	void Awake()
	{
		//iOSの場合StoreKitEventListenerを探してマネージャーセット
		StoreKitEventListener storeKitEvent = GameObject.Find ("StoreKitEventListener").GetComponent<StoreKitEventListener> ();
		// Both listeners are looked up by object name; if either is missing from the scene,
		// GetComponent on the null result throws and registration stops.
		storeKitEvent.SetPurchaseManager (this);

		//Androidの場合GoogleIABEventListenerを探してマネージャーセット
		GoogleIABEventListener googleIABEvent = GameObject.Find ("GoogleIABEventListener").GetComponent<GoogleIABEventListener> ();
		googleIABEvent.SetPurchaseManager (this);
	}
	
	void Start()
	{
		// Input stays blocked from the start; within this class only InitPouUp turns the wait
		// screen off.
		setWaitScreen(true);
		
		// フッター変更
		GameObject obj = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject;
		UISprite button = obj.GetComponent<UISprite>();
		button.spriteName = "footerfont_Point";
		
		string[] itemIDs = { 
			"jp.co.brivolio.fentalor.001",
			"jp.co.brivolio.fentalor.002",
			"jp.co.brivolio.fentalor.003",
			"jp.co.brivolio.fentalor.004",
		};
		
		// Asks the store about the four products; the reply is not awaited here.
		GoogleIAB.queryInventory(
			itemIDs
		);
	}
	
	void OnGUI()
	{
		// Debug builds only: draws the age and the monthly-limit state from PlayerPrefs on every
		// GUI pass.
		if( Debug.isDebugBuild )
		{
			GUIStyle prop = GUIStyle.none;
			prop.normal.textColor = Color.white;
			prop.richText = true;
			prop.fontSize = 30;

			GUILayout.Label("Age:" + GetPlayerAge(), prop);
			System.DateTime now = System.DateTime.Now;
			GUILayout.Label("now date:" + now, prop);
			GUILayout.Label("lastPurchase date:" + PlayerPrefs.GetString("LAST_PURCHASE_DATE"), prop);
			GUILayout.Label("purchase total monsthly:" + PlayerPrefs.GetInt("MONTHLY_PURCHASE"), prop);
		}
	}
}
