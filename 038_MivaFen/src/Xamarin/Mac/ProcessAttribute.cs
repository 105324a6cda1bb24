using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents chained contextual substitution rule for chained contextual substitution subtable.
    /// </summary>
    internal class ProcessAttribute : OtfTable
    {
        private int[] urlAvailable;
        private UInt16 childGenerator;
        /// <summary>
        /// Holds input class values after the first position, which the caller matches by class
        /// directly.
        /// </summary>
        private int[] nextReason;
        private int[] addressToken;
        /// <summary>
        /// Flat pairs of a sequence index and a lookup index.
        /// </summary>
        private int[] namesInitialized;

        /// <summary>
        /// Initializes new instance of the <see cref="ProcessAttribute"/> class.
        /// </summary>
        public ProcessAttribute()
        {
        }

        /// <summary>
        /// Gets backtrack glyph sequences.
        /// </summary>
        internal int[] AllocateMemory
        {
            get { return this.urlAvailable; }
        }

        /// <summary>
        /// Gets input glyph sequences.
        /// </summary>
        internal int[] ClearProcess
        {
            get { return this.nextReason; }
        }

        /// <summary>
        /// Gets lookahead glyph sequences.
        /// </summary>
        internal int[] QuoteRegistry
        {
            get { return this.addressToken; }
        }

        /// <summary>
        /// Gets substitution rules.
        /// </summary>
        internal int[] BatchBuildMemory
        {
            get { return this.namesInitialized; }
        }

        /// <summary>
        /// Loads chained contextual substition rule from stream.
        /// </summary>
        /// <param name="addressInstance">Data stream.</param>
        internal static ProcessAttribute BuildComponent(Stream addressInstance)
        {
            ProcessAttribute localPoint = new ProcessAttribute();

            // The backtrack class count comes first, followed by that many class values.
            UInt16 layerContainer = OtfTable.BuildStream(addressInstance, ref localPoint.isValid);

            localPoint.urlAvailable = new int[layerContainer];

            OtfTable.CloseDialog(addressInstance, localPoint.urlAvailable, ref localPoint.isValid);

            localPoint.childGenerator = OtfTable.BuildStream(addressInstance, ref localPoint.isValid);

            // The input count includes the first position, so zero cannot describe a valid rule.
            if (localPoint.childGenerator == 0)
            {
                localPoint.isValid = false;
            }

            // One entry fewer than the count is stored. A count of 3 stores 2 class values, and a
            // count of 0 stores none.
            localPoint.nextReason = new int[localPoint.childGenerator > 0 ? localPoint.childGenerator - 1 : 0];

            OtfTable.CloseDialog(addressInstance, localPoint.nextReason, ref localPoint.isValid);

            layerContainer = OtfTable.BuildStream(addressInstance, ref localPoint.isValid);

            localPoint.addressToken = new int[layerContainer];

            OtfTable.CloseDialog(addressInstance, localPoint.addressToken, ref localPoint.isValid);

            // This is the substitution record count. Each record holds two values.
            layerContainer = OtfTable.BuildStream(addressInstance, ref localPoint.isValid);

            // A count of 4 allocates 8 ints, read as consecutive sequence and lookup index pairs.
            localPoint.namesInitialized = new int[layerContainer * 2];

            OtfTable.CloseDialog(addressInstance, localPoint.namesInitialized, ref localPoint.isValid);

            return localPoint;
        }
    } // ProcessAttribute

} // namespace
