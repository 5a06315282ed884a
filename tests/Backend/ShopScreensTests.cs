/*
 * Tests the password entry and login offer screens by building each one by hand, wiring its
 * buttons and fields into private fields, and invoking their events. Each test points PlayerPrefs
 * at its own temporary file and resets the engine host before and after, so a stored password
 * cannot reach another test.
 */
using System;
using System.IO;
using I2.Loc;
using Terminus.Game.Messages;
using Terminus.Game.PlayFab;
using Terminus.Game.SaveLoad;
using Terminus.Game.Shop;
using Terminus.Tests.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Backend
{
    public class ShopScreensTests : IDisposable
    {
        private readonly string _prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");

        public ShopScreensTests()
        {
            EngineHost.PlayerPrefsPath = _prefs;
            EngineHost.Reset();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            File.Delete(_prefs);
        }

        /// <summary>
        /// Creates the object inactive so the buttons can be placed in _okButton and _closeButton
        /// before the component wakes on activation.
        /// </summary>
        private static T Screen<T>(out Button ok, out Button close) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var screen = go.AddComponent<T>();
            ok = Scene.Add<Button>("Ok");
            close = Scene.Add<Button>("Close");
            screen.Set("_okButton", ok).Set("_closeButton", close);
            return screen;
        }

        [Fact]
        public void The_password_screen_keeps_only_a_non_empty_password_and_prefills_it()
        {
            var screen = Screen<UiEnterEmailPasswordBehaviour>(out var ok, out var close);
            var input = Scene.Add<TMP_InputField>("Input");
            // Activating the screen leaves it hidden: it stays inactive until Show.
            screen.Set("_input", input).gameObject.SetActive(true);
            Assert.False(screen.gameObject.activeSelf);

            int oks = 0, cancels = 0;
            screen.Show(new GameState(), () => oks++, () => cancels++);
            // With the field empty, OK does not fire the callback.
            ok.onClick.Invoke();
            Assert.Equal(0, oks);

            // Sets the text and submits the same value in one expression; the frames let the
            // screen finish closing before the password and visibility are checked.
            input.onSubmit.Invoke(input.text = "secret");
            EngineHost.RunFrames(60);
            Assert.Equal((1, "secret"), (oks, PlayFabAuthProvider.EmailPassword));
            Assert.False(screen.gameObject.activeSelf);

            // Clearing the field and showing again prefills the stored password; closing then
            // counts one cancel.
            input.text = "";
            screen.Show(new GameState(), () => oks++, () => cancels++);
            Assert.Equal("secret", input.text);
            close.onClick.Invoke();
            Assert.Equal((1, 1), (oks, cancels));
        }

        [Fact]
        public void Closing_the_password_screen_from_the_field_cancels_without_storing()
        {
            var screen = Screen<UiEnterEmailPasswordBehaviour>(out _, out var close);
            var input = Scene.Add<TMP_InputField>("Input");
            screen.Set("_input", input).gameObject.SetActive(true);
            int oks = 0, cancels = 0;
            screen.Show(new GameState(), () => oks++, () => cancels++);

            // A value typed and ended, then closed, is not stored: EmailPassword stays empty in
            // the fresh prefs.
            input.onEndEdit.Invoke(input.text = "typed");
            close.onClick.Invoke();
            Assert.Equal((0, 1, ""), (oks, cancels, PlayFabAuthProvider.EmailPassword));
        }

        [Fact]
        public void The_login_offer_shows_the_reward_and_its_ok_asks_for_the_profile_login()
        {
            var screen = Screen<UiLoginOfferBehaviour>(out var ok, out _);
            var text = Scene.Add<Localize>("Offer");
            screen.Set("_offerText", text).gameObject.SetActive(true);
            var logins = 0;
            // Counts LoginProfile requests sent on the UI bus.
            UiMessageBus.LoginProfile.Receive += () => logins++;

            screen.Show(new GameState());
            ok.onClick.Invoke();

            // The reward of 100 reaches the localized text as its VALUE parameter, and OK sends
            // exactly one profile login request.
            Assert.Equal("100", text.GetComponent<LocalizationParamsManager>().GetParameterValue("VALUE"));
            Assert.Equal(1, logins);
        }
    }
}
