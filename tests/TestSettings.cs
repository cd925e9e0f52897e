// WinForms under Mono is not safe to drive from several threads at once: the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
