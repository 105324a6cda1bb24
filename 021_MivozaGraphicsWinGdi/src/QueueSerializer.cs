/*
 * Holds version strings as constants, in three-part and four-part form.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    internal class QueueSerializer
    {
        private const string outputToken = "13.2.0";
        internal const string idInstance = "13.2.0.0";
        internal const string valuesEnabled = "13.2.0";
    }
}
