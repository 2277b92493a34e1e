/*
 * Removes the no-ads purchase button at Awake when NoAds is already saved. PurchaseComplete sets
 * that flag, and PurchaseFailed does nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;


public class PurchaseManager : MonoBehaviour
{
	[ SerializeField ]
	private GameObject noAdsButton;

	void Awake()
	{
		if( SaveManager.NoAds )
		{
			Destroy( noAdsButton );
		}
	}

	public void PurchaseComplete()
	{
		SaveManager.NoAds = true;
	}

	public void PurchaseFailed()
	{
	}
}
