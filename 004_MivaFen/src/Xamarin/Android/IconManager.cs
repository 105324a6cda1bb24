/*
 * Holds fixed dotted-number string constants; lastCaption repeats the private reasonCount value.
 */
namespace MivaFen.Xamarin.Android
{
    internal class IconManager
    {
        private const string reasonCount = "15.1.1";

        internal const string nextNames = "15.1.1.0";

        internal const string lastCaption = reasonCount;

        public IconManager()
        {
        }
    }
}
