/*
 * Fixes platform detection to a non-editor iOS setup, and stubs out the editor-only recompile
 * check and focused window title.
 */
using Rewired.Platforms;

namespace Rewired {

	/// <summary>
	/// The Input System Manager.
	/// </summary>
	public sealed class InputManager : InputManager_Base {

		#region Editor Only

		protected override void DetectPlatform() {
			editorPlatform = EditorPlatform.None;
			platform = Platform.Unknown;
			webplayerPlatform = WebplayerPlatform.None;
			isEditor = false;
			// This is assigned last, so iOS replaces Unknown.
			platform = Platform.iOS;
		}
				
		protected override void CheckRecompile() {
		}

		protected override string GetFocusedEditorWindowTitle() {
            return string.Empty;
        }

		#endregion
	}
}
