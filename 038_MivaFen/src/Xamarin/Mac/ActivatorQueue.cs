/*
 * Parses a table whose header holds a version pair and offsets to up to four sub-tables, counted
 * from the table start, and then answers per-glyph queries from them. BuildComponent reads the
 * header in order and reads a fifth offset only for minor version 2 or later. It then seeks to
 * each nonzero offset and hands the stream to that sub-table's parser. ClearPlugin classifies a
 * value through the first parsed sub-table and, for one class, folds in a value from another
 * sub-table to form a packed short.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ActivatorQueue : OtfTable
    {
        /// <summary>
        /// Single-bit values returned by ClearPlugin; timerMap is the bitwise OR of uriHandle,
        /// activeLock and fontList.
        /// </summary>
        internal const int outputPosition = 0x0000002;
        internal const int previousData = 0x0000004;
        internal const int previousCancel = 0x0000008;
        internal const int uriHandle = 0x0000010;
        internal const int activeLock = 0x0000020;
        internal const int fontList = 0x0000040;
        internal const int timerMap = 0x0000070;

        private ushort addressInstance;
        private ushort queryHeader;
        private ActivatorList childLock;
        private OutlineAttribute currentOptions;
        private ushort userDataCollection;
        private ActivatorList previousMessage;
        private DeviceScope queryCache;

        internal ActivatorQueue()
        {
            this.tag = 0x47444546; // 'GDEF' characters
        }

        internal ushort SearchPane
        {
            get { return this.addressInstance; }
            set { this.addressInstance = value; }
        }

        internal ushort ExtractOptions
        {
            get { return this.queryHeader; }
            set { this.queryHeader = value; }
        }

        internal ActivatorList SortComponent
        {
            get { return this.childLock; }
            set { this.childLock = value; }
        }

        internal OutlineAttribute CheckPartition
        {
            get { return this.currentOptions; }
            set { this.currentOptions = value; }
        }

        internal ushort DeleteControl
        {
            get { return this.userDataCollection; }
            set { this.userDataCollection = value; }
        }

        internal ActivatorList ResolveIcon
        {
            get { return this.previousMessage; }
            set { this.previousMessage = value; }
        }

        internal DeviceScope FindControl
        {
            get { return this.queryCache; }
            set { this.queryCache = value; }
        }

        /// <summary>
        /// True when the sub-table at the first offset was parsed. ClearPlugin uses childLock
        /// without a null check, so callers should test this first.
        /// </summary>
        internal bool CloneToolbox
        {
            get { return this.childLock != null; }
        }

        internal static ActivatorQueue BuildComponent(Stream addressInstance, uint queryHeader)
        {
            // Sub-table offsets are relative to this position, so it is taken before the header
            // reads move the stream.
            long baseOffset = addressInstance.Position;
            ActivatorQueue activatorQueueTable = new ActivatorQueue();
            if (queryHeader > 0)
            {
                activatorQueueTable.IsValid = baseOffset + queryHeader <= addressInstance.Length;
            }
            activatorQueueTable.addressInstance = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            activatorQueueTable.queryHeader = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            ushort offsetCoverage = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            ushort offsetClassDef1 = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            activatorQueueTable.userDataCollection = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            ushort offsetClassDef2 = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            ushort offsetDeltaFormat = 0;
            // The extra offset is read only when the minor version, stored in the queryHeader
            // field, is 2 or higher. For lower versions it stays 0 and the last sub-table is
            // skipped.
            if (activatorQueueTable.queryHeader >= 0x0000002)
            {
                offsetDeltaFormat = BuildStream(addressInstance, ref activatorQueueTable.isValid);
            }

            // Coverage table
            if (offsetCoverage > 0)
            {
                // A zero offset means the sub-table is absent. Each seek is absolute from the
                // table start, so the order of these blocks does not affect what is parsed, but
                // the stream ends up wherever the last parser stopped.
                addressInstance.Seek(baseOffset + offsetCoverage, SeekOrigin.Begin);
                activatorQueueTable.childLock = ActivatorList.BuildComponent(addressInstance);
            }

            // class defition 1
            if (offsetClassDef1 > 0)
            {
                long actualOffset = addressInstance.Seek(baseOffset + offsetClassDef1, SeekOrigin.Begin);
                activatorQueueTable.CheckPartition = OutlineAttribute.BuildComponent(addressInstance);
            }

            // class defition 2
            if (offsetClassDef2 > 0)
            {
                addressInstance.Seek(baseOffset + offsetClassDef2, SeekOrigin.Begin);
                activatorQueueTable.previousMessage = ActivatorList.BuildComponent(addressInstance);
            }

            if (offsetDeltaFormat > 0)
            {
                addressInstance.Seek(baseOffset + offsetDeltaFormat, SeekOrigin.Begin);
                activatorQueueTable.queryCache = DeviceScope.BuildComponent(addressInstance);
            }

            return activatorQueueTable;
        }

        /// <summary>
        /// Returns 0 for any class other than 1, 2 or 3. For class 3, the value from the second
        /// class sub-table is shifted into the high byte. A result of 5 gives 0x08 | 0x500 = 0x508,
        /// that is 1288; without that sub-table the shift uses 0 and the result is 8. childLock
        /// must be non-null here.
        /// </summary>
        internal short ClearPlugin(int addressInstance)
        {
            int format = childLock.ViewTemplate(addressInstance);

            switch (format)
            {
                case 1: return outputPosition;
                case 2: return previousData;
                case 3:
                    int deltaformat = 0;
                    if (previousMessage != null)
                    {
                        deltaformat = previousMessage.ViewTemplate(addressInstance);
                    }

                    return (short)(previousCancel | (deltaformat << 0x0008));
            }

            return 0;
        }
    }
}
