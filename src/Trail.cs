using System;
using UnityEngine;

/// <summary>
/// A ribbon mesh made of sections+1 cross-sections with two vertices each, kept as a ring buffer
/// that is indexed by current.
/// </summary>
[ RequireComponent( typeof( MeshFilter ) ) ]
[ RequireComponent( typeof( MeshRenderer ) ) ]
public class Trail : MonoBehaviour 
{
	/// <summary>
	/// The transform we wish to track
	/// </summary>
	public Transform trackThis;
	
	/// <summary>
	/// What order we should draw the vertices in
	/// </summary>
	private int[] indices = new int[]{ 0, 3, 1, 2, 3, 0 };
	
	/// <summary>
	/// The segmentation of the trail
	/// </summary>
	public int sections = 15;

	/// <summary>
	/// How quickly the trail fades to nothing
	/// </summary>
	public float duration = 1.0f;
	
	/// <summary>
	/// How thick the trail is at the start (the head)
	/// </summary>
	public float startWidth = 16.0f;

	/// <summary>
	/// How thick the trail is at the end (the butt)
	/// </summary>
	public float endWidth = 64.0f;

	public Color[] colours = new Color[]{
		new Color( 1.0f, 1.0f, 0.0f, 1.0f ),
		new Color( 0.5f, 0.5f, 0.5f, 1.0f ),
		new Color( 0.5f, 0.5f, 0.5f, 0.5f ),
		new Color( 0.5f, 0.5f, 0.5f, 0.25f ),
		new Color( 0.5f, 0.5f, 0.5f, 0.0f )};

	/// <summary>
	/// The generated mesh for the trail
	/// </summary>
	private Mesh mesh;
	private Vector3[] meshVertices;
	private Vector3[] meshNormals;
	private Vector4[] meshTangents;
	private Color[] meshColors;
	private int[] meshIndices;
	private Vector2[] meshUVs;

	/// <summary>
	/// Cache the current index
	/// </summary>
	private int current;
	private Vector3[] positions;
	private Vector3[] directions;
	private float[] ages;

	/// <summary>
	/// Track the last recorded position and direction
	/// </summary>
	private Vector3 lastPos;
	private Vector3 lastDir;

	/// <summary>
	/// Awake this instance, enivables this component
	/// </summary>
	private void Awake() 
	{
		if( mesh == null )
		{
			Init();
		}
	}

	/// <summary>
	/// Needs a parent. The trail moves up to its grandparent, or to the scene root when there is
	/// none.
	/// </summary>
	void Start()
	{
		// bit of a hack to stop it being cleared prematurely
		transform.parent = transform.parent.parent;		
	}

	/// <summary>
	/// Creates the object from a fresh from the deep not so much
	/// </summary>
	private void Init() 
	{ 
		// lists
		int vertexCount = ( sections + 1 ) * 2;
		// For example, 15 sections give 16 cross-sections and 32 vertices.
		positions = new Vector3[sections + 1];
		directions = new Vector3[sections + 1];
		ages = new float[sections + 1];

		// arrays
		meshVertices = new Vector3[vertexCount];
		meshColors = new Color[vertexCount];
		meshNormals = new Vector3[0];
		meshTangents = new Vector4[0];

		// mesh
		if( mesh == null ) 
		{
			mesh = new Mesh();
			// DontSave keeps the runtime mesh out of the saved scene. OnDestroy destroys it
			// explicitly.
			mesh.hideFlags = HideFlags.DontSave;
			GetComponent<MeshFilter>().mesh = mesh;
		}


		// texture coordinates
		meshUVs = new Vector2[vertexCount];
		for( int i = 0; i < vertexCount / 2; i++ ) 
		{
			// V runs from 0 to (n-1)/n along the trail. U is 0 on one edge and 1 on the other.
			meshUVs[i * 2] = Vector2.up * i / ( vertexCount / 2 );
			meshUVs[i * 2 + 1] = meshUVs[i * 2] + Vector2.right;
		}

		// indices
		meshIndices = new int[sections * indices.Length];
		for( int i = 0; i < sections; i++ ) 
		{
			for( int j = 0; j < indices.Length; j++ ) 
			{
				// Section i is the quad of vertices 2i to 2i+3, split into two triangles by the
				// index pattern.
				meshIndices[i * indices.Length + j] = i * 2 + indices[j];
			}
		} 

		// update the actual mesh
		mesh.Clear();
		mesh.vertices = meshVertices;
		mesh.normals = meshNormals;
		mesh.tangents = meshTangents;
		mesh.colors = meshColors;
		mesh.uv = meshUVs;
		mesh.triangles = meshIndices;
		mesh.RecalculateBounds();
	}

	protected void OnDestroy()
	{
		// clean up
		if( mesh )
		{
			Destroy( mesh );
		}
	}

