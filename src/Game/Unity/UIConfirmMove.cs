/*
 * Shows a single confirm-move button anchored over a ground cell and relays its input as events.
 * Show stores the cell, gives the item the confirmMove key, subscribes to its click and hover
 * events, activates both objects and snaps the attach component onto the cell's transform. It can
 * also show the cell's extra-cost marker and ask the ground view to re-sort. Hide undoes these
 * steps, so Show and Hide are meant to be called in pairs.
 */
using System;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Game.Unity
{
    public sealed class UIConfirmMove : MonoBehaviour
    {
        public static string confirmMove = "confirmMove";

        public event Action<string> StatSelected;
        public event Action         SelectionCancel;
        public event Action<string> StatMouseOver;

        private UIAttachToTransform _attach;

        [SerializeField]
        private RectTransform _attachTransform;

        private GroundCellView _cellView;

        [SerializeField]
        private UIConfirmMoveItemView _unitConfirmMove;

        /// <summary>
        /// Handlers added here are removed only in Hide, so calling Show twice without Hide
        /// subscribes them twice and each click raises StatSelected twice.
        /// </summary>
        public void Show(GroundCellView cellView, bool showCostMarker)
        {
            this._cellView = cellView;

            this._unitConfirmMove.Show(confirmMove);
            this._unitConfirmMove.Click += ViewOnClick;
            this._unitConfirmMove.gameObject.SetActive(true);
            this._unitConfirmMove.OnMouseOver += OnConfirmMoveMouseOver;

            this.gameObject.SetActive(true);

            // The attach component is looked up on every Show and pointed at the cell; SetPosition
            // places the panel right away instead of waiting for its next update.
            this._attach = GetComponentInChildren<UIAttachToTransform>();
            this._attach.AttachTarget = cellView.transform;
            this._attach.SetPosition();

            if (showCostMarker)
            {
                this._cellView.ShowExtraCostMarker();
                SceneManager.GroundView.NeedResorting();
            }
        }

        private void OnConfirmMoveMouseOver(bool hover)
        {
            if (hover)
            {
                StatMouseOver.Call(confirmMove);
            }
            else
            {
                // On pointer exit an empty string is sent in place of the key, so listeners can
                // tell that nothing is hovered.
                StatMouseOver.Call("");
            }
        }

        public void Hide()
        {
            // Relies on the cell view stored by Show, so Hide must follow a Show.
            this._cellView.HideExtraCostMarker();

            this._unitConfirmMove.Click -= ViewOnClick;
            this._unitConfirmMove.OnMouseOver -= OnConfirmMoveMouseOver;

            this.gameObject.SetActive(false);
            this._unitConfirmMove.gameObject.SetActive(false);
        }

        /// <summary>
        /// Forwards whatever key the item holds, which Show sets to confirmMove.
        /// </summary>
        private void ViewOnClick(string stat)
        {
            StatSelected.Call(stat);
        }
    }
}
