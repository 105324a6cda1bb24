/*
 * Groups four public string constants in a class that cannot be instantiated from outside.
 */
namespace MivaFen.Inspector
{
    public class StreamList
    {
        public const string lineAvailable = "Graph";
        public const string managerInitialized = "Paperclip";
        public const string activeMessage = "PushPin";
        public const string lastPropStore = "Tag";

        /// <summary>
        /// Private, so callers only read the constants and never create instances.
        /// </summary>
        private StreamList()
        {
        }
    }
}
