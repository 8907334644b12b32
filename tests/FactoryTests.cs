/*
 * Builds a scratch repository once per test class and runs the factory against the file URL of its
 * trunk. The tests check the ranking, exact scores, tree children, revision range and limit, and
 * the file listing with and without externals. They also check credentials over a local svnserve
 * and the exception type for a range before trunk existed. The fixture shells out to svnadmin,
 * svnmucc and svnserve and fails on any nonzero exit. Dispose stops the server and removes the
 * repository and its content file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SharpSvn;
using Xunit;
using static bugspots.net.BugSpotsModelFactory;

namespace bugspots.net.Tests
{
    // r1 lib/x.c, r2 fix #1 trunk/a.c, r3 trunk/sub/b.c with no message, r4 fix #2 trunk/a.c and trunk/c.c, r5 trunk's svn:externals ext -> lib.
    public class SvnRepository : IDisposable
    {
        /// <summary>
        /// A fresh temp directory per fixture, so parallel or repeated runs do not share a
        /// repository.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bugspots-" + Guid.NewGuid().ToString("N"));
        private Process _server;

        public SvnRepository()
        {
            Run("svnadmin", "create " + _dir);
            Trunk = new Uri(new Uri(_dir).AbsoluteUri + "/trunk");
            Commit("init", "mkdir lib put {0} lib/x.c");
            Commit("fix #1 crash in a", "mkdir trunk put {0} trunk/a.c");
            Commit("add b", "mkdir trunk/sub put {0} trunk/sub/b.c");
            // Removing r3's log message makes its message null, which exercises the factory's
            // empty-string fallback. svnadmin changes revision properties without a
            // pre-revprop-change hook.
            Run("svnadmin", "delrevprop " + _dir + " -r 3 svn:log");
            Commit("fix #2 a and c", "put {0} trunk/a.c put {0} trunk/c.c");
            Commit("externals", "propset svn:externals \"^/lib ext\" trunk");
        }

        public Uri Trunk { get; }

        private void Commit(string a_message, string a_actions)
        {
            // Each commit's message is also the content of every file it puts. This makes r4's put
            // of trunk/a.c a real change from r2's content.
            string content = _dir + ".txt";
            File.WriteAllText(content, a_message);
            // -U gives the repository root URL; the action paths such as trunk/a.c are relative to
            // it.
            Run("svnmucc", "-m \"" + a_message + "\" -U " + new Uri(_dir).AbsoluteUri + " " + string.Format(a_actions, content));
        }

        private static void Run(string a_program, string a_arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(a_program, a_arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        // Serves the repository on 127.0.0.1 to alice with the password secret only.
        public Uri Serve()
        {
            // Anonymous users get no access and authenticated users read access, checked against
            // the passwd file written next.
            File.WriteAllText(Path.Combine(_dir, "conf", "svnserve.conf"), "[general]\nanon-access = none\nauth-access = read\npassword-db = passwd\n");
            File.WriteAllText(Path.Combine(_dir, "conf", "passwd"), "[users]\nalice = secret\n");
            // Binding to port 0 lets the system pick a free port, which is released for svnserve
            // to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = Process.Start(new ProcessStartInfo("svnserve", "-d --foreground --listen-host 127.0.0.1 --listen-port " + port + " -r " + _dir) { UseShellExecute = false });
            // Polls up to 50 times, 100 ms apart, until svnserve accepts a connection. If it never
            // does, the loop just ends and the test fails later.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return new Uri("svn://127.0.0.1:" + port + "/trunk");
        }

        public void Dispose()
        {
            if (_server != null)
            {
                _server.Kill();
            }
            Directory.Delete(_dir, true);
            File.Delete(_dir + ".txt");
        }
    }

    public class FactoryTests : IClassFixture<SvnRepository>
    {
        private readonly SvnRepository _repository;

        public FactoryTests(SvnRepository a_repository)
        {
            _repository = a_repository;
        }

        private BugSpotsModel Execute(int a_start, int a_end, int a_limit, BugSpotsGetListViewFiles a_view, IBugSpotsModelFilter a_filter)
        {
            // An empty user name means the factory sets no credentials for the file URL.
            var info = new BugSpotsSvnInfo(_repository.Trunk, "", "", a_start, a_end, a_limit);
            return CreateBugSpotsModel(info, a_view, a_filter);
        }

        [Fact]
        public void Execute_WithRegexFilter_RanksFilesOfFixCommits()
        {
            BugSpotsModel model = Execute(0, 0, 0, BugSpotsGetListViewFiles.DisableViewFiles, new BugSpotsModelRegexFilter(@"fix #\d+"));

            string[] csv = model.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, csv.Length);
            Assert.Equal("File,Score", csv[0]);
            Assert.Equal("/trunk/a.c", csv[1].Split(',')[0]);
            // a.c was fixed in r2, the oldest fix (t = 0), and in r4, the newest (t = 1), so its
            // score is 0.5 + 1/(1+e^12). It is compared to 12 decimal places.
            Assert.Equal(0.5 + 1 / (1 + Math.Exp(12)), double.Parse(csv[1].Split(',')[1], System.Globalization.CultureInfo.InvariantCulture), 12);
            // c.c was fixed only in r4, the newest fix, so it gets exactly 0.5.
            Assert.Equal("/trunk/c.c,0.5", csv[2]);

            BugSpotsFile a = model.GetChildren(null).Cast<BugSpotsFile>().First();
            Assert.True(model.HasChildren(a));
            // Fixes are listed newest first, in log order.
            Assert.Equal(new long[] { 4, 2 }, model.GetChildren(a).Cast<BugSpotsFix>().Select(f => f.Revision));
        }

        /// <summary>
        /// Rows: revisions 3 to HEAD keep only r4. Revision 3 down to 0 keeps only r2. Limit 2
        /// keeps r5 and r4, and r5 changed only the trunk directory. With no filter, every commit
        /// counts, and b.c ranks below c.c because r3 is older than r4.
        /// </summary>
        [Theory]
        [InlineData(3, 0, 0, true, "/trunk/a.c /trunk/c.c")]
        [InlineData(0, 3, 0, true, "/trunk/a.c")]
        [InlineData(0, 0, 2, false, "/trunk/a.c /trunk/c.c")]
        [InlineData(0, 0, 0, false, "/trunk/a.c /trunk/c.c /trunk/sub/b.c")]
        public void Execute_RevisionsAndLimit_NarrowTheFixes(int a_start, int a_end, int a_limit, bool a_regex, string a_files)
        {
            BugSpotsModel model = Execute(a_start, a_end, a_limit, BugSpotsGetListViewFiles.DisableViewFiles, a_regex ? new BugSpotsModelRegexFilter(@"fix #\d+") : null);
            Assert.Equal(a_files, string.Join(" ", model.Files.Select(f => f.Path)));
        }

        [Fact]
        public void Execute_ViewFileList_AddsUnfixedFilesAtZero()
        {
            var filter = new BugSpotsModelRegexFilter(@"fix #\d+");
            BugSpotsModel files = Execute(0, 0, 0, BugSpotsGetListViewFiles.EnableViewFiles, filter);
            Assert.Equal("/trunk/a.c /trunk/c.c /trunk/sub/b.c", string.Join(" ", files.Files.Select(f => f.Path)));
            // The listing adds sub/b.c, which no fix touched, at score 0, so it ranks last.
            Assert.Equal(0, files.Files.Last().Score);

            BugSpotsModel externals = Execute(0, 0, 0, BugSpotsGetListViewFiles.EnableViewFilesExternals, filter);
            // Externals add ext/x.c at 0; among the zero scores, ordinal order puts ext before
            // sub.
            Assert.Equal("/trunk/a.c /trunk/c.c /trunk/ext/x.c /trunk/sub/b.c", string.Join(" ", externals.Files.Select(f => f.Path)));
        }

        [Fact]
        public void Execute_OverSvnserve_SendsUserNameAndPassword()
        {
            Uri trunk = _repository.Serve();
            var filter = new BugSpotsModelRegexFilter(@"fix #\d+");
            BugSpotsModel model = CreateBugSpotsModel(new BugSpotsSvnInfo(trunk, "alice", "secret", 0, 0, 0), BugSpotsGetListViewFiles.DisableViewFiles, filter);
            Assert.Equal("/trunk/a.c /trunk/c.c", string.Join(" ", model.Files.Select(f => f.Path)));
            // A wrong password makes svn fail, and the client maps that failure to an
            // authentication exception.
            Assert.Throws<SvnAuthenticationException>(() => CreateBugSpotsModel(new BugSpotsSvnInfo(trunk, "alice", "wrong", 0, 0, 0), BugSpotsGetListViewFiles.DisableViewFiles, filter));
        }

        [Fact]
        public void Execute_RangeBeforeThePathExisted_ThrowsUnrelatedResources()
        {
            // Revision 1 down to 0 on trunk covers revisions before trunk existed. The client maps
            // svn's error for that to the unrelated-resources exception.
            Assert.Throws<SvnClientUnrelatedResourcesException>(() => Execute(0, 1, 0, BugSpotsGetListViewFiles.DisableViewFiles, null));
        }
    }
}
