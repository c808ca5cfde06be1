using Xunit;

// The engine stand-in is one global, single-threaded state: tests that drive its player loop run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
