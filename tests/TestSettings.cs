// The program keeps its state in statics and the stand-ins read their settings from the
// environment, so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
