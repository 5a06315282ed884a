/*
 * Converts the starting data of a game between GameStartData and a serializable proxy. Currency
 * ints copy directly, the three string collections pass through SerializationUtility.Convert item
 * by item, and Exp goes through the ExpCardsCountDataProxy conversions.
 */
using System;
using Terminus.Core.Configs;
using Terminus.UnitySerialization;

namespace Terminus.Core.UnitySerialization
{
    [Serializable]
    public sealed class GameStartDataProxy
    {
        public bool NotNull;

        public int Gold;
        public int Strix;
        public int Flask;
        public ListProxyString Units;
        public ListProxyString Cards;
        public ListProxyString Free;
        /// <summary>
        /// Holds a nested proxy whose own NotNull decides whether Exp reads back as null,
        /// separately from this proxy's NotNull.
        /// </summary>
        public ExpCardsCountDataProxy Exp;
        public int DuplicatesCount;

        public static bool IsNull(GameStartDataProxy proxy)
        {
            if (proxy == null)
                return true;
            return !proxy.NotNull;
        }

        public static implicit operator GameStartData(GameStartDataProxy proxy)
        {
            // A proxy with NotNull false reads as null even when Gold, Units or Exp hold data.
            if (IsNull(proxy))
                return null;
            return new GameStartData
            {
                Gold = proxy.Gold,
                Strix = proxy.Strix,
                Flask = proxy.Flask,
                Units = SerializationUtility.Convert<string, string>(proxy.Units, a=>a),
                Cards = SerializationUtility.Convert<string, string>(proxy.Cards, a=>a),
                Free = SerializationUtility.Convert<string, string>(proxy.Free, a=>a),
                Exp = proxy.Exp,
                DuplicatesCount = proxy.DuplicatesCount,
            };
        }

        public static implicit operator GameStartDataProxy(GameStartData origin)
        {
            if (Equals(origin, null))
                return null;

            // Units, Cards and Free each convert with an identity selector, so each string is
            // carried over as it stands. A null Exp stays null through the nested operator.
            return new GameStartDataProxy
            {
                NotNull = true,

                Gold = origin.Gold,
                Strix = origin.Strix,
                Flask = origin.Flask,
                Units = SerializationUtility.Convert<string, string>(origin.Units, a=>a),
                Cards = SerializationUtility.Convert<string, string>(origin.Cards, a=>a),
                Free = SerializationUtility.Convert<string, string>(origin.Free, a=>a),
                Exp = origin.Exp,
                DuplicatesCount = origin.DuplicatesCount,
            };
        }        
    }
}
