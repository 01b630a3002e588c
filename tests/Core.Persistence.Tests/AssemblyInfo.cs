using Xunit;

// The tests share the static CoreMetrics counter, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
