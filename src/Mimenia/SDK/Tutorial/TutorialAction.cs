/*
 * Base for tutorial actions: UIBlock hooks GameCamera.OnClickUI and prunes each click's raycast
 * results to one allowed object, or to nothing, until UIUnblock unhooks it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Mimenia.SDK.Tutorial
{
	public abstract class TutorialAction : TutorialStage
	{
		private bool isBlocked;
		private GameObject UIBlockException;

		protected void UIBlock(GameObject _allowed = null)
		{
			UIBlockException = _allowed;
			// A repeat call only swaps the allowed object; the flag stops a second subscription.
			if (isBlocked)
				return;
			GameCamera.OnClickUI += UIBlocker;
			isBlocked = true;
		}

		protected void UIUnblock()
		{
			if (!isBlocked)
				return;
			GameCamera.OnClickUI -= UIBlocker;
			isBlocked = false;
		}

		private void UIBlocker(List<RaycastResult> _raycastResults, PointerEventData _data)
		{
			if (UIBlockException == null)
			{
				_raycastResults.Clear();
				return;
			}
			for (int i = _raycastResults.Count - 1; i >= 0; i--)
			{
				if (_raycastResults[i].gameObject != UIBlockException)
					_raycastResults.RemoveAt(i);
			}
		}

		public override int GetCost()
		{
			return 0;
		}

	}
}
