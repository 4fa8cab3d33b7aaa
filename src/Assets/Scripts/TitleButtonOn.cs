using UnityEngine;

public class TitleButtonOn : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClickButton()
	{
		// Keeps x and y and moves the button to local depth -3 on click.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x ,gameObject.transform.localPosition.y ,-3);
	}
}
