/*
 * Windows open and close here while the shared Opened list and IsOpened stay in step. The static
 * Open<T> gets or loads the window through GUIManager. Each open or close tells GUIManager, which
 * closes other windows first, refreshes the HUD and, after a close, runs queued actions. The
 * object is hidden only AnimationTime after Close.
 */
using System;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A window under the GUIManager: Open → TryOpen → shown → OnOpen; Close → OnClose → closed events → OnAnimatorFinish when
    ///     the close animation ends (AnimationTime later).
    /// </summary>
    public abstract class WindowBase : GUIElement<WindowBase>
    {
        /// <summary>
        /// Values are powers of two so settings combine; GUIManager tests Secondary with a bitwise
        /// and, so Secondary|HideMainUI (160) still counts as secondary.
        /// </summary>
        [Flags]
        public enum WindowSettings
        {
            ManualCloseOnly = 1,
            NoCloseallOnOpen = 2,
            HideDarkBack = 4,
            TransparentBack = 8,
            VignetteBack = 16,
            HideMainUI = 32,
            CloseOnOpenAny = 64,
            Secondary = 128
        }

        public WindowSettings Settings;
        public float AnimationTime = 0.3f;
        public UnityEngine.Animation animator;

        [SerializeField]
        protected WindowMotor motor;

        public event Action OnThisClosed;
        protected Action onThisClosed;

        public bool IsOpened { get; private set; }

        public static T Open<T>() where T : WindowBase
        {
            var _window = GUIManager.Instance.GetWindow<T>();
            _window.Open();
            return _window;
        }

        public static T Open<T>(EntityBase _entity) where T : WindowBase
        {
            var _window = GUIManager.Instance.GetWindow<T>();
            _window.Open(_entity);
            return _window;
        }

        public static T GetElement<T>() where T : WindowBase
        {
            return GUIManager.Instance.GetWindow<T>();
        }

        public bool Open()
        {
            // Reopening an open window returns true without closing others or firing the opened
            // events again.
            if (IsOpened)
            {
                return true;
            }
            if (!TryOpen())
            {
                return false;
            }
            // BeforeOpen runs before this window joins Opened, so its close loop never closes the
            // window being opened.
            GUIManager.Instance.BeforeOpen(this);
            gameObject.SetActive(true);
            IsOpened = true;
            Opened.Add(this);
            OnOpen();
            GUIManager.Instance.CallOpened(this);
            return true;
        }

        public virtual bool Open(EntityBase _entity)
        {
            return Open();
        }

        public void Close()
        {
            if (!IsOpened)
            {
                return;
            }
            // Cleared before the callbacks so GUIManager.CallClosed no longer counts this window
            // when deciding to run queued actions, and a nested Close returns early.
            IsOpened = false;
            Opened.Remove(this);
            OnClose();
            if (onThisClosed != null)
            {
                onThisClosed();
            }
            if (OnThisClosed != null)
            {
                OnThisClosed();
            }
            CallClosed(this);
            GUIManager.Instance.CallClosed(this);
            // OnAnimatorFinish checks IsOpened, so a window reopened within AnimationTime stays
            // visible.
            Invoke("OnAnimatorFinish", AnimationTime);
        }

        protected virtual bool TryOpen()
        {
            return true;
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }

        /// <summary>After the close animation: the window is hidden</summary>
        protected virtual void OnAnimatorFinish()
        {
            if (!IsOpened)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
