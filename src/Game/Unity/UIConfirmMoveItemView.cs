/*
 * Button item that stores a key, raises Click with it when pressed and reports pointer enter and
 * exit as OnMouseOver true or false. While the object is active, its checker image pulses in an
 * endlessly looping DOTween sequence. OnEnable starts the tween and adds the button listener, and
 * OnDisable kills the tween and removes the listener, so both follow the object's active state.
 */
using System;
using DG.Tweening;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Terminus.Game.Unity
{
    public class UIConfirmMoveItemView : MonoBehaviour, IPointerEnterHandler,
        IPointerExitHandler
    {
        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _checker;

        private Sequence _tweenSequence;
        private string   _stat;

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            this.OnMouseOver.Call(true);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            this.OnMouseOver.Call(false);
        }

        public event Action<string> Click;

        public event Action<bool> OnMouseOver;

        private void OnEnable()
        {
            _checker.SetActive(true);

            var tr = _checker.transform;

            // Kills any leftover sequence first, so two loops never drive the same transform.
            if (this._tweenSequence != null) this._tweenSequence.Kill();

            // Resets the scale so each new pulse starts at full size, even if an earlier tween was
            // killed mid-shrink.
            tr.localScale = Vector3.one;
            this._tweenSequence = DOTween.Sequence();
            // Two 0.4 s steps, shrinking to 0.7 and then back to 1, make a 0.8 s cycle that
            // SetLoops(-1) repeats until the sequence is killed.
            this._tweenSequence.Append(tr.DOScale(new Vector3(.7f, .7f, 1f), .4f));
            this._tweenSequence.Append(tr.DOScale(Vector3.one, .4f));
            this._tweenSequence.Play().SetLoops(-1);

            _button.onClick.AddListener(ButtonOnClick);
        }

        private void OnDisable()
        {
            if (this._tweenSequence != null)
            {
                this._tweenSequence.Kill();
                this._tweenSequence = null;
            }

            _button.onClick.RemoveListener(ButtonOnClick);
        }

        private void ButtonOnClick()
        {
            Click.Call(_stat);
        }

        /// <summary>
        /// Only stores the key; showing the item is left to the caller, which activates its
        /// GameObject.
        /// </summary>
        public void Show(string stat)
        {
            this._stat = stat;
        }
    }
}
