using UnityEngine;

/// <summary>
/// This animates a flipbook of renderers. The instance marked as prefab registers itself and stays
/// idle, and the clones do the animating.
/// </summary>
public class Explosion : MonoBehaviour {
	
	public static Explosion prefab;

	public MeshRenderer[] renderables;
	public int current;

	public float perFrame = 0.1f;
	private float time;
	public bool iAmPrefab = true;
	void OnEnable () {
		current = 0;
		time = perFrame;
	}
	
	void Awake () {
		if (prefab == null)
		{
			if (iAmPrefab)
				prefab = this;
		}
	}
	
	void FixedUpdate () {
		if (iAmPrefab) return;

		foreach (MeshRenderer r in renderables)
		{
			r.enabled = false;
		}
		renderables[current].enabled = true;
		time -= Time.deltaTime;
		// When a frame interval ends the clone moves on to the next renderer, and destroys itself
		// once the last one has been shown.
		if (time < 0)
		{
			time = perFrame;
			current ++;
			
			if (current == renderables.Length)
				current = 0;
			foreach (MeshRenderer r in renderables)
			{
				r.enabled = false;
			}
			
			if (current == 0)
				Destroy(gameObject);
		}
	}
}
