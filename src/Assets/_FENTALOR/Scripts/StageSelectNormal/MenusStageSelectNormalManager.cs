/*
 * Builds the scrollable list of normal stages, showing each stage up to and including the first
 * locked one. Start loads the normal-stage save and the stage-name atlas, generates the list,
 * restores the panel's scroll position from the ToNormalDetail Keep prefab, and allows dragging
 * only when more than six rows are counted. Generated rows are named with their stage id.
 * ReGenerateStageList destroys only children whose names parse as integers and then rebuilds the
 * list. In debug builds, OnGUI shows each stage's save state and has buttons that rewrite the save
 * and rebuild the list.
 */
using UnityEngine;

public class MenusStageSelectNormalManager : MonoBehaviour {

    // Inspectorで付けるデータ
    [SerializeField] GameObject mClippingPanel;         //クリッピングパネルのゲームオブジェクト
    [SerializeField] GameObject mStageItemAnchor;       //生成アイテムのアンカーゲームオブジェクト
    [SerializeField] GameObject mPrefabStageItem;       //生成するプレファブ
    [SerializeField] GameObject mInterface;             //このスクリプトがついているゲームオブジェクト
    [SerializeField] UIScrollBar mScrollBar;            //使ってない
    

    /// <summary>
    /// Filled in Start before GenerateStageList, which assigns it to every row sprite.
    /// </summary>
    private UIAtlas stageNameAssetBundleAtlas;      //アトラスを入れる

    /// <summary>
    /// Number of rows the list counts as visible. It is used both to position the rows and to
    /// decide whether the panel can be dragged.
    /// </summary>
    private int numClearStage = 0;  //クリアしている最新ステージ

    //ステージリスト生成
    private void GenerateStageList()
    {
        int i = 0;

        //ステージ詳細情報
        NormalStageAsset stageObject = (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));

		//セーブデータからクリアステージかどうか判定
		SaveDataNormalStage stageClear = SaveData.GetContentsInstance<SaveDataNormalStage>();

        //クリアしている最新ステージを探す
        numClearStage = 0;
        // Stage i counts when it is the first stage or the stage before it is not NONCLEAR. The
        // count stops at the first stage that fails this test. For example, CLEAR, NONCLEAR, CLEAR
        // gives 2, because stage 2 is the first stage whose previous stage is NONCLEAR.
        for (i = 0; i < stageObject.item.Count; i++)
        {
            if (i != 0 && stageClear.items[i - 1].status == NormalStageAsset.STAGESTATUS_NONCLEAR)
            {
                numClearStage = i;
                break;
            }
            numClearStage = i + 1;
        }


