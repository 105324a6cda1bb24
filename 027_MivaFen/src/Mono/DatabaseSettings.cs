/*
 * Reads an 8-byte header from a DeploymentTree at a given offset and records where the header
 * starts, where its content starts and where the block ends. A nested static table maps int codes
 * to strings. The constructor passes the offset to SplitBitmap, fills the header with
 * ViewAssembly, turns its first bytes into a length with QueueFactory.GenerateImage, and derives
 * the other offsets from that length. Derived classes call the protected constructor, and
 * CopyPartition looks up a code's registered string through AssemblyType.
 */
namespace MivaFen.Mono
{
    using System;

    using System.Collections.Generic;

    internal abstract class DatabaseSettings
    {
        internal static int parentData;

        internal static readonly string versionCount = Environment.NewLine;

        /// <summary>
        /// Length taken from the header; it is counted from the block's start offset, not from the
        /// end of the header.
        /// </summary>
        internal int namesPosition;

        internal int managerSet;

        /// <summary>
        /// Offset where the header begins, as passed in.
        /// </summary>
        internal int handlerInitialized;

        /// <summary>
        /// First position after the 8 header bytes.
        /// </summary>
        internal int syncObjectHeader;

        internal DeploymentTree firstUri;

        protected DatabaseSettings(DeploymentTree reader, int offset)
        {
            // Only the first 8 of these 16 bytes are filled below.
            byte[] header = new byte[16];
            firstUri = reader;
            handlerInitialized = offset;
            // SplitBitmap receives the offset before ViewAssembly copies 8 bytes into header from
            // index 0, and the length is read from those bytes.
            firstUri.SplitBitmap(handlerInitialized);
            firstUri.ViewAssembly(header, 0, 8);
            syncObjectHeader = offset + 8;
            namesPosition = QueueFactory.GenerateImage(header, 0);
            // Position just past the block, e.g. offset 100 with length 40 gives 140, while
            // content starts at 108.
            managerSet = offset + namesPosition;
            // A length of exactly 1 is rejected with a plain Exception, after every field has
            // already been set.
            if (namesPosition == 1)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Looks up any code; a code that was never registered throws KeyNotFoundException from the
        /// dictionary indexer.
        /// </summary>
        internal static string CopyPartition(int boxType)
        {
            return AssemblyType.CleanServer(boxType);
        }

        /// <summary>
        /// Uses the static parentData, so every instance looks up the same code unless a subclass
        /// overrides this.
        /// </summary>
        internal virtual string CopyPartition()
        {
            return AssemblyType.CleanServer(parentData);
        }

        /// <summary>
        /// Lookups go to the static categoryList, which the static constructor fills once, not to
        /// the inherited dictionary contents.
        /// </summary>
        protected internal class AssemblyType : Dictionary<object, object>
        {
            private static readonly Dictionary<object, object> categoryList;

            static AssemblyType()
            {
                categoryList = new Dictionary<object, object>();
                // Each call pairs one int code with the string PaneStack.CleanServer returns for
                // the second number; a repeated code would overwrite the earlier entry, because
                // SortActivator assigns through the indexer.
                SortActivator(1651532643, PaneStack.CleanServer(655578));
                SortActivator(1919251299, PaneStack.CleanServer(655617));
                SortActivator(1667523942, PaneStack.CleanServer(655658));
                SortActivator(1668246642, PaneStack.CleanServer(655699));
                SortActivator(1668112752, PaneStack.CleanServer(655744));
                SortActivator(1785737827, PaneStack.CleanServer(655783));
                SortActivator(1919251300, PaneStack.CleanServer(655830));
                SortActivator(1718909296, PaneStack.CleanServer(655885));
                SortActivator(1768449138, PaneStack.CleanServer(655908));
                SortActivator(1685074537, PaneStack.CleanServer(655937));
                SortActivator(1785737832, PaneStack.CleanServer(655984));
                SortActivator(1783636000, PaneStack.CleanServer(656009));
                SortActivator(1885564018, PaneStack.CleanServer(656040));
                SortActivator(1919251232, PaneStack.CleanServer(656061));
                SortActivator(1970433056, PaneStack.CleanServer(656088));
                SortActivator(1970628964, PaneStack.CleanServer(656101));
                SortActivator(1969843814, PaneStack.CleanServer(656116));
                SortActivator(1969451892, PaneStack.CleanServer(656139));
                SortActivator(2020437024, PaneStack.CleanServer(656162));
            }

            internal static string CleanServer(int boxType)
            {
                // The int argument boxes to a key equal to the boxed int stored earlier, so the
                // match is by value; the stored object is cast back to string.
                return (string)AssemblyType.categoryList[boxType];
            }

            private static void SortActivator(int boxType, string name)
            {
                AssemblyType.categoryList[boxType] = name;
            }
        }
    }
}
