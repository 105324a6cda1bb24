/*
 * Parses a table whose header holds two 16-bit fields and a 32-bit entry count, followed by that
 * many PartitionConverter records, and then answers lookups by a 16-bit code. RegisterStore must
 * run first, because it fills clientHandle and DeployResource walks that array without a null
 * check. Each record is parsed from the stream's current position, so the records are read back to
 * back, and each is given the table's start position as a base. DeployResource narrows the code by
 * two nested inclusive ranges and combines the matching entry's values into its two outputs.
 */
using System;
using System.IO;

namespace MivaFen.Mono {
    internal class ClientResolver : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort viewEnabled;
        private ushort assetLength;
        /// <summary>
        /// Filled once by RegisterStore. Its length is the entry count after the count has been
        /// capped.
        /// </summary>
        private PartitionConverter[] clientHandle;

        internal ClientResolver() {
            tag = 1128418371;
        }

        internal static ClientResolver RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            ClientResolver itemTempl = new ClientResolver();

            // A size of 0 means no length was given, so validity is left unchanged. Otherwise the
            // table must fit in the stream: start 100, size 50 and stream length 140 give false.
            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.viewEnabled = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.assetLength = ExtractProcess(addressCache, ref itemTempl.isValid);

            uint optionHandle = SearchNetwork(addressCache, ref itemTempl.isValid);

            // The count is capped at the number of bytes left, so a bad count cannot force a huge
            // array. A count of 70000 with 200 bytes left gives 200 entries and IsValid false.
            long remaining = Math.Max(0L, addressCache.Length - addressCache.Position);

            if (optionHandle > remaining) {
                itemTempl.IsValid = false;
                optionHandle = (uint)remaining;
            }

            itemTempl.clientHandle = new PartitionConverter[optionHandle];

            for(int i = 0; i < optionHandle; i++) {
                itemTempl.clientHandle[i] = PartitionConverter.RegisterStore(addressCache, 0, (uint)pos);
            }

            return itemTempl;
        }

        /// <summary>
        /// The first match wins and the method returns at once, and both outputs stay zero when
        /// nothing matches. Example: rootPath 12 falls inside an outer range of 10 to 20 and an
        /// inner entry with TestComponent 10, OpenDrive 14 and FreeEditor 100. If OpenView is a
        /// FileList with urlHeader 4, GenerateSymbol gives (12 - 10) * 4 = 8, so assetCounter
        /// becomes 108.
        /// </summary>
        internal void DeployResource (ushort rootPath, out uint assetCounter, out ushort actionMessage) {
            assetCounter = 0;
            actionMessage = 0;

            for(int subjectEvent = 0; subjectEvent < clientHandle.Length; subjectEvent++) {
                if (clientHandle[subjectEvent].UpdateDeployment <= rootPath) {
                    if (rootPath <= clientHandle[subjectEvent].RegisterProject) {
                        DirectoryEditor[] messageMin = clientHandle[subjectEvent].DetachDockingPane;

                        for(int queueVersion = 0; queueVersion < messageMin.Length; queueVersion++) {
                            if (messageMin[queueVersion].TestComponent <= rootPath && rootPath <= messageMin[queueVersion].OpenDrive) {
                                assetCounter = (uint)(messageMin[queueVersion].OpenView.ExtractDirectory.FreeEditor + messageMin[queueVersion].OpenView.GenerateSymbol(rootPath, messageMin[queueVersion].TestComponent));

                                actionMessage = (ushort)messageMin[queueVersion].OpenView.ExtractDirectory.SplitDatabase;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
