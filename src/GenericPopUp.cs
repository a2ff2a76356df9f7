/*
 * Fills a popup prefab with a title, message, button label and action string, then maps that
 * action string to a behaviour when the main button is pressed. Callers instantiate the prefab,
 * parent it and call SetPopUp or SetPopUpWithExit to fill it; closing destroys the popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour
{
    public Text popUpTitleText;
    public Text MsgText;
    public Text ButtonText;
    public Text ExitButtonText;
    public string ButtonAction;
    public GameObject ExitButton;

    public void SetPopUp(string Title, string Msg, string buttonText, string Action, bool HasExitButton= false)
    {
        popUpTitleText.text = Title;
        MsgText.text = Msg;
        ButtonText.text = buttonText;
        ExitButtonText.text = "EXIT";
        ButtonAction = Action;
        ExitButton.SetActive(HasExitButton);
    }

    /// <summary>
    /// Same as SetPopUp, except the secondary button reads "LATER" instead of "EXIT".
    /// </summary>
    public void SetPopUpWithExit(string Title, string Msg, string buttonText, string Action, bool HasExitButton = false)
    {
        popUpTitleText.text = Title;
        MsgText.text = Msg;
        ButtonText.text = buttonText;
        ExitButtonText.text = "LATER";
        ButtonAction = Action;
        ExitButton.SetActive(HasExitButton);
    }

    public void PopUpAction()
    {
        // Action strings must match exactly and are case sensitive; an unknown action does nothing
        // and leaves the popup open.
        switch (ButtonAction)
        {
            case "WatchVideo":
                // Checks availability for the "FreeCash200" placement and closes if one is
                // available; otherwise the popup stays open with a new message and the failure is
                // logged.
                if (UltimatePluginManager.Instance.isAnyRewardedVideoAvailable("FreeCash200"))
                {
                    ClosePopUp();
                }
                else {
                    MsgText.text = "VIDEO ADS ARE NOT CURRENTLY AVAILABLE TRY LATER";
                    UltimateAnalytics.Instance.LogRewardedVideoFailedEvent("FreeCash200");
                }
                break;
            case "OK":
                ClosePopUp();
                break;
            case "RATEUS":
                // Builds the store page link from this app's bundle identifier.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                ClosePopUp();
                break;
            case "unlock_all":
                ClosePopUp();
                break;
            case "RemoveAds":
                ClosePopUp();
                break;
            case "PrivacyPolicy":
                print("Replace privacy policy URL Here");
                Application.OpenURL("https://privacy.example/policy");
                ClosePopUp();
                break;
        }
    }
    public void ClosePopUp() {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        Destroy(this.gameObject);
    }
}
