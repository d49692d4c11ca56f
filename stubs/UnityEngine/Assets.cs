// Stand-in for the Unity engine's assets and media: materials, textures (a simple encoding of their own, not JPEG), sprites, sound, particles, renderers, camera.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Width and height, as LoadImage reads them back.</summary>
		public byte[] EncodeToJPG()
		{
			byte[] data = new byte[8];
			BitConverter.GetBytes(width).CopyTo(data, 0);
			BitConverter.GetBytes(height).CopyTo(data, 4);
			return data;
		}
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 8)
				return false;
			width = BitConverter.ToInt32(data, 0);
			height = BitConverter.ToInt32(data, 4);
			return true;
		}
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing: isPlaying holds until the clip's length has run, or while it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool loop;
		bool playing;
		float startedAt;
		public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); } }
		public void Play() { playing = true; startedAt = Time.unscaledTime; }
		public void Stop() { playing = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		/// <summary>No projection here: the screen point is the world point.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
