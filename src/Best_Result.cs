/*
 * Shows saved scores when the object starts: reads Score_Best and Best0, Best1 and Best2 from
 * PlayerPrefs into their text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Best_Result : MonoBehaviour {

	public Text txt_Best;
	public Text txt_Best0;
	public Text txt_Best1;
	public Text txt_Best2;

	int best;
	int best0;
	int best1;
	int best2;

	void Start () {
		Best_Menu ();
	}
	//------------------------------------------------------
	//Результаты
	//------------------------------------------------------
	private void Best_Menu () {
		// GetInt gives 0 for a key never saved, so a first run shows zeros.
		best = PlayerPrefs.GetInt ("Score_Best");
		txt_Best.text = best.ToString ();

		best0 = PlayerPrefs.GetInt ("Best0");
		best1 = PlayerPrefs.GetInt ("Best1");
		best2 = PlayerPrefs.GetInt ("Best2");

		txt_Best0.text = best0.ToString ();
		txt_Best1.text = best1.ToString ();
		txt_Best2.text = best2.ToString ();
	}
}
