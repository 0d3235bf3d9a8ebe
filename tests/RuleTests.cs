// The rules that the jobs rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
	[Fact]
	public void AClickSnapsEachAngleToARightAngle()
	{
		// 45 snaps down to 0 and 46 snaps up to 90. 316 is 44 short of 360, so it wraps to 0. The
		// nearest multiple of 90 wins, and an exact 45 goes down.
		foreach ((float x, float snapped) in new[] { (45f, 0f), (46f, 90f), (316f, 0f) })
		{
			Load("Game");
			Wait(2.1f);
			Transform block = Falling;
			Undo(block);
			// Starting from the placed pose, a vertical drag of 4 pixels per degree turns the
			// block by x degrees about x, as the check on localEulerAngles shows.
			Do("drag", $"0 {4 * x}");
			Assert.Equal(x, block.localEulerAngles.x);
			Do("click", $"{block.name}");
			Wait(0.2f);
			Assert.Equal(snapped, block.rotation.eulerAngles.x, 0);
		}
	}

	[Fact]
	public void AFitLandsAboutFiveApartAndScoresAClashAboutSixAndFails()
	{
		Load("Game");
		Transform block = Falling;
		Pick(block);
		Until(() => Contr.stopTop);
		// A fitted block lands 4.5 to 5.5 from Block(0). The next frame sets camFollow and leaves
		// failed false.
		Assert.InRange(Vector3.Distance(block.position, Block(0).position), 4.5f, 5.5f);
		Engine.Frame();
		Assert.True(Contr.camFollow && !Contr.failed);

		Random.InitState(3);
		Load("Game");
		block = Falling;
		Wait(2.1f);
		Undo(block);
		// After Undo, 720 pixels is an extra 180 degrees about x. That flipped block clashes: it
		// lands 5.5 to 6.2 away, fails and stops the camera from following.
		Do("drag", $"0 720");
		Do("click", $"{block.name}");
		Until(() => Contr.stopTop);
		Assert.InRange(Vector3.Distance(block.position, Block(0).position), 5.5f, 6.2f);
		Engine.Frame();
		Assert.True(Contr.failed && !Contr.camFollow);
	}

	static List<(int, int)> Cells(Transform block, float height)
	{
		// The studs are the children from index 4 on. Only active ones at the given local height
		// count. x and z in -1.5 to 1.5 map to grid cells 0 to 3.
		return Enumerable.Range(4, block.childCount - 4).Select(block.GetChild)
			.Where(s => s.gameObject.activeSelf && System.Math.Abs(s.localPosition.y - height) < 0.01f)
			.Select(s => ((int)System.Math.Round(s.localPosition.x + 1.5f), (int)System.Math.Round(s.localPosition.z + 1.5f))).ToList();
	}

	[Fact]
	public void TheNextBlocksBottomStudsStandInTheGapsOfTheBlockBelow()
	{
		Load("Game");
		PlayLevel();
		Transform top = Falling, below = top == Block(0) ? Block(1) : Block(0);
		// The top block's lower studs sit at -2.5 and the lower block's upper studs at 2.5.
		List<(int, int)> studs = Cells(top, -2.5f), under = Cells(below, 2.5f);
		Assert.Empty(studs.Intersect(under));
		// The two stud sets share no cell and together fill all 16 cells of the 4 by 4 grid.
		Assert.Equal(16, studs.Union(under).Count());
	}

	[Fact]
	public void TheShuffleKeepsTheSevenColoursAndMovesTheFirst()
	{
		for (int n = 0; n < 20; n++)
		{
			Load("Game");
			// In each of the 20 loads, rndCol holds 0 to 6 once each, and its first entry is not
			// 0.
			Assert.Equal(Enumerable.Range(0, 7), Contr.rndCol.OrderBy(c => c));
			Assert.NotEqual(0, Contr.rndCol[0]);
		}
	}

	[Fact]
	public void AStudEnteringCollOutFallsAndLeavingItIsHiddenUnlessTheGameFailed()
	{
		Load("Game");
		// The test zone is a small sphere tagged collOut, moved onto a stud and then 50 above it.
		var zone = new GameObject("Out") { tag = "collOut" };
		zone.AddComponent<SphereCollider>().radius = 0.1f;
		List<Transform> studs = Enumerable.Range(4, Block(0).childCount - 4).Select(Block(0).GetChild).Where(s => s.gameObject.activeSelf).ToList();
		Rigidbody body = studs[0].GetComponent<Rigidbody>();
		zone.transform.position = studs[0].position;
		Engine.Frame();
		Assert.True(body.useGravity);
		// While the zone overlaps the stud, the stud's body gets gravity and drag 0.
		Assert.Equal(0, body.drag);
		zone.transform.position += new Vector3(0, 50, 0);
		Engine.Frame();
		Assert.False(studs[0].gameObject.activeSelf || body.useGravity);
		// When the zone leaves, the stud is hidden, gravity is off and drag is set to 1111.
		Assert.Equal(1111, body.drag);

		Until(() => Contr.failed);
		body = studs[1].GetComponent<Rigidbody>();
		zone.transform.position = studs[1].position;
		Engine.Frame();
		// After the game has failed, entering the zone no longer switches gravity on, and leaving
		// it keeps the stud shown.
		Assert.False(body.useGravity);
		zone.transform.position += new Vector3(0, 50, 0);
		Engine.Frame();
		Assert.True(studs[1].gameObject.activeSelf);
	}

	[Fact]
	public void SoundButtonsUnmuteOnTheFirstClickFromASavedMute()
	{
		foreach ((string scene, string music) in new[] { ("Menu", "Menu Music"), ("Game", "Game Music") })
		{
			// Starting from a saved Sound of 1, the scene opens muted with the red strip showing.
			// The first click unmutes it, hides the strip and saves 0.
			Load(scene, ("Sound", 1));
			Assert.True(Get<AudioSource>(music).mute && Get<Image>("Red Strip").enabled);
			Do("click", $"Sound");
			Assert.False(Get<AudioSource>(music).mute || Get<Image>("Red Strip").enabled);
			Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		}
	}
}
