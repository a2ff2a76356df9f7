using UnityEngine;

public class WeaponUIController : MonoBehaviour
{
    public GameObject WeaponStorePage;

    /// <summary>
    /// Showing the page lets WeaponSelectionUI refresh it in OnEnable.
    /// </summary>
    public void WeaponsScreen()
    {
        WeaponStorePage.SetActive(true);
    }
}
