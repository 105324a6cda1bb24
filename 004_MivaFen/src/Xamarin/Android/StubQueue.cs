/*
 * Answers per-character-code questions through staged table lookups, and converts between a single
 * code and an (offset, bit) pair. RemoveStream, AttachDatabase, TestOptions and DisconnectNetwork
 * split their input into bit fields that index successive levels of byte tables, returning a fixed
 * value at or above an upper bound. SearchView splits a code into a pair, first by the arithmetic
 * in OpenReference, otherwise through a 1-based TestOptions index into four tables read one after
 * another. AttachAspect reverses this, first with SortContext arithmetic, otherwise by packing the
 * pair with FreeConfig or SortCommand and binary-searching tables that must stay sorted by the
 * masked key.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    internal class StubQueue
    {
        /// <summary>
        /// Base of the 11172-code range (outputList) that OpenReference splits and SortContext
        /// rebuilds. 44032 + 11172 = 55204 is the upper limit SortContext checks.
        /// </summary>
        internal const int versionCache = 44032;
        /// <summary>
        /// First offset of the second form. activeCancel (19) offsets give 4352..4370, matching
        /// SortContext's 4371 limit, and 19 * pathEnabled = 11172 = outputList.
        /// </summary>
        internal const int rootContainer = 4352;
        /// <summary>
        /// First bit of the second form. optionsMap (21) values give 4449..4469, matching
        /// SortContext's 4470 limit.
        /// </summary>
        internal const int containerCache = 4449;
        /// <summary>
        /// Bits above this base carry the remainder modulo reasonHeader (28), so 4520..4546 is
        /// valid, which is why SortContext uses a strict lower bound and 4547.
        /// </summary>
        internal const int cancelEnabled = 4519;
        internal const int outputList = 11172;
        internal const int activeCancel = 0x13;
        /// <summary>
        /// Used both as a count (21) and as the shift width of the 21-bit fields in SortCommand,
        /// FreeConfig and their unpackers.
        /// </summary>
        internal const int optionsMap = 0x15;
        internal const int reasonHeader = 0x1c;
        /// <summary>
        /// 588 = optionsMap * reasonHeader (21 * 28), the span of codes sharing one rootContainer
        /// offset.
        /// </summary>
        internal const int pathEnabled = 588;

        public StubQueue() { }

        internal static int RemoveStream(int chAscii)
        {
            if (chAscii >= 0x10FFFE) { return 2; }
            // Five-level lookup: bits 11 and up pick a first-level entry, then bits 7-10, 4-6, 1-3
            // and bit 0 are each added to the previous level's value shifted left by the field
            // width. Each level starts at its own base in the shared tables.
            return ContextEditor.versionCache[6808 + ((ContextEditor.versionCache[1312 + ((DomainToken.versionCache[(ContextEditor.versionCache[544 + ((ContextEditor.versionCache[(chAscii >> 1 >> 3 >> 3 >> 4) + 0] << 4) + (chAscii >> 1 >> 3 >> 3 & 0xF))] << 3) + (chAscii >> 1 >> 3 & 0x7)] << 3) + (chAscii >> 1 & 0x7))] << 1) + (chAscii & 0x1))];
        }
        internal static bool SplitTextFile(int chAscii)
        {
            // Bits 16 and up select the plane. A negative input gives a negative b3 and falls to
            // the default false.
            int b3 = chAscii >> 16;
            if (b3 == 0) {
                // Within the first plane, the byte above the low 8 bits picks a block. Listed
                // blocks are tested against single values or bound pairs, and every other block is
                // false.
                switch (chAscii >> 8) {
                    case 0x00: return chAscii == 0xAD;
                    case 0x03: return chAscii == 0x034F;
                    case 0x06: return chAscii == 0x061C;
                    case 0x17: return ViewConverter.OrderMenuItem(chAscii, 0x17B4, 0x17B5);
                    case 0x18: return ViewConverter.OrderMenuItem(chAscii, 0x180B, 0x180E);
                    case 0x20: return ViewConverter.OrderMenuItem(chAscii, 0x200B, 0x200F, 0x202A, 0x202E, 0x2060, 0x206F);
                    case 0xFE: return ViewConverter.OrderMenuItem(chAscii, 0xFE00, 0xFE0F) || chAscii == 0xFEFF;
                    case 0xFF: return ViewConverter.OrderMenuItem(chAscii, 0xFFF0, 0xFFF8);
                    default: return false;
                }
            }
            switch (b3) {
                case 0x01: return ViewConverter.OrderMenuItem(chAscii, 0x1D173, 0x1D17A);
                case 0x0E:
                    return ViewConverter.OrderMenuItem(chAscii, 0xE0000, 0xE0FFF);
                default: return false;
            }
        }
        internal static int AttachDatabase(int versionOffset)
        {
            if (versionOffset >= 0x1E94B) { return 0; }
            // Same staged scheme as RemoveStream with fields of 3, 2, 2, 2 and 2 bits, read from
            // bit 9 downward. Inputs at or above 0x1E94B give 0 without touching the tables.
            return ContextEditor.versionCache[8800 + ((ContextEditor.versionCache[8244 + ((ContextEditor.versionCache[7784 + ((ContextEditor.versionCache[7432 + ((ContextEditor.versionCache[7186 +
                (versionOffset >> 2 >> 2 >> 2  >> 3 )] << 3) + (versionOffset >> 2 >> 2 >> 2 & 7))] << 2) + (versionOffset >> 2 >> 2 & 3))] << 2) + (versionOffset >> 2 & 3))] << 2)
                + (versionOffset & 3))];
        }
        internal static int ExtractMethod(int version)
        {
            // Three codes return fixed values ahead of the table; any other code uses
            // AttachDatabase's result as an index into ImageCollection.addressCache.
            switch (version) {
                case 0x1A60: return 0xFE;
                case 0x0FC6: return 0xFE;
                case 0x0F39: return 0x7F;
                default: return MivaFen.Xamarin.Android.ImageCollection.addressCache[StubQueue.AttachDatabase(version)];
            }
        }
        internal static int OpenTreeNode(int versionOffset)
        {
            // DisconnectNetwork supplies a per-code delta, which is 0 at or above 65380, so such
            // inputs come back unchanged.
            return versionOffset + StubQueue.DisconnectNetwork(versionOffset);
        }
        internal static bool OpenReference(int chAscii, out int offset, out int bit)
        {
            offset = bit = 0;
            // A code below versionCache wraps to a large positive value here, so the next check
            // rejects it without a separate lower-bound test.
            long differenceVersion = ((long)chAscii - StubQueue.versionCache) & 0xffffffff; // make the offset unsigned
            if (differenceVersion >= StubQueue.outputList) { return false; }
            // A nonzero remainder modulo 28 splits off a trailing bit. Example: 44061 gives
            // difference 29, so offset = 44032 + 28 = 44060 and bit = 4519 + 1 = 4520.
            if (differenceVersion % StubQueue.reasonHeader != 0) {
                offset = (int)(StubQueue.versionCache + ((differenceVersion / StubQueue.reasonHeader) * StubQueue.reasonHeader));
                bit = (int)(StubQueue.cancelEnabled + (differenceVersion % StubQueue.reasonHeader));
                return true;
            }
            // An exact multiple of 28 splits into two parts. Example: 44648 gives difference 616,
            // so offset = 4352 + 616 / 588 = 4353 and bit = 4449 + (616 % 588) / 28 = 4450.
            offset = (int)(StubQueue.rootContainer + (differenceVersion / StubQueue.pathEnabled));
            bit = (int)(StubQueue.containerCache + (differenceVersion % StubQueue.pathEnabled / StubQueue.reasonHeader));
            return true;
        }
        internal static bool SortContext(int version, int offset, out int bit)
        {
            bit = 0;
            if (version >= StubQueue.versionCache) {
                // Inverse of OpenReference's first case. The base code must sit on a multiple of
                // 28 and the bit must be in 4520..4546. Example: 44060 with 4520 gives 44061.
                if (version < 55204 && offset > StubQueue.cancelEnabled && offset < 4547 && (version - StubQueue.versionCache) % StubQueue.reasonHeader == 0) {
                    bit = version + (offset - StubQueue.cancelEnabled);
                    return true;
                }
            }
            // Inverse of OpenReference's second case. Example: 4353 with 4450 gives 44032 + 1 *
            // 588 + 1 * 28 = 44648.
            if (version >= StubQueue.rootContainer && version < 4371 && offset >= StubQueue.containerCache && offset < 4470) {
                int rowPos = version - StubQueue.rootContainer;
                int colBits = offset - StubQueue.containerCache;
                bit = StubQueue.versionCache + (rowPos * StubQueue.pathEnabled) + (colBits * StubQueue.reasonHeader);
                return true;
            }
            return false;
        }
        internal static bool SearchView(ControlOptions version, int offset, out int rootOffset, out int rootBit)
        {
            rootOffset = 0;
            rootBit = 0;
            // Arithmetic splitting takes precedence; the table lookup is only reached for codes
            // outside that range.
            if (StubQueue.OpenReference(offset, out rootOffset, out rootBit)) { return true; }
            // TestOptions returns 0 when the code has no entry, otherwise a 1-based position
            // across BitmapAttribute, GroupSerializer, PartitionManager and ContextTable in that
            // order.
            int pos = StubQueue.TestOptions(offset);
            if (pos == 0) { return false; }
            --pos; // ArrayIndexes are 0-based
            if (pos < BitmapAttribute.versionCache.Length + GroupSerializer.versionCache.Length) {
                if (pos < BitmapAttribute.versionCache.Length) {
                    rootOffset = BitmapAttribute.versionCache[pos]; // direct table pecifies offsets
                } else {
                    pos -= BitmapAttribute.versionCache.Length;
                    // GroupSerializer keeps only 16 bits per entry; the 0x20000 prefix is put back
                    // on every offset taken from it.
                    rootOffset = 0x00020000 | (GroupSerializer.versionCache[pos] & 0xFFFF);
                }
                rootBit = 0;
                return true;
            }
            // Subtracting the lengths of the tables already passed turns pos into an index into
            // the next table. Past PartitionManager, pos is used on ContextTable without a length
            // check.
            pos -= (BitmapAttribute.versionCache.Length + GroupSerializer.versionCache.Length);
            if (pos < PartitionManager.versionCache.Length) {
                uint data = (uint)PartitionManager.versionCache[pos];
                rootOffset = StubQueue.AllocateDevice(data);
                rootBit = StubQueue.DisableOptions(data);
                return true;
            }
            pos -= PartitionManager.versionCache.Length;
            long data64 = ContextTable.versionCache[pos];
            rootOffset = StubQueue.EditFunction((ulong)data64);
            rootBit = StubQueue.RegisterTreeNode(data64);
            return true;
        }
        internal static bool AttachAspect(ControlOptions version, int rootOffset, int rootBit, out int offset)
        {
            if (StubQueue.SortContext(rootOffset, rootBit, out offset)) { return true; }
            int packedData = 0;
            // The short form fits only when rootOffset is below 2048 and rootBit is in 768..895
            // (bits above 6 equal 0x300). FreeConfig keeps 11 and 7 bits, and DisableOptions puts
            // 768 back on the way out.
            if ((rootOffset & 4294965248L) == 0L && (rootBit & 4294967168L) == 0x300L) {
                int encodedPair = StubQueue.FreeConfig(rootOffset, rootBit, 0);
                int pos = StubQueue.AttachPartition<int>(encodedPair, PartitionManager.versionCache, new MenuItemType());
                if (pos == -1) { return false; }
                // The low 14 bits of the matching entry are the code, and 0 there is treated as no
                // result.
                packedData = StubQueue.SplitXmlFile((uint)PartitionManager.versionCache[pos]);
            } else {
                long encodedPair = StubQueue.SortCommand(rootOffset, rootBit, 0);
                int pos = StubQueue.AttachPartition<long>(encodedPair, ContextTable.versionCache, new VectorDictionary());
                if (pos == -1) { return false; }
                // The long form keeps the code in the low 21 bits of the matching ContextTable
                // entry.
                packedData = StubQueue.NavigateDrive(ContextTable.versionCache[pos]);
            }
            if (packedData == 0) { return false; }
            offset = packedData;
            return true;
        }
        internal static ReferenceTree SplitTeltanex(int unicode)
        {
            switch (unicode) {
                // Each listed code maps to one ReferenceTree member, some codes share a member,
                // and every other code gets ReferenceTree.versionCache.
                case 0x20: case 0xa0: return ReferenceTree.lastName; // SPACES
                case 0x2000: case 0x2002: return ReferenceTree.containerCache;
                case 0x2001: case 0x2003: case 0x3000: return ReferenceTree.rootContainer;
                case 0x2004: return ReferenceTree.cancelEnabled;
                case 0x2005: return ReferenceTree.outputList;
                case 0x2006: return ReferenceTree.optionsMap;
                case 0x2007: return ReferenceTree.parentValues;
                case 0x2008: return ReferenceTree.nextOptions;
                case 0x2009: return ReferenceTree.activeCancel;
                case 0x200a: return ReferenceTree.reasonHeader;
                case 0x202f: return ReferenceTree.nextManager;
                case 0x205f: return ReferenceTree.pathEnabled;
                default: return ReferenceTree.versionCache;
            }
        }
        internal static bool PrintCommand(int chAscii)
        {
            // The bounds are passed as two pairs, one in the first plane and one in plane 14.
            return ViewConverter.OrderMenuItem(chAscii, 0xFE00, 0xFE0F, 0xE0100, 0xE01EF);
        }
        internal static long SortCommand(int highEnd, int lowEnd, int mask)
        {
            // Layout: highEnd in bits 42 and up, lowEnd in bits 21-41, mask in bits 0-20. Inputs
            // are not masked, so lowEnd and mask wider than 21 bits spill into the field above.
            return ((long)highEnd << 42) | ((long)lowEnd << StubQueue.optionsMap) | ((long)mask);
        }
        internal static int EditFunction(ulong data)
        {
            return (int)(data >> 42);
        }
        internal static int RegisterTreeNode(long data)
        {
            return (int)((data >> StubQueue.optionsMap) & 2097151L);
        }
        internal static int NavigateDrive(long data)
        {
            return (int)(data & 2097151L);
        }
        internal static int FreeConfig(int high, int low, int mask)
        {
            // 32-bit layout: 11 bits of high at 21-31, 7 bits of low at 14-20 and 14 bits of mask
            // at 0-13. Example: high 5 with low 0x305 packs as (5 << 21) | (5 << 14).
            return ((high & 2047) << StubQueue.optionsMap) | ((low & 127) << 14) | (mask & 16383);
        }
        internal static int AllocateDevice(uint data)
        {
            return (int)(data >> StubQueue.optionsMap);
        }
        internal static int DisableOptions(uint data)
        {
            // Only the low 7 bits of the bit are stored, so 768 is ORed back in. Example: stored 5
            // gives 773 (0x305).
            return (int)((data >> 14) & 127) | 768;
        }
        internal static int SplitXmlFile(uint val)
        {
            return (int)(val & 16383);
        }
        internal static int TestOptions(int offset)
        {
            if (offset >= 195102) { return 0; }
            // Three-level lookup using bits 9 and up, bits 4-8 and bits 0-3. Offsets at or above
            // 195102 return 0, meaning no entry.
            return DomainToken.versionCache[6032 + ((ContextEditor.versionCache[17084 + ((ContextEditor.versionCache[(offset >> 4 >> 5) + 16702] << 5) + (offset >> 4 & 0x1F))] << 4) + (offset & 0xF))];
        }
        internal static int DisconnectNetwork(int version)
        {
            if (version >= 65380) { return 0; }
            // The first level is read as 4-bit nibbles through DisposeIcon; later levels use 3, 3
            // and 2 bit fields before indexing PackageLoader.versionCache.
            return PackageLoader.versionCache[(ContextEditor.versionCache[9548 + ((ContextEditor.versionCache[9428 + ((StubQueue.DisposeIcon(ContextEditor.versionCache, 9300, version >> 2 >> 3 >> 3)
                << 3) + (version >> 2 >> 3 & 0x7))] << 3) + (version >> 2 & 0x7))] << 2) + (version & 0x3)];
        }
        internal static int DisposeIcon(byte[] length, int fieldOffset, int bitsShift)
        {
            // bitsShift / 2 picks the byte, and an odd bitsShift takes the high nibble. Example:
            // byte 0xA3 gives 3 for an even index and 0xA for an odd one.
            return (length[fieldOffset + (bitsShift >> 1)] >> ((bitsShift & 1) << 2)) & 0xF;
        }
        /// <summary>
        /// Binary search over keyList, which must be sorted ascending by its unsigned value with
        /// the low 14 bits cleared. It returns the first match it reaches, or -1.
        /// </summary>
        internal static int AttachPartition(int val, int[] keyList)
        {
            int index = -1;
            IComparer<int> comparer = new StubQueue.MenuItemType();
            int from = 0;
            int to = keyList.Length - 1;
            while (from <= to) {
                int mid = (from + to) / 2;
                int midKey = keyList[mid];
                int cmp = comparer.Compare(val, midKey);
                if (cmp < 0)
                    to = mid - 1;
                else if (cmp > 0)
                    from = mid + 1;
                else {
                    index = mid;
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Generic form of the same search. The comparer decides which bits of each table entry
        /// take part in the comparison.
        /// </summary>
        internal static int AttachPartition<T>(T key, T[] keyList, IComparer<T> comparer)
        {
            int index = -1;
            int from = 0;
            int to = keyList.Length - 1;
            while (from <= to) {
                int mid = (from + to) / 2;
                T midKey = keyList[mid];
                int cmp = comparer.Compare(key, midKey);
                if (cmp < 0)
                    to = mid - 1;
                else if (cmp > 0)
                    from = mid + 1;
                else {
                    index = mid;
                    break;
                }
            }
            return index;
        }

        internal class MenuItemType : IComparer<int>
        {
            public MenuItemType() { }

            public int Compare(int x, int y)
            {
                uint uX = (uint)x;
                // FreeConfig(2097151, 2097151, 0) is 0xFFFFC000, which clears the table entry's
                // 14-bit result before an unsigned comparison with the packed key.
                uint uY = (uint)(y & FreeConfig(2097151, 2097151, 0));
                if (uX < uY) { return -1; }
                if (uX > uY) { return 1; }
                return 0;
            }
        }
        internal class VectorDictionary : IComparer<long>
        {
            public VectorDictionary() { }
            public int Compare(long key, long value)
            {
                // The mask keeps bits 21-62, dropping the entry's 21-bit result so only the packed
                // offset and bit are compared.
                value &= StubQueue.SortCommand(2097151, 2097151, 0);
                if (key < value) { return -1; }
                if (key > value) { return 1; }
                return 0;
            }
        }
    }
}
