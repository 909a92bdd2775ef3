/*
 * Starts Google Play billing when enabled and finds GameControl by tag. It begins the full_version
 * purchase only if GameControl has not recorded that purchase.
 */
using UnityEngine;
using Prime31;


public class IABUIManager : MonoBehaviour
{
	public GoogleIABEventListener googleIABEventListener;
    public UILabel puchaseBtn;
    public GameControl gameControl;
	#region Monobehaviour
	void OnEnable()
	{
		// replace with your public key from the Developer Portal
		var key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init( key );
        gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
	}
	#endregion


	#region Open Settings/Store
	
	public void PurchaseFullVersion()
	{
	    if(gameControl.purchasedFullVersion == false)
        {
            GoogleIAB.purchaseProduct("full_version");
        }
	}
	
	
	#endregion
}
