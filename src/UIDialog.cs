/*
 * Builds a modal dialog from a list of Data descriptions, turning each into a UIDialogPart chosen
 * by the exact runtime type of the data. Parts are pooled: Init first deactivates every part in
 * use and moves it to the pool, then Pull reactivates a pooled part of the same type or
 * instantiates the matching prefab from links. Every part receives the shared onClose delegate by
 * reference and may add handlers to it, and OnClose runs and clears it. The static Show overloads
 * build element lists, and the ShowQueued variants defer the same calls through the GUI manager's
 * queue.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIDialog : WindowBase
{
	/// <summary>
	/// Base type for every dialog element description; its concrete subtype selects which prefab is
	/// used.
	/// </summary>
	public abstract class Data
	{
	}

	[Serializable]
	public class TypeLink
	{
		[TypeSerialisedFilter(typeof(Data))]
		public TypeSerialized DataType;

		public UIDialogPart Prefab;

		public TypeLink(Type _type, UIDialogPart _prefab)
		{
			DataType = (TypeSerialized)_type;
			Prefab = _prefab;
		}
	}

	/// <summary>
	/// Each button kind is a separate type so that Pull can map it to its own prefab; none adds
	/// fields to the base Data.
	/// </summary>
	public class ButtonDefault : UIDialogButton.Data
	{
		public ButtonDefault(string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
			: base(_text, _onPressed, _callOnClose, _itemDisplay)
		{
		}
	}

	public class ButtonBlue : UIDialogButton.Data
	{
		public ButtonBlue(string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
			: base(_text, _onPressed, _callOnClose, _itemDisplay)
		{
		}
	}

	public class ButtonRed : UIDialogButton.Data
	{
		public ButtonRed(string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
			: base(_text, _onPressed, _callOnClose, _itemDisplay)
		{
		}
	}

	public class ButtonConfirm : UIDialogButton.Data
	{
		/// <summary>
		/// Passes null as the text, which UIDialogButton writes to the label only when the prefab
		/// has a Text component.
		/// </summary>
		public ButtonConfirm(Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
			: base(null, _onPressed, _callOnClose, _itemDisplay)
		{
		}
	}

	[Obsolete("Use ButtonDefault, ButtonBlue, ButtonRed, ButtonConfirm instead")]
	public class ButtonInfo
	{
		public string Text;

		public Action OnPressed;

		public bool CallOnClose;

		public Item Item;

		public ButtonType Type;

		public ButtonInfo(string _text, Action _onPressed = null, ButtonType _type = ButtonType.Default, bool _callOnClose = false, Item _itemDisplay = null)
		{
			Text = _text;
			OnPressed = _onPressed;
			CallOnClose = _callOnClose;
			Item = _itemDisplay;
			Type = _type;
		}
	}

	public class ItemList : Data
	{
		public string Message;

		public IList<Item> Items;

		public ItemList(IList<Item> _items, string _message = null)
		{
			Items = _items;
			Message = _message;
		}
	}

	/// <summary>
	/// An item list that also carries a statistic tag and an object, the same pair that
	/// BuyItemPrefab.Init accepts.
	/// </summary>
	public class ItemListBuy : ItemList
	{
		public StatisticTag Tag;

		public GameObject Object;

		public ItemListBuy(IList<Item> _items, StatisticTag _tag, GameObject _object, string _message = null)
			: base(_items, _message)
		{
			Tag = _tag;
			Object = _object;
		}
	}

	public class Progressbar : Data
	{
		public Sprite Icon;

		public int Current;

		public int Max;

		public Progressbar(int _current, int _max, Sprite _icon = null)
		{
			Current = _current;
			Max = _max;
			Icon = _icon;
		}
	}

	public class StorageProgressbar : Progressbar
	{
		public int Addition;

		public StorageProgressbar(int _current, int _max, int _addition, Sprite _icon = null)
			: base(_current, _max, _icon)
		{
			Addition = _addition;
		}
	}

	public class TimerProgressbar : Progressbar
	{
		public long TargetTime;

		public Action OnTimerReached;

		public Action OnSpeedup;

		/// <summary>
		/// Current becomes the elapsed time: with a length of 60 and a target 20 ahead of
		/// Clocks.time, Current is 40 and Max is 60.
		/// </summary>
		public TimerProgressbar(long _targetTime, int _length, Action _onTimerReached, Action _onSpeedup = null, Sprite _icon = null)
			: base((int)(Clocks.time - _targetTime + _length), _length, _icon)
		{
			TargetTime = _targetTime;
			OnTimerReached = _onTimerReached;
			OnSpeedup = _onSpeedup;
		}
	}

	public class Label : Data
	{
		public string Text;

		public Label(string _text)
		{
			Text = _text;
		}
	}

	/// <summary>
	/// Used only by ButtonInfo to pick which typed button Data to create.
	/// </summary>
	public enum ButtonType
	{
		Default,
		Blue,
		Red,
		Confirm
	}

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Transform elementPanel;

	[SerializeField]
	private Transform buttonPanel;

	[SerializeField]
	private Button closeButton;

	[SerializeField]
	private TypeLink[] links = new TypeLink[0];

	private Action onClose;

	/// <summary>
	/// Parts currently shown. Being serialized, it can hold parts set up in the editor, which
	/// PushEverything then pools like any other.
	/// </summary>
	[SerializeField]
	private List<TypeLink> existing = new List<TypeLink>();

	/// <summary>
	/// Hidden parts waiting for reuse, each still parented under the panel it was first placed in.
	/// </summary>
	private List<TypeLink> pool = new List<TypeLink>();

	protected override void Awake()
	{
		base.Awake();
		closeButton.onClick.AddListener(Close);
	}

	private void PushEverything()
	{
		// Parts are deactivated rather than destroyed, so Pull can reuse them.
		foreach (TypeLink typeLink in existing)
		{
			typeLink.Prefab.gameObject.SetActive(value: false);
		}
		pool.AddRange(existing);
		existing.Clear();
	}

	private UIDialogPart Pull(Data _data)
	{
		Type type = _data.GetType();
		UIDialogPart part = null;
		bool found = false;
		TypeLink typeLink;
		// Matches only the exact runtime type, so a ButtonBlue never reuses a ButtonDefault part.
		for (int i = 0; i < pool.Count; i++)
		{
			typeLink = pool[i];
			if (typeLink.DataType.Type == type)
			{
				part = typeLink.Prefab;
				// Moved to the end so the on-screen order follows the order of the elements passed
				// to Init.
				part.transform.SetAsLastSibling();
				part.gameObject.SetActive(value: true);
				existing.Add(typeLink);
				pool.RemoveAt(i);
				found = true;
				break;
			}
		}
		if (!found)
		{
			// No pooled part fits, so the prefab is looked up in links by the same exact type.
			typeLink = links[links.IndexOf((TypeLink t) => t.DataType.Type == type)];
			part = UnityEngine.Object.Instantiate(typeLink.Prefab.gameObject).GetComponent<UIDialogPart>();
			// Buttons go to the button panel and all other parts to the element panel. The new
			// instance gets its own TypeLink so it can join the pool later.
			part.transform.SetParent((_data is UIDialogButton.Data) ? buttonPanel : elementPanel, worldPositionStays: false);
			part.gameObject.SetActive(value: true);
			existing.Add(new TypeLink(type, part));
		}
		// onClose is passed by reference so a part can append its own close handlers to the
		// window's delegate.
		part.Init(this, _data, ref onClose);
		return part;
	}

	public void Init(string _title, IList<Data> _elements)
	{
		// Runs before the title and parts are set, so parts from the previous contents are hidden
		// first.
		PushEverything();
		titleText.text = _title;
		foreach (Data element in _elements)
		{
			Pull(element);
		}
		Open();
	}

	public UnityAction ExecuteAndClose(Action _event)
	{
		return delegate
		{
			// onClose is cleared before Close so that cancel handlers, including buttons marked
			// CallOnClose, do not also fire when a button is pressed. The button's own event runs
			// after closing.
			onClose = null;
			Close();
			_event.Execute();
		};
	}

	public override void OnClose()
	{
		// Runs the cancel callback and any handlers added by parts, then clears them so they run
		// only once.
		onClose.Execute();
		onClose = null;
	}

	public static void Show(string _title, Action _onCancel, params Data[] _data)
	{
		UIDialog window = GUIManager.Instance.GetWindow<UIDialog>();
		// Set before Init, because the parts created in Init add to this delegate.
		window.onClose = _onCancel;
		window.Init(_title, _data);
	}

	public static void Show(string _title, params Data[] _data)
	{
		Show(_title, (Action)null, _data);
	}

	public static void Show(string _title, string _dialog, string _topDialog, IList<Item> _items, params UIDialogButton.Data[] _buttons)
	{
		UIDialog window = GUIManager.Instance.GetWindow<UIDialog>();
		// Capacity covers the optional label and item list plus the buttons. Elements appear in
		// the order top label, item list, then buttons.
		List<Data> list = new List<Data>(2 + _buttons.Length);
		if (!string.IsNullOrEmpty(_topDialog))
		{
			list.Add(new Label(_topDialog));
		}
		// The item list is added when there is a message or at least one item, so a message with a
		// null item list still gets one.
		if (!string.IsNullOrEmpty(_dialog) || (_items != null && _items.Count > 0))
		{
			list.Add(new ItemList(_items, _dialog));
		}
		for (int i = 0; i < _buttons.Length; i++)
		{
			list.Add(_buttons[i]);
		}
		window.Init(_title, list);
	}

	public static void Show(string _title, string _dialog, params UIDialogButton.Data[] _buttons)
	{
		Show(_title, _dialog, null, null, _buttons);
	}

	public static void Show(string _title, string _dialog, IList<Item> _items, params UIDialogButton.Data[] _buttons)
	{
		Show(_title, _dialog, null, _items, _buttons);
	}

	public static void ShowQueued(string _title, params Data[] _data)
	{
		// Deferred through the GUI manager's queue instead of opening at once.
		GUIManager.Instance.CallInQueue(delegate
		{
			Show(_title, (Action)null, _data);
		});
	}

	public static void ShowQueued(string _title, string _dialog, params UIDialogButton.Data[] _buttons)
	{
		GUIManager.Instance.CallInQueue(delegate
		{
			Show(_title, _dialog, _buttons);
		});
	}

	public static void ShowQueued(string _title, string _dialog, IList<Item> _items, params UIDialogButton.Data[] _buttons)
	{
		GUIManager.Instance.CallInQueue(delegate
		{
			Show(_title, _dialog, _items, _buttons);
		});
	}

	public static void ShowQueued(string _title, string _dialog, string _topDialog, IList<Item> _items, params UIDialogButton.Data[] _buttons)
	{
		GUIManager.Instance.CallInQueue(delegate
		{
			Show(_title, _dialog, _topDialog, _items, _buttons);
		});
	}

	[Obsolete]
	public static void Show(string _title, string _dialog, params ButtonInfo[] _buttons)
	{
		Show(_title, _dialog, (IList<Item>)null, _buttons);
	}

	public static void ShowQueued(string _title, string _dialog, params ButtonInfo[] _buttons)
	{
		ShowQueued(_title, _dialog, (IList<Item>)null, _buttons);
	}

	[Obsolete]
	public static void Show(string _title, string _dialog, IList<Item> _items, params ButtonInfo[] _buttons)
	{
		// Converts each ButtonInfo to the typed Data that matches its ButtonType, keeping the same
		// index.
		UIDialogButton.Data[] buttons = new UIDialogButton.Data[_buttons.Length];
		for (int i = buttons.Length - 1; i >= 0; i--)
		{
			ButtonInfo buttonInfo = _buttons[i];
			switch (buttonInfo.Type)
			{
			case ButtonType.Default:
				buttons[i] = new ButtonDefault(buttonInfo.Text, buttonInfo.OnPressed, buttonInfo.CallOnClose, buttonInfo.Item);
				break;
			case ButtonType.Blue:
				buttons[i] = new ButtonBlue(buttonInfo.Text, buttonInfo.OnPressed, buttonInfo.CallOnClose, buttonInfo.Item);
				break;
			case ButtonType.Red:
				buttons[i] = new ButtonRed(buttonInfo.Text, buttonInfo.OnPressed, buttonInfo.CallOnClose, buttonInfo.Item);
				break;
			case ButtonType.Confirm:
				buttons[i] = new ButtonConfirm(buttonInfo.OnPressed, buttonInfo.CallOnClose, buttonInfo.Item);
				break;
			}
		}
		Show(_title, _dialog, _items, buttons);
	}

	public static void ShowQueued(string _title, string _dialog, IList<Item> _items, params ButtonInfo[] _buttons)
	{
		GUIManager.Instance.CallInQueue(delegate
		{
			Show(_title, _dialog, _items, _buttons);
		});
	}
}
