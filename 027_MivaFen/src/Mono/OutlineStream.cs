/*
 * Reads a lookup list: a count, an offset per lookup, and then each lookup table parsed with the
 * reader that matches the settings object supplied. Lookups are read as BookmarkSet when nodeCache
 * is given, otherwise as ControlSettings when variableID is given, and the parsed lookups are
 * exposed through ReduceGroup.
 */
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents lookup list.
    /// </summary>
    internal class OutlineStream : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort valuesPosition;
        private ushort[] firstKeywords;
        private PaneManager[] currentCancel;

        /// <summary>
        /// Initializes new OutlineStream instance.
        /// </summary>
        internal OutlineStream()
        {
        }

        internal ushort InsertStore
        {
            get
            {
                return valuesPosition;
            }
            set
            {
                valuesPosition = value;
            }
        }
        internal ushort[] DisposeTreeNode
        {
            get
            {
                return firstKeywords;
            }
            set
            {
                firstKeywords = value;
            }
        }
        internal PaneManager[] ReduceGroup
        {
            get
            {
                return currentCancel;
            }
            set
            {
                currentCancel = value;
            }
        }

        internal static OutlineStream UncheckGroup(Stream categoryList, int parentValues, MemorySettings nodeCache, ActivatorSettings variableID)
        {
            long position = categoryList.Position;

            OutlineStream result = new OutlineStream();
            // A positive parentValues is taken as the table length and sets IsValid to whether
            // position plus that length stays within the stream; zero or less skips the check.
            if (parentValues > 0)
                result.IsValid = (position + parentValues <= categoryList.Length);

            result.valuesPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            // The count sizes both the offset array and the lookup array, so they always have the
            // same length.
            result.firstKeywords = new ushort[result.valuesPosition];
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, result.firstKeywords, ref result.isValid);

            result.currentCancel = new PaneManager[result.valuesPosition];

            // nodeCache takes precedence when both settings are given; with neither, ReduceGroup
            // holds only nulls.
            if (nodeCache != null)
            {
                for (int i = 0; i < result.valuesPosition; i++)
                {
                    // Lookup offsets are relative to the start of the list, captured before the
                    // count was read.
                    categoryList.Seek(position + result.firstKeywords[i],
                        SeekOrigin.Begin);
                    result.currentCancel[i] = BookmarkSet.UncheckGroup(categoryList, 0, nodeCache);
                }//for each lookup
            }
            else if (variableID != null)
            {
                for (int i = 0; i < result.valuesPosition; i++)
                {
                    categoryList.Seek(position + result.firstKeywords[i],
                        SeekOrigin.Begin);
                    result.currentCancel[i] = ControlSettings.UncheckGroup(categoryList, 0, variableID);
                }//for each lookup
            }
            return result;
        }
    }
}
