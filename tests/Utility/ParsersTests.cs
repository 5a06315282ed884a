/*
 * Tests parsing and small plumbing helpers: YAML and JSON deserialisation, providers and pools
 * backed by a dictionary or delegates, and a table-driven state machine keyed by source state,
 * target state and event.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Terminus.Utility;
using UnityEngine;
using Xunit;
using JsonUtility = Terminus.Utility.JsonUtility;

namespace Terminus.Tests.Utility
{
	public class ParsersTests
	{
		public class RewardConfig
		{
			public string ChestId { get; set; }
			public int MaxLevel { get; set; }
			public List<int> Steps { get; set; }
		}

		public enum Door { Closed, Open, Locked }

		public enum Act { Push, Pull, Lock }

		[Fact]
		public void ParsesJsonAndCamelCaseYamlAndLogsBadJson()
		{
			// The YAML keys are camelCase yet fill PascalCase properties, while the JSON uses the
			// property names as they are.
			var yaml = YamlUtility.Parse<RewardConfig>("chestId: wooden\nmaxLevel: 3\nsteps: [1, 4]\n");
			Assert.Equal(("wooden", 3), (yaml.ChestId, yaml.MaxLevel));
			Assert.Equal(new[] {1, 4}, yaml.Steps);

			var json = JsonUtility.Parse<RewardConfig>("{\"ChestId\":\"iron\",\"MaxLevel\":5}");
			Assert.Equal(("iron", 5), (json.ChestId, json.MaxLevel));

			var logged = new List<LogType>();
			Application.LogCallback log = (message, stack, type) => logged.Add(type);
			Application.logMessageReceived += log;
			try
			{
				// Truncated JSON both throws a JsonException subtype and is logged at exception
				// level.
				Assert.ThrowsAny<JsonException>(() => JsonUtility.Parse<RewardConfig>("{\"MaxLevel\":"));
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			Assert.Contains(LogType.Exception, logged);
		}

		[Fact]
		public void ProvidersRelayAndFallBackAndPoolsRecycle()
		{
			// The type arguments are swapped between the provider class and its interface. A
			// missing key gives the fallback "none".
			IProvider<string, int> names = new DictionaryProvider<int, string>(new Dictionary<int, string> {{1, "one"}}, "none");
			Assert.Equal(("one", "none"), (names.Provide(1), names.Provide(2)));

			IProvider<int> counter = new RelayProvider<int>(() => 7);
			Assert.Equal(7, counter.Provide());

			var recycled = new List<string>();
			IPool<string, int, int> pool = new RelayPool<string, int, int>((a, b) => a + ":" + b, recycled.Add);
			Assert.Equal("1:2", pool.Provide(1, 2));
			pool.Recycle("1:2");
			Assert.Equal(new[] {"1:2"}, recycled);

			// Both relays refuse a null delegate when constructed rather than failing later.
			Assert.Throws<ArgumentNullException>(() => new RelayPool<string, int, int>((a, b) => "", null));
			Assert.Throws<ArgumentNullException>(() => new RelayProvider<string, int>(null));
		}

		[Fact]
		public void StateMachineChangesStateBeforeTheHandlerAndRefusesUnknownEvents()
		{
			var machine = new SimpleStateMachine<Door, Act>();
			var seen = new List<string>();
			// The handler runs after the switch: the machine is already Open here, and Open has no
			// Pull row, so a nested Pull is refused.
			machine[Door.Closed, Door.Open, Act.Pull] = (to, with) =>
			{
				seen.Add(to + " " + with);
				Assert.False(machine.TriggerEvent(Act.Pull, true));
			};
			machine[Door.Open, Door.Closed, Act.Push] = (to, with) => seen.Add(to + " " + with);
			machine[Door.Closed, Door.Locked, Act.Lock] = (to, with) => seen.Add(to + " " + with);

			// The run only works from Closed. An event is refused where no row exists for the
			// current state, and each accepted event moves to its row's target.
			Assert.False(machine.TriggerEvent(Act.Push, true));
			Assert.True(machine.TriggerEvent(Act.Pull));
			Assert.False(machine.TriggerEvent(Act.Lock, true));
			Assert.True(machine.TriggerEvent(Act.Push));
			Assert.True(machine.TriggerEvent(Act.Lock));
			Assert.Equal(new[] {"Open Pull", "Closed Push", "Locked Lock"}, seen);
		}
	}
}
