/*
 * License screen: Start logs an analytics event, and back switches to the OptionList sub-scene.
 */
using UnityEngine;

public class InterfaceMenusOptionsLicense : MonoBehaviour
{
    private void OnClickBack()
    {
        SceneLoader.instance.SendMessage("SwitchSubScene", "OptionList");
    }

	void Start ()
    {
        FlurryManager.logEvent(string.Format("{0}.{1}", this.GetType().Name, "Start"));
	}
}
