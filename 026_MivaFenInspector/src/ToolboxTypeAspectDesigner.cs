/*
 * Joins a sequence of byte buffers into one array and computes products of per-item dimensions.
 * firstContainer treats the buffers at every third index of previousContainer as one continuous
 * stream of records, each a 20-byte header followed by a payload whose length the header gives. A
 * first pass checks the stream and sums the payload lengths; a second copies only the payloads
 * into lockAvailable and clears the source entries. activeAddress multiplies dimension fields
 * chosen by an order string, under control of the state held in nameSet.
 */
using System;

namespace MivaFen.Inspector
{
    internal class ToolboxTypeAspectDesigner
    {
        public ushort iv;
        public uint iw;
        public uint userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public byte[] queryHeader;
        public uint addressMap;
        public uint timer;
        public uint managerInstance;
        /// <summary>
        /// Only indices 0, 3, 6 and so on below managerInstance are read; each entry supplies a
        /// byte buffer and the count of valid bytes in it.
        /// </summary>
        public StoreFactoryAspectDesigner[] previousContainer;
        public byte[] generatorCache;
        public int userDataID;
        public uint handler;
        /// <summary>
        /// Receives the payloads joined without their 20-byte headers.
        /// </summary>
        public byte[] lockAvailable;
        public uint lastColor;
        public ImageEventArgsAspectDesigner[] managerLength;
        /// <summary>
        /// While zero, firstContainer returns true without touching the entries.
        /// </summary>
        public uint outputLength = 0;
        public uint colorMap;
        public uint parentFont;
        public CommandHelperAspectDesigner valuesPosition = new CommandHelperAspectDesigner();
        public CommandConverterAspectDesigner nameSet = new CommandConverterAspectDesigner();

