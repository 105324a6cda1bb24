/*
 * Parses a multiple-substitution subtable and applies it by replacing single glyphs with
 * sequences. Parsing reads a format, an ActivatorTree offset and a count of sequence offsets.
 * Because all offsets are relative to the subtable start, it then parses the ActivatorTree and
 * each count-prefixed sequence from there. Clean looks up each glyph in the ActivatorTree and uses
 * the returned index to pick its replacement sequence.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class TeltanexConverter : ConfigToken
    {
        private ushort uriInstance; 
        private ushort rootLog; 
        private ActivatorTree handlerAvailable; 
        private int[][] lastValues; 

        public TeltanexConverter() { }
        internal ushort GenerateFunction { get { return uriInstance; } set { uriInstance = value; } } 
        internal ushort ToggleXmlFile { get { return rootLog; } set { rootLog = value; } } 
        internal ActivatorTree ListDeployment { get { return handlerAvailable; } set { handlerAvailable = value; } } 
        internal int[][] DetachConnection { get { return lastValues; } set { lastValues = value; } }  
        internal new static TeltanexConverter OrderDirectory(System.IO.Stream versionID)
        {
            long lastData = versionID.Position;

            TeltanexConverter colorInitialized = new TeltanexConverter();
            colorInitialized.uriInstance = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);
            colorInitialized.rootLog = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);

            ushort reasonHeader = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);

            ushort[] currentData = new ushort[reasonHeader];
            // The whole offset array is read before any seek, because the seeks below move the
            // stream away from it.
            OtfTable.DisconnectOptions(versionID, currentData, ref colorInitialized.isValid);

            // A zero offset leaves handlerAvailable null, which makes Clean return its input
            // unchanged.
            if (colorInitialized.rootLog > 0)
            {
                versionID.Seek(lastData + colorInitialized.rootLog, System.IO.SeekOrigin.Begin);
                colorInitialized.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
            }

            colorInitialized.lastValues = new int[reasonHeader][];

            for (ushort pathInstance = 0; pathInstance < reasonHeader; pathInstance++)
            {
                // Each sequence holds a count followed by that many values, stored widened to int.
                versionID.Seek(lastData + currentData[pathInstance], System.IO.SeekOrigin.Begin);
                ushort namesPosition = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);
                colorInitialized.lastValues[pathInstance] = new int[namesPosition];

                OtfTable.DisconnectOptions(versionID, colorInitialized.lastValues[pathInstance], ref colorInitialized.isValid);
            }
            return colorInitialized;
        }

        internal override bool DisconnectProcess(int versionID)
        {
            return this.handlerAvailable.DisconnectProcess(versionID);
        }

        internal override ushort[] Clean(params ushort[] versionID)
        {
            if (handlerAvailable != null)
            {
                List<ushort> currentData = new List<ushort>();
                for (int lastData = 0; lastData < versionID.Length; lastData++)
                {
                    // An index in range swaps the glyph for its whole sequence: [g1, g2], with g1
                    // at index 0 and sequence [x, y], becomes [x, y, g2]. An empty sequence drops
                    // the glyph, and -1 or an out-of-range index keeps it.
                    int pathInstance = handlerAvailable.ExitIcon(versionID[lastData]);
                    if (pathInstance >= 0 && pathInstance < lastValues.Length)
                    {
                        for (int reasonHeader = 0; reasonHeader < lastValues[pathInstance].Length; reasonHeader++)
                        {
                            currentData.Add((ushort)lastValues[pathInstance][reasonHeader]);
                        }
                    }
                    else
                    {
                        currentData.Add(versionID[lastData]);
                    }
                }
                versionID = currentData.ToArray();
            }

            return versionID;
        }

        public override string ToString()
        {
            return "Multiple lookup";
        }
    }
}
