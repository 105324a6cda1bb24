/*
 * Reads a count, then that many ushort offsets measured from the table start, then one
 * StubDesigner per offset. The reader is chosen by which context argument is non-null:
 * FunctionList.ClearSymbol when messageCount is set, otherwise MethodService.ClearSymbol when
 * cancelID is set. When both are null, the offsets are still read but every StubDesigner slot
 * stays null. The properties expose the count, the offsets and the records, and all three can be
 * set.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class MethodAttribute : OtfTable
    {
        #region Private fields              
     
        private ushort childFont;
        private ushort[] rootQuery;
        private StubDesigner[] idCount;

        #endregion

        #region Constructors

        internal MethodAttribute(){}

        #endregion

        #region Internal properties

        internal ushort SelectDockingPane
        {
            get { return childFont; }
            set { childFont = value; }
        }

        internal ushort[] ViewToolbox
        {
            get { return rootQuery; }
            set { rootQuery = value; }
        }

        internal StubDesigner[] EditAction
        {
            get { return idCount; }
            set { idCount = value; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// A positive parentFilter is taken as the table's byte length. The object is valid only if
        /// start + length fits in the stream. Example: start 100 and length 50 in a 140-byte stream
        /// is invalid. A value of 0 or less skips this check.
        /// </summary>
        [CLSCompliant(false)]
        internal static MethodAttribute ClearSymbol(Stream activeOptions, int parentFilter,
            ComponentService messageCount, SelectionInfo cancelID)
        {
            long fileIndicesBeginPos = activeOptions.Position;
            MethodAttribute fileIndices = new MethodAttribute();

            if (parentFilter > 0)
            {
                fileIndices.IsValid = (fileIndicesBeginPos + parentFilter <= activeOptions.Length);
            }

            // A count of zero gives empty arrays, and no record is read.
            fileIndices.childFont = OtfTable.ShowControl(activeOptions, ref fileIndices.isValid);

            fileIndices.rootQuery = new ushort[(int)fileIndices.childFont];
            OtfTable.JoinContext(activeOptions, fileIndices.rootQuery, ref fileIndices.isValid);

            fileIndices.idCount = new StubDesigner[(int)fileIndices.childFont];
            if (messageCount != null)
            {
                // messageCount wins when both contexts are given; cancelID is then ignored.
                for (int i = 0; i < fileIndices.childFont; ++i)
                {
                    // Each record is found by seeking to the table start plus its offset, so
                    // records can be read in any order.
                    long filePos = activeOptions.Seek(fileIndicesBeginPos + fileIndices.rootQuery[i], SeekOrigin.Begin);
                    fileIndices.idCount[i] = FunctionList.ClearSymbol(activeOptions, 0, messageCount);
                }
            }
            else if (cancelID != null)
            {
                for (int i = 0; i < fileIndices.childFont; ++i)
                {
                    long filePos = activeOptions.Seek(fileIndicesBeginPos + fileIndices.rootQuery[i], SeekOrigin.Begin);
                    fileIndices.idCount[i] = MethodService.ClearSymbol(activeOptions, 0, cancelID);
                }
            }

            return fileIndices;
        }

        #endregion
    }
}
