/*
 * Gate scene that records privacy consent in PlayerPrefs. On first launch the key is set to a
 * pending value, and the consent panel is shown until the accept button stores "Consented". Once
 * consent is stored, or if no panel is assigned, it goes straight to the MainMenuUI scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarterScriptConsent : MonoBehaviour
{
    public GameObject panel;
    public GameObject LoadingText;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("PrivacyPolicy"))
        {
            PlayerPrefs.SetString("PrivacyPolicy", "consentRequired");
        }

        if (panel)
        {
            if (PlayerPrefs.GetString("PrivacyPolicy").Equals("Consented"))
            {
                LoadingScene();
            }
            else
            {
                panel.gameObject.SetActive(true);
            }
        }
        else
        {
            LoadingScene();
        }
    }

    public void ReadBtnClicked()
    {
        print("Replace privacy policy URL Here");
        Application.OpenURL("https://privacy.example/policy");
    }

    public void AcceptBtnClicked()
    {
        PlayerPrefs.SetString("PrivacyPolicy", "Consented");
        LoadingScene();
    }

    void LoadingScene()
    {
        // LoadScene finishes on a later frame, so the lines below still run and show the loading
        // text meanwhile.
        SceneManager.LoadScene("MainMenuUI");

        if (LoadingText)
        {
            LoadingText.SetActive(true);
        }
        if (panel)
        {
            panel.gameObject.SetActive(false);
        }
    }
}
