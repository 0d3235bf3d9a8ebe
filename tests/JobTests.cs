// One test for each job of the game, as a player reaches it.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests : Play
{
	/// <summary>
	/// The tests read this again after each wait, so they can see the moment a delayed scene load
	/// lands.
	/// </summary>
	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	[Fact]
	public void TutorialTurnsAndDropsTheBlockThenOpensTheMenu()
	{
		Load("Tutorial");
		// Assert.Equal with precision 1 rounds both values to one decimal place, so the two blocks
		// must start 10 apart to within about 0.05.
		Assert.Equal(10, Vector3.Distance(Find("Player 0").transform.position, Find("Player 1").transform.position), 1);
		// Together the two tutorial blocks must carry at least sixteen child objects.
		Assert.True(Find("Player 0").transform.childCount + Find("Player 1").transform.childCount >= 16);
		Wait(3);
		Assert.True(Find("Spot").activeSelf);
		Assert.NotEqual(new Vector3(0, 2, 0), Find("Hand").transform.position);
		// At 16.5 s in, the ring's animator has RingScale switched on.
		Wait(13.5f);
		Assert.True(Find("Ring").GetComponent<Animator>().GetBool("RingScale"));
		Until(() => Find("Player 0").transform.position.y <= -5);
		// The switch to the menu comes between 1.9 s and 2.1 s after Player 0 drops to y of -5 or
		// below.
		Wait(1.9f);
		Assert.Equal("Tutorial", Scene);
		Wait(0.2f);
		Assert.Equal("Menu", Scene);

		Load("Tutorial");
		// Escape in the tutorial both asks the engine to quit and clears a saved Pause.
		PlayerPrefs.SetInt("Pause", 1);
		Do("key", $"Escape");
		Assert.True(Engine.quitRequested);
		Assert.Equal(0, PlayerPrefs.GetInt("Pause"));
	}

	[Fact]
	public void MenuShowsSavedResultsAfterARestart()
	{
		string file = Path.GetTempFileName();
		PlayerPrefs.Open(file);
		PlayerPrefs.SetInt("Score_Best", 41);
		PlayerPrefs.SetInt("Best0", 12);
		PlayerPrefs.SetInt("Best1", 8);
		PlayerPrefs.SetInt("Best2", 5);
		// Engine.Reset starts from empty prefs, so reopening the same file is what brings the four
		// values back. The file is deleted only after the menu's first frame has read it.
		Engine.Reset();
		PlayerPrefs.Open(file);
		SceneManager.LoadScene("Menu");
		Engine.Frame();
		File.Delete(file);
		// Score_Best goes to the Best text, and Best0 to Best2 go to Last 0 to Last 2 in order.
		Assert.Equal(new[] { "41", "12", "8", "5" }, new[] { "Best", "Last 0", "Last 1", "Last 2" }.Select(n => Get<Text>(n).text));
	}

	[Fact]
	public void NewGameLoadsTheGame()
	{
		Load("Menu");
		Do("click", $"New Game");
		Engine.Frame();
		Assert.Equal("Game", Scene);
	}

	[Fact]
	public void ExitClearsPauseAndQuits()
	{
		Load("Menu");
		PlayerPrefs.SetInt("Pause", 1);
		// One Exit click both writes Pause back to 0 and requests a quit.
		Do("click", $"Exit");
		Assert.Equal(0, PlayerPrefs.GetInt("Pause"));
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void MenuSoundButtonMutesAndUnmutes()
	{
		Load("Menu");
		// The first click mutes the music, shows the red strip and saves Sound as 1. The second
		// click undoes all three.
		Do("click", $"Sound");
		Assert.True(Get<AudioSource>("Menu Music").mute);
		Assert.True(Get<Image>("Red Strip").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Do("click", $"Sound");
		Assert.False(Get<AudioSource>("Menu Music").mute);
		Assert.False(Get<Image>("Red Strip").enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void MenuPlaysStartSoundThenMusicAndHandsTheHighlightOn()
	{
		Load("Menu");
		Wait(0.25f);
		// Timeline from the load: at 0.25 s only the start sound plays. By 1.05 s the menu theme
		// plays and New Game is highlighted. By 3.05 s Results is, by 5.05 s Exit is and New Game
		// is not. New Game lights again between 19.05 s and 20.05 s.
		Assert.True(Get<AudioSource>("Start Sound").isPlaying);
		Assert.False(Get<AudioSource>("Menu Music").isPlaying);
		Wait(0.8f);
		Assert.Equal("Menu Theme", Get<AudioSource>("Menu Music").playing.name);
		Assert.True(Get<Animator>("New Game").GetBool("NewGame"));
		Wait(2);
		Assert.True(Get<Animator>("Results").GetBool("Best_Off"));
		Wait(2);
		Assert.True(Get<Animator>("Exit").GetBool("Exit"));
		Assert.False(Get<Animator>("New Game").GetBool("NewGame"));
		Wait(14);
		Assert.False(Get<Animator>("New Game").GetBool("NewGame"));
		Wait(1);
		Assert.True(Get<Animator>("New Game").GetBool("NewGame"));
	}

	[Fact]
	public void AFitScoresTheSideAndBuildsTheNextBlockUnderTheCamera()
	{
		// A fixed seed makes the block's starting spin the same on every run. The next assertion
		// checks that the spin turns the block about both x and y, so Undo has two drags to make.
		Random.InitState(1);
		Load("Game");
		Wait(2.1f);
		Transform block = Falling;
		Assert.NotEqual(block.rotation.eulerAngles.x, block.rotation.eulerAngles.y);
		Undo(block);
		// After Undo turns the block back to how its studs were placed, a click on it counts as a
		// fit: it scores 2, and both the best score and the saved Score_Best become 2.
		Do("click", $"{block.name}");
		Until(() => Get<Text>("Score Add").text == "+2");
		Until(() => Get<Text>("Score").text == "2", 3);
		Assert.Equal("2", Get<Text>("Best Score").text);
		Assert.Equal(2, PlayerPrefs.GetInt("Score_Best"));
		Assert.Equal(1, Get<Slider>("Slider").value);
		// When stopTop clears, a different block is falling and the camera has climbed above y =
		// 20.
		Until(() => !Contr.stopTop);
		Assert.NotSame(block, Falling);
		Assert.True(Find("Main Camera").transform.position.y > 20);
		// A click on empty space is no click on the block picked before.
		Do("click", $"100 400");
		// With no block picked, the landing fails. The Level Failed text shows one frame later,
		// and then Escape quits.
		Until(() => Contr.stopTop);
		Engine.Frame();
		Assert.True(Get<Text>("Level Failed").enabled);
		Do("key", $"Escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ALandingWithNoClickFailsAndTurnsTheBlockToTheCamera()
	{
		Load("Game");
		// No click at all also fails. Both glows play, the Fail sound plays and the New Game
		// button is enabled.
		Until(() => Contr.stopTop);
		Engine.Frame();
		Assert.True(Get<Text>("Level Failed").enabled);
		Assert.True(Get<ParticleSystem>("Glow 0").isPlaying && Get<ParticleSystem>("Glow 1").isPlaying);
		Assert.Equal("Fail", Get<AudioSource>("Sounds").playing.name);
		Assert.True(Get<Button>("New Game").enabled && Get<Image>("New Game").enabled);
		Quaternion landed = Falling.rotation;
		Wait(2.5f);
		// Over the next 2.5 s the landed block keeps turning, so its rotation differs from the one
		// it landed with.
		Assert.NotEqual(landed.eulerAngles, Falling.rotation.eulerAngles);
	}

	[Fact]
	public void NewGameAfterAFailExplodesShiftsResultsAndReloadsPaused()
	{
		Load("Game");
		// These are set after Load, because Load resets the prefs first.
		PlayerPrefs.SetInt("Best0", 30);
		PlayerPrefs.SetInt("Best1", 20);
		Until(() => Contr.stopTop);
		Wait(2.1f);
		Vector3 top = Falling.position;
		Do("click", $"New Game");
		Assert.True(Get<ParticleSystem>("Explosion").isPlaying && Get<AudioSource>("Glass").isPlaying);
		// The New Game click sets the explosion at the falling block's position and plays the
		// Glass sound.
		Assert.Equal(top, Find("Explosion").transform.position);
		Assert.Equal("Glass", Get<AudioSource>("Glass").playing.name);
		Wait(1.35f);
		// After 1.35 s the explosion is 5 lower, checked to three decimal places.
		Assert.Equal(top.y - 5, Find("Explosion").transform.position.y, 3);
		Wait(1.3f);
		// The results shift down one place. The failed game's score of 0 enters Best0, and 30 and
		// 20 move to Best1 and Best2. Pause is saved, so the reloaded game starts stopped.
		Assert.Equal(new[] { 0, 30, 20 }, new[] { "Best0", "Best1", "Best2" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(1, PlayerPrefs.GetInt("Pause"));
		Engine.Frame();
		Assert.Equal(0, Contr.speedTop);
		Assert.True(Find("Play Icon").activeSelf);
	}

	[Fact]
	public void EveryFourthLevelAddsAFaceAndPastSixASecondBlockComes()
	{
		Load("Game");
		for (int level = 1; level < 20; level++)
		{
			PlayLevel();
			// The expected face count is min(6, 2 + level / 4) with integer division: 2 for levels
			// 1 to 3, 3 for 4 to 7, and so on until it stays at 6 from level 16.
			Assert.Equal(System.Math.Min(6, 2 + level / 4), Faces(Falling));
		}
		PlayLevel();
		// After level 20 a third block, tagged player2, is in play, and its faces and the falling
		// block's faces add up to 7.
		Assert.Equal(7, Faces(Falling) + Faces(Block(2)));
		Transform second = Block(2);
		Pick(Falling);
		// Picking the main block hides the second block until the next level starts.
		Assert.False(second.gameObject.activeSelf);
		NextLevel();
		Transform main = Falling, bottom = main == Block(0) ? Block(1) : Block(0);
		Assert.True(second.gameObject.activeSelf);
		Until(() => Contr.stopTop);
		Engine.Frame();
		Assert.True(Get<Text>("Level Failed").enabled);
		float floor = Find("collBottom").transform.position.y;
		// After the failed landing, each of the two blocks either stays more than 2 above the
		// floor collider or rests 6 from the bottom block, the gap that RuleTests shows for a
		// clash.
		Assert.All(new[] { main, second }, b => Assert.True(b.position.y > floor + 2 || System.Math.Abs(Vector3.Distance(b.position, bottom.position) - 6) < 0.1f));
	}

	[Fact]
	public void PauseStopsAndMutesAndPlayResumes()
	{
		Load("Game");
		// The first click stops the fall, mutes the music and the glass sound, saves Pause as 1
		// and shows the play icon. The second click restores speed 0.3, unmutes the music and
		// saves Pause as 0.
		Do("click", $"Pause");
		Assert.Equal(0, Contr.speedTop);
		Assert.True(Get<AudioSource>("Game Music").mute && Get<AudioSource>("Glass").mute);
		Assert.Equal(1, PlayerPrefs.GetInt("Pause"));
		Assert.True(Find("Play Icon").activeSelf);
		Do("click", $"Pause");
		Assert.Equal(0.3f, Contr.speedTop);
		Assert.False(Get<AudioSource>("Game Music").mute);
		Assert.Equal(0, PlayerPrefs.GetInt("Pause"));

		// A saved Pause makes a fresh load of the game start stopped and muted, and one click
		// resumes it.
		PlayerPrefs.SetInt("Pause", 1);
		SceneManager.LoadScene("Game");
		Engine.Frame();
		Assert.Equal(0, Contr.speedTop);
		Assert.True(Get<AudioSource>("Sounds").mute);
		Do("click", $"Pause");
		Assert.Equal(0.3f, Contr.speedTop);
	}

	[Fact]
	public void GameSoundButtonMutesAndUnmutesTheFourSources()
	{
		Load("Game");
		string[] sources = { "Sounds", "Game Music", "Spawn", "Glass" };
		Do("click", $"Sound");
		Assert.All(sources, s => Assert.True(Get<AudioSource>(s).mute));
		Assert.True(Get<Image>("Red Strip").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Do("click", $"Sound");
		Assert.All(sources, s => Assert.False(Get<AudioSource>(s).mute));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void MenuButtonSavesTheScoreShiftsResultsAndLoadsTheMenu()
	{
		Load("Game");
		PlayerPrefs.SetInt("Best0", 30);
		PlayerPrefs.SetInt("Best1", 20);
		PlayerPrefs.SetInt("Best2", 10);
		// Setting the score directly here skips playing levels. The Menu click then stops the
		// game, plays Click and saves 40 as Best_New. It puts 40 at the head of the results, where
		// 30 and 20 move down and 10 drops out, and saves Pause as 1.
		Contr.scoreN = 40;
		Wait(1.5f);
		Do("click", $"Menu");
		Assert.Equal(0, Contr.speedTop);
		Assert.Equal("Click", Get<AudioSource>("Sounds").playing.name);
		Assert.Equal(new[] { 40, 40, 30, 20, 1 }, new[] { "Best_New", "Best0", "Best1", "Best2", "Pause" }.Select(PlayerPrefs.GetInt));
		// The scene changes to the menu between 0.45 s and 0.55 s after the click.
		Wait(0.45f);
		Assert.Equal("Game", Scene);
		Wait(0.1f);
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void BestOffMakesTheScoreTheBest()
	{
		Load("Game", ("Score_Best", 9));
		PlayLevel();
		// After one fitted level the score is 2, and the saved best of 9 still shows.
		Assert.Equal("9", Get<Text>("Best Score").text);
		// Best Off replaces the best with the current score, 2, even though it is lower. It also
		// saves it, sets the slider's maxValue to 1 and pauses the game.
		Do("click", $"Best Off");
		Assert.Equal("2", Get<Text>("Best Score").text);
		Assert.Equal(2, PlayerPrefs.GetInt("Score_Best"));
		Assert.Equal(1, Get<Slider>("Slider").maxValue);
		Assert.Equal(0, Contr.speedTop);
		Assert.Equal(1, PlayerPrefs.GetInt("Pause"));
	}

	[Fact]
	public void GameMusicStartsAfterThreeSecondsAndEffectsDoNotOverlap()
	{
		Load("Game");
		Assert.Equal("Level Start", Get<AudioSource>("Sounds").playing.name);
		// While Level Start is still playing, a request for effect 3 leaves it playing rather than
		// cutting it off.
		Get<SoundsControl>("Sounds").SoundPlay(3);
		Assert.Equal("Level Start", Get<AudioSource>("Sounds").playing.name);
		Wait(2.9f);
		Assert.False(Get<AudioSource>("Game Music").isPlaying);
		// The game music is still silent at 2.9 s and plays the game theme by 3.1 s.
		Wait(0.2f);
		Assert.Equal("Game Theme", Get<AudioSource>("Game Music").playing.name);
		// Once Level Start is over, the same request plays the Click clip.
		Get<SoundsControl>("Sounds").SoundPlay(3);
		Assert.Equal("Click", Get<AudioSource>("Sounds").playing.name);
	}

	[Fact]
	public void BackgroundFadesAndStepsItsParticlesWhileTimeStands()
	{
		foreach (string scene in new[] { "Menu", "Game" })
		{
			Load(scene);
			Material sky = Get<Renderer>("Background").sharedMaterial;
			Color first = sky.GetColor("_Color1");
			Wait(25);
			// The colours are compared as strings. Over 25 s the background's _Color1 must change.
			Assert.NotEqual(first.ToString(), sky.GetColor("_Color1").ToString());
			ParticleSystem particles = Get<ParticleSystem>("Background Particles");
			Assert.Equal(0, particles.time);
			Time.timeScale = 0;
			Wait(1);
			// With timeScale at 0, one second of waiting still moves the particles' time from 0 to
			// 1, to three decimal places.
			Assert.Equal(1, particles.time, 3);
		}
	}

	[Fact]
	public void PostEffectBaseBuildsItsMaterialOnceFromASupportedShader()
	{
		Load("Game");
		var effect = new GameObject("Effect");
		effect.AddComponent<Camera>();
		PostEffectBase post = effect.AddComponent<PostEffectBase>();
		// With no shader set, reading _Material gives null.
		Assert.Null(post._Material);
		post.shader = Shader.Find("Hidden/Effect");
		Material made = post._Material;
		Assert.Same(post.shader, made.shader);
		// A second read returns the same material, which carries the given shader and
		// HideFlags.DontSave.
		Assert.Same(made, post._Material);
		Assert.Equal(HideFlags.DontSave, made.hideFlags);
		var unsupported = effect.AddComponent<PostEffectBase>();
		unsupported.shader = Shader.Find("Hidden/Unsupported");
		// Shader.Find hands back one shared instance per name, so marking this instance
		// unsupported is what _Material sees, and it gives null.
		unsupported.shader.isSupported = false;
		Assert.Null(unsupported._Material);
	}
}
