namespace Terminus.Game.Messages
{
    /// <summary>
    /// Where a chest was opened from.
    /// </summary>
    public enum OpenChestContext
    {
        ChestsHub,
        Alchemist,
        Market,
        Tavern
    }
}
