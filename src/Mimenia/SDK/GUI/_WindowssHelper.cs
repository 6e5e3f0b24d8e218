/*
 * Extension methods that answer whether a WindowBase.WindowSettings value has a given flag set.
 * Each one ANDs the settings with one flag and reports whether any bit survives, so combined
 * settings work. For example, HideDarkBack combined with HideMainUI gives true from IsHideMainUI
 * and false from IsVignetteBack.
 */
using System;
using Object = UnityEngine.Object;

namespace Mimenia.SDK.GUI
{
	public static class _WindowssHelper
	{
		public static bool IsManualCloseOnly(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.ManualCloseOnly) > 0;
		}

		public static bool IsNoCloseallOnOpen(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.NoCloseallOnOpen) > 0;
		}

		public static bool IsHideDarkBack(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.HideDarkBack) > 0;
		}

		public static bool IsTransparentBack(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.TransparentBack) > 0;
		}

		public static bool IsVignetteBack(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.VignetteBack) > 0;
		}

		public static bool IsHideMainUI(this WindowBase.WindowSettings _settings)
		{
			return (_settings & WindowBase.WindowSettings.HideMainUI) > 0;
		}

		public static bool IsCloseByAnyOpen(this WindowBase.WindowSettings _settings)
		{
			// This method tests the CloseOnOpenAny flag.
			return (_settings & WindowBase.WindowSettings.CloseOnOpenAny) > 0;
		}
	}
}
