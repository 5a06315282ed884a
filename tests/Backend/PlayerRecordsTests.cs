/*
 * Tests the extension readers and conversions over stored player records, each on hand-built
 * dictionaries, inventory items or shop states with no server. They check parsed values and the
 * defaults for missing, empty or unreadable input. One test switches the thread culture to German
 * and restores it afterwards to check decimal points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlayFab.ClientModels;
using Terminus.Core.Configs;
using Terminus.Game.PlayFab;
using Terminus.Game.SaveLoad;
using Xunit;
using WireTrophy = Terminus.Game.PlayFab.TrophyState;

namespace Terminus.Tests.Backend
{
    public class PlayerRecordsTests
    {
        /// <summary>
        /// Builds the record dictionary the readers take, one UserDataRecord per pair; a repeated
        /// key makes ToDictionary throw.
        /// </summary>
        private static Dictionary<string, UserDataRecord> Records(params (string key, string value)[] records) =>
            records.ToDictionary(r => r.key, r => new UserDataRecord {Value = r.value});

        [Fact]
        public void Records_are_read_and_a_missing_or_empty_record_gives_the_default()
        {
            // Missions is present but empty; it should read as null, as absent records do.
            var data = Records(("PlayerData", "{\"Tutorial\":3,\"KnownCards\":[\"elf\"],\"LeaguePending\":true}"),
                               ("CardsExperience", "{\"Experience\":[{\"Id\":\"c1\",\"Level\":2,\"Experience\":7}]}"),
                               ("Missions", ""),
                               ("Shop", "{\"FreeChestReady\":\"2030-01-02T03:04:05Z\",\"Offers\":[],\"Items\":[]}"));

            var client = data.GetClientData();
            Assert.Equal(3, client.Tutorial);
            Assert.True(client.LeaguePending);
            Assert.Equal(new[] {"elf"}, client.KnownCards);
            // 7 is the entry's Experience field, not its Level of 2.
            Assert.Equal(7, data.GetCardsExperienceServerData().Single().Experience);
            Assert.NotNull(data.GetShopData().FreeChestReadyTime);
            Assert.Null(data.GetPlayerMissionsData());
            Assert.Null(Records().GetServerData());
            Assert.Null(Records().GetCardsExperienceServerData());

            Assert.Equal(0, new List<StatisticValue>().GetStatistic("PvP_Points"));
            Assert.Equal(5, new List<StatisticValue> {new StatisticValue {StatisticName = "PvP_Points", Value = 5}}.GetStatistic("PvP_Points"));
            // Text that isn't a number reads as 0 in both kinds of dictionary.
            Assert.Equal(0, Records(("n", "x")).GetInt("n"));
            Assert.Equal(0, new Dictionary<string, string> {{"b", "yes"}}.GetInt("b"));
            Assert.False(new Dictionary<string, string> {{"b", "yes"}}.GetBool("b"));
            Assert.True(new Dictionary<string, string> {{"b", "True"}}.GetBool("b"));
        }

        [Fact]
        public void A_stored_decimal_reads_and_writes_with_a_point_in_a_comma_region()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so these checks expect a point both when reading
            // and when writing.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5f, new Dictionary<string, string> {{"f", "1.5"}}.GetFloat("f"));
                Assert.Equal("2.5", new Dictionary<string, string>().Set("f", 2.5f)["f"]);
            }
            finally
            {
                // Restored in finally so a failed assertion can't leave German formatting on for
                // later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Inventory_items_become_cards_with_their_experience_and_new_mark()
        {
            // Experience is matched on the instance id i1, while the known list holds item ids
            // such as elf.
            var experience = new List<ExperienceData> {new ExperienceData {Id = "i1", Level = 3, Experience = 12}};
            var known = new List<string> {"elf"};

            var card = new ItemInstance {ItemInstanceId = "i1", ItemId = "elf"}.GetCardState(experience, known);
            var fresh = new ItemInstance {ItemInstanceId = "i2", ItemId = "orc"}.GetCardState(experience, known);

            // i1 has an entry and elf is known. i2 has none and orc is unknown, so it gets level
            // 1, 0 experience and is new.
            Assert.Equal((3, 12, false), (card.Level, card.Experience, card.IsNew));
            Assert.Equal((1, 0, true), (fresh.Level, fresh.Experience, fresh.IsNew));
            Assert.Equal("orc", fresh.TechnicalName);
        }

        [Fact]
        public void A_server_trophy_converts_and_unknown_names_give_the_default()
        {
            // Assigning the wire trophy to the save-load type uses the conversion under test.
            Game.SaveLoad.TrophyState card = new WireTrophy {Type = "CARD", Id = "i1", TechnicalName = "elf", IsDuplicate = true};
            Game.SaveLoad.TrophyState gold = new WireTrophy {Type = "GOLD", CurrencyCode = "AU", CurrencyAmount = 40};
            Game.SaveLoad.TrophyState odd = new WireTrophy {Type = "Gem", CurrencyCode = "XX"};

            Assert.Equal((TrophyType.CARD, "i1", "elf", true), (card.Type, card.Id, card.TechnicalName, card.IsDuplicate));
            Assert.Equal((TrophyType.GOLD, ShopCurrency.AU, 40), (gold.Type, gold.Currency, gold.CurrencyAmount));
            // Gem and XX aren't recognised, so both fall back to the defaults.
            Assert.Equal((TrophyType.NONE, ShopCurrency.None), (odd.Type, odd.Currency));
            Assert.Null((Game.SaveLoad.TrophyState) (WireTrophy) null);
        }

        [Fact]
        public void The_shop_finds_offers_before_items_and_applies_its_depletion_rules()
        {
            // Offer and item share id p: GetProduct should return the offer, GetItem the item.
            var offer = new OfferState {Id = "p", Price = CurrencyValue.RM(5), IsSingleOffer = true};
            var item = new ItemState {Id = "p", Price = CurrencyValue.ST(10), Grants = CurrencyValue.AU(100)};
            var shop = new ShopState {Offers = new[] {offer}, Items = new[] {item, new ItemState {Id = "i", IsSingleOffer = true, IsPurchased = true}}};

            Assert.Same(offer, shop.GetProduct("p"));
            Assert.Same(item, shop.GetItem("p"));
            Assert.Null(shop.GetProduct("unknown"));
            Assert.True(shop.GetItem("i").IsDepleted);

            Assert.False(offer.IsDepleted);
            offer.IsPurchased = true;
            Assert.True(offer.IsDepleted);
            // Zero time left depletes an offer; a null RemainsTime does not.
            Assert.True(new OfferState {RemainsTime = TimeSpan.Zero}.IsDepleted);
            Assert.False(new OfferState {RemainsTime = null}.IsDepleted);

            // A date without a time parses to midnight; text that isn't a date gives null.
            Assert.Equal(new DateTime(2030, 1, 2), new ShopState {FreeChestReady = "2030-01-02"}.FreeChestReadyTime);
            Assert.Null(new ShopState {FreeChestReady = "soon"}.FreeChestReadyTime);
            Assert.Equal(ShopCurrency.None, new CurrencyValue {Currency = "gems"}.ShopCurrency);
            // Through the interface, an item grants exactly its one Grants value.
            Assert.Equal(new[] {item.Grants}, ((IShopProductState) item).Grant);
        }
    }
}
