/*
 * Runs the game-over sequence for the new-game button. It hides the button, then hides either
 * Contr's top player or player2 behind a particle burst with sound. A second burst follows five
 * units lower. It then pushes the score into a three-entry best list, sets the pause flag and
 * reloads Game. Contr is found by tag in Start and supplies the materials, score and flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewGame : MonoBehaviour 
{
	private Contr contr;
	public ParticleSystem psExplosion;
	public AudioSource as_Glass;
	public GameObject player0;
	public GameObject player1;
	public GameObject player2;
	public GameObject playerBase;
	public GameObject playerBase2;
	public GameObject playerBottom;
	private Image img_NewGame;
	private Button btn_NewGame;
	private ParticleSystemRenderer rend;
	private Vector3 vectExplos2;
	/// <summary>
	/// Picks what the first burst replaces: Contr's top player when true, player2 otherwise.
	/// </summary>
	public bool topPlayerIs;
	int best0, best1, best2;

	void Start()
	{
		contr = GameObject.FindGameObjectWithTag("contr").GetComponent<Contr>();
		rend = psExplosion.GetComponent<ParticleSystemRenderer>();
		img_NewGame = GetComponent<Image>();
		btn_NewGame = GetComponent<Button>();
	}

	public void New_Game()
	{
		playerBase.SetActive(false);
				if(topPlayerIs)
				{
					psExplosion.transform.position = contr.topPlayer.transform.position;
					rend.material = contr.matBit[contr.matTop];
					contr.topPlayer.gameObject.SetActive(false);
				}
				else
				{
					psExplosion.transform.position = player2.transform.position;
					rend.material = contr.matPlayer[contr.matPlay2];
					player2.SetActive(false);
				}

		contr.camUpBan = true;
		img_NewGame.enabled = false;
		btn_NewGame.enabled = false;
		StartCoroutine(Explos());
	}
		
	IEnumerator Explos()
		{
			psExplosion.Play();
			as_Glass.Play();
			yield return new WaitForSeconds(0.1f);
			psExplosion.Stop();
			yield return new WaitForSeconds(1.2f);
			as_Glass.Stop();

			if(player0)
			{
				player0.SetActive(false);
			}
			if(player1)
			{
				player1.SetActive(false);
			}
			rend.material = contr.matBit[contr.matBottom];
			// vectExplos2 keeps x and z at their default of zero, so the second burst sits on the
			// vertical axis 5 units below the first; e.g. a first burst at y 3 puts the second at
			// y -2.
			vectExplos2.y = psExplosion.transform.position.y - 5;
			psExplosion.transform.position  = vectExplos2;
			psExplosion.Play();
			as_Glass.Play();
			yield return new WaitForSeconds(0.1f);
			psExplosion.Stop();
			yield return new WaitForSeconds(1.2f);
			contr.failed = false;
			Best_Menu();
			PlayerPrefs.SetInt("Pause", 1);
			SceneManager.LoadScene("Game");
		}
	
	public void Best_Menu()
	{
		best0 = PlayerPrefs.GetInt("Best0");
		best1 = PlayerPrefs.GetInt("Best1");
		best2 = PlayerPrefs.GetInt("Best2");
		// The list shifts rather than sorts: the newest score always takes slot 0 and the old slot
		// 2 is dropped, e.g. 5,3,1 with score 2 becomes 2,5,3.
		best2 = best1; 
		best1 = best0; 
		best0 = contr.scoreN;
		PlayerPrefs.SetInt("Best0", best0);
		PlayerPrefs.SetInt("Best1", best1);
		PlayerPrefs.SetInt("Best2", best2);
	}
}
