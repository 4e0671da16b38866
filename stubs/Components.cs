// Stand-in for the Unity engine's built-in components (UnityEngine): no rendering, sound or physics,
// only the state that the game's scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
// An orthographic camera, found as Camera.main by the tag "MainCamera".
public class Camera : Behaviour
{
	public float orthographicSize = 5f;
	public float aspect = 16f / 9f;

	public static Camera main
	{
		get
		{
			GameObject found = GameObject.scene.Find(go => go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null);
			return found == null ? null : found.GetComponent<Camera>();
		}
	}

	public Vector3 WorldToViewportPoint(Vector3 position)
	{
		Vector3 offset = position - transform.position;
		float height = 2 * orthographicSize;
		return new Vector3(offset.x / (height * aspect) + 0.5f, offset.y / height + 0.5f, offset.z);
	}
}

public class Collider : Component { }

public class Collider2D : Component
{
	public Bounds bounds { get { return new Bounds { center = transform.position }; } }
}

public struct Bounds
{
	public Vector3 center;
}

// A contact, handed to OnCollisionEnter2D by whoever delivers it.
public class Collision2D
{
	public Collider2D collider;
}

public class Material
{
	readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

	public void SetColor(string name, Color color) { colors[name] = color; }
	public Color GetColor(string name) { return colors[name]; }
}

public class Renderer : Component
{
	[NonSerialized] Material instance;

	public Material material { get { return instance ?? (instance = new Material()); } }
}

public class SkinnedMeshRenderer : Renderer
{
	[NonSerialized] Dictionary<int, float> weights = new Dictionary<int, float>();

	public float GetBlendShapeWeight(int index) { return weights.ContainsKey(index) ? weights[index] : 0f; }
	public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
}

public class AudioSource : Behaviour
{
	public float volume = 1f;
	public bool isPlaying { get; private set; }

	public void Play() { isPlaying = true; }
}

public class AudioListener : Behaviour { }

public class Sprite : Object { }
}
