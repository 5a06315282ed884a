using System;
using I2.Loc;
using TMPro;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.Game.SaveLoad;
using Terminus.Game.Shop;
using Terminus.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Camp
{
	public class ShopTests
	{
		[Fact]
		public void LoginOfferShowsTheRewardAndAsksForTheProfileOnOk()
		{
			Build.Reset();
			var root = new GameObject("LoginOffer");
			root.SetActive(false);
			var offer = root.AddComponent<UiLoginOfferBehaviour>();
			offer.Set("_closeButton", Build.Add<Button>(offer, "Close")).Set("_okButton", Build.Add<Button>(offer, "Ok")).Set("_offerText", Build.Add<Localize>(offer, "Text"));
			offer.gameObject.SetActive(true);
			Assert.False(offer.gameObject.activeSelf);

			var (opened, closed, logins) = (0, 0, 0);
			((IScreen) offer).Open.AddListener(() => opened++);
			((IScreen) offer).Close.AddListener(() => closed++);
			Action login = () => logins++;
			UiMessageBus.LoginProfile.Receive += login;
			try
			{
				offer.Show(new GameState());
				Assert.True(offer.gameObject.activeSelf);
				Assert.Equal("100", offer.Get<Localize>("_offerText").GetComponent<LocalizationParamsManager>().GetParameterValue("VALUE"));
				offer.Get<Button>("_okButton").onClick.Invoke();
				EngineHost.RunFrames(60);
				Assert.Equal((1, 0, 1), (opened, closed, logins));
				Assert.False(offer.gameObject.activeSelf);
				offer.Show(new GameState());
				offer.Get<Button>("_closeButton").onClick.Invoke();
				Assert.Equal((2, 1, 1), (opened, closed, logins));
			}
			finally
			{
				UiMessageBus.LoginProfile.Receive -= login;
			}
		}

		[Fact]
		public void EmailPasswordKeepsANonEmptyPasswordAndCancelsOnClose()
		{
			Build.Reset();
			PlayFabAuthProvider.EmailPassword = "secret";
			var root = new GameObject("EnterEmail");
			root.SetActive(false);
			var screen = root.AddComponent<UiEnterEmailPasswordBehaviour>();
			var input = Build.Add<TMP_InputField>(screen, "Input");
			screen.Set("_closeButton", Build.Add<Button>(screen, "Close")).Set("_okButton", Build.Add<Button>(screen, "Ok")).Set("_input", input);
			screen.gameObject.SetActive(true);

			var (oks, cancels) = (0, 0);
			screen.Show(new GameState(), () => oks++, () => cancels++);
			Assert.Equal("secret", input.text);
			input.text = "";
			input.onEndEdit.Invoke("");
			Assert.Equal((0, 0), (oks, cancels));
			Assert.Equal("secret", PlayFabAuthProvider.EmailPassword);
			input.text = "better";
			screen.Get<Button>("_okButton").onClick.Invoke();
			Assert.Equal((1, 0), (oks, cancels));
			Assert.Equal("better", PlayFabAuthProvider.EmailPassword);

			screen.Show(new GameState(), () => oks++, () => cancels++);
			Assert.Equal("better", input.text);
			screen.Get<Button>("_closeButton").onClick.Invoke();
			EngineHost.RunFrames(60);
			Assert.Equal((1, 1), (oks, cancels));
			Assert.False(screen.gameObject.activeSelf);
		}
	}
}
