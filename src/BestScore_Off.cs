using UnityEngine;
using UnityEngine.UI;

public class BestScore_Off : MonoBehaviour {

	public Text txt_BestScore;
	public Slider sld_Score;

	Contr contr;
	Slider_Score slider_Score;
	public Button btn_Pause;

	void Start () {
		contr = GameObject.FindGameObjectWithTag ("contr").GetComponent<Contr> ();
		slider_Score = sld_Score.GetComponent<Slider_Score> ();
	}


	public void BestOff () {

		// Makes the current score the best score, so the slider ratio below is 1.
		contr.scoreN_Best = contr.scoreN;
		txt_BestScore.text = contr.scoreN_Best.ToString ();

		// With scoreN_Best zero the ratio is taken as 1, not the NaN of 0 / 0.
		sld_Score.value = contr.scoreN_Best == 0 ? 1 : contr.scoreN * 1f / contr.scoreN_Best;
		sld_Score.maxValue = sld_Score.value;
		slider_Score.Score ();

		btn_Pause.GetComponent<Btn_Pause>().Btn_Pause_Click();

		PlayerPrefs.SetInt ("Score_Best", contr.scoreN_Best);
	}

}
