/*
 * Data holders: SymbolInfo keeps a symbol's name, hash, flags and optional bytes, and
 * ModuleRawInfo pairs a file path with a hash.
 */
namespace CrashUploader.Base
{
    public class SymbolInfo
    {
        public bool IsSystem = false;
        public bool IsModule = false;
        public string Hash;
        public string Name;
        public byte[] Data = null;
    }

    public class ModuleRawInfo
    {
        public string FilePath;
        public string FileHash;
    }
}
