/*
 * Calls the plug-in as the host does, with the site's stand-in on a local port.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obsalin
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test has its own plugin, session and
    /// empty ListIds.
    /// </summary>
    public class AppPluginTests
    {
        private readonly AppPlugin plugin = new AppPlugin(new Account { Code = "C1", Id = "ID9" }, new Form());

        /// <summary>
        /// The stub starts once for the class, and OLX_URL is set before any Collect reads it.
        /// </summary>
        static AppPluginTests()
        {
            OlxStub.Start(18765);
            Environment.SetEnvironmentVariable("OLX_URL", "http://127.0.0.1:18765/");
        }

        private AppSession Run(string keyword, int interval = 0)
        {
            AppSession session = plugin.FrmPlugin.Session;
            session.SearchKeyword = keyword;
            session.Cfg.IntervalNextPageMin = session.Cfg.IntervalNextPageMax = interval;
            session.Cfg.IntervalDetailMin = session.Cfg.IntervalDetailMax = 0;
            // The second Start checks the IsProcessing guard: it must not start a second worker.
            plugin.Start();
            plugin.Start();
            // With a one-second page interval, the wait before page 2 gives Stop time to close the
            // form first.
            if (interval > 0)
            {
                plugin.Stop();
            }
            Assert.True(SpinWait.SpinUntil(() => !session.IsProcessing, 20000));
            return session;
        }

        [Fact]
        public void Name_JoinsCodeAndId()
        {
            // The dot accepts any one character between code and id.
            Assert.Matches("^C1.ID9$", plugin.Name());
        }

        [Fact]
        public void PluginForm_HoldsTheWorkingForm()
        {
            Assert.Same(plugin.PluginForm(), plugin.FrmPlugin.Parent);
        }

        [Fact]
        public void Start_CollectsLeads_ThenCountsUpdatesAndIgnoredSellers()
        {
            AppSession session = Run("honda");
            Assert.Equal(new[] { "081234567890", null, "085711112222" }, session.Results.Select(l => l.Phone));
            // Three page lines (2, 1 and 0 found), three lead lines and Done make seven.
            Assert.Equal(7, session.Logs.Count);
            session.TargetLimit = 2;
            session.Cfg.IsSaveOnlyHasPhone = true;
            // With a limit of 2, only page 1 is read; one seller with a phone is an update, one
            // without is ignored, so the inserts stay at 3 from the first run.
            Run("honda");
            Assert.Equal("Budi", session.Results.Single().Name);
            Assert.Equal(new[] { 3, 1, 1 }, new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
        }

        [Fact]
        public void ResetCount_ZeroesTheCounters()
        {
            AppSession session = Run("honda");
            plugin.ResetCount();
            Assert.Equal(0, session.JmlInsert + session.JmlUpdate + session.JmlIgnored);
        }

        [Fact]
        public void Start_EndsTheRunWithALogLine_WhenARequestFails()
        {
            Assert.Contains("404", Run("sepeda").LastProcess);
        }

        [Fact]
        public void Stop_ClosesTheWorkingForm_AndEndsTheRun()
        {
            // Page 1 is read, but Step returns false on the disposed form and the seller loop
            // never starts.
            Assert.Empty(Run("honda", 1).Results);
            Assert.True(plugin.FrmPlugin.IsDisposed);
        }
    }
}
