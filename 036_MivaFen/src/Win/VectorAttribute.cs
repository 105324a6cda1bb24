/*
 * Buffers byte chunks and parses them step by step through an ActivityAttribute state machine.
 * UpdateRegistry builds a fresh state, and SelectFunction is then called once per incoming chunk.
 * In that state, previousKeywords is the buffer, sessionInstance its capacity, captionCollection
 * the read position and childName the write position. SelectFunction moves through a 9- or 13-byte
 * header, then records parsed by DeploymentOptions.Register, then each record's payload, handed to
 * UncheckDirectory. EnableEmulator and ResolveAssembly read big-endian integers.
 */
namespace MivaFen.Win
{
    internal class VectorAttribute
    {
        #region VectorAttribute()

        /// <summary>
        /// Initializes a new instance of the VectorAttribute class.
        /// </summary>
        /// <remarks></remarks>
        public VectorAttribute()
        {
        }

        #endregion

        #region UpdateRegistry()

        /// <summary>
        /// The starting stage depends on the flags. If the windowInstance bit is set, parsing
        /// starts at DeploymentScope.caption and the header stage is skipped; otherwise it starts
        /// at the header stage.
        /// </summary>
        internal static ActivityAttribute UpdateRegistry(TreeNodeLayout flags, ActivityAttribute parent)
        {
            ActivityAttribute imp = new ActivityAttribute();

            imp.windowInstance = flags;
            imp.caption = parent;
            imp.lineInstance = ((flags & TreeNodeLayout.windowInstance) == TreeNodeLayout.windowInstance) ? DeploymentScope.caption : DeploymentScope.windowInstance;
            // A null buffer makes the first SelectFunction call allocate one.
            imp.previousKeywords = null;
            imp.managerLength = 0;
            imp.lastNode = 16;
            imp.managerCache = new System.Collections.Generic.List<DeploymentOptions>(imp.lastNode);
            imp.firstPropStore = 0;
            imp.pathList = 0;
            imp.containerCount = 4;
            // Each of the containerCount (4) AddinDesigner entries is created and reset, so
            // indexes 0 to 3 are valid right away.
            imp.lastValues = new System.Collections.Generic.List<AddinDesigner>(imp.containerCount);
            for (int i = 0; i < imp.containerCount; i++)
            {
                imp.lastValues.Add(new AddinDesigner());
                imp.lastValues[i].windowInstance = MenuDictionary.windowInstance;
                imp.lastValues[i].caption = 0;
                imp.lastValues[i].managerCache = null;
            }

            return imp;
        }

        #endregion

        #region EnableEmulator()

        internal static int EnableEmulator(byte[] data)
        {
            return EnableEmulator(data, 0);
        }

        /// <summary>
        /// The fast path runs only when offset + 4 &lt; Length, so a value ending exactly at the
        /// array end goes through the loop, which gives the same result. For a short tail, missing
        /// low bytes count as zero: {0x01, 0x02} at offset 0 gives 0x01020000. A first byte of 0x80
        /// or more gives a negative result.
        /// </summary>
        internal static int EnableEmulator(byte[] data, int offset)
        {
            // 4 byte Big Endian
            if (offset + 4 < data.Length)
            {
                return ((data[offset] << 24) | (data[offset + 1] << 16) | data[offset + 2] << 8 | data[offset + 3]);
            }
            else
            {
                if (offset >= data.Length)
                    return 0;

                int num = 0;
                // At most four iterations: this branch means Length - offset <= 4.
                for (int i = 0; i < data.Length - offset; i++)
                {
                    num |= (data[offset + i] << ((3 - i) * 8));
                }
                return num;
            }
        }

        #endregion

        #region ResolveAssembly()

        internal static int ResolveAssembly(byte[] data)
        {
            return ResolveAssembly(data, 0);
        }

        /// <summary>
        /// There is no bounds check, so fewer than two remaining bytes throws. For example, {0x12,
        /// 0x34} gives 0x1234.
        /// </summary>
        internal static int ResolveAssembly(byte[] data, int offset)
        {
            // 2 byte Big Endian
            return ((data[offset] << 8) | data[offset + 1]);
        }

        #endregion

        #region SelectFunction()

