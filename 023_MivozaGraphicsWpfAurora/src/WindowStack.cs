/*
 * Holds three version strings as constants, one private and two internal, one of which carries an
 * extra fourth component.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class WindowStack
    {
        private const string userDataAvailable = "15.2.2";
        internal const string userDataInitialized = "15.2.2.0";
        internal const string valuesAvailable = "15.2.2";
    }
}
