// Stand-in for Unity (UnityEngine): value types and the maths the game calls.
// Written from the game's calls, not from Unity.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>
		/// Any index other than 0 to 2 gives a, where Unity throws for indexes outside 0 to 3.
		/// </summary>
		public float this[int theIndex] => theIndex == 0 ? r : theIndex == 1 ? g : theIndex == 2 ? b : a;

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero => new Vector2(0f, 0f);

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Vector2Int
	{
		public int x, y;

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Any index but 0 gives y; Unity throws for indexes other than 0 and 1.
		/// </summary>
		public int this[int theIndex] => theIndex == 0 ? x : y;
		public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);
		public override bool Equals(object o) => o is Vector2Int b && this == b;
		public override int GetHashCode() => x * 65536 + y;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static int Clamp(int v, int min, int max) => Math.Clamp(v, min, max);
		public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
		public static int RoundToInt(float v) => (int)Math.Round(v);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Log(float f, float p) => MathF.Log(f, p);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random
	{
		static System.Random itsGenerator = new System.Random();

		public static void InitState(int theSeed) => itsGenerator = new System.Random(theSeed);
		public static float value => (float)itsGenerator.NextDouble();
		public static int Range(int min, int max) => min < max ? itsGenerator.Next(min, max) : min;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class ColorUtility
	{
		// "#RRGGBB" or "#RRGGBBAA".
		public static bool TryParseHtmlString(string theText, out Color theColor)
		{
			// Only the 7- and 9-character hex forms parse here; Unity also takes #RGB, #RGBA and
			// colour names such as red.
			theColor = default;
			if(theText.Length != 7 && theText.Length != 9 || theText[0] != '#' ||
				!uint.TryParse(theText.Substring(1), NumberStyles.HexNumber, null, out uint aValue))
			{
				return false;
			}
			if(theText.Length == 7)
			{
				aValue = aValue << 8 | 255;
			}
			theColor = new Color((aValue >> 24) / 255f, (aValue >> 16 & 255) / 255f, (aValue >> 8 & 255) / 255f, (aValue & 255) / 255f);
			return true;
		}

		public static string ToHtmlStringRGB(Color theColor) => Byte(theColor.r) + Byte(theColor.g) + Byte(theColor.b);

		static string Byte(float theValue) => ((int)Math.Round(Mathf.Clamp01(theValue) * 255f)).ToString("X2");
	}
}
