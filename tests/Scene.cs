using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine, PlayerPrefs and several game classes keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, with the engine's and the game's static state cleared.</summary>
public abstract class Scene {
	protected Scene() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		AudioListener.volume = 1;
		foreach (FieldInfo f in typeof(MyAdsManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(f => !f.IsLiteral && f.FieldType != typeof(string)))
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		foreach (FieldInfo f in typeof(ConfigChar).GetFields())
			f.SetValue(null, 0);
		BannerView.made.Clear();
		InterstitialAd.made.Clear();
		AnimationController.coutFeed = 0;
		ThinkController.index = -1;
	}

	/// <summary>An object that can be tapped and shows a sprite.</summary>
	protected static GameObject Ob(string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		g.AddComponent<Collider2D>();
		g.AddComponent<SpriteRenderer>();
		if (parent != null)
			g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	protected static T Make<T>(string name, GameObject parent = null) where T : Component, new() {
		return Ob(name, parent).AddComponent<T>();
	}

	protected static AudioSource Audio(Component c, float length = 1) {
		AudioSource a = c.gameObject.AddComponent<AudioSource>();
		a.clip = new AudioClip { length = length };
		return a;
	}

	protected static Sprite[] Sprites(int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite("sprite" + i)).ToArray();
	}

	protected static void Send(Component c, string message) {
		c.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	protected static Sprite SpriteOf(Component c) {
		return c.GetComponent<SpriteRenderer>().sprite;
	}

	protected static Collider2D[] ChildColliders(Component c) {
		return Enumerable.Range(0, c.transform.childCount).Select(i => c.transform.GetChild(i).gameObject.collider2D).ToArray();
	}

	/// <summary>The image's id after each of that many taps on button.</summary>
	protected static int[] IdsAfterTaps(Component button, UseImageControl image, int taps) {
		return Enumerable.Range(0, taps).Select(i => { Engine.Tap(button.gameObject); return image.id; }).ToArray();
	}

	protected static int Count(string name) {
		return Engine.Objects.Count(g => g.name == name);
	}

	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.01f, expected + " != " + actual);
	}

	/// <summary>Serves texts[i] at /i on 127.0.0.1 and a free port; any other path answers 404. hits[i] counts the requests.</summary>
	protected static string Serve(int[] hits, params string[] texts) {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add(url);
		http.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext c = http.GetContext();
				int i;
				if (int.TryParse(c.Request.Url.AbsolutePath.Trim('/'), out i) && i < texts.Length) {
					Interlocked.Increment(ref hits[i]);
					c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(texts[i]));
				} else
					c.Response.StatusCode = 404;
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}
}
