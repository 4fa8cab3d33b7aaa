/*
 * Restores the menu sub-screen after a scene load, but only when SceneCache is empty. It plays the
 * menu music and reads the "ResultSubMenu" preference. It maps that value to an activeMenuId
 * constant plus a SwitchSubScene message to SceneLoader. An unknown or empty value falls back to
 * the Normal stage list.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public const int MenuModeStage = 1;
	public const int MenuModeEquip = 2;
	public const int MenuModeAlbum = 3;
	public const int MenuModeShop = 4;
	public const int MenuModeOption = 5;

	[SerializeField]
	private UISprite mFooterSprite;

	/// <summary>
	/// Holds one of the MenuMode constants; Start sets it, and activeMenuId reads or replaces it.
	/// </summary>
	private int mActiveMenuId;
	public int activeMenuId
	{
		get
		{
			return mActiveMenuId;
		}
		set
		{
			mActiveMenuId = value;
		}
	}

	// Use this for initialization
	void Start () {
		SceneLoader.instance.sceanLoaderStart = true;
		FlurryManager.onPageView();
		SceneCache sceneCache = SceneCache.instance;
		if(sceneCache.count == 0)
		{
			SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.MENU,true);
			GameObject keepToNormalDetailObject 
				= (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
			KeepToNormalDetail keepObject = keepToNormalDetailObject.GetComponent<KeepToNormalDetail>();
			// Unity defers Destroy to the end of the frame, so keepObject can still take the
			// writes in the cases below.
			Destroy(keepToNormalDetailObject);
			
			string prefsString = PlayerPrefs.GetString("ResultSubMenu");
			switch(prefsString)
			{
			case "Normal":
				// Normal variants set stageTypeNormal to NORMAL and Extra variants set it to 0.
				// The menu-only cases leave it untouched.
				keepObject.stageTypeNormal = KeepToNormalDetail.NORMAL;
				mActiveMenuId = MenuModeStage;
				SceneLoader.instance.SendMessage("SwitchSubScene","Normal");
				break;
			case "Extra":
				keepObject.stageTypeNormal = 0;
				mActiveMenuId = MenuModeStage;
				SceneLoader.instance.SendMessage("SwitchSubScene","Extra");
				break;
			case "NormalDetail":
				keepObject.stageTypeNormal = KeepToNormalDetail.NORMAL;
				mActiveMenuId = MenuModeStage;
				SceneLoader.instance.SendMessage("SwitchSubScene","NormalDetail");
				break;
			case "ExtraDetail":
				keepObject.stageTypeNormal = 0;
				mActiveMenuId = MenuModeStage;
				SceneLoader.instance.SendMessage("SwitchSubScene","ExtraDetail");
				break;
			case "Equip":
				mActiveMenuId = MenuModeEquip;
				SceneLoader.instance.SendMessage("SwitchSubScene","Item");
				break;
			case "Album":
				mActiveMenuId = MenuModeAlbum;
				SceneLoader.instance.SendMessage("SwitchSubScene","Album");
				break;
			case "Shop":
				mActiveMenuId = MenuModeShop;
				SceneLoader.instance.SendMessage("SwitchSubScene","Shop");
				break;
			case "Option":
				mActiveMenuId = MenuModeOption;
				SceneLoader.instance.SendMessage("SwitchSubScene","OptionList");
				break;
			// Invite shares the Option menu id but opens its own Invite sub-scene.
			case "Invite":
				mActiveMenuId = MenuModeOption;
				SceneLoader.instance.SendMessage("SwitchSubScene","Invite");
				break;
			default:
				mActiveMenuId = MenuModeStage;
				SceneLoader.instance.SendMessage("SwitchSubScene","Normal");
				break;
			}
		}
	}
}
