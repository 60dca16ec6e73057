/*
 * Static helpers for the uploader: regex tests that classify a path as local, UNC or internet,
 * argument parsing that ends the process on failure, free-space and report-size checks, a report
 * file listing, and a process runner. The runner starts a hidden process, appends stdout and
 * stderr into one locked string, and returns the exit code together with that text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using CommandLine;

namespace CrashUploader.Base
{
    public class Utils
    {

        /// <summary>
        /// Accepts a drive letter or \\host\share root, then folders of word characters only, then
        /// a last segment of two or more word or dot characters; "C:\dumps\a.dmp" matches.
        /// </summary>
        private static string LocalPathPattern = @"^(?:[a-zA-Z]\:|\\\\[\w\.]+\\[\w.$]+)\\(?:[\w]+\\)*\w([\w.])+$";
        /// <summary>
        /// Anchored only at the start: two backslashes, a host, then at least one segment;
        /// "\\srv\share" matches and "\\srv" does not.
        /// </summary>
        private static string NetworkPathPattern = @"^\\{2}[\w-]+(\\{1}(([\w-][\w-\s]*[\w-]+[$$]?)|([\w-][$$]?$)))+";
        // credits: https://stackoverflow.com/questions/18588482/url-validation-regex
        private static string InternetPathPattern =
            @"^((http|https|ftp|)\://)?[a-zA-Z0-9\-\.]+\.[a-zA-Z](:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&amp;%\$#\=~])*[^\.\,\)\(\s]$";

        public static bool IsNetworkPath(string Path)
        {
            if (Regex.IsMatch(Path, NetworkPathPattern))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsLocalPath(string Path)
        {
            if (Regex.IsMatch(Path, LocalPathPattern))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool IsInternetPath(string Path)
        {
            if (Regex.IsMatch(Path, InternetPathPattern))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static ApplicationArguments ParseOptions(string[] args)
        {
            var parserResult = Parser.Default.ParseArguments<ApplicationArguments>(args);
            // The parser has already printed its errors, and exit code -2 ends the process, so
            // this method never returns null.
            if (parserResult.Tag == ParserResultType.NotParsed)
            {
                Console.WriteLine(@"Cannot parse arguments!");
                Environment.Exit(-2);
            }
            return (parserResult as Parsed<ApplicationArguments>).Value;
        }

        public static bool IsDiskSpaceAvailable(string drive, long bytes)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            // The name is compared case-insensitively against DriveInfo.Name, so pass "C:\" with
            // its backslash; free space must exceed the request strictly.
            string _drive = drive.ToLowerInvariant();
            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady)
                {
                    if (_drive == d.Name.ToLowerInvariant() && d.TotalFreeSpace > bytes)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool CheckReportSize(string ReportFolder)
        {
            string[] files = Directory.GetFiles(ReportFolder, @"*.*", System.IO.SearchOption.AllDirectories);
            long total = 0;
            foreach (var item in files)
            {
                FileInfo fi = new FileInfo(item);
                total += fi.Length;
            }

            // The limit is 10 × 1024³ = 10,737,418,240 bytes summed across all subfolders; a
            // missing folder makes Directory.GetFiles throw.
            if (total > 10L * 1024 * 1024 * 1024)
            {
                return false;
            }

            return true;
        }

        public static string[] GetFolderContent(string reportFolder)
        {

            // Empty or missing folders give an empty array, and only top-level files are listed.
            if (reportFolder.Length == 0)
            {
                return(new string[0]);
            }
            if (!Directory.Exists(reportFolder))
            {
                return (new string[0]);
            }
            string[] files = Directory.GetFiles(new System.IO.DirectoryInfo(reportFolder).FullName);
            for (int i = 0; i < files.Length; i++)
            {
                // The search is case-sensitive: "D:\app\crashes\a.dmp" becomes "crashes\a.dmp";
                // without a match idx is -1, and Substring(0) keeps the full path.
                int idx = files[i].IndexOf(@"\crashes\", 0);
                files[i] = files[i].Substring(idx + 1);
            }
            return (files);
        }

        /// <summary>
        /// Run (in hide window) application by filepath
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns>Returns process exitcode (-1 - if there is a error) and process console output if exists</returns>
        public static Tuple<int, string> RunProcessAndGetOutput(RunParameters parameters)
        {
            // Allows to hide terminal window
            var ps = new ProcessStartInfo()
            {

                Arguments = parameters.arguments,
                FileName = parameters.fileName,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = false,
                UseShellExecute = false,
                CreateNoWindow = true,
                Verb = "runas", // Run As an Administrator
            };
            if (parameters.workingDirectory != "")
            {
                ps.WorkingDirectory = parameters.workingDirectory;
            }

            var exitCode = 0;
            var ProcessOutput = "";
            Mutex OutputLock = new Mutex();
            DataReceivedEventHandler OutputHandler = 
                (object sender, DataReceivedEventArgs eventArgs) =>
                {
                    // The two stream callbacks can run on different threads, and the Mutex serves
                    // only as the monitor object for lock.
                    lock (OutputLock)
                    {
                        // Lines from both streams interleave in arrival order, and the null Data
                        // sent when a stream closes adds an empty line.
                        ProcessOutput += eventArgs.Data + Environment.NewLine;
                    }
                };
            var process = new Process()
            {
                StartInfo = ps
            };
            process.ErrorDataReceived += OutputHandler;
            process.OutputDataReceived += OutputHandler;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // https://stackoverflow.com/questions/139593/processstartinfo-hanging-on-waitforexit-why
            // before WaitForExit to avoid deadlock problem
            if (process.WaitForExit(parameters.timeOut))
            {
                // A timeout of -1 waits indefinitely; after a successful wait, the parameterless
                // overload also waits for the output handlers to drain.
                process.WaitForExit();
            }
            else
            {
                // The collected output is dropped here, and only -1 and "Timeout" come back.
                return Tuple.Create(-1, "Timeout");
            }
            Thread.Sleep(parameters.sleepAfter);
            while (!process.HasExited)
            {
                Thread.Sleep(10);
            }
            try
            {
                // A child that itself exits with -1 looks the same as the error results.
                exitCode = process.ExitCode;
            }
            catch (Exception ex)
            {
                return Tuple.Create(-1, @"Cannot Get exit code: " + ex.Message);
            }

            return Tuple.Create(exitCode, ProcessOutput);
        }
    }

}
