/*
 * Holds version strings as constants, two in three-part form and one in four-part form.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProjectSet
    {
        private const string previousName = "15.1.1";
        internal const string nextLog = "15.1.1.0";
        internal const string versionList = "15.1.1";
    }
}
