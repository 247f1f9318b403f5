/*
 * Drives the character choice and dress-up scripts through the stub engine. Each test builds its
 * objects on the Scene base and moves time with Engine.Frame or Engine.Run, which rounds up to
 * whole frames of 1/30 s, so 1.1 s means 33 frames. It then acts through taps, contacts or direct
 * messages and asserts on positions, scales, sprites, active flags and collider states. ConfigChar
 * and PlayerPrefs are static and outlast LoadLevel, so later steps rely on what earlier steps
 * stored there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Character choice and dress-up.</summary>
public class DressUpTests : Scene {
	[Fact]
	public void HelpPassesFromCardToCardAndTheChosenCardIsKept() {
		UseObject[] cards = new[] { "A", "B", "C" }.Select(n => Make<UseObject>(n)).ToArray();
		foreach (UseObject card in cards) {
			card.gameObject.AddComponent<Animator>();
			card.source = Audio(card);
		}
		cards[0].transform.position = new Vector3(1, 2, 0);
		cards[0].isStart = true;
		cards[0].nextHelp = cards[1].gameObject;
		cards[1].nextHelp = cards[2].gameObject;
		// With C's collider off, the check after this phase expects C never to grow, even though B
		// passes help to it.
		cards[2].collider2D.enabled = false;
		// 15 frames, enough for A, the start card, to grow; the next 1.2 s brings the total to 1.7
		// s, when help has moved on to B and A's sound has stopped.
		Engine.Run(0.5f);
		Assert.True(cards[0].transform.localScale.x > 1);
		Engine.Run(1.2f);
		Assert.True(cards[1].transform.localScale.x > 1);
		Assert.False(cards[0].source.isPlaying);
		Assert.True(cards[1].source.isPlaying);
		Engine.Run(1.5f);
		Assert.Equal(1, cards[2].transform.localScale.x);

		GameObject dialog = Ob("UiDialog");
		dialog.tag = "UiDialog";
		for (int i = 0; i < 3; i++)
			Ob("panel", dialog, false);
		cards[0].obOpen = Ob("open", null, false);
		cards[0].chosePos = new Vector3(0, -1, 0);
		// The null entry checks that ChoseChar copes with a gap in obClose.
		cards[0].obClose = new[] { cards[1].gameObject, cards[2].gameObject, null };
		cards[1].endPos = cards[2].endPos = new Vector3(9, 0, 0);
		cards[0].ChoseChar();
		Engine.Run(1.1f);
		Near(cards[0].chosePos, cards[0].transform.position);
		Assert.True(cards[0].obOpen.activeSelf);
		// The Object == override makes a destroyed object equal null, so this checks that B and C
		// were destroyed.
		Assert.True(cards[1] == null && cards[2] == null);
		Assert.True(dialog.transform.GetChild(2).gameObject.activeSelf);
		// The stub's LoadLevel destroys every root that DontDestroyOnLoad did not keep, so the
		// chosen card passes only if it was kept.
		Application.LoadLevel("Man1");
		Assert.True(cards[0] != null);

		cards[0].MoveToDefault();
		// Only x changes: y stays 2 from the position the card was given at the start.
		Near(new Vector3(-5, 2, 0), cards[0].transform.position);
		cards[0].MoveAction();
		Engine.Run(1.1f);
		Near(cards[0].chosePos, cards[0].transform.position);
		Assert.Equal(1, cards[0].GetComponent<Animator>().GetInteger("state"));
		cards[0].MoveDefault();
		Engine.Run(1.1f);
		Near(new Vector3(-5, 2, 0), cards[0].transform.position);
		Assert.Equal(0, cards[0].GetComponent<Animator>().GetInteger("state"));
	}

	[Fact]
	public void OnlyTheSavedCharacterStays() {
		// The card with index 1 is the one that should stay, and the other two are hidden.
		PlayerPrefs.SetInt("IndexChar", 1);
		AnimalShow[] animals = Enumerable.Range(0, 3).Select(i => Make<AnimalShow>("animal")).ToArray();
		for (int i = 0; i < 3; i++)
			animals[i].index = i;
		// One frame runs Awake and Start on all three.
		Engine.Frame();
		Assert.Equal(new[] { false, true, false }, animals.Select(a => a.gameObject.activeSelf));
	}

	[Fact]
	public void TapsChangeThePartsImage() {
		UseImageControl part = Make<UseImageControl>("part");
		part.sprite = Sprites(9);
		ButtonChangeImage button = Make<ButtonChangeImage>("button");
		button.obChange = part.gameObject;
		Engine.Frame();
		button.mess = "SetImage";
		button.maxIndex = 4;
		Engine.Tap(button.gameObject);
		Assert.Same(part.sprite[4], SpriteOf(part));
		// A second tap at once is refused because the button's collider is still off; after a
		// second it takes taps again.
		Assert.False(Engine.Tap(button.gameObject));
		Engine.Run(1);
		button.mess = "SetSprite";
		button.maxIndex = 5;
		Assert.True(Engine.Tap(button.gameObject));
		Assert.Same(part.sprite[5], SpriteOf(part));
		Assert.False(button.collider2D.enabled);
		Engine.Run(1);

		button.mess = "ChangeImage";
		button.maxIndex = 3;
		// Each tap steps the id by one and wraps past maxIndex - 1 back to 0, so with maxIndex 3
		// the ids run 1, 2, 0, 1.
		Assert.Equal(new[] { 1, 2, 0, 1 }, IdsAfterTaps(button, part, 4));
		button.mess = "Active";
		Engine.Tap(button.gameObject);
		Assert.True(part.gameObject.activeSelf);
		Engine.Tap(button.gameObject);
		Assert.False(part.gameObject.activeSelf);
		part.gameObject.SetActive(true);

		UseSubGameobject dirt = Make<UseSubGameobject>("dirt");
		dirt.obHelp = Ob("help", null, false);
		dirt.subs = new[] { Ob("spot") };
		// Phao is expected to reset the part to id 0, hide the button and show the help of the
		// effect object.
		button.mess = "Phao";
		button.effect = dirt.gameObject;
		Engine.Tap(button.gameObject);
		Assert.Equal(0, part.id);
		Assert.False(button.gameObject.activeSelf);
		Assert.True(dirt.obHelp.activeSelf);
	}

	[Fact]
	public void TapsChangeAGroup() {
		UseSubGameobject group = Make<UseSubGameobject>("group");
		UseImageControl[] parts = Enumerable.Range(0, 3).Select(i => Make<UseImageControl>("part", group.gameObject)).ToArray();
		foreach (UseImageControl part in parts)
			part.sprite = Sprites(4);
		group.subs = parts.Select(p => p.gameObject).ToArray();
		ButtonChangeImage button = Make<ButtonChangeImage>("button");
		button.obChange = group.gameObject;
		button.maxIndex = 3;
		Engine.Frame();
		button.mess = "ChangeImageAll";
		Engine.Tap(button.gameObject);
		// ChangeImageAll moves every part of the group to id 1 together.
		Assert.All(parts, p => Assert.Equal(1, p.id));
		button.mess = "ChangeCa";
		Engine.Tap(button.gameObject);
		// ChangeCa is expected to leave only the last part of the group active.
		Assert.Equal(new[] { false, false, true }, parts.Select(p => p.gameObject.activeSelf));
		button.mess = "SetChange";
		Engine.Tap(button.gameObject);
		// SetChange sets every part to maxIndex, here 3, and then turns off the button's collider.
		Assert.All(parts, p => Assert.Equal(3, p.id));
		Assert.False(button.collider2D.enabled);
	}

	[Fact]
	public void HairStepsStayInTheirRange() {
		UseImageControl hair = Make<UseImageControl>("hair");
		hair.sprite = Sprites(9);
		ButtonChangeImage style = Make<ButtonChangeImage>("style");
		style.obChange = hair.gameObject;
		Engine.Frame();
		style.mess = "ChangeKieuToc";
		style.maxIndex = 1;
		hair.Show(3);
		// With maxIndex 1, hair at 3 steps to 4 and then 5, and then stays at 5, the top of this
		// style's range.
		Assert.Equal(new[] { 4, 5, 5 }, IdsAfterTaps(style, hair, 3));
		style.maxIndex = -1;
		hair.Show(0);
		Engine.Tap(style.gameObject);
		// A negative maxIndex at id 0 is expected to leave the id at 0.
		Assert.Equal(0, hair.id);
		style.mess = "ChangeTocXoan";
		style.maxIndex = 3;
		hair.Show(2);
		// From 2, ChangeTocXoan moves in steps of 3 to 5 and then 8, and stays at 8, the last of
		// the nine sprites.
		Assert.Equal(new[] { 5, 8, 8 }, IdsAfterTaps(style, hair, 3));
	}

	[Fact]
	public void TheOutfitIsKeptForTheNextScene() {
		UseImageControl hair = Make<UseImageControl>("hair");
		hair.sprite = Sprites(6);
		hair.toc = hair.checkZ = true;
		Engine.Frame();
		hair.Show(4);
		Assert.Equal(4, ConfigChar.kieutoc);
		// checkZ puts a shown hair at z -3, and a hidden one (index -1, no sprite) at z -1.
		Assert.Equal(-3, hair.transform.localPosition.z);
		hair.Show(-1);
		Assert.Null(SpriteOf(hair));
		Assert.Equal(-1, hair.transform.localPosition.z);
		hair.Show(3);
		UseImageControl crown = Make<UseImageControl>("crown");
		crown.vuongmien = true;
		// Showing -1 on the crown stores an empty crown in ConfigChar for the next scene.
		crown.Show(-1);
		// The hair is destroyed here, but the static ConfigChar still holds index 3 for the part
		// with the toc flag.
		Application.LoadLevel("Man2");

		UseImageControl same = Make<UseImageControl>("hair");
		same.sprite = hair.sprite;
		same.toc = true;
		// Read by the part with checkFeed, which is expected to show sprite 2.
		PlayerPrefs.SetInt("IndexChar", 2);
		UseImageControl feed = Make<UseImageControl>("feed");
		feed.sprite = hair.sprite;
		feed.checkFeed = true;
		UseImageControl box = Make<UseImageControl>("box");
		box.sprite = hair.sprite;
		box.isBox = box.random = true;
		box.collider2D.enabled = false;
		UseImageControl bare = Make<UseImageControl>("crown");
		bare.sprite = hair.sprite;
		bare.vuongmien = true;
		bare.GetComponent<SpriteRenderer>().sprite = hair.sprite[0];
		Engine.Frame();
		// The crown starts empty because -1 was stored, although its sprite was set beforehand.
		Assert.Null(SpriteOf(bare));
		Assert.Same(hair.sprite[3], SpriteOf(same));
		Assert.Same(hair.sprite[2], SpriteOf(feed));
		Assert.Contains(SpriteOf(box), hair.sprite);
		// A random box is expected to pick one of the sprites and turn its collider back on.
		Assert.True(box.collider2D.enabled);

		box.SetIndex(5);
		Engine.Frame();
		Assert.Same(hair.sprite[5], SpriteOf(box));
		Send(box, "Hidden");
		Engine.Run(3.3f);
		// After Hidden, 3.3 s (99 frames) is expected to fade the box to about half alpha.
		Assert.InRange(box.GetComponent<SpriteRenderer>().color.a, 0.45f, 0.55f);
	}

	[Fact]
	public void DressUpButtonsCopyShowAndPassHelp() {
		UseSubGameobject group = Make<UseSubGameobject>("group");
		UseImageControl item = Make<UseImageControl>("item");
		item.sprite = Sprites(4);
		ButtonDressup create = Make<ButtonDressup>("create", group.gameObject);
		ButtonDressup multi = Make<ButtonDressup>("multi", group.gameObject);
		ButtonDressup show = Make<ButtonDressup>("show", group.gameObject);
		ButtonDressup showNext = Make<ButtonDressup>("showNext", group.gameObject);
		create.preItem = multi.preItem = item.gameObject;
		create.level = 2;
		multi.level = 3;
		multi.curentState = ButtonDressup.State.Multi;
		show.curentState = ButtonDressup.State.Show;
		showNext.curentState = ButtonDressup.State.ShowAndNext;
		show.preItem = Ob("shown", null, false);
		showNext.preItem = Ob("shownToo", null, false);
		foreach (ButtonDressup b in new[] { create, multi, show, showNext })
			b.obHelp = Ob("help");
		multi.obNext = Ob("next", null, false);
		showNext.obNext = Ob("nextToo", null, false);
		Engine.Frame();

		Engine.Tap(create.gameObject);
		Assert.False(create.obHelp.activeSelf);
		Assert.All(ChildColliders(group), c => Assert.False(c.enabled));
		GameObject copy = Engine.Objects.Single(g => g.name == "item(Clone)");
		// create has level 2, so its copy of item shows sprite 2.
		Assert.Same(item.sprite[2], SpriteOf(copy.transform));
		Engine.Run(2);
		// The group's colliders are off while a copy is made and are back on within 2 s.
		Assert.All(ChildColliders(group), c => Assert.True(c.enabled));

		Engine.Tap(multi.gameObject);
		Engine.Tap(multi.gameObject);
		// Multi makes a copy on every tap without turning off the group's colliders, and shows
		// obNext.
		Assert.Equal(2, Count("item(Clone)"));
		Assert.True(multi.obNext.activeSelf);
		Assert.False(multi.obHelp.activeSelf);
		Assert.All(ChildColliders(group), c => Assert.True(c.enabled));
		Engine.Run(1);
		Engine.Tap(multi.gameObject);
		Assert.Equal(3, Count("item(Clone)"));
		// After a second, a third tap still copies; multi's level 3 gives the newest copy sprite
		// 3.
		Assert.Same(item.sprite[3], SpriteOf(Engine.Objects.Last(g => g.name == "item(Clone)").transform));

		Engine.Tap(show.gameObject);
		Assert.True(show.preItem.activeSelf);
		Assert.False(show.obHelp.activeSelf || show.collider2D.enabled);
		Engine.Tap(showNext.gameObject);
		Assert.True(showNext.preItem.activeSelf && showNext.obNext.activeSelf);
		// ShowAndNext shows both objects and then hides the button itself.
		Assert.False(showNext.gameObject.activeSelf);
		Send(show, "IsHelp");
		Assert.True(show.obHelp.activeSelf && show.collider2D.enabled);
		Send(create, "OnMouseEnter");
		// Entering scales the button to 1.2; with noScale set, a later enter leaves it at 1.
		Assert.Equal(1.2f, create.transform.localScale.x);
		create.noScale = true;
		Send(create, "OnMouseExit");
		Send(create, "OnMouseEnter");
		Assert.Equal(1, create.transform.localScale.x);
	}

	[Fact]
	public void APartDroppedOnItsSlotTakesItsPlaceAndFollowsTheDressRule() {
		SoundList sounds = Make<SoundList>("sounds");
		sounds.gameObject.tag = "RandomSound";
		sounds.clips = new[] { new AudioClip() };
		Audio(sounds);
		UseImageControl top = Make<UseImageControl>("top");
		UseImageControl pants = Make<UseImageControl>("pants");
		UseImageControl dress = Make<UseImageControl>("dress");
		top.gameObject.tag = "ao";
		pants.gameObject.tag = "quan";
		dress.gameObject.tag = "vay";
		foreach (UseImageControl part in new[] { top, pants, dress }) {
			part.effect = Ob("effect");
			Ob("shadow", part.gameObject);
		}
		GameObject body = Ob("body");
		body.transform.position = new Vector3(1, 1, 0);
		GameObject slot = Ob("slot", body);
		slot.tag = "vay";
		slot.transform.position = new Vector3(2, 3, 0);
		GameObject wrong = Ob("wrong");
		wrong.tag = "ao";
		Engine.Frame();
		// Each Touch sends OnTriggerEnter2D both ways; the dress meets its matching slot and an
		// object tagged for tops.
		Engine.Touch(dress.gameObject, slot);
		Engine.Touch(dress.gameObject, wrong);
		Send(dress, "EndMove");
		Near(new Vector3(2, 3, 0), dress.transform.position);
		// On EndMove the dress snaps to the slot's world position (2, 3, 0), moves under the body
		// and destroys the slot, while the object with the other tag stays.
		Assert.Same(body.transform, dress.transform.parent);
		Assert.True(slot == null);
		Assert.True(wrong != null);
		// The dress's shadow child is expected to be gone once it is placed.
		Assert.Equal(0, dress.transform.childCount);
		Assert.Equal(1, Count("effect(Clone)"));
		// Putting on the dress hides the top and pants renderers.
		Assert.False(top.renderer.enabled || pants.renderer.enabled);

		Send(pants, "EndMove");
		Assert.True(top.renderer.enabled && pants.renderer.enabled);
		// Ending a move of the pants is expected to show the top and pants again and hide the
		// dress.
		Assert.False(dress.renderer.enabled);

		Engine.Touch(top.gameObject, wrong);
		Send(top, "EndTrigger");
		// The top's tag matches this object's, so EndTrigger consumes it and adds two more effect
		// copies, three in all.
		Assert.True(wrong == null);
		Assert.Equal(3, Count("effect(Clone)"));
	}
}
