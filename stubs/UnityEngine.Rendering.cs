// Stand-in for the Unity engine's rendering: cameras (with real screen/world conversions), renderers, materials,
// textures, sprites, text meshes, particle systems, line/trail renderers, lights, animators, gizmos and the
// immediate-mode GUI hold their data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (var go in EngineLoop.SceneObjects())
					if (go.tag == "MainCamera")
						foreach (var c in go.comps) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		// half extents of the view at distance z (camera looks along its local +z)
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var t = transform;
			var p = Quaternion.Inverse(t.rotation) * (position - t.position);
			var h = Half(p.z);
			return new Vector3(Screen.width * rect.x + (p.x / h.x + 1f) * 0.5f * pixelWidth,
				Screen.height * rect.y + (p.y / h.y + 1f) * 0.5f * pixelHeight, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var h = Half(position.z);
			var p = new Vector3(((position.x - Screen.width * rect.x) / pixelWidth * 2f - 1f) * h.x,
				((position.y - Screen.height * rect.y) / pixelHeight * 2f - 1f) * h.y, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; renderQueue = source.renderQueue; colors = new Dictionary<string, Color>(source.colors); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out var c) ? c : Color.white; }
		/// <summary>Shader parameters other than colours change nothing here.</summary>
		public void SetFloat(string propertyName, float value) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mMaterials = new Material[0];
		[NonSerialized] bool instanced;

		/// <summary>Like Unity: the first access gives this renderer its own copies of the materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					instanced = true;
					if (mMaterials.Length == 0) mMaterials = new[] { new Material { name = "Default-Material" } };
					for (int i = 0; i < mMaterials.Length; i++) mMaterials[i] = mMaterials[i] == null ? null : new Material(mMaterials[i]) { name = mMaterials[i].name + " (Instance)" };
				}
				return (Material[])mMaterials.Clone();
			}
			set { mMaterials = (Material[])value.Clone(); instanced = true; }
		}
		public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float gravityModifier, startSize = 1f, startSpeed = 5f, startLifetime = 5f, emissionRate = 10f, duration = 5f;
		public bool loop = true;
		[NonSerialized] bool playing;
		[NonSerialized] float playStart;
		/// <summary>Playing from Play until Stop, or until duration + lifetime has passed when not looping.</summary>
		public bool isPlaying { get { return playing && (loop || Time.time - playStart < duration + startLifetime); } }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			playStart = Time.time;
			playing = true;
			if (withChildren) foreach (var p in Children()) p.Play(false);
		}
		public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
		/// <summary>Removes the live particles: none are simulated here.</summary>
		public void Clear() { }
		IEnumerable<ParticleSystem> Children()
		{
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public struct CharacterInfo { public float width; }
	public class Font : Object
	{
		/// <summary>No glyph data here: every character is missing from the font.</summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = default(CharacterInfo); return false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}

	public class Texture : Object { }
	public enum TextureFormat { ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>Nothing is rendered, so a shot holds no picture: the encoders give no bytes and LoadImage reads none.</summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return false; }
	}

	public class Sprite : Object { }
	public class Light : Behaviour { }

	public static class RenderSettings { public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void Play(string stateName) { }
		public void SetTrigger(string name) { }
		public void SetFloat(string name, float value) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GUI
	{
		/// <summary>Nothing is drawn, so no button is ever pressed.</summary>
		public static bool Button(Rect position, string text) { return false; }
	}
}
