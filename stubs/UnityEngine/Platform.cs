// Stand-in for Unity (UnityEngine): prefs, application, input, camera, 2D hit tests, cursor and window.
// Written from the game's calls, not from Unity. The host sets the input through StandIn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Kept in a file, one "key<TAB>value" a line, written at each change.
	public static class PlayerPrefs
	{
		internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LoopPuzzle", "prefs.txt");
		static Dictionary<string, string> itsValues;

		static Dictionary<string, string> Values => itsValues ??= File.Exists(file) ?
			File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) :
			new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		/// <summary>
		/// Saves the whole file on every call, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Application
	{
		/// <summary>
		/// Fixed values, where Unity reports the project's version and whether it runs in the
		/// editor.
		/// </summary>
		public static string version => "1.0";
		public static bool isEditor => false;

		public static void Quit() => StandIn.quitting = true;
	}

	public static class Input
	{
		internal static int pressed = -1;

		public static Vector3 mousePosition { get; internal set; }
		public static Vector2 mouseScrollDelta { get; internal set; }

		/// <summary>
		/// Both read the same pressed value, which lasts only until EndFrame, so a held button
		/// counts as held for one frame; in Unity, GetMouseButton stays true for as long as the
		/// button is held.
		/// </summary>
		public static bool GetMouseButton(int theButton) => pressed == theButton;
		public static bool GetMouseButtonDown(int theButton) => pressed == theButton;

		internal static void EndFrame()
		{
			pressed = -1;
			mouseScrollDelta = Vector2.zero;
		}
	}

	// Orthographic, looking down the z axis.
	public class Camera : Behaviour
	{
		public static Camera main { get; private set; }
		public float orthographicSize = 5f;

		public Camera()
		{
			// The first camera made becomes main, where Unity picks an enabled camera tagged
			// MainCamera.
			main ??= this;
		}

		float Scale => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			transform.position + new Vector3((p.x - Screen.width / 2f) * Scale, (p.y - Screen.height / 2f) * Scale, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p) =>
			new Vector3((p.x - transform.position.x) / Scale + Screen.width / 2f, (p.y - transform.position.y) / Scale + Screen.height / 2f, p.z - transform.position.z);
	}

	public abstract class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		public Vector2 offset;

		protected Collider2D()
		{
			all.Add(this);
		}

		internal abstract bool Contains(float x, float y);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool Contains(float x, float y)
		{
			Vector3 aScale = transform.lossyScale, aCenter = transform.position;
			return Math.Abs(x - aCenter.x - offset.x * aScale.x) <= size.x * aScale.x / 2f &&
				Math.Abs(y - aCenter.y - offset.y * aScale.y) <= size.y * aScale.y / 2f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool Contains(float x, float y)
		{
			Vector3 aScale = transform.lossyScale, aCenter = transform.position;
			float dx = (x - aCenter.x) / aScale.x - offset.x, dy = (y - aCenter.y) / aScale.y - offset.y;
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public static class Physics2D
	{
		// The front-most (lowest z) enabled collider of an active object at the point.
		public static Collider2D OverlapPoint(Vector2 thePoint)
		{
			Collider2D aFront = null;
			foreach(var aCollider in Collider2D.all)
			{
				if(aCollider.enabled && aCollider && aCollider.Contains(thePoint.x, thePoint.y) && aCollider.gameObject.activeInHierarchy &&
					(aFront is null || aCollider.transform.position.z < aFront.transform.position.z))
				{
					aFront = aCollider;
				}
			}
			return aFront;
		}
	}

	public enum CursorMode { Auto }

	public static class Cursor
	{
		internal static Texture2D texture;

		public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode) => texture = theTexture;
	}

	public struct Resolution
	{
		public int width, height;
	}

	// The window; the display is 1920×1080.
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; private set; }
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

		public static void SetResolution(int width, int height, bool fullscreen) => Set(width, height, fullscreen);

		internal static void Set(int theWidth, int theHeight, bool theFullScreen)
		{
			(width, height, fullScreen) = (theWidth, theHeight, theFullScreen);
			Console.WriteLine($"window: {width}×{height}" + (fullScreen ? " full screen" : ""));
		}
	}
}
