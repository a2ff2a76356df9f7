/*
 * Coin store panel: each time it is enabled it refreshes the coin text from StoreManager and hides
 * the not-enough-coins and rewarded-video panels. Its button handlers play a click through
 * SoundController when sound is on and one exists. They then close a panel, close the store, or
 * ask the plugin manager about a rewarded video for the "FreeCash200" reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour
{
    public Text TotalCoins;

    public GameObject NotEnoughCoins;
    public GameObject rewardedVideoPanel;
	
    void OnEnable()
    {
        SetInitialReference();
		
        NotEnoughCoins.SetActive(false);
		rewardedVideoPanel.SetActive(false);
    }

    public void updateTotalCoinsText()
    {
        TotalCoins.text = StoreManager.Instance.GetTotalCoins().ToString();
    }

    public void BackPressed()
    {
        // The null check lets the store run in scenes where no SoundController exists.
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        this.gameObject.SetActive(false);
    }

    private void SetInitialReference()
    {
        updateTotalCoinsText();
    }

    public void notEnoughCoins()
    {
        NotEnoughCoins.SetActive(true);
    }

    public void notEnoughCoinsExit()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        NotEnoughCoins.SetActive(false);
    }
	
	public void RewardVideoPanelExit()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        NotEnoughCoins.SetActive(false);
		rewardedVideoPanel.SetActive(false);
    }

    public void UpdateUI()
    {
        updateTotalCoinsText();
    }
	
	public void watchVideoClicked()
	{
	    if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        // Only queries the plugin manager with the reward key; the coin text changes only when
        // UpdateUI or updateTotalCoinsText runs again.
        UltimatePluginManager.Instance.isAnyRewardedVideoAvailable("FreeCash200");
	}
}
