/*
 * Holds an array-based glyph class definition: a first glyph id, then one class value for each
 * consecutive glyph starting from it. A class is found by direct indexing rather than by
 * searching.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ConditionProvider : AspectSettings
    {
        #region Private Data
        ushort startGlyph;
        ushort[] classValues;
        #endregion //Private Data
        #region Constructors & Destructors

        internal ConditionProvider()
        {
            // lineCount 1 marks this array form, as opposed to 2 in BitmapStack.
            this.lineCount = 1;
        }

        #endregion //Constructors & Destructors

        #region Methods & Operators

        /// <summary>
        /// Reads the start glyph, then the count, then that many class values. The array is only
        /// allocated when both header reads succeeded.
        /// </summary>
        internal static ConditionProvider RegisterSymbol(Stream firstGenerator)
        {
            ConditionProvider subtable = new ConditionProvider();

            subtable.startGlyph = ConnectBitmap(firstGenerator, ref subtable.isValid);

            ushort count = ConnectBitmap(firstGenerator, ref subtable.isValid);

            if (subtable.isValid)
            {
                subtable.classValues = new ushort[count];

                ReduceConnection(firstGenerator, subtable.classValues, ref subtable.isValid);
            }

            return subtable;
        }

        internal override int IncreaseOutline(int firstGenerator)
        {
            // The distance from startGlyph is the array index. With startGlyph 100 and classValues
            // [2, 5], glyph 101 gives 5, while 99 and 102 fall outside and give -1.
            int coverageIndex = firstGenerator - this.startGlyph;
            if (coverageIndex >= 0)
            {
                if (coverageIndex < this.classValues.Length)
                {
                    return this.classValues[coverageIndex];
                }
            }

            return -1;
        }

        #endregion //Methods & Operators
    }
}
