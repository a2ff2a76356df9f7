using UnityEngine;

/// <summary>
/// Buys products from the app store and grants them once paid; persists across scenes as a single
/// instance.
/// </summary>
public class UltimateInAppPurchases : MonoBehaviour
{
	public static UltimateInAppPurchases _Instance = null;
	private static bool isCreated;
	public static UltimateInAppPurchases Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(UltimateInAppPurchases)) as UltimateInAppPurchases;
			}
			return _Instance;
		}
	}

	void Awake()
	{
		if (!isCreated) {
			if (_Instance == null) {
				_Instance = this;
			}
			DontDestroyOnLoad (gameObject);
			isCreated = true;
		} else {
			Destroy (gameObject);
		}
	}

	public void PurchaseProduct(string productId)
	{
		AppStore.Purchase(productId, OnPurchaseResult);
	}

	/// <summary>
	/// Grants nothing unless paid. A product that is none of the named ones is a weapon's name.
	/// </summary>
	void OnPurchaseResult(string productId, bool paid)
	{
		if (!paid)
		{
			print("Purchase of " + productId + " failed: nothing granted");
			return;
		}

		switch (productId)
		{
			case "remove_ads":
				PlayerPrefs.SetString("remove_ads", "true");
				break;
			case "unlock_all_levels":
				PlayerPrefs.SetString("unlocked_All_Lvl", "true");
				break;
			case "unlock_all_vehicle":
				PlayerPrefs.SetString("unlocked_All_Vehicles", "true");
				break;
			case "unlock_all":
				WeaponsStoreController.Instance.UnlockAllWeapons();
				PlayerPrefs.SetString("unlockedAll", "true");
				FindObjectOfType<WeaponSelectionUI>().SetUnlockAllReferences();
				break;
			default:
				FindObjectOfType<WeaponSelectionUI>().UpdateWeaponStatusAfterInApp(productId);
				break;
		}

		// UpdateRefIfPurchased of the menu also refreshes the coin text.
		MainUIController mainUI = FindObjectOfType<MainUIController>();
		if (mainUI)
		{
			mainUI.UpdateRefIfPurchased();
		}
		GamePlayScript gamePlay = FindObjectOfType<GamePlayScript>();
		if (gamePlay)
		{
			gamePlay.UpdateRefIfPurchased();
		}
	}
}
