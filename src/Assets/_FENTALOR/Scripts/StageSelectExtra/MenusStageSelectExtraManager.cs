/*
 * Builds the scrollable list of extra stages from the extra-stage asset, the stage-clear save data
 * and the saved purchase count in items[0].extra. Start loads the clear save and the stage-name
 * atlas, sets the footer sprite, restores the panel's scroll position from the Keep prefab and
 * turns dragging on or off, and only then calls GenerateStageList, which needs that atlas. Each
 * generated item is named with its stage id, so ReGenerateStageList can pick out the generated
 * children by parsing their names as integers, destroy them and build the list again. In debug
 * builds, OnGUI shows every stage's save state and has buttons that rewrite both saves and then
 * rebuild the list.
 */
using UnityEngine;

public class MenusStageSelectExtraManager : MonoBehaviour {

    // Inspectorで付けるデータ
    [SerializeField] GameObject mClippingPanel;         //クリッピングパネルのゲームオブジェクト
    [SerializeField] GameObject mStageItemAnchor;       //生成アイテムのアンカーゲームオブジェクト
    [SerializeField] GameObject mPrefabStageItem;       //生成するプレファブ
    [SerializeField] GameObject mInterface;             //このスクリプトがついているゲームオブジェクト

    /// <summary>
    /// Set once in Start from the StageName asset bundle and given to every sprite that
    /// GenerateStageList creates, so the list must not be generated before Start has run.
    /// </summary>
    private UIAtlas stageNameAssetBundleAtlas;

    /// <summary>
    /// Number of stages at the start of the save list that are not NONCLEAR. For example, the
    /// statuses CLEAR, FULLCLEAR, NONCLEAR give 2.
    /// </summary>
    private int numClearStage = 0;  //クリアしている最新ステージ

    //ステージリスト生成
    private void GenerateStageList()
    {
        int i = 0;

        ExtraStageAsset stageObject = (ExtraStageAsset)Resources.Load("Assets/ExtraStage", typeof(ExtraStageAsset));

        //セーブデータからクリアステージかどうか判定
        SaveDataExtraStage stageClear = SaveData.GetContentsInstance<SaveDataExtraStage>();

        //外伝図解購入状態ロード
        SaveData.Load<SaveDataExtra>();
        SaveDataExtra saveDataExtra = SaveData.GetContentsInstance<SaveDataExtra>();	//外伝図鑑購入情報

        //クリアしている最新ステージを探す
        numClearStage = 0;
        // The loop runs over the asset's item count but reads the save list with the same index,
        // so the save list must have at least as many entries as the asset. If no stage is
        // NONCLEAR, the result ends up equal to that count.
        for (i = 0; i < stageObject.item.Count; i++)
        {
            if (stageClear.items[i].status == ExtraStageAsset.STAGESTATUS_NONCLEAR)
            {
                numClearStage = i;
                break;
            }
            numClearStage = i + 1;
        }

        //「クリア済み一番最新のステージ」か「未クリア最新のステージ」のなし方が大きい方を表示する
        int checkNum = 0; 
        // Adds one more row when the leading cleared stages exactly match the purchased count and
        // not every stage is purchased. For example, with 5 stages, extra = 2 and numClearStage =
        // 2, checkNum is 1 and 3 rows are built. With numClearStage = 1, checkNum stays 0 and only
        // 2 rows are built.
        if (numClearStage == saveDataExtra.items[0].extra && stageObject.item.Count != saveDataExtra.items[0].extra)
        {
            checkNum = 1;
        }

        // Builds one row per purchased extra, plus the optional row from checkNum.
        // stageObject.item[i] must exist for every i below extra + checkNum.
        for (i = 0; i < saveDataExtra.items[0].extra + checkNum; i++)
        {
            ExtraStageAsset.Item item = stageObject.item[i];

            GameObject stageObj = (GameObject)Instantiate(mPrefabStageItem, Vector3.zero, Quaternion.identity);
            // The numeric name is what ReGenerateStageList looks for when it removes generated
            // rows.
            stageObj.name = string.Format("{0}", item.stageId);
            stageObj.transform.parent = mClippingPanel.transform;
            stageObj.transform.localScale = mPrefabStageItem.transform.localScale;
            //自分でアイテムを配置位置を求める
            Vector3 pos = stageObj.transform.localPosition;
            // Rows stack downward from y = 340, and the last row built sits at 340. With extra =
            // 2, checkNum = 1 and a Sprite scale y of 100, rows 0, 1 and 2 land at 140, 240 and
            // 340.
            pos.y = 340 - stageObj.transform.FindChild("Sprite").localScale.y * (saveDataExtra.items[0].extra - i + checkNum - 1);
            if (pos.y > 340)
            {
                pos.y = 340;
            }
            stageObj.transform.localPosition = pos;


            //配置した個々のオブジェクトに関する制御
            UISprite extraLock = stageObj.transform.FindChild("StageSelect_Button_off").gameObject.GetComponent<UISprite>();
            // Hidden on every row and switched on only for the locked row below.
            extraLock.enabled = false;
            UISprite extraNameText = stageObj.transform.FindChild("StageSelect_Name").gameObject.GetComponent<UISprite>();
            extraNameText.atlas = stageNameAssetBundleAtlas;
            // Sprite names are 1-based: row 0 uses ExStageName_1.
            extraNameText.spriteName = string.Format("ExStageName_{0}", i + 1);

            //難易度レベル表示
            GameObject levelObj = stageObj.transform.FindChild("SpriteLevel").gameObject;
            levelObj.SetActive(true);
            UISprite levelSprite = levelObj.GetComponent<UISprite>();
            levelSprite.atlas = stageNameAssetBundleAtlas;
            // The level background sprite is chosen by appending the asset's stageLevel to a fixed
            // prefix.
            levelSprite.spriteName = "EXStageSelect_Nameback_" + item.stageLevel;
           

            GameObject labelPliabilityObj = stageObj.transform.FindChild("LabelPliability").gameObject;
            labelPliabilityObj.SetActive(false);
            
            GameObject point = stageObj.transform.FindChild("Point").gameObject;
            UISprite point1 = point.transform.FindChild("Sprite1").gameObject.GetComponent<UISprite>();
            point1.atlas = stageNameAssetBundleAtlas;
            UISprite point2 = point.transform.FindChild("Sprite2").gameObject.GetComponent<UISprite>();
            point2.atlas = stageNameAssetBundleAtlas;
            UISprite point3 = point.transform.FindChild("Sprite3").gameObject.GetComponent<UISprite>();
            point3.atlas = stageNameAssetBundleAtlas;



            UIButtonMessage buttonMessage = stageObj.GetComponent<UIButtonMessage>();
            buttonMessage.target = mInterface;

			// This finds the same child as extraLock, so exStageButton and extraLock refer to one
			// sprite, and enabling or disabling either one changes the same image.
			UISprite exStageButton = stageObj.transform.FindChild("StageSelect_Button_off").gameObject.GetComponent<UISprite>();

            // A row at an index of extra or higher can only be the extra checkNum row. It gets the
            // locked button image and ends the loop. Earlier rows after the first have the
            // off-button sprite hidden.
            if (i != 0)
            {
                if (i >= saveDataExtra.items[0].extra)
                {
                    exStageButton.atlas = stageNameAssetBundleAtlas;
                    exStageButton.spriteName = "ExStageSelect_Button_01_off";
                    extraLock.enabled = true;   //クリア済み一番最新のステージまで表示する
                    break;
                }
                exStageButton.enabled = false;
            }
            else if (saveDataExtra.items[0].extra == 0)
            {
                exStageButton.atlas = stageNameAssetBundleAtlas;
                exStageButton.spriteName = "ExStageSelect_Button_01_off";
                extraLock.enabled = true;
                break;
            }
        }
    }

