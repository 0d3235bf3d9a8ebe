/*
 * Button handler that loads the scene named Game directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FromMenu : MonoBehaviour
{
	public void From_Menu ()
		{
		    SceneManager.LoadScene("Game");
		}
}
