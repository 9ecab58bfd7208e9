using Xunit;

// WinForms under Mono and the EventLogger singleton are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