    //Startメソッド
    void Start()
    {
        // Loaded here because GenerateStageList reads the clear save through GetContentsInstance
        // without loading it itself.
        SaveData.Load<SaveDataExtraStage>();
       
        GameObject assetbundleStageName = FENTALORAssetBundleManager.Load<GameObject>("StageName", "/StageName.unity3d");
        stageNameAssetBundleAtlas = assetbundleStageName.GetComponent<UIAtlas>();

        UISprite foot = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
        foot.spriteName = "footerfont_StageSelect_Ex";


        // The Keep prefab is instantiated only to read its KeepToNormalDetail values. Destroy does
        // not take effect until the end of the frame, so keepToNormalDetail can still be read in
        // the lines below.
        GameObject instantiateObj = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
        KeepToNormalDetail keepToNormalDetail = instantiateObj.GetComponent<KeepToNormalDetail>();
        Destroy(instantiateObj);    //キープで保存した詳細ステージIDを取り出したらKeep削除 

        Vector3 posClippingPanel = Vector3.zero;
        posClippingPanel = mClippingPanel.GetComponent<SpringPanel>().target;
        // Only the y of the SpringPanel target is replaced by the kept value; x and z keep the
        // panel's current target.
        posClippingPanel.y = keepToNormalDetail.clippingExtraPosY;
        mClippingPanel.GetComponent<SpringPanel>().target = posClippingPanel;   //前画面での位置をキープから取り出す

        //外伝購入状態ロード
        SaveData.Load<SaveDataExtra>();
        SaveDataExtra saveDataExtra = SaveData.GetContentsInstance<SaveDataExtra>();	//外伝図鑑購入情報

        // With six or fewer purchased extras the panel cannot be dragged; with seven or more it
        // can.
        if (saveDataExtra.items[0].extra <= 6)
        {
            mClippingPanel.GetComponent<UIDraggablePanel>().enabled = false;
        }
        else
        {
            mClippingPanel.GetComponent<UIDraggablePanel>().enabled = true;
        }
        GenerateStageList();
    }


    // Update is called once per frame
    void Update()
    {

    }

