/*
 * Holds three version strings as constants, two of them internal.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PageAttribute
    {
        #region Fields

        const string _version = "15.3.2";

        internal const string urlDisposed = "15.3.2.0";

        internal const string keywordsMap = "15.3.2";
        #endregion

    }
}
