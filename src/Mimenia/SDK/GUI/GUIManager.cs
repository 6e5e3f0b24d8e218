using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     Holds the windows (its children), opens and closes them and runs what waits for no window to be open.
    /// </summary>
    public class GUIManager : MonoBehaviour
    {
        public static GUIManager Instance;

        public static event Action<WindowBase> OnWindowOpened;
        public static event Action<WindowBase> OnWindowClosed;

        private readonly List<Action> waiting = new List<Action>();

        /// <summary>The HUD stays hidden, whatever windows open and close</summary>
        internal bool MainUIHidden;

        private void Awake()
        {
            Instance = this;
            WindowBase.Opened.RemoveAll(w => w == null);
        }

        /// <summary>The window of this type under the manager; when there is none yet, loaded and put there awake, as a window of
        /// the scene is, and hidden</summary>
        public T GetWindow<T>() where T : WindowBase
        {
            return (T)GetWindow(typeof(T));
        }

        public WindowBase GetWindow(Type _type)
        {
            var _window = GetComponentsInChildren<WindowBase>(true).FirstOrDefault(w => w.GetType() == _type);
            if (_window != null)
            {
                return _window;
            }
            _window = Instantiate((WindowBase)Resources.Load(_type.Name, _type), transform);
            _window.name = _type.Name;
            _window.gameObject.SetActive(false);
            return _window;
        }

        /// <summary>A tap on an entity opens the window of its category for it, when the category has one</summary>
        public void OnEntitySelect(EntityBase _entity)
        {
            var _category = EntityDatabase.instance.categorySettings.Find(c => c.category == _entity.EntityData.Category);
            var _window = _category != null ? (Type)_category.Window : null;
            if (_window != null)
            {
                GetWindow(_window).Open(_entity);
            }
        }

        public T OpenWindow<T>(params object[] _args) where T : WindowBase
        {
            var _window = GetWindow<T>();
            _window.Open(_args.Length > 0 ? _args[0] as EntityBase : null);
            return _window;
        }

        /// <summary>Opens the window now when no window is open, else after the open ones have closed</summary>
        public void OpenWindowQueued<T>() where T : WindowBase
        {
            CallInQueue(() => OpenWindow<T>());
        }

        public void CallInQueue(Action _action, bool _ignoreDrag = false, bool _ignorePopup = false, bool _ignoreRestrictions = false)
        {
            if (AnyWindowsOpened() || waiting.Count > 0)
            {
                waiting.Add(_action);
            }
            else
            {
                _action();
            }
        }

        /// <summary>Offers the locked area: in the big extend window when it is opened through other areas, else in the plain one</summary>
        public void OnAreaSelect(Area _area)
        {
            if (_area.Neighbours.Count > 0)
            {
                UIExtendBigAreaInterface.Show(_area);
            }
            else
            {
                UIExtendAreaInterface.Show(_area);
            }
        }

        /// <summary>A tap on the back behind the windows closes the top one, unless it closes only by its own buttons or UI
        /// targets leave the back out</summary>
        public void OnBackTap()
        {
            var _top = WindowBase.Opened.LastOrDefault();
            if (_top != null && !_top.Settings.IsManualCloseOnly() && GameCamera.ClickUI(gameObject))
            {
                _top.Close();
            }
        }

        public bool AnyWindowsOpened()
        {
            return WindowBase.Opened.Count > 0;
        }

        public static bool IsWindowOpened<T>() where T : WindowBase
        {
            return WindowBase.Opened.Any(w => w is T);
        }

        internal void BeforeOpen(WindowBase _window)
        {
            foreach (var _open in WindowBase.Opened.ToArray())
            {
                if (_open.Settings.IsCloseByAnyOpen()
                    || (!_window.Settings.IsNoCloseallOnOpen() && !_open.Settings.IsManualCloseOnly()))
                {
                    _open.Close();
                }
            }
        }

        internal void CallOpened(WindowBase _window)
        {
            RefreshMainInterface();
            if (OnWindowOpened != null)
            {
                OnWindowOpened(_window);
            }
        }

        internal void CallClosed(WindowBase _window)
        {
            RefreshMainInterface();
            if (OnWindowClosed != null)
            {
                OnWindowClosed(_window);
            }
            while (!AnyWindowsOpened() && waiting.Count > 0)
            {
                var _next = waiting[0];
                waiting.RemoveAt(0);
                _next();
            }
        }

        /// <summary>The HUD shows while it is not hidden and no window but secondary ones is open</summary>
        internal void RefreshMainInterface()
        {
            if (UIMainInterface.MainInterface != null)
            {
                UIMainInterface.MainInterface.Show(!MainUIHidden && WindowBase.Opened.All(w => (w.Settings & WindowBase.WindowSettings.Secondary) > 0));
            }
        }
    }
}
