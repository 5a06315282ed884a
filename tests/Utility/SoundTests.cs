/*
 * Drives the FMOD sound cache against a recording sound engine. It covers one-shots versus
 * restorable started sounds, parameter updates sent to instances, emitters or the restorable
 * cache, and stopping, releasing and restoring that cache. It also covers 3D emitters with
 * overridden depth and bank name building.
 */
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using Terminus.Assets.Scripts.FMOD;
using Terminus.FMOD;
using Terminus.Utility;
using UnityEngine;
using Xunit;

namespace Terminus.Tests.Utility
{
	public class SoundTests
	{
		/// <summary>
		/// Null when nothing with that path is playing; SingleOrDefault throws if two instances
		/// share the path.
		/// </summary>
		private static EventInstanceRecord Playing(string path) => SoundEngine.Playing(path).SingleOrDefault();

		private static void ResetSound()
		{
			EngineHost.Reset();
			FmodSoundCache.StopFadeoutAll();
			SoundEngine.Reset();
		}

		[Fact]
		public void CachePlaysStartsRestorableSoundsAndSetsParameters()
		{
			ResetSound();
			FmodSoundCache.PlayOneShot("event:/ui/click", "pitch", 2f);
			FmodSoundCache.PlayOneShot("event:/ui/click");
			var click = Playing("event:/ui/click");
			// Both one-shots land on the same instance, started twice, and the parameter set by
			// the first call is still there.
			Assert.Equal(2, click.StartCount);
			Assert.Equal(2f, click.Parameters["pitch"]);

			FmodSoundCache.Start("event:/music/camp", "theme", 1f);
			FmodSoundCache.Start("event:/music/camp", "theme", 5f);
			var music = Playing("event:/music/camp");
			// Starting an already started sound is ignored, including its new parameter value.
			Assert.Equal((1, 1f), (music.StartCount, music.Parameters["theme"]));

			FmodSoundCache.SetParameterCached("event:/music/camp", "theme", 3f);
			FmodSoundCache.SetParameterCached("event:/ui/click", "pitch", 9f);
			FmodSoundCache.SetParameterOneShot("event:/ui/click", "volume", 0.5f);
			Assert.Equal(3f, music.Parameters["theme"]);
			Assert.Equal(3f, FmodSoundCache.GetRestorableCache()["event:/music/camp"].Value);
			// SetParameterCached changes the started sound and its restorable entry but leaves the
			// one-shot's pitch at 2, while SetParameterOneShot does reach the one-shot. The
			// one-shot is not in the restorable cache.
			Assert.Equal((2f, 0.5f), (click.Parameters["pitch"], click.Parameters["volume"]));
			Assert.False(FmodSoundCache.GetRestorableCache().ContainsKey("event:/ui/click"));

			var ambience = Scene.Add<StudioEventEmitter>("Ambience");
			FmodSoundCache.SetParameter("Ambience", "wind", 0.7f);
			FmodSoundCache.SetParameter("Nowhere", "wind", 0.7f);
			// The name picks the emitter's object; an unknown name is skipped without an error.
			Assert.Equal(0.7f, ambience.Parameters["wind"]);
		}

		[Fact]
		public void CacheStopsReleasesAndRestoresItsRestorableSet()
		{
			ResetSound();
			FmodSoundCache.Start("event:/music/camp", "theme", 2f);
			FmodSoundCache.Start("event:/amb/wind");
			var saved = new Dictionary<string, FmodParam>(FmodSoundCache.GetRestorableCache());

			FmodSoundCache.ClearRestorableCache();
			Assert.Null(Playing("event:/music/camp"));
			// Clearing stops both started instances with fade-out, releases them and empties the
			// cache.
			Assert.All(SoundEngine.Instances, i => Assert.Equal((false, true, STOP_MODE.ALLOWFADEOUT), (i.IsPlaying, i.IsReleased, i.LastStopMode)));
			Assert.Empty(FmodSoundCache.GetRestorableCache());

			FmodSoundCache.SetRestorableCache(saved);
			Assert.Equal(2f, Playing("event:/music/camp").Parameters["theme"]);
			Assert.NotNull(Playing("event:/amb/wind"));
			// Restoring restarts each saved sound with its saved parameter and keeps the saved
			// order.
			Assert.Equal(new[] {"event:/music/camp", "event:/amb/wind"}, FmodSoundCache.GetRestorableCache().Keys);

			FmodSoundCache.StopFadeOut("event:/amb/wind");
			FmodSoundCache.ReleaseByName("event:/amb/wind");
			Assert.Null(Playing("event:/amb/wind"));
			// Stopping and releasing wind also drops it from the restorable cache, leaving only
			// the music.
			Assert.Single(FmodSoundCache.GetRestorableCache());
		}

		[Fact]
		public void DepthOverrideMovesTheEmittersSoundToItsDepth()
		{
			ResetSound();
			SoundEngine.Events3D.Add("event:/bat/unit");
			var go = new GameObject("unit");
			go.transform.position = new Vector3(3, 2, 0);
			var emitter = go.AddComponent<StudioEventEmitter>();
			emitter.Event = "event:/bat/unit";
			emitter.PlayEvent = EmitterGameEvent.ObjectStart;
			var depth = go.AddComponent<StudioEventEmitterDepthOverride>();
			depth.Depth = 5;
			EngineHost.RunFrame();

			var position = Playing("event:/bat/unit").Attributes.position;
			// x and y follow the transform and z takes the override's depth. The instance is not
			// attached to the emitter's object, and a new depth reaches it on the next frame.
			Assert.Equal((3f, 2f, 5f), (position.x, position.y, position.z));
			Assert.False(RuntimeManager.IsAttached(emitter.EventInstance));

			depth.Depth = 7;
			EngineHost.RunFrame();
			Assert.Equal(7f, Playing("event:/bat/unit").Attributes.position.z);
		}

		[Fact]
		public void BankNamesFollowOverridesWithoutSides()
		{
			FmodBankName.Overrides = null;
			Assert.Equal("fmod_bat_orc_front", FmodBankName.ForUnit("orc_front"));
			FmodBankName.Overrides = new Dictionary<string, string> {{"orc", "brute"}};
			try
			{
				// Without overrides the full unit name is kept. With an override map set, the side
				// suffix is dropped, then the base name is replaced when it has an entry.
				Assert.Equal("fmod_bat_brute", FmodBankName.ForUnit("orc_back"));
				Assert.Equal("fmod_bat_elf", FmodBankName.ForUnit("elf_front"));
			}
			finally
			{
				FmodBankName.Overrides = null;
			}
			Assert.Equal(("fmod_mus_bat_storm", "fmod_storm"), (FmodBankName.ForBattleMusicTheme("storm"), FmodBankName.ForBattleEventMusicTheme("storm")));
		}
	}
}
