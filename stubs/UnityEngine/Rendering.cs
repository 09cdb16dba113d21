// Stand-in for the engine's rendering classes: renderers, materials, textures, cameras, lights and particles hold the values set on them.
using System;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		Material ownMaterial;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material("Default-Material")); }
			set { ownMaterial = value; }
		}

		public bool isVisible { get { return enabled && gameObject.active; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);

		/// <summary>A material of that name (the host's placeholders).</summary>
		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") color = value;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		public void Apply() { }

		/// <summary>There is no frame buffer: the read pixels are black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f));
		}

		/// <summary>There is no renderer, so no image to encode.</summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		const float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		/// <summary>The first enabled camera tagged MainCamera, or else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>The ray from the camera through a screen point (pixels, origin at the bottom left), starting on the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2f * position.x / Screen.width - 1f) * tanHalf * aspect,
				(2f * position.y / Screen.height - 1f) * tanHalf, 1f);
			Vector3 direction = transform.TransformDirection(local);
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleEmitter : Component { }
}
