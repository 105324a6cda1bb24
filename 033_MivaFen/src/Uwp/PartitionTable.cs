/*
 * Parses one substitution lookup and applies it. ConnectionQueue.TestNetwork supplies the lookup
 * type and the subtable offsets. Each offset, relative to the lookup start, is followed and parsed
 * by type, with type 7 unwrapped through OutlineInfo, and each subtable is stamped in
 * InsertSolution with its effective type. AddMenu and Clean then pass a glyph value or a sequence
 * through the subtables in order, with each result feeding the next.
 */
using System;

namespace MivaFen.Uwp
{
    internal class PartitionTable : ConnectionQueue
    {
        internal PartitionTable() { }
        private ConfigToken[] previousLock;
        internal ConfigToken[] ShowResource { get { return previousLock; } set { previousLock = value; } }
        internal new static PartitionTable OrderDirectory(System.IO.Stream versionID, int lastData, DeploymentOptions colorInitialized)
        {
            long reasonHeader = versionID.Position;

            PartitionTable currentData = new PartitionTable();
            // Only a positive length is checked against the stream end; otherwise IsValid keeps
            // whatever it already held.
            if (lastData > 0)
            {
                currentData.IsValid = reasonHeader + lastData <= versionID.Length;
            }

            ConnectionQueue.TestNetwork(currentData, versionID);

            ushort pathInstance = 0;
            currentData.previousLock = new ConfigToken[currentData.childLine.Length];

            for (int firstOptions = 0; firstOptions < currentData.childLine.Length; firstOptions++)
            {
                versionID.Seek(reasonHeader + currentData.childLine[firstOptions], System.IO.SeekOrigin.Begin);
                switch (currentData.nameHeader)
                {
                    case 1:
                        currentData.previousLock[firstOptions] = ComponentTree.OrderDirectory(versionID);
                        break;
                    case 2:
                        currentData.previousLock[firstOptions] = TeltanexConverter.OrderDirectory(versionID);
                        break;
                    case 3:
                        currentData.previousLock[firstOptions] = TreeNodeSettings.OrderDirectory(versionID);
                        break;
                    case 4:
                        currentData.previousLock[firstOptions] = ResourceStack.OrderDirectory(versionID);
                        break;
                    case 5:
                        currentData.previousLock[firstOptions] = ToolboxResolver.OrderDirectory(versionID, colorInitialized);
                        break;
                    case 6:
                        currentData.previousLock[firstOptions] = XmlFileSettings.OrderDirectory(versionID, colorInitialized);
                        break;
                    case 7:
                        currentData.previousLock[firstOptions] = OutlineInfo.OrderDirectory(versionID, colorInitialized, out pathInstance);
                        break;
                    // Type 8 is rejected while parsing, so a lookup of that type throws instead of
                    // being built.
                    case 8:
                        throw new NotSupportedException();
                }

                // An extension subtable is stamped with its wrapped type, so AddMenu, Clean and
                // NavigateComponent see the real kind.
                currentData.previousLock[firstOptions].InsertSolution = (currentData.nameHeader == 7) ? (ushort)pathInstance : (ushort)currentData.nameHeader;
            }
            return currentData;
        }
        /// <summary>
        /// Reports whether the lookup is type 8, either directly or through an extension whose
        /// first subtable is stamped 8. An extension with no subtables gives false.
        /// </summary>
        internal override bool NavigateComponent()
        {
            if (this.nameHeader == 7)
            {
                if (previousLock.Length != 0)
                    return previousLock[0].InsertSolution == 8;
                return false;
            }
            return this.nameHeader == 8;
        }
        /// <summary>
        /// Returns true as soon as one subtable reports true, and false when none does or the list
        /// is empty.
        /// </summary>
        internal override bool DisconnectProcess(int versionID)
        {
            bool reasonHeader = false;
            for (int lastData = 0; lastData < previousLock.Length; lastData++)
            {
                reasonHeader = previousLock[lastData].DisconnectProcess(versionID);
                if (reasonHeader)
                    break;
            }
            return reasonHeader;
        }

        /// <summary>
        /// Chains the subtables: with two subtables, a value v becomes the second subtable's
        /// AddMenu of the first subtable's AddMenu of v. With no subtables, v is returned
        /// unchanged.
        /// </summary>
        internal int AddMenu(int versionID)
        {
            int reasonHeader = versionID;
            for (int currentData = 0; currentData < previousLock.Length; currentData++)
            {
                reasonHeader = previousLock[currentData].AddMenu(reasonHeader);
            }
            return reasonHeader;
        }

        /// <summary>
        /// Chains sequences the same way, so a later subtable sees the output of the earlier ones,
        /// including any change in length.
        /// </summary>
        internal ushort[] Clean(ushort[] versionID)
        {
            ushort[] reasonHeader = versionID;
            for (int currentData = 0; currentData < previousLock.Length; currentData++)
            {
                reasonHeader = previousLock[currentData].Clean(reasonHeader);
            }
            return reasonHeader;
        }

        /// <summary>
        /// The names match the StoreList constants with the same numbers, and any other type keeps
        /// the default text.
        /// </summary>
        public override string ToString()
        {
            string reasonHeader = "Unknown lookup type";
            switch (this.nameHeader)
            {
                case 1:
                    reasonHeader = "Single";
                    break;
                case 2:
                    reasonHeader = "Multiple";
                    break;
                case 3:
                    reasonHeader = "Alternate";
                    break;
                case 4:
                    reasonHeader = "Ligature";
                    break;
                case 5:
                    reasonHeader = "Context";
                    break;
                case 6:
                    reasonHeader = "ChainingContext";
                    break;
                case 7:
                    reasonHeader = "ExtensionSubstitution";
                    break;
                case 8:
                    reasonHeader = "ReverseChainingContextSingle";
                    break;
            }
            return reasonHeader;
        }
    }
}
