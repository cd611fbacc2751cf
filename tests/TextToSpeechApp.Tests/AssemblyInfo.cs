// The Forms statics and the service stand-in are global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
