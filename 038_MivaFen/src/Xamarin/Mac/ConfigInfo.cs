#if XAMARINMAC
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// A class that represents table with substitute feature variations and it alternates.
    /// </summary>
    /// <seealso cref="MivaFen.Graphics.Fonts.Otf.OtfTable" />  
    internal class ConfigInfo : Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// The SortPage
        /// </summary>
        private ushort wrapperToken;
        /// <summary>
        /// The currentReason
        /// </summary>
        private ContextResolver currentReason;
        /// <summary>
        /// The previousNode
        /// </summary>
        private ushort previousNode;
        /// <summary>
        /// The lockLength
        /// </summary>
        private QueueLoader[] lockLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigInfo" /> class.
        /// </summary>
        internal ConfigInfo()
        {
        }

        /// <summary>
        /// Gets or sets the SortPage.
        /// </summary>
        /// <value>
        /// The SortPage.
        /// </value>
        internal ushort SortPage
        {
            get
            {
                return this.wrapperToken;
            }
            set
            {
                this.wrapperToken = value;
            }
        }

        /// <summary>
        /// Gets or sets a currentReason.
        /// </summary>
        /// <value>
        /// The currentReason of the associated substitute feature table.
        /// </value>
        internal ContextResolver AddBookmark
        {
            get
            {
                return this.currentReason;
            }
            set
            {
                this.currentReason = value;
            }
        }

        /// <summary>
        /// Gets or sets the DetachFunction.
        /// </summary>
        /// <value>
        /// The DetachFunction.
        /// </value>
        internal ushort DetachFunction
        {
            get
            {
                return this.previousNode;
            }
            set
            {
                this.previousNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the FormatNode.
        /// </summary>
        /// <value>
        /// The FormatNode.
        /// </value>
        internal QueueLoader[] FormatNode
        {
            get
            {
                return this.lockLength;
            }
            set
            {
                this.lockLength = value;
            }
        }

        /// <summary>
        /// Returns the <see cref="ConfigInfo"/> associated with the given <paramref name="activeOptions"/>.
        /// </summary>
        /// <param name="activeOptions">The Stream of data in the font file.</param>
        /// <param name="parentFilter">The length of the table data.</param>
        /// <returns>
        /// A <see cref="ConfigInfo" /> instance.
        /// </returns>
        internal static ConfigInfo ClearSymbol(Stream activeOptions, int parentFilter)
        {
            long widthParameter = activeOptions.Position;

            ConfigInfo rootOffset = new ConfigInfo();
            if (parentFilter > 0)
            {
                rootOffset.IsValid = widthParameter + parentFilter <= activeOptions.Length;
            }

            rootOffset.wrapperToken = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref rootOffset.isValid);
            if (rootOffset.wrapperToken != 0)
            {
                long cureentLocation = activeOptions.Position;
                long offset = activeOptions.Seek(widthParameter + rootOffset.wrapperToken, SeekOrigin.Begin);
                rootOffset.currentReason = ContextResolver.ClearSymbol(activeOptions, 0);
                activeOptions.Position = cureentLocation;
            }

            rootOffset.previousNode = Graphics.Fonts.Otf.OtfTable.ShowControl(activeOptions, ref rootOffset.isValid);
            rootOffset.lockLength = new QueueLoader[rootOffset.previousNode];
            for (var index = 0; index < rootOffset.previousNode; index++)
            {
                rootOffset.lockLength[index] = QueueLoader.ClearSymbol(activeOptions, 0, widthParameter);
            }

            return rootOffset;
        }
    }
}
#endif
