using UnityEngine;
using Prime31;

public class StoreKitEventListener : MonoBehaviour
{
	#region Fields

	private InterfaceMenusShopPurchasePoint mPurchaseManager;

	#endregion

	/// <summary>
	/// Sets the purchase manager.
	/// </summary>
	/// <param name="pManager">P manager.</param>
	public void SetPurchaseManager( InterfaceMenusShopPurchasePoint pManager )
	{
		mPurchaseManager = pManager;
	}

	/// <summary>
	/// Kept across scene loads, so purchase screens opened later can find it by name.
	/// </summary>
	void Awake()
	{
		//GameObjectが消えないようにします
		DontDestroyOnLoad( this.gameObject );
	}
	
}

public class StoreKitGUIManager : MonoBehaviourGUI
{
}
