/*
 * Parses a context subtable in format 3 and applies it to a glyph sequence. Parsing reads a
 * format, a glyph count and a record count, then one offset per position and the record pairs.
 * Only after that does it follow the offsets to build one ActivatorTree per position. Clean slides
 * over the input, and wherever every ActivatorTree accepts the glyph at its position, it runs the
 * listed lookups on the matched window.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
    internal class NodeDesigner : ToolboxResolver
    {
        internal NodeDesigner() { }
        private ActivatorTree[] rootContainer; 
        private int[] activeLog;
        internal ActivatorTree[] CleanOptions { get { return rootContainer; } }
        internal int[] AddDatabase { get { return activeLog; } }
        internal new static NodeDesigner CloneSolution(System.IO.Stream versionID)
        {
            long lastData = versionID.Position;

            NodeDesigner colorInitialized = new NodeDesigner();
            colorInitialized.uriInstance = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);
            ushort reasonHeader = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);
            ushort currentData = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);

            ushort[] pathInstance = new ushort[reasonHeader];
            OtfTable.DisconnectOptions(versionID, pathInstance, ref colorInitialized.isValid);

            colorInitialized.rootContainer = new ActivatorTree[reasonHeader];
            colorInitialized.activeLog = new int[currentData * 2];
            // The record pairs directly follow the offset array in the stream, so they must be
            // read before the loop below seeks away to the offsets.
            OtfTable.DisconnectOptions(versionID, colorInitialized.activeLog, ref colorInitialized.isValid);

            for (int i = 0; i < pathInstance.Length; i++)
            {
                // A zero offset leaves the ActivatorTree for that position null.
                if (pathInstance[i] > 0)
                {
                    versionID.Seek(lastData + pathInstance[i], System.IO.SeekOrigin.Begin);
                    colorInitialized.rootContainer[i] = ActivatorTree.OrderDirectory(versionID);
                }
            }

            return colorInitialized;
        }

        internal override bool DisconnectProcess(int versionID)
        {
            return (this.rootContainer[0].DisconnectProcess(versionID));
        }

        internal override ushort[] Clean(params ushort[] versionID)
        {
            List<ushort> pathToken = new List<ushort>(versionID.Length);
            bool uriInstance;
            int reasonHeader = 0;
            for (; reasonHeader < versionID.Length; reasonHeader++)
            {
                uriInstance = false;
                int currentData = 0;
                // Compares position k of the window that starts at reasonHeader with ActivatorTree
                // k. An ExitIcon result of -1 stops the scan early and leaves currentData below
                // the tree count, and running off the end of the input does the same.
                for (int pathInstance = reasonHeader; pathInstance < versionID.Length && currentData < this.rootContainer.Length; pathInstance++, currentData++)
                {
                    if (rootContainer[currentData].ExitIcon(versionID[pathInstance]) == -1)
                    {
                        break;
                    }
                }

                if (currentData == rootContainer.Length)
                {
                    currentData = 0;
                    ushort[] sequenceRecord = new ushort[rootContainer.Length];
                    System.Array.Copy(versionID, reasonHeader, sequenceRecord, 0, rootContainer.Length);
                    // Each pair is a window position and a lookup index. Pairs whose position lies
                    // outside the window or the input, or whose index is negative, are skipped.
                    // For the rest, one glyph in the window is replaced through that lookup's
                    // AddMenu.
                    for (; currentData < this.activeLog.Length; currentData = currentData + 2)
                    {
                        int firstOptions = this.activeLog[currentData];
                        int userDataAvailable = this.activeLog[currentData + 1];
                        if (firstOptions < 0 || firstOptions >= rootContainer.Length || reasonHeader + firstOptions >= versionID.Length || userDataAvailable < 0)
                        {
                            continue;
                        }
                        int richEdit = sequenceRecord[firstOptions];
                        richEdit = ((PartitionTable)DeleteResource.DeleteTextFile.DisableContext[userDataAvailable]).AddMenu(richEdit);
                        sequenceRecord[firstOptions] = (ushort)richEdit;
                    }
                    pathToken.AddRange(sequenceRecord);
                    uriInstance = true;
                    // Jumps past the window: with three trees and a match at index 4, this sets 6
                    // and the loop increment moves to 7, so matched glyphs are not scanned again.
                    reasonHeader = reasonHeader + rootContainer.Length - 1;
                }

                // Glyphs that start no full match are copied through unchanged, and a matched
                // window adds exactly its own length, so the output length equals the input
                // length.
                if (!uriInstance)
                    pathToken.Add(versionID[reasonHeader]);
            }

            return pathToken.ToArray();
        }
        public override string ToString()
        {
            return "Context lookup - format 3";
        }

    }
}
