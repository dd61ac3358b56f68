// The hero chooser and the scratch card.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		/// <summary>
		/// builds the hero chooser and the scratch card popups: it moves the parts that
		/// popup&lt;T&gt; returns and adds the children each screen needs with Blank.child.
		/// </summary>
		static void heroScreens()
		{
			// moves a component in x and y but keeps its z, so the depth it already has stays; for
			// example, at(text, 0, 4.4f) on a text at z 0.05 gives (0, 4.4, 0.05).
			Action<Component, float, float> at = (c, x, y) => c.transform.localPosition = new Vector3(x, y, c.transform.localPosition.z);
			// puts c under parent at (x, y, -0.01) in the parent's space, one hundredth nearer
			// than the parent on z, so it is drawn in front of it.
			Action<Component, Component, float, float> under = (c, parent, x, y) => { c.transform.parent = parent.transform; c.transform.localPosition = new Vector3(x, y, -0.01f); };
			// reuses the BoxCollider the object already has and adds one only when there is none,
			// so the sizes set later apply to one collider.
			Func<GameObject, BoxCollider> box = go => go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
			// parts of a button or an icon are seen, not tapped: only the button keeps a collider
			Action<GameObject> flat = go => { foreach (Collider c in go.GetComponentsInChildren<Collider>(true)) if (c.gameObject != go) UnityEngine.Object.DestroyImmediate(c); };

			// ---- the hero chooser: store buttons on top, the strip of icons and the big model of the
			// hero in the middle, its name, bonus, required level and unlock or select button below
			HeroChooserPopup chooser = popup<HeroChooserPopup>("chooseBugPopupPrefab");
			// the top row sits at y 4.4, with the title in the middle and close on the right; the
			// two store buttons are at y 3.6, one on each side.
			at(chooser.chooseHeroText, 0, 4.4f);
			at(chooser.closeButton.transform, 2.4f, 4.4f);
			at(chooser.cherriesButton.transform, -2.2f, 3.6f);
			at(chooser.melonsButton.transform, 2.2f, 3.6f);

			GameObject wrapper = chooser.wrapper;
			// without its own collider, the wrapper does not take taps meant for the icons and
			// buttons inside it.
			UnityEngine.Object.DestroyImmediate(wrapper.collider);
			at(wrapper.transform, 0, 0);
			// the big models come before the strip: they listen to the strip's first hero (its Start)
			string[] heroes = CharacterData.BUGS_IDS;
			// one idle animator per hero, at the same index as in BUGS_IDS.
			chooser.charAnims = new CharRandomIdleAnim[heroes.Length];
			for (int i = 0; i < heroes.Length; i++)
			{
				// every big model sits at the same point, one unit up, and starts with its model
				// inactive.
				GameObject big = Blank.child(wrapper, heroes[i] + "Model", new Vector3(0, 1f, 0), false);
				BigModelBehaviour bigModel = big.AddComponent<BigModelBehaviour>();
				bigModel.bugId = heroes[i];
				bigModel.bugObject = Blank.child(big, "model", Vector3.zero, false);
				bigModel.bugObject.AddComponent<MeshRenderer>();
				// the model gets the four idle clips before CharRandomIdleAnim is added to it,
				// with charId set to the same hero.
				animations(bigModel.bugObject, "idle", "idle1", "idle2", "idle3");
				// the same component is kept both in the chooser's array and on the big model.
				bigModel.animation = chooser.charAnims[i] = bigModel.bugObject.AddComponent<CharRandomIdleAnim>();
				bigModel.animation.charId = heroes[i];
				bigModel.bugObject.SetActive(false);
			}
			GameObject strip = Blank.child(wrapper, "slidingIcons", new Vector3(0, 2.6f, 0), false);
			SlidingIcons sliding = strip.AddComponent<SlidingIcons>();
			sliding.icons = new GameObject[heroes.Length];
			for (int i = 0; i < heroes.Length; i++)
			{
				// icon i sits at i * (iconSizeX + xOffset); with a size of 1 and an offset of 0.2,
				// the fourth icon (i = 3) is at x 3.6.
				GameObject icon = Blank.child(strip, heroes[i] + "Icon", new Vector3(i * (sliding.iconSizeX + sliding.xOffset), 0, 0), false);
				// a square collider as wide as the icon, so a tap anywhere on the icon hits it.
				icon.AddComponent<BoxCollider>().size = new Vector3(sliding.iconSizeX, sliding.iconSizeX, 0.05f);
				icon.AddComponent<MeshRenderer>();
				IconBehaviour behaviour = icon.AddComponent<IconBehaviour>();
				behaviour.bugId = heroes[i];
				// the check box sits in the icon's lower right corner, just in front of it.
				behaviour.checkBox = Blank.child(icon, "checkBox", new Vector3(0.35f, -0.35f, -0.01f), false);
				behaviour.checkBox.AddComponent<MeshRenderer>();
				sliding.icons[i] = icon;
			}

			at(chooser.charName, 0, -0.5f);
			at(chooser.bonusText, -1.2f, -1.2f);
			BonusGroup bonus = chooser.bonusGroup;
			// the group's own collider is removed; flat below removes those of its children.
			UnityEngine.Object.DestroyImmediate(bonus.collider);
			at(bonus, 0.4f, -1.2f);
			bonus.yOffset = 0.5f;
			// both icons sit at the group's origin, and each text is placed 0.5 to the right of
			// its icon and moves with it.
			at(bonus.magnetIcon.transform, 0, 0);
			at(bonus.flashIcon.transform, 0, 0);
			under(bonus.magnetBonusText, bonus.magnetIcon.transform, 0.5f, 0);
			under(bonus.flashBonusText, bonus.flashIcon.transform, 0.5f, 0);
			flat(bonus.gameObject);
			at(chooser.levelRequired, 0, -2.1f);
			UnlockButton unlock = chooser.unlockButton;
			at(unlock, 0, -2.9f);
			// the cherry and melon icons share one spot left of the price, and the price sits 0.2
			// to the right.
			under(unlock.cherryIcon.transform, unlock, -0.3f, 0);
			under(unlock.melonIcon.transform, unlock, -0.3f, 0);
			under(unlock.priceText, unlock, 0.2f, 0);
			// after this, a tap on an icon or on the price lands on the unlock button itself.
			flat(unlock.gameObject);
			// the select button takes the same spot as the unlock button.
			at(chooser.selectHeroButton.transform, 0, -2.9f);
			// the background is only drawn: it loses its collider, gets a renderer and is placed
			// at the button's centre.
			UnityEngine.Object.DestroyImmediate(chooser.selectHeroBtnBg.collider);
			chooser.selectHeroBtnBg.AddComponent<MeshRenderer>();
			under(chooser.selectHeroBtnBg.transform, chooser.selectHeroButton.transform, 0, 0);
			under(chooser.selectHeroText, chooser.selectHeroButton.transform, 0, 0);
			// under put the text at -0.01, as deep as the background; -0.02 moves it in front of
			// the background.
			chooser.selectHeroText.transform.localPosition = new Vector3(0, 0, -0.02f);

			// the bottom row: upgrades (with the count of affordable ones) and goals, or from the summary home, try again, goals
			at(chooser.upgradesButton.transform, -2.2f, -4.3f);
			under(chooser.upgradesText, chooser.upgradesButton.transform, 0, -0.5f);
			at(chooser.upgradesCount.transform, -1.7f, -3.8f);
			// the count badge is not tapped: taps in its area go to what lies around it.
			UnityEngine.Object.DestroyImmediate(chooser.upgradesCount.collider);
			under(chooser.upgradesCountText, chooser.upgradesCount.transform, 0, 0);
			at(chooser.goalsButton.transform, 2.2f, -4.3f);
			at(chooser.homeButton.transform, -2.2f, -4.3f);
			at(chooser.tryAgainButton.transform, 0, -4.3f);
			under(chooser.tryAgainButtonLabel, chooser.tryAgainButton.transform, 0, -0.5f);
			at(chooser.endGameGoalsButton.transform, 2.2f, -4.3f);
			// home, try again and the summary's goals button share the row with upgrades and goals
			// (home takes the upgrades spot, and the goals button takes the goals spot), and they
			// start hidden.
			foreach (GameObject summaryButton in new[] { chooser.homeButton, chooser.tryAgainButton, chooser.endGameGoalsButton }) summaryButton.SetActive(false);

			// ---- the scratch card: a grid of scratch cells on the card, the cards left, the buy button;
			// the dark cover lies over the card while no card is left
			ScratchPopup scratch = popup<ScratchPopup>("coinSurprisePrefab");
			GameObject scratchGo = scratch.gameObject;
			at(scratch.titleText, 0, 4.4f);
			at(scratch.backButton.transform, 2.4f, 4.4f);
			at(scratch.cardsCountText, 0, 3.6f);
			// the prefab's cell is destroyed and replaced by the cell that scratchCell builds.
			UnityEngine.Object.DestroyImmediate(scratch.objToInstantiate);
			scratch.objToInstantiate = scratchCell();
			// a 3 by 3 grid gives nine cells 1.5 apart; three spacings of 1.5 make 4.5, just under
			// the card's 4.6 collider.
			scratch.rows = scratch.columns = 3;
			scratch.xSpacing = scratch.ySpacing = 1.5f;
			scratch.zOffset = -0.05f;
			GameObject card = scratch.parentTransform.gameObject;
			card.name = "card";
			card.transform.localPosition = new Vector3(0, 0.4f, 0);
			BoxCollider cardBox = box(card);
			cardBox.size = new Vector3(4.6f, 4.6f, 0.05f);
			// the card's collider lies 0.1 behind the card, further back than the cells at zOffset
			// -0.05.
			cardBox.center = new Vector3(0, 0, 0.1f);
			// the dark cover lies 0.2 in front of the card, with a collider the size of the
			// card's, and starts off.
			scratch.cardDarkCollider.transform.localPosition = new Vector3(0, 0.4f, -0.2f);
			box(scratch.cardDarkCollider).size = new Vector3(4.6f, 4.6f, 0.05f);
			scratch.cardDarkCollider.SetActive(false);
			at(scratch.winParticles, 0, 0.4f);
			GameObject buy = Blank.child(scratchGo, "buyCardsButton", new Vector3(0, -3.6f, 0), true);
			ScratchBuyButton buyButton = buy.AddComponent<ScratchBuyButton>();
			buyButton.scratchPopup = scratchGo;
			// the button sells the CARDS_1 product, the same id the store leaves out of its list.
			buyButton.id = ScratchData.CARDS_1;
			Blank.fill(buyButton);
			at(buyButton.cardsText, 0, 0.2f);
			at(buyButton.costTextBox, 0, -0.2f);
		}

		// one cell of the card: its possible items (each type once, and three kinds of nothing) under a
		// front whose texture the finger clears
		static GameObject scratchCell()
		{
			// the cell has no parent here; its parts are built once and handed to the popup as
			// objToInstantiate.
			GameObject cell = new GameObject("scratchCell");
			cell.layer = hud;
			ScratchObject scratchObject = cell.AddComponent<ScratchObject>();
			// items and ids are matched by index: cherry is CHERRY, turbo is LIGHTNING, melon is
			// MELON, and leaf, stone and shell are USELESS.
			var items = new[] { SCRATCH_TYPE.CHERRY, SCRATCH_TYPE.LIGHTNING, SCRATCH_TYPE.MELON, SCRATCH_TYPE.USELESS, SCRATCH_TYPE.USELESS, SCRATCH_TYPE.USELESS };
			string[] ids = { "cherry", "turbo", "melon", "leaf", "stone", "shell" };
			scratchObject.scratchItems = new ScratchItem[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				// the items lie 0.02 behind the front, so the front covers them.
				GameObject item = Blank.child(cell, ids[i], new Vector3(0, 0, 0.02f), false);
				// each item gets a new unlit transparent material, named after its id.
				item.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { name = ids[i] };
				ScratchItem scratchItem = item.AddComponent<ScratchItem>();
				scratchItem.type = items[i];
				scratchItem.id = ids[i];
				scratchObject.scratchItems[i] = scratchItem;
				// every item starts hidden.
				item.SetActive(false);
			}
			GameObject front = Blank.child(cell, "front", Vector3.zero, false);
			front.tag = "front";
			// the front is drawn 1.3 times the cell's size in x and y.
			front.transform.localScale = new Vector3(1.3f, 1.3f, 1);
			front.AddComponent<MeshCollider>();
			Material cover = new Material(Shader.Find("Unlit/Transparent")) { name = "front" };
			// each call makes its own material and a new 256 by 256 texture, so clearing one
			// cell's front leaves the other cells' fronts as they were.
			cover.mainTexture = new Texture2D(256, 256) { name = "scratchCover" };
			front.AddComponent<MeshRenderer>().sharedMaterial = cover;
			front.AddComponent<TextureModify>();
			// the particles sit 0.05 in front of the cell.
			scratchObject.revealParticles = Blank.child(cell, "revealParticles", new Vector3(0, 0, -0.05f), false).AddComponent<ParticleSystem>();
			return cell;
		}
	}
}
