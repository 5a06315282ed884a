// Stand-in for I2 Localization's Localize component: shows its term's translation, with the parameters set on its object, in the object's TMP_Text.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = "";

        public string Term
        {
            get => mTerm;
            set => SetTerm(value);
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        /// <summary>
        /// Force is ignored here; I2 Localization skips an unforced call when the object already
        /// shows the current language.
        /// </summary>
        public void OnLocalize(bool Force = false)
        {
            var text = GetComponent<TMP_Text>();
            if (text == null || string.IsNullOrEmpty(mTerm))
            {
                return;
            }
            if (LocalizationManager.TryGetTranslation(mTerm, out var translation, true, 0, true, true, gameObject))
            {
                text.text = translation;
            }
        }

        private void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalizeAll;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalizeAll;
        }

        private void OnLocalizeAll() => OnLocalize();
    }
}
