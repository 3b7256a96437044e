// Working replacement for the Rewired input asset: players 0-3 and the system player, whose held
// actions the example and the tests set once a frame; the InputManager base the asset's own
// InputManager overrides, the platform enums it names, and the touch demo components.
using System.Collections.Generic;
using Rewired.Platforms;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		/// <summary>There once an InputManager has woken.</summary>
		public static PlayerHelper players { get; internal set; }

		public class PlayerHelper
		{
			readonly Player[] players = { new Player(), new Player(), new Player(), new Player() };
			readonly Player system = new Player();

			public Player GetPlayer(int playerId) => players[playerId];
			public Player GetSystemPlayer() => system;
		}
	}

	public class Player
	{
		HashSet<string> held = new HashSet<string>();
		HashSet<string> heldBefore = new HashSet<string>();

		/// <summary>Sets the actions held this frame; what was held moves to the frame before.</summary>
		public void Hold(params string[] actions)
		{
			heldBefore = held;
			held = new HashSet<string>(actions);
		}

		public bool GetButton(string actionName) => held.Contains(actionName);
		public bool GetButtonDown(string actionName) => held.Contains(actionName) && !heldBefore.Contains(actionName);
	}

	public abstract class InputManager_Base : MonoBehaviour
	{
		protected EditorPlatform editorPlatform;
		protected Platform platform;
		protected WebplayerPlatform webplayerPlatform;
		protected bool isEditor;

		public Platform currentPlatform => platform;

		void Awake()
		{
			DetectPlatform();
			ReInput.players = new ReInput.PlayerHelper();
		}

		protected abstract void DetectPlatform();
		protected abstract void CheckRecompile();
		protected abstract string GetFocusedEditorWindowTitle();
	}
}

namespace Rewired.Platforms
{
	public enum EditorPlatform
	{
		None,
	}

	public enum Platform
	{
		Unknown,
		iOS,
	}

	public enum WebplayerPlatform
	{
		None,
	}
}

namespace Rewired.Demos
{
	public class TouchJoystickExample : MonoBehaviour
	{
	}

	public class TouchButtonExample : MonoBehaviour
	{
	}
}
