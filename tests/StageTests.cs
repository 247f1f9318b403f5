/*
 * Drives stage components through taps, SendMessage calls and Engine time. These are
 * AnimationController items, UseSubGameobject groups, NhatRacController pieces, ThinkController,
 * UseImageControl, and ButtonController in its stage states. The tests then check the Animator
 * "state" integer, collider and active flags, positions and a written file. Scene clears
 * AnimationController.coutFeed and ThinkController.index before each test, so shared counts start
 * fresh.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Care and clean-up stages, the photo, hints and the end of a stage.</summary>
public class StageTests : Scene {
	/// <summary>
	/// Each item gets one child at local (1, 1, 0), which the tests reach as GetChild(0), and a
	/// separate top-level help object.
	/// </summary>
	static AnimationController Item(string name, GameObject parent, string mess) {
		AnimationController item = Make<AnimationController>(name, parent);
		item.gameObject.AddComponent<Animator>();
		item.gameObject.AddComponent<DrapController>();
		item.mess = mess;
		item.obHelp = Ob("help");
		Ob("inner", item.gameObject).transform.localPosition = new Vector3(1, 1, 0);
		return item;
	}

	/// <summary>
	/// Reads the integer the controller sets on its Animator. In these tests, 0 is the value before
	/// use and after a reset.
	/// </summary>
	static int State(Component c) {
		return c.GetComponent<Animator>().GetInteger("state");
	}

	[Fact]
	public void FeedingCountsAcrossItemsAndTheGroupResets() {
		UseSubGameobject group = Make<UseSubGameobject>("group");
		group.checkDisable = true;
		GameObject next = Ob("next", null, false);
		AnimationController[] items = Enumerable.Range(0, 2).Select(i => Item("food", group.gameObject, "RunFeed")).ToArray();
		foreach (AnimationController item in items) {
			// Both items have coutF 2, and the count is kept in the static coutFeed. The first tap
			// (count 1) only locks that item. The second tap (count 2) opens next and resets
			// coutFeed to 0.
			item.coutF = 2;
			item.nextHelp = next;
		}
		Engine.Frame();
		Engine.Tap(items[0].gameObject);
		Assert.Equal(1, State(items[0]));
		Assert.False(items[0].collider2D.enabled || items[0].obHelp.activeSelf || next.activeSelf);
		Engine.Tap(items[1].gameObject);
		Assert.True(next.activeSelf);
		Assert.Equal(0, AnimationController.coutFeed);

		// With RunXP, one tap disables the collider of every child of the group until EnableBox
		// turns them back on. The state ends at 0.
		items[0].mess = "RunXP";
		items[0].collider2D.enabled = true;
		Engine.Tap(items[0].gameObject);
		Assert.All(ChildColliders(group), c => Assert.False(c.enabled));
		items[0].EnableBox();
		Assert.All(ChildColliders(group), c => Assert.True(c.enabled));
		Assert.Equal(0, State(items[0]));

		// SaveAllPos stores each child's world position in its DrapController, which is (4, 0, 0)
		// with the group moved. MoveBegin brings the group back to the origin within 1.5 s.
		group.transform.position = new Vector3(4, 0, 0);
		Send(group, "SaveAllPos");
		Near(new Vector3(4, 0, 0), items[1].GetComponent<DrapController>().savePos);
		group.MoveBegin();
		Engine.Run(1.5f);
		Near(Vector3.zero, group.transform.position);
		// Deactivating the group resets its items. The child moved to (3, 3, 0) goes to local
		// zero, not to the (1, 1, 0) it was built with, and the state and collider are restored.
		Engine.Tap(items[1].gameObject);
		items[1].transform.GetChild(0).localPosition = new Vector3(3, 3, 0);
		group.gameObject.SetActive(false);
		Near(Vector3.zero, items[1].transform.GetChild(0).localPosition);
		Assert.Equal(0, State(items[1]));
		Assert.True(items[1].collider2D.enabled);
	}

	[Fact]
	public void TheTrungGroupRearmsOnlyFullSizeParts() {
		UseSubGameobject trung = Make<UseSubGameobject>("trung");
		trung.gameObject.tag = "Trung";
		trung.obHelp = Ob("help");
		// The shell is scaled to 0.4. Only the full-size egg gets its collider back 1.5 s after
		// the tap.
		trung.subs = new[] { Item("egg", null, "PlayAniParent").gameObject, Item("shell", null, "PlayAniParent").gameObject };
		trung.subs[1].transform.localScale = new Vector3(0.4f, 0.4f, 1);
		AnimationController egg = trung.subs[0].GetComponent<AnimationController>();
		// With state 2 and coutF 1, a single tap completes the egg. It opens nextHelp, spawns one
		// copy of effect, and hides help and every part's collider.
		egg.state = 2;
		egg.coutF = 1;
		egg.nextHelp = Ob("next", null, false);
		egg.effect = Ob("effect");
		Engine.Frame();
		Engine.Tap(egg.gameObject);
		Assert.False(trung.obHelp.activeSelf || egg.collider2D.enabled || trung.subs[1].collider2D.enabled);
		Assert.Equal(2, State(egg));
		Assert.True(egg.nextHelp.activeSelf);
		Assert.Equal(1, Count("effect(Clone)"));
		Engine.Run(1.5f);
		Assert.True(egg.collider2D.enabled);
		Assert.False(trung.subs[1].collider2D.enabled);
	}

	[Fact]
	public void OnlyTheWishedItemPlaysAndTheTapWaterTurns() {
		AnimationController cafe = Item("cafe", null, "RunCafe");
		cafe.state = 3;
		cafe.obUse = Ob("cup");
		cafe.obHelp.AddComponent<PlaySoundController>().source = Audio(cafe.obHelp.transform);
		AnimationController fruit = Item("fruit", null, "RunHoaQua");
		// No item is wished yet, so tapping fruit only plays the shared help sound and leaves its
		// state at 0.
		fruit.obHelp = cafe.obHelp;
		Engine.Frame();
		Engine.Tap(fruit.gameObject);
		Assert.True(cafe.obHelp.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, State(fruit));
		cafe.think = true;
		Engine.Tap(cafe.gameObject);
		Assert.Equal(3, State(cafe));
		Assert.False(cafe.collider2D.enabled || cafe.obUse.activeSelf);

		UseSubGameobject bowl = Make<UseSubGameobject>("bowl");
		bowl.subs = new[] { cafe.gameObject, fruit.gameObject };
		AnimationController blender = Item("blender", null, "CheckHoaQua");
		blender.obUse = bowl.gameObject;
		blender.nextHelp = Ob("next", null, false);
		Engine.Frame();
		// FadeHoaQua clears the child alpha of cafe, the item already used above, and leaves fruit
		// at 1. The blender then needs two taps before nextHelp opens and the bowl hides.
		Send(blender, "FadeHoaQua");
		Assert.Equal(0, cafe.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1, fruit.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a);
		Engine.Tap(blender.gameObject);
		Assert.False(blender.nextHelp.activeSelf);
		Engine.Tap(blender.gameObject);
		Assert.True(blender.nextHelp.activeSelf);
		Assert.False(bowl.gameObject.activeSelf);
		// As MaySaySinhto, the tap locks the blender until IsHelp turns the collider and help back
		// on.
		blender.mess = "MaySaySinhto";
		blender.state = 4;
		Engine.Tap(blender.gameObject);
		Assert.Equal(4, State(blender));
		Assert.False(blender.collider2D.enabled || blender.obHelp.activeSelf);
		blender.IsHelp();
		Assert.True(blender.collider2D.enabled && blender.obHelp.activeSelf);

		AnimationController tap = Item("tap", null, "Voinuoc");
		tap.obUse = Ob("water");
		tap.nextHelp = Ob("next", null, false);
		Engine.Frame();
		Engine.Tap(tap.gameObject);
		// Each frame adds the forward change in z, wrapped into 0 to 360 so that passing 0 degrees
		// still counts. For example, 350 to 10 adds 20. The tap should turn 400 to 490 degrees in
		// 60 frames and 890 in 120, ending with the water's y scale at 0.
		float turned = 0;
		for (int i = 1; i <= 120; i++) {
			float z = tap.transform.rotation.eulerAngles.z;
			Engine.Frame();
			turned += (tap.transform.rotation.eulerAngles.z - z + 360) % 360;
			if (i == 60) {
				Assert.InRange(turned, 400, 490);
				Assert.False(tap.nextHelp.activeSelf);
			}
		}
		Assert.Equal(890, turned, 1);
		Assert.Equal(0, tap.obUse.transform.localScale.y, 3);
		Assert.True(tap.nextHelp.activeSelf);
		Send(tap, "Des");
		Assert.True(tap == null);
	}

	[Fact]
	public void AWishIsNeverTheLastOneAgain() {
		UseImageControl bubble = Make<UseImageControl>("bubble");
		bubble.sprite = Sprites(6);
		UseSubGameobject pick = Make<UseSubGameobject>("pick");
		AnimationController[] items = Enumerable.Range(0, 6).Select(i => Make<AnimationController>("item")).ToArray();
		pick.subs = items.Select(i => i.gameObject).ToArray();
		ThinkController think = Make<ThinkController>("think");
		think.objectPick = pick.gameObject;
		think.objectShow = bubble.gameObject;
		think.check = true;
		Engine.Frame();
		int last = -1;
		// Across 30 rounds, each MakeThink sets think on exactly one of the six items and shows
		// that item's id on the bubble. It never repeats the previous id, and the flags are
		// cleared first so only this round's pick counts.
		for (int n = 0; n < 30; n++) {
			foreach (AnimationController item in items)
				item.think = false;
			Send(think, "MakeThink");
			Assert.NotEqual(last, bubble.id);
			Assert.Equal(new[] { bubble.id }, Enumerable.Range(0, 6).Where(i => items[i].think));
			last = bubble.id;
		}
	}

	[Fact]
	public void TappedRubbishFliesOffAndHelpMovesOn() {
		UseSubGameobject rubbish = Make<UseSubGameobject>("rubbish");
		rubbish.obHelp = Ob("help");
		ButtonController next = Make<ButtonController>("next");
		rubbish.nextHelp = next.gameObject;
		NhatRacController[] pieces = Enumerable.Range(0, 2).Select(i => Make<NhatRacController>("piece", rubbish.gameObject)).ToArray();
		foreach (NhatRacController piece in pieces) {
			piece.endPoint = new Vector3(2, 0, 0);
			piece.y = 1;
			piece.time = 0.5f;
			piece.effect = Ob("effect");
			piece.parent = rubbish.gameObject;
		}
		pieces[1].transform.position = new Vector3(-3, 0, 0);
		rubbish.subs = pieces.Select(p => p.gameObject).ToArray();
		Engine.Frame();
		// The piece reaches endPoint in 0.5 s. It reaches (2, 2, 0), turned 180 degrees, after
		// another 0.5 s. By 1.5 s it is inactive, and an effect copy sits at (2, -1, 0).
		Engine.Tap(pieces[0].gameObject);
		Engine.Run(0.5f);
		Near(new Vector3(2, 0, 0), pieces[0].transform.position);
		Engine.Run(0.5f);
		Near(new Vector3(2, 2, 0), pieces[0].transform.position);
		Assert.Equal(180, pieces[0].transform.rotation.eulerAngles.z, 1);
		Engine.Run(0.5f);
		Assert.False(pieces[0].gameObject.activeSelf);
		Near(new Vector3(2, -1, 0), Engine.Objects.Single(g => g.name == "effect(Clone)").transform.position);
		// The help object moves to the remaining piece. Once that piece is collected, help hides
		// and the next button gets help set.
		Near(new Vector3(-3, 0, 0), rubbish.obHelp.transform.position);
		Engine.Tap(pieces[1].gameObject);
		Engine.Run(1.6f);
		Assert.False(rubbish.obHelp.activeSelf);
		Assert.True(next.help);

		NhatRacController wet = Make<NhatRacController>("wet");
		wet.water = true;
		wet.vot = Ob("vot");
		wet.gameObject.AddComponent<Animator>();
		Engine.Frame();
		Engine.Tap(wet.gameObject);
		// A water piece is placed under a fresh copy of vot. Chuot then sets its state to 1.
		Assert.Equal("vot(Clone)", wet.transform.parent.gameObject.name);
		Send(wet, "Chuot");
		Assert.Equal(1, State(wet));

		UseSubGameobject bin = Make<UseSubGameobject>("bin");
		Ob("lid", bin.gameObject);
		NhatRacController inside = Make<NhatRacController>("inside", bin.gameObject);
		inside.y = 1;
		Engine.Frame();
		Send(bin, "Votrac");
		// Votrac destroys the bin, but inside survives and rises to (0, 2, 0) within 0.5 s.
		Assert.True(bin == null && inside != null);
		Engine.Run(0.5f);
		Near(new Vector3(0, 2, 0), inside.transform.position);
	}

	[Fact]
	public void ThePhotoIsShownAndSavedAsAPngOfTheTexturesSize() {
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.backgroundColor = new Color(1, 0, 0);
		ButtonController capture = Make<ButtonController>("capture");
		capture.curentState = ButtonController.State.Capture;
		// The 8×6 texture sets the expected sizes: the captured sprite is 8 wide, and the PNG
		// header says 8 by 6.
		capture.rt = new RenderTexture(8, 6, 24);
		capture.obOpen = Ob("photo", null, false);
		capture.obOpen.AddComponent<ImageControl>();
		capture.source = Audio(capture);
		ButtonController save = Make<ButtonController>("save");
		save.curentState = ButtonController.State.Save;
		save.obClose = Ob("frame");
		save.obOpen = Ob("done", null, false);
		save.nextHelp = Ob("next", null, false);
		Engine.Frame();
		Engine.Tap(capture.gameObject);
		Assert.True(capture.obOpen.activeSelf);
		Assert.Equal(8, SpriteOf(capture.obOpen.transform).texture.width);
		// After capture, both the camera's target and the active render texture must be back to
		// null.
		Assert.True(camera.targetTexture == null && RenderTexture.active == null);

		Directory.CreateDirectory("/sdcard");
		DateTime before = DateTime.Now;
		Engine.Tap(save.gameObject);
		// The file name includes the save time, so the times both before and after the tap are
		// tried in case the second changes during the save.
		string path = new[] { before, DateTime.Now }.Select(t => "/sdcard/Crazy Girls Pool Party_" + t.ToString("HHmmssMMddyyyy") + ".png").First(File.Exists);
		byte[] png = File.ReadAllBytes(path);
		File.Delete(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		// In a PNG, bytes 16 to 23 hold the IHDR width and height as big-endian 32-bit numbers,
		// here 8 and 6.
		Assert.Equal(new byte[] { 0, 0, 0, 8, 0, 0, 0, 6 }, png.Skip(16).Take(8));
		Assert.False(save.obClose.activeSelf);
		Assert.True(save.obOpen.activeSelf && save.nextHelp.activeSelf);
	}

	[Fact]
	public void AHintPulsesTheButtonBetweenOneAndOneFifteen() {
		ButtonController hint = Make<ButtonController>("hint");
		hint.source = Audio(hint);
		hint.chose = true;
		Engine.Frame();
		Send(hint, "IsHelp");
		Assert.True(hint.source.isPlaying);
		// Over 90 frames, the pulse peaks at 1.15 to 1.17. After the first 30 frames, it comes
		// back to about 1.
		float[] scales = Enumerable.Range(0, 90).Select(i => { Engine.Frame(); return hint.transform.localScale.x; }).ToArray();
		Assert.InRange(scales.Max(), 1.15f, 1.17f);
		Assert.InRange(scales.Skip(30).Min(), 0.98f, 1.01f);
		Send(hint, "NotHelp");
		float now = hint.transform.localScale.x;
		Engine.Run(0.5f);
		// NotHelp freezes the scale where it is. Hovering plays the sound and sets 1.2; leaving
		// sets 1.
		Assert.Equal(now, hint.transform.localScale.x);
		hint.source.Stop();
		Send(hint, "OnMouseEnter");
		Assert.True(hint.source.isPlaying);
		Assert.Equal(1.2f, hint.transform.localScale.x);
		Send(hint, "OnMouseExit");
		Assert.Equal(1, hint.transform.localScale.x);
	}

	[Fact]
	public void StageButtonsSwapWhatIsShown() {
		// All three states swap obClose for obOpen, hide the button and show nextButton. Only
		// ShowOb also sets help on the next button.
		foreach (ButtonController.State state in new[] { ButtonController.State.NextState, ButtonController.State.BackState, ButtonController.State.ShowOb }) {
			ButtonController button = Make<ButtonController>("button");
			button.curentState = state;
			button.obClose = Ob("close");
			button.obOpen = Ob("open", null, false);
			button.nextButton = Make<ButtonController>("nextButton").gameObject;
			Engine.Frame();
			Engine.Tap(button.gameObject);
			Assert.False(button.obClose.activeSelf || button.gameObject.activeSelf);
			Assert.True(button.obOpen.activeSelf && button.nextButton.activeSelf);
			Assert.Equal(state == ButtonController.State.ShowOb, button.nextButton.GetComponent<ButtonController>().help);
		}
		ButtonController next = Make<ButtonController>("nextImage");
		next.curentState = ButtonController.State.UseNextImage;
		next.level = 3;
		UseImageControl image = Make<UseImageControl>("image");
		image.sprite = Sprites(3);
		next.obOpen = image.gameObject;
		Engine.Frame();
		// With three sprites, the id steps 0, 1, 2 and wraps back to 0.
		Assert.Equal(new[] { 0, 1, 2, 0 }, IdsAfterTaps(next, image, 4));
	}

	[Fact]
	public void EndGameMovesTheCakeThenShowsTheNextButton() {
		GameObject cake = Ob("cake");
		cake.tag = "Banh";
		cake.transform.position = new Vector3(3, 3, 5);
		GameObject cam = Ob("cam", null, false);
		cam.tag = "Cam";
		ButtonController end = Make<ButtonController>("end");
		end.curentState = ButtonController.State.EndGame;
		end.source = Audio(end);
		end.obClose = Ob("close");
		end.obOpen = Ob("open", null, false);
		end.nextButton = Ob("next", null, false);
		Engine.Frame();
		Engine.Tap(end.gameObject);
		// The tap hides the renderer and collider instead of deactivating the button, so the
		// button can keep running.
		Assert.False(end.renderer.enabled || end.collider2D.enabled || end.obClose.activeSelf);
		Assert.True(end.obOpen.activeSelf && end.source.isPlaying);
		Engine.Run(1);
		Assert.False(end.nextButton.activeSelf);
		Engine.Run(1);
		// After 2 s, the "Banh" cake sits at (-0.11, -0.94) with its z of 5 kept. The next button
		// and the "Cam" object are shown only then.
		Near(new Vector3(-0.11f, -0.94f, 5), cake.transform.position);
		Assert.True(end.nextButton.activeSelf && cam.activeSelf);
	}
}
