/*
 * Fills a card info panel with speed and range rows, an effects text built from localized stat
 * lines, and a row of tag views. Show(CardState) and Show(string, int) both follow the
 * name-and-level path. For a unit, that path takes the unit from UnitsCache when one is assigned,
 * and otherwise builds it with CardFactory. For any other card it hides speed and range and shows
 * a plain card description. Tag views are pooled through a factory that is created lazily from a
 * serialized template, and the template itself stays hidden.
 */
namespace Terminus.Game.Camp.UI.DeckManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using AssetsManagement;
    using Core;
    using Core.Configs;
    using Extensions;
    using I2.Loc;
    using Project.Configs;
    using SaveLoad;
    using TMPro;
    using UI;
    using Unity;
    using UnityEngine;
    using UnityEngine.UI;
    using Utility;

    public sealed class UiCardInfoView : MonoBehaviour
    {
        /// <summary>
        /// Parent of the tag template, which is where views created by the tag factory end up.
        /// </summary>
        public RectTransform TagsRoot => _tagTemplate.GetParent().GetComponent<RectTransform>();
        public RectTransform SpeedRoot => _speedText.GetParent().GetComponent<RectTransform>();
        public RectTransform RangeRoot => _rangeText.GetParent().GetComponent<RectTransform>();
        public RectTransform TextRoot => _effectsText.GetParent().GetComponent<RectTransform>();

        [SerializeField]
        private UiDeckManagementCardTooltipTagView _tagTemplate;

        [SerializeField]
        private Localize _speedText;

        [SerializeField]
        private Localize _rangeText;

        [SerializeField]
        private TextMeshProUGUI _effectsText;

        private ComponentFactory<UiDeckManagementCardTooltipTagView> _tagsFactory;
        private readonly List<UiDeckManagementCardTooltipTagView> _tags = new List<UiDeckManagementCardTooltipTagView>();

        /// <summary>
        /// Optional; when it is null, the name-based Show builds the unit from scratch on every
        /// call.
        /// </summary>
        public UnitsCache UnitsCache { get; set; }

        public void Show(CardState card)
        {
            Show(card.TechnicalName, card.Level);
        }

        /// <summary>
        /// Unlike the name-based overload, this always takes the unit path and shows speed and
        /// range without checking the card kind.
        /// </summary>
        public void Show(Unit unit)
        {
            _speedText.GetParent().SetActive(true);
            _rangeText.GetParent().SetActive(true);
            ShowEffectsText(unit);
            ShowTags(unit.techName);
        }

        public void Show(string technicalName, int level)
        {
            if (ConfigDataProvider.IsUnit(technicalName))
            {
                _speedText.GetParent().SetActive(true);
                _rangeText.GetParent().SetActive(true);
                // A null cache short-circuits through ?. to CardFactory, and so does a null result
                // from the cache.
                Unit unit = UnitsCache?.Get(technicalName, level) ?? CardFactory.CreateUnitFromScratch(technicalName, level);
                ShowEffectsText(unit);
            }
            else
            {
                // Non-unit cards have no stride or range, so both rows are hidden and only the
                // description and tags remain.
                _speedText.GetParent().SetActive(false);
                _rangeText.GetParent().SetActive(false);
                _effectsText.text = Game.Unity.CardHelper.CardDesc(technicalName, level);
            }
            ShowTags(technicalName);
        }

        /// <summary>
        /// Builds the effects text in this order: the unit's localized description if it is not
        /// empty, then one line per stat outside the ignore list, then the awaken abilities.
        /// </summary>
        private void ShowEffectsText(Unit unit)
        {
            string colorName = LocalizationUtility.Get("Unit/Stat/EffectsColor");
            _speedText.SetActive(true).SetParam("VALUE", unit.stride);
            _rangeText.SetActive(true).SetParam("VALUE", unit.range);

            // Stat types that never get an effect line; Hp and MaxHp are among them.
            int[] ignoredStats = new int[]
            {
                Stat.Hp,
                2,
                4,
                3,
                Stat.MaxHp,
            };

            StringBuilder sb = new StringBuilder();
            var parameters = LocalizationUtility.GetParams();
            // The params object is cleared first, so no value left from an earlier translation
            // reaches this one; only COLOR is set.
            parameters._Params.Clear();
            parameters.SetParameterValue("COLOR", colorName);
            string desc = LocalizationUtility.GetTranslation($"Unit/Desc/{unit.visual}", parameters);
            if (desc.IsNotNullOrEmpty())
            {
                sb.AppendLine(desc);
            }
            // For each stat outside the list, a boolean stat that is true prints its text with no
            // value. Any other stat prints with VALUE only when its value is nonzero, so a stat of
            // 0 adds no line.
            foreach (Stat stat in unit.stat.Where(s => ignoredStats.All(t => s.type != t)))
            {
                var p = LocalizationUtility.GetParams();
                // Cleared for every stat, so a VALUE set for a previous numeric stat cannot leak
                // into a boolean line.
                p._Params.Clear();
                p.SetParameterValue("COLOR", colorName);
                if (stat.isBool && stat.boolValue)
                {
                    string translation = LocalizationUtility.GetTranslation($"Unit/Stat/{stat.typeString}", p);
                    sb.AppendLine(translation);
                }
                else if (stat.value != 0)
                {
                    p.SetParameterValue("VALUE", stat.value.ToString());
                    string translation = LocalizationUtility.GetTranslation($"Unit/Stat/{stat.typeString}", p);
                    sb.AppendLine(translation);
                }
            }
            // Appended after the stat lines, so awaken abilities always close the text.
            Game.Unity.CardHelper.AppendAwakenAbilities(unit, sb);
            _effectsText.text = sb.ToString();
        }

        private void ShowTags(string technicalName)
        {
            if (_tagsFactory == null)
            {
                _tagsFactory = _tagTemplate.CreateFactory();
            }
            // Earlier tags go back to the pool before the lookup, so even the early return below
            // leaves no stale tags on screen.
            _tagsFactory.Recycle(_tags);

            var tags = ConfigDataProvider.GetTags(technicalName);

            if (tags == null)
            {
                return;
            }

            // Any tag whose text contains "hidden" is never shown.
            foreach (string tag in tags.Where(x => !x.Contains("hidden")))
            {
                UiDeckManagementCardTooltipTagView view = _tagsFactory.Create();
                view.Tag = tag;
                _tags.Add(view);
            }
        }

        private void Awake()
        {
            // The template is only the factory's prototype and must not appear as a tag itself.
            _tagTemplate.SetActive(false);
        }
    }
}
