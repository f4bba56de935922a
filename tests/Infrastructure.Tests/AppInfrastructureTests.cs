/*
 * Checks the shared application services against a temporary settings folder: the recent-file
 * list, saved options and language, the singleton user log, the sorted observable list and the
 * resource texts. Any test that persists data calls TestHome.Use first, because its static
 * constructor must redirect the settings folder before Pathname.Appdata is read. The options and
 * language test clears a singleton to imitate a restart. The user-log test swaps the thread's
 * SynchronizationContext for a queue, so the test decides when posted work runs. AssertAllResolve
 * is also used by the WiringCheck resource tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace Infrastructure.Tests
{
    /// <summary>Points Pathname.Appdata (ApplicationData under Mono) at a temporary folder.</summary>
    internal static class TestHome
    {
        static TestHome()
        {
            // This runs once per process, and the new GUID means each run starts with no saved
            // recent files, options or language.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "InfrastructureTests-" + Guid.NewGuid().ToString("N")));
        }

        public static void Use()
        {
            // Calling this static method runs the static constructor first, and the assertion
            // confirms the redirect took effect before any file is written.
            Assert.StartsWith(Path.GetTempPath(), Pathname.Appdata);
        }
    }

    public class AppInfrastructureTests
    {
        // J5: most recent first, no duplicates, at most ten, no unnamed entry, removal, and the same list after a restart.
        [Fact]
        public void RecentFilesKeepOrderAndLimitAcrossRestart()
        {
            TestHome.Use();
            var mru = new MruManager();
            int changes = 0;
            mru.RecentFilesChanged += (s, e) => changes++;
            // Twelve inserts into a list capped at ten push out f0 and f1, leaving f11 down to f2.
            for (int i = 0; i < 12; i++)
                mru.InsertFile("f" + i + ".wcproj");
            // This name differs from f5 only in case, yet the expected list has F5 at the front
            // and no f5. So a duplicate is matched regardless of case, moved to the front and kept
            // in its new spelling.
            mru.InsertFile("F5.wcproj");
            // A null name adds no entry.
            mru.InsertFile(null);
            mru.RemoveFile("f9.wcproj");
            mru.RemoveFile("absent.wcproj");
            // Sixteen calls give fourteen notifications; the null insert and the removal of an
            // absent name are the two calls that leave the list unchanged.
            Assert.Equal(14, changes);
            // Removing f9 leaves nine entries, so asking for ten returns all nine.
            var expected = new[] { "F5.wcproj", "f11.wcproj", "f10.wcproj", "f8.wcproj", "f7.wcproj", "f6.wcproj", "f4.wcproj", "f3.wcproj", "f2.wcproj" };
            Assert.Equal(expected, mru.RecentFiles(10).Select(f => f.Path));
            // A new manager reads the persisted list, and the count keeps only its first four
            // entries.
            Assert.Equal(expected.Take(4), new MruManager().RecentFiles(4).Select(f => f.Path));
        }

        // J17: the options and the language come back after a restart.
        [Fact]
        public void OptionsAndLanguageSurviveRestart()
        {
            TestHome.Use();
            Options.Instance.PdfOptions.Orientation = Orientations.Landscape;
            Options.Instance.PdfOptions.DistributorName = "Distributor";
            Options.Instance.PdfOptions.Author = "Author";
            Options.Instance.ExtraUpldSw = "/UP";
            Options.Instance.SkipIdCheckOnDownload = true;
            Options.Save();
            // Clearing the private static instance field makes the next Options.Instance load from
            // the saved file, imitating a restart without a new process.
            typeof(Options).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var read = Options.Instance;
            Assert.Equal(Orientations.Landscape, read.PdfOptions.Orientation);
            Assert.Equal("Distributor", read.PdfOptions.DistributorName);
            Assert.Equal("Author", read.PdfOptions.Author);
            Assert.Equal("/UP", read.ExtraUpldSw);
            Assert.True(read.SkipIdCheckOnDownload);

            var language = new ApplicationLanguage();
            // A fresh settings folder starts in English.
            Assert.Equal("en", language.Language);
            string changed = null;
            // The handler receives the new language code.
            language.LanguageChaged += (s, l) => changed = l;
            language.Language = "de";
            Assert.Equal("de", changed);
            // A new instance reads back the stored choice.
            Assert.Equal("de", new ApplicationLanguage().Language);
        }

        /// <summary>
        /// Queues each Post instead of running it. The lock guards the list because Post is called
        /// from the worker thread.
        /// </summary>
        private class QueueContext : SynchronizationContext
        {
            public readonly List<Action> Posted = new List<Action>();
            public override void Post(SendOrPostCallback d, object state) { lock (Posted) Posted.Add(() => d(state)); }
        }

        // The user log collects messages; from a worker thread they reach the log through the UI context.
        [Fact]
        public void UserLogCollectsMessagesOnTheUiContext()
        {
            var previous = SynchronizationContext.Current;
            var ui = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                var logger = DataLogger.GetInstance();
                // GetInstance returns one shared logger.
                Assert.Same(logger, DataLogger.GetInstance());
                // Added on the thread that owns the context, so it lands in Logs at once.
                logger.AddFormat("direct {0}", 1);
                var worker = new Thread(() => DataLogger.GetInstance().Add("from worker"));
                worker.Start();
                // Join makes sure the worker has finished before the checks.
                worker.Join();
                Assert.Contains("direct 1", logger.Logs);
                // The worker's message is still waiting in the queue, not yet in Logs.
                Assert.DoesNotContain("from worker", logger.Logs);
                // Exactly one callback was posted, and running it delivers the message as the last
                // entry.
                ui.Posted.Single()();
                Assert.Equal("from worker", logger.Logs.Last());
            }
            finally
            {
                // Restored so that later tests on this thread do not post into this queue.
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private class Item : IComparable<Item>
        {
            public int Order;
            public string Name;
            /// <summary>
            /// Any item sorts after null; otherwise only Order decides, and Name plays no part.
            /// </summary>
            public int CompareTo(Item other) { return other == null ? 1 : Order.CompareTo(other.Order); }
        }

        // J1: menu and toolbar lists stay sorted by Order, equal orders in the order of registration.
        [Fact]
        public void SortedListKeepsOrder()
        {
            var list = new ObservableSortedList<Item>();
            int notified = 0;
            list.CollectionChanged += (s, e) => notified++;
            foreach (var item in new[] { new Item { Order = 5, Name = "a" }, new Item { Order = 1, Name = "b" }, new Item { Order = 5, Name = "c" }, new Item { Order = 3, Name = "d" } })
                list.Add(item);
            // Orders 5, 1, 5, 3 give b (1), d (3), then a and c, which share order 5, in the order
            // they were added.
            Assert.Equal("bdac", string.Concat(list.Select(i => i.Name)));
            // One notification per Add.
            Assert.Equal(4, notified);
        }

        // Every text of the application's resources resolves to its English text.
        [Fact]
        public void LanguageTextsResolve()
        {
            Assert.Equal("_Tools", ZALRIVO.App.Infrastructure.Resources.Language.LabelTools);
            Assert.Equal("Ctrl+N", ZALRIVO.App.Infrastructure.Resources.Language.ShotcutKeyNew);
            AssertAllResolve(typeof(ZALRIVO.App.Infrastructure.Resources.Language));
        }

        internal static void AssertAllResolve(Type language)
        {
            // Reads every public static string property by reflection and uses the property name
            // as the failure message, so an empty text can be traced.
            foreach (var property in language.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)))
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name);
        }
    }
}
