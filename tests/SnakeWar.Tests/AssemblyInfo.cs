using Xunit;

// The stand-in engine is one global scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
