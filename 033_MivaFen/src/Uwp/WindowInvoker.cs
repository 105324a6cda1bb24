/*
 * Parses a format-2 pair subtable. Header words come first, then a matrix of ActivatorLayout
 * records read directly after the header. Only then does it seek to a coverage table and to two
 * TeltanexToken tables by offsets from the subtable's start. This order matters because the matrix
 * is read at the current position, before any seek moves the stream.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Pair adjustment lookup - format 2
    /// </summary>
    internal class WindowInvoker : DriveTable
    {
        private TeltanexToken reasonToken;
        private TeltanexToken keywordsHeader;
        private ActivatorLayout[][] managerMap;

        internal WindowInvoker()
        {
        }

        internal TeltanexToken CloneEmulator
        {
            get { return this.reasonToken; }
        }

        internal TeltanexToken JoinGroup
        {
            get { return this.keywordsHeader; }
        }

        internal ActivatorLayout[][] AllocateOptions
        {
            get { return this.managerMap; }
        }

        new internal static WindowInvoker ExtractPane(Stream captionPosition)
        {
            // The subtable's start, to which the three offsets are added.
            long pairMap = captionPosition.Position;

            WindowInvoker result = new WindowInvoker();

            result.valuesHeader = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

            // Despite the name, this value is an offset: it is later added to pairMap for a Seek.
            ushort collectionCount = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

            // Both values are passed to each record parse, and they decide whether the size check
            // below applies.
            result.namesInitialized = OtfTable.EditQueue(captionPosition, ref result.isValid);
            result.urlInstance = OtfTable.EditQueue(captionPosition, ref result.isValid);

            ushort selectionInstance = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort treeManager = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort columnManager = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort valueLength = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

            // Estimates 2 bytes per record, so a 4 by 3 matrix needs 24 bytes. When both values
            // are zero the check is skipped. Failing the check marks the subtable invalid and
            // drops all rows.
            if ((result.namesInitialized != 0 || result.urlInstance != 0)
                && (long)columnManager * valueLength * 2 > captionPosition.Length - captionPosition.Position)
            {
                result.isValid = false;
                columnManager = 0;
            }

            // A row count of 0 gives an empty outer array rather than null.
            result.managerMap = new ActivatorLayout[columnManager][];

            for (int i = 0; i < columnManager; i++)
            {
                result.managerMap[i] = new ActivatorLayout[valueLength];
                for (int j = 0; j < valueLength; j++)
                {
                    // Records are read in sequence, row by row, from wherever the previous record
                    // ended.
                    result.managerMap[i][j] = ActivatorLayout.ClearDirectory(captionPosition, false, result.namesInitialized, result.urlInstance);
                }
            }

            // Each offset is relative to pairMap. A zero offset leaves its field null, including
            // rootAddress, which the inherited DisconnectTemplate dereferences.
            if (collectionCount > 0)
            {
                long connectionCount = captionPosition.Seek(pairMap + collectionCount, System.IO.SeekOrigin.Begin);

                result.rootAddress = ActivatorScope.ClearDirectory(captionPosition);
            }

            if (selectionInstance > 0)
            {
                long connectionCount = captionPosition.Seek(pairMap + selectionInstance, System.IO.SeekOrigin.Begin);

                // The first class table goes to CloneEmulator and the second to JoinGroup. Both
                // are parsed by TeltanexToken.ClearDirectory, which reads the format word without
                // rewinding.
                result.reasonToken = TeltanexToken.ClearDirectory(captionPosition); // class1
            }

            if (treeManager > 0)
            {
                long connectionCount = captionPosition.Seek(pairMap + treeManager, System.IO.SeekOrigin.Begin);

                result.keywordsHeader = TeltanexToken.ClearDirectory(captionPosition);                
            }

            return result;
        }

        public override string ToString()
        {
            return "Pair adjustment lookup - format 2";
        }       
    }
}
