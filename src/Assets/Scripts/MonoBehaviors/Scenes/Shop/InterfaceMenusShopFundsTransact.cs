/*
 * Loads the Texts/FundsTransact text into the label at start, sizes the clipping collider to the
 * label's scaled size and sets the footer sprite for this screen; back goes to PurchasePoint with
 * the cancel sound, only while no scene load has started.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 資金決裁法の画面クリップを設定しています
/// </summary>
public class InterfaceMenusShopFundsTransact : MonoBehaviour
{
    [SerializeField]
    private GameObject mLabel;
    [SerializeField]
    private GameObject mClippingItem;

    //--------------------------------------------------
    private void OnClickBack()
    {
        if (!SceneLoader.instance.sceanLoaderStart)
        {
            SceneLoader.instance.SendMessage("SwitchSubScene", "PurchasePoint");
            SoundManager.Instance.PlaySE(SoundManager.SE_NUM.CANCEL);
        }
    }

    //--------------------------------------------------
    void Start()
    {
        // テキスト読ん
        GameObject label    = mLabel;
        UILabel lbl         = label.GetComponent<UILabel>();
        TextAsset ta        = (TextAsset)Instantiate(Resources.Load("Texts/FundsTransact", typeof(TextAsset)));
        StringReader sr     = new StringReader(ta.text);

        string line = string.Empty;
        string text = string.Empty;
        // Each line is appended with \n, so CRLF text comes out with plain line feeds and a
        // trailing newline.
        while ((line = sr.ReadLine()) != null)
        {
            text += line + "\n";
        }
        lbl.text = text;

        // スクロールできる範囲を設定
        BoxCollider clipSetting = mClippingItem.GetComponent<BoxCollider>();
        Vector3 vec = clipSetting.size;
        // Only x and y are replaced, so the collider keeps its scene depth while the scaled label
        // size becomes the scrollable area.
        vec.x = lbl.relativeSize.x * label.transform.localScale.x;
        vec.y = lbl.relativeSize.y * label.transform.localScale.y;
        clipSetting.size = vec;



        // フッターのラベルのスプライトをセット
        var footerObj = GameObject.Find("UI Root (2D)/GUIPanel/Footer");
        UISprite sprite = footerObj.transform.gameObject.GetComponent<UISprite>();
        sprite.spriteName = "footerfont_FundsTransact";

    }
}