        for(i = 0;i < stageObject.item.Count; i++)
        {
			NormalStageAsset.Item item = stageObject.item[i];

			// Same stop rule as the counting loop. Generation can also stop earlier, at the first
			// locked row below, while the positions are still computed from numClearStage.
			if (i != 0 && stageClear.items[i - 1].status == NormalStageAsset.STAGESTATUS_NONCLEAR)
			{
				break;
			}


            GameObject stageObj = (GameObject)Instantiate(mPrefabStageItem, Vector3.zero, Quaternion.identity);
            // The numeric name is what ReGenerateStageList uses to find and remove generated rows.
            stageObj.name = string.Format("{0}",item.stageId);
            stageObj.transform.parent = mClippingPanel.transform;
            stageObj.transform.localScale = mPrefabStageItem.transform.localScale;
            //自分でアイテムを配置位置を求める
            Vector3 pos = stageObj.transform.localPosition;
            // Rows stack downward from y = 340 by the Sprite child's scale. With numClearStage = 3
            // and a scale y of 100, rows 0, 1 and 2 sit at 140, 240 and 340.
            pos.y = 340 - stageObj.transform.FindChild("Sprite").localScale.y * (numClearStage - i - 1);
            stageObj.transform.localPosition = pos;

            //配置した個々のオブジェクトに関する制御
            UISprite lockSprite = stageObj.transform.FindChild("StageSelect_Button_off").gameObject.GetComponent<UISprite>();
            lockSprite.enabled = false;
            UISprite stageName = stageObj.transform.FindChild("StageSelect_Name").gameObject.GetComponent<UISprite>();
            stageName.atlas = stageNameAssetBundleAtlas;
            // Sprite names are 1-based: row 0 uses StageName_1.
            stageName.spriteName = string.Format("StageName_{0}", i + 1);

            //難易度レベル表示
            GameObject levelObj = stageObj.transform.FindChild("SpriteLevel").gameObject;
            levelObj.SetActive(true);
            UISprite levelSprite = levelObj.GetComponent<UISprite>();
            levelSprite.atlas = stageNameAssetBundleAtlas;
            levelSprite.spriteName = "Nameback_" + item.stageLevel;
            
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

            // The first row is never locked. A later row is locked when the previous stage is not
            // FULLCLEAR, or when its condition stage has not reached maximum progress. The locked
            // row gets the off-button image and visible lock, and no rows after it are built. An
            // unlocked row has this sprite hidden.
            if (i != 0)
            {
                UISprite exStageButton = stageObj.transform.FindChild("StageSelect_Button_off").gameObject.GetComponent<UISprite>();

                if (stageClear.items[i - 1].status != NormalStageAsset.STAGESTATUS_FULLCLEAR)
                {
                    exStageButton.atlas = stageNameAssetBundleAtlas;
                    exStageButton.spriteName = "ExStageSelect_Button_01_off";
                    lockSprite.enabled = true;
                    break;
                }
                if (item.conditionStageId != 0 && stageClear.items[item.conditionStageId - 1].progress != NormalStageAsset.STAGEPROGRESS_MAX)
                {
                    exStageButton.atlas = stageNameAssetBundleAtlas;
                    exStageButton.spriteName = "ExStageSelect_Button_01_off";
                    lockSprite.enabled = true;
                    break;
                }
                exStageButton.enabled = false;
            }
        }
    }

    //スタートメソッド
    void Start()
    {
        SaveData.Load<SaveDataNormalStage>();	//通常ルートステージセーブデータをロード
        
        //アトラステクスチャ（アセットバンドルから読込）
        GameObject assetbundleStageName = FENTALORAssetBundleManager.Load<GameObject>("StageName", "/StageName.unity3d");
        stageNameAssetBundleAtlas = assetbundleStageName.GetComponent<UIAtlas>();

        // Runs before the Keep values are read; only the panel position and the drag setting
        // depend on them.
        GenerateStageList();

        GameObject instantiateObj = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
        KeepToNormalDetail keepToNormalDetail = instantiateObj.GetComponent<KeepToNormalDetail>();
        Destroy(instantiateObj);    //キープで保存した詳細ステージIDを取り出したらKeep削除 

        //クリッピングパネルの位置を戻ってきた画面に適用させる
        Vector3 posClippingPanel = Vector3.zero;
        posClippingPanel = mClippingPanel.GetComponent<SpringPanel>().target;
        // Only the y of the SpringPanel target is restored, from clippingNormalPosY.
        posClippingPanel.y = keepToNormalDetail.clippingNormalPosY;
        mClippingPanel.GetComponent<SpringPanel>().target = posClippingPanel;   //前画面での位置をキープから取り出す

        // Dragging depends on the counted rows: six or fewer leave the panel fixed.
        if(numClearStage <= 6)
        {
            mClippingPanel.GetComponent<UIDraggablePanel>().enabled = false;
        }
        else
        {
            mClippingPanel.GetComponent<UIDraggablePanel>().enabled = true;
        }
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
            // Children whose names are not integers are left in place, so only the generated stage
            // rows are destroyed.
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
            // The save is reloaded on every OnGUI call, so the labels always show what is stored.
            SaveData.Load<SaveDataNormalStage>();	//通常ルートステージセーブデータをロード
            //通常ステージ詳細情報
            SaveDataNormalStage stageClear = SaveData.GetContentsInstance<SaveDataNormalStage>();

            for (int i = 0; i < stageClear.items.Count; i++)
            {
                string statusText = string.Empty;
                if (stageClear.items[i].status == NormalStageAsset.STAGESTATUS_NONCLEAR)
                {
                    statusText = "未クリア";
                }
                else if (stageClear.items[i].status == NormalStageAsset.STAGESTATUS_CLEAR)
                {
                    statusText = "クリア";
                }
                else
                {
                    statusText = "完全クリア";
                }
                GUILayout.Label(string.Format("{0} : {1} : {2} : {3}", i + 1, statusText, stageClear.items[i].progress, stageClear.items[i].hint));
            }

            // Marks every stage FULLCLEAR with maximum progress, saves, and rebuilds so all rows
            // appear.
            if (GUILayout.Button("全開放！", GUILayout.Width(100), GUILayout.Height(50)))
            {
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    stageClear.items[i].status = NormalStageAsset.STAGESTATUS_FULLCLEAR;
                    stageClear.items[i].progress = NormalStageAsset.STAGEPROGRESS_MAX;
                }
                SaveData.Save<SaveDataNormalStage>();

                ReGenerateStageList();  //全てオープンなのでもう一度再生成しなおす
            }
            if (GUILayout.Button("全リセット！", GUILayout.Width(100), GUILayout.Height(50)))
            {
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    stageClear.items[i].status = NormalStageAsset.STAGESTATUS_NONCLEAR;
                    stageClear.items[i].progress = 0;
                }
                SaveData.Save<SaveDataNormalStage>();

                ReGenerateStageList();  //もう一度再生成しなおす
            }
            // num is the stage just before the first one that is not FULLCLEAR. It is 0 if stage 0
            // itself is not FULLCLEAR, and the last index if every stage is FULLCLEAR. That stage
            // is reset to NONCLEAR with 0 progress.
            if (GUILayout.Button("今の最新ステージを未クリアにする", GUILayout.Height(50)))
            {
                //もし、全て開放されていた場合は、配列の一番数が多いステージを使用する。
                int num = stageClear.items.Count - 1;
                for (int i = 0; i < stageClear.items.Count; i++)
                {
                    if (stageClear.items[i].status != NormalStageAsset.STAGESTATUS_FULLCLEAR)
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
                //ここのデータを書き直す
                stageClear.items[num].status = NormalStageAsset.STAGESTATUS_NONCLEAR;
                stageClear.items[num].progress = 0;
                SaveData.Save<SaveDataNormalStage>();

                ReGenerateStageList();  //もう一度再生成しなおす
            }

        }
    }

}