        /// <summary>
        /// Appends the chunk, then keeps advancing the stage until more bytes are needed. It
        /// returns 0 when stalled or finished, or the negative value from UncheckDirectory.
        /// </summary>
        internal static int SelectFunction(ActivityAttribute state, byte[] data)
        {
            int length = data.Length;

            int cacheSize = 1024;

            // Allocate data
            if (state.previousKeywords == null)
            {
                // Doubling happens before the test, so the first buffer is the smallest power of
                // two at or above the chunk length, never less than 2048. For example, length 3000
                // goes 2048, then 4096.
                int size = cacheSize;

                do
                {
                    size = size << 1;
                }
                while (size < length);

                state.previousKeywords = new byte[size];

                state.sessionInstance = size;
                state.captionCollection = 0;
                state.childName = 0;
            }
            else if (((state.childName) + length) > state.sessionInstance) // allocate more space for data 
            {
                // Compacts in place when the read position is at most half the capacity and the
                // unread bytes plus the new chunk fit. Otherwise it allocates a new power-of-two
                // buffer sized for them.
                if (state.captionCollection <= (state.sessionInstance >> 1) && ((state.childName - state.captionCollection) + length) <= state.sessionInstance)
                {
                    // Buffer.BlockCopy copies overlapping ranges within one array correctly, which
                    // this in-place shift relies on.
                    System.Buffer.BlockCopy(state.previousKeywords, (int)state.captionCollection, state.previousKeywords, 0, (int)(state.childName - state.captionCollection));
                }
                else
                {
                    byte[] buffer = null;

                    int size = cacheSize;
                    long num = (state.childName - state.captionCollection) + length;

                    do
                    {
                        size = size << 1;
                    }
                    while (size < num);

                    buffer = new byte[size];

                    System.Buffer.BlockCopy(state.previousKeywords, (int)state.captionCollection, buffer, 0, (int)(state.childName - state.captionCollection));

                    state.previousKeywords = buffer;
                    state.sessionInstance = size;
                }
                // After either branch the unread bytes start at index 0, so the write position
                // becomes the unread count.
                state.childName -= state.captionCollection;
                state.captionCollection = 0;
            }

            System.Buffer.BlockCopy(data, 0, state.previousKeywords, (int)state.childName, length);
            state.childName += (uint)length;

            while (true)
            {
                int num = 0; // bytes read 

                switch (state.lineInstance)
                {
                    case DeploymentScope.windowInstance:

                        {
                            // The header needs 9 bytes, and its byte 8 is a flag byte. If bit 2 is
                            // clear, a 4-byte big-endian value follows at byte 9, making 13 bytes;
                            // otherwise categoryID is 0.
                            if (state.childName - state.captionCollection < 9)
                                return 0;

                            state.parentMessage = state.previousKeywords[(int)state.captionCollection + 8];

                            if ((state.parentMessage & 2) == 0)
                            {
                                if (state.childName - state.captionCollection < 13)
                                    return 0;

                                state.categoryID = VectorAttribute.EnableEmulator(state.previousKeywords, (int)state.captionCollection + 9);
                                state.captionCollection += 13;
                            }
                            else
                            {
                                state.categoryID = 0;
                                state.captionCollection += 9;
                            }

                            // Check Message Flags set
                            if ((state.parentMessage & 1) != 0)
                            {
                                state.lineInstance = DeploymentScope.caption;
                            }
                            else
                            {
                                state.lineInstance = DeploymentScope.sessionInstance;
                                continue;
                            }

                            // Leaving the switch loops again, so break and continue have the same
                            // effect here.
                            break;
                        }
                    case DeploymentScope.caption:
                    case DeploymentScope.sessionInstance:
                        {

                            // num receives the number of bytes the record used. A null result
                            // returns 0 with the read position unchanged, so the next call parses
                            // again from the same place.
                            DeploymentOptions head = DeploymentOptions.Register(state, state.previousKeywords, (int)state.captionCollection, (int)(state.childName - state.captionCollection), ref num);

                            if (head == null)
                            {
                                return 0;
                            }

                            state.captionCollection += (uint)num;

                            state.managerCache.Add(head);

                            state.managerLength++;

                            if (state.lineInstance == DeploymentScope.sessionInstance)
                            {
                                // Only the low six bits are compared, so for example a caption of
                                // 0x73 also ends the record list.
                                if ((head.caption & 0x3F) == 0x33)
                                {
                                    state.lineInstance = DeploymentScope.captionCollection;
                                }
                            }
                            else
                            {
                                state.lineInstance = DeploymentScope.previousKeywords;
                                continue;
                            }

                            break;
                        }
                    case DeploymentScope.previousKeywords:
                    case DeploymentScope.captionCollection:
                        {
                            // firstPropStore points at the oldest record whose payload is still
                            // pending. Its sessionInstance bytes must all be buffered before
                            // UncheckDirectory runs.
                            DeploymentOptions head = state.managerCache[state.firstPropStore];

                            if (head.sessionInstance > (state.childName - state.captionCollection))
                                return 0;

                            int produkurut = DeploymentOptions.UncheckDirectory(state, head, state.previousKeywords, (int)state.captionCollection);

                            state.captionCollection += head.sessionInstance;

                            state.firstPropStore++;

                            // The bulk mode stays here until every record's payload is consumed.
                            // The interleaved mode goes back to reading the next record.
                            if (state.lineInstance == DeploymentScope.captionCollection)
                            {
                                if (state.firstPropStore == state.managerLength)
                                {
                                    state.lineInstance = DeploymentScope.childName;
                                }
                            }
                            else
                            {
                                state.lineInstance = DeploymentScope.caption;
                            }

                            // The read position and the stage have already moved on. A negative
                            // result stops parsing, and the terminal stage makes later calls
                            // return 0.
                            if (produkurut < 0)
                            {
                                state.lineInstance = DeploymentScope.childName;
                                return (produkurut);
                            }
                            break;
                        }
                    // Terminal stage: both branches return 0, and later data is appended but never
                    // consumed.
                    case DeploymentScope.childName:
                    default:
                        {
                            if (state.captionCollection == state.childName)
                                return 0;
                            else
                                return 0;
                        }
                }
            }
        }

        #endregion
    }
}
