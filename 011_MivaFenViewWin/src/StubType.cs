/*
 * Holds version strings as constants, in a four-part form and a three-part form.
 */
namespace MivaFen.View.Win
{
    class StubType
    {
        internal const string dataInstance = "13.0.1.0";
        private const string shortVersion = "13.0.1";
        internal const string rootSession = "13.0.1";
    }
}
