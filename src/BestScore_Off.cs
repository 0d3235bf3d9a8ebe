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

		// Makes the current score the best score, so the slider ratio below is 1, also for a
		// score of 0.
		contr.scoreN_Best = contr.scoreN;
		txt_BestScore.text = contr.scoreN_Best.ToString ();

		sld_Score.value = 1;
		sld_Score.maxValue = sld_Score.value;
		slider_Score.Score ();

		btn_Pause.GetComponent<Btn_Pause>().Btn_Pause_Click();

		PlayerPrefs.SetInt ("Score_Best", contr.scoreN_Best);
	}

}
