#if XAMARINMAC
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitution list of lookup identifiers.
    /// </summary>
    /// <seealso cref="MivaFen.Graphics.Fonts.Otf.OtfTable" />  
    internal class PageOptions : Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// The queryEnabled
        /// </summary>
        private ushort[] queryEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageOptions" /> class.
        /// </summary>
        internal PageOptions()
        {
        }

        /// <summary>
        /// Gets or sets the CloseServer.
        /// </summary>
        /// <value>
        /// The CloseServer.
        /// </value>
        internal ushort[] CloseServer
        {
            get
            {
                return this.queryEnabled;
            }
            set
            {
                this.queryEnabled = value;
            }
        }

        /// <summary>
        /// Returns the <see cref="PageOptions" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="PageOptions" /> instance.
        /// </returns>
        internal static PageOptions ClearSymbol(Stream activeOptions)
        {
            PageOptions customViews = new PageOptions();

            ushort ___outputCollection = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref customViews.isValid);
            if (___outputCollection > 0)
            {
                customViews.queryEnabled = new ushort[___outputCollection];
                Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, customViews.queryEnabled, ref customViews.isValid);
            }

            return customViews;
        }
    }
}
#endif
