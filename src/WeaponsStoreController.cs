/*
 * Weapon catalogue and inventory that survives scene loads. Each weapon's state is stored in
 * PlayerPrefs under the weapon's own name ("NON" until bought, "Purchase" after), the equipped
 * weapon under "_Equiped" and the grenade count under "totalGrenades". Awake keeps the first
 * instance, destroys later copies and seeds missing keys, giving two grenades on the first launch.
 * Prices and stat bars come from the Inspector-filled AllWeapons array.
 */
using UnityEngine;

public class WeaponsStoreController : MonoBehaviour
{
    /// <summary>
    /// Serializable so entries can be edited in the Inspector; the bar fields are not read in this
    /// class.
    /// </summary>
    [System.Serializable]
    public class Weapons
    {
        public string WeaponName;
        public int Price;
        public float DamageBar;
        public float AccuracyBar;
        public float clipBar;
        public float FireRateBar;
    };

    public Weapons[] AllWeapons;

    static bool ObjCreated;

    public int GrenadePrice;
    public int GrenadeCount;

    public static WeaponsStoreController _instance = null;
    public static WeaponsStoreController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(WeaponsStoreController)) as WeaponsStoreController;
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (ObjCreated == false)
        {
            DontDestroyOnLoad(this.gameObject);
            if (_instance == null)
            {
                _instance = this;
            }

            ObjCreated = true;
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Also runs for duplicates being destroyed; it writes only missing keys, so repeat calls
        // change nothing.
        SetInitialReference();
    }

    public void EquipWeapon(string WeaponName)
    {
        PlayerPrefs.SetString("_Equiped", WeaponName);
    }

    public string GetEquipedWeapon()
    {
        return PlayerPrefs.GetString("_Equiped", "NON");
    }

    void SetInitialReference()
    {
        foreach (Weapons TempObj in AllWeapons)
        {
            // Weapon names serve directly as PlayerPrefs keys, so a name must not match another
            // key such as "TotalCoins" or "sound".
            if (!PlayerPrefs.HasKey(TempObj.WeaponName))
            {
                PlayerPrefs.SetString(TempObj.WeaponName, "NON");
            }
        }

        if (!PlayerPrefs.HasKey("SetWeaponsRef"))
        {

            PlayerPrefs.SetInt("totalGrenades", 2);

            PlayerPrefs.SetString("SetWeaponsRef", "Set");
        }
    }

    public void UnlockAllWeapons()
    {
        foreach (Weapons TempObj in AllWeapons)
        {
            PlayerPrefs.SetString(TempObj.WeaponName, "Purchase");
        }
    }

    public void PurchaseWeapon(string WeaponName)
    {
        PlayerPrefs.SetString(WeaponName, "Purchase");
    }

    public string GetWeaponStatus(string WeaponName)
    {
        return PlayerPrefs.GetString(WeaponName);
    }

    public int GetWeaponPrice(string WeaponName)
    {
        int Price = 0;

        // There is no break, so with duplicate names the last match wins; an unknown name returns
        // 0.
        foreach (Weapons TempObj in AllWeapons)
        {
            if (TempObj.WeaponName.Equals(WeaponName))
            {
                Price = TempObj.Price;
            }
        }

        return Price;
    }

    public void GiveGrenade(int quantity)
    {
        int Total = PlayerPrefs.GetInt("totalGrenades");

        PlayerPrefs.SetInt("totalGrenades", quantity + Total);
    }

    public int GetGrenadeCount()
    {
        return PlayerPrefs.GetInt("totalGrenades");
    }

    public void consumeGrenade(int quantity = 1)
    {
        int TotalGrenades = PlayerPrefs.GetInt("totalGrenades");

        // Subtracts only when the stored count is positive and has no floor, so 1 minus 3 stores
        // -2; a stored zero or negative count is reset to 0.
        if (TotalGrenades > 0)
        {
            PlayerPrefs.SetInt("totalGrenades", TotalGrenades - quantity);
        }
        else
        {
            PlayerPrefs.SetInt("totalGrenades", 0);
        }
    }

}
