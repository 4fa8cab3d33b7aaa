/*
 * Fills the child Label with the Texts/Credit text resource, then sizes this object's BoxCollider
 * to the label so the touch area matches the text.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// インターフェース メニューズ オプションズ クリッピングアイテム
/// </summary>
public class InterfaceMenusOptionsCreditClippingItem : MonoBehaviour
{
	/// <summary>
	/// 起動時処理
	/// リソーステキストファイルを読み込みレイアウト
	/// ボックスコライダーにサイズ設定
	/// </summary>
	void Start ()
    {
        GameObject label = this.gameObject.transform.FindChild("Label").gameObject;
        UILabel lbl = label.GetComponent<UILabel>();
        TextAsset srcText = (TextAsset)Instantiate(Resources.Load("Texts/Credit", typeof(TextAsset)));
        StringReader reader = new StringReader( srcText.text );
        string capText = string.Empty;
        string txt = string.Empty;
        // Rebuilds the text line by line with newline endings, so the label always ends with a
        // line break.
        while( (capText = reader.ReadLine()) != null )
        {
            txt += (capText + "\n");
        }
        lbl.text = txt;

        //タッチ判定サイズ指定
        // ラベルのサイズからボックスのサイズに設定
        BoxCollider box = this.gameObject.GetComponent<BoxCollider>();
        // Collider width and height are the label's relative size times its local scale; depth is
        // kept unchanged.
        Vector3 size    = box.size;
        size.x          = lbl.relativeSize.x * label.transform.localScale.x;
        size.y          = lbl.relativeSize.y * label.transform.localScale.y;
        box.size        = size;
	}
	
	void Update () 
    {
	}
}
