namespace CrashUploader.Base
{
    public struct RunParameters
    {
        public string fileName;
        public string arguments;
        public int timeOut; // -1 - infinite wait
        /// <summary>
        /// Slept only after the process has exited, delaying the return by this many ms.
        /// </summary>
        public int sleepAfter; // ms
        public string workingDirectory; // If empty, use original
    }
}
