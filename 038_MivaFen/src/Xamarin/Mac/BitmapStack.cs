/*
 * Holds a range-based glyph class definition as flat triples of first glyph, last glyph and class
 * value. The triples are read from a stream and searched linearly to classify a glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class BitmapStack : AspectSettings
    {
        #region Private Data
        /// <summary>
        /// Each range takes three entries in this order: start glyph, end glyph, class value. Once
        /// read, the length is a multiple of 3.
        /// </summary>
        ushort[] classRanges;
        #endregion //Private Data
        #region Constructors & Destructors

        internal BitmapStack()
        {
            // lineCount is fixed at 2 for this range form. ConditionProvider, the array form, uses
            // 1.
            this.lineCount = 2;
        }

        #endregion //Constructors & Destructors
        #region Internal Methods

        /// <summary>
        /// Expects the stream to be positioned at the range count, so any format field ahead of it
        /// must already be consumed. The array is only allocated when that count was read
        /// successfully.
        /// </summary>
        internal static BitmapStack CopyConfig(Stream firstGenerator)
        {
            BitmapStack subtable = new BitmapStack();

            ushort count = ConnectBitmap(firstGenerator, ref subtable.isValid); // number of ranges

            if (subtable.isValid)
            {
                subtable.classRanges = new ushort[count * 3];
                ReduceConnection(firstGenerator, subtable.classRanges, ref subtable.isValid);
            }

            return subtable;
        }

        /// <summary>
        /// Returns the class of the first range containing the glyph, or -1 when no range does.
        /// With triples [10, 20, 3], glyph 15 gives 3 and glyph 21 gives -1.
        /// </summary>
        internal override int IncreaseOutline(int firstGenerator)
        {
            for (int rangeInex = 0; rangeInex < this.classRanges.Length; rangeInex += 3)
            {
                if (this.classRanges[rangeInex] <= firstGenerator && firstGenerator <= this.classRanges[rangeInex + 1])
                {
                    return this.classRanges[rangeInex + 2];
                }
            }

            return -1;
        }

        #endregion //Internal Methods
    }
}