        /// <summary>
        /// Returns false after reporting through the given context when a header is cut short or
        /// the last payload is incomplete; on success the joined payloads are in lockAvailable and
        /// the inputs are cleared.
        /// </summary>
        public bool firstContainer(ProcessContextAspectDesigner firstContainer)
        {
            if (outputLength == 0) return true;

            // total sums payload bytes; pending counts payload bytes of the current record that
            // are still due in the next entry, because a payload may span entries.
            uint total = 0;
            uint pending = 0;

            for (uint index = 0; index < this.managerInstance; index += 3)
            {
                if (this.previousContainer[index].firstContainer != null)
                {
                    uint remaining = this.previousContainer[index].activeAddress;
                    uint offset = 0;

                    // The whole entry may be payload carried over from before: with pending 15 and
                    // remaining 15 the entry is used up and pending drops to 0.
                    if (pending >= remaining)
                    {
                        pending -= remaining;
                        remaining = 0;
                    }
                    else
                    {
                        offset += pending;
                        remaining -= pending;
                        pending = 0;
                    }

                    if (remaining > 0)
                    {
                        do
                        {
                            // A header cannot be split across entries, so fewer than 20 bytes
                            // where a header is expected is an error.
                            if (remaining < 20)
                            {
                                firstContainer.currentNode(ImageOptionsAspectDesigner.BuildDomain(714139), new object[0]);
                                return false;
                            }

                            // The payload length is read at the start of the header; the 20 header
                            // bytes are not counted in total.
                            uint segmentLength = ResourceEditorAspectDesigner.currentNode(this.previousContainer[index].firstContainer, (int)offset);
                            offset += 20;
                            remaining -= 20;
                            total += segmentLength;

                            if (remaining >= segmentLength)
                            {
                                remaining -= segmentLength;
                                offset += segmentLength;
                            }
                            else
                            {
                                // The payload runs past this entry: a 30-byte entry whose header
                                // gives 25 leaves 10 payload bytes here and pending 15 for the
                                // next entry.
                                pending = segmentLength - remaining;
                                remaining = 0;
                                break;
                            }
                        } while (remaining > 0);
                    }
                }
            }

            // A nonzero value means the stream ended inside the last record's payload.
            if (pending != 0)
            {
                firstContainer.currentNode(ImageOptionsAspectDesigner.BuildDomain(714200), new object[0]);
                return false;
            }

            // total is in bytes here, and the buffer is sized to the total bytes the second pass
            // copies into it.
            this.lockAvailable = new byte[total];
            handler = total;
            total = 0;
            pending = 0;

            // Walks the same records with the same arithmetic, copying instead of counting;
            // continuing the example, it copies 10 bytes from the first entry and 15 from the
            // second into the 25-byte buffer.
            for (uint index = 0; index < this.managerInstance; index += 3)
            {
                if (this.previousContainer[index].firstContainer != null)
                {
                    uint remaining = this.previousContainer[index].activeAddress;
                    byte[] data = this.previousContainer[index].firstContainer;
                    uint offset = 0;

                    if (pending >= remaining)
                    {
                        Buffer.BlockCopy(data, (int)offset, lockAvailable, (int)total, (int)remaining);
                        total += remaining;
                        pending -= remaining;
                        remaining = 0;
                    }
                    else
                    {
                        Buffer.BlockCopy(data, (int)offset, lockAvailable, (int)total, (int)pending);
                        total += pending;
                        offset += pending;
                        remaining -= pending;
                        pending = 0;
                    }

                    if (remaining > 0)
                    {
                        do
                        {
                            if (remaining < 20)
                            {
                                bool reported = firstContainer.currentNode(ImageOptionsAspectDesigner.BuildDomain(714139), new object[0]);
                                return false;
                            }

                            uint segmentLength = ResourceEditorAspectDesigner.currentNode(data, (int)offset);
                            offset += 20;
                            remaining -= 20;

                            if (remaining >= segmentLength)
                            {
                                Buffer.BlockCopy(data, (int)offset, lockAvailable, (int)total, (int)segmentLength);
                                total += segmentLength;
                                remaining -= segmentLength;
                                offset += segmentLength;
                            }
                            else
                            {
                                Buffer.BlockCopy(data, (int)offset, lockAvailable, (int)total, (int)remaining);
                                total += remaining;
                                pending = segmentLength - remaining;
                                remaining = 0;
                                break;
                            }
                        } while (remaining > 0);
                    }

                    // Each consumed entry drops its buffer and its length.
                    this.previousContainer[index].firstContainer = null;
                    this.previousContainer[index].activeAddress = 0;
                }
            }

            // The joined payloads are also exposed through generatorCache, with userDataID reset
            // to 0 and lastColor set to the total length; managerInstance 0 and a null
            // previousContainer leave no entries to join again.
            this.generatorCache = this.lockAvailable;
            this.userDataID = 0;
            this.lastColor = handler;
            managerInstance = 0;
            previousContainer = null;
            return true;
        }

        /// <summary>
        /// Looks up an entry, then walks the characters of its order string at positions 0, 3 and
        /// 6. result starts at 1 and takes the product of the matching dimensions.
        /// </summary>
        public uint activeAddress(uint firstContainer, uint activeAddress)
        {
            ImageEventArgsAspectDesigner entry = managerLength[activeAddress];
            RegistryHelperAspectDesigner item = entry.pl[(int)firstContainer];
            // order needs at least seven characters unless the loop stops early, or indexing at
            // position 6 throws.
            string order = FileManagerAspectDesigner.firstContainer(entry.pf);

            uint result = 0;

            // Unless nameSet.timer is 1, the result stays 0.
            if (this.nameSet.timer == 1)
            {
                result = 1;
                for (int position = 0; position < 7; position += 3)
                {
                    // Characters other than these four leave result unchanged; in an unchecked
                    // context the multiplication wraps on overflow.
                    switch (order[position])
                    {
                        case 'm':
                            result *= item.queryMap;
                            break;
                        case 's':
                            result *= item.colorSet;
                            break;
                        case 'p':
                            result *= item.lastTimer;
                            break;
                        case 'o':
                            result *= item.parentFont;
                            break;
                    }

                    // The factor at the matching position is applied before the loop stops: with
                    // 'm' at 0, 's' at 3 and nameSet.currentNode 's', the result is queryMap times
                    // colorSet and nameSet.activeAddress becomes 3.
                    if (this.nameSet.currentNode == order[position])
                    {
                        this.nameSet.activeAddress = position;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
