using UnityEngine;

public class GashaponEffect : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Quaternion euler = this.gameObject.transform.localRotation;
		gameObject.transform.Rotate(0, 2, 0);
		if(Input.anyKeyDown)
		{
			euler.y = 0;
			gameObject.transform.localRotation = euler;		
		}
	}
}
