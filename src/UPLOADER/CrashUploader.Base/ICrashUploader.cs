using System;

namespace CrashUploader.Base
{
    // external application interface
    public interface ICrashUploader
    {
        /// <summary>
        /// Should return formater dump filpath - must be as "AbsoluteCrashesFolder\" format!
        /// </summary>
        /// <returns></returns>
        string GetReportFolder();

        string GetDumpServerPath();

        string GetExecutableFolder();

        DateTime GetReportDate();

        void LogInfo(string message);

        void LogError(string message);

        void ShowError(string message);

        void Run();

    }
}
