namespace Terminus.Game.Unity
{
    /// <summary>
    /// The running battle scene's shared objects.
    /// </summary>
    public static class SceneManager
    {
        public static MatchContext Context { get; set; }
    }
}
