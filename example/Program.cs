using System;
using System.Linq;
using Rewired;
using UnityEngine;

/// <summary>
/// The start: loads ATitle as the engine would, then plays standard input, one line a step:
/// "FRAMES [PLAYER:ACTION ...]" holds those actions for that many frames (PLAYER 0-3 or system).
/// Blank lines and lines starting with # are skipped. Ends by printing what the screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("ATitle");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Frames(int.Parse(words[0]), words.Skip(1).ToArray());
		}
		Screen();
	}

	/// <summary>Holds the listed "PLAYER:ACTION" buttons for that many frames, all others up.</summary>
	public static void Frames(int count, params string[] held)
	{
		for (int frame = 0; frame < count; frame++)
		{
			if (ReInput.players != null)
			{
				for (int id = -1; id < 4; id++)
				{
					string who = id < 0 ? "system" : id.ToString();
					Player player = id < 0 ? ReInput.players.GetSystemPlayer() : ReInput.players.GetPlayer(id);
					player.Hold(held.Where(h => h.StartsWith(who + ":")).Select(h => h.Substring(who.Length + 1)).ToArray());
				}
			}
			Engine.Step();
		}
	}

	static void Screen()
	{
		Console.WriteLine("game: " + (GameBase.currentGame == null ? "none" : GameBase.currentGame.name));
		Camera cam = Camera.main;
		Vector3 p = cam.transform.position;
		Console.WriteLine("camera: {0:F2} {1:F2} {2:F2} fov {3:F2}", p.x, p.y, p.z, cam.fieldOfView);
		foreach (var text in Scenes.texts.Where(t => t.enabled && t.gameObject.activeInHierarchy))
		{
			Console.WriteLine("text: " + text.name + " " + text.text);
		}
		foreach (var player in Scenes.lifeIcons.GroupBy(icon => icon.playerID))
		{
			Console.WriteLine("lives " + player.Key + ": " + player.Count(icon => icon.GetComponent<UnityEngine.UI.Image>().enabled));
		}
	}
}
