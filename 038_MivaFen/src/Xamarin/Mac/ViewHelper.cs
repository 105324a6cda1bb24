#if XAMARINMAC
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitution lists based on default usage substitution.
    /// </summary>
    /// <seealso cref="MivaFen.Graphics.Fonts.Otf.OtfTable" />  
    internal class ViewHelper : Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// The optionsAvailable
        /// </summary>
        private BitmapManager optionsAvailable;
        /// <summary>
        /// The windowSet
        /// </summary>
        private PageOptions[] windowSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewHelper" /> class.
        /// </summary>
        internal ViewHelper()
        {
        }

        /// <summary>
        /// Gets or sets the ViewNetwork.
        /// </summary>
        /// <value>
        /// The ViewNetwork.
        /// </value>
        internal BitmapManager ViewNetwork
        {
            get
            {
                return this.optionsAvailable;
            }
            set
            {
                this.optionsAvailable = value;
            }
        }

        /// <summary>
        /// Gets or sets the GenerateWindow.
        /// </summary>
        /// <value>
        /// The GenerateWindow.
        /// </value>
        internal PageOptions[] GenerateWindow
        {
            get
            {
                return this.windowSet;
            }
            set
            {
                this.windowSet = value;
            }
        }

        /// <summary>
        /// Returns the <see cref="ViewHelper" /> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <returns>
        /// A <see cref="ViewHelper" /> instance.
        /// </returns>
        internal static ViewHelper ClearSymbol(Stream activeOptions)
        {
            long widthParameter = activeOptions.Position;
            ViewHelper done = new ViewHelper();

            ushort ___outputCollection = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref done.isValid);
            ushort ___filterHandle = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref done.isValid);

            ushort[] ___rootManager = new ushort[___filterHandle];
            Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ___rootManager, ref done.isValid);

            if (___outputCollection > 0)
            {
                long offset = activeOptions.Seek(widthParameter + ___outputCollection, SeekOrigin.Begin);
                done.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }

            done.windowSet = new PageOptions[___filterHandle];
            for (int index = 0; index < ___filterHandle; index++)
            {
                long offset = activeOptions.Seek(widthParameter + ___rootManager[index], SeekOrigin.Begin);
                done.windowSet[index] = PageOptions.ClearSymbol(activeOptions);
            }

            return done;
        }
    }
}
#endif
