/*
 * Fills the child Label with the Texts/License text resource, then sizes this object's BoxCollider
 * to the label so the touch area covers the text.
 */
using UnityEngine;
using System.IO;

public class InterfaceMenusOptionsLicenseClippingItem : MonoBehaviour
{
	void Start ()
    {
        GameObject label = this.gameObject.transform.FindChild("Label").gameObject;
        UILabel lbl = label.GetComponent<UILabel>();
        TextAsset srcText = (TextAsset)Instantiate(Resources.Load("Texts/License", typeof(TextAsset)));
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

        //サイズ調整
        BoxCollider box = this.gameObject.GetComponent<BoxCollider>();
        Vector3 size    = box.size;
        // Width and height are relative size times local scale; depth is kept.
        size.x          = lbl.relativeSize.x * label.transform.localScale.x;
        size.y          = lbl.relativeSize.y * label.transform.localScale.y;
        box.size        = size;
	}
	
	void Update () 
    {
	}
}
