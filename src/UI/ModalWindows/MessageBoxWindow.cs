using System;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// One shown message box; Accept closes it as its button does.
    /// </summary>
    public sealed class MessageBoxWindow
    {
        private readonly Action<bool> _callback;

        public MessageBoxWindow(Buttons buttons, Action<bool> callback, SortingLayer sortingLayer, string titleTerm)
        {
            _callback = callback;
            Buttons = buttons;
            SortingLayer = sortingLayer;
            TitleTerm = titleTerm;
            Debug.Log($"[MessageBox] shown: {titleTerm}");
        }

        public Buttons Buttons { get; }
        public SortingLayer SortingLayer { get; }
        public string TitleTerm { get; }
        public string DescriptionTerm { get; private set; }

        public MessageBoxWindow SetDescriptionTerm(string term)
        {
            DescriptionTerm = term;
            Debug.Log($"[MessageBox] {term}");
            return this;
        }

        public void Accept()
        {
            _callback.Call(true);
        }
    }
}
