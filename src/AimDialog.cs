/*
 * Shows a dialog when the scene starts; its OK button hides it, reveals the game buttons and marks
 * the game started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AimDialog : MonoBehaviour
{
    public GameObject aimDialog;
    public GamePlayScript playScriptObj;

    void Start()
    {
        aimDialog.SetActive(true);
    }

    public void okBtnClick()
    {
        hideAimDialog();
        playScriptObj.showGameBtns();
        // A static flag on GamePlayScript, shared by every instance.
        GamePlayScript.isGameStarted = true;
    }

    public void hideAimDialog()
    {
        aimDialog.SetActive(false);
    }
}
