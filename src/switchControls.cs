/*
 * Switches the player between on-screen buttons and steering, saving the choice in PlayerPrefs
 * under "Controls". Start restores the saved mode, and next toggles it, with count tracking which
 * mode is showing.
 */
using UnityEngine;

public class switchControls : MonoBehaviour
{

	public GameObject btns;
	public GameObject steering;

	/// <summary>
	/// 0 while buttons are showing, 1 while steering is showing.
	/// </summary>
	private int count;
	public int controls;

	public GamePlayScript playScriptObj;

	// Use this for initialization
	void Start ()
	{
		// Seeding count from the saved value lets the first next() call leave the restored mode.
		count = PlayerPrefs.GetInt ("Controls", 0);

		if (PlayerPrefs.GetInt ("Controls") == 0) {				

			btns.SetActive (true);
			steering.SetActive (false);

			playScriptObj.gameBtns[3].SetActive (true);
			playScriptObj.gameBtns[4].SetActive (true);

			playScriptObj.gameBtns[10].SetActive (false);

		}

		if (PlayerPrefs.GetInt ("Controls") == 1) {				
		
			btns.SetActive (false);
			steering.SetActive (true);
			playScriptObj.gameBtns[3].SetActive (false);
			playScriptObj.gameBtns[4].SetActive (false);
			playScriptObj.gameBtns[10].SetActive (true);
		}

	}

	public void next ()
	{

		// With controls set to 2, count goes 0, 1, 2 and then wraps to 0.
		if (count == controls) {
			count = 0;
		}

		// Only one branch runs per call, because count changes only after both checks.
		if (count == 0) {
			PlayerPrefs.SetInt ("Controls", 1);

			btns.SetActive (false);
			steering.SetActive (true);
			playScriptObj.gameBtns[3].SetActive (false);
			playScriptObj.gameBtns[4].SetActive (false);
			playScriptObj.gameBtns[10].SetActive (true);

		}

		if (count == 1) {
			PlayerPrefs.SetInt ("Controls", 0);
			btns.SetActive (true);
			steering.SetActive (false);
			playScriptObj.gameBtns[3].SetActive (true);
			playScriptObj.gameBtns[4].SetActive (true);
			playScriptObj.gameBtns[10].SetActive (false);
		
		}

		count++;

	}
}
