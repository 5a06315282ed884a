/*
 * Covers material-based UI effects. Each writes a float into a shader material on its graphic,
 * returns it to 0 while disabled and can tween it; the brightness effect hands one material to a
 * whole hierarchy.
 */
using System.Collections.Generic;
using Terminus.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class EffectsTests
	{
		/// <summary>
		/// Every effect shader in these tests exposes its strength under this one property name.
		/// </summary>
		private const string Amount = "_EffectAmount";

		[Fact]
		public void GrayscalePushesItsAmountRestoresItWhenDisabledAndTweens()
		{
			EngineHost.Reset();
			var image = Scene.Add<Image>("card");
			var effect = image.gameObject.AddComponent<GrayscaleEffect>();
			effect.Amount = 0.5f;
			EngineHost.RunFrame();
			Assert.Equal("Terminus/UI/Grayscale", image.material.shader.name);
			Assert.Equal(0.5f, image.material.GetFloat(Amount));

			effect.enabled = false;
			// Disabling writes 0 back at once, with no frame needed.
			Assert.Equal(0f, image.material.GetFloat(Amount));

			effect.enabled = true;
			effect.DoAmount(1f, 0.5f);
			EngineHost.RunFrames(10);
			// Partway through the half-second tween the value must lie strictly between start and
			// end, and 30 more frames leave it exactly at 1.
			Assert.InRange(image.material.GetFloat(Amount), 0.51f, 0.99f);
			EngineHost.RunFrames(30);
			Assert.Equal(1f, image.material.GetFloat(Amount));
		}

		[Fact]
		public void ShaderEffectAmountUsesItsShaderOnASpriteOrAButtonGraphic()
		{
			EngineHost.Reset();
			var sprite = Scene.Add<SpriteRenderer>("sprite");
			var effect = sprite.gameObject.AddComponent<ShaderEffectAmount>();
			effect.ShaderPath = ShaderEffectAmount.Whiten;
			effect.DoAmount(0.8f, 0.1f);
			EngineHost.RunFrames(10);
			Assert.Equal("Terminus/UI/Whiten", sprite.material.shader.name);
			Assert.Equal(0.8f, sprite.material.GetFloat(Amount));
			effect.enabled = false;
			Assert.Equal(0f, sprite.material.GetFloat(Amount));

			var button = Scene.Add<Button>("button");
			var target = Scene.Add<Image>("face", button.transform);
			// On a Button the effect works on the button's targetGraphic, the child image, not on
			// the button's own object.
			button.targetGraphic = target;
			var onButton = button.gameObject.AddComponent<ShaderEffectAmount>();
			onButton.ShaderPath = ShaderEffectAmount.Grayscale;
			onButton.Amount = 1f;
			EngineHost.RunFrame();
			Assert.Equal(1f, target.material.GetFloat(Amount));
		}

		[Fact]
		public void EffectsTurnedOffBeforeTheirMaterialIsBuiltLogNothing()
		{
			EngineHost.Reset();
			var logged = new List<string>();
			Application.LogCallback log = (message, stack, type) => logged.Add(message);
			Application.logMessageReceived += log;
			try
			{
				var bare = Scene.Add<Transform>("bare").gameObject.AddComponent<GrayscaleEffect>();
				// With no graphic to build a material for, the effect turns itself off. Neither
				// that nor disabling one by hand may log anything.
				Assert.False(bare.enabled);
				Scene.Add<Image>("icon").gameObject.AddComponent<ShaderEffectAmount>().enabled = false;
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			Assert.Empty(logged);
		}

		[Fact]
		public void BrightnessSharesOneMaterialAcrossTheSubtree()
		{
			EngineHost.Reset();
			var root = Scene.Add<Image>("panel");
			var child = Scene.Add<Image>("icon", root.transform);
			var effect = root.gameObject.AddComponent<BrigtnessEffect>();
			effect.Brightness = 0.3f;
			EngineHost.RunFrame();
			// The child gets the very same material object as the panel, so one brightness value
			// drives both.
			Assert.Same(root.material, child.material);
			Assert.Equal("Terminus/UI/Brightness", child.material.shader.name);
			Assert.Equal(0.3f, child.material.GetFloat(Amount));
		}
	}
}