	/// <summary>
	/// Updates the vertex positions
	/// </summary>
	protected void UpdateVertices() 
	{
		int i = 0;
		int j;

		// first half of the array
		for( j = current; j > -1; j-- ) 
		{
			// ages[j] runs from 0 to 1. It blends the width from startWidth to endWidth and
			// is split half to each side. With the defaults, age 0.5 gives 40 total.
			Vector3 outward = directions[j] * ( ( startWidth + ages[j] * ( endWidth - startWidth ) ) * 0.5f );
			meshVertices[i * 2] = positions[j] - outward-transform.position;
			meshVertices[i * 2 + 1] = positions[j] + outward-transform.position;
			
			float divisions = 1.0f/colours.Length;
			// The age is split into colours.Length equal bands. With 5 colours, age 0.3 is halfway
			// between colours[1] and colours[2]. The last band holds the final colour without
			// blending.
			float interp = (ages[j]%divisions)/divisions;
			int colour0 = (int)(ages[j]/divisions);
			int colour1 = colour0+1;
			if ( colour0 > colours.Length-1 || colour1 > colours.Length-1 )
			{
				colour0 = colour1 = colours.Length-1;	
			}
			Color newColour = Color.Lerp(colours[colour0],colours[colour1],interp);
			meshColors[i * 2] = newColour;
			meshColors[i * 2 + 1] = newColour;
			
			i++;
		}

		// ... other half of the array
		for( j = positions.Length - 1; j > current; j-- ) 
		{
			Vector3 outward = directions[j] * ( ( startWidth + ages[j] * ( endWidth - startWidth ) ) * 0.5f );
			meshVertices[i * 2] = positions[j] - outward-transform.position; // nasty
			meshVertices[i * 2 + 1] = positions[j] + outward-transform.position;
			
			float divisions = 1.0f/colours.Length;
			float interp = (ages[j]%divisions)/divisions;
			int colour0 = (int)(ages[j]/divisions);
			int colour1 = colour0+1;
			if ( colour0 > colours.Length-1 || colour1 > colours.Length-1 )
			{
				colour0 = colour1 = colours.Length-1;	
			}
			Color newColour = Color.Lerp(colours[colour0],colours[colour1],interp);
			meshColors[i * 2] = newColour;
			meshColors[i * 2 + 1] = newColour;
			
			i++;
		}

		// update the mesh
		mesh.vertices = meshVertices;
		mesh.colors = meshColors;
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Reset the trail to a null state and position
	/// </summary>
	private void OnEnable() 
	{
		// handle whatever our last position was
		Vector3 pos = lastPos;
		Vector3 dir = lastDir;
		
		if( trackThis != null )
		{
			// find the latest position and direction
			pos = trackThis.position;
			// The width axis is the move since the last frame turned a quarter turn in XY: (d.y,
			// -d.x).
			Vector3 d = trackThis.position - lastPos;
			dir.x = d.y;
			dir.y = -d.x;
			
			// make sure nothing bad happens if this is a null vector
			if ( dir.sqrMagnitude > 0 )
			{
				dir.Normalize();
			}
			else
			{
				dir = lastDir;
			}
		}

		// for if we're enabling and disabling a lot
		if( mesh == null ) 
		{
			Init();
		}

		// fill up the trail completely
		current = 0;
		for( int i = 0; i < positions.Length; i++ ) 
		{
			positions[i] = pos; 
			directions[i] = dir;
			// All cross-sections start at one point with staggered ages (1, 15/16 … 1/16 for 15
			// sections), so they expire one at a time.
			ages[i] = 1.0f - ( float)i/positions.Length;
		}

		// An identity transform lets the stored world positions serve as vertex positions.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Updates the trail every frame
	/// </summary>
	private void Update() 
	{
		// figure out where we are and in which direction
		Vector3 pos = lastPos;
		Vector3 dir = lastDir;
		
		if( trackThis != null )
		{
			// find the latest position and direction
			pos = trackThis.position;
			Vector3 d = pos- lastPos;
			dir.x = d.y;
			dir.y = -d.x;
			
			// make sure nothing bad happens if this is a null vector
			if ( dir.sqrMagnitude > 0 )
			{
				dir.Normalize();
			}
			else
			{
				dir = lastDir;
			}
		}
		
		// quick internal check to avoid freak occurances
		if ( duration < 0.1f )
		{
			duration = 0.1f;	
		}

		// process the trail blocks
		int updateAmount = 0;
		for( int i = 0; i < ages.Length; i++ ) 
		{
			// slide them down
			ages[i] += Time.deltaTime*( 1.0f/duration );

			// if any reach the end they reuse the same section
			if( ages[i] > 1.0f ) 
			{
				ages[i]--;
				// Counts expired sections. Each one advances current once below and is overwritten
				// with the newest point.
				updateAmount++;
			}
		}
		
		// update the trail
		if( updateAmount == 0 ) 
		{
			// we need to update the current (new) trail section
			positions[current] = pos;
			directions[current] = dir;
			UpdateVertices();
		}
		else 
		{
			for( ; updateAmount > 0; updateAmount-- ) 
			{
				// we need to update after the last updated index
				current++;
				if( current == positions.Length ) 
				{
					current = 0;
				}

				positions[current] = pos;
				directions[current] = dir;
				ages[current] = 0.0f;
				UpdateVertices();
			}
		}

		lastPos = pos;
		lastDir = dir;
	}
}
