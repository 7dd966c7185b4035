using Xunit;

// The program keeps its state in statics (Public, Default, the monitors): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
