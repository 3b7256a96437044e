using UnityEngine;

/// <summary>
/// This is only a marker that Game2Ball looks for to detect a kill zone.
/// </summary>
public class Game2KillBox : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
