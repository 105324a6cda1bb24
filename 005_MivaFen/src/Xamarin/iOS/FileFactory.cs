namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Creatable file access.
    /// </summary>
    internal class FileFactory
    {
        /// <summary>
        /// These are sentinel result codes. Only 1 is positive, and 0 and the negative values mark
        /// different outcomes.
        /// </summary>
        internal const int keywordsAvailable = 1;
        internal const int lastUserData = 0;
        internal const int namesCount = -1;
        internal const int handlerCollection = -2;
        internal const int propStoreHeader = -3;
        internal const int parentData = -4;
        /// <summary>
        /// Initializes a new instance of the <see cref="FileFactory" /> class.
        /// </summary>
        public FileFactory()
        {
        }
    }
}
