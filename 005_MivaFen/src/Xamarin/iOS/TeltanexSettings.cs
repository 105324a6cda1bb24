/*
 * Declares two boolean tests, one over an IconEventArgs value and one over a PaneQueue value.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface TeltanexSettings
    {
        bool DisconnectWindow(IconEventArgs activeValues);

        bool TestIcon(PaneQueue activeValues);
    }
}
