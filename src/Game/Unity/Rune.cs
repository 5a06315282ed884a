namespace Terminus.Game.Unity
{
    /// <summary>
    /// The rune slots of a card clock.
    /// </summary>
    public enum Rune
    {
        First,
        Second,
        Third,
        Fourth
    }
}
