/*
 * Plays indexed one-shot effects through the object's own AudioSource and starts background music
 * after three seconds.
 */
using UnityEngine;
using System.Collections;

public class SoundsControl : MonoBehaviour 
{
	public AudioSource _as, music_BG;
	public AudioClip BG_music;
	public AudioClip[] soundClip;							//Массив аудиоклипов
	public int index;										//Номер аудиоклипа

	void Start()
	{
		_as = gameObject.GetComponent<AudioSource>();
		StartCoroutine(DelayMusic_BG());

	}

	public void SoundPlay (int soundIndex)
	{
		// A new effect is dropped, not queued, while the source is still playing.
		if(_as.isPlaying == false)
		{
			_as.clip = soundClip[soundIndex];
			_as.PlayOneShot(_as.clip);
		}
	}

	public void SoundStop ()								//Публичный метод остановки
	{
		if(_as)
		{
			_as.Stop();
		}
	}

	IEnumerator DelayMusic_BG()
	{
		yield return new WaitForSeconds(3f);
		music_BG.clip = BG_music;
		music_BG.Play();
	}
}
