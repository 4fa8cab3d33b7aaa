/*
 * Fills the detail screen for the one normal stage whose id was kept in the ToNormalDetail Keep
 * prefab. Start loads the normal-stage save and then calls GenerateStageDetail. That method looks
 * up the stage in NormalStageAsset, writes the name, status and comment labels, and decides
 * whether the stage is open. It then instantiates one of three detail prefabs under mGUIPanel,
 * routes its buttons to mInterface and loads the face icon from a per-stage asset bundle. Save
 * entries are indexed by stageId - 1, so stage ids are 1-based and line up with the save list. The
 * debug buttons in OnGUI only rewrite the save for the kept stage and do not rebuild the screen.
 */
using UnityEngine;

public class MenusStageSelectNormalDetailManager : MonoBehaviour {
    // Inspector で付ける物
    [SerializeField] GameObject mGUIPanel;             //GUIPanelのゲームオブジェクト
    [SerializeField] GameObject mLabelCharacterName;   //キャラクター名アタッチしているゲームオブジェクト
    [SerializeField] GameObject mLabelStageStatus;     //ステージの状態アタッチしているゲームオブジェクト
    [SerializeField] GameObject mLabelStageComment;    //ステージのコメントアタッチしているゲームオブジェクト
    [SerializeField] GameObject mPrefabNormalDetailClear;   //クリア時ステージ詳細プレハブ
    [SerializeField] GameObject mPrefabNormalDetailClearHint;    //クリア時ステージ詳細プレハブ(hint表示あり)
    [SerializeField] GameObject mPrefabNormalDetailNonClear; //未クリア時ステージ詳細プレハブ
    [SerializeField] GameObject mInterface;             //このスクリプトがついているゲームオブジェクト
    [SerializeField] GameObject mFaceIcon;              //アイコンアタッチしているゲームオブジェクト
    [SerializeField] GameObject mStageAtlas;            //ステージで使用されているアトラス
    /// <summary>
    /// Receives the stage hint text only when the stage is open; otherwise it is left as it is.
    /// </summary>
    [SerializeField] UILabel mHintLabel;