    //ステージリストを再生成
    private void ReGenerateStageList()
    {
        //クリッピングパネルの子ゲームオブジェクトを全て削除

        foreach (Transform child in mClippingPanel.transform)
        {
            int tmp_cut;
            // Children whose names do not parse as integers are skipped. Only the stage-id-named
            // rows from GenerateStageList are removed.
            if (!int.TryParse(child.gameObject.name, out tmp_cut))
            {
                //コンポーネントアタッチしていないゲームオブジェクトだった
                continue;
            }
            Destroy(child.gameObject);
        }
        //改めて子ゲームオブジェクトを生成しなおす
        GenerateStageList();
    }

    //デバッグ用
    void OnGUI()
    {

        if (Debug.isDebugBuild)
        {
            // Both saves are reloaded on every OnGUI call, so the labels always show what is
            // stored.
            SaveData.Load<SaveDataExtraStage>();	//追加EXルートステージセーブデータをロード
            SaveDataExtraStage stageClear = SaveData.GetContentsInstance<SaveDataExtraStage>();

            //外伝購入状態ロード
            SaveData.Load<SaveDataExtra>();
            SaveDataExtra saveDataExtra = SaveData.GetContentsInstance<SaveDataExtra>();	//外伝図鑑購入情報

            for (int i = 0; i < stageClear.items.Count; i++)
            {
                string statusText = string.Empty;
                if (stageClear.items[i].status == ExtraStageAsset.STAGESTATUS_NONCLEAR)
                {
                    statusText = "未クリア";
                }
                else if (stageClear.items[i].status == ExtraStageAsset.STAGESTATUS_CLEAR)
                {
                    statusText = "クリア";
                }
                else
                {
                    statusText = "完全クリア";
                }
                GUILayout.Label(string.Format("{0} : {1} : {2} :{3}", i + 1, statusText, stageClear.items[i].progress, stageClear.items[i].hint));
            }

            GUILayout.Label(string.Format("Ex購入数：{0}", saveDataExtra.items[0].extra));

            // Marks every stage FULLCLEAR with maximum progress and sets the purchase count to the
            // number of save entries. It then saves both and rebuilds the list.
            if (GUILayout.Button("全開放！", GUILayout.Width(100), GUILayout.Height(50)))
            {
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    stageClear.items[i].status = ExtraStageAsset.STAGESTATUS_FULLCLEAR;
                    stageClear.items[i].progress = ExtraStageAsset.STAGEPROGRESS_MAX;
                }
                //外伝図解購入状態フラグ保存
                saveDataExtra.items[0].extra = stageClear.items.Count;
                SaveData.Save<SaveDataExtra>();
                SaveData.Save<SaveDataExtraStage>();

                ReGenerateStageList();  //全てオープンなのでもう一度再生成しなおす
            }
            if (GUILayout.Button("全リセット！", GUILayout.Width(100), GUILayout.Height(50)))
            {
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    stageClear.items[i].status = ExtraStageAsset.STAGESTATUS_NONCLEAR;
                    stageClear.items[i].progress = 0;
                }
                //外伝図解購入状態フラグ保存
                saveDataExtra.items[0].extra = 0;
                SaveData.Save<SaveDataExtra>();
                SaveData.Save<SaveDataExtraStage>();

                ReGenerateStageList();  //もう一度再生成しなおす
            }


            // num is the stage just before the first one that is not FULLCLEAR. It is 0 if stage 0
            // itself is not FULLCLEAR, and the last index if every stage is FULLCLEAR. For
            // example, FULLCLEAR, FULLCLEAR, CLEAR gives num = 1. The purchase count also drops by
            // one, but not below 0.
            if (GUILayout.Button("今の最新ステージを未クリアにする", GUILayout.Height(50)))
            {
                //もし、全て開放されていた場合は、配列の一番数が多いステージを使用する。
                int num = stageClear.items.Count - 1;
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    if (stageClear.items[i].status != ExtraStageAsset.STAGESTATUS_FULLCLEAR)
                    {
                        if (i == 0)
                        {
                            num = i;
                            break;
                        }
                        num = i - 1;
                        break;
                    }
                }
                //外伝図解購入状態フラグ保存
                saveDataExtra.items[0].extra--;
                //最低でもこの数にはしておかないと不味い
                if (saveDataExtra.items[0].extra < 0)
                {
                    saveDataExtra.items[0].extra = 0;
                }
                SaveData.Save<SaveDataExtra>();

                stageClear.items[num].status = ExtraStageAsset.STAGESTATUS_NONCLEAR;
                stageClear.items[num].progress = 0;
                SaveData.Save<SaveDataExtraStage>();

                ReGenerateStageList();  //もう一度再生成しなおす
            }

            //EXを購入する
            if (GUILayout.Button("EX購入", GUILayout.Width(100), GUILayout.Height(50)))
            {
                //外伝図解購入状態フラグ保存
                saveDataExtra.items[0].extra++;
                //ステージ数以上には購入できないよう制限する
                if (saveDataExtra.items[0].extra > stageClear.items.Count)
                {
                    saveDataExtra.items[0].extra = stageClear.items.Count;
                }
                SaveData.Save<SaveDataExtra>();
                SaveData.Save<SaveDataExtraStage>();

                ReGenerateStageList();  //もう一度再生成しなおす
            }
        }
    }

}
