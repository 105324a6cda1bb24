/*
 * Parses one positioning lookup. The lookup type and the subtable offsets come from
 * ConnectionQueue.TestNetwork, and each offset, relative to the lookup start, is followed to parse
 * a subtable with the parser that the type selects. Type 9 subtables are unwrapped through
 * FormCollection, and every parsed subtable is stamped in InsertSolution with its effective type.
 * DisconnectProcess asks the subtables in order and stops at the first true.
 */
namespace MivaFen.Uwp
{
    internal class MemorySite : ConnectionQueue
    {
        internal MemorySite() { }
        private ConfigToken[] previousLock;
        internal ConfigToken[] ShowResource { get { return previousLock; } }
        internal new static MemorySite OrderDirectory(System.IO.Stream versionID, int lastData, DeploymentTree colorInitialized)
        {
            long reasonHeader = versionID.Position;

            MemorySite currentData = new MemorySite();
            // A positive length lets the lookup be checked against the stream end: start 100,
            // length 50 and a 140-byte stream marks it invalid. A length of zero or less leaves
            // IsValid untouched.
            if (lastData > 0)
            {
                currentData.IsValid = reasonHeader + lastData <= versionID.Length;
            }

            ConnectionQueue.TestNetwork(currentData, versionID);

            ushort pathInstance = 0;
            currentData.previousLock = new ConfigToken[currentData.childLine.Length];

            for (int firstOptions = 0; firstOptions < currentData.childLine.Length; firstOptions++)
            {
                // Each seek is absolute from the lookup start, so the position left by the
                // previous subtable parser does not matter.
                long userDataAvailable = versionID.Seek(reasonHeader + currentData.childLine[firstOptions], System.IO.SeekOrigin.Begin);
                switch (currentData.nameHeader)
                {
                    case 1:
                        currentData.previousLock[firstOptions] = NodeTree.OrderDirectory(versionID);
                        break;
                    case 2:
                        currentData.previousLock[firstOptions] = ToolboxManager.OrderDirectory(versionID);
                        break;
                    case 3:
                        currentData.previousLock[firstOptions] = BuilderTable.OrderDirectory(versionID);
                        break;
                    case 4:
                        currentData.previousLock[firstOptions] = EditorToken.OrderDirectory(versionID);
                        break;
                    case 5:
                        currentData.previousLock[firstOptions] = BuilderInvoker.OrderDirectory(versionID);
                        break;
                    case 6:
                        currentData.previousLock[firstOptions] = TeltanexScope.OrderDirectory(versionID);
                        break;
                    case 7:
                        currentData.previousLock[firstOptions] = ToolboxResolver.OrderDirectory(versionID, null);
                        break;
                    case 8:
                        currentData.previousLock[firstOptions] = XmlFileSettings.OrderDirectory(versionID, null);
                        break;
                    case 9:
                        currentData.previousLock[firstOptions] = FormCollection.OrderDirectory(versionID, colorInitialized, out pathInstance);
                        break;
                }

                // For type 9 the wrapped type written by FormCollection is used, so a type 9
                // lookup holding a type 2 subtable stamps that subtable 2. Every other type stamps
                // the lookup type itself.
                currentData.previousLock[firstOptions].InsertSolution = (currentData.nameHeader == 9) ? (ushort)pathInstance : (ushort)currentData.nameHeader;
            }

            return currentData;
        }
        internal override bool NavigateComponent()
        {
            return false;
        }
        /// <summary>
        /// Returns false when the subtable list is empty or when no subtable reports true.
        /// </summary>
        internal override bool DisconnectProcess(int versionID)
        {
            bool reasonHeader = false;
            for (int lastData = 0; lastData < previousLock.Length; lastData++)
            {
                reasonHeader = previousLock[lastData].DisconnectProcess(versionID);
                if (reasonHeader)
                {
                    break;
                }
                continue;
            }

            return reasonHeader;
        }

        public override string ToString()
        {
            return "Unknown lookup type";
        }
    }
}
