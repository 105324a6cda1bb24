/*
 * Holds one record made of a tag and a 16-bit offset, plus the EmulatorOptions table that the
 * offset points to. The offset is relative to a base position the caller supplies. VectorResolver
 * reads its records back to back with this parser, so the parser leaves the stream just after the
 * record and not at the referenced table.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ConnectionLayout : OtfTable
    {
        #region Private Data
        EditorToken recordTag;
        ushort recordOffset;
        EmulatorOptions recordTable;
        #endregion //Private Data
        #region Constructors & Destructors

        internal ConnectionLayout()
        {
        }

        #endregion //Constructors & Destructors
        #region Properties
        internal EditorToken IncreaseProcess
        {
            get
            {
                return this.recordTag;
            }
            set
            {
                this.recordTag = value;
            }
        }
        internal ushort ExitServer
        {
            get
            {
                return this.recordOffset;
            }
            set
            {
                this.recordOffset = value;
            }
        }
        internal EmulatorOptions RegisterAssistant
        {
            get
            {
                return this.recordTable;
            }
            set
            {
                this.recordTable = value;
            }
        }

        #endregion //Properties
        #region Internal Methods
        /// <summary>
        /// A positive childData is the expected byte length; if that many bytes do not remain, the
        /// record is marked invalid, and 0 skips the check. addressDisposed is the base that
        /// recordOffset is added to when seeking to the table.
        /// </summary>
        internal static ConnectionLayout CloseDockingPane(Stream firstGenerator, int childData, long addressDisposed)
        {
            ConnectionLayout subtable = new ConnectionLayout();
            if (childData > 0)
            {
                subtable.IsValid = firstGenerator.Position + childData <= firstGenerator.Length;
            }

            subtable.recordTag = (EditorToken)LoadDeployment(firstGenerator, ref subtable.isValid);
            subtable.recordOffset = ConnectBitmap(firstGenerator, ref subtable.isValid);
            // Saving and then restoring the position lets the caller read the next record directly
            // after this one, even though the referenced table lies elsewhere in the stream.
            long cur = firstGenerator.Position;
            firstGenerator.Seek(addressDisposed + subtable.recordOffset, SeekOrigin.Begin);
            subtable.recordTable = EmulatorOptions.CloseDockingPane(firstGenerator , 0);
            firstGenerator.Position = cur;
            return subtable;
        }
        #endregion
    }
}
