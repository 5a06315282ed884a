/*
 * Maps a Building value to the OpenChestContext of the same name; only Alchemist, Market and
 * Tavern have a match.
 */
using System;
using Terminus.Core.Configs;

namespace Terminus.Game.Messages
{
    public static class OpenChestContextExtensions
    {
        public static OpenChestContext ToOpenChestContext(this Building building)
        {
            switch (building)
            {
                case Building.Alchemist:
                    return OpenChestContext.Alchemist;

                case Building.Market:
                    return OpenChestContext.Market;

                case Building.Tavern:
                    return OpenChestContext.Tavern;

                default:
                    // Every other building throws ArgumentOutOfRangeException, with the building's
                    // name passed as the parameter name.
                    throw new ArgumentOutOfRangeException(building.ToString());
            }
        }
    }
}
