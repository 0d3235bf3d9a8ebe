using UnityEngine;
using UnityEngine.UI;

public class Sound_Menu : MonoBehaviour 
{
	public Image img_redStrip;
	int clickN;
	public AudioSource as0;

	void Start()
	{
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			as0.mute = false;
			img_redStrip.enabled = false;
		}

		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			as0.mute = true;
			img_redStrip.enabled = true;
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
			img_redStrip.enabled = false;
			as0.mute = false;
			PlayerPrefs.SetInt("Sound", 0);
		}
		else
		{
			img_redStrip.enabled = true;
			as0.mute = true;
			PlayerPrefs.SetInt("Sound", 1);
		}
	}
}
