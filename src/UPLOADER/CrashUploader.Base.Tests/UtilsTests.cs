/*
 * Exercises the Utils helpers: option parsing, telling local, UNC and http paths apart, the
 * disk-space and report-size checks, listing a folder's top-level files, and running a child
 * process. Tests that touch the disk work in a random temp folder and delete it recursively in a
 * finally block, so a failed assert still cleans up.
 */
using System;
using System.IO;
using System.Linq;
using CrashUploader.Base;
using Xunit;

namespace CrashUploader.Base.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// A random name under the temp path keeps runs from sharing a folder; the caller must
        /// delete what it gets back.
        /// </summary>
        static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void ParseOptionsReadsTheUploaderOptions()
        {
            var options = Utils.ParseOptions(new[] { "--dumpserver", @"\\srv\dumps", "--reportfolder", "crashes", "--autoreport" });

            Assert.Equal(@"\\srv\dumps", options.DumpServer);
            Assert.Equal("crashes", options.ReportFolder);
            Assert.True(options.AutoReport);
            // The arguments never pass --commitsymbols, so this flag keeps its false value.
            Assert.False(options.CommitSymbols);
        }

        [Fact]
        public void PathKindsAreToldApart()
        {
            Assert.True(Utils.IsLocalPath(@"C:\crashes\dump.dmp"));
            Assert.False(Utils.IsNetworkPath(@"C:\crashes\dump.dmp"));
            Assert.False(Utils.IsInternetPath(@"C:\crashes\dump.dmp"));

            Assert.True(Utils.IsNetworkPath(@"\\server\share"));
            Assert.False(Utils.IsLocalPath(@"\\server\share"));
            Assert.False(Utils.IsInternetPath(@"\\server\share"));

            Assert.True(Utils.IsInternetPath("http://dumps.example.com/upload"));
            Assert.False(Utils.IsLocalPath("http://dumps.example.com/upload"));
            Assert.False(Utils.IsNetworkPath("http://dumps.example.com/upload"));
            // A space in the host makes the check fail, so an http scheme alone is not enough.
            Assert.False(Utils.IsInternetPath("http://not a host"));

            // A bare relative name counts as none of the three kinds.
            Assert.False(Utils.IsLocalPath("dumps"));
            Assert.False(Utils.IsNetworkPath("dumps"));
            Assert.False(Utils.IsInternetPath("dumps"));
        }

        [Fact]
        public void DiskSpaceIsFoundOnlyOnAReadyDrive()
        {
            // The root of the temp path is a drive that exists; a name that is no drive gives
            // false rather than an exception.
            Assert.True(Utils.IsDiskSpaceAvailable(Path.GetPathRoot(Path.GetTempPath()), 1));
            Assert.False(Utils.IsDiskSpaceAvailable("no-such-drive", 1));
        }

        [Fact]
        public void ReportSizeIsLimitedTo10GiB()
        {
            var folder = NewFolder();
            try
            {
                // The files go into a subfolder, so the size check has to count nested files.
                var sub = Directory.CreateDirectory(Path.Combine(folder, "sub")).FullName;
                File.WriteAllText(Path.Combine(sub, "small.dmp"), "dump");
                Assert.True(Utils.CheckReportSize(folder));

                using (var stream = File.Create(Path.Combine(sub, "large.dmp")))
                {
                    // With the 4-byte small.dmp, the folder now holds 10 × 2^30 + 4 bytes, just
                    // past the limit.
                    stream.SetLength(10L * 1024 * 1024 * 1024);
                }
                Assert.False(Utils.CheckReportSize(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FolderContentListsTheFolderOwnFiles()
        {
            // An empty path and a missing folder both give an empty result, not an exception.
            Assert.Empty(Utils.GetFolderContent(""));
            Assert.Empty(Utils.GetFolderContent(Path.Combine(Path.GetTempPath(), "no-such-folder")));

            var folder = NewFolder();
            try
            {
                File.WriteAllText(Path.Combine(folder, "a.dmp"), "a");
                File.WriteAllText(Path.Combine(folder, "b.log"), "b");
                var sub = Directory.CreateDirectory(Path.Combine(folder, "sub")).FullName;
                File.WriteAllText(Path.Combine(sub, "c.dmp"), "c");

                // c.dmp sits in a subfolder and must not appear; the results are sorted before
                // comparison because enumeration order is not fixed.
                var expected = new[] { Path.Combine(folder, "a.dmp"), Path.Combine(folder, "b.log") };
                Assert.Equal(expected, Utils.GetFolderContent(folder).OrderBy(f => f));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RunProcessCollectsExitCodeAndOutput()
        {
            // Runs through /bin/sh, so this test needs a Unix-like system.
            var result = Utils.RunProcessAndGetOutput(new RunParameters
            {
                fileName = "/bin/sh",
                arguments = "-c \"pwd; echo err 1>&2; exit 3\"",
                timeOut = -1,
                workingDirectory = "/",
            });

            Assert.Equal(3, result.Item1);
            // Item2 holds stdout and stderr together: "/" comes from pwd run in the working
            // directory "/", and "err" comes from stderr.
            var lines = result.Item2.Split(Environment.NewLine);
            Assert.Contains("/", lines);
            Assert.Contains("err", lines);
        }

        [Fact]
        public void RunProcessTimesOut()
        {
            var result = Utils.RunProcessAndGetOutput(new RunParameters { fileName = "sleep", arguments = "2", timeOut = 200 });

            // A 200 ms limit on a two-second sleep gives -1 and "Timeout" in place of an exit code
            // and output.
            Assert.Equal(Tuple.Create(-1, "Timeout"), result);
        }
    }
}
