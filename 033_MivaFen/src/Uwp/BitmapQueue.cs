/*
 * Parses a block from a stream into an array of sub-entries, choosing one parser for all of them
 * by a type value. UnregisterPath notes the start position and lets DeployAssembly fill the
 * offsets and type. It then seeks to each offset from that start and stores what the matching
 * parser returns. AddOptions passes its argument to the stored entries in order and stops at the
 * first that accepts it.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen;

namespace MivaFen.Uwp
{
    internal class BitmapQueue : BuilderStream
    {
        internal BitmapQueue()
        {

        }

        /// <summary>
        /// Offsets in rootAddress count from the stream position on entry, so position 100 with
        /// offset 20 reads from 120.
        /// </summary>
        internal static BitmapQueue UnregisterPath(Stream childSession, int firstId, MemoryList query)
        {
           
            long initialPosition = childSession.Position;

            BitmapQueue bitmapQueue = new BitmapQueue();

            // When firstId is 0 or less, IsValid is left untouched; position 100, firstId 50 and
            // length 140 give 150 > 140, so false.
            if (firstId > 0)
                bitmapQueue.IsValid = (initialPosition + firstId) <= childSession.Length;

            // This must run before the loop, which reads rootAddress and parentValues; rootAddress
            // has to be non-null here.
            DeployAssembly(bitmapQueue, childSession);

            ushort rightIndex = 0;

            // One slot per offset, in the same order as rootAddress.
            bitmapQueue.captionEnabled = new WindowProvider[bitmapQueue.rootAddress.Length];
            for (int i = 0; i < bitmapQueue.rootAddress.Length; i++)
            {
                long pos = childSession.Seek(initialPosition + bitmapQueue.rootAddress[i], SeekOrigin.Begin);

                // A type outside 1 to 9 leaves the slot null, and its type is then not set.
                switch (bitmapQueue.parentValues)
                {
                    case 1:
                        bitmapQueue.captionEnabled[i] = DeviceTable.UnregisterPath(childSession);
                        break;
                    case 2:
                        bitmapQueue.captionEnabled[i] = ActivatorTree.UnregisterPath(childSession);
                        break;
                    case 3:
                        bitmapQueue.captionEnabled[i] = ToolboxTree.UnregisterPath(childSession);
                        break;
                    case 4:
                        bitmapQueue.captionEnabled[i] = ResourceInfo.UnregisterPath(childSession);
                        break;
                    case 5:
                        bitmapQueue.captionEnabled[i] = StreamSet.UnregisterPath(childSession);
                        break;
                    case 6:
                        bitmapQueue.captionEnabled[i] = XmlFileType.UnregisterPath(childSession);
                        break;
                    case 7:
                        bitmapQueue.captionEnabled[i] = AssistantSite.UnregisterPath(childSession, null);
                        break;
                    case 8:
                        bitmapQueue.captionEnabled[i] = AssistantDictionary.UnregisterPath(childSession, null);
                        break;
                    case 9:
                        // Only this parser sets rightIndex, and it is overwritten on every type 9
                        // entry; that value, not 9, becomes the entry's type.
                        bitmapQueue.captionEnabled[i] = VectorScope.UnregisterPath(childSession, query, out rightIndex);
                        break;
                }

                if (bitmapQueue.captionEnabled[i] != null)
                    bitmapQueue.captionEnabled[i].ViewVector = bitmapQueue.parentValues == 9 ? rightIndex : bitmapQueue.parentValues;
            }

            return bitmapQueue;
        }

        internal WindowProvider[] DeleteMenu => captionEnabled;

        internal override bool RemoveForm()
        {
            return false;
        }

        /// <summary>
        /// Null slots count as false, and an empty array gives false.
        /// </summary>
        internal override bool AddOptions(int childSession)
        {
            bool result = false;
            for (int i = 0; i < captionEnabled.Length; i++)
            {
                // Entries after the first one that returns true are never called.
                result = captionEnabled[i] != null && captionEnabled[i].AddOptions(childSession);
                if (result)
                    break;
                else continue;
            }

            return result;
        }

        /// <summary>
        /// Set only by UnregisterPath; DeleteMenu hands out this same array, not a copy.
        /// </summary>
        WindowProvider[] captionEnabled = null;

        public override string ToString()
        {
            return "Unknown lookup type";
        }
    }
}
