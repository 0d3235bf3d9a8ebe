// The three scenes, built in code with the objects, tags, components and wiring that the scripts look up
// or are given in the inspector. Materials, clips and meshes are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Tutorial", Tutorial);
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Game", Game);
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var made = new GameObject(name);
		made.transform.position = position;
		made.transform.parent = parent;
		return made;
	}

	static Material Mat(string name)
	{
		return new Material(Shader.Find("Standard")) { name = name };
	}

	static Material[] Mats(string name)
	{
		var mats = new Material[7];
		for (int i = 0; i < 7; i++)
		{
			mats[i] = Mat(name + " " + i);
		}
		return mats;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static AudioSource Source(string name, AudioClip clip = null, bool loop = false)
	{
		AudioSource source = Make(name, Vector3.zero).AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		return source;
	}

	static Text Label(string name, string text, float x, float y)
	{
		Text label = Make(name, new Vector3(x, y, 0)).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button UiButton(GameObject on, UnityEngine.Events.UnityAction handler)
	{
		Button button = on.AddComponent<Button>();
		button.onClick.AddListener(handler);
		return button;
	}

	static Image StripOf(GameObject button)
	{
		return Make("Red Strip", Vector3.zero, button.transform).AddComponent<Image>();
	}

	static void Background()
	{
		GameObject background = Make("Background", Vector3.zero);
		background.AddComponent<MeshRenderer>().sharedMaterial = Mat("Skybox");
		Make("Background Particles", Vector3.zero, background.transform).AddComponent<ParticleSystem>();
		background.AddComponent<BG_Control>();
	}

	static void Tutorial()
	{
		GameObject block = Make("Block", Vector3.zero);
		block.AddComponent<MeshRenderer>();
		block.AddComponent<Animator>();
		GameObject stud = Make("Stud", Vector3.zero);
		stud.AddComponent<MeshRenderer>();
		Engine.MakePrefab(block);
		Engine.MakePrefab(stud);

		GameObject spot = Make("Spot", new Vector3(0, 6, 10));
		spot.SetActive(false);
		GameObject ring = Make("Ring", new Vector3(0, 1.2f, 10));
		ring.AddComponent<Animator>();
		ring.SetActive(false);

		Tut tut = Make("Tut", Vector3.zero).AddComponent<Tut>();
		tut._player = block.transform;
		tut._bit = stud.transform;
		tut.bits = Make("Bits", Vector3.zero).transform;
		tut.hand = Make("Hand", new Vector3(0, 2, 0)).transform;
		tut.spot = spot.transform;
		tut.ring = ring.transform;
		tut.matPlayer = Mat("Block");
		tut.matBit0 = Mat("Bit 0");
		tut.matBit1 = Mat("Bit 1");
	}

	static void Menu()
	{
		Background();
		GameObject newGame = Make("New Game", Vector3.zero);
		UiButton(newGame, newGame.AddComponent<FromMenu>().From_Menu);
		GameObject results = Make("Results", Vector3.zero);
		Best_Result best = results.AddComponent<Best_Result>();
		best.txt_Best = Label("Best", "", 640, 500);
		best.txt_Best0 = Label("Last 0", "", 640, 450);
		best.txt_Best1 = Label("Last 1", "", 640, 420);
		best.txt_Best2 = Label("Last 2", "", 640, 390);
		GameObject exit = Make("Exit", Vector3.zero);
		UiButton(exit, exit.AddComponent<Exit>()._Exit);

		AudioSource music = Source("Menu Music", null, true);
		Menu_Music menuMusic = music.gameObject.AddComponent<Menu_Music>();
		menuMusic.menuMusic = music;
		menuMusic.menu_Music = Clip("Menu Theme", 60);
		menuMusic.btnNewGame_Anim = newGame.AddComponent<Animator>();
		menuMusic.btnBestOff_Anim = results.AddComponent<Animator>();
		menuMusic.btnExit_Anim = exit.AddComponent<Animator>();

		AudioSource startSound = Source("Start Sound", Clip("Start", 1));
		startSound.gameObject.AddComponent<StartMenu_Sound>()._as = startSound;

		GameObject sound = Make("Sound", Vector3.zero);
		Sound_Menu soundMenu = sound.AddComponent<Sound_Menu>();
		soundMenu.img_redStrip = StripOf(sound);
		soundMenu.as0 = music;
		UiButton(sound, soundMenu.Click);
	}

	static void Game()
	{
		GameObject camera = Make("Main Camera", new Vector3(-9.3f, 15, -19.4f));
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(new Vector3(15, 25.6f, 0));
		camera.AddComponent<Camera>();
		Floor("collBottom", new Vector3(7, 6, 8), camera.transform);
		Floor("collBottom1", new Vector3(2.8f, 6, 15), camera.transform);
		for (int i = 2; i < 6; i++)
		{
			Make("Landing " + i, camera.transform.position + new Vector3(9.3f, -8, 22.4f), camera.transform).SetActive(false);
		}

		GameObject block = Make("Block", Vector3.zero);
		block.layer = 9;
		block.AddComponent<MeshRenderer>();
		block.AddComponent<Animator>();
		block.AddComponent<PlayerContr>();
		block.AddComponent<SphereCollider>().radius = 2;
		string[] sides = { "Empty Right", "Empty Left", "Empty Face", "Empty Out" };
		Vector3[] places = { new Vector3(2.5f, 0, 0), new Vector3(-2.5f, 0, 0), new Vector3(0, 0, -2.5f), new Vector3(0, 0, 2.5f) };
		for (int i = 0; i < 4; i++)
		{
			GameObject empty = Make(sides[i], places[i], block.transform);
			empty.AddComponent<CollEmpty>();
			empty.AddComponent<SphereCollider>().radius = 1.5f;
			empty.SetActive(false);
		}
		GameObject stud = Make("Stud", Vector3.zero);
		stud.AddComponent<MeshRenderer>();
		stud.AddComponent<Rigidbody>().useGravity = false;
		SphereCollider studCollider = stud.AddComponent<SphereCollider>();
		studCollider.radius = 0.4f;
		studCollider.isTrigger = true;
		stud.AddComponent<BitControl>();
		Engine.MakePrefab(block);
		Engine.MakePrefab(stud);

		AudioSource effects = Source("Sounds");
		SoundsControl sounds = effects.gameObject.AddComponent<SoundsControl>();
		sounds.music_BG = Source("Game Music", null, true);
		sounds.BG_music = Clip("Game Theme", 60);
		sounds.soundClip = new[] { Clip("Score", 1), Clip("Fail", 1), Clip("Level Start", 1), Clip("Click", 0.3f), Clip("Spawn", 0.5f) };
		AudioSource spawn = Source("Spawn", Clip("Spawn", 0.5f));
		AudioSource glass = Source("Glass", Clip("Glass", 1));

		GameObject playerBase = Make("Player Base", Vector3.zero);
		Make("Glow 0", Vector3.zero).AddComponent<ParticleSystem>().tag = "glow0";
		Make("Glow 1", Vector3.zero).AddComponent<ParticleSystem>().tag = "glow1";

		GameObject newGame = Make("New Game", Vector3.zero);
		newGame.tag = "newGame";
		NewGame restart = newGame.AddComponent<NewGame>();
		newGame.AddComponent<Image>().enabled = false;
		UiButton(newGame, restart.New_Game).enabled = false;
		GameObject explosion = Make("Explosion", Vector3.zero);
		restart.psExplosion = explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<ParticleSystemRenderer>();
		restart.as_Glass = glass;
		restart.playerBase = playerBase;

		GameObject slider = Make("Slider", Vector3.zero);
		slider.tag = "sldScore";
		Slider_Score sliderScore = slider.AddComponent<Slider_Score>();
		sliderScore.sld_Score = slider.AddComponent<Slider>();

		Contr contr = Make("Contr", Vector3.zero).AddComponent<Contr>();
		contr.tag = "contr";
		contr._player = block.transform;
		contr._bit = stud.transform;
		contr.playerBase = playerBase.transform;
		contr.bits = Make("Bits", Vector3.zero).transform;
		contr.rndCol = new[] { 0, 1, 2, 3, 4, 5, 6 };
		contr.score = Label("Score", "0", 640, 680);
		contr.score.gameObject.AddComponent<Animator>();
		contr.scoreBest = Label("Best Score", "0", 1100, 680);
		contr.scoreAdd = Label("Score Add", "", 640, 102);
		contr.levelFailed = Label("Level Failed", "Level failed", 640, 400);
		contr.matBit = Mats("Stud");
		contr.matPlayer = Mats("Block");
		contr.btn_NewGame = newGame;
		contr.soundsControl = sounds;
		contr.audioSource = effects;
		contr.as_Spawn = spawn;

		GameObject pause = Make("Pause", Vector3.zero);
		Btn_Pause btnPause = pause.AddComponent<Btn_Pause>();
		btnPause.GO_Pause = Make("Pause Icon", Vector3.zero, pause.transform);
		btnPause.GO_Pause.AddComponent<Image>();
		btnPause.GO_Play = Make("Play Icon", Vector3.zero, pause.transform);
		btnPause.GO_Play.AddComponent<Image>();
		contr.btn_Pause = UiButton(pause, btnPause.Btn_Pause_Click);

		GameObject sound = Make("Sound", Vector3.zero);
		Sound_Game soundGame = sound.AddComponent<Sound_Game>();
		soundGame.img_redStrip = StripOf(sound);
		soundGame.as0 = effects;
		soundGame.as1 = sounds.music_BG;
		soundGame.as2 = spawn;
		soundGame.as3 = glass;
		UiButton(sound, soundGame.Click);
		btnPause.soundGame = soundGame;

		GameObject menu = Make("Menu", Vector3.zero);
		Button_Menu toMenu = menu.AddComponent<Button_Menu>();
		toMenu.soundsControl = sounds;
		toMenu.audioSource = effects;
		contr.toMenu = menu;
		UiButton(menu, toMenu.ToMenu);

		GameObject bestOff = Make("Best Off", Vector3.zero);
		BestScore_Off off = bestOff.AddComponent<BestScore_Off>();
		off.txt_BestScore = contr.scoreBest;
		off.sld_Score = sliderScore.sld_Score;
		off.btn_Pause = contr.btn_Pause;
		UiButton(bestOff, off.BestOff);

		Background();
	}

	// A floor that catches a block that was not picked, under one of the two places where a second block appears.
	static void Floor(string tag, Vector3 position, Transform camera)
	{
		GameObject floor = Make(tag, position, camera);
		floor.tag = tag;
		floor.AddComponent<MeshRenderer>();
		floor.AddComponent<SphereCollider>().radius = 3;
	}
}
