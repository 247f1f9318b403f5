/*
 * Tests the remote settings loader, the connection check, the privacy button and popups, the end
 * dialog and popup timing. They run against Scene.Serve, which answers /0, /1 and so on with fixed
 * texts, and 404 otherwise. The hits array counts requests per path, so the tests can check when
 * and how often each link is fetched. Each Engine.Run duration sets the moment at which results
 * are checked.
 */
using UnityEngine;
using Xunit;

/// <summary>Remote settings, connection and dialogs.</summary>
public class RemoteTests : Scene {
	/// <summary>
	/// The three components share one GameObject, so the values the policy loads can be read back
	/// from its siblings through GetComponent. The end link defaults to an empty string.
	/// </summary>
	static LoadRemotePolicy Policy(string name, string link, string linkForEnd = "") {
		GameObject app = new GameObject(name);
		app.AddComponent<LoadXmlImage>();
		app.AddComponent<LoadAdsInApp>();
		LoadRemotePolicy policy = app.AddComponent<LoadRemotePolicy>();
		policy.LinkServer = link;
		policy.LinkServerForEnd = linkForEnd;
		return policy;
	}

	[Fact]
	public void PolicyIsFetchedParsedAndHandedOnThenTheEndTextOnce() {
		int[] hits = new int[2];
		// Each text is a set of '|'-separated key=value pairs. As the assertions show, p and q set
		// the two switches; c, l and s set caseToUse, loadTime and showTime; ob and url go to
		// LoadXmlImage; inApp and inAppMax go to LoadAdsInApp.
		string url = Serve(hits, "p=on|q=off|c=7|l=9|s=4|inApp=1|inAppMax=5|ob=Banner|url=U", "inApp=2|inAppMax=6|ob=BannerEnd|url=UEnd");
		LoadRemotePolicy policy = Policy("LoadAdsApp", url + "0", url + "1");
		LoadXmlImage xml = policy.GetComponent<LoadXmlImage>();
		LoadAdsInApp inApp = policy.GetComponent<LoadAdsInApp>();
		Engine.Run(1);
		Assert.Equal(new[] { 7, 9, 4 }, new[] { policy.caseToUse, policy.loadTime, policy.showTime });
		Assert.Equal(LoadRemotePolicy.ParentsControl.On, policy.BtPrivacyShow);
		Assert.Equal(LoadRemotePolicy.PolicyControl.Off, policy.PolicyShow);
		Assert.Equal(new[] { "U", "Banner", "1", "5" }, new[] { xml.url, xml.objInstantiate, inApp.inApp, inApp.inAppMax });
		// The end link is not requested in the first second. It is fetched between 1 s and 3.5 s
		// and fills the *End fields. After 7 more seconds, each link has still been fetched
		// exactly once.
		Assert.Equal(0, hits[1]);
		Engine.Run(2.5f);
		Assert.Equal(new[] { "UEnd", "BannerEnd", "2", "6" }, new[] { xml.urlEnd, xml.objInstantiateEnd, inApp.inAppEnd, inApp.inAppMaxEnd });
		Engine.Run(7);
		Assert.Equal(new[] { 1, 1 }, hits);
		Application.LoadLevel("Man1");
		Assert.True(policy != null);
	}

	[Fact]
	public void OnlyOnMeansOnAndABadTextOrFailedRequestChangesNothing() {
		int[] hits = new int[2];
		// Text 0 writes "On" with a capital, and the capital leaves the privacy switch Off. Text 1
		// has a non-number for c, and none of its values are applied.
		string url = Serve(hits, "p=On|q=on|c=3|l=1|s=1|a=1|b=1|o=o|u=u", "p=on|q=off|c=x|l=1|s=1|a=1|b=1|o=o|u=u");
		LoadRemotePolicy capital = Policy("LoadAdsApp", url + "0");
		capital.BtPrivacyShow = LoadRemotePolicy.ParentsControl.On;
		capital.PolicyShow = LoadRemotePolicy.PolicyControl.Off;
		LoadRemotePolicy bad = Policy("bad", url + "1");
		// Path 9 lies past the two texts, so the server answers 404. This loader keeps its preset
		// switch and a caseToUse of 2.
		LoadRemotePolicy failed = Policy("failed", url + "9");
		failed.BtPrivacyShow = LoadRemotePolicy.ParentsControl.On;
		Engine.Run(0.5f);
		Assert.Equal(LoadRemotePolicy.ParentsControl.Off, capital.BtPrivacyShow);
		Assert.Equal(LoadRemotePolicy.PolicyControl.On, capital.PolicyShow);
		Assert.Equal(LoadRemotePolicy.ParentsControl.Off, bad.BtPrivacyShow);
		Assert.Equal(LoadRemotePolicy.PolicyControl.On, bad.PolicyShow);
		Assert.Equal(LoadRemotePolicy.ParentsControl.On, failed.BtPrivacyShow);
		Assert.Equal(2, failed.caseToUse);
	}

