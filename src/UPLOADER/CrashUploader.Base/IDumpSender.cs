/*
 * Takes the host through Initialize and sends a dump file by path, returning a bool.
 */
namespace CrashUploader.Base
{
    public interface IDumpSender
    {
        void Initialize(ICrashUploader crashUploader);

        bool SendDump(string dumpFilePath);
    }
}
