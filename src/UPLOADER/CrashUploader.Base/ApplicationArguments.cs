/*
 * Declares the options that Utils.ParseOptions binds: the required dumpserver and reportfolder
 * strings, and the autoreport and commitsymbols switches.
 */
using CommandLine;

namespace CrashUploader.Base
{
    public sealed class ApplicationArguments
    {
        [Option("dumpserver", MetaValue = "STRING", Required = true, HelpText = "dump server address")]
        public string DumpServer { get; set; }

        [Option("reportfolder", MetaValue = "STRING", Required = true, HelpText = "report folder path")]
        public string ReportFolder { get; set; }

        /// <summary>
        /// Boolean options act as flags: passing the name sets true, and leaving it out keeps
        /// false.
        /// </summary>
        [Option("autoreport", Default = false, Required = false, HelpText = "auto report enabled")]
        public bool AutoReport { get; set; }

        [Option("commitsymbols", Default = false, Required = false, HelpText = "sending symbols enabled")]
        public bool CommitSymbols { get; set; }
    }

}
