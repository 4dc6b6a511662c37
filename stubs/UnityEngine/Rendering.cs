// Stand-in of the Unity engine (drawing, sound, animation): no renderer here. Meshes, materials and
// textures hold their data (textures encode to PNG), animation states keep a clock, sounds and
// particles count what they are asked to do.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];
		internal int version;
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); version++; } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); version++; } }
		public int vertexCount { get { return verts.Length; } }

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
				n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = Vector3.Normalize(n[i]);
			normals = n;
		}

		/// <summary>
		/// Unlike Unity, which recomputes the mesh's bounding volume here, this stub does nothing.
		/// </summary>
		public void RecalculateBounds() { }

		/// <summary>
		/// Only positions, triangles and uv are combined; normals are left as they were, whereas
		/// Unity also combines the source meshes' normals.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			List<Vector2> u = new List<Vector2>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int start = v.Count;
				foreach (Vector3 p in ci.mesh.verts) v.Add(ci.transform.MultiplyPoint(p));
				foreach (int i in ci.mesh.tris) t.Add(start + i);
				Vector2[] cu = ci.mesh.uv;
				for (int i = 0; i < ci.mesh.verts.Length; i++) u.Add(i < cu.Length ? cu[i] : Vector2.zero);
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
			uv = u.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}
		public override int width { get { return w; } }
		public override int height { get { return h; } }
		// Coordinates out of range repeat.
		public Color GetPixel(int x, int y) { return pixels[((y % h + h) % h) * w + ((x % w + w) % w)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		/// <summary>
		/// Apply does nothing because nothing is uploaded; GetPixel sees each SetPixel at once.
		/// </summary>
		public void Apply() { }

		// Row 0 of a texture is its bottom, the first row of a PNG its top.
		public byte[] EncodeToPNG()
		{
			BigGustave.PngBuilder png = BigGustave.PngBuilder.Create(w, h, true);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					png.SetPixel(new BigGustave.Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, h - 1 - y);
				}
			using (MemoryStream s = new MemoryStream())
			{
				png.Save(s);
				return s.ToArray();
			}
		}
		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			objectName = source.objectName;
			color = source.color;
			mainTexture = source.mainTexture;
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; else textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		bool own;
		internal override void OnCloned() { own = false; }
		// Each renderer gets its own copy of the material on first use.
		public Material material
		{
			get { if (!own) { sharedMaterial = new Material(sharedMaterial); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = true; }
		}
		public Material[] materials { get { return new[] { material }; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.active && !go.destroyed && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Viewport x, y in 0..1 and z the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			float halfH = p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.position + transform.forward * p.z + transform.right * ((p.x - 0.5f) * 2 * halfH * aspect) + transform.up * ((p.y - 0.5f) * 2 * halfH);
		}

		/// <summary>
		/// Unlike Unity, which renders the camera's view here, this stub draws nothing.
		/// </summary>
		public void Render() { }
	}

	public class Light : Behaviour { }

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
		internal override void OnCloned() { material = new Material(material); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 localVelocity;
		// How many bursts Emit was asked for.
		public int emitted;
		public void Emit() { emitted++; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying;
		public int timesPlayed;
		public void Play() { isPlaying = true; timesPlayed++; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1;
		public float length = 1;
		public bool enabled;
		public float weight = 1;
		public AnimationBlendMode blendMode;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// No clips here: a state is made for every name on first use and lasts one second.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void OnCloned() { states = new Dictionary<string, AnimationState>(); }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) { s = new AnimationState { name = name }; states[name] = s; }
				return s;
			}
		}

		public bool IsPlaying(string name) { return this[name].enabled; }

		void Begin(AnimationState s, bool restart)
		{
			foreach (AnimationState o in states.Values) if (o != s) o.enabled = false;
			if (restart || !s.enabled)
			{
				if (s.speed >= 0 && (restart || s.time >= s.length)) s.time = 0;
				else if (s.speed < 0 && s.time <= 0) s.time = s.length;
			}
			s.enabled = true;
		}

		public bool Play(string name) { Begin(this[name], true); return true; }
		// Does not restart a clip that is already playing.
		public void CrossFade(string name) { Begin(this[name], false); }
		/// <summary>
		/// Unlike Unity, which moves the state's weight toward a target over time, this stub only
		/// enables the state and leaves its weight and the other states as they are.
		/// </summary>
		public void Blend(string name) { this[name].enabled = true; }
		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }

		// A clip that runs past its end, or below 0 when reversed, stops there.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time > s.length) { s.time = s.length; s.enabled = false; }
				else if (s.time < 0) { s.time = 0; s.enabled = false; }
			}
		}
	}
}
