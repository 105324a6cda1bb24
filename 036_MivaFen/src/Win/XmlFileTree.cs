/*
 * Reads a counted list of PartitionStack entries laid out back to back after a ushort count. It
 * passes the list's starting position to each entry as the base for that entry's offset. Each
 * entry restores the stream after following its offset, so the loop reads the entries in sequence.
 * A zero count gives an empty array.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class XmlFileTree : OtfTable
    {
        #region Constructors
        public XmlFileTree()
        {
        }
        #endregion Constructors

        #region Internal Static Methods
        #region EnableConfig
        internal static PartitionStack[] EnableConfig(Stream reasonSet)
        {
            PartitionStack[] xmlFileTree = null;

            bool isValid = true;

            // Captured before the count is read, so entry offsets count from the count field
            // itself.
            uint _dataStartPosition = (uint)reasonSet.Position;

            ushort xmlFileTreeCount = OtfTable.SortAspect(reasonSet, ref isValid);

            xmlFileTree = new PartitionStack[xmlFileTreeCount];

            for (ushort i = 0; i < xmlFileTreeCount; i++)
            {
                xmlFileTree[i] = PartitionStack.EnableConfig(reasonSet, _dataStartPosition);
            }

            return xmlFileTree;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods
    }
}
