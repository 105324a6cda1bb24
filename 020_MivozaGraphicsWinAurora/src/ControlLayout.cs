/*
 * Holds version strings as constants, one in three-part form and one in four-part form.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    class ControlLayout
    {
        private const string shortVersion = "13.2" + ".3";

        internal const string userDataEnabled = "13.2" + "." + "3" + ".0";

        internal const string childPath = shortVersion;
    }
}
