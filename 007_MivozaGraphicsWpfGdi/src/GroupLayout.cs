/*
 * Version strings kept as constants, one four-part and two three-part.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class GroupLayout
    {
        private const string ShortVersion = "15.2.2";

        internal const string userDataInitialized = "15.2.2.0";

        internal const string valuesAvailable = "15.2.2";
    }
}
