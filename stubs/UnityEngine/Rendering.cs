/*
 * Stand-in for the Unity engine (not the engine itself): nothing is rendered. Renderers, materials,
 * textures, lights, cameras, particles, animations and GUI texts keep the values set on them for
 * the host to read. A renderer's material is its own copy, named "... (Instance)", as in the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Reads the size from a PNG header; a blank texture stands for any other image.
		internal static Texture2D FromBytes(byte[] data, string name)
		{
			bool png = data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			Texture2D t = png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(8, 8);
			t.name = name;
			return t;
		}

		static int BigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }

		/// <summary>
		/// Both do nothing in this stub, so no pixels are copied or uploaded. In Unity, ReadPixels
		/// copies from the active render target into the texture and Apply uploads the changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A blank (black) image of this size, PNG-encoded.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3], 0, 1 + width * 3);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] d, int at, int v)
		{
			d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] n = new byte[4], c = new byte[4];
			Put(n, 0, data.Length);
			Put(c, 0, (int)~crc);
			s.Write(n, 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(c, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			vectors = new Dictionary<string, Vector4>(source.vectors);
		}

		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
		public void SetColor(string propertyName, Color c) { vectors[propertyName] = new Vector4(c.r, c.g, c.b, c.a); }
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool instanced;
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		/// <summary>
		/// Visible here means enabled and active in the hierarchy. In Unity it means some camera
		/// currently sees the renderer.
		/// </summary>
		public bool isVisible { get { return isEnabled && gameObject.activeInHierarchy; } }

		public Material material
		{
			get
			{
				if (!instanced && shared != null)
				{
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = false;
			}
		}
	}

	public class TrailRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1, spotAngle = 30;
		public Color color = Color.white;
		public Texture cookie;
	}

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// This is always the whole screen in this stub, whereas Unity's pixelRect follows the
		/// camera's viewport rect.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		// A plain perspective camera looking down its forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			float nx = 2 * position.x / Screen.width - 1, ny = 2 * position.y / Screen.height - 1;
			return new Ray(transform.position, transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1));
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy, maxEnergy, minEmission, maxEmission;
		public Vector3 localVelocity;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
		public Vector3 force;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name creates and keeps a new state here, unlike Unity, which returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>
		/// Play always returns true, and none of these three plays, stops or rewinds anything,
		/// unlike in Unity.
		/// </summary>
		public bool Play() { return true; }
		public void Stop() { }
		public void Rewind() { }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		Material ownMaterial;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
		public static float fogDensity = 0.01f;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
