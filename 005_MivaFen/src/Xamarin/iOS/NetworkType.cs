/*
 * Parses a table laid out like EditorSet, but keeps its sequences as 16-bit arrays. The header
 * gives two values, a count and that many offsets, all relative to the table start. A non-zero
 * managerList offset leads to a PaneStack that maps input IDs to sequence indexes. FindTreeNode
 * replaces each matched ID with the ushort sequence stored at that index.
 */
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    class NetworkType : OptionsToken
    {
        ushort dataLength;
        ushort managerList;
        PaneStack propStoreInitialized;
        ushort[][] containerToken;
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
        internal ushort[][] RegisterSelection
        {
            get
            {
                return containerToken;
            }
            set
            {
                containerToken = value;
            }
        }
        /// <summary>
        /// An ID counts as covered when CloseQueue returns anything other than -1; this requires
        /// that the PaneStack was parsed.
        /// </summary>
        internal override bool UnregisterSymbol(int managerCache)
        {
            return propStoreInitialized.CloseQueue(managerCache) != -1;
        }

        internal static NetworkType UnregisterNode(Stream managerCache)
        {
            // The entry position a is the base for managerList and for every entry in d.
            var a = managerCache.Position;
            var b = new NetworkType();
            b.dataLength = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            b.managerList = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            var c = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
            var d = new ushort[c];
            Graphics.Fonts.Otf.OtfTable.NavigateDomain(managerCache, d, ref b.isValid);
            // With a zero offset there is no PaneStack, so FindTreeNode hands back its argument
            // untouched.
            if (b.managerList > 0)
            {
                var k = managerCache.Seek(a + b.managerList, SeekOrigin.Begin);
                b.propStoreInitialized = PaneStack.UnregisterNode(managerCache);
            }
            // One sequence is read per offset, and the stream is not restored after the loop.
            b.containerToken = new ushort[c][];
            for (int i = 0; i < c; i++)
            {
                // For start 50 and d[i] = 30, the sequence's length prefix is read at 80, followed
                // by that many 16-bit values.
                var l = managerCache.Seek(a + d[i], SeekOrigin.Begin);
                var e = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref b.isValid);
                b.containerToken[i] = new ushort[e];
                Graphics.Fonts.Otf.OtfTable.NavigateDomain(managerCache, b.containerToken[i], ref b.isValid);
            }
            return b;
        }

        internal override ushort[] FindTreeNode(params ushort[] managerCache)
        {
            // The list is sized to the input length, which fits when each match expands to at most
            // one value.
            var list = new List<ushort>(managerCache.Length);
            if (propStoreInitialized != null)
            {
                for (int i = 0; i < managerCache.Length; i++)
                {
                    int a = propStoreInitialized.CloseQueue(managerCache[i]);
                    // An index outside containerToken, including -1, keeps the original ID in
                    // place.
                    if (a >= 0 && a < containerToken.Length)
                    {
                        // A matched ID is replaced in order by its whole sequence, so the output
                        // can be longer or shorter than the input.
                        list.AddRange(containerToken[a]);
                    }
                    else
                    {
                        list.Add(managerCache[i]);
                    }
                }
                managerCache = list.ToArray();
            }
            return managerCache;
        }

        public override string ToString()
        {
            // Returns the string that ProcessSerializer gives for this fixed key.
            return ProcessSerializer.UnregisterClient(130229);
        }
    }
}
