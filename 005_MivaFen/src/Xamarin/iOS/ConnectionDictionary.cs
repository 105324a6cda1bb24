/*
 * Base OtfTable for lookups whose virtual members answer with nothing by default: CleanToolbar
 * returns -1 and ViewPartition returns null unless a derived class overrides them, while
 * RebuildConnection just stores an int.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ConnectionDictionary : OtfTable
    {
        #region Constructors and Destructors

        public ConnectionDictionary()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// A caller gets -1 for any input here unless a derived class overrides this method.
        /// </summary>
        internal virtual int CleanToolbar(int versionAvailable)
        {
            return -1;
        }

        internal virtual ushort[] ViewPartition(params ushort[] versionAvailable)
        {
            return null;
        }

        #endregion

        #region Properties

        internal int RebuildConnection
        {
            get
            {
                return unregisterSaver;
            }
            set
            {
                unregisterSaver = value;
            }
        }

        #endregion

        #region Fields

        private int unregisterSaver;

        #endregion

    }
}
