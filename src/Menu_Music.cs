/*
 * Starts the menu music after a one-second delay, then moves a highlight across three menu buttons
 * by setting their animator flags in two-second steps. The coroutine starts itself again at the
 * end, so the cycle repeats for as long as the object is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Menu_Music : MonoBehaviour
{
	public AudioSource menuMusic;
	public AudioClip menu_Music;
	public Animator btnNewGame_Anim, btnBestOff_Anim, btnExit_Anim;


	void Start()
	{
		StartCoroutine(DelayMusic_Menu());
	}

	IEnumerator DelayMusic_Menu()
	{
		yield return new WaitForSeconds(1.0f);
		// The isPlaying check stops each new round of the cycle from restarting music that is
		// already playing.
		if (!menuMusic.isPlaying)
		{
			menuMusic.clip = menu_Music;
			menuMusic.Play();
		}
		// Each step sets one button's flag true and another's false, so the highlight passes from
		// button to button.
		btnNewGame_Anim.SetBool("NewGame", true);
		btnBestOff_Anim.SetBool("Best_Off", false); 

		yield return new WaitForSeconds(2);
		btnBestOff_Anim.SetBool("Best_Off", true); 
		btnExit_Anim.SetBool("Exit", false);

		yield return new WaitForSeconds(2);
		btnExit_Anim.SetBool("Exit", true); 
		btnNewGame_Anim.SetBool("NewGame", false);

		yield return new WaitForSeconds(2);
		btnNewGame_Anim.SetBool("NewGame", true);
		btnBestOff_Anim.SetBool("Best_Off", false); 

		yield return new WaitForSeconds(2);
		btnExit_Anim.SetBool("Exit", false);
		btnBestOff_Anim.SetBool("Best_Off", true);

		yield return new WaitForSeconds(2);
		btnExit_Anim.SetBool("Exit", true); 
		btnNewGame_Anim.SetBool("NewGame", false);

		yield return new WaitForSeconds(2);
		btnNewGame_Anim.SetBool("NewGame", true);
		btnBestOff_Anim.SetBool("Best_Off", false);

		yield return new WaitForSeconds(2);
		btnExit_Anim.SetBool("Exit", false);
		btnBestOff_Anim.SetBool("Best_Off", true);

		// A four-second hold, longer than the other steps, closes each round before it begins
		// again.
		yield return new WaitForSeconds(4);
		btnNewGame_Anim.SetBool("NewGame", false);
		// Restarting cycles the highlight again; the music already playing goes on.
		StartCoroutine(DelayMusic_Menu());
	}
}
