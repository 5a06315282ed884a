/*
 * Shows one mission's title term and the supplies cost of its three difficulties, then fades in.
 * Awake wires each difficulty button to Select, which asks the handler given to Show. A true
 * answer, or the close button, runs Close, which fades the panel out, deactivates it and calls
 * OnClose.
 */
using System;
using I2.Loc;
using TMPro;
using Terminus.Core.Configs;
using Terminus.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Terminus.Game.Camp.UI.MissionsMap
{
	/// <summary>
	/// The panel of one mission: its title, the supplies price of each difficulty and a button to
	/// start each. A chosen difficulty closes the panel when the handler returns true.
	/// </summary>
	public sealed class UIMissionDescriptionContentBehaviour : MonoBehaviour
	{
		[SerializeField] private UiSuppliesView _suppliesView;
		[SerializeField] private Localize _titleText;
		[SerializeField] private Button _normalButton;
		[SerializeField] private Button _mediumButton;
		[SerializeField] private Button _hardButton;
		[SerializeField] private TextMeshProUGUI _normalCostText;
		[SerializeField] private TextMeshProUGUI _mediumCostText;
		[SerializeField] private TextMeshProUGUI _hardCostText;
		[SerializeField] private Button _closeButton;

		/// <summary>
		/// Replaced by each Show, so the listeners wired once in Awake always reach the latest
		/// mission's handler.
		/// </summary>
		private Func<MissionDifficulty, bool> _onDifficultySelected;

		public UiSuppliesView SuppliesView => _suppliesView;

		public Action OnClose { get; set; }

		public MissionModel Mission { get; private set; }

		public void Show(MissionModel mission, Func<MissionDifficulty, bool> onDifficultySelected)
		{
			Mission = mission;
			_onDifficultySelected = onDifficultySelected;
			_titleText.SetTerm($"Missions/Title/{mission.Id}");
			_normalCostText.text = mission.NormalCost.ToString();
			_mediumCostText.text = mission.MediumCost.ToString();
			_hardCostText.text = mission.HardCost.ToString();
			gameObject.Show();
		}

		private void Select(MissionDifficulty difficulty)
		{
			// A false answer leaves the panel open and its buttons usable.
			if (_onDifficultySelected(difficulty))
			{
				Close();
			}
		}

		private void Close()
		{
			gameObject.Hide(null, true);
			// Runs at once, while the panel is still fading out.
			OnClose.Call();
		}

		private void Awake()
		{
			_normalButton.onClick.AddListener(() => Select(MissionDifficulty.Normal));
			_mediumButton.onClick.AddListener(() => Select(MissionDifficulty.Medium));
			_hardButton.onClick.AddListener(() => Select(MissionDifficulty.Hard));
			_closeButton.onClick.AddListener(Close);
		}
	}
}
