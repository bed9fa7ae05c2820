using Xunit;

// The game keeps its state in statics and in one engine world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
