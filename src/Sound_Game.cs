/*
 * At start, applies the saved Sound preference to four audio sources and the red strip image. Each
 * click then toggles both and writes the new state back to PlayerPrefs, where 0 means sound on and
 * 1 means muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound_Game : MonoBehaviour 
{
	public Image img_redStrip;
	public int clickN;
	public AudioSource as0, as1, as2, as3;

	void Start()
	{
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			as0.mute = false;
			as1.mute = false;
			as2.mute = false;
			as3.mute = false;
			img_redStrip.enabled = false;
		}

		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			as0.mute = true;
			as1.mute = true;
			as2.mute = true;
			as3.mute = true;
			img_redStrip.enabled = true;
			// Any other saved value leaves the sources, the image and clickN as they were set in
			// the inspector.
			clickN = 1;
		}
	}

	/// <summary>
	/// Odd counts mute and even counts unmute; Start leaves clickN matching the saved state.
	/// </summary>
	public void Click()
	{
		clickN++;
		if(clickN % 2 == 0)
		{
			as0.mute = false;
			as1.mute = false;
			as2.mute = false;
			as3.mute = false;
			img_redStrip.enabled = false;
			PlayerPrefs.SetInt("Sound", 0);
		}
		else
		{
			as0.mute = true;
			as1.mute = true;
			as2.mute = true;
			as3.mute = true;
			img_redStrip.enabled = true;
			PlayerPrefs.SetInt("Sound", 1);
		}
	}
}
