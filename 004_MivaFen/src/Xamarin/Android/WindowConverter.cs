/*
 * A mutable node that holds two integers and a link to another instance. Its constructor
 * parameters shadow the field names: new WindowConverter(3, 7) gives QuoteSolution 3, ExtractDisk
 * 7 and OrderMenuItem null.
 */
namespace MivaFen.Xamarin.Android
{
    #pragma warning disable 1591
    internal class WindowConverter
    {
        /// <summary>
        /// The constructor never assigns this link, so it stays null until OrderMenuItem is set.
        /// </summary>
        private WindowConverter versionCache;

        private int rootContainer;

        private int containerCache;

        internal WindowConverter(int versionCache, int rootContainer)
        {
            this.rootContainer = versionCache;
            containerCache = rootContainer;
        }

        internal WindowConverter OrderMenuItem
        {
            get
            {
                return versionCache;
            }
            set
            {
                versionCache = value;
            }
        }

        internal int QuoteSolution
        {
            get
            {
                return rootContainer;
            }
            set
            {
                rootContainer = value;
            }
        }

        internal int ExtractDisk
        {
            get
            {
                return containerCache;
            }
            set
            {
                containerCache = value;
            }
        }
    }
}
