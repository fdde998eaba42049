using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The app keeps its session in static state (App.CurrentCustomer, Settings): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorraLix.Tests
{
    static class TestSettings
    {
        // Settings (the Plugin.Settings stand-in) go to one temporary file for the whole run.
        [ModuleInitializer]
        internal static void UseTemporaryFile() =>
            Environment.SetEnvironmentVariable("NORRALIX_SETTINGS", Path.Combine(Path.GetTempPath(), $"norralix-test-{Guid.NewGuid():N}.json"));
    }
}
