/*
 * Power-of-two flag constants from 2 to 64 that can be combined with |. ShowBookmark is the union
 * of 16, 32 and 64, which is 112.
 */
namespace MivaFen.Inspector
{
    internal class FileStack
    {
        internal const int QueueSize = 2;

        internal const int UpdateIcon = 4;

        internal const int CleanPage = 8;

        internal const int ExitReference = 16;

        internal const int OpenDeployment = 32;

        internal const int DisposeDirectory = 64;

        internal const int ShowBookmark = 64 + 32 + 16;
    }
}
