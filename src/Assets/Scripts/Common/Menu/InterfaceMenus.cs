/*
 * Handles the main menu footer taps and switches the sub-scene through SceneLoader to the stage,
 * equip, album, shop or option screen. Each click handler first checks
 * SceneLoader.instance.sceanLoaderStart. If no load is running, it logs the event, plays the tap
 * sound, writes the chosen mode to MenuManager.activeMenuId and sends SwitchSubScene. If a load is
 * running, it only stores the mode in SceneLoader.instance.sceneLoaderTemp. Update replays that
 * stored tap once the loader is idle and then clears it, so a tap made during a load is not lost,
 * but only the latest one survives. Every handler except the shop one also hides a visible shop
 * tutorial overlay.
 */
using UnityEngine;

/// <summary>
/// メインメニュー画面
/// </summary>
public class InterfaceMenus : MonoBehaviour
{
	/// <summary>メニューマネージャー</summary>
	[SerializeField] GameObject mMenuManager;
	
	// 変数
	bool mTutorialFlag = false; // チュートリアル表示中フラグ
	MenuManager mMenuManagerScript;

	int mTempScene;//ボタン連続押し対策用

	void Start()
	{
		// Cached once here; the activeMenuId written through it is what the footer button scripts
		// poll every frame to pick their on/off sprite.
		mMenuManagerScript = mMenuManager.GetComponent<MenuManager>();
	}

	/// <summary>
	/// ステージボタンTOUCH
	/// </summary>
	void OnClickStage()
	{
		// Only start a transition when no scene load is in progress; otherwise the else branch
		// queues the tap for Update.
		if(SceneLoader.instance.sceanLoaderStart == false){
			FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"OnClickStage"));

			//SEを再生します
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

				//遷移
				GameObject keepToNormalDetailObject =  (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
				// The ToNormalDetail prefab is instantiated only to read its stageTypeNormal
				// setting. Destroy is deferred to the end of the frame, so reading the component
				// on the following lines is still valid.
				KeepToNormalDetail toNormalDetailScript = keepToNormalDetailObject.GetComponent<KeepToNormalDetail>();
				Destroy(keepToNormalDetailObject);
				
				// activeMenuId is set before SwitchSubScene is sent, so the footer highlight
				// changes even while the new sub-scene is still loading.
				mMenuManagerScript.activeMenuId = MenuManager.MenuModeStage;
				// The stage button opens the Normal or the Extra sub-scene depending on the stored
				// stage type.
				if(toNormalDetailScript.stageTypeNormal == KeepToNormalDetail.NORMAL){
					SceneLoader.instance.SendMessage("SwitchSubScene", "Normal");
				}else{
					SceneLoader.instance.SendMessage("SwitchSubScene", "Extra");
				}
		}else{
			// ボタン連続押し時の対応
			SceneLoader.instance.sceneLoaderTemp = MenuManager.MenuModeStage;
		}

		// ショップチュートリアル対策
		ShopTutorialCountermeasure();
	}
	
	/// <summary>
	/// 道具装備ボタンTOUCH
	/// </summary>
	void OnClickEquip()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"OnClickEquip"));

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);

			mMenuManagerScript.activeMenuId = MenuManager.MenuModeEquip;
			SceneLoader.instance.SendMessage("SwitchSubScene", "Item");
		}else{
			// ボタン連続押し時の対応
			SceneLoader.instance.sceneLoaderTemp = MenuManager.MenuModeEquip;

		}

		// ショップチュートリアル対策
		ShopTutorialCountermeasure();
	}
	
	
	/// <summary>
	/// アルバムボタンTOUCH
	/// </summary>
	void OnClickAlbum()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"OnClickAlbum"));

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			
			mMenuManagerScript.activeMenuId = MenuManager.MenuModeAlbum;
			SceneLoader.instance.SendMessage("SwitchSubScene", "Album");

		}else{
			// ボタン連続押し時の対応
			SceneLoader.instance.sceneLoaderTemp = MenuManager.MenuModeAlbum;
		}

		// ショップチュートリアル対策
		ShopTutorialCountermeasure();
	}
	
	/// <summary>
	/// ショップボタンTOUCH
	/// </summary>
	void OnClickShop()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"OnClickShop"));

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			mMenuManagerScript.activeMenuId = MenuManager.MenuModeShop;
			SceneLoader.instance.SendMessage("SwitchSubScene", "Shop");
		}else{
			// ボタン連続押し時の対応
			SceneLoader.instance.sceneLoaderTemp = MenuManager.MenuModeShop;
		}
	}
	
	/// <summary>
	/// オプションボタンTOUCH
	/// </summary>
	void OnClickOption()
	{
		if(SceneLoader.instance.sceanLoaderStart == false){
			FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name ,"OnClickOption"));

			// SE 効果音
			SoundManager.Instance.PlaySE (SoundManager.SE_NUM.TAP);
			mMenuManagerScript.activeMenuId = MenuManager.MenuModeOption;
			SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
		}else{
			// ボタン連続押し時の対応
			SceneLoader.instance.sceneLoaderTemp = MenuManager.MenuModeOption;
		}

		// ショップチュートリアル対策
		ShopTutorialCountermeasure();
	}

	/// <summary>
	/// ショップ画面で表示されているチュートリアルを消す対策
	/// </summary>
	void ShopTutorialCountermeasure()
	{
		// Looks up the tutorial clone by its full hierarchy path. GameObject.Find returns only
		// active objects, so a null result means no tutorial is showing and nothing is done.
		GameObject tutorial = GameObject.Find("UI Root (2D)/GUIPanel/Tutorial(Clone)");
		if(tutorial != null){
			if(tutorial.activeSelf){
				tutorial.SetActive(false);
			}
		}
	}

	void Update() {
		// ボタン連続押し対策
		if(SceneLoader.instance.sceneLoaderTemp != 0){
			if(SceneLoader.instance.sceanLoaderStart == false){
				// Example: Album is tapped during a load, so sceneLoaderTemp becomes
				// MenuModeAlbum. On the first frame the loader is idle, OnClickAlbum runs and now
				// takes its transition branch.
				switch(SceneLoader.instance.sceneLoaderTemp){
				case MenuManager.MenuModeStage:
					OnClickStage();
					break;
				case MenuManager.MenuModeEquip:
					OnClickEquip();
					break;
				case MenuManager.MenuModeAlbum:
					OnClickAlbum();
					break;
				case MenuManager.MenuModeShop:
					OnClickShop();
					break;
				case MenuManager.MenuModeOption:
					OnClickOption();
					break;
				default:
					break;
				}
				// Cleared after dispatch, so the queued tap is replayed exactly once; an unknown
				// mode value is simply dropped here.
				SceneLoader.instance.sceneLoaderTemp = 0;
			}
		}
	}
}
