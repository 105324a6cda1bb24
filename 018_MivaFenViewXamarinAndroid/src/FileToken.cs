/*
 * Holds two integers passed at construction, stored as given.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class FileToken
    {
        internal int firstWindow;

        internal int currentSession;

        internal FileToken(int first, int second)
        {
            this.firstWindow = first;
            this.currentSession = second;
        }
    }
}
