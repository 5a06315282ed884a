/*
 * Checks the localization layer over I2 Localization: translation with named parameters, raw term
 * text, duration formatting per language, choice of start-up language, a Localize component fed
 * with parameters, and per-language numbers and flags.
 */
using System;
using I2.Loc;
using Terminus.Extensions;
using Terminus.Utility;
using TMPro;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class LocalizationTests
	{
		[Fact]
		public void TranslatesWithParametersAndGivesRawTermsAndTimes()
		{
			EngineHost.Reset();
			LocalizationManager.CurrentLanguageCode = "en";

			var @params = LocalizationUtility.GetParams();
			@params.SetParameterValue("MINTS", "07");
			@params.SetParameterValue("SECND", "30");
			Assert.Equal("07m 30s", LocalizationUtility.GetTranslation("CommonUI/TimeMinsFormat", @params));
			Assert.Equal("{[MINTS]}m {[SECND]}s", LocalizationUtility.Get("CommonUI/TimeMinsFormat"));
			Assert.True(LocalizationUtility.IsTermValid("CommonUI/TimeMinsFormat"));
			Assert.False(LocalizationUtility.IsTermValid("CommonUI/Missing"));

			// GetParams hands back one shared object, and translating with it empties it
			// afterwards, so parameters set for one call are gone by the next.
			Assert.Same(@params, LocalizationUtility.GetParams());
			Assert.Empty(@params._Params);

			// Once there is an hour or more, only the hours and minutes parts show. 1 day 2 h 5 m
			// 9 s prints 02h, not 26h, and drops the seconds.
			Assert.Equal("02h 05m", new TimeSpan(1, 2, 5, 9).ToLocalizedString());
			Assert.Equal("59m 09s", new TimeSpan(0, 59, 9).ToLocalizedString());
			LocalizationManager.CurrentLanguageCode = "ru";
			Assert.Equal("04м 09с", new TimeSpan(0, 4, 9).ToLocalizedString());
		}

		[Fact]
		public void StartUpKeepsTheSavedLanguageElseTakesTheSystemOneAndDisablesTheRest()
		{
			EngineHost.Reset();
			var source = LocalizationManager.Sources[0];
			var french = new LanguageData {Name = "French", Code = "fr"};
			source.mLanguages.Add(french);
			try
			{
				LocalizationManager.CurrentLanguageCode = "ru";
				LocalizeUtility.InitializeI2();
				Assert.Equal("ru", LocalizationManager.CurrentLanguageCode);
				// The saved ru is kept. The appended French entry ends with flag 1, while the two
				// languages before it stay at 0.
				Assert.Equal(new byte[] {0, 0, 1}, source.mLanguages.ConvertAll(l => l.Flags));

				LocalizationManager.CurrentLanguageCode = "xx";
				LocalizeUtility.InitializeI2();
				var expected = Application.systemLanguage == SystemLanguage.Russian ? "ru" : "en";
				// An unknown saved code falls back to Russian on a Russian system and to English
				// otherwise. That choice also becomes the default code.
				Assert.Equal(expected, LocalizationManager.CurrentLanguageCode);
				Assert.Equal(expected, LocalizeUtility.DefaultLanguageCode);
			}
			finally
			{
				source.mLanguages.Remove(french);
			}
		}

		[Fact]
		public void LocalizeShowsItsTermWithTheParametersSetOnIt()
		{
			EngineHost.Reset();
			LocalizationManager.CurrentLanguageCode = "en";
			var text = Scene.Add<TextMeshProUGUI>("time");
			var localize = text.gameObject.AddComponent<Localize>();
			localize.SetTerm("CommonUI/TimeHoursFormat");

			localize.SetParam("HOURS", 3).SetParam("MINTS", "15");
			// Each SetParam returns the component for chaining and refreshes the text at once.
			// Switching language later re-renders with the same parameters.
			Assert.Equal("3h 15m", text.text);

			LocalizationManager.CurrentLanguageCode = "ru";
			Assert.Equal("3ч 15м", text.text);
		}

		[Fact]
		public void LocalizableArgsReadNumbersAndFlagsOfTheCurrentLanguage()
		{
			EngineHost.Reset();
			LocalizationManager.CurrentLanguageCode = "en";
			Assert.Equal(0.03f, LocalizableArgs.AuthorTextLetterPrintDelay);
			Assert.Equal(0.4f, LocalizableArgs.AuthorTextSentencePrintDelay);
			Assert.Equal(12.5f, LocalizableArgs.MultiplayerTeamManagementTooltipLayoutSpacing);
			Assert.True(LocalizableArgs.IsInitialLetterEnabled);

			LocalizationManager.CurrentLanguageCode = "ru";
			Assert.Equal(0.04f, LocalizableArgs.AuthorTextLetterPrintDelay);
			Assert.False(LocalizableArgs.IsInitialLetterEnabled);
		}
	}
}
