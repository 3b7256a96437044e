// Stand-in for the Master Audio asset: nothing is played; each sound and playlist clip is printed.
using System;
using UnityEngine;

public static class MasterAudio
{
	public static void PlaySoundAndForget(string sType) => Console.WriteLine("sound: " + sType);
}

public class PlaylistController : MonoBehaviour
{
	public void TriggerPlaylistClip(string clipName) => Console.WriteLine("music: " + clipName);
}
