/*
 * Keeps the SE button sprite in step with CONFIGURE_SE: Start sets it from the stored value, and
 * Update polls the key each frame and swaps the sprite only when the on state changes, so toggles
 * from OnClickSE show at once.
 */
using UnityEngine;

public class InterfaceMenusOptionsOptionListSE : MonoBehaviour
{
    public const int OFF = 0;
    public const int ON = 1;

    private UISprite mSprite;
    private bool mPrevValue;
	
	void Start ()
    {
        mSprite = this.gameObject.GetComponent<UISprite>();
        int val = PlayerPrefs.GetInt("CONFIGURE_SE");
		// Any stored value other than ON, including a missing key, shows the off sprite.
		if ( val == ON ) 
		{
			mPrevValue = true;
			mSprite.spriteName = "OptionButton_SeOn"; 
		}
		else
		{
			mPrevValue = false;
			mSprite.spriteName = "OptionButton_SeOff"; 
		}
	}

	void Update ()
	{
        int val = PlayerPrefs.GetInt("CONFIGURE_SE");
        bool on = ( val == ON ) ? true : false;
        if ( on != mPrevValue )
        {
			if ( on )
			{
				mSprite.spriteName = "OptionButton_SeOn";
			}
			else
			{
				mSprite.spriteName = "OptionButton_SeOff";
			}
			mPrevValue = on;
		}
	}
}
