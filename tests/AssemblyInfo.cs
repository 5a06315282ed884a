using Xunit;

// The engine stand-in and the game keep process-wide state, as the engine does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
