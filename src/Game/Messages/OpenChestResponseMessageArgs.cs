/*
 * Immutable payload of a chest-opening response: the chest's id and technical name, the place it
 * was opened from and the trophies it granted. All values are set once in the constructor.
 */
using Terminus.Game.SaveLoad;

namespace Terminus.Game.Messages
{
    public sealed class OpenChestResponseMessageArgs : MessageArgs
    {
        public OpenChestResponseMessageArgs(string id, string chestTechnicalName, OpenChestContext context, TrophyState[] trophies)
        {
            Id = id;
            ChestTechnicalName = chestTechnicalName;
            Context = context;
            Trophies = trophies;
        }

        public string Id { get; }

        public string ChestTechnicalName { get; }

        public OpenChestContext Context { get; }

        public TrophyState[] Trophies { get; }
    }
}
