/*
 * Holds three string constants; the class has no other members.
 */
namespace MivaFen.View.Win
{
    internal class SolutionManager
    {
        private const string NameOfEncDataKey = "14.0.5";
        internal const string NameofEncryptedDataKey = "14.0.5.0";
        internal const string lstrKeyDecryptionKey = "14.0.5";
    }
}