    // Mainで使うメソッド
    // ステージ詳細生成
    void GenerateStageDetail()
    {                        

        //assetbundle読込
        GameObject assetbundleKlap = FENTALORAssetBundleManager.Load<GameObject>("Klap", "/Item/Klap.unity3d");
        // The Klap and Stroke atlases are loaded up front because both thumbnail sprites on the
        // open-stage prefab use them.
        GameObject assetbundleStroke = FENTALORAssetBundleManager.Load<GameObject>("Stroke", "/Item/Stroke.unity3d");
        UIAtlas assetbundleKlapAtlas = assetbundleKlap.GetComponent<UIAtlas>();
        UIAtlas assetbundleStrokeAtlas = assetbundleStroke.GetComponent<UIAtlas>();

        //キープで保存した詳細ステージIDを取り出す
        GameObject instantiateObj = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
        // Besides stageId, the Keep prefab carries klapItemId and strokeItemId. A non-zero value
        // there takes priority over the saved item when the thumbnails are chosen below.
        KeepToNormalDetail keepToNormalDetail = instantiateObj.GetComponent<KeepToNormalDetail>();
        Destroy(instantiateObj);    //キープで保存した詳細ステージIDを取り出したらKeep削除 


        //ステージデータ読込
        NormalStageAsset normalStageAsset = (NormalStageAsset)Resources.Load("Assets/NormalStage", typeof(NormalStageAsset));
        // Every later lookup uses normalStage.stageId, so this lookup has to return a stage for
        // the kept id.
        NormalStageAsset.Item normalStage = normalStageAsset.GetStageItemFromStageId(keepToNormalDetail.stageId);

        //セーブデータからスロットの状態、使用中汎用カード、使用中メリットカードを判定
        SaveDataNormalStage stageClear = SaveData.GetContentsInstance<SaveDataNormalStage>();	//通常ステージ詳細情報
        
        //ステージ名・キャラ名・ステージ状態
        UILabel characterName = mLabelCharacterName.GetComponent<UILabel>();
        UILabel stageStatus = mLabelStageStatus.GetComponent<UILabel>();
        UILabel stageComment = mLabelStageComment.GetComponent<UILabel>();

        characterName.text = normalStage.characterName ;

        // Any status other than NONCLEAR or CLEAR is shown as full clear.
        if (stageClear.items[normalStage.stageId - 1].status == NormalStageAsset.STAGESTATUS_NONCLEAR)
        {
            stageStatus.text = "未クリア";
        }
        else if (stageClear.items[normalStage.stageId - 1].status == NormalStageAsset.STAGESTATUS_CLEAR)
        {
            stageStatus.text = "クリア";
        }
        else
        {
            stageStatus.text = "完全クリア";
        }
        
        //openかどうか判定
        bool openFlag = false;
        // Stage 1 is always open. Any other stage opens only when the previous stage (save index
        // stageId - 2) is FULLCLEAR and, if conditionStageId is non-zero, that stage has maximum
        // progress. For example, stage 5 with conditionStageId 3 opens when items[3] is FULLCLEAR
        // and items[2].progress equals STAGEPROGRESS_MAX.
        if (normalStage.stageId != 1)
        {
            if (stageClear.items[normalStage.stageId - 2].status != NormalStageAsset.STAGESTATUS_FULLCLEAR)
            {
                openFlag = false;
            }
            else if (normalStage.conditionStageId != 0)
            {
                if (stageClear.items[normalStage.conditionStageId - 1].progress != NormalStageAsset.STAGEPROGRESS_MAX)
                {
                    openFlag = false;
                }
                else
                {
                    openFlag = true;
                }
            }
            else
            {
                openFlag = true;
            }
        }
        else
        {
            openFlag = true;
        }
        
        //どうなっているか言語データ更新
        if (openFlag)
        {
            stageComment.text = normalStage.openComment;
            // The footer sprite switches between the Open and NoOpen variants to match the result
            // above.
            UISprite footFont = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
            footFont.spriteName = "footerfont_Open";
            mHintLabel.text = normalStage.hint;
        }
        else
        {
            stageComment.text = normalStage.closeComment;
            UISprite footFont = GameObject.Find("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
            footFont.spriteName = "footerfont_NoOpen";
        }

        //指定したステージデータからキャラの状態に合わせて生成
        if(openFlag)
        {
            //クリアを表示
            GameObject clearObj;
            // A hint value of 0 uses the plain clear prefab. Any non-zero value uses the prefab
            // with a hint button, whose clicks are sent to mInterface.
            if (stageClear.items[normalStage.stageId - 1].hint == 0)
            {
                clearObj = (GameObject)Instantiate(mPrefabNormalDetailClear, Vector3.zero, Quaternion.identity);
                clearObj.transform.parent = mGUIPanel.transform;
                clearObj.transform.localScale = mPrefabNormalDetailClear.transform.localScale;
            }
            else 
            {
                clearObj = (GameObject)Instantiate(mPrefabNormalDetailClearHint, Vector3.zero, Quaternion.identity);
                clearObj.transform.parent = mGUIPanel.transform;
                clearObj.transform.localScale = mPrefabNormalDetailClearHint.transform.localScale;
                UIButtonMessage hintButton = clearObj.transform.FindChild("SpriteHint").gameObject.GetComponent<UIButtonMessage>();
                hintButton.target = mInterface;
            }

            //表示するステージを指定
            UISprite progress = clearObj.transform.FindChild("SpriteProgress").gameObject.GetComponent<UISprite>();
            // The fill is progress divided by 100, so a saved progress of 50 fills half the bar.
            progress.fillAmount = stageClear.items[normalStage.stageId - 1].progress / 100.0f;
            UISprite klap = clearObj.transform.FindChild("SpriteKlap").gameObject.GetComponent<UISprite>();
            klap.atlas = assetbundleKlapAtlas;
            UISprite stroke = clearObj.transform.FindChild("SpriteStroke").gameObject.GetComponent<UISprite>();
            stroke.atlas = assetbundleStrokeAtlas;

            // Thumbnail choice: the kept id if it is non-zero, otherwise the saved klapId,
            // otherwise 1. For example, kept 0 and saved 0 give small_1, kept 0 and saved 4 give
            // small_4, and kept 7 gives small_7.
            if (keepToNormalDetail.klapItemId == 0)
            {
                klap.spriteName = string.Format("small_{0}", stageClear.items[normalStage.stageId - 1].klapId == 0 ? 1 : stageClear.items[normalStage.stageId - 1].klapId);
            }
            else
            {
                klap.spriteName = string.Format("small_{0}", keepToNormalDetail.klapItemId);
            }
            // Same rule as the Klap thumbnail, using strokeItemId and the saved strokeId.
            if (keepToNormalDetail.strokeItemId == 0)
            {
                stroke.spriteName = string.Format("small_{0}", stageClear.items[normalStage.stageId - 1].strokeId == 0 ? 1 : stageClear.items[normalStage.stageId - 1].strokeId);
            }
            else
            {
                stroke.spriteName = string.Format("small_{0}", keepToNormalDetail.strokeItemId);
            }

            
            //ボタンのメッセージ受取り先オブジェクトを指定
            UIButtonMessage klapButton = clearObj.transform.FindChild("SpriteKlap").gameObject.GetComponent<UIButtonMessage>();
            // The Klap, Stroke and Start buttons all send their messages to the object this script
            // is on.
            klapButton.target = mInterface;
            UIButtonMessage strokeButton = clearObj.transform.FindChild("SpriteStroke").gameObject.GetComponent<UIButtonMessage>();
            strokeButton.target = mInterface;
            UIButtonMessage startButton = clearObj.transform.FindChild("SpriteStart").gameObject.GetComponent<UIButtonMessage>();
            startButton.target = mInterface;
            
            //停止中アイコン画像をassetBundleから読込
            string assetbundleName = normalStage.stageId.ToString();
            string assetbundlePath = "/Stage/" + assetbundleName + ".unity3d";
            // The bundle is named after the stage id: stage 3 loads "3" from /Stage/3.unity3d. The
            // {0:00} format pads the sprite name, giving FaceImage_03_Open.
            GameObject assetbundle = FENTALORAssetBundleManager.Load<GameObject>(assetbundleName, assetbundlePath);
            UIAtlas assetbundleAtlas = assetbundle.GetComponent<UIAtlas>();
            UISprite faceIcon = mFaceIcon.GetComponent<UISprite>();
            faceIcon.atlas = assetbundleAtlas;
            faceIcon.spriteName = string.Format("FaceImage_{0:00}_Open", normalStage.stageId);
        }
        else
        {
            // Only a stage whose id is not 1 can reach this branch, so the stageId - 2 index used
            // below is valid.
            GameObject nonClearObj = (GameObject)Instantiate(mPrefabNormalDetailNonClear, Vector3.zero, Quaternion.identity);
            nonClearObj.transform.parent = mGUIPanel.transform;
            nonClearObj.transform.localScale = mPrefabNormalDetailNonClear.transform.localScale;
            
            //解放条件の文面作る
            NormalStageAsset.Item condition1Asset = normalStageAsset.GetStageItemFromStageId(normalStage.stageId - 1);
            // Condition 1 always names the previous stage. Its tick sprite is hidden unless that
            // stage is FULLCLEAR.
            UILabel condition1 = nonClearObj.transform.FindChild("LabelCondition1").gameObject.GetComponent<UILabel>();
            condition1.text = string.Format("{0}を完全クリア",condition1Asset.stageName);
            if (stageClear.items[normalStage.stageId - 2].status != NormalStageAsset.STAGESTATUS_FULLCLEAR)
            {
                nonClearObj.transform.FindChild("SpriteCondition1Clear").gameObject.SetActive(false);
            }
            // Condition 2 appears only when the stage has a conditionStageId; its tick is hidden
            // until that stage's progress is at maximum. Without a condition stage, both the label
            // and the tick are hidden.
            if(normalStage.conditionStageId != 0)
            {
                NormalStageAsset.Item condition2Asset = normalStageAsset.GetStageItemFromStageId(normalStage.conditionStageId);
                UILabel condition2 = nonClearObj.transform.FindChild("LabelCondition2").gameObject.GetComponent<UILabel>();
                condition2.text = string.Format("{0}で従順度をMAXにする", condition2Asset.stageName);
                if (stageClear.items[condition2Asset.stageId - 1].progress != NormalStageAsset.STAGEPROGRESS_MAX)
                {
                    nonClearObj.transform.FindChild("SpriteCondition2Clear").gameObject.SetActive(false);
                }
            }
            else
            {
                nonClearObj.transform.FindChild("LabelCondition2").gameObject.SetActive(false);
                nonClearObj.transform.FindChild("SpriteCondition2Clear").gameObject.SetActive(false);
            }

            //停止中アイコン画像をassetBundleから読込
            UISprite faceIcon = mFaceIcon.GetComponent<UISprite>();
            string assetbundleName = normalStage.stageId.ToString();
            string assetbundlePath = "/Stage/" + assetbundleName + ".unity3d";
            GameObject assetbundle = FENTALORAssetBundleManager.Load<GameObject>(assetbundleName, assetbundlePath);
            faceIcon.atlas = assetbundle.GetComponent<UIAtlas>();
            // Same per-stage bundle as the open branch, but with the NoOpen face sprite.
            faceIcon.spriteName = string.Format("FaceImage_{0:00}_NoOpen", normalStage.stageId);
        }
    }



    // Main
    void Start () {
        // Must come before GenerateStageDetail, which reads the save through GetContentsInstance
        // without loading it.
        SaveData.Load<SaveDataNormalStage>();	//通常ルートステージセーブデータをロード

        GenerateStageDetail();
	}

    //デバッグ用
    void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            // Leaves 500 pixels of space before the debug buttons.
            GUILayout.Space(500);
            // The Keep prefab is instantiated again on every OnGUI call to read the current stage
            // id.
            GameObject instantiateObj = (GameObject)Instantiate(Resources.Load("Prefabs/Keeps/ToNormalDetail"));
            KeepToNormalDetail keepToNormalDetail = instantiateObj.GetComponent<KeepToNormalDetail>();
            Destroy(instantiateObj);    //キープで保存した詳細ステージIDを取り出したらKeep削除 
            
            SaveData.Load<SaveDataNormalStage>();	//通常ルートステージセーブデータをロード
            SaveDataNormalStage stageClear = SaveData.GetContentsInstance<SaveDataNormalStage>();	//通常ステージ詳細情報
            
            if (GUILayout.Button("このステージをクリアする", GUILayout.Height(50)))
            {
                // These buttons only save. The labels and prefabs built by GenerateStageDetail
                // stay as they are, because GenerateStageDetail is called only from Start.
                stageClear.items[keepToNormalDetail.stageId - 1].status = NormalStageAsset.STAGESTATUS_CLEAR;
                SaveData.Save<SaveDataNormalStage>();
            }
            if (GUILayout.Button("このステージを完全クリアする", GUILayout.Height(50)))
            {
                stageClear.items[keepToNormalDetail.stageId - 1].status = NormalStageAsset.STAGESTATUS_FULLCLEAR;
                SaveData.Save<SaveDataNormalStage>();
            }
            if (GUILayout.Button("このステージの従順度を0％にする", GUILayout.Height(50)))
            {
                stageClear.items[keepToNormalDetail.stageId - 1].progress = 0;
                SaveData.Save<SaveDataNormalStage>();
            }
            if (GUILayout.Button("このステージの従順度を100％にする", GUILayout.Height(50)))
            {
                stageClear.items[keepToNormalDetail.stageId - 1].progress = NormalStageAsset.STAGEPROGRESS_MAX;
                SaveData.Save<SaveDataNormalStage>();
            }
        }
    }
}
