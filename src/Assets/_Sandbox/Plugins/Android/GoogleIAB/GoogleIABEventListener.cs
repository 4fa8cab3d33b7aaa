using System;
using System.Collections.Generic;

public class GoogleIABEventListener : UnityEngine.MonoBehaviour
    {
    	private InterfaceMenusShopPurchasePoint mPurchaseManager;


    	private string message = string.Empty;
    	List<GoogleSkuInfo> purchaseItems = new List<GoogleSkuInfo>();
    	private bool isInit = false;

    	public void SetPurchaseManager(InterfaceMenusShopPurchasePoint pManager)
    	{
    		mPurchaseManager = pManager;
    	}

    	void Awake()
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (GoogleIAB.isReady() && isInit == false)
            {
            	isInit = true;
                setKeyCode();
            }
        }

        void OnEnable()
        {
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }

        void OnDisable()
        {
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }

    public void setKeyCode()
    {
	        #if UNITY_ANDROID && !UNITY_EDITOR
			string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			/* INSTRUCTIONS:
			 * To get the base64EncodedPublicKey, you must go to the "Services and APIs" section for your app in the Google Play developer console.
			 */

			GoogleIAB.init (base64EncodedPublicKey);
			#endif
        }

        #region Billing events

        void billingSupportedEvent()
        {
        	GoogleIAB.setAutoVerifySignatures(true);

        	string[] skus = new string[] {
				"jp.co.brivolio.fentalor.001",
				"jp.co.brivolio.fentalor.002",
				"jp.co.brivolio.fentalor.003",
				"jp.co.brivolio.fentalor.004",
			};

        	GoogleIAB.queryInventory(skus);

			message += "0:";
        }

        void billingNotSupportedEvent(string error)
        {
            mPurchaseManager.DispPopUpPurchaseFail ();
        }

        void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
        	string[] jpyText = new string[4];
			for(int i = 0;i<skus.Count;i++)
			{
				jpyText[i] = skus[i].price;
			}
			purchaseItems = skus;
			mPurchaseManager.SetYenText(jpyText);
			mPurchaseManager.setWaitScreen(false);

			for ( int j=0; j< purchases.Count ; j++ ){
				mPurchaseManager.setWaitScreen(true);
				GoogleIAB.consumeProduct(purchases[j].productId);
			}
		}

        void queryInventoryFailedEvent(string error)
        {		
           mPurchaseManager.DispPopUpPurchaseFail ();
		}

		void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
        }
                
        void purchaseSucceededEvent(GooglePurchase purchase)
        {				
            GoogleIAB.consumeProduct(purchase.productId);
        }

        void purchaseFailedEvent(string error)
        {
            mPurchaseManager.DispPopUpPurchaseFail();
        }

        void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {		
			mPurchaseManager.DispPopUpPurchaseSuccess(purchase.productId);
		}

        void consumePurchaseFailedEvent(string error)
        {
			mPurchaseManager.DispPopUpPurchaseFail();
		}
		#endregion

		public List<GoogleSkuInfo> GetPurchaseItems()
		{
			return purchaseItems;
		}
    }
