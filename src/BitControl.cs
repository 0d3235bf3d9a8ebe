/*
 * Handles trigger contacts for a player piece whose parent holds a PlayerContr. While collOn is
 * set, touching any collider not tagged collOut stops upward motion. A collBottom hit also places
 * the parent 6 units above the bottom player and hides the other upper player. While the game has
 * not failed, entering collOut lets the body fall, and leaving it hides the piece.
 */
using UnityEngine;

public class BitControl : MonoBehaviour {

	Contr control;
	Rigidbody rb;
	Transform tr;
	PlayerContr playerContr;

	public MeshRenderer meshRend;

	Vector3 overBottom;

	void Start () {
		control = GameObject.FindGameObjectWithTag ("contr").GetComponent<Contr> ();

		rb = GetComponent<Rigidbody> ();
		tr = transform;

		meshRend = GetComponent<MeshRenderer> ();
		playerContr = tr.parent.GetComponent<PlayerContr> ();

		overBottom = new Vector3 (0, 6f, 0);
	}

	void OnTriggerEnter (Collider other) {

		if (other.tag !="collOut") {

			if (playerContr.collOn) {
				control.stopTop = true;
				playerContr.top = false;

				switch (other.tag) {
				case "collBottom":
					{
						tr.parent.position = control.playerBottom.position + overBottom;

						if (tr.parent == control.playerUp_0) {
							control.playerUp_1.gameObject.SetActive (false);
						}

						if (tr.parent == control.playerUp_1) {
							control.playerUp_0.gameObject.SetActive (false);
						}
						break;
					}
				}
			}

		} else if (control.failed == false) {
			rb.useGravity = true;
			rb.drag = 0f;
		}
	}

	void OnTriggerExit (Collider other) {
		switch (other.tag) {
		case "collOut": {
				if (control.failed == false) {
					tr.gameObject.SetActive (false);
					rb.useGravity = false;
					// A drag of 1111 holds the body nearly still until it is shown again.
					rb.drag = 1111f;
				}
				break;
			}
		}
	}
}
