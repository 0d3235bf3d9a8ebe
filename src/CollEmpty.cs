/*
 * Caches the tagged Contr and the parent's PlayerContr on start for its trigger handler.
 */
using UnityEngine;

public class CollEmpty : MonoBehaviour {

	Contr control;
	PlayerContr playerContr;

	void Start () {

		control = GameObject.FindGameObjectWithTag ("contr").GetComponent<Contr> ();

		playerContr = transform.parent.GetComponent<PlayerContr> ();
	}

	void OnTriggerEnter (Collider other) {

		if (playerContr.collOn) {
		}
	}
}
