/*
 * Runs a block-stacking game: a block falls slowly toward a lower block, the player drags with the
 * mouse to turn it, and a click on it snaps its rotation to the nearest right angle and speeds up
 * its fall. Pooled 4x4 grids of small cubes are attached to the block faces so that the bottom of
 * each new top block fills the gaps in the face below it. When stopTop becomes true, Update
 * measures how far the clicked block ended from the lower block and either shows the failure
 * sequence or starts scoring and moves the camera up. CamFollow then calls FindTop, which lifts
 * the lower of player[0] and player[1] above the camera, clears it, and rebuilds its cubes, so the
 * two blocks take turns being on top. Shared fields such as delta, topPlayer/topPlayer_Temp,
 * playerPos, rndCol and the bitsTop gap mask carry state between these steps and from one level to
 * the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Contr : MonoBehaviour
{
	// BITS
	public Transform _player;
	public Transform _bit;
	/// <summary>
	/// Cube pools for the two main blocks, one 4x4 array per face indexed [y, z] by grid cell. The
	/// same Transforms are reparented and reactivated every level rather than created again.
	/// </summary>
	private Transform[,] bits_Down, bits_Top0, bits_Top1, bits_Right, bits_Left, bits_Face, bits_Out;
	/// <summary>
	/// Matching cube pools for the extra block player[2], filled by Bit_Create_2.
	/// </summary>
	private Transform[,] bits_Down2, bits_Top2, bits_Right2, bits_Left2, bits_Face2, bits_Out2;
	private int rndBit;
	/// <summary>
	/// Fall speed in world units per second. It is 0.3 while the player aims, 5 after a click, and
	/// 0 once stopTop is handled; CamFollow sets it back to 0.3 for the next level.
	/// </summary>
	public float speedTop = 0.3f;
	/// <summary>
	/// When camUpBan is true, a successful landing does not start the camera follow and a failure
	/// does not show the new-game button.
	/// </summary>
	public bool camFollow, stopTop, _scoreAdd, failed, camUpBan;
	/// <summary>
	/// level_N counts completed levels, and every multiple of 4 raises side in CamFollow.
	/// </summary>
	private int rndBitMat, rndPlayerMat, camPosYAdd, level_N, camMove_N = 1, levelCount = 1;
	/// <summary>
	/// side is the total number of populated faces across the falling blocks and also the points a
	/// success adds. sideN is the face count for the top block and sideN_2 the count for player[2].
	/// sideN_Temp holds side fixed while the score animation runs.
	/// </summary>
	private int side, sideN, sideN_2, sideN_Temp;
	// PLAYERS
	public Transform playerBase, bits, topPlayer, bottomPlayer;
	private Transform topPlayer_Temp;
	public Transform playerUp_0, playerUp_1, playerClick, playerBottom;
	/// <summary>
	/// player[0] and player[1] swap between top and bottom every level. player[2] is a second
	/// falling block that is only used while side is above 6.
	/// </summary>
	private Transform[] player;
	private Vector3 playerPos, playerPos2, camPos;
	private Vector3 roundDelta, targetRot, scoreAddVect, showPos;
	private Vector3 bitPos, bitPos2, vectComeIn;
	private PlayerContr[] playerContr;
	/// <summary>
	/// Shuffled list of material indices. Entry 0 colors the new top block, and entries 1 to 6
	/// color the cube faces, so the list needs at least seven entries.
	/// </summary>
	public int[] rndCol;
	private bool playerFall, aroundX, aroundY, aroundZ, startRot, onceScoreAdd, onceSound, sideN_Block, showBottom;
	public Text score, scoreBest, scoreAdd;
	private float distPlayers, distPlayers2, timeCount, score_N_PosX, rotShow;
	public Material[] matBit, matPlayer;
	/// <summary>
	/// Gap mask: true where the last Bit_Create put no cube on the top face. The next Bit_Create
	/// and Bit_Create_2 read it to place bottom cubes exactly in those gaps.
	/// </summary>
	private bool[,] bitsTop;
	private bool[,] bitsTop2;
	public GameObject btn_NewGame;
	/// <summary>
	/// delta is the accumulated drag rotation in degrees. x comes from vertical mouse movement and
	/// y from horizontal.
	/// </summary>
	private Vector2 delta, touchDown, touchUp, startPosition, startPos, endPosition, endPos, rndStartRot;
	public SoundsControl soundsControl;
	public AudioSource audioSource;
	public AudioSource as_Spawn;
	private System.Random _random = new System.Random();
	private Quaternion currentRot, topPlayerRot, player2Rot;
	private Animator[] anim;
	private Transform bit, collBottom, collBottom1;
	private Transform shell;
	private Animator animScore, ringDemo;
	private Camera cam;
	private ParticleSystem ps0, ps1;
	public GameObject toMenu;
	Slider_Score sliderScore;
	public int scoreN, matTop, matBottom, scoreN_Best, matPlay2;
	private MeshRenderer[,] bitMeshRend_Down, bitMeshRend_Top0, bitMeshRend_Top1, bitMeshRend_Right, bitMeshRend_Left, bitMeshRend_Face, bitMeshRend_Out;
	private MeshRenderer[,] bitMeshRend_Down2, bitMeshRend_Top2, bitMeshRend_Right2, bitMeshRend_Left2, bitMeshRend_Face2, bitMeshRend_Out2;
	MeshRenderer player0Mat, player1Mat, player2Mat, matCollBottom, matCollBottom1;
	public Text levelFailed;
	private string tagClick;
	NewGame newGame;
	Image imgNewGame;
	Button btnNewGame;

	public Button btn_Pause;

	// Start is called before the first frame update
	void Start()
	{
		Input.multiTouchEnabled = false;

		// An empty holder that DelayShowFail uses to carry the falling blocks in front of the
		// camera after a failure.
		shell = new GameObject().transform;
		shell.name = "Shell";
		// Both bottom colliders stay hidden until CamFollow raises side above 6.
		collBottom = GameObject.FindGameObjectWithTag("collBottom").transform;
		matCollBottom = collBottom.GetComponent<MeshRenderer>();
		collBottom.gameObject.SetActive(false);

		collBottom1 = GameObject.FindGameObjectWithTag("collBottom1").transform;
		matCollBottom1 = collBottom1.GetComponent<MeshRenderer>();
		collBottom1.gameObject.SetActive(false);

		newGame = GameObject.FindGameObjectWithTag("newGame").GetComponent<NewGame>();
		imgNewGame = newGame.GetComponent<Image>();
		btnNewGame = newGame.GetComponent<Button>();

		sliderScore = GameObject.FindGameObjectWithTag("sldScore").GetComponent<Slider_Score>();

		showPos = new Vector3(9.3f, -8f, 22.4f);

		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		endPosition = new Vector2(1, 0);

		score.text = "0";

		// Reads the saved best score, which is 0 when nothing has been stored yet.
		scoreN_Best = PlayerPrefs.GetInt("Score_Best");
		scoreBest.text = scoreN_Best.ToString();
		sliderScore.sldVal = 0;

		// Play starts with two populated faces, so the first Bit_Create fills only the bottom and
		// top grids.
		side = 2;
		sideN = 2;
		// Both pools must exist before Bit_Create below moves them into place.
		Bits_StartCreate();
		Bits_StartCreate2();
		camPos = new Vector3(-9.3f, 15, -19.4f);
		player = new Transform[3];
		playerPos = Vector3.zero;
		playerContr = new PlayerContr[3];
		bitsTop = new bool[4, 4];
		bitsTop2 = new bool[4, 4];
		anim = new Animator[3];
		animScore = score.GetComponent<Animator>();

		// player[0] starts at the origin and player[1] at height 22. DelaySpawnStart later drops
		// player[1] to 15.
		for (int i = 0; i < 2; i++)
		{
			if (i == 1)
			{
				playerPos.y = 22f;
			}
			player[i] = Instantiate(_player, playerPos, Quaternion.identity);
			player[i].name = "Player " + i;
			playerContr[i] = player[i].GetComponent<PlayerContr>();
			anim[i] = player[i].GetComponent<Animator>();
			if (i == 0)
			{
				player[i].tag = "player0";
			}
			else
			{
				player[i].tag = "player1";
			}
		}
		// The top flag on PlayerContr marks the falling blocks. player[2] is marked the same way
		// further down.
		playerContr[1].top = true;
		player0Mat = player[0].GetComponent<MeshRenderer>();
		player1Mat = player[1].GetComponent<MeshRenderer>();

		newGame.player0 = player[0].gameObject;
		newGame.player1 = player[1].gameObject;

		// player[2] is created hidden because side starts at 2 and the block only takes part once
		// side is above 6.
		player[2] = Instantiate(_player, new Vector3(0, 29f, 12f), Quaternion.identity);
		player[2].name = "Player " + 2;
		player[2].tag = "player2";
		playerContr[2] = player[2].GetComponent<PlayerContr>();
		anim[2] = player[2].GetComponent<Animator>();
		playerContr[2].top = true;
		newGame.player2 = player[2].gameObject;
		if (side < 7)
		{
			player[2].gameObject.SetActive(false);
		}
		player2Mat = player[2].GetComponent<MeshRenderer>();

		ps0 = GameObject.FindGameObjectWithTag("glow0").GetComponent<ParticleSystem>();
		ps1 = GameObject.FindGameObjectWithTag("glow1").GetComponent<ParticleSystem>();
		ps0.Stop();
		ps1.Stop();

		levelFailed.enabled = false;

		// rndCol[0] becomes the color of the first top block, and matTop records it so CamFollow
		// can later color the bottom colliders and pass it on to matBottom.
		Shuffle(rndCol);
		rndPlayerMat = rndCol[0];
		player[1].GetComponent<MeshRenderer>().material = matPlayer[rndPlayerMat];
		matTop = rndPlayerMat;
		matBottom = 3;

		topPlayer = player[1];
		topPlayer_Temp = player[1];

		audioSource.volume = 0.25f;
		soundsControl.SoundPlay(2);
		// player[1] is held at spawn state 0 until DelaySpawnStart switches it to 1 half a second
		// later.
		anim[0].SetInteger("spawn", 1);
		anim[1].SetInteger("spawn", 0);
		anim[2].SetInteger("spawn", 1);

		for (int i = 0; i < 3; i++)
		{
			playerContr[i].collOn = true;
		}
		// With start=true, a coin flip sends each of the 16 cells either to the underside of
		// player[1] or to the top of player[0]. The two faces therefore interlock with no cell
		// empty and none doubled.
		Bit_Create(1, 0, true, sideN);

		startPos = new Vector2(0, 0);
		endPos = new Vector2(1, 0);

		StartCoroutine(DelaySpawnStart());
	}

	/// <summary>
	/// Half a second after Start, lowers player[1] to height 15, above player[0] at the origin, and
	/// plays its spawn animation and sound.
	/// </summary>
	IEnumerator DelaySpawnStart()
	{
		yield return new WaitForSeconds(.5f);
		playerPos.y = 15;
		player[1].position = playerPos;
		anim[1].SetInteger("spawn", 1);
		as_Spawn.Play();
	}

	/// <summary>
	/// Spawns player[0] as the new top block. It relies on playerPos, which FindTop set to camera
	/// height + 10 before starting this coroutine.
	/// </summary>
	IEnumerator DelaySpawn0()
	{
		anim[0].SetInteger("spawn", 0);
		yield return new WaitForSeconds(.5f);
		// For example, with the camera at 40, FindTop placed the block at 50, and here it appears
		// at 40, level with the camera.
		playerPos.y -= 10f;
		// With two falling blocks, player[0] and player[2] get the two (x, z) slots (7, 8) and
		// (2.8, 15) in random order, at the same height.
		if (side > 6)
		{
			if (Random.Range(0, 2) == 0)
			{
				playerPos.x = 7f;
				playerPos.z = 8f;
				playerPos2.x = 2.8f;
				playerPos2.y = playerPos.y;
				playerPos2.z = 15f;
			}
			else
			{
				playerPos.x = 2.8f;
				playerPos.z = 15f;
				playerPos2.x = 7f;
				playerPos2.y = playerPos.y;
				playerPos2.z = 8f;
			}
			playerUp_0 = player[0];
			playerUp_1 = player[2];
			playerBottom = player[1];
		}
		// player[2] is moved even when side is 6 or less. In that case it is hidden and playerPos2
		// keeps its previous value.
		player[2].position = playerPos2;
		player[0].position = playerPos;
		anim[0].SetInteger("spawn", 1);
		as_Spawn.Play();
		// The other block keeps its height but is put back over the origin column.
		playerPos.x = 0;
		playerPos.y = player[1].position.y;
		playerPos.z = 0;
		player[1].position = playerPos;
	}

	/// <summary>
	/// The same as DelaySpawn0 for player[1] becoming the top block. The two (x, z) slots are
	/// swapped between the random branches, and player[0] becomes playerBottom.
	/// </summary>
	public IEnumerator DelaySpawn1()
	{
		anim[1].SetInteger("spawn", 0);
		yield return new WaitForSeconds(.5f);
		playerPos.y -= 10f;
		if (side > 6)
		{
			if (Random.Range(0, 2) == 0)
			{
				playerPos.x = 2.8f;
				playerPos.z = 15f;
				playerPos2.x = 7f;
				playerPos2.y = playerPos.y;
				playerPos2.z = 8f;
			}
			else
			{
				playerPos.x = 7f;
				playerPos.z = 8f;
				playerPos2.x = 2.8f;
				playerPos2.y = playerPos.y;
				playerPos2.z = 15f;
			}
			playerUp_0 = player[1];
			playerUp_1 = player[2];
			playerBottom = player[0];
		}
		player[2].position = playerPos2;
		player[1].position = playerPos;
		anim[1].SetInteger("spawn", 1);
		as_Spawn.Play();
		playerPos.x = 0;
		playerPos.y = player[0].position.y;
		playerPos.z = 0;
		player[0].position = playerPos;
	}

	/// <summary>
	/// Restarts player[2]'s spawn animation half a second after FindTop turns it on.
	/// </summary>
	public IEnumerator DelaySpawn2()
	{
		anim[2].SetInteger("spawn", 0);
		yield return new WaitForSeconds(.5f);
		anim[2].SetInteger("spawn", 1);
	}

	/// <summary>
	/// Builds the 16-cube pools for the six faces of the main blocks, all parented to bits. Only
	/// the bottom pool starts active, laid out at (y, 0, z + 4). The other pools are hidden and
	/// parked at x + 10 until Bit_Create moves them.
	/// </summary>
	private void Bits_StartCreate()
	{
		bits_Down = new Transform[4, 4];
		bitMeshRend_Down = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Down[y, z] = Instantiate(_bit, new Vector3(y, 0, z + 4), Quaternion.identity);
				bits_Down[y, z].name = "down " + y + " " + z;
				bitMeshRend_Down[y, z] = bits_Down[y, z].GetComponent<MeshRenderer>();
				bits_Down[y, z].parent = bits;
			}
		}
		bits_Top0 = new Transform[4, 4];
		bitMeshRend_Top0 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Top0[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Top0[y, z].name = "top 0 " + y + " " + z;
				bits_Top0[y, z].gameObject.SetActive(false);
				bitMeshRend_Top0[y, z] = bits_Top0[y, z].GetComponent<MeshRenderer>();
				bits_Top0[y, z].parent = bits;
			}
		}
		bits_Top1 = new Transform[4, 4];
		bitMeshRend_Top1 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Top1[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Top1[y, z].name = "top 1 " + y + " " + z;
				bits_Top1[y, z].gameObject.SetActive(false);
				bitMeshRend_Top1[y, z] = bits_Top1[y, z].GetComponent<MeshRenderer>();
				bits_Top1[y, z].parent = bits;
			}
		}
		bits_Right = new Transform[4, 4];
		bitMeshRend_Right = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Right[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Right[y, z].name = "right " + y + " " + z;
				bits_Right[y, z].gameObject.SetActive(false);
				bitMeshRend_Right[y, z] = bits_Right[y, z].GetComponent<MeshRenderer>();
				bits_Right[y, z].parent = bits;
			}
		}
		bits_Left = new Transform[4, 4];
		bitMeshRend_Left = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Left[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Left[y, z].name = "left " + y + " " + z;
				bits_Left[y, z].gameObject.SetActive(false);
				bitMeshRend_Left[y, z] = bits_Left[y, z].GetComponent<MeshRenderer>();
				bits_Left[y, z].parent = bits;
			}
		}
		bits_Face = new Transform[4, 4];
		bitMeshRend_Face = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Face[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Face[y, z].name = "face" + y + " " + z;
				bits_Face[y, z].gameObject.SetActive(false);
				bitMeshRend_Face[y, z] = bits_Face[y, z].GetComponent<MeshRenderer>();
				bits_Face[y, z].parent = bits;
			}
		}
		bits_Out = new Transform[4, 4];
		bitMeshRend_Out = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Out[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Out[y, z].name = "out" + y + " " + z;
				bits_Out[y, z].gameObject.SetActive(false);
				bitMeshRend_Out[y, z] = bits_Out[y, z].GetComponent<MeshRenderer>();
				bits_Out[y, z].parent = bits;
			}
		}
	}

	/// <summary>
	/// Builds the same six pools for player[2]. Every cube here starts hidden, including the bottom
	/// pool.
	/// </summary>
	private void Bits_StartCreate2()
	{
		bits_Down2 = new Transform[4, 4];
		bitMeshRend_Down2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Down2[y, z] = Instantiate(_bit, new Vector3(y, 0, z + 4), Quaternion.identity);
				bits_Down2[y, z].name = "down 2 " + y + " " + z;
				bits_Down2[y, z].gameObject.SetActive(false);
				bitMeshRend_Down2[y, z] = bits_Down2[y, z].GetComponent<MeshRenderer>();
				bits_Down2[y, z].parent = bits;
			}
		}
		bits_Top2 = new Transform[4, 4];
		bitMeshRend_Top2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Top2[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Top2[y, z].name = "top 2 " + y + " " + z;
				bits_Top2[y, z].gameObject.SetActive(false);
				bitMeshRend_Top2[y, z] = bits_Top2[y, z].GetComponent<MeshRenderer>();
				bits_Top2[y, z].parent = bits;
			}
		}
		bits_Right2 = new Transform[4, 4];
		bitMeshRend_Right2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Right2[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Right2[y, z].name = "right 2 " + y + " " + z;
				bits_Right2[y, z].gameObject.SetActive(false);
				bitMeshRend_Right2[y, z] = bits_Right2[y, z].GetComponent<MeshRenderer>();
				bits_Right2[y, z].parent = bits;
			}
		}
		bits_Left2 = new Transform[4, 4];
		bitMeshRend_Left2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Left2[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Left2[y, z].name = "left 2 " + y + " " + z;
				bits_Left2[y, z].gameObject.SetActive(false);
				bitMeshRend_Left2[y, z] = bits_Left2[y, z].GetComponent<MeshRenderer>();
				bits_Left2[y, z].parent = bits;
			}
		}
		bits_Face2 = new Transform[4, 4];
		bitMeshRend_Face2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Face2[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Face2[y, z].name = "face 2 " + y + " " + z;
				bits_Face2[y, z].gameObject.SetActive(false);
				bitMeshRend_Face2[y, z] = bits_Face2[y, z].GetComponent<MeshRenderer>();
				bits_Face2[y, z].parent = bits;
			}
		}
		bits_Out2 = new Transform[4, 4];
		bitMeshRend_Out2 = new MeshRenderer[4, 4];
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				bits_Out2[y, z] = Instantiate(_bit, new Vector3(y + 10, 0, z + 6), Quaternion.identity);
				bits_Out2[y, z].name = "out 2 " + y + " " + z;
				bits_Out2[y, z].gameObject.SetActive(false);
				bitMeshRend_Out2[y, z] = bits_Out2[y, z].GetComponent<MeshRenderer>();
				bits_Out2[y, z].parent = bits;
			}
		}
	}

	/// <summary>
	/// Shuffles in place by walking from the end. Next(0, n) returns 0 to n-1, so the element at n
	/// is always swapped with an earlier one and never stays where it was. For a 7-entry array,
	/// entry 6 swaps with one of entries 0 to 5.
	/// </summary>
	private void Shuffle(int[] array)
	{
		for (int n = array.Length - 1; n > 0; --n)
		{
			int r = _random.Next(0, n);
			int t = array[r];
			array[r] = array[n];
			array[n] = t;
		}
	}

	/// <summary>
	/// Runs one frame of the game: rotation input, the fall, the landing result, the score
	/// animation and the camera follow.
	/// </summary>
	void Update()
	{
		// Escape saves Pause as 0 and then quits the application.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetInt("Pause", 0);
			Application.Quit();
		}
		// Gives the falling blocks a random starting orientation once per level. CamFollow clears
		// startRot to arm this again.
		if (!startRot)
		{
			StartRndRot();
			topPlayer.Rotate(rndStartRot);
			if (player[2])
			{
				player[2].Rotate(rndStartRot);
			}
			startRot = true;
		}
		if (!failed && speedTop > 0)
		{
			RotSmooth();
		}
		// Both falling blocks fall together at speedTop. player[2] moves even while it is hidden.
		if (topPlayer)
		{
			topPlayer.Translate(Vector3.down * Time.deltaTime * speedTop, Space.World);
			player[2].Translate(Vector3.down * Time.deltaTime * speedTop, Space.World);
		}
		// Shows the camera's children 2 to 5; CamFollow hides them again when the next level
		// starts.
		if (stopTop)
		{
			for (int d = 2; d < 6; d++)
			{
				cam.transform.GetChild(d).gameObject.SetActive(true);
			}
			speedTop = 0;
			if (playerClick)
			{
				// The lower of the two main blocks is the one the clicked block must land on.
				if (player[0].position.y < player[1].position.y)
				{
					bottomPlayer = player[0];
				}
				else
				{
					bottomPlayer = player[1];
				}
				distPlayers = Vector3.Distance(playerClick.position, bottomPlayer.position);
			}
			// The && binds before ||, so the level fails when nothing was clicked, or when the
			// clicked block stopped between 5.5 and 10.8 units from the lower block. Any other
			// distance counts as a success.
			if (distPlayers > 5.5f && distPlayers < 10.8f || !playerClick)
			{
				// This branch runs on every frame while stopTop stays true, so a new DelayShowFail
				// is started each frame.
				StartCoroutine(DelayShowFail());
				audioSource.volume = 1.25f;
				// Particles and the fail sound repeat only until the first DelayShowFail finishes
				// its wait and sets showBottom.
				if (!showBottom)
				{
					ps0.Play();
					ps1.Play();
					StartCoroutine(SoundFail());
				}
				levelFailed.enabled = true;
				if (!camUpBan)
				{
					imgNewGame.enabled = true;
					btnNewGame.enabled = true;
				}
			}
			else
			{
				// On success, this also repeats every frame until CamFollow clears stopTop.
				// Resetting the snap flags and timeCount stops RotSmooth from pulling the blocks
				// toward the old target.
				if (!camUpBan)
				{
					camFollow = true;
				}
				_scoreAdd = true;
				timeCount = 0;
				aroundX = false;
				aroundY = false;
				aroundZ = false;
				// Turns off collision handling on all three blocks while the camera moves.
				// DelayColliders turns it back on two seconds after FindTop.
				for (int d = 0; d < 3; d++)
				{
					playerContr[d].collOn = false;
				}
			}
		}

		if (_scoreAdd)
		{
			ScoreAdd();
		}
		// While following, the follow sound is requested on every frame.
		if (camFollow)
		{
			audioSource.volume = 1.25f;
			soundsControl.SoundPlay(0);
			CamFollow();
		}
	}

	/// <summary>
	/// Plays the fail sound once and ends on the next frame.
	/// </summary>
	IEnumerator SoundFail()
	{
		soundsControl.SoundPlay(1);
		yield return null;
	}

	/// <summary>
	/// Two seconds after the failure, turns the base and the falling blocks toward the camera.
	/// Update starts one of these each frame, so after the first two seconds one finishes per
	/// frame. Each finished one adds deltaTime * 222 to rotShow until it passes 55 degrees, and
	/// moves the shell 0.3 units toward the camera position plus showPos.
	/// </summary>
	IEnumerator DelayShowFail()
	{
		failed = true;
		yield return new WaitForSeconds(2);
		showBottom = true;
		ps0.Stop();
		ps1.Stop();
		if (rotShow < 55)
		{
			rotShow += Time.deltaTime * 222;
			delta = new Vector2(rotShow, 0);
		}
		currentRot.eulerAngles = delta;
		playerBase.rotation = currentRot;
		// The shell is moved to the visible falling block and the block is parented to it, so the
		// block turns and moves with the shell.
		if (topPlayer.gameObject.activeSelf)
		{
			shell.transform.position = topPlayer.position;
			topPlayer.parent = shell.transform;
			shell.rotation = currentRot;
			shell.position = Vector3.MoveTowards(shell.position, cam.transform.position + showPos, .3f);
			newGame.topPlayerIs = true;
		}
		if (player[2].gameObject.activeSelf)
		{
			shell.transform.position = player[2].position;
			player[2].parent = shell.transform;
			shell.rotation = currentRot;
			shell.position = Vector3.MoveTowards(shell.position, cam.transform.position + showPos, .3f);
		}
	}

	/// <summary>
	/// Moves the "+points" label up the screen, adds the points once, and saves a new best score.
	/// </summary>
	void ScoreAdd()
	{
		// sideN_Temp is latched on the first frame, so the shown and added points stay the same
		// for the whole animation. For example, side 7 shows "+7".
		if (!sideN_Block)
		{
			sideN_Temp = side;
			sideN_Block = true;
		}
		scoreAdd.text = "+" + sideN_Temp;
		scoreAdd.transform.position = new Vector2(scoreAdd.transform.position.x, scoreAdd.transform.position.y + Time.deltaTime * 400);
		// The points are applied when the label passes the score text. onceScoreAdd stops them
		// from being added again until CamFollow clears it for the next level.
		if (scoreAdd.transform.position.y > score.transform.position.y)
		{
			levelCount++;
			animScore.SetBool("ScoreFlash", true);
			if (!onceScoreAdd)
			{
				scoreN += sideN_Temp;
				score.text = scoreN.ToString();
				// The slider value is worked out before the best score is updated, so it can be
				// above 1. For example, score 12 against a best of 10 gives 1.2.
				sliderScore.sldVal = (float)scoreN / scoreN_Best;
				sliderScore.Score();
				if (scoreN > scoreN_Best)
				{
					scoreN_Best = scoreN;
					PlayerPrefs.SetInt("Score_Best", scoreN_Best);
				}
				scoreBest.text = scoreN_Best.ToString();
				onceScoreAdd = true;
			}
			// Parks the label at screen height 102 and clears the flags so the next level can
			// animate again.
			scoreAdd.transform.position = new Vector2(scoreAdd.transform.position.x, 102);
			_scoreAdd = false;
			scoreAdd.text = "";
			sideN_Block = false;
		}
	}

	/// <summary>
	/// Uses the int overload of Random.Range, so each angle is a whole number from -180 to 179.
	/// </summary>
	private void StartRndRot()
	{
		rndStartRot.x = Random.Range(-180, 180);
		rndStartRot.y = Random.Range(-180, 180);
	}

	/// <summary>
	/// Applies the mouse input, keeps delta in the 0 to 360 range, and after a click eases both
	/// falling blocks toward the snapped angles.
	/// </summary>
	private void RotSmooth()
	{
		For_PC();
		// Only one 360 is added or taken away per frame, which is enough because a single drag
		// step is small.
		if (delta.x < 0)
		{
			delta.x += 360;
		}
		if (delta.x > 360)
		{
			delta.x -= 360;
		}
		if (delta.y < 0)
		{
			delta.y += 360;
		}
		if (delta.y > 360)
		{
			delta.y -= 360;
		}
		// All three flags are set together by the snap methods. timeCount grows by 10 per second
		// and Quaternion.Lerp clamps it at 1, so the blocks reach roundDelta in about 0.1 s.
		if (aroundX && aroundY && aroundZ)
		{
			topPlayerRot.eulerAngles = roundDelta;
			topPlayer.rotation = Quaternion.Lerp(topPlayer.rotation, topPlayerRot, timeCount);
			player2Rot.eulerAngles = roundDelta;
			player[2].rotation = Quaternion.Lerp(player[2].rotation, player2Rot, timeCount);
			timeCount += Time.deltaTime * 10;
		}
	}

	/// <summary>
	/// Handles mouse input: dragging turns the top block through playerBase, and a press and
	/// release at the same point counts as a click.
	/// </summary>
	private void For_PC()
	{
		if (Input.GetMouseButton(0))
		{
			if (!stopTop)
			{
				// playerBase is moved onto the top block and becomes its parent, so turning
				// playerBase turns the block about its own centre. While the button is held,
				// topPlayer points at playerBase, and topPlayer_Temp keeps the real block for the
				// release.
				playerBase.position = topPlayer.position;
				topPlayer.parent = playerBase;
				topPlayer = playerBase;

				// A 1-unit vertical mouse move turns the block 2.5 degrees about x, and a
				// horizontal move turns it about y in the opposite direction.
				delta += new Vector2(Input.GetAxis("Mouse Y"), -Input.GetAxis("Mouse X")) * 2.5f;
				currentRot.eulerAngles = delta;
				playerBase.rotation = currentRot;
				// player[2] copies the rotation of playerBase's first child, so both falling
				// blocks turn together.
				player[2].rotation = topPlayer.GetChild(0).rotation;
				RaycastHit hit;
				// Only colliders on layer 9 within 100 units are hit, and the tag of the hit
				// object names the block under the pointer.
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, 1 << 9))
				{
					tagClick = hit.transform.tag;
				}
				else
				{
					tagClick = null;
				}
			}
			else
			{
				// Once stopTop is set, holding the button removes the drag state the same way a
				// release does.
				delta = Vector2.zero;
				topPlayer = topPlayer_Temp;
				player[0].parent = null;
				player[1].parent = null;
				playerBase.localEulerAngles = Vector3.zero;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			touchDown = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp(0))
		{
			// Restores topPlayer and detaches both main blocks from playerBase before the snap
			// code reads their angles, so their local angles equal their world angles.
			delta = Vector2.zero;
			topPlayer = topPlayer_Temp;
			player[0].parent = null;
			player[1].parent = null;
			playerBase.localEulerAngles = Vector3.zero;
			// Mouse y is measured from the bottom of the screen, so a release in the top fifth
			// leaves touchUp unchanged and usually cannot match touchDown.
			if (Input.mousePosition.y < Screen.height * .8f)
			{
				touchUp = Input.mousePosition;
			}
			if (touchUp == touchDown && tagClick != null)
			{
				// Only a release at the same point where the press began counts as a click.
				// tagClick comes from the last raycast against layer 9, and is null when it missed,
				// so a release over empty space clicks no block.
				playerClick = GameObject.FindGameObjectWithTag(tagClick).transform;
				if (topPlayer.tag == tagClick)
				{
					AroundAngle_SpeedUp();
					// Only y is set on vectComeIn, so the clicked block keeps its height and moves
					// to vectComeIn's x and z. Those stay 0 as this class never sets them.
					vectComeIn.y = topPlayer.position.y;
					topPlayer.position = vectComeIn;
					player[2].gameObject.SetActive(false);
				}
				// Clicking player[2] instead snaps and keeps that block and hides the other one.
				if (player[2].tag == tagClick)
				{
					AroundAngle_SpeedUp_2();
					vectComeIn.y = player[2].position.y;
					player[2].position = vectComeIn;
					topPlayer.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Sets roundDelta to the nearest right angle on each axis, arms RotSmooth, and makes the block
	/// fall fast. For example, local angles (100, 320, 20) snap to (90, 360, 0).
	/// </summary>
	private void AroundAngle_SpeedUp()
	{
		// Each Euler axis is snapped to the nearest multiple of 90. Values over 315 snap to 360,
		// which is the same as 0.
		if (topPlayer.localEulerAngles.x >= 0 && topPlayer.localEulerAngles.x <= 45)
		{
			roundDelta.x = 0;
		}
		if (topPlayer.localEulerAngles.x > 45 && topPlayer.localEulerAngles.x <= 135)
		{
			roundDelta.x = 90;
		}
		if (topPlayer.localEulerAngles.x > 135 && topPlayer.localEulerAngles.x <= 225)
		{
			roundDelta.x = 180;
		}
		if (topPlayer.localEulerAngles.x > 225 && topPlayer.localEulerAngles.x <= 315)
		{
			roundDelta.x = 270;
		}
		if (topPlayer.localEulerAngles.x > 315 && topPlayer.localEulerAngles.x <= 360)
		{
			roundDelta.x = 360;
		}
		aroundX = true;
		if (topPlayer.localEulerAngles.y >= 0 && topPlayer.localEulerAngles.y <= 45)
		{
			roundDelta.y = 0;
		}
		if (topPlayer.localEulerAngles.y > 45 && topPlayer.localEulerAngles.y <= 135)
		{
			roundDelta.y = 90;
		}
		if (topPlayer.localEulerAngles.y > 135 && topPlayer.localEulerAngles.y <= 225)
		{
			roundDelta.y = 180;
		}
		if (topPlayer.localEulerAngles.y > 225 && topPlayer.localEulerAngles.y <= 315)
		{
			roundDelta.y = 270;
		}
		if (topPlayer.localEulerAngles.y > 315 && topPlayer.localEulerAngles.y <= 360)
		{
			roundDelta.y = 360;
		}
		aroundY = true;
		if (topPlayer.localEulerAngles.z >= 0 && topPlayer.localEulerAngles.z <= 45)
		{
			roundDelta.z = 0;
		}
		if (topPlayer.localEulerAngles.z > 45 && topPlayer.localEulerAngles.z <= 135)
		{
			roundDelta.z = 90;
		}
		if (topPlayer.localEulerAngles.z > 135 && topPlayer.localEulerAngles.z <= 225)
		{
			roundDelta.z = 180;
		}
		if (topPlayer.localEulerAngles.z > 225 && topPlayer.localEulerAngles.z <= 315)
		{
			roundDelta.z = 270;
		}
		if (topPlayer.localEulerAngles.z > 315 && topPlayer.localEulerAngles.z <= 360)
		{
			roundDelta.z = 360;
		}
		aroundZ = true;
		speedTop = 5;
	}

	/// <summary>
	/// The same snapping as AroundAngle_SpeedUp, applied to player[2]'s angles.
	/// </summary>
	private void AroundAngle_SpeedUp_2()
	{
		if (player[2].localEulerAngles.x >= 0 && player[2].localEulerAngles.x <= 45)
		{
			roundDelta.x = 0;
		}
		if (player[2].localEulerAngles.x > 45 && player[2].localEulerAngles.x <= 135)
		{
			roundDelta.x = 90;
		}
		if (player[2].localEulerAngles.x > 135 && player[2].localEulerAngles.x <= 225)
		{
			roundDelta.x = 180;
		}
		if (player[2].localEulerAngles.x > 225 && player[2].localEulerAngles.x <= 315)
		{
			roundDelta.x = 270;
		}
		if (player[2].localEulerAngles.x > 315 && player[2].localEulerAngles.x <= 360)
		{
			roundDelta.x = 360;
		}
		aroundX = true;
		if (player[2].localEulerAngles.y >= 0 && player[2].localEulerAngles.y <= 45)
		{
			roundDelta.y = 0;
		}
		if (player[2].localEulerAngles.y > 45 && player[2].localEulerAngles.y <= 135)
		{
			roundDelta.y = 90;
		}
		if (player[2].localEulerAngles.y > 135 && player[2].localEulerAngles.y <= 225)
		{
			roundDelta.y = 180;
		}
		if (player[2].localEulerAngles.y > 225 && player[2].localEulerAngles.y <= 315)
		{
			roundDelta.y = 270;
		}
		if (player[2].localEulerAngles.y > 315 && player[2].localEulerAngles.y <= 360)
		{
			roundDelta.y = 360;
		}
		aroundY = true;
		if (player[2].localEulerAngles.z >= 0 && player[2].localEulerAngles.z <= 45)
		{
			roundDelta.z = 0;
		}
		if (player[2].localEulerAngles.z > 45 && player[2].localEulerAngles.z <= 135)
		{
			roundDelta.z = 90;
		}
		if (player[2].localEulerAngles.z > 135 && player[2].localEulerAngles.z <= 225)
		{
			roundDelta.z = 180;
		}
		if (player[2].localEulerAngles.z > 225 && player[2].localEulerAngles.z <= 315)
		{
			roundDelta.z = 270;
		}
		if (player[2].localEulerAngles.z > 315 && player[2].localEulerAngles.z <= 360)
		{
			roundDelta.z = 360;
		}
		aroundZ = true;
		speedTop = 5;
	}


	/// <summary>
	/// Attaches cubes to the block player[top] on sideN faces: bottom, top, right (+x), left (-x),
	/// face (-z) and out (+z), in that order. It stops after the number of faces sideN asks for,
	/// and each later face is added only when sideN is larger. Grid cells are placed at offsets
	/// -1.5 to 1.5 around the block centre and 2.5 units out, and each cube is parented so it moves
	/// with the block.
	/// </summary>
	private void Bit_Create(int top, int down, bool start, int sideN)
	{
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				// Only the first call has start=true. In that call each bottom cell goes either to
				// the top block or, at +2.5, onto the lower block.
				if (start)
				{
					rndBit = Random.Range(0, 2);
					if (rndBit == 1)
					{
						bits_Down[y, z].gameObject.SetActive(true);
						bitPos.x = player[top].position.x + z - 1.5f;
						bitPos.y = player[top].position.y - 2.5f;
						bitPos.z = player[top].position.z + y - 1.5f;
						bits_Down[y, z].position = bitPos;
						bits_Down[y, z].parent = player[top];
						bitMeshRend_Down[y, z].material = matBit[rndCol[1]];
					}
					else
					{
						bits_Down[y, z].gameObject.SetActive(true);
						bitPos.x = player[down].position.x + z - 1.5f;
						bitPos.y = player[down].position.y + 2.5f;
						bitPos.z = player[down].position.z + y - 1.5f;
						bits_Down[y, z].position = bitPos;
						bits_Down[y, z].parent = player[down];
						bitMeshRend_Down[y, z].material = matBit[rndCol[2]];
					}
				}
				else if (start == false && bitsTop[y, z] == true)
				{
					// On later levels the bottom cubes go exactly where the previous top face left
					// gaps, so they fit into the lower block.
					bits_Down[y, z].gameObject.SetActive(true);
					bitPos.x = player[top].position.x + z - 1.5f;
					bitPos.y = player[top].position.y - 2.5f;
					bitPos.z = player[top].position.z + y - 1.5f;
					bits_Down[y, z].position = bitPos;
					bits_Down[y, z].parent = player[top];
					bitMeshRend_Down[y, z].material = matBit[rndCol[1]];
				}

				// The mask is rebuilt for the new top face in the same pass, after its old value
				// for this cell has been read.
				bitsTop[y, z] = false;

				// The top face uses the pool that matches the block's tag, so the two main blocks
				// never share top cubes.
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					if (player[top].tag == "player0")
					{
						bits_Top0[y, z].gameObject.SetActive(true);
						bitPos.x = player[top].position.x + z - 1.5f;
						bitPos.y = player[top].position.y + 2.5f;
						bitPos.z = player[top].position.z + y - 1.5f;
						bits_Top0[y, z].position = bitPos;
						bits_Top0[y, z].parent = player[top];
						bitMeshRend_Top0[y, z].material = matBit[rndCol[2]];
					}
					else if (player[top].tag == "player1")
					{
						bits_Top1[y, z].gameObject.SetActive(true);
						bitPos.x = player[top].position.x + z - 1.5f;
						bitPos.y = player[top].position.y + 2.5f;
						bitPos.z = player[top].position.z + y - 1.5f;
						bits_Top1[y, z].position = bitPos;
						bits_Top1[y, z].parent = player[top];
						bitMeshRend_Top1[y, z].material = matBit[rndCol[2]];
					}
				}
				else
				{
					// Each empty top cell is recorded for the bottom of the next block.
					bitsTop[y, z] = true;
				}
			}
		}

		// The early returns turn on fewer of the block's first four children as more faces are
		// added. sideN 2 turns on children 0 to 3, 3 turns on 1 to 3, 4 turns on 2 to 3, 5 turns
		// on only 3, and 6 turns on none.
		if (sideN == 2)
		{
			for (int d = 0; d < 4; d++)
			{
				player[top].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		// Reached only when sideN is 3 or more. The right face is placed at x + 2.5, with z as the
		// vertical offset.
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Right[y, z].gameObject.SetActive(true);
					bitPos.x = player[top].position.x + 2.5f;
					bitPos.y = player[top].position.y + z - 1.5f;
					bitPos.z = player[top].position.z + y - 1.5f;
					bits_Right[y, z].position = bitPos;
					bits_Right[y, z].parent = player[top];
					bitMeshRend_Right[y, z].material = matBit[rndCol[3]];
				}
			}
		}
		if (sideN == 3)
		{
			for (int d = 1; d < 4; d++)
			{
				player[top].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Left[y, z].gameObject.SetActive(true);
					bitPos.x = player[top].position.x - 2.5f;
					bitPos.y = player[top].position.y + z - 1.5f;
					bitPos.z = player[top].position.z + y - 1.5f;
					bits_Left[y, z].position = bitPos;
					bits_Left[y, z].parent = player[top];
					bitMeshRend_Left[y, z].material = matBit[rndCol[4]];
				}
			}
		}

		if (sideN == 4)
		{
			for (int d = 2; d < 4; d++)
			{
				player[top].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		// Reached when sideN is 5 or more. The face grid is placed at z - 2.5, with y as the
		// vertical offset.
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Face[y, z].gameObject.SetActive(true);
					bitPos.x = player[top].position.x + z - 1.5f;
					bitPos.y = player[top].position.y + y - 1.5f;
					bitPos.z = player[top].position.z - 2.5f;
					bits_Face[y, z].position = bitPos;
					bits_Face[y, z].parent = player[top];
					bitMeshRend_Face[y, z].material = matBit[rndCol[5]];
					
				}
			}
		}
		if (sideN == 5)
		{
			player[top].GetChild(3).gameObject.SetActive(true);
			return;
		}

		// Reached only when sideN is 6, the full cube. The out face is placed at z + 2.5.
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Out[y, z].gameObject.SetActive(true);
					bitPos.x = player[top].position.x + z - 1.5f;
					bitPos.y = player[top].position.y + y - 1.5f;
					bitPos.z = player[top].position.z + 2.5f;
					bits_Out[y, z].position = bitPos;
					bits_Out[y, z].parent = player[top];
					bitMeshRend_Out[y, z].material = matBit[rndCol[6]];
				}
			}
		}
	}

	/// <summary>
	/// Fills player[2] in the same face order and with the same early returns as Bit_Create, using
	/// the second pools and sideN_2. The rotation is reset first so the world offsets line up with
	/// the block's local faces.
	/// </summary>
	private void Bit_Create_2(int sideN_2)
	{
		player[2].rotation = Quaternion.identity;
		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				// FindTop calls this after Bit_Create, so bitsTop here holds the gaps in the new
				// main top block, and player[2]'s bottom cubes fill those gaps.
				if (bitsTop[y, z] == true)
				{
					bits_Down2[y, z].gameObject.SetActive(true);
					bitPos2.x = player[2].position.x + z - 1.5f;
					bitPos2.y = player[2].position.y - 2.5f;
					bitPos2.z = player[2].position.z + y - 1.5f;
					bits_Down2[y, z].position = bitPos2;
					bits_Down2[y, z].parent = player[2];
					bitMeshRend_Down2[y, z].material = matBit[rndCol[5]];
				}

				bitsTop2[y, z] = false;

				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Top2[y, z].gameObject.SetActive(true);
					bitPos2.x = player[2].position.x + z - 1.5f;
					bitPos2.y = player[2].position.y + 2.5f;
					bitPos2.z = player[2].position.z + y - 1.5f;
					bits_Top2[y, z].position = bitPos2;
					bits_Top2[y, z].parent = player[2];
					bitMeshRend_Top2[y, z].material = matBit[rndCol[6]];
				}
				else
				{
					bitsTop2[y, z] = true;
				}
			}
		}

		if (sideN_2 == 2)
		{
			for (int d = 0; d < 4; d++)
			{
				player[2].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Right2[y, z].gameObject.SetActive(true);
					bitPos.x = player[2].position.x + 2.5f;
					bitPos.y = player[2].position.y + z - 1.5f;
					bitPos.z = player[2].position.z + y - 1.5f;
					bits_Right2[y, z].position = bitPos;
					bits_Right2[y, z].parent = player[2];
					bitMeshRend_Right2[y, z].material = matBit[rndCol[4]];
				}
			}
		}
		if (sideN_2 == 3)
		{
			for (int d = 1; d < 4; d++)
			{
				player[2].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Left2[y, z].gameObject.SetActive(true);
					bitPos.x = player[2].position.x - 2.5f;
					bitPos.y = player[2].position.y + z - 1.5f;
					bitPos.z = player[2].position.z + y - 1.5f;
					bits_Left2[y, z].position = bitPos;
					bits_Left2[y, z].parent = player[2];
					bitMeshRend_Left2[y, z].material = matBit[rndCol[3]];
				}
			}
		}

		if (sideN_2 == 4)
		{
			for (int d = 2; d < 4; d++)
			{
				player[2].GetChild(d).gameObject.SetActive(true);
			}
			return;
		}

		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Face2[y, z].gameObject.SetActive(true);
					bitPos.x = player[2].position.x + z - 1.5f;
					bitPos.y = player[2].position.y + y - 1.5f;
					bitPos.z = player[2].position.z - 2.5f;
					bits_Face2[y, z].position = bitPos;
					bits_Face2[y, z].parent = player[2];
					bitMeshRend_Face2[y, z].material = matBit[rndCol[2]];

				}
			}
		}
		if (sideN_2 == 5)
		{
			player[2].GetChild(3).gameObject.SetActive(true);
			return;
		}

		for (int y = 0; y < 4; y++)
		{
			for (int z = 0; z < 4; z++)
			{
				rndBit = Random.Range(0, 2);
				if (rndBit == 1)
				{
					bits_Out2[y, z].gameObject.SetActive(true);
					bitPos.x = player[2].position.x + z - 1.5f;
					bitPos.y = player[2].position.y + y - 1.5f;
					bitPos.z = player[2].position.z + 2.5f;
					bits_Out2[y, z].position = bitPos;
					bits_Out2[y, z].parent = player[2];
					bitMeshRend_Out2[y, z].material = matBit[rndCol[1]];
				}
			}
		}
	}

	/// <summary>
	/// Raises the camera after a success and starts the next level once it is high enough.
	/// </summary>
	private void CamFollow()
	{
		// The camera rises at 5 units per second.
		cam.transform.Translate(Vector3.up * Time.deltaTime * 5, Space.World);

		if (player[0].position.y < player[1].position.y)
		{
			topPlayer = player[1];
		}
		else
		{
			topPlayer = player[0];
		}
		
		// The level ends when the camera is more than 0.1 above a point 16 units over the higher
		// block. For example, with the top block at y 15, the follow stops once the camera passes
		// 31.1.
		if (cam.transform.position.y - (16 + topPlayer.position.y) >= 0.1f)
		{
			camFollow = false;
			Shuffle(rndCol);
			camMove_N++;

			onceScoreAdd = false;

			level_N++;
			// side rises by one every fourth level, up to 12. Starting from 2, side reaches 7 at
			// level 20, which brings in player[2] and the bottom colliders.
			if (level_N % 4 == 0)
			{
				if (side < 12)
				{
					side++;
				}
				if (side > 6)
				{
					collBottom.gameObject.SetActive(true);
					collBottom1.gameObject.SetActive(true);
					matCollBottom.material = matPlayer[matTop];
					matCollBottom1.material = matPlayer[matTop];
				}
				else
				{
					player[2].gameObject.SetActive(false);
				}
				// Above 6, the faces are split between the two falling blocks so that sideN +
				// sideN_2 always equals side. Random.Range excludes its top value, so side 7 gives
				// 3+4 or 4+3, side 9 gives 4+5 or 5+4, and side 11 gives 5+6 or 6+5.
				switch (side)
				{
					case 7: sideN = Random.Range(3, 5);
						sideN_2 = 7 - sideN;
						break;
					case 8:
						sideN = 4;
						sideN_2 = 4;
						break;
					case 9: sideN = Random.Range(4, 6);
						sideN_2 = 9 - sideN;
						break;
					case 10:
						sideN = 5;
						sideN_2 = 5;
						break;
					case 11: sideN = Random.Range(5, 7);
						sideN_2 = 11 - sideN;
						break;
					case 12:
						sideN = 6;
						sideN_2 = 6;
						break;
					default: sideN = side;
						break;
				}
			}

			// The lower main block is reused as the new top block.
			if (player[0].position.y < player[1].position.y)
			{
				FindTop(0);
			}
			else
			{
				FindTop(1);
			}
			// The old top color becomes the bottom color. matTop takes the new rndCol[0], which
			// CamFollow has just shuffled and FindTop has already used for the new top block.
			matBottom = matTop;
			matTop = rndCol[0];
			stopTop = false;
			speedTop = .3f;
			for (int d = 2; d < 6; d++)
			{
				cam.transform.GetChild(d).gameObject.SetActive(false);
			}
			// Clearing startRot lets Update give the new level a fresh random starting
			// orientation.
			startRot = false;
			topPlayer.gameObject.SetActive(true);
			if (side > 6)
			{
				player[2].gameObject.SetActive(true);
			}
			startPosition = startPos;
			endPosition = endPos;
			playerClick = null;
		}
	}

	/// <summary>
	/// Makes player[id] the falling block: it lifts it above the camera, clears its old cubes and
	/// those of player[2], and recolors and refills both blocks.
	/// </summary>
	private void FindTop(int id)
	{
		// playerPos is shared with DelaySpawn0 and DelaySpawn1. They lower its y by 10 after their
		// half-second wait, after this method has set x back to 0.
		playerPos.y = cam.transform.position.y + 10;
		player[id].position = playerPos;
		playerContr[id].top = true;
		playerContr[2].top = true;
		CleanTop(player[id]);
		topPlayer = player[id];
		topPlayer_Temp = player[id];
		if (id == 0)
		{
			player0Mat.material = matPlayer[rndCol[0]];
			playerContr[0].color_N = rndCol[0];
			// The other main block becomes the bottom, so its top cubes stay in place, and the new
			// block's bottom cubes fill their gaps.
			Bit_Create(0, 1, false, sideN);
			StartCoroutine(DelaySpawn0());
		}
		else
		{
			player1Mat.material = matPlayer[rndCol[0]];
			playerContr[1].color_N = rndCol[0];
			Bit_Create(1, 0, false, sideN);
			StartCoroutine(DelaySpawn1());
		}
		
		soundsControl.SoundPlay(4);
		
		if (side > 6)
		{
			player[2].gameObject.SetActive(true);
			Bit_Create_2(sideN_2);
		}
		else
		{
			player[2].gameObject.SetActive(false);
		}
		playerPos.x = 0;
		player[id].position = playerPos;
		StartCoroutine(DelaySpawn2());
		// player[2] uses the next material index after the top block's color, or 0 when rndCol[0]
		// is 6 or more. For example, 3 gives 4 and 6 gives 0.
		if (rndCol[0] < 6)
		{
			player2Mat.material = matPlayer[rndCol[0] + 1];
			playerContr[2].color_N = rndCol[0] + 1;
			matPlay2 = rndCol[0] + 1;
		}
		else
		{
			player2Mat.material = matPlayer[0];
			playerContr[2].color_N = 0;
			matPlay2 = 0;
		}
		StartCoroutine(DelayColliders());
	}

	/// <summary>
	/// Turns collision handling back on for all three blocks two seconds after a new level starts.
	/// </summary>
	IEnumerator DelayColliders()
	{
		yield return new WaitForSeconds(2);
		for (int d = 0; d < 3; d++)
		{
			playerContr[d].collOn = true;
		}
	}

	/// <summary>
	/// Stops the score flash and turns off collision handling for the given main block and
	/// player[2]. It then hides every child of both, pooled cubes included, so a reused cube shows
	/// again only when Bit_Create or Bit_Create_2 reactivates it.
	/// </summary>
	private void CleanTop(Transform top)
	{
		animScore.SetBool("ScoreFlash", false);
		if (top == player[0])
		{
			playerContr[0].collOn = false;
		}
		else if (top == player[1])
		{
			playerContr[1].collOn = false;
		}
		for (int d = top.childCount - 1; d >= 0; d--)
		{
			top.GetChild(d).gameObject.SetActive(false);
		}
		playerContr[2].collOn = false;
		for (int d = player[2].childCount - 1; d >= 0; d--)
		{
			player[2].GetChild(d).gameObject.SetActive(false);
		}
	}
}
