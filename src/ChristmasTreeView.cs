/*
 * Animates a Christmas tree entity and its present boxes in response to the tree's events. Items
 * granted by a collection are held back through the player's effect delay and pooled in
 * currentStack while loot boxes are open. Once the last loot box closes, PlayCollectAnimation
 * splits the pool across the present boxes, and each box releases its own share as it opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

public class ChristmasTreeView : MonoBehaviour, IEntityView
{
	/// <summary>
	/// One visual stage of the tree. GetLevelInfo scans Images from the end, so the entries need
	/// ascending TreeLevel order.
	/// </summary>
	[System.Serializable]
	public class LevelImage
	{
		public int TreeLevel;
		public StringHashed StayAnim;
		public StringHashed CompleteAnim;
		public StringHashed HappyAnim;
	}

	public Animator TreeAnim;
	[NonSerialized]
	public EntityChristmasTree Tree;

	public ChristmasTreePresent[] Presents;
	public LevelImage[] Images = new LevelImage[1];

	public ParticleSystem[] LevelUpEffects;

	private int treeLevelVisual;
	private Coroutine treeRoutine;
	private Coroutine presentRoutine;
	private PlayerItems.EffectStack currentStack;

	/// <summary>
	/// Boxes start hidden; UpdateReward shows them once a reward is ready.
	/// </summary>
	void Awake () {
		foreach (var present in Presents) {
			present.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// When the entity is not a christmas tree, nothing is subscribed and Tree stays null, which
	/// OnDestroy checks for.
	/// </summary>
	public void Init (EntityBase _base, EntityData _data) {
		Tree = _base as EntityChristmasTree;
		if (Tree == null)
			return;

		Tree.OnRewardReady += UpdateReward;
		Tree.OnBeforeRewardCollected += PrepareToCollect;
		Tree.OnRewardCollected += OnCollect;
		Tree.OnLevelUp += OnLevel;

		Tree.OnProduceBegin += RefreshBubble;
		Tree.OnRewardReady += RefreshBubble;
		Tree.OnLevelUp += RefreshBubble;
		PlayerItems.ItemUpdatedEventEndGlobal += OnItemUpdated;
		RefreshBubble();

		treeLevelVisual = Tree.TreeLevel;
		UpdateReward ();
	}

	/// <summary>
	/// Lets RefreshBubble subscribe to OnLevelUp, which passes the new level.
	/// </summary>
	private void RefreshBubble(int _level) {
		RefreshBubble();
	}

	/// <summary>
	/// The item event is static, so it is removed even when Tree is null; otherwise it would keep
	/// calling into this destroyed view.
	/// </summary>
	private void OnDestroy() {
		PlayerItems.ItemUpdatedEventEndGlobal -= OnItemUpdated;

		if (Tree == null)
			return;

		Tree.OnRewardReady -= UpdateReward;
		Tree.OnBeforeRewardCollected -= PrepareToCollect;
		Tree.OnRewardCollected -= OnCollect;
		Tree.OnLevelUp -= OnLevel;

		Tree.OnProduceBegin -= RefreshBubble;
		Tree.OnRewardReady -= RefreshBubble;
		Tree.OnLevelUp -= RefreshBubble;
	}

	void OnItemUpdated (Player _player, int _id, int _pcount, GameObject _object, DisplayType _type, bool _isfirsttime) {
		if (Tree != null && Tree.Presents.Contains(x => x.PresentType == _id))
			RefreshBubble();
	}

	/// <summary>
	/// Shows a single bubble when the tree has a free slot and the player holds at least one item
	/// of any of the tree's present types. The break stops the loop at the first match.
	/// </summary>
	void RefreshBubble() {
		Bubbles.Hide(Tree.BubbleNode);
		if (Tree.GotAvailiableSlot() == false)
			return;

		foreach (var present in Tree.Presents) {
			if (Player.Current.Items.CanRemoveItem(present.PresentType, 1)) {
				BubblePresent bubble = Bubbles.BPresent();
				Bubbles.ShowCustom (Tree.BubbleNode, "pre", 10, bubble);
				break;
			}
		}
	}

	/// <summary>
	/// Holds back item effects so that OnCollect and the box animation can release them later.
	/// </summary>
	private void PrepareToCollect (Item[] _items, int _rewardLevel) {
		Tree.Player.Items.EffectDelayBegin ();
	}

	private void OnCollect (Item[] _items, int _rewardLevel) {
		var effect = Tree.Player.Items.EffectDelayEnd ();
		foreach (var elem in effect.Stack) {
			var data = ItemDatabase.instance[elem.ID];
			// Resource counts are divided by 300, with a floor of 1. For example, 900 becomes 3,
			// and 100 would be 0, so it becomes 1.
			if (data.Category <= ItemCategory.Resources)
				elem.Count = Mathf.Max (1, elem.Count / 300);
		}

		// Several collections can finish before a loot box closes, so their effects are pooled
		// into one animation.
		if (currentStack == null)
			currentStack = effect;
		else
			currentStack.Stack.AddRange (effect.Stack);

		UILootbox.Show(_items, (UILootbox.BoxLevel)_rewardLevel, false, false, this.PlayCollectOnClose);
	}

	void PlayCollectOnClose() {
		// Another loot box is still open; only the last one to close plays the pool.
		if (GUIManager.IsWindowOpened<UILootbox> ())
			return;

		var effectOnClose = currentStack;
		currentStack = null;
		this.StartCoroutine(PlayCollectAnimation (effectOnClose), ref treeRoutine);
	}

	private void OnLevel(int _level) {
		// The level-up animation plays only when the new level maps to a different Images entry.
		bool happyAnim = GetLevelInfo (treeLevelVisual) != GetLevelInfo (_level);
		treeLevelVisual = _level;
		if (happyAnim)
			this.StartCoroutine (PlayLevelUpAnimation (), ref treeRoutine);
	}

	IEnumerator PlayLevelUpAnimation() {
		foreach (var effect in LevelUpEffects)
			effect.Play ();

		yield return new WaitForSeconds (3f);
		var scl = TreeAnim.transform.localScale;
		TweenScaleMulti.Begin (TreeAnim.gameObject, 0.5f, scl, 
			Vector3.one, new Vector3(1.2f, 0.9f, 1.2f), new Vector3(1.15f, 0.95f, 1.15f), new Vector3(1.1f, 1.1f, 1.1f), Vector3.one, Vector3.one * 0.25f);

		// Puffs run from 4 units above the tree down to its position while the tree is shrunk, and
		// then the image is swapped.
		for (int cnt = 0; cnt < 5; cnt++) {
			ClickerObjectBase.PlayPuff (TreeAnim.transform.position + Vector3.up * (4 - cnt), "Puff");
			yield return new WaitForSeconds (0.1f);
		}

		UpdateTreeImage ();

		TweenScaleMulti.Begin (TreeAnim.gameObject, 0.2f, scl, 
			Vector3.one * 0.25f, new Vector3(0.9f, 1.2f, 0.9f), new Vector3(1.05f, 0.95f, 1.05f), Vector3.one);

		treeRoutine = null;
	}

	IEnumerator PlayCollectAnimation(Mimenia.SDK.Items.PlayerItems.EffectStack effects) {

		var info = GetLevelInfo (Tree.TreeLevel);
		TreeAnim.Play (info.HappyAnim.Hash);

		var customStacks = new Mimenia.SDK.Items.PlayerItems.EffectStack[Presents.Length];
		for (int cnt = customStacks.Length - 1; cnt >= 0; cnt--)
			customStacks [cnt] = new Mimenia.SDK.Items.PlayerItems.EffectStack ();

		int storageIndex = 0;
		// Walks backwards so RemoveAt keeps the remaining indices valid. Negative counts stay in
		// effects, take the tree as their object and are executed at once.
		for (int index = effects.Stack.Count - 1; index >= 0; index --) {
			var stack = effects.Stack[index];
			if (stack.Count < 0) {
				stack.Object = TreeAnim.gameObject;
				continue;
			}

			// With 3 boxes, a count of 7 gives a perStack of 3, so the boxes get 3, 3 and 1.
			// storageIndex carries over to the next entry, and a count of 0 adds nothing.
			int perStack = Mathf.CeilToInt((float)stack.Count / (float)customStacks.Length);
			int remaning = stack.Count;
			while (remaning > 0) {
				customStacks [storageIndex].Stack.Add (new PlayerItems.OnItemUpdateStack (stack.ID, Mathf.Min (remaning, perStack), Presents [storageIndex].gameObject, DisplayType.Drop, stack.IsFirstItem));
				storageIndex = (storageIndex + 1) % Presents.Length;
				remaning -= perStack;
			}

			effects.Stack.RemoveAt (index);
		}
		Tree.Player.Items.EffectDelayExecute (effects);

		yield return new WaitForSeconds (0.4f);
		ClickerObjectBase.PlayPuff (transform.position, "Confetti");

		yield return new WaitForSeconds (0.3f);
		var scl = TreeAnim.transform.localScale;
		TweenScaleMulti.Begin (TreeAnim.gameObject, 1f, scl, 
			Vector3.one, new Vector3(1.2f, 0.9f, 1.2f), new Vector3(1.15f, 0.95f, 1.15f), new Vector3(1.1f, 1.1f, 1.1f), Vector3.one * 1.05f, Vector3.one);

		// Boxes open 0.2 seconds apart, and each one executes its own share inside TakePresent.
		for (int a = 0; a < Presents.Length; ++a) {
			StartCoroutine (TakePresent(Presents[a], customStacks[a]));
			yield return new WaitForSeconds (0.2f);
		}

		UpdateTreeImage ();
		treeRoutine = null;
	}

	IEnumerator TakePresent(ChristmasTreePresent _present, PlayerItems.EffectStack _stack) {
		yield return _present.OpenUp ();

		AudioController.Play ("boxPick");

		Tree.Player.Items.EffectDelayExecute (_stack);
		yield return new WaitForSeconds (1f);
		TweenScaleMulti.Begin (_present.TransformTarget.gameObject, 0.5f, _present.baseScale, 
			Vector3.one, new Vector3(1.2f, 0.9f, 1.2f), new Vector3(1.15f, 0.95f, 1.15f), new Vector3(1.1f, 1.1f, 1.1f), Vector3.one, Vector3.zero);

		yield return new WaitForSeconds (0.5f);
		ClickerObjectBase.PlayPuff (_present.transform.position, "Puff");
		_present.gameObject.SetActive (false);
	}

	void UpdateReward() {
		UpdateTreeImage ();

		this.StopCoroutine (ref presentRoutine);
		// Coroutines cannot start on an inactive object, so in that case the boxes are toggled at
		// once.
		if (this.isActiveAndEnabled)
			presentRoutine = StartCoroutine (ShowBoxes (Tree.RewardReady));
		else
		foreach (var present in Presents)
			present.gameObject.SetActive (Tree.RewardReady);
	}

	/// <summary>
	/// Returns the last entry whose TreeLevel is at or below the level. With entries 0, 3 and 6,
	/// level 4 gives the entry for 3. Returns null when the level is below every entry.
	/// </summary>
	LevelImage GetLevelInfo(int _treeLevel) {
		for (int cnt = Images.Length - 1; cnt >= 0; cnt--) {
			if (_treeLevel >= Images [cnt].TreeLevel)
				return Images [cnt];
		}
		return null;
	}

	void UpdateTreeImage() {
		var info = GetLevelInfo (Tree.TreeLevel);
		TreeAnim.Play (Tree.RewardReady ? info.CompleteAnim.Hash : info.StayAnim.Hash);
	}

	IEnumerator ShowBoxes(bool _isVisible) {
		var waiter = new WaitForSeconds(0.1f);
		foreach (var elem in Presents) {
			elem.gameObject.SetActive (_isVisible);
			yield return waiter;
		}

		presentRoutine = null;
	}
}
