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
		Vector3 euler = this.gameObject.transform.localEulerAngles;
		gameObject.transform.Rotate(0, 2, 0);
		if(Input.anyKeyDown)
		{
			euler.y = 0;
			gameObject.transform.localEulerAngles = euler;		
		}
	}
}
