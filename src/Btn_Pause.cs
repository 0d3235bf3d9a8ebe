/*
 * Toggles pause: each click swaps the pause and play icons, sets Contr.speedTop to 0 or 0.3,
 * passes the state to Sound_Game through its clickN and saves it under the Pause key, so Start can
 * restore it.
 */
using UnityEngine;

public class Btn_Pause : MonoBehaviour {

	public GameObject GO_Pause;
	public GameObject GO_Play;
	int clickN;
	Contr contr;
	public Sound_Game soundGame;

	void Start () {
		contr = GameObject.FindGameObjectWithTag ("contr").GetComponent<Contr>();

		if (PlayerPrefs.GetInt ("Pause") == 0) {
			GO_Pause.SetActive (true);
			GO_Play.SetActive (false);
		} else {
			// Starting at 1 makes the next click bring the count to 2, which resumes play.
			clickN = 1;
			GO_Pause.SetActive (false);
			GO_Play.SetActive (true);
			contr.speedTop = 0f;
			soundGame.clickN = 0;
			soundGame.Click ();
		}
	}

	public void Btn_Pause_Click (){
		// Odd counts mean paused and even counts mean playing, so clickN starts at 1 when the game
		// starts paused.
		clickN++;

		if (clickN % 2 == 1) {
			GO_Pause.SetActive (false);
			GO_Play.SetActive (true);

			contr.speedTop = 0f;

			soundGame.clickN = 0;
			soundGame.Click ();

			PlayerPrefs.SetInt ("Pause", 1);
		} else {
			GO_Pause.SetActive (true);
			GO_Play.SetActive (false);

			contr.speedTop = 0.3f;

			soundGame.clickN = 1;
			soundGame.Click ();

			PlayerPrefs.SetInt ("Pause", 0);
		}
	}
}