	[Fact]
	public void ConnectedOnceTheLinkAnswers() {
		// Path 0 answers "ok" and path 5 gets a 404. Only the object whose link answers becomes
		// Connected within 0.2 s.
		string url = Serve(new int[1], "ok");
		TestConnect good = new GameObject("LoadAdsApp").AddComponent<TestConnect>();
		good.link = url + "0";
		TestConnect bad = new GameObject("other").AddComponent<TestConnect>();
		bad.link = url + "5";
		Engine.Run(0.2f);
		Assert.True(good.Connected);
		Assert.False(bad.Connected);
		Assert.Equal(Application.internetReachability != NetworkReachability.NotReachable, good.InternetConnect());
	}

	[Fact]
	public void PrivacyButtonFollowsTheConnectionAndTheRemoteSwitch() {
		string url = Serve(new int[1], "ok");
		LoadRemotePolicy remote = Policy("LoadAdsApp", "");
		remote.BtPrivacyShow = LoadRemotePolicy.ParentsControl.On;
		remote.PolicyShow = LoadRemotePolicy.PolicyControl.Off;
		remote.gameObject.AddComponent<TestConnect>().link = url + "0";
		RemoteControlPolicy control = Make<RemoteControlPolicy>("Policy");
		control.BtPrivacy = Ob("BtPrivacy", null, false);
		control.PopUpPolicy_destroy = Ob("Popup");
		control.PopUpPolicy2_dontDestroy = Ob("Popup2", null, false);
		// Until the connection is confirmed, the privacy button stays hidden and the destroy popup
		// is turned off. After that, the button follows BtPrivacyShow one frame later.
		Engine.Frame();
		Assert.False(control.PopUpPolicy_destroy.activeSelf);
		Assert.False(control.BtPrivacy.activeSelf);
		Engine.Run(0.2f);
		Assert.True(control.BtPrivacy.activeSelf);
		remote.BtPrivacyShow = LoadRemotePolicy.ParentsControl.Off;
		Engine.Frame();
		Assert.False(control.BtPrivacy.activeSelf);
		Send(control, "ShowPopup");
		Assert.True(control.PopUpPolicy2_dontDestroy.activeSelf);
	}

	[Fact]
	public void DialogOpensClosesAndAtTheEndHidesTheBannerOnce() {
		Make<MyAdsManager>("Ads");
		// The first opening of the end dialog is expected to turn off EnableBanner on this
		// FullScreen.
		FullScreen screen = new GameObject("Main Camera").AddComponent<FullScreen>();
		TestConnect connect = new GameObject("LoadAdsApp").AddComponent<TestConnect>();
		OpenDialog dialog = Make<OpenDialog>("End");
		dialog.isEnd = true;
		dialog.dialogOpen = Ob("Dialog", null, false);
		dialog.close = new[] { Ob("a"), Ob("b") };
		dialog.menu1 = Ob("menu1", null, false);
		dialog.menu2 = Ob("menu2", null, false);
		Engine.Frame();
		MyAdsManager.ShowBanner();
		connect.Connected = true;
		Engine.Tap(dialog.gameObject);
		Assert.True(dialog.dialogOpen.activeSelf && dialog.menu1.activeSelf && dialog.menu2.activeSelf);
		Assert.False(dialog.close[0].activeSelf || dialog.close[1].activeSelf);
		Assert.False(GoogleMobileAds.Api.BannerView.made[0].showing);
		Assert.False(screen.EnableBanner);
		// The banner is shown again, and the next tap must leave it showing, because the hide
		// happens only once.
		MyAdsManager.ShowBanner();
		Engine.Tap(dialog.gameObject);
		Assert.True(GoogleMobileAds.Api.BannerView.made[0].showing);
	}

	[Fact]
	public void PopupShrinksAfterItsClipAndEffectsSortAndDie() {
		PopupController popup = Make<PopupController>("Popup");
		popup.source = Audio(popup, 1);
		popup.nen = Ob("nen", null, false);
		PopupController last = Make<PopupController>("Last");
		last.source = Audio(last, 2);
		last.endgame = true;
		SortingLayer effect = Make<SortingLayer>("effect");
		effect.IsSortLayer = effect.IsDestroy = true;
		effect.layer = 5;
		effect.timeLife = 0.5f;
		Engine.Frame();
		// The effect takes its sortingOrder from layer on the first frame. It is destroyed once
		// its 0.5 s timeLife has passed.
		Assert.Equal(5, effect.renderer.sortingOrder);
		Engine.Run(0.5f);
		Assert.True(effect == null);
		Engine.Run(1);
		Assert.True(popup.nen.activeSelf);
		Assert.InRange(popup.transform.localScale.x, 0.1f, 0.9f);
		Engine.Run(0.6f);
		Assert.False(popup.gameObject.activeSelf);
		// At 2.1 s no level has loaded yet. The endgame popup with the 2 s clip loads "Home" by
		// 3.7 s.
		Assert.Equal("", Application.loadedLevelName);
		Engine.Run(1.6f);
		Assert.Equal("Home", Application.loadedLevelName);
	}
}
