/*
 * Shows a main-menu tutorial that highlights one button at a time when the equipped weapon reads
 * "NON". Each ShowNextStep call advances to the next button. ForVideoUnlockAll ends the tutorial
 * and grants every unlock at once.
 */
using System.Collections;
using UnityEngine;

public class MainMenuTutorial : MonoBehaviour
{
    public GameObject TutorialPanel;
    public GameObject[] AllButtons;
    int index = 0;

    void Start()
    {
        
        if (WeaponsStoreController.Instance.GetEquipedWeapon().Equals("NON"))
        {
            TutorialPanel.SetActive(true);
            StartCoroutine(ShowTutorial());
        }
        else
        {
            TutorialPanel.SetActive(false);
            DisableAll();
        }
    }

    public void ForVideoUnlockAll() {
        TutorialPanel.SetActive(false);
        DisableAll();
        PlayerPrefs.SetString("remove_ads", "true");
        // Grants remove-ads, 10000 coins and all weapons, then refreshes the menu's purchase
        // buttons and coin text.
        StoreManager.Instance.addCoins(10000);
        WeaponsStoreController.Instance.UnlockAllWeapons();
        PlayerPrefs.SetString("unlockedAll", "true");
        FindObjectOfType<MainUIController>().UpdateRefIfPurchased();

    }
    public void ShowNextStep()
    {
        index += 1;
        StartCoroutine(ShowTutorial());
       
    }

    public IEnumerator ShowTutorial()
    {
        DisableAll();

        // This wait uses scaled time; MainUIController sets the scale to 1 in its Awake.
        yield return new WaitForSeconds(.2f);

        // Clamping keeps the last button shown once the steps run out: with 3 buttons, index 5
        // becomes 2. The array must hold at least one entry.
        index = Mathf.Clamp(index, 0, (AllButtons.Length-1));
        AllButtons[index].SetActive(true);
    }

    private void DisableAll()
    {
        foreach (GameObject item in AllButtons)
        {
            item.SetActive(false);
        }
    }

}
