using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with the example's scene builders registered, and reads
/// what the game printed (sounds, music, levels).
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		Console.SetOut(output);
		Engine.Reset();
		Scenes.Register();
	}

	public void Dispose() => Console.SetOut(console);

	protected string Printed => output.ToString();

	protected static void Frames(int count, params string[] held) => Program.Frames(count, held);
}
