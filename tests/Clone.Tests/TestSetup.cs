using Xunit;

// The client (CloneApp) and the engine stand-in are static worlds: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
