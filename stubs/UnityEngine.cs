// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, plus the
// engine's own part that makes them run (Engine: the frame loop, taps and contacts a host drives).
// It is not Unity: nothing is drawn, and a Camera only fills its target with its background colour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TextureFormat { ARGB32 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	/// <summary>Keeps its Euler angles within 0..360, as the engine reads them back: Euler(0, 0, 890) is 170 degrees.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) }; }
		static float Wrap(float degrees) { return (degrees % 360 + 360) % 360; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static readonly System.Random rnd = new System.Random();
		public static int Range(int min, int max) { return max > min ? rnd.Next(min, max) : min; }
	}

	/// <summary>In memory only; DeleteAll starts afresh.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Application {
		public static string loadedLevelName = "";
		/// <summary>The last link OpenURL opened.</summary>
		public static string openedURL;
		public static bool isEditor;
		public static void OpenURL(string url) { openedURL = url; }
		/// <summary>
		/// Any available network reports local-area reach; this stub has no carrier-data value,
		/// unlike Unity.
		/// </summary>
		public static NetworkReachability internetReachability {
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>Destroys every root object that DontDestroyOnLoad did not keep.</summary>
		public static void LoadLevel(string name) {
			// Unlike Unity, which builds the named scene's objects, this only records the name,
			// and the destruction happens before the call returns.
			loadedLevelName = name;
			foreach (GameObject g in Engine.objects.Where(o => o.transform.parent == null && !o.keep).ToList())
				Object.Destroy(g);
		}
	}

	public static class Resources {
		/// <summary>The scene's GameObjects of that type, inactive ones too; components are not listed.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.objects.Where(type.IsInstanceOfType).ToArray(); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Object {
		public string name;
		internal virtual bool dead { get { return false; } }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.dead; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static GameObject Instantiate(GameObject original) { return original.Clone(null); }
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject g = original.Clone(null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		/// <summary>Takes the object and its children out of the scene at once.</summary>
		public static void Destroy(Object obj) {
			GameObject g = obj as GameObject;
			// Destroying a component does nothing here, while Unity removes that component from
			// its object.
			if (g == null)
				return;
			g.transform.parent = null;
			// Unity defers destruction to the end of the frame; here OnDestroy runs before Destroy
			// returns.
			foreach (GameObject o in g.Tree().ToList()) {
				o.destroyed = true;
				Engine.objects.Remove(o);
				o.Send("OnDestroy", true);
			}
		}
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, destroyed;
		internal override bool dead { get { return destroyed; } }

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}
		T Attach<T>(T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			List<GameObject> was = Tree().Where(g => g.activeInHierarchy).ToList();
			// Only OnDisable is sent here; Unity also sends OnEnable to objects that this call
			// activates.
			active = value;
			foreach (GameObject g in was)
				if (!g.activeInHierarchy)
					g.Send("OnDisable", true);
		}

		/// <summary>Calls the method of that name, with no parameters, on each MonoBehaviour of an active object.</summary>
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (activeInHierarchy && !Send(methodName, false) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Send(string method, bool awokenOnly, params object[] args) {
			bool found = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				if (b.awoken || !awokenOnly)
					found |= b.Call(method, args);
			return found;
		}

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		/// <summary>A copy with its components' public fields and its children; Unity does not copy private state.</summary>
		internal GameObject Clone(Transform parent) {
			// The top copy is always active here, while Unity's Instantiate keeps the original's
			// active state.
			GameObject g = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = parent == null || active };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.rotation = transform.rotation;
			foreach (Component c in components.Where(c => !(c is Transform))) {
				Component n = g.Attach((Component)Activator.CreateInstance(c.GetType()));
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(n, f.GetValue(c));
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(g.transform);
			return g;
		}

		/// <summary>Active objects only, as in the engine.</summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool dead { get { return gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, options); }
	}

	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		internal Transform() { }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion rotation { get; set; }
		public Vector3 position {
			// Parent rotation and scale are ignored here: a world position is only the sum of
			// local offsets up the tree, whereas Unity applies each parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Calls a method of this name and parameter count, public or not; an exception is logged, as the engine does.</summary>
		internal bool Call(string method, params object[] args) {
			MethodInfo m = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null)
				return false;
			try {
				m.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invoked { behaviour = this, method = methodName, at = Engine.now + time, repeat = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.behaviour == this); }

		/// <summary>Runs to the first yield now; the rest resumes on later frames.</summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
			Engine.Step(Engine.routines.Last());
		}
	}

	public class Collider2D : Behaviour { }

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, whereas in Unity it turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Sprite(string name = null) { this.name = name; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class Texture : Object {
		public int width, height;
		internal Color[] pixels;
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>Copies the rectangle of the active render texture to (x, y) here.</summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
		}
		/// <summary>
		/// Empty here, since pixels live in a managed array; Unity uploads them to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
		public byte[] EncodeToPNG() {
			byte[] data = pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).Select(v => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255)).ToArray();
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class Camera : Behaviour {
		public Color backgroundColor;
		public RenderTexture targetTexture;
		/// <summary>Nothing is drawn: the target is filled with the background colour.</summary>
		public void Render() {
			if (targetTexture != null)
				Array.Fill(targetTexture.pixels, backgroundColor);
		}
	}

	/// <summary>A real HTTP GET, answered before the constructor returns; error is set when it fails.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text, error;
		public WWW(string url) {
			try {
				HttpResponseMessage answer = client.GetAsync(url).GetAwaiter().GetResult();
				text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!answer.IsSuccessStatusCode)
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
		}
	}

	/// <summary>
	/// The engine's part that a host (the example, the tests) drives: frames, taps on objects and
	/// contacts between them.
	/// </summary>
	public static class Engine {
		public const float frameTime = 1 / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invoked> invokes = new List<Invoked>();
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static double now;

		internal class Invoked {
			public MonoBehaviour behaviour;
			public string method;
			public double at;
			public float repeat;
		}

		static IEnumerable<MonoBehaviour> Live() {
			return objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.gameObject.activeInHierarchy);
		}

		/// <summary>Awake once for objects now active, Start once before the first Update, Update; then due invokes, coroutines and tweens.</summary>
		public static void Frame(float deltaTime = frameTime) {
			Time.deltaTime = deltaTime;
			now += deltaTime;
			foreach (MonoBehaviour b in Live().Where(b => !b.awoken)) {
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.enabled && !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.enabled))
				b.Call("Update");
			foreach (Invoked i in invokes.Where(i => i.at <= now).ToList()) {
				if (!invokes.Contains(i))
					continue;
				if (i.repeat < 0 || i.behaviour == null)
					invokes.Remove(i);
				else
					i.at += i.repeat;
				if (i.behaviour != null)
					i.behaviour.Call(i.method);
			}
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToList())
				Step(r);
			Holoville.HOTween.HOTween.Update(deltaTime);
		}

		internal static void Step(KeyValuePair<MonoBehaviour, IEnumerator> r) {
			bool more = false;
			try {
				// Each yield waits exactly one frame here, whatever it yields; Unity waits on a
				// yielded instruction such as a request or a delay.
				more = r.Key != null && r.Key.gameObject.activeInHierarchy && r.Value.MoveNext();
			} catch (Exception e) {
				Debug.Log(e);
			}
			if (!more)
				routines.Remove(r);
		}

		/// <summary>Frames of frameTime until that much time has passed.</summary>
		public static void Run(float seconds) {
			for (int i = 0; i < Math.Ceiling(seconds / frameTime - 0.001); i++)
				Frame();
		}

		/// <summary>A tap as the engine gives it: only on an active object whose Collider2D is enabled.</summary>
		public static bool Tap(GameObject g) {
			if (g == null || !g.activeInHierarchy || g.collider2D == null || !g.collider2D.enabled)
				return false;
			foreach (string m in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" })
				g.Send(m, false);
			return true;
		}

		/// <summary>Two objects touch: each gets OnTriggerEnter2D with the other's collider.</summary>
		public static void Touch(GameObject a, GameObject b) {
			a.Send("OnTriggerEnter2D", false, b.collider2D);
			b.Send("OnTriggerEnter2D", false, a.collider2D);
		}

		/// <summary>An empty scene, no pending calls or tweens.</summary>
		public static void Reset() {
			foreach (GameObject g in objects)
				g.keep = false;
			Application.LoadLevel("");
			invokes.Clear();
			routines.Clear();
			Holoville.HOTween.HOTween.Clear();
			Application.openedURL = null;
		}

		/// <summary>Every object in the scene now.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }
	}
}
