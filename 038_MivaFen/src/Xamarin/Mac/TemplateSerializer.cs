/*
 * Holds version strings as constants, in three- and four-part forms.
 */
namespace MivaFen.Xamarin.Mac
{
    class TemplateSerializer
    {
        const string shortVersion = "15.3.2";
        internal const string reasonPosition = "15.3.2.0";
        internal const string messageToken = "15.3.2";
    }
}
