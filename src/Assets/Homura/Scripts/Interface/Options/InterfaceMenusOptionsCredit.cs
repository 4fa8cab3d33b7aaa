/*
 * Credit screen: Start logs an analytics event and sets the shared footer sprite, and back
 * switches to the OptionList sub-scene.
 */
using UnityEngine;

public class InterfaceMenusOptionsCredit : MonoBehaviour
{
    private void OnClickBack()
    {
        SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
    }

	void Start ()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "Start"));
        //フッターテキスト切り替え
        UISprite spBack = GameObject.Find ("UI Root (2D)/GUIPanel/Footer").transform.gameObject.GetComponent<UISprite>();
        spBack.spriteName = "footerfont_Credit";
	}
}
