/*
 * Declares five int constants numbered 0 through 4 in declaration order, alongside an empty
 * constructor.
 */
namespace MivaFen.Wpf
{
    internal class ActivityOptions
    {
        internal const int logPosition = 0;

        internal const int managerInitialized = 1;

        internal const int pathHeader = 2;

        internal const int firstWindow = 3;

        internal const int lockMap = 4;

        public ActivityOptions()
        {
        }
    }
}
