/*
 * Clears the saved pause flag, then quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{
	public void _Exit ()
	{
		PlayerPrefs.SetInt("Pause", 0);
		Application.Quit ();
	}
}
