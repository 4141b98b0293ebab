using Xunit;

// Windows Forms under Mono runs on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
