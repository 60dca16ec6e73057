using System;
using System.IO;
using CrashUploader.Base;

namespace CrashUploader.Example
{
    // Reads the uploader's options and shows what the library makes of them; it sends nothing.
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = Utils.ParseOptions(args);
            var server = options.DumpServer;
            // The first match wins, in the order local, network, internet; a relative path prints
            // as "none".
            var kind = Utils.IsLocalPath(server) ? "local"
                : Utils.IsNetworkPath(server) ? "network"
                : Utils.IsInternetPath(server) ? "internet"
                : "none";
            Console.WriteLine($"dump server: {server} ({kind} address)");
            Console.WriteLine($"auto report: {options.AutoReport}, commit symbols: {options.CommitSymbols}");
            Console.WriteLine($"report folder {options.ReportFolder} within 10 GiB: {Utils.CheckReportSize(options.ReportFolder)}");

            // entries are "crashes\name" on Windows and full paths elsewhere: both open from the folder's parent
            var parent = Path.GetFullPath(Path.Combine(options.ReportFolder, ".."));
            var hasher = new MurmurHash3();
            foreach (var entry in Utils.GetFolderContent(options.ReportFolder))
            {
                // Path.Combine returns a rooted entry unchanged, so parent only applies to
                // relative entries.
                var hash = hasher.ComputeHash(File.ReadAllBytes(Path.Combine(parent, entry)));
                Console.WriteLine($"{entry} {Convert.ToHexString(hash).ToLowerInvariant()}");
            }
        }
    }
}
