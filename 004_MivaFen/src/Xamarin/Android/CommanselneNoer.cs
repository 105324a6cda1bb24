/*
 * Parses a table header made of a common-data offset, a count and that many 16-bit offsets, all
 * relative to the table's start. It then follows the offsets to read one optional NodeStream and
 * one Menu per entry. The position is never restored, so it ends after the last Menu read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents TTCP table.
    /// </summary>
    class CommanselneNoer : OtfTable
    {
        private NodeStream closeNetwork;
        private Menu[] loadCondition;

        /// <summary>
        /// Initializes CommanselneNoer instance.
        /// </summary>
        internal CommanselneNoer()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets CloseNetwork.
        /// </summary>
        internal NodeStream CloseNetwork
        {
            get
            {
                return this.closeNetwork;
            }
            set
            {
                this.closeNetwork = value;
            }
        }

        /// <summary>
        /// Gets or sets LoadCondition.
        /// </summary>
        internal Menu[] LoadCondition
        {
            get
            {
                return this.loadCondition;
            }
            set
            {
                this.loadCondition = value;
            }
        }

        /// <summary>
        /// Reads CommanselneNoer table from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <returns>CommanselneNoer instance.</returns>
        internal static CommanselneNoer UnregisterAssembly(Stream versionCache)
        {
            long savedPosition = versionCache.Position;
            CommanselneNoer instance = new CommanselneNoer();
            ushort commonDataOffset = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            ushort glyphVariationDataCount = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            ushort[] glyphVariationsOffsets = new ushort[glyphVariationDataCount];
            OtfTable.ExtractPartition(versionCache, glyphVariationsOffsets, ref instance.isValid);

            // An offset of 0 means there is no common data, and CloseNetwork stays null.
            if (commonDataOffset > 0)
            {
                versionCache.Seek(savedPosition + commonDataOffset, SeekOrigin.Begin);
                instance.closeNetwork = NodeStream.UnregisterAssembly(versionCache);
            }

            instance.loadCondition = new Menu[glyphVariationDataCount];

            for (int i = 0; i < glyphVariationDataCount; i++)
            {
                // Each Menu is located from the saved table start, not from the current position.
                // A table at 500 with an offset of 20 reads its Menu at 520, whatever was read
                // before.
                versionCache.Seek(savedPosition + glyphVariationsOffsets[i], SeekOrigin.Begin);
                instance.loadCondition[i] = Menu.UnregisterAssembly(versionCache);
            }

            return instance;
        }
    }
}
