/*
 * Holds named int constants in a static class; because they are const, each value is copied into
 * calling code when it compiles.
 */
namespace MivaFen.Uwp
{
    static class ActivatorHelper
    {
        public const int KeywordsSet = 15;

        /// <summary>
        /// Same value as KeywordsSet, 15.
        /// </summary>
        public const int HandlerInstance = 15;

        public const int WrapperCollection = 0;

        public const int PathInitialized = 1;

        public const int SessionLength = 2;

        public const int MessageList = -2;

        public const int NextAddress = -3;

        public const int RootCancel = -5;

        public const int HandlerSet = 16384;

        public const int ManagerHandle = 1024;
    }
}
