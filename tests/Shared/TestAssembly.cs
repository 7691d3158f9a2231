using Xunit;

// The program keeps its state in statics (Program.RM, Program.User, the registry): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
