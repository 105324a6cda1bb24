/*
 * A growable bit buffer: userDataCount counts the bits written, and previousUserData stores them
 * most-significant bit first. The array starts at 32 bytes and doubles when full. Bits are
 * appended one at a time with GeneratePackage or in groups of up to 32 with BuildDialog, and read
 * back with FindDomain. HideEmulator copies bits from another buffer, and FormatPath XORs another
 * buffer's bytes into this one.
 */
namespace MivaFen.Win
{
    internal sealed class MenuItemDictionary
    {
        private int userDataCount;
        private byte[] previousUserData;

        private const int propStoreID = 32;

        internal MenuItemDictionary()
        {
            this.userDataCount = 0;
            this.previousUserData = new byte[MenuItemDictionary.propStoreID];
        }

        internal int FindDomain(int userDataCount)
        {
            if (userDataCount < 0 || userDataCount >= this.userDataCount)
                throw new System.IndexOutOfRangeException(StubSettings.ConnectConfig(29930));
            // Bit i sits in byte i/8 at shift 7 - i%8. For example, bit 10 is bit 5 of byte 1.
            return (this.previousUserData[userDataCount >> 3] & 255) >> 7 - (userDataCount & 7) & 1;
        }

        internal int GenerateAssistant()
        {
            return this.userDataCount;
        }

        internal int EditActivity()
        {
            // Gives the number of bytes in use, rounded up, so 9 bits need 2.
            return this.userDataCount + 7 >> 3;
        }

        internal void GeneratePackage(int userDataCount)
        {
            if (userDataCount != 0 && userDataCount != 1)
                throw new System.ArgumentOutOfRangeException(StubSettings.ConnectConfig(29941));
            int num = this.userDataCount & 7;
            // At a byte boundary a zero byte is appended and the count wound back. This grows the
            // array if needed and clears the byte, so the OR below sets only this bit.
            if (num == 0)
            {
                this.SortPath(0);
                this.userDataCount -= 8;
            }
            this.previousUserData[this.userDataCount >> 3] |= (byte) (userDataCount << 7 - num);
            ++this.userDataCount;
        }

        internal void BuildDialog(int userDataCount, int previousUserData)
        {
            if (previousUserData < 0 || previousUserData > MenuItemDictionary.propStoreID)
                throw new System.ArgumentOutOfRangeException(StubSettings.ConnectConfig(29948));
            int num1 = previousUserData;
            while (num1 > 0)
            {
                if ((this.userDataCount & 7) == 0 && num1 >= 8)
                {
                    // Whole bytes are written directly when aligned. For example, value 0x1A3 with
                    // 9 bits gives byte 0xD1, then a single 1 bit.
                    int num2 = userDataCount >> num1 - 8 & (int) byte.MaxValue;
                    this.SortPath(num2);
                    num1 -= 8;
                }
                else
                {
                    int num2 = userDataCount >> num1 - 1 & 1;
                    this.GeneratePackage(num2);
                    --num1;
                }
            }
        }

        internal void HideEmulator(MenuItemDictionary userDataCount)
        {
            int userDataInitialized = userDataCount.GenerateAssistant();
            for (int propStoreID = 0; propStoreID < userDataInitialized; ++propStoreID)
                this.GeneratePackage(userDataCount.FindDomain(propStoreID));
        }

        internal void FormatPath(MenuItemDictionary userDataCount)
        {
            int num = this.userDataCount + 7 >> 3;
            for (int index = 0; index < num; ++index)
                this.previousUserData[index] ^= userDataCount.previousUserData[index];
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder(this.userDataCount);
            for (int index = 0; index < this.userDataCount; ++index)
            {
                if (this.FindDomain(index) == 0)
                    builder.Append('0');
                else if (this.FindDomain(index) == 1)
                    builder.Append('1');
            }
            return builder.ToString();
        }

        internal byte[] QuoteFunction()
        {
            // Returns the backing array itself, which may be longer than EditActivity bytes.
            return this.previousUserData;
        }

        private void SortPath(int userDataCount)
        {
            // Writes a whole byte at the current bit position, so each caller calls it only when
            // the count is a multiple of 8.
            if (this.userDataCount >> 3 == this.previousUserData.Length)
            {
                var numArray = new byte[this.previousUserData.Length << 1];
                System.Array.Copy(this.previousUserData, 0, numArray, 0, this.previousUserData.Length);
                this.previousUserData = numArray;
            }
            this.previousUserData[this.userDataCount >> 3] = (byte) userDataCount;
            this.userDataCount += 8;
        }
    }
}
