/*
 * Starts the assigned AudioSource 0.2 seconds after the scene begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartMenu_Sound : MonoBehaviour
{
	public AudioSource _as;

	void Start()
	{
		StartCoroutine(DelayMusical());
	}
	IEnumerator DelayMusical()
	{
		yield return new WaitForSeconds(0.2f);
		_as.Play();
	}
}
