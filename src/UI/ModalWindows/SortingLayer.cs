namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// The layer a modal window is drawn on.
    /// </summary>
    public enum SortingLayer
    {
        Default,
        Options,
        BattleResults
    }
}
