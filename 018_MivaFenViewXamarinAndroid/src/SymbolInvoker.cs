/*
 * Holds version strings as constants, in three-part and four-part forms.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class SymbolInvoker
    {
        private const string productVersion = "15.2.0";
        internal const string currentSession = "15.2.0.0";
        internal const string valuesMap = "15.2.0";

        public SymbolInvoker()
        {
        }
    }
}
