// Helpers that play the scenes as example/ builds them, through its commands, one test at a time.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	static Play()
	{
		Scenes.Register();
	}

	// A fresh scene and PlayerPrefs that hold only what is given.
	protected static void Load(string scene, params (string key, int value)[] saved)
	{
		Engine.Reset();
		foreach ((string key, int value) in saved)
		{
			PlayerPrefs.SetInt(key, value);
		}
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	protected static void Do(string command, FormattableString rest = null)
	{
		Program.Do(command, rest == null ? "" : FormattableString.Invariant(rest));
	}

	protected static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	protected static void Until(Func<bool> done, float seconds = 40)
	{
		for (int n = 0; n < seconds * 60 && !done(); n++)
		{
			Engine.Frame();
		}
		Assert.True(done());
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects.First(o => o.name == name);
	}

	protected static T Get<T>(string name)
	{
		return Find(name).GetComponent<T>();
	}

	protected static Contr Contr { get { return Get<Contr>("Contr"); } }

	protected static Transform Block(int n)
	{
		return GameObject.FindGameObjectWithTag("player" + n).transform;
	}

	// The higher of the two blocks that take turns to fall.
	protected static Transform Falling
	{
		get { return Block(0).position.y > Block(1).position.y ? Block(0) : Block(1); }
	}

	protected static int Faces(Transform block)
	{
		return 6 - Enumerable.Range(0, 4).Count(i => block.GetChild(i).gameObject.activeSelf);
	}

	// Drags that turn the block back to how its studs were placed: first about y, then about x.
	protected static void Undo(Transform block)
	{
		Vector3 turned = block.rotation.eulerAngles;
		float x = turned.x, y = turned.y;
		if (Math.Abs(turned.z - 180) < 1)
		{
			x = 540 - x;
			y += 180;
		}
		Do("drag", $"{4 * y} 0");
		Do("drag", $"0 {-4 * x}");
	}

	// Waits for the colliders, undoes the spin of the block and clicks it.
	protected static void Pick(Transform block)
	{
		Wait(2.1f);
		Undo(block);
		Do("click", $"{block.name}");
	}

	// Waits for the picked block to land and the next level to start.
	protected static void NextLevel()
	{
		Until(() => Contr.stopTop);
		Until(() => !Contr.stopTop && !Contr._scoreAdd);
	}

	protected static void PlayLevel()
	{
		Pick(Falling);
		NextLevel();
	}
}
