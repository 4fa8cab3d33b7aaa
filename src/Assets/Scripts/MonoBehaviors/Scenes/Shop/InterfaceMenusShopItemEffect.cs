/*
 * Spins the object about its y axis from six full turns down to zero during the first second after
 * each enable, then holds it at zero.
 */
using UnityEngine;


/// <summary>
/// アイブ詳細のエフェクト制御
/// 回転を制御しています。
/// </summary>
public class InterfaceMenusShopItemEffect : MonoBehaviour {
    
    // アニメーション用
    private float mNowSpeed = 100f;
    // 表示した時間
    private float mStartTime;

    void OnEnable ()
    {
        mStartTime = Time.time;
    }
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 vec = this.gameObject.transform.localEulerAngles;
        if (mNowSpeed > 0f)
        {
            // Lerp clamps t to the range 0 to 1, so at 0.5 s the angle is 1080, and from 1 s on it
            // stays at 0.
            vec.y = Mathf.Lerp(360f * 6, 0, Time.time - mStartTime);
            this.gameObject.transform.localEulerAngles = vec;
        }
        else
        {
            this.gameObject.transform.localEulerAngles = Vector3.zero;
        }
    }
}
