/*
 * Weapon shop screen in which index i of each parallel button and text array matches AllWeapons[i]
 * in WeaponsStoreController. Start fills in prices, and Start plus every enable redraw each row as
 * equipped, owned (equip button) or unowned (coin and in-app buy buttons). Both also hide the
 * unlock-all buttons once "unlockedAll" is "true". Coin purchases check StoreManager's balance,
 * spend it, mark the weapon purchased and equipped, refresh the main UI's coin text and redraw; a
 * short balance opens a popup offering a video ad instead. Popups are instantiated from prefabs
 * held by MainUIController and parented under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectionUI : MonoBehaviour
{
    public Text[] WeaponPriceText;
    public GameObject[] WeaponInAppBtn;
    public GameObject[] WeaponBuyBtn;
    public GameObject[] WeaponEquipButton;
    public GameObject[] WeaponEquipped;
    public GameObject[] UnlockButtons;
    public MainUIController ref_MainUIController;

    void Start()
    {
        // Set in the Inspector or found in the scene; the purchase and popup methods dereference
        // it.
        if (ref_MainUIController == null)
        {
            ref_MainUIController = FindObjectOfType<MainUIController>();
        }

        UpdateWeaponInPrice();
        checkWeaponStatus();

        if (PlayerPrefs.GetString("unlockedAll").Equals("true"))
        {
            foreach (GameObject obj in UnlockButtons)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws on every reopen so purchases made elsewhere show up; prices are filled only once, in
    /// Start.
    /// </summary>
    private void OnEnable()
    {
        checkWeaponStatus();
        if (PlayerPrefs.GetString("unlockedAll").Equals("true"))
        {
            foreach (GameObject obj in UnlockButtons)
            {
                obj.SetActive(false);
            }
        }
    }

    private void UpdateWeaponInPrice()
    {
        // Reads AllWeapons by position, so the price texts must follow the same order and be no
        // more numerous than AllWeapons.
        for (int i = 0; i < WeaponPriceText.Length; i++)
        {
            WeaponPriceText[i].text = WeaponsStoreController.Instance.AllWeapons[i].Price.ToString();
        }
    }

    public void checkWeaponStatus()
    {
        // The loop is bounded by WeaponBuyBtn.Length, so the other three arrays must be at least
        // as long and entry i must match AllWeapons[i].
        for (int i = 0; i < WeaponBuyBtn.Length; i++)
        {
            string Wname = WeaponsStoreController.Instance.AllWeapons[i].WeaponName;
            string Status = WeaponsStoreController.Instance.GetWeaponStatus(Wname);
            string equipedWeapon = WeaponsStoreController.Instance.GetEquipedWeapon();

            // Equipped is tested before ownership, so the equipped row shows its badge whatever
            // its stored status.
            if (equipedWeapon.Equals(Wname))
            {
                WeaponInAppBtn[i].SetActive(false);
                WeaponBuyBtn[i].SetActive(false);
                WeaponEquipButton[i].SetActive(false);
                WeaponEquipped[i].SetActive(true);
            }
            else if (Status.Equals("Purchase"))
            {
                WeaponInAppBtn[i].SetActive(false);
                WeaponBuyBtn[i].SetActive(false);
                WeaponEquipButton[i].SetActive(true);
                WeaponEquipped[i].SetActive(false);
            }
            else
            {
                // Any status other than "Purchase", including the "NON" written at startup, counts
                // as not owned.
                WeaponInAppBtn[i].SetActive(true);
                WeaponBuyBtn[i].SetActive(true);
                WeaponEquipButton[i].SetActive(false);
                WeaponEquipped[i].SetActive(false);
            }

        }
    }

    public void UpdateWeaponStatusAfterInApp(string weaponName)
    {
        // Marks the weapon owned and equipped without touching coins, unlike PurchaseWeapon below.
        WeaponsStoreController.Instance.PurchaseWeapon(weaponName);
        WeaponsStoreController.Instance.EquipWeapon(weaponName);
        checkWeaponStatus();
    }

    public void PurchaseGrenade()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        int totalCoins = StoreManager.Instance.GetTotalCoins();
        int GrenadePrice = WeaponsStoreController.Instance.GrenadePrice;

        // With 150 coins and a grenade price of 100, 50 coins remain and GrenadeCount grenades are
        // added; with 90 coins the ad popup opens and nothing is spent.
        if (totalCoins >= GrenadePrice)
        {
            StoreManager.Instance.consumeCoins(GrenadePrice);

            UpdateGrenadePurchaseReference();
        }
        else
        {
            NotEnoughCoinsPopUp();
        }
    }

    public void UpdateGrenadePurchaseReference()
    {
        int GrenadeCount = WeaponsStoreController.Instance.GrenadeCount;
        // Adds the Inspector-set bundle size on top of the stored total rather than replacing it.
        WeaponsStoreController.Instance.GiveGrenade(GrenadeCount);

        ref_MainUIController.updateTotalCoinsText();

        OpenCongratsPopUp("GRENADES HAVE BEEN SUCCESSFULLY ADDED INTO YOUR INVENTORY.");

    }

    public void SetUnlockAllReferences()
    {
        checkWeaponStatus();

        foreach (GameObject obj in UnlockButtons)
        {
            obj.SetActive(false);
        }

        OpenCongratsPopUp("UNLOCK ALL IS SUCCESSFULLY PURCHASED.");
    }

    void OpenCongratsPopUp(string msg)
    {
        GameObject tempObj = Instantiate(ref_MainUIController.PopUp2);
        tempObj.transform.SetParent(ref_MainUIController.transform, false);
        tempObj.GetComponent<GenericPopUp>().SetPopUp("CONGRATULATIONS", msg, "OK", "OK", false);
    }

    private void NotEnoughCoinsPopUp()
    {
        GameObject tempObj = Instantiate(ref_MainUIController.PopUp);
        tempObj.transform.SetParent(ref_MainUIController.transform, false);
        tempObj.GetComponent<GenericPopUp>().SetPopUp("NOT ENOUGH CASH", "WATCH VIDEO AD TO GET 200 FREE CASH", "WATCH AD", "WatchVideo", true);
    }

    public void PurchaseWeapon(string weaponName)
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        int totalCoins = StoreManager.Instance.GetTotalCoins();
        int currentWeaponPrice = WeaponsStoreController.Instance.GetWeaponPrice(weaponName);

        if (totalCoins >= currentWeaponPrice)
        {
            StoreManager.Instance.consumeCoins(currentWeaponPrice);

            WeaponsStoreController.Instance.PurchaseWeapon(weaponName);
            // Equipping straight after buying means a coin purchase also switches the active
            // weapon.
            WeaponsStoreController.Instance.EquipWeapon(weaponName);
            ref_MainUIController.updateTotalCoinsText();
            checkWeaponStatus();
        }
        else
        {
            NotEnoughCoinsPopUp();
        }
    }

    public void EquipWeapon(string weaponName)
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        // Only stores the name and does not check ownership; checkWeaponStatus shows the equip
        // button only on owned rows.
        WeaponsStoreController.Instance.EquipWeapon(weaponName);

        checkWeaponStatus();

    }

    public void PurchaseItemWithInApp(string sku)
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        // Only starts the store purchase; this screen changes only when
        // UpdateWeaponStatusAfterInApp or SetUnlockAllReferences is invoked.
        UltimateInAppPurchases.Instance.PurchaseProduct(sku);
    }
}
