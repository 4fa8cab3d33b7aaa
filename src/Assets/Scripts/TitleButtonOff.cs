using UnityEngine;

public class TitleButtonOff : MonoBehaviour 
{
	[SerializeField]
	private GameObject mTitleButtonOn = null;

	private bool mButtonOn = false;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//クリック
	void OnClickOff()
	{
		mButtonOn = true;
		Debug.Log("PUSH");
	}

	//カーソルが乗った時
	void OnMouseOverButton()
	{
		// mTitleButtonOn must be assigned. Hovering shows it and leaving hides it.
		mTitleButtonOn.SetActive(true);
	}

	//カーソルが外れた時
	void OnMouseOutButton()
	{
		mTitleButtonOn.SetActive(false);
	}
}
