/*
 * Reads a table made of an optional default EmulatorOptions, reached through an offset, and a
 * count of ConnectionLayout records stored back to back. Each record in turn points to its own
 * EmulatorOptions. All offsets are measured from the table's start, which CloseDockingPane takes
 * from the stream position on entry.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class VectorResolver : OtfTable
    {
        #region Private Data
        /// <summary>
        /// Measured from the table start; 0 means the table has no default.
        /// </summary>
        ushort defaultOffset;
        EmulatorOptions defaultTable;
        ushort recordCount;
        ConnectionLayout[] records;
        #endregion //Private Data
        #region Constructors & Destructors

        internal VectorResolver()
        {
        }

        #endregion //Constructors & Destructors

        #region Properties
        internal ushort ReplaceActivator
        {
            get
            {
                return this.defaultOffset;
            }
            set
            {
                this.defaultOffset = value;
            }
        }
        internal EmulatorOptions RebuildDirectory
        {
            get
            {
                return this.defaultTable;
            }
            set
            {
                this.defaultTable = value;
            }
        }
        internal ushort EnableAddin
        {
            get
            {
                return this.recordCount;
            }
            set
            {
                this.recordCount = value;
            }
        }
        internal ConnectionLayout[] FindControl
        {
            get
            {
                return this.records;
            }
            set
            {
                this.records = value;
            }
        }

        #endregion //Properties
        #region Methods & Operators

        /// <summary>
        /// A positive childData is the expected byte length; 0 skips the bounds check.
        /// </summary>
        internal static VectorResolver CloseDockingPane(Stream firstGenerator, int childData)
        {
            long startPosition = firstGenerator.Position;
            VectorResolver subtable = new VectorResolver();
            if (childData > 0)
            {
                subtable.IsValid = startPosition + childData <= firstGenerator.Length;
            }

            subtable.defaultOffset = ConnectBitmap(firstGenerator, ref subtable.isValid);
            if (subtable.defaultOffset != 0)
            {
                // The position is saved and restored so that the record count is read from
                // directly after the default offset.
                long cur = firstGenerator.Position;
                firstGenerator.Seek(startPosition + subtable.defaultOffset, SeekOrigin.Begin);
                subtable.defaultTable = EmulatorOptions.CloseDockingPane(firstGenerator, 0);
                firstGenerator.Position = cur;
            }

            subtable.recordCount = ConnectBitmap(firstGenerator, ref subtable.isValid);
            // The array length always equals recordCount, even when reads have failed.
            subtable.records = new ConnectionLayout[subtable.recordCount];


            for (int i = 0; i < subtable.recordCount; i++)
            {
                // Every record gets startPosition as its base, so offsets inside the records are
                // measured from this table's start, like defaultOffset.
                subtable.records[i] = ConnectionLayout.CloseDockingPane(firstGenerator, 0, startPosition);
            }

            return subtable;
        }

        #endregion //Methods & Operators
    }
}
