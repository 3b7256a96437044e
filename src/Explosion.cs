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
		// A clone destroys itself when the first frame interval ends, so only the first renderer
		// is ever shown.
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
			
			Destroy(gameObject);
		}
	}
}
