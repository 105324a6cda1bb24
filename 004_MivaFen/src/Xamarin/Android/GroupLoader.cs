/*
 * Parses a structure that starts with a six-field header. The header holds one version-like
 * ushort, one count, and four offsets measured from the stream position when CleanQueue begins.
 * Each nonzero offset leads to a seek and a sub-parse, while a zero offset leaves that part null.
 * The last part is a two-level table of PackageConverter records indexed by a row and a column.
 * AllocateMenu looks up that table, and ExitAssistant is handed on to the first EditorEventArgs
 * part.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class GroupLoader : ConditionConverter
    {
        protected ushort valuesCollection;
        private EditorEventArgs handlerHeader;
        private EditorEventArgs dataCount;
        private int keywordsInstance;
        private NodeResolver[] rootLine;
        private PackageConverter[][] idInstance;
        public GroupLoader()
        {
        }

        internal ushort SortDialog
        {
            get { return valuesCollection; }
            set { this.valuesCollection = value; }
        }

        internal EditorEventArgs ChangeProject
        {
            get { return this.handlerHeader; }
        }

        internal EditorEventArgs ConnectClient
        {
            get { return this.dataCount; }
        }

        internal int HideFunction
        {
            get { return this.keywordsInstance; }
        }

        internal NodeResolver[] JoinStub
        {
            get { return this.rootLine; }
        }

        internal PackageConverter[][] TestOptions
        {
            get { return this.idInstance; }
        }

        internal static GroupLoader CleanQueue(Stream currentWindow)
        {
            // All header offsets are added to this start position. The stream must therefore sit
            // on the first header field when CleanQueue is called.
            long storageBaseAddress = currentWindow.Position;

            GroupLoader newGlyphVariationData = new GroupLoader();

            // The six header fields have to be read in this order before any seek. Each seek moves
            // the stream away from the header.
            newGlyphVariationData.valuesCollection = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);
            ushort offsetToDataItemNamesStorage = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);
            ushort offsetToArrayVariationDataOffsets = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);
            // keywordsInstance is the column count of the table. It is used both to size the
            // offset array and to index into it.
            newGlyphVariationData.keywordsInstance = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);
            ushort offsetToSerializedData = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);
            ushort offsetToGlyphToVariationDataOffsets = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);

            if (offsetToDataItemNamesStorage > 0)
            {
                long offset = currentWindow.Seek(storageBaseAddress + offsetToDataItemNamesStorage, SeekOrigin.Begin);

                newGlyphVariationData.handlerHeader = EditorEventArgs.CleanQueue(currentWindow);
            }

            if (offsetToArrayVariationDataOffsets > 0)
            {
                long offset = currentWindow.Seek(storageBaseAddress + offsetToArrayVariationDataOffsets, SeekOrigin.Begin);

                newGlyphVariationData.dataCount = EditorEventArgs.CleanQueue(currentWindow);
            }

            if (offsetToSerializedData > 0)
            {
                long offset = currentWindow.Seek(storageBaseAddress + offsetToSerializedData, SeekOrigin.Begin);

                newGlyphVariationData.rootLine = CommandLayout.CleanQueue(currentWindow);
            }

            if (offsetToGlyphToVariationDataOffsets > 0)
            {
                long offset = currentWindow.Seek(storageBaseAddress + offsetToGlyphToVariationDataOffsets, SeekOrigin.Begin);

                // glyphCount is the row count. The count is followed straight away by glyphCount ×
                // keywordsInstance ushort offsets.
                ushort glyphCount = OtfTable.SelectSolution(currentWindow, ref newGlyphVariationData.isValid);

                // The product is an int. If it exceeds int.MaxValue (for example 65535 × 65535),
                // it wraps to a negative number and the array allocation throws.
                ushort[] offsets = new ushort[glyphCount * newGlyphVariationData.keywordsInstance];
                // The whole offset array is read before any seek. The later seeks would otherwise
                // lose the position in the array.
                OtfTable.UnregisterAddin(currentWindow, offsets, ref newGlyphVariationData.isValid);

                newGlyphVariationData.idInstance = new PackageConverter[glyphCount][];
                for (int i = 0; i < glyphCount; i++)
                {
                    newGlyphVariationData.idInstance[i] = new PackageConverter[newGlyphVariationData.keywordsInstance];
                    for (int j = 0; j < newGlyphVariationData.keywordsInstance; j++)
                    {
                        // Offsets are stored row by row. With 3 columns, row 2 column 1 is at
                        // index 2 × 3 + 1 = 7. A zero offset leaves that cell null.
                        if (offsets[i * newGlyphVariationData.keywordsInstance + j] != 0)
                        {
                            // Cell offsets are measured from the start of this table, not from the
                            // header. The target is the start position plus the table offset plus
                            // the cell offset.
                            long dataOffset = currentWindow.Seek(storageBaseAddress + offsetToGlyphToVariationDataOffsets + offsets[i * newGlyphVariationData.keywordsInstance + j], SeekOrigin.Begin);

                            newGlyphVariationData.idInstance[i][j] = PackageConverter.CleanQueue(currentWindow);
                        }
                    }
                }
            }

            return newGlyphVariationData;
        }

        /// <summary>
        /// Returns null when the row or column is past the end, or when the row is missing. Only
        /// upper bounds are checked, so indices are expected to be non-negative. idInstance is
        /// filled only when the table offset was nonzero.
        /// </summary>
        internal PackageConverter AllocateMenu(int currentWindow, int managerLength)
        {
            PackageConverter tupleVariationData = null;

            if (currentWindow < idInstance.Length)
            {
                if (idInstance[currentWindow] != null)
                {
                    if (managerLength < idInstance[currentWindow].Length)
                    {
                        tupleVariationData = idInstance[currentWindow][managerLength];
                    }
                }
            }
            return tupleVariationData;
        }

        /// <summary>
        /// handlerHeader is null when its header offset was zero.
        /// </summary>
        internal override bool ExitAssistant(int currentWindow)
        {
            return this.handlerHeader.ExitAssistant(currentWindow);
        }

        public override string ToString()
        {
            return ReferenceFactory.SelectSymbol(131636);
        }
    }
}
