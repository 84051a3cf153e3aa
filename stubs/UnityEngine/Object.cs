// Stand-in for Unity (UnityEngine): the object tree, scripts and their messages, coroutines.
// Written from the game's calls, not from Unity; only the members the game and its host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name { get; set; } = "";
		internal bool destroyed;

		public static implicit operator bool(Object theObject) => !(theObject is null) && !theObject.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Destruction takes effect at once in this stub, and a destroyed GameObject is only
		/// flagged, its components and children untouched. Unity delays destruction until after the
		/// current Update loop and destroys the object together with its children.
		/// </summary>
		public static void Destroy(Object theObject)
		{
			if(theObject is Component aComponent)
			{
				aComponent.gameObject.components.Remove(aComponent);
			}
			theObject.destroyed = true;
		}

		// A deep copy of the tree: serialized fields copied, references inside the tree pointing at the copies.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var aMap = new Dictionary<Object, Object>();
			var aCopy = CopyTree(original as GameObject ?? (original as Component).gameObject, aMap);
			foreach(var aPair in aMap)
			{
				if(aPair.Key is Component && !(aPair.Key is Transform))
				{
					CopyFields(aPair.Key, aPair.Value, aMap);
				}
			}
			aCopy.transform.SetParent(parent);
			StandIn.Wake(aCopy);
			return (T)aMap[original];
		}

		static GameObject CopyTree(GameObject theSource, Dictionary<Object, Object> theMap)
		{
			var aCopy = new GameObject(theSource.name) { activeSelf = theSource.activeSelf };
			theMap[theSource] = aCopy;
			theMap[theSource.transform] = aCopy.transform;
			aCopy.transform.localPosition = theSource.transform.localPosition;
			aCopy.transform.localEulerAngles = theSource.transform.localEulerAngles;
			aCopy.transform.localScale = theSource.transform.localScale;
			foreach(var aComponent in theSource.components.Skip(1))
			{
				theMap[aComponent] = aCopy.Attach(aComponent.GetType());
			}
			foreach(var aChild in theSource.transform.children)
			{
				CopyTree(aChild.gameObject, theMap).transform.SetParent(aCopy.transform);
			}
			return aCopy;
		}

		static void CopyFields(object theSource, object theCopy, Dictionary<Object, Object> theMap)
		{
			object Map(object theValue)
			{
				if(theValue is Object[] aArray)
				{
					var aNew = (Object[])aArray.Clone();
					for(int o = 0; o < aNew.Length; ++o)
					{
						aNew[o] = (Object)Map(aNew[o]);
					}
					return aNew;
				}
				return theValue is Object aObject && theMap.TryGetValue(aObject, out var aCopy) ? aCopy : theValue;
			}
			for(var aType = theSource.GetType(); aType != typeof(Component); aType = aType.BaseType)
			{
				foreach(var aField in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!aField.IsDefined(typeof(NonSerializedAttribute)) && (aType.Assembly == typeof(Object).Assembly || aField.IsPublic || aField.IsDefined(typeof(SerializeField))))
					{
						aField.SetValue(theCopy, Map(aField.GetValue(theSource)));
					}
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string theName)
		{
			name = theName;
			transform = (Transform)Attach(typeof(Transform));
		}

		internal Component Attach(Type theType)
		{
			var aComponent = (Component)Activator.CreateInstance(theType);
			aComponent.gameObject = this;
			components.Add(aComponent);
			return aComponent;
		}

		public T AddComponent<T>() where T : Component
		{
			var aComponent = Attach(typeof(T));
			if(activeInHierarchy)
			{
				StandIn.Wake(this);
			}
			return (T)aComponent;
		}

		/// <summary>
		/// Activation here only sends Awake to scripts not yet awake; Unity also sends OnEnable and
		/// OnDisable when the active state changes.
		/// </summary>
		public void SetActive(bool theValue)
		{
			activeSelf = theValue;
			StandIn.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool theInactiveToo) =>
			!theInactiveToo && !activeInHierarchy ? new T[0] :
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(theInactiveToo))).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool theInactiveToo) => gameObject.GetComponentsInChildren<T>(theInactiveToo);
	}

	// No rotation in the world position: the game turns only sprites, never colliders.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public int childCount => children.Count;

		public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			get
			{
				var aPosition = localPosition;
				for(var aTransform = parent; !(aTransform is null); aTransform = aTransform.parent)
				{
					aPosition = aTransform.localPosition + Vector3.Scale(aTransform.localScale, aPosition);
				}
				return aPosition;
			}
		}

		public Transform GetChild(int theIndex) => children[theIndex];
		/// <summary>
		/// Matches direct children by name only, whereas Unity's Transform.Find also follows a path
		/// such as a/b.
		/// </summary>
		public Transform Find(string theName) => children.FirstOrDefault(c => c.gameObject.name == theName);

		/// <summary>
		/// Keeps the local position in this stub; Unity's one-argument SetParent keeps the world
		/// position instead, changing the local one.
		/// </summary>
		public void SetParent(Transform theParent)
		{
			parent?.children.Remove(this);
			parent = theParent;
			parent?.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled calls nothing here, whereas Unity sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public void StartCoroutine(IEnumerator theRoutine) => StandIn.Run(this, theRoutine);

		public void StartCoroutine(string theMethod) =>
			StartCoroutine((IEnumerator)GetType().GetMethod(theMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

		public void StopAllCoroutines() => StandIn.routines.RemoveAll(r => r.owner == this);

		public static void print(object theMessage) => Console.WriteLine(theMessage);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float delay)
		{
			seconds = delay;
		}
	}

	// Not Unity: the host's side of the player loop. Frame() runs one frame of game time.
	public static class StandIn
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal int frame;
			internal double wake;
		}

		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly List<MonoBehaviour> itsStarting = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> itsUpdating = new List<MonoBehaviour>();
		static int itsFrame;
		static double itsTime;

		public static bool quitting { get; internal set; }

		// Awake, for each script of a tree that is active in the hierarchy and not yet awake.
		internal static void Wake(GameObject theObject)
		{
			if(!theObject.activeInHierarchy)
			{
				return;
			}
			foreach(var aScript in theObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if(!aScript.awoken)
				{
					aScript.awoken = true;
					itsStarting.Add(aScript);
					Send(aScript, "Awake");
				}
			}
			foreach(var aChild in theObject.transform.children.ToArray())
			{
				Wake(aChild.gameObject);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> itsMessages = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Message(MonoBehaviour theScript, string theMessage)
		{
			var aKey = (theScript.GetType(), theMessage);
			if(!itsMessages.TryGetValue(aKey, out var aMethod))
			{
				itsMessages[aKey] = aMethod = aKey.Item1.GetMethod(theMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			return aMethod;
		}

		static object Send(MonoBehaviour theScript, string theMessage) => Message(theScript, theMessage)?.Invoke(theScript, null);

		static bool Live(MonoBehaviour theScript) => theScript && theScript.gameObject.activeInHierarchy;

		internal static void Run(MonoBehaviour theOwner, IEnumerator theBody)
		{
			var aRoutine = new Routine { owner = theOwner, body = theBody };
			routines.Add(aRoutine);
			Step(aRoutine);
		}

		static void Step(Routine theRoutine)
		{
			if(theRoutine.body.MoveNext())
			{
				theRoutine.frame = itsFrame;
				theRoutine.wake = itsTime + ((theRoutine.body.Current as WaitForSeconds)?.seconds ?? 0f) - 1e-6;
			}
			else
			{
				routines.Remove(theRoutine);
			}
		}

		public static void Frame(float theDeltaTime)
		{
			itsFrame++;
			itsTime += theDeltaTime;
			Time.deltaTime = theDeltaTime;
			foreach(var aScript in itsStarting.ToArray())
			{
				if(Live(aScript) && aScript.enabled)
				{
					aScript.started = true;
					if(Message(aScript, "Update") != null)
					{
						itsUpdating.Add(aScript);
					}
					if(Send(aScript, "Start") is IEnumerator aBody)
					{
						aScript.StartCoroutine(aBody);
					}
				}
			}
			itsStarting.RemoveAll(s => !s || s.started);
			itsUpdating.RemoveAll(s => !s);
			foreach(var aScript in itsUpdating.ToArray())
			{
				if(Live(aScript) && aScript.enabled)
				{
					Send(aScript, "Update");
				}
			}
			routines.RemoveAll(r => !Live(r.owner));
			foreach(var aRoutine in routines.ToArray())
			{
				if(routines.Contains(aRoutine) && aRoutine.frame < itsFrame && aRoutine.wake <= itsTime)
				{
					Step(aRoutine);
				}
			}
			Input.EndFrame();
		}

		// The mouse: moved to a window pixel, a button pressed and released in the next frame, the wheel turned.
		public static void Mouse(float x, float y, int theButton = -1, float theWheel = 0f)
		{
			Input.mousePosition = new Vector3(x, y, 0f);
			Input.pressed = theButton;
			Input.mouseScrollDelta = new Vector2(0f, theWheel);
		}

		// The window's border dragged by the user.
		public static void Resize(int theWidth, int theHeight) => Screen.Set(theWidth, theHeight, false);

		public static string prefsFile { get => PlayerPrefs.file; set => PlayerPrefs.file = value; }
		public static Texture2D cursor => Cursor.texture;
	}
}
