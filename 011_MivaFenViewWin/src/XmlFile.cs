/*
 * Holds fixed version strings as constants, one private and two internal.
 */
namespace MivaFen.View.Win
{
    internal class XmlFile
    {
        private const string ShortVersion = "8.3.3";
        internal const string categoryAvailable = "8.3.3.1";
        internal const string pathPosition = "8.3.3";
    }
}
