// Does the engine's part for the Home screen: builds its objects as the scene holds them, runs
// frames, and reads "tap NAME" and "wait SECONDS" lines from standard input. After each line it
// prints what a player would see change.
// Usage: dotnet run --project example -- LINK_SERVER LINK_SERVER_FOR_END
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

static class Program {
	/// <summary>
	/// Every object Add has touched, in first-touch order, so Show can report each one; a destroyed
	/// entry stays in the list and compares equal to null through the Object == override, which
	/// Show prints as gone.
	/// </summary>
	static readonly List<GameObject> built = new List<GameObject>();

	static T Add<T>(string name, GameObject parent = null, bool collider = false) where T : Component, new() {
		// GameObject.Find sees only active objects, so repeated names such as LoadAdsApp gather
		// several components on one object; a name whose object is hidden would get a second
		// object.
		GameObject g = GameObject.Find(name) ?? new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		// Engine.Tap accepts only objects with an enabled Collider2D, so the buttons that must
		// take taps pass true.
		if (collider)
			g.AddComponent<Collider2D>();
		if (!built.Contains(g))
			built.Add(g);
		return g.AddComponent<T>();
	}

	static void Main(string[] args) {
		if (args.Length < 2) {
			Console.WriteLine("usage: dotnet run --project example -- LINK_SERVER LINK_SERVER_FOR_END");
			return;
		}
		Add<FullScreen>("Main Camera").gameObject.AddComponent<Camera>();
		LoadRemotePolicy policy = Add<LoadRemotePolicy>("LoadAdsApp");
		policy.LinkServer = args[0];
		policy.LinkServerForEnd = args[1];
		Add<TestConnect>("LoadAdsApp").link = args[0];
		Add<LoadXmlImage>("LoadAdsApp");
		Add<LoadAdsInApp>("LoadAdsApp");
		Add<MyAdsManager>("AdsManager");
		Add<SoundBackground>("SoundBackground").source = Add<AudioSource>("SoundBackground");
		Add<SpriteRenderer>("Sound", null, true);
		SoundController1 sound = Add<SoundController1>("Sound");
		sound.on = new Sprite("sound on");
		sound.off = new Sprite("sound off");
		Add<ButtonController>("Start", null, true).curentState = ButtonController.State.StartGame;
		Add<ButtonController>("MoreGame", null, true).curentState = ButtonController.State.MoreGame;
		RemoteControlPolicy privacy = Add<RemoteControlPolicy>("Privacy");
		privacy.PopUpPolicy_destroy = Add<SpriteRenderer>("PolicyPopup", privacy.gameObject).gameObject;
		privacy.PopUpPolicy2_dontDestroy = Add<SpriteRenderer>("PolicyPopup2", privacy.gameObject).gameObject;
		// The second popup starts hidden; BtPrivacy's OpenDialog points at it as the dialog to
		// open.
		privacy.PopUpPolicy2_dontDestroy.SetActive(false);
		privacy.BtPrivacy = Add<OpenDialog>("BtPrivacy", privacy.gameObject, true).gameObject;
		privacy.BtPrivacy.GetComponent<OpenDialog>().dialogOpen = privacy.PopUpPolicy2_dontDestroy;
		privacy.BtPrivacy.GetComponent<OpenDialog>().close = new GameObject[0];

		Dictionary<string, string> seen = new Dictionary<string, string>();
		// 0.5 s at 1/30 s a frame is 15 frames, so Awake and Start run on the active objects
		// before the first report.
		Engine.Run(0.5f);
		Show(seen);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splitting into at most two parts keeps a name with spaces whole: "tap Main Camera"
			// gives "tap" and "Main Camera".
			string[] word = line.Trim().Split(' ', 2);
			float seconds;
			if (word[0] == "tap" && word.Length == 2) {
				GameObject g = GameObject.Find(word[1]);
				if (g == null)
					Console.WriteLine("> no object named " + word[1] + " is on screen");
				else if (!Engine.Tap(g))
					Console.WriteLine("> " + word[1] + " does not take taps");
				// A frame runs even after a failed tap, so Update and due invokes can react before
				// the report.
				Engine.Frame();
			} else if (word[0] == "wait" && word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Engine.Run(seconds);
			} else {
				Console.WriteLine("> say \"tap NAME\" or \"wait SECONDS\"");
				// Skips Show, so a line that isn't understood prints no state.
				continue;
			}
			Show(seen);
		}
	}

	/// <summary>Prints each thing a player sees that differs from the last time.</summary>
	static void Show(Dictionary<string, string> seen) {
		Dictionary<string, string> now = new Dictionary<string, string>();
		// The name stays empty until LoadLevel, and empty is reported as the Home scene built
		// above.
		now["level loaded"] = Application.loadedLevelName == "" ? "Home" : Application.loadedLevelName;
		now["link opened"] = Application.openedURL ?? "none";
		// A key never set reads 0, so sound counts as on until some other value is stored.
		now["Sound setting"] = PlayerPrefs.GetInt("Sound") + (PlayerPrefs.GetInt("Sound") == 0 ? " (on)" : " (off)");
		// Only the newest BannerView counts; with none made the banner is hidden.
		now["banner"] = BannerView.made.Count > 0 && BannerView.made.Last().showing ? "shown" : "hidden";
		foreach (GameObject g in built)
			now[g.name] = g == null ? "gone" : g.activeInHierarchy ? "active" : "hidden";
		// On the first call seen is empty, so every entry is printed.
		List<string> changed = now.Where(p => !seen.ContainsKey(p.Key) || seen[p.Key] != p.Value).Select(p => p.Key + ": " + p.Value).ToList();
		Console.WriteLine(changed.Count == 0 ? "(nothing changed)" : string.Join("\n", changed));
		foreach (KeyValuePair<string, string> p in now)
			seen[p.Key] = p.Value;
	}
}
