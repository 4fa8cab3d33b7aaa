/*
 * Runs the shop screen's two point-spending flows: a random equipment draw for a fixed 500 points,
 * and the purchase of the next extra stage at a per-stage price. Each flow opens a confirm popup
 * behind a shared cancel wall. On confirmation it subtracts from the first point record, saves the
 * item or extra-stage data, and refreshes banners and labels. mTouchItemGasha and mTouchExtraGasha
 * stop one flow from opening while the other's popup is up, and mGashaponEffectIconFlag tells the
 * cancel wall whether a draw result is still showing. A draw also raises the scene loader's start
 * flag, which blocks the sub-scene switches in this class until the detail popup or the cancel
 * wall lowers it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

public class InterfaceMenusShop : MonoBehaviour 
{
    [SerializeField]
	private GameObject mConfirmPopup;
    [SerializeField]
    private GameObject mExtraConfirmPopup;
    [SerializeField]
    private GameObject mPointBuyGlay;
    [SerializeField]
    private GameObject mShopBannerExStageGlay;
    [SerializeField]
    private GameObject mShopBannerItemGlay;
    [SerializeField]
     private GameObject mExtraNotPointPopup;
    [SerializeField]
     private GameObject mExtraCompletePopup;
    [SerializeField]
     private GameObject mItemDetailPopup;
	[SerializeField]
	private GameObject mCancelWall;
	[SerializeField]
	private UILabel 	mExtraRequirePointLabel;
	[SerializeField]
	private UILabel 	mItemRequirePointLabel;
	[SerializeField]
	private GameObject	mGashaponEffect;
	[SerializeField]
	private UISprite	mExStageNumber;
	[SerializeField]
	private UILabel 	mExtraBuyNumber;

	/// <summary>
	/// Number of the last drawn item, passed from OnClickConfirmOk to OnClickGashaponEffectEnd:
	/// values up to the klap count name a klap item, and larger values name a stroke item shifted
	/// up by the klap count.
	/// </summary>
	private int 	mEquipNumber;
	
	/// <summary>
	/// True from the moment a draw result is shown until OnClickGashaponEffectEnd runs;
	/// OnClickCancelWall reads it to finish the draw display instead of only closing popups.
	/// </summary>
	private bool 	mGashaponEffectIconFlag;

    // 抽選したのかのフラグ
    private bool mTouchItemGasha;
    /// <summary>
    /// Each flag is set when its flow opens a popup and is checked by the other flow's click
    /// handler, so the item draw and the extra purchase cannot be started together; the cancel,
    /// back and buy-points handlers clear them.
    /// </summary>
    private bool mTouchExtraGasha;

    /// <summary>
    /// Points one item draw costs; compared in OnClickItem and subtracted in OnClickConfirmOk.
    /// </summary>
    private const int EQUIP_COST = 500;
    [SerializeField]
    private GameObject mGachaEffect;

	//--------------------------------------------------
    private void OnClickItem()
    {
        // Refused while an extra-stage popup flow is open.
        if (!mTouchExtraGasha)
        {
            mTouchItemGasha = true;
            SaveData.Load<SaveDataPoint>();
            SaveDataPoint pointData = SaveData.GetContentsInstance<SaveDataPoint>();
            // Only the first point record counts as the balance; for example 480 points fails the
            // 500 check and opens the not-enough-points popup instead of the confirm popup.
            if (EQUIP_COST <= pointData.items[0].point)
            {
                SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
                mConfirmPopup.SetActive(true);
                mCancelWall.SetActive(true);
                TweenScale tgt = mConfirmPopup.GetComponent<TweenScale>();
                // Reset before Play so the scale tween restarts from its beginning each time the
                // popup opens.
                tgt.Reset();
                tgt.Play(true);
            }
            else
            {
                mExtraNotPointPopup.SetActive(true);
                mCancelWall.SetActive(true);
                SoundManager.Instance.PlaySE(SoundManager.SE_NUM.ERROR1);
            }
            mGashaponEffectIconFlag = false;
        }
    }

	//--------------------------------------------------
    private void OnClickConfirmOk()
    {
        // The Equip child's alpha tween is restarted before the draw, while its rotation tween and
        // sprite are set only after the result is known.
        var anim = mGashaponEffect.transform.FindChild("Equip").gameObject.GetComponent<TweenAlpha>();
		anim.Reset();
		anim.Play(true);

        // The draw effect is placed under GUIPanel at z -10, and the loader start flag is raised
        // so sub-scene switches are held until the result popup is dismissed.
        GameObject gachaObj = (GameObject)Instantiate(mGachaEffect, Vector3.zero, Quaternion.identity);
        gachaObj.transform.parent = GameObject.Find("GUIPanel").transform;
        gachaObj.transform.localPosition = new Vector3(0, 0, -10);
        
        SceneLoader.instance.sceanLoaderStart = true;

        mTouchItemGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.ICONSHUFFLE);
        SaveData.Load<SaveDataPoint>();
        SaveDataPoint pointData = SaveData.GetContentsInstance<SaveDataPoint>();
        // Points are subtracted and saved before the draw runs.
        pointData.items[0].SubtractPoint(EQUIP_COST);
        pointData.Save();
		mConfirmPopup.SetActive(false);

		// あたった装備ものの番号を選択
		SaveData.Load<SaveDataKlapItem>();
		SaveDataKlapItem klapData = SaveData.GetContentsInstance<SaveDataKlapItem>();
		SaveData.Load<SaveDataStrokeItem>();
		SaveDataStrokeItem strokeData = SaveData.GetContentsInstance<SaveDataStrokeItem>();
		var isDrawn = false;
		// Repeats until the chosen list yields an entry not yet owned.
		do
		{
			// Random.Range with ints excludes its upper bound, so this picks 2 to the klap count,
			// and index mEquipNumber - 1 never reaches entry 0 of either list; a coin flip then
			// picks the klap or the stroke list.
			mEquipNumber = UnityEngine.Random.Range(2, klapData.items.Count + 1);
			
			// どのアイテムにしようかの抽選
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				// あたった装備をすでに持っていれば再抽選
				if (!klapData.items[mEquipNumber - 1].isGet)
				{
					// Set in memory here so that the loop ends; the list is saved further down.
					klapData.items[mEquipNumber - 1].isGet = true;
					isDrawn = true;
				}
			}
			else
			{
				// あたった装備をすでに持っていれば再抽選
				if (!strokeData.items[mEquipNumber - 1].isGet)
				{
					strokeData.items[mEquipNumber - 1].isGet = true;
					isDrawn = true;
					// Example: with 10 klap items and stroke slot 4 picked, mEquipNumber becomes
					// 14; later code subtracts 10 again to get sprite large_4 and stroke index 3.
					mEquipNumber += klapData.items.Count; // 数字をずらすことでどっちのバンドルか判断する
				}
			}
		}
		while (!isDrawn);

        // The analytics event carries the combined number, so stroke items are logged above the
        // klap count.
        Hashtable eventParams = new Hashtable();
        eventParams.Add("type", "item");
        eventParams.Add("id", mEquipNumber);
        FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "OnClickConfirmOk"), eventParams);

		// ひょうじ
		mGashaponEffect.SetActive(true);
		var target = mGashaponEffect.transform.FindChild("Equip").gameObject;
		UISprite sprite = target.GetComponent<UISprite>();
		TweenRotation anim2 = target.transform.GetComponent<TweenRotation>();
		anim2.Reset();
		anim2.Play(true);
		// From here on the cancel wall finishes the draw display through OnClickGashaponEffectEnd.
		mGashaponEffectIconFlag = true;

        // Numbers up to the klap count use the Klap bundle atlas; sprite names are large_ plus the
        // item's 1-based number within its own list.
        if (mEquipNumber <= klapData.items.Count)
        {
            GameObject matObject = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
            UIAtlas atlas = matObject.GetComponent<UIAtlas>();
            sprite.atlas = atlas;
            sprite.spriteName = "large_" + mEquipNumber;

			// Saving the list makes the flag set during the draw persist.
			klapData.items[mEquipNumber - 1].isGet = true;
            klapData.Save();
        }
        else
        {
            // abが分かれているので調整する
            // 数字をずらしたのをもとにもどして保存する

            GameObject matObject = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
            UIAtlas atlas = matObject.GetComponent<UIAtlas>();
            sprite.atlas = atlas;
            sprite.spriteName = "large_" + (mEquipNumber - klapData.items.Count);

            strokeData.items[mEquipNumber - klapData.items.Count - 1].isGet = true;
            strokeData.Save();
        }
	}

	//--------------------------------------------------
	private void OnClickGashaponEffectEnd()
	{
		// Hides the draw effect and fills the detail popup for mEquipNumber with the same split as
		// the draw: the sprite comes from the item's bundle atlas, and the name and comment come
		// from the matching Resources asset at the 0-based index.
		SoundManager.Instance.PlaySE(SoundManager.SE_NUM.ICONSTOP);
		mGashaponEffect.SetActive(false);
		mGashaponEffectIconFlag = false;

		// Reloaded so the completion check below sees the flags saved by OnClickConfirmOk.
		SaveData.Load<SaveDataKlapItem>();
		SaveDataKlapItem klapData = SaveData.GetContentsInstance<SaveDataKlapItem>();
		SaveData.Load<SaveDataStrokeItem>();
		SaveDataStrokeItem strokeData	= SaveData.GetContentsInstance<SaveDataStrokeItem>();

		var target = mItemDetailPopup.transform.FindChild("Equip").gameObject;
		UISprite sprite = target.GetComponent<UISprite>();
		// あたったスプライトを表示
		if (mEquipNumber <= klapData.items.Count)
		{
            mItemDetailPopup.SetActive(true);
            // クラップのバンドル
            GameObject matObject = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
			UIAtlas atlas = matObject.GetComponent<UIAtlas>();
			sprite.atlas = atlas;
			sprite.spriteName = "large_" + mEquipNumber;

			// アイテム詳細を表示
			KlapItemAsset item	= (KlapItemAsset)Resources.Load("Assets/KlapItem", typeof(KlapItemAsset));
			var equipName		= mItemDetailPopup.transform.FindChild("Equip_Name").gameObject.GetComponent<UILabel>();
			equipName.text = item.item[mEquipNumber - 1].itemName;
			var equipDetail		= mItemDetailPopup.transform.FindChild("Equip_Detail").gameObject.GetComponent<UILabel>();
			equipDetail.text = item.item[mEquipNumber - 1].itemComment;
		}
		else
		{
            mItemDetailPopup.SetActive(true);
            // ストロークのバンドル
            GameObject matObject = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
			UIAtlas atlas = matObject.GetComponent<UIAtlas>();
			sprite.atlas = atlas;
			sprite.spriteName = "large_" + (mEquipNumber - klapData.items.Count);

			// アイテム詳細を表示
			StrokeItemAsset item = (StrokeItemAsset)Resources.Load("Assets/StrokeItem", typeof(StrokeItemAsset));
			var equipName = mItemDetailPopup.transform.FindChild("Equip_Name").gameObject.GetComponent<UILabel>();
			equipName.text = item.item[mEquipNumber - klapData.items.Count - 1].itemName;
			var equipDetail = mItemDetailPopup.transform.FindChild("Equip_Detail").gameObject.GetComponent<UILabel>();
            equipDetail.text = item.item[mEquipNumber - klapData.items.Count - 1].itemComment;
        }


        // アイテムすべてに対しての初回入手完了判定はここで行う
        bool complete = true;
        // Complete only when every entry of both lists is owned; each loop stops at the first
        // missing entry.
        for (int i = 0; i < klapData.items.Count; ++i)
        {
            if (!klapData.items[i].isGet)
            {
                complete = false;
                break;
            }
        }
        for (int i = 0; i < strokeData.items.Count; ++i)
        {
            if (!strokeData.items[i].isGet)
            {
                complete = false;
                break;
            }
        }

        if (complete)
        {
            mShopBannerItemGlay.SetActive(true);

            // The point-buy banner goes grey only once both the item and the extra-stage banners
            // are grey; OnClickExtraConfirmOk makes the mirror check.
            if (mShopBannerExStageGlay.activeSelf)
            {
                mPointBuyGlay.SetActive(true);
            }
            mItemRequirePointLabel.text = "Complete!!!";
        }
    }
	//--------------------------------------------------
    private void OnClickConfirmCancel()
    {
        // Closes the confirm popup without spending points and lets the extra flow open again.
        mTouchItemGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        mConfirmPopup.SetActive(false);
		mCancelWall.SetActive(false);
    }

    //--------------------------------------------------
    private void OnClickExtra() 
    {
        // Refused while an item draw popup is open.
        if (!mTouchItemGasha)
        {
            SaveData.Load<SaveDataExtra>();
            SaveDataExtra extraData = SaveData.GetContentsInstance<SaveDataExtra>();
            // The saved extra counter goes up by one per purchase and also serves as the index of
            // the next stage's price in the ExtraStage asset.
            int stageId = extraData.items[0].extra;

            SaveData.Load<SaveDataExtraStage>();
            SaveDataExtraStage extraStageData = SaveData.GetContentsInstance<SaveDataExtraStage>();

            ExtraStageAsset exAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));

            SaveData.Load<SaveDataPoint>();
            SaveDataPoint pointData = SaveData.GetContentsInstance<SaveDataPoint>();

            // Once the counter reaches the saved stage count, nothing opens and the flag stays
            // unset.
            if (stageId < extraStageData.items.Count)
            {
                mTouchExtraGasha = true;
                // Example: if this stage's openPoint is 300, a balance of 299 shows the not-enough
                // popup and 300 shows the confirm popup.
                if (exAsset.item[stageId].openPoint <= pointData.items[0].point)
                {
                    mExtraConfirmPopup.SetActive(true);
                    mCancelWall.SetActive(true);
                    TweenScale tgt = mExtraConfirmPopup.GetComponent<TweenScale>();
                    tgt.Reset();
                    tgt.Play(true);
                    SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
                }
                else
                {
                    mExtraNotPointPopup.SetActive(true);
                    mCancelWall.SetActive(true);
                    SoundManager.Instance.PlaySE(SoundManager.SE_NUM.ERROR1);
                }
            }
        }        
    }

	//--------------------------------------------------
    private void OnClickExtraConfirmOk()
    {
        mTouchItemGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.BUYEX);
        SaveData.Load<SaveDataExtra>();
        SaveDataExtra extraData = SaveData.GetContentsInstance<SaveDataExtra>();
        int stageId = extraData.items[0].extra;

        SaveData.Load<SaveDataExtraStage>();
        SaveDataExtraStage extraStageData = SaveData.GetContentsInstance<SaveDataExtraStage>();

        ExtraStageAsset exAsset = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));

        Hashtable eventParams = new Hashtable();
        eventParams.Add("type", "stage");
        // The stage is logged 1-based.
        eventParams.Add("id", stageId + 1);
        FlurryManager.logEvent(string.Format("{0}.{1}", GetType().Name, "OnClickExtraConfirmOk"), eventParams);

        SaveData.Load<SaveDataPoint>();
        SaveDataPoint pointData = SaveData.GetContentsInstance<SaveDataPoint>();


        // Same bound as in OnClickExtra, checked again against the reloaded counter.
        if (stageId < extraStageData.items.Count)
        {
            mExtraCompletePopup.SetActive(true);
            // Example: counter 0 becomes 1 and is saved, the stage number sprite becomes "2", the
            // bought-count label shows 1, and stage 0's price is subtracted.
            extraData.items[0].extra++;
            extraData.Save();
            mExStageNumber.spriteName = (extraData.items[0].extra + 1).ToString();
            mExtraBuyNumber.text = extraData.items[0].extra.ToString();
            pointData.items[0].SubtractPoint(exAsset.item[stageId].openPoint);
            pointData.Save();
			SoundManager.Instance.PlaySE(SoundManager.SE_NUM.BUYEX);

            // When the counter reaches the stage count, all stages are bought: the banner greys,
            // and the point-buy banner also greys if the item banner already is.
            if (extraData.items[0].extra == extraStageData.items.Count)
            {
                mShopBannerExStageGlay.SetActive(true);
                if (mShopBannerItemGlay.activeSelf)
                {
                    mPointBuyGlay.SetActive(true);
                }
				mExtraRequirePointLabel.text = "MAX!!!";
			}
			else
			{
				// stageId + 1 equals the new counter, so the label shows the next stage's price
				// with a PP suffix.
				mExtraRequirePointLabel.text = exAsset.item[stageId +1].openPoint.ToString() + "PP";
			}
        }
        mExtraConfirmPopup.SetActive(false);
    }
	//--------------------------------------------------
    private void OnClickExtraConfirmCancel()
    {
        mTouchExtraGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        mExtraConfirmPopup.SetActive(false);
		mCancelWall.SetActive(false);
    }

	//--------------------------------------------------
    private void OnClickBuyPoints() 
    {
        // Clears both flow flags and the popup before taking the point purchase path.
        mTouchExtraGasha = false;
        mTouchItemGasha = false;
        mExtraNotPointPopup.SetActive(false);
        mCancelWall.SetActive(false);
        OnClickPurchasePoint();
    }
	//--------------------------------------------------
    private void OnClickBuyPointsBack() 
    {
        mTouchExtraGasha = false;
        mTouchItemGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        mExtraNotPointPopup.SetActive(false);
		mCancelWall.SetActive(false);
    }
	//--------------------------------------------------
    private void OnClickCompleteClose() 
    {
        // Only the extra flag is cleared, matching the flow that opened this popup.
        mTouchExtraGasha = false;

        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        mExtraCompletePopup.SetActive(false);
		mCancelWall.SetActive(false);
    }

    private void OnClickCompletGoStage()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        PlayerPrefs.SetString("ResultSubMenu", "Extra");
        mExtraCompletePopup.SetActive(false);
        SaveData.Load<SaveDataExtra>();
        SaveDataExtra extraData = SaveData.GetContentsInstance<SaveDataExtra>();

        // Read after OnClickExtraConfirmOk advanced it, so it is one more than the index that was
        // priced at purchase.
        int latestStageId = extraData.items[0].extra;
        GameObject detail             = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
        KeepToNormalDetail asset      = detail.GetComponent<KeepToNormalDetail>();
        asset.stageId                 = latestStageId;
        asset.stageTypeNormal         = 0;
        Destroy(detail);

        MenuManager menuManager = null;
        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        menuManager.activeMenuId = MenuManager.MenuModeStage;
        // The switch is skipped while the loader start flag is raised, as it is after a draw until
        // its popups are closed.
        if (!SceneLoader.instance.sceanLoaderStart)
        {
            SceneLoader.instance.SendMessage("SwitchSubScene", "Extra");
        }

    }


    //--------------------------------------------------
    private void OnClickItemDetail()
    {
        // Lowers the loader flags raised by the draw so sub-scene switches work again.
        SceneLoader.instance.sceneLoaderTemp = 0;
        SceneLoader.instance.sceanLoaderStart = false;
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);
        mItemDetailPopup.SetActive(false);
        mCancelWall.SetActive(false);
    }

	//--------------------------------------------------
	private void OnClickCancelWall()
	{
		mTouchItemGasha = false;
		mTouchExtraGasha = false;
		mConfirmPopup.SetActive(false);
		mExtraConfirmPopup.SetActive(false);
		mExtraNotPointPopup.SetActive(false);
		mExtraCompletePopup.SetActive(false);
		mItemDetailPopup.SetActive(false);

		// While a draw result is still showing, the cancel wall acts as ending the effect: that
		// reopens the detail popup and leaves the wall up. Otherwise it clears the loader flags
		// and hides the wall.
		if(mGashaponEffectIconFlag)
		{
			OnClickGashaponEffectEnd();
		}
		else
		{
			SceneLoader.instance.sceneLoaderTemp = 0;
			SceneLoader.instance.sceanLoaderStart = false;
			mCancelWall.SetActive(false);
		}
	}

    //--------------------------------------------------
    // ポイントの購入メニューに飛ぶ
    private void OnClickPurchasePoint()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE_NUM.TAP);

        // An empty or missing BIRTHDAY preference sends the player to birthday entry first, with
        // PRE_SCENE_SHOP set to 1; otherwise the player goes straight to point purchase.
        var birthday = PlayerPrefs.GetString("BIRTHDAY");
        if (String.IsNullOrEmpty(birthday))
        {
            // 誕生日が未入力であればそちらを先に
            PlayerPrefs.SetInt("PRE_SCENE_SHOP", 1);
            if (!SceneLoader.instance.sceanLoaderStart)
            {
                SceneLoader.instance.SendMessage("SwitchSubScene", "Birthday");
            }
        }
        else
        {
            if (!SceneLoader.instance.sceanLoaderStart)
            {
                SceneLoader.instance.SendMessage("SwitchSubScene", "PurchasePoint");
            }
        }
    }

	//--------------------------------------------------
	void Start () 
	{
	
	}
}
