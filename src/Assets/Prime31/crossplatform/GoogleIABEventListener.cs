/*
 * Keeps the full-version state in step across GameControl, its own flag and the IABUIManager
 * purchase label. Handlers are attached in OnEnable and removed in OnDisable, so billing events
 * only arrive while the component is enabled. When billing is supported it queries full_version,
 * and a found or completed purchase sets and saves GameControl's flag. Other billing events are
 * received and ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class GoogleIABEventListener : MonoBehaviour
{

	/// <summary>
	/// Set when a purchase is seen in this session, and read alongside GameControl's flag to choose
	/// the label.
	/// </summary>
	public bool fullVersionPurchased = false;
	public IABUIManager iABUIManager;
	public GameControl gameControl;
	
	// Listens to all the events.  All event listeners MUST be removed before this object is disposed!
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
        // iABUIManager is not looked up here and must be set before any billing event updates its
        // label.
        gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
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
	
	
	#region Google Play Billing events
	
	void billingSupportedEvent()
	{
        string[] skus = new string[] { "full_version" };

		// The query reply comes later through queryInventorySucceededEvent, so the label below
		// reflects only the state known before that reply.
		GoogleIAB.queryInventory( skus );
        if(fullVersionPurchased || gameControl.purchasedFullVersion)
        {
            iABUIManager.puchaseBtn.text = "YOU ALREADY OWN THE FULL VERSION";
        }
        else
        {
            iABUIManager.puchaseBtn.text = "BUY FULL VERSION NOW";
        }
	}
	
	
	void billingNotSupportedEvent( string error )
	{
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Writes both lists to the log before scanning for the product.
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
        for(int i =0; i<purchases.Count;i++)
        {
            if(purchases[i].productId == "full_version")
            {
                // Only acts when GameControl has not yet recorded the purchase, so repeated
                // queries do not save again.
                if(gameControl.purchasedFullVersion == false)
                {
                    iABUIManager.puchaseBtn.text = "YOU ALREADY OWN THE FULL VERSION";
                    gameControl.purchasedFullVersion = true;
                    gameControl.Save();
                    fullVersionPurchased = true;
                }
            }
        }
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}
	
	
	/// <summary>
	/// Unlike the inventory path, this sets and saves without checking the existing flag, and it
	/// shows a different label text.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
        if(purchase.productId == "full_version")
        { 
            gameControl.purchasedFullVersion = true;
            gameControl.Save();
            iABUIManager.puchaseBtn.text = "YOU OWN THE FULL VERSION";
            fullVersionPurchased = true;
        }
	}
	
	
	void purchaseFailedEvent( string error, int response )
	{
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
	}
	
	#endregion
}
