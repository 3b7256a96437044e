using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with the example's scene builders registered, drives the
/// players through the input stand-in frame by frame, and reads what the game printed.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		Console.SetOut(output);
		// The game's statics as a fresh start has them: no shake running.
		CameraShake.time = CameraShake.shake = 0;
		Engine.Reset();
		Scenes.Register();
	}

	public void Dispose() => Console.SetOut(console);

	protected string Printed => output.ToString();

	protected static void Frames(int count, params string[] held) => Program.Frames(count, held);

	/// <summary>Steps until the condition holds, failing after max frames.</summary>
	protected static void Until(Func<bool> done, int max, params string[] held)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < max, "not reached in " + max + " frames");
			Frames(1, held);
		}
	}

	protected static Game1 G1 => (Game1)Game0.instance.nextGame;
	protected static Game2 G2 => (Game2)G1.nextGame;
	protected static Game3 G3 => (Game3)G2.nextGame;

	protected static GameObject[] Objects(string name) => Engine.objects.Where(go => go.name == name).ToArray();

	/// <summary>AGame with the first second's input block over.</summary>
	protected static void StartGame()
	{
		Engine.Load("AGame");
		Frames(51);
	}

	protected static void Press(string button)
	{
		Frames(1, button);
		Frames(1);
	}

	/// <summary>Players 0 and 1 join and player 0 wins Game0.</summary>
	protected static void ToGame1()
	{
		StartGame();
		Press("0:Fire");
		Press("1:Fire");
		Press("0:Fire");
	}

	protected static void ToGame2()
	{
		ToGame1();
		Until(() => GameBase.currentGame == G2, 200, "0:Right");
	}

	/// <summary>Game2 completed by controller 2's Up, as if player 0 had just hit the ball left.</summary>
	protected static void ToGame3()
	{
		ToGame2();
		G2.players[0].transform.position = new Vector3(9, 0, 0);
		G2.players[0].rigidbody.velocity = Vector3.zero;
		G2.ball.transform.position = new Vector3(7, 0, 0);
		G2.ball.rigidbody.velocity = Vector3.left * 10;
		Press("2:Up");
	}

	protected static void Park(Game3Player ship)
	{
		ship.transform.position = new Vector3(9, -6, 0);
		ship.rigidbody.velocity = Vector3.zero;
	}
}
