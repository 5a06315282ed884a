namespace Terminus.Game.Unity
{
    /// <summary>
    /// The state a unit view shows; the master state is the idle one it returns to after an animation.
    /// </summary>
    public sealed class UnitViewStateMachine
    {
        public const string MasterState = "master";

        public string State { get; private set; } = MasterState;

        public bool IsShowingMaster => State == MasterState;

        public void Show(string state)
        {
            State = state;
        }

        public void ShowMaster()
        {
            Show(MasterState);
        }
    }
}
