using UnityEngine;

/// <summary>
/// This is only a marker that Game2Ball and Game2Player look for to detect a wall.
/// </summary>
public class Game2Wall : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
