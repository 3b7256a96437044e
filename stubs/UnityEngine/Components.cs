// Stand-in for the engine's cameras, meshes, renderers, particle systems, render settings, curves,
// enums and attributes, and UnityEngine.UI's Text and Image: what the game's scripts call, no drawing.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float Aspect = 16f / 9f;
		public float fieldOfView = 60;

		/// <summary>The enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main => Engine.objects
			.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
			.Select(go => go.GetComponent<Camera>())
			.FirstOrDefault(c => c != null && c.enabled);

		/// <summary>Perspective projection along the camera's z: (0,0) bottom left, (1,1) top right.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + p.x / (h * Aspect) * 0.5f, 0.5f + p.y / h * 0.5f, p.z);
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector4[] tangents;
		public Color[] colors;
		public Vector2[] uv;
		public int[] triangles;

		public void Clear()
		{
			vertices = normals = null;
			tangents = null;
			colors = null;
			uv = null;
			triangles = null;
		}

		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh mesh { get => shared; set => shared = value; }
		public Mesh sharedMesh { get => shared; set => shared = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	/// <summary>A straight line between two keys, held flat outside them.</summary>
	public class AnimationCurve
	{
		float timeStart, valueStart, timeEnd, valueEnd;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

		public float Evaluate(float time) => Mathf.Lerp(valueStart, valueEnd, (time - timeStart) / (timeEnd - timeStart));
	}

	public enum HideFlags
	{
		None,
		DontSave,
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver,
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
	}
}
