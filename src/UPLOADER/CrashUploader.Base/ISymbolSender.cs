/*
 * Takes the host through Initialize and sends symbols, returning a bool.
 */
namespace CrashUploader.Base
{
    public interface ISymbolSender
    {
        void Initialize(ICrashUploader crashUploader);

        bool SendSymbols();
    }
}
