/*
 * Persistent coin wallet kept in PlayerPrefs under "TotalCoins": the first instance survives scene
 * loads and later copies destroy themselves. The very first launch seeds 100 coins and zero XP.
 * Adding and spending read the stored total, adjust it and write it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    private static bool isCreated = false;
    public static StoreManager _instance = null;
    public static StoreManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(StoreManager)) as StoreManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Runs before the duplicate check, so even an instance about to be destroyed seeds the
        // defaults; the marker key makes this a no-op after the first launch.
        defaultCoins();

        if (!isCreated)
        {
            if (_instance == null)
            {
                _instance = this;
            }

            isCreated = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void defaultCoins()
    {
        if (!PlayerPrefs.HasKey("SetInitialCurrency"))
        {
            PlayerPrefs.SetInt("TotalCoins", 100);
            PlayerPrefs.SetInt("TotalXP", 0);
            PlayerPrefs.SetString("SetInitialCurrency", "Set");
        }
    }

    public int GetTotalCoins()
    {
        return PlayerPrefs.GetInt("TotalCoins", 0);
    }
    public void addCoins(int quantity)
    {
        int TempCoins = PlayerPrefs.GetInt("TotalCoins");
        PlayerPrefs.SetInt("TotalCoins", TempCoins + quantity);
    }
    public void consumeCoins(int quantity)
    {
        int TempCoins = PlayerPrefs.GetInt("TotalCoins");
        // Clamps a stored negative total to zero first, then subtracts with no floor: a stored -10
        // and quantity 5 gives -5. The purchase methods in WeaponSelectionUI check the balance
        // before calling.
        if (TempCoins < 0)
        {
            TempCoins = 0;
        }
        PlayerPrefs.SetInt("TotalCoins", TempCoins - quantity);
    }
}
