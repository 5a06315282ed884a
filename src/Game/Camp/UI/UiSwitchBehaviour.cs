using TMPro;
using UnityEngine;

namespace Terminus.Game.Camp.UI
{
    /// <summary>
    /// Shows one of its objects and hides the others; for two objects, false shows the first and true the second.
    /// A switch may carry an amount text.
    /// </summary>
    public class UiSwitchBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject[] _items = new GameObject[0];
        [SerializeField] private TextMeshProUGUI _amountText;

        public GameObject Active { get; private set; }

        public void Show(int index)
        {
            for (var i = 0; i < _items.Length; i++)
                _items[i].SetActive(i == index);
            Active = index >= 0 && index < _items.Length ? _items[index] : null;
        }

        public void Show(bool second)
        {
            Show(second ? 1 : 0);
        }

        public void ShowAmount(int amount)
        {
            _amountText.text = amount.ToString();
        }
    }
}
