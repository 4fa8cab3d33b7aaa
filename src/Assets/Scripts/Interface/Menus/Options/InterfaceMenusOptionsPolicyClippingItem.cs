/*
 * Fills the child Label with the Texts/Policy text resource and resizes this object's BoxCollider
 * to the label's drawn size.
 */
using System.IO;
using UnityEngine;

public class InterfaceMenusOptionsPolicyClippingItem : MonoBehaviour {

	// MonoBehaviour Methods
	#region Load First Scene To setting.
	private void Start()
	{
		// ------------------       テキストをテキストファイルから取り込んで表示	------

		// ラベルゲームオブジェクトを取得
		GameObject go    = gameObject.transform.FindChild("Label").gameObject;
		UILabel    label = go.GetComponent<UILabel>();
		TextAsset  ta    = (TextAsset)Instantiate(Resources.Load("Texts/Policy", typeof(TextAsset)));
		StringReader sr  = new StringReader(ta.text);
		string line    = string.Empty;
		string textStr = string.Empty;
		// Appends "\n" after every line read, so the text ends with a newline even when the file
		// does not.
		while ((line = sr.ReadLine()) != null)
		{
			textStr += line + "\n";
		}
		label.text = textStr;

		// BoxColliderを拡縮
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		Vector3 scale = boxCollider.size;
		// Collider size is relative size times the label's local scale; for example, relative 2 by
		// 30 at scale 20 gives 40 by 600.
		scale.x = (label.relativeSize.x) * go.transform.localScale.x;
		scale.y = (label.relativeSize.y) * go.transform.localScale.y;
		boxCollider.size = scale;
	}
	#endregion

	#region Update.
	private void Update()
	{
	}
	#endregion
}
