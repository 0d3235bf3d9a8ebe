/*
 * Copies the sldVal field into the slider at start and on Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slider_Score : MonoBehaviour 
{
	public Slider sld_Score;
	public float sldVal;

	void Start()
	{
		sld_Score.value = sldVal;
	}

	public void Score()
	{
		sld_Score.value = sldVal;
	}
}
