/*
 * Tests that config text cached in PlayerPrefs under the leagues key replaces the shipped leagues
 * until the key is deleted and the configs are loaded again.
 */
using Terminus.Core.Configs;
using Terminus.Game;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Configs
{
	public class ConfigDataProviderTests
	{
		/// <summary>
		/// Marks the data dirty, then steps the load coroutine to its end without a frame loop.
		/// </summary>
		private static void Load()
		{
			ConfigDataProvider.SetDataIsDirty();
			var load = ConfigDataProvider.LoadAllConfigDataCoroutine(true);
			while (load.MoveNext())
			{
			}
		}

		[Fact]
		public void CachedConfigTextWinsOverTheShippedFileUntilItIsDeleted()
		{
			PlayerPrefs.SetString(ConfigDataProvider.LeaguesKey, "[ { \"Id\": \"cached\", \"League\": 1 } ]");
			try
			{
				Load();
				Assert.Equal("cached", ConfigDataProvider.GetLeague(1).Id);
				Assert.Null(ConfigDataProvider.GetLeague(2));
			}
			finally
			{
				PlayerPrefs.DeleteKey(ConfigDataProvider.LeaguesKey);
			}
			Load();
			Assert.Equal("league_silver", ConfigDataProvider.GetLeague(2).Id);
			Assert.Equal(100, ConfigDataProvider.General.LoginReward);
			Assert.Equal(System.TimeSpan.FromMinutes(1), (System.TimeSpan)ConfigDataProvider.General.DailyQuestRechargeUpdateDelayTime);
		}
	}
}
