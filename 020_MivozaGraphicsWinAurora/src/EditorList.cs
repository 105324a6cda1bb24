/*
 * Holds version strings as compile-time constants for other code to read.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    internal class EditorList
    {
        private const string shortVersion = "14.0.1";


        internal const string currentNames = "14.0.1.0";

        
        internal const string firstLock = "14.0.1";
    }
}
