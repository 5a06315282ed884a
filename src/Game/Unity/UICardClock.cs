/*
 * Drives a card clock in the UI: a hover glow for the player, rune indicators, a resource bar, and
 * animations for the cap opening and closing and the clock turning either way. Init must run
 * before other calls: it sets the player flag, hides every rune, and for the player links the
 * button to ClockButtonClick, a link OnDisable removes. The animation methods start a state, then
 * run their callback after that state's clip length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FMODUnity;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Terminus.Game.Unity
{
    [RequireComponent(typeof(Animator))]
    public class UICardClock : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// States of the Animator on this object, played by ShowBackToFuture and
        /// ShowForwardToFuture.
        /// </summary>
        private const string BackToFutureState = "clock_left";
        private const string ForwardToFutureState = "clock_right";
        /// <summary>
        /// States on layer 0 of _capAnimator; the cover methods also use them to check whether the
        /// cap is already in that state.
        /// </summary>
        private const string CupOpenAnimatorState = "Open";
        private const string CupCloseAnimatorState = "Close";
        
        [SerializeField] private Animator _capAnimator;
        [SerializeField] private Button _clockButton;
        [SerializeField] private float _fadeTime;
        [SerializeField] private CanvasGroup _handGlow;
        /// <summary>
        /// Set only in Init; it gates hover effects, the button listener and the cleanup in
        /// OnDisable.
        /// </summary>
        private bool _isPlayer;
        [SerializeField] private UICardPanelResourceBar _resourceBar;
        /// <summary>
        /// _runes, _smallIndicators and _smallIndicatorsLock are read by the same index, so they
        /// must list runes in the same order.
        /// </summary>
        [SerializeField] private List<UICardRuneInfo> _runes;
        [SerializeField] private float _showHidePause;
        [SerializeField] private List<UICardRuneInfo> _smallIndicators;
        [SerializeField] private List<UICardRuneInfo> _smallIndicatorsLock;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!_isPlayer)
                return;
            _handGlow.DOFade(1.0f, _fadeTime);
            RuntimeManager.PlayOneShot("event:/ui/ui_team_over_slot");
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!_isPlayer)
                return;
            _handGlow.DOFade(0.0f, _fadeTime);
        }

        public event Action ClockButtonClick;

        public void Init(bool isPlayer)
        {
            _isPlayer = isPlayer;
            // Every rune starts inactive: rune and small indicator hidden, lock shown.
            _runes.ForEach(x => {DeActivateRune(x.Rune);});
            if (!_isPlayer) return;
            _clockButton.onClick.AddListener(() => {ClockButtonClick.Call();});
        }

        private void OnDisable()
        {
            if (!_isPlayer) return;
            // After this, enabling the object again does not restore the listener or subscribers;
            // Init must run again.
            _clockButton.onClick.RemoveAllListeners();
            ClockButtonClick = null;
        }

        public void SetupCounterText(int value, int max)
        {
            // Zero does not set the bar straight to empty; the bar first fills to 1 and then
            // empties.
            if (value == 0)
            {
                StartCoroutine(ResetCoroutine(max));
                return;
            }
            // For example, value 3 and max 4 give 0.75; max must not be zero.
            _resourceBar.Value = (float)value / max;
        }

        public void ActivateRune(Rune r)
        {
            // If r is not in _runes, FindIndex returns -1 and the indexing below throws.
            int index = _runes.FindIndex(x => x.Rune == r);
            _runes[index].gameObject.SetActive(true);
            _smallIndicators[index].gameObject.SetActive(true);
            _smallIndicatorsLock[index].gameObject.SetActive(false);
        }

        public void DeActivateRune(Rune r)
        {
            int index = _runes.FindIndex(x => x.Rune == r);
            _runes[index].gameObject.SetActive(false);
            _smallIndicators[index].gameObject.SetActive(false);
            _smallIndicatorsLock[index].gameObject.SetActive(true);
        }
        
        public void VisualizeCloseCover(Action onComplete = null)
        {
            // If the cap is already in Close, the animation is not restarted and the callback runs
            // at once.
            if (_capAnimator.GetCurrentAnimatorStateInfo(0).IsName(CupCloseAnimatorState))
            {
                onComplete.Call();
                return;
            }

            _capAnimator.Play(CupCloseAnimatorState, 0, 0.0f);
            _capAnimator.speed = 1.0f;
            // Play takes effect at the Animator's next update; updating by 0 now makes the length
            // read below that of the new state.
            _capAnimator.Update(0.0f);
            // The delay is the clip length at speed 1, so the callback fires about when the clip
            // ends.
            this.AfterSeconds(_capAnimator.GetCurrentAnimatorStateInfo(0).length, onComplete);
        }

        public void VisualizeOpenCover(Action onComplete = null)
        {
            if (_capAnimator.GetCurrentAnimatorStateInfo(0).IsName(CupOpenAnimatorState))
            {
                onComplete.Call();
                return;
            }
            
            _capAnimator.Play(CupOpenAnimatorState, 0, 0.0f);
            _capAnimator.speed = 1.0f;
            _capAnimator.Update(0.0f);
            this.AfterSeconds(_capAnimator.GetCurrentAnimatorStateInfo(0).length, onComplete);
        }
        
        public void ShowBackToFuture(Action onComplete)
        {
            // This is the Animator required on this object, separate from _capAnimator.
            Animator anim = GetComponent<Animator>();
            anim.Play(BackToFutureState, 0, 0.0f);
            // As in VisualizeCloseCover, updating by 0 makes the length read below belong to the
            // new state.
            anim.Update(0.0f);
            this.AfterSeconds(anim.GetCurrentAnimatorStateInfo(0).length, onComplete);
        }

        public void ShowForwardToFuture(Action onComplete)
        {
            Animator anim = GetComponent<Animator>();
            anim.Play(ForwardToFutureState, 0, 0.0f);
            anim.Update(0.0f);
            this.AfterSeconds(anim.GetCurrentAnimatorStateInfo(0).length, onComplete);
        }

        private IEnumerator ResetCoroutine(int max)
        {
            _resourceBar.Value = 1.0f;
            // Checked once per frame until the bar's shown value reaches 1, so the fill completes
            // before the bar is emptied.
            while(Mathf.Abs(_resourceBar.CurrentValue - 1.0f) >= float.Epsilon)
            {
                yield return null;
            }
            _resourceBar.Value = 0.0f;
        }

        public void PlayShowHideGlow()
        {
            // Fade in, hold for _showHidePause, then fade out, lasting 2 * _fadeTime +
            // _showHidePause; unlike hover, this runs whether or not the clock belongs to the
            // player.
            Sequence seq = DOTween.Sequence();
            seq.Join(_handGlow.DOFade(1.0f, _fadeTime));
            seq.AppendInterval(_showHidePause);
            seq.Append(_handGlow.DOFade(0.0f, _fadeTime));
            seq.Play();
        }
    }
}
