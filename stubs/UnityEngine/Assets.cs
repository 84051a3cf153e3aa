// Stand-in for Unity (UnityEngine): textures, sprites and sound. The art the scene would hold is a blank
// placeholder; the speaker is a device, so the AudioSource prints each sound it plays or stops.
// Written from the game's calls, not from Unity.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 }

	public enum SpriteMeshType { FullRect }

	public class Texture2D : Object
	{
		Color32[] itsPixels;

		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
		{
			this.width = width;
			this.height = height;
			itsPixels = new Color32[width * height];
		}

		public Color32[] GetPixels32() => (Color32[])itsPixels.Clone();
		public void SetPixels32(Color32[] thePixels) => itsPixels = (Color32[])thePixels.Clone();
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) =>
			new Sprite { rect = rect };

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
			Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType);
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		static void Say(string theWhat, AudioClip theClip, float theVolume) =>
			Console.WriteLine($"sound: {theWhat} {theClip.name} volume {theVolume:0.00} listener {AudioListener.volume:0.000}");

		public void PlayOneShot(AudioClip theClip, float theVolume) => Say("play", theClip, theVolume);

		public void Play()
		{
			isPlaying = true;
			Say("play loop", clip, volume);
		}

		public void Stop()
		{
			isPlaying = false;
			Say("stop loop", clip, volume);
		}
	}
}
