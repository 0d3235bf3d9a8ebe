/*
 * Fades a gradient skybox material between random color pairs and keeps a child particle system
 * moving while game time is stopped. Start sets the shader, writes a random pair to _Color1 and
 * _Color2 and starts BG_Color, which steps both colors toward a target pair and draws a new target
 * each time t passes 1.
 */
using UnityEngine;
using System.Collections;

public class BG_Control : MonoBehaviour {

	float color1Red;
	float color1Green;
	float color1Blue;
	float color2Red;
	float color2Green;
	float color2Blue;

	Color color1;
	Color color1_Old;
	Color color1_Lerp;

	Color color2;
	Color color2_Old;
	Color color2_Lerp;

	/// <summary>
	/// Blend factor for Color.Lerp, which clamps it to 0..1; BG_Color resets it to 0 once it passes
	/// 1.
	/// </summary>
	float t;

	ParticleSystem ps;

	void Start () {

		gameObject.GetComponent <Renderer>().material.shader = Shader.Find("Skybox/Gradient Skybox");

		for(int i=0;i<2;i++){ 
			for (int n = 0; n<6; n++) {
				color1Red = Random.Range (0f, 1f);
				color1Green = Random.Range (0f, 1f);
				color1Blue = Random.Range (0f, 1f);

				color2Red = Random.Range (0f, 1f);
				color2Green = Random.Range (0f, 1f);
				color2Blue = Random.Range (0f, 1f);
			}

			color1 = new Color (color1Red, color1Green, color1Blue);
			color2 = new Color (color2Red, color2Green, color2Blue);
		}

		// The start colors use the same channel values as the targets, so nothing changes on
		// screen until t first passes 1 and a new target is drawn.
		color1_Old = new Color (color1Red, color1Green, color1Blue);
		color2_Old = new Color (color2Red, color2Green, color2Blue);
		gameObject.GetComponent<Renderer> ().sharedMaterial.SetColor ("_Color1", color1_Old);
		gameObject.GetComponent<Renderer> ().sharedMaterial.SetColor ("_Color2", color2_Old);

		ps = gameObject.transform.GetChild (0).GetComponent<ParticleSystem> ();
		StartCoroutine (BG_Color ());
	}

	IEnumerator BG_Color () {

		while (true) 
		{
			// t grows by one frame's deltaTime per step, and steps come every 0.3 s. At 60 fps a
			// fade takes about 60 steps, roughly 18 s.
			t += Time.deltaTime;
			color1_Lerp = Color.Lerp (color1_Old, color1, t);
			color2_Lerp = Color.Lerp (color2_Old, color2, t);

			gameObject.GetComponent<Renderer> ().sharedMaterial.SetColor ("_Color1", color1_Lerp);
			gameObject.GetComponent<Renderer> ().sharedMaterial.SetColor ("_Color2", color2_Lerp);

			if (t>1) {
				for (int n = 0; n<6; n++) {
					color1Red = Random.Range (0f, 1f);
					color1Green = Random.Range (0f, 1f);
					color1Blue = Random.Range (0f, 1f);

					color2Red = Random.Range (0f, 1f);
					color2Green = Random.Range (0f, 1f);
					color2Blue = Random.Range (0f, 1f);
				}

				color1 = new Color (color1Red, color1Green, color1Blue);
				color2 = new Color (color2Red, color2Green, color2Blue);

				// The color just reached becomes the new start, so the next fade begins where this
				// one ended.
				color1_Old = color1_Lerp;
				color2_Old = color2_Lerp;
				t = 0;
			}

			yield return new WaitForSeconds (0.3f);
		}
	}

	void Update () {

		// WaitForSeconds runs on scaled time, so while time is stopped the particles are stepped
		// here with unscaled time, children included, without restarting.
		if (Time.timeScale < 0.01f) {
			ps.Simulate (Time.unscaledDeltaTime, true, false);
		}
	}
}
