using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     Asks to confirm an action: the localized question, OK runs the action, Cancel runs the other; both close.
    /// </summary>
    public class UIConfirmAction : WindowBase
    {
        [SerializeField]
        private Text questionText;

        [SerializeField]
        private Button okButton;

        [SerializeField]
        private Button cancelButton;

        public void Init(Action _onConfirm, Action _onCancel, string _localeTag)
        {
            questionText.text = _localeTag.Localize();
            okButton.onClick.RemoveAllListeners();
            okButton.onClick.AddListener(() =>
            {
                Close();
                _onConfirm.Execute();
            });
            cancelButton.onClick.RemoveAllListeners();
            cancelButton.onClick.AddListener(() =>
            {
                Close();
                _onCancel.Execute();
            });
            Open();
        }
    }
}
