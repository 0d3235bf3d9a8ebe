/*
 * Leaves the game for the Menu scene. ToMenu stops upward speed, plays sound 3 at full volume and
 * starts Delay. Delay saves the score as Best_New, sets Pause to 1, calls NewGame.Best_Menu and
 * loads the scene half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Button_Menu : MonoBehaviour {
	
	Contr contr;
	public SoundsControl soundsControl;
	public AudioSource audioSource;
	NewGame newGame;

	void Start () {
		contr = GameObject.FindGameObjectWithTag ("contr").GetComponent<Contr> ();
		newGame = GameObject.FindGameObjectWithTag ("newGame").GetComponent<NewGame> ();
	}

	public void ToMenu () {
		contr.speedTop = 0;

		audioSource.volume = 1f;
		soundsControl.SoundPlay (3);

		StartCoroutine (Delay ());
	}
		

	IEnumerator Delay () {

		PlayerPrefs.SetInt ("Best_New", contr.scoreN);

		PlayerPrefs.SetInt ("Pause", 1);

		newGame.Best_Menu ();

		yield return new WaitForSeconds (0.5f);

		SceneManager.LoadScene ("Menu");
	}
}
