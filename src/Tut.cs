/*
 * Plays a scripted tutorial. Start creates two scaled player pieces and fills 4x4 grids of bit
 * cubes under them. The Rot coroutine then steps through timed phases, each raising one rot flag
 * that Update turns into a target rotation for the top piece. Meanwhile a hand pointer moves
 * toward a target point and the top piece sinks. When the top piece reaches y -5, the Menu scene
 * loads two seconds later; Escape quits at any time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Tut : MonoBehaviour 
{
	public Transform _player, _bit, bits, hand, spot, ring;


	Transform[] player;
	Vector3 playerPos, camPos, roundDelta, targetRot, scoreAddVect, showPos, bitPos;
	public Material matBit0, matBit1, matPlayer;
	Transform [,] bits_Down, bits_Top0, bits_Top1;
	MeshRenderer [,] bitMeshRend_Down, bitMeshRend_Top0, bitMeshRend_Top1;
	int rndBit;
	Quaternion topPlayerRot;
	float timeCount, rotSpeed, speedTop, speed, dist, speedHand;
	bool rot0, rot1, rot2, rot3, rot4;
	Vector3 target;
	Animator animRing;

	void Start () 
	{
		animRing = ring.GetComponent<Animator>();
		speedHand = 0.1f;
		target = new Vector3(0, 8, 0);
		speed = 0.2f;
		player = new Transform[2];
		playerPos = new Vector3(0, 0, 10);
		for (int i = 0; i < 2; i ++)
		{//create 2 players
			if(i == 0)
			{
				playerPos.y = 5f;
			}
			if(i == 1)
			{
				playerPos.y = -5f;
			}
			player[i] = Instantiate(_player, playerPos, Quaternion.identity);
			player[i].name = "Player " + i.ToString();
			player[i].GetComponent<Animator>().enabled = false;
			player[i].localScale = new Vector3(4, 4, 4);
			player[0].GetComponent<MeshRenderer>().material = matPlayer;
			if(i == 0)
			{
				player[i].tag = "player0";
			}
			else
			{
				player[i].tag = "player1";
			}
		}
		Bits_StartCreate();
		player[0].localEulerAngles = new Vector3(-50, 40, 0);


		StartCoroutine("Rot");

	}
	void Bits_StartCreate()
		{
			bits_Down = new Transform[4, 4];
			bitMeshRend_Down = new MeshRenderer[4, 4];
			bits_Top0 = new Transform[4, 4];
			bitMeshRend_Top0 = new MeshRenderer[4, 4];
			for (int i = 0; i < 4; i++) 
			{
				for (int j = 0; j < 4; j++) 
				{
					// A coin flip sends each cell to one of two grids: 1 puts a bit under the
					// lower piece at y -2.5, 0 puts one under the upper piece at y 2.5. Unused
					// slots stay null.
					rndBit = Random.Range(0, 2);
					if(rndBit == 1)
					{
						// x of i-1.5 centres the four columns on 0, from -1.5 to 1.5, and z of
						// j+8.5 spans 8.5 to 11.5 around the pieces' z of 10.
						bits_Down[i, j] = Instantiate(_bit, new Vector3(i-1.5f, -2.5f, j+8.5f) , Quaternion.identity);
						bits_Down[i, j].name = "down " + i.ToString() + " " + j.ToString();
						bitMeshRend_Down[i, j] = bits_Down[i, j].GetComponent<MeshRenderer>();
						bits_Down[i, j].parent = player[1];
					}
					else
					{
						bits_Top0[i, j] = Instantiate(_bit, new Vector3(i-1.5f, 2.5f, j+8.5f) , Quaternion.identity);
						bits_Top0[i, j].name = "top 0 " + i.ToString() + " " + j.ToString();
						bitMeshRend_Top0[i, j] = bits_Top0[i, j].GetComponent<MeshRenderer>();
						bitMeshRend_Top0[i, j].material = matBit0;
						bits_Top0[i, j].parent = player[0];
					}
				}
			}

			bits_Top1 = new Transform[4, 4];
			bitMeshRend_Top1 = new MeshRenderer[4, 4];
			for (int i = 0; i < 4; i++) 
			{
				for (int j = 0; j < 4; j++) 
				{
					rndBit = Random.Range(0, 2);
					if(rndBit == 1)
					{
						bits_Top1[i, j] = Instantiate(_bit, new Vector3(i-1.5f, 7.5f, j+8.5f) , Quaternion.identity);
						bits_Top1[i, j].name = "top 1 " + i.ToString() + " " + j.ToString();
						bitMeshRend_Top1[i, j] = bits_Top1[i, j].GetComponent<MeshRenderer>();
						bitMeshRend_Top1[i, j].material = matBit1;
						bits_Top1[i, j].parent = player[0];
					}
				}
			}
		}



	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetInt("Pause", 0);
			Application.Quit();
		}
		// Flags are checked in order, so a later true flag would override an earlier one's
		// roundDelta; Rot clears each flag before setting the next.
		if(rot0)
		{	
			target.y = 6;
			speedHand = 0.05f;
			roundDelta.x = -80;
			roundDelta.y = 40;
			// While rot0 holds and the hand is below 6.98, a new Pause coroutine starts every
			// frame until the first one clears rot0.
			if(hand.position.y < 6.98f)
			{	
				StartCoroutine(Pause());
			}
		}

		if(rot1)
		{
			roundDelta.x = 100;
			roundDelta.y = 40;
		}

		if(rot2)
		{
			roundDelta.x = 100;
			roundDelta.y = -10;
		}

		if(rot3)
		{
			roundDelta.x = -15;
			roundDelta.y = 15;
		}

		if(rot4)
		{
			roundDelta.x = 0;
			roundDelta.y = 0;
		}

		topPlayerRot.eulerAngles = roundDelta;
		// timeCount is the Lerp factor. It grows by rotSpeed per second from 0 and the turn
		// completes once it reaches 1; e.g. at rotSpeed 0.3 that takes about 3.3 seconds.
		player[0].rotation = Quaternion.Lerp(player[0].rotation, topPlayerRot, timeCount);	//round
		timeCount = timeCount + Time.deltaTime * rotSpeed;


		player[0].Translate(Vector3.down * Time.deltaTime * speed, Space.World);//движение вниз

		dist = Vector3.Distance(player[1].position, player[0].position);
		hand.position = Vector3.MoveTowards(hand.position, target, speedHand);
		// The pieces start 10 apart, so the lower one begins sinking only after the top one has
		// closed half that gap.
		if(dist<=5)
		{
			player[1].Translate(Vector3.down* Time.deltaTime * speed, Space.World);
		}



		if(player[0].position.y <= -5.0f)
		{
			speed = 0;	
			StartCoroutine(DelayRepeat());
		}
	}

	IEnumerator Pause ()
	{

				// One second later it ends the rot0 phase, sends the hand toward (-1.8, 1.8) and
				// hides the spot.
				yield return new WaitForSeconds(1.0f);
				rot0 = false;
				target.x = -1.8f;
				target.y = 1.8f;
				speedHand = 0.2f;
				spot.gameObject.SetActive(false);

	}

	IEnumerator Rot()
	{
		player[0].position = new Vector3(0, 5.0f, 10);
		player[1].position = new Vector3(0, -5.0f, 10);

		roundDelta.x = -50.0f;
		roundDelta.y = 40.0f;
		yield return new WaitForSeconds(2);
		rotSpeed = 0.3f;
		rot0 = true;
		spot.gameObject.SetActive(true);
		yield return new WaitForSeconds(3);
		target.y = 8;
		speedHand = 0.18f;
		timeCount = 0;
		spot.gameObject.SetActive(true);
	
		rot0 = false;
		rot1 = true;
		rotSpeed = 0.1f;
		yield return new WaitForSeconds(2);
		timeCount = 0;
		rot1 = false;
		rot2 = true;
		rotSpeed = 0.02f;
		target.x = 1;
		speedHand = 0.02f;
		yield return new WaitForSeconds(2);
		timeCount = 0;
		rot2 = false;
		yield return new WaitForSeconds(3);
		rot3 = true;
		rotSpeed = 0.02f;
		target.y = 2;
		speedHand = 0.15f;
		yield return new WaitForSeconds(2);
		timeCount = 0;
		rot3= false;
		spot.gameObject.SetActive(false);
		target.x = 0.2f;
		target.y = 1.2f;
		yield return new WaitForSeconds(1.2f);
		speedHand = 0.1f;
		rotSpeed = 1.2f;
		yield return new WaitForSeconds(0.5f);
		target.x = -1.2f;
		target.y = 5.6f;
		yield return new WaitForSeconds(0.5f);
		target.x = 0.2f;
		target.y = 1.2f;
		rot4 = true;
		ring.gameObject.SetActive(true);
		animRing.SetBool("RingScale", true);
		// At 0.2 units per second the top piece sank only about 3 units over the roughly 16
		// seconds of phases; at speed 5 it covers the rest of the drop to -5 in under 2 seconds.
		speed = 5;

	}
		
	IEnumerator DelayRepeat ()
	{
		yield return new WaitForSeconds(2.0f);
		SceneManager.LoadScene("Menu");
	}
}
