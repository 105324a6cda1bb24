/*
 * Parses a table whose sequences are stored at offsets from its own start, and rewrites glyph-like
 * ID lists with them. UnregisterNode reads two header values, a count and that many offsets. A
 * non-zero managerList offset points to a PaneStack, and each other offset points to a
 * length-prefixed sequence kept in optionsLength. FindTreeNode uses the PaneStack to map each
 * input ID to an index, then replaces matched IDs with that index's sequence.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    class EditorSet : OptionsToken
    {
        ushort dataLength;
        ushort managerList;
        PaneStack propStoreInitialized;
        int[][] optionsLength;
        internal ushort ReduceIcon
        {
            get
            {
                return dataLength;
            }
            set
            {
                dataLength = value;
            }
        }
        internal ushort RemoveDeployment
        {
            get
            {
                return managerList;
            }
            set
            {
                managerList = value;
            }
        }
        internal PaneStack ViewQueue
        {
            get
            {
                return propStoreInitialized;
            }
            set
            {
                propStoreInitialized = value;
            }
        }
        internal Int32[][] GenerateDockingPane
        {
            get
            {
                return optionsLength;
            }
            set
            {
                optionsLength = value;
            }
        }

        /// <summary>
        /// All offsets are relative to the position at entry, which is saved in a before anything
        /// is read.
        /// </summary>
        internal static EditorSet UnregisterNode(Stream managerCache)
        {
            var a = managerCache.Position;
            var b = new EditorSet();
            b.dataLength = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            b.managerList = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            var c = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            // The offset array d is sized by the count just read, so a count of 0 gives no
            // sequences.
            var d = new ushort[c];
            Graphics.Fonts.Otf.OtfTable.NavigateDomain(managerCache, d, ref b.isValid);
            // A zero offset leaves propStoreInitialized null, and FindTreeNode then returns its
            // input unchanged.
            if (b.managerList > 0)
            {
                var k = managerCache.Seek(a + b.managerList, SeekOrigin.Begin);
                b.propStoreInitialized = PaneStack.UnregisterNode(managerCache);
            }

            // The stream is not restored afterwards, so it is left at the end of the last sequence
            // read.
            b.optionsLength = new int[c][];
            for (int i = 0; i < c; i++)
            {
                // Each sequence starts at the table start plus its offset: with start 200 and d[i]
                // = 12, the read begins at 212 with a length followed by that many values.
                var l = managerCache.Seek(a + d[i], SeekOrigin.Begin);
                var e = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
                b.optionsLength[i] = new int[e];
                Graphics.Fonts.Otf.OtfTable.NavigateDomain(managerCache, b.optionsLength[i], ref b.isValid);
            }
            return b;
        }

        /// <summary>
        /// The check is delegated to the PaneStack, so that table must have been parsed before this
        /// is called.
        /// </summary>
        internal override bool UnregisterSymbol(int managerCache)
        {
            return propStoreInitialized.UnregisterSymbol(managerCache);
        }

        /// <summary>
        /// With input [5, 9], where CloseQueue(5) = 1, optionsLength[1] = [7, 8] and CloseQueue(9)
        /// = -1, the result is [7, 8, 9].
        /// </summary>
        internal override ushort[] FindTreeNode(params ushort[] managerCache)
        {
            if (propStoreInitialized != null)
            {
                var uriCache = new List<ushort>();
                for (int i = 0; i < managerCache.Length; i++)
                {
                    // CloseQueue's result is used as a sequence index, and any value outside 0 to
                    // optionsLength.Length - 1 counts as no match.
                    int a = propStoreInitialized.CloseQueue(managerCache[i]);
                    if (a >= 0 && a < optionsLength.Length)
                    {
                        for (int j = 0; j < optionsLength[a].Length; j++)
                        {
                            // Stored values are int and are narrowed to ushort on output.
                            uriCache.Add((ushort)optionsLength[a][j]);
                        }
                    }
                    else
                    {
                        uriCache.Add(managerCache[i]);
                    }
                }
                managerCache = uriCache.ToArray();
            }
            return managerCache;
        }

        public override string ToString()
        {
            // Returns the string that ProcessSerializer gives for this fixed key.
            return ProcessSerializer.UnregisterClient(131039);
        }
    }
}
