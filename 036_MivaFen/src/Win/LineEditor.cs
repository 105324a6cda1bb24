/*
 * Splits incoming bytes into fixed-size blocks and hands each full block to a DriveStream, keeping
 * a partial block in mBuffer between calls. Init sets the mode and configures the driver with a
 * key and IV, ProcessBytes writes whatever whole blocks are ready, and DoFinal handles the
 * held-back last block with help from a PathHelper. The driver's JoinBuilder gives the block size,
 * which also sizes mBuffer.
 */
using System;

namespace MivaFen.Win
{
    internal class LineEditor
    {
        #region Private Fields

        private byte[] mBuffer;
        private int mCount;
        private bool mDecrypt;
        private PathHelper cryptor;
        private DriveStream mDriver;
        #endregion

        internal LineEditor()
        {
            mDriver = new DriveStream();
            cryptor = new PathHelper();
            mBuffer = new byte[mDriver.JoinBuilder()];
            mCount = 0;
        }

        #region Internal Methods

        /// <summary>
        /// Reset runs before the driver is configured, so bytes buffered in an earlier run never
        /// mix with the new key.
        /// </summary>
        internal void Init(bool decrypt, byte[] key, byte[] iv)
        {
            mDecrypt = decrypt;
            Reset();
            mDriver.AddOutline(decrypt, key, iv);
        }

        /// <summary>
        /// Rounds the buffered plus new bytes up to a whole block; an exact multiple gains a block
        /// only when the Init flag is true. With 16-byte blocks, 5 buffered plus 20 new gives 25,
        /// remainder 9, so 32; a total of 32 gives 48 with the flag, 32 without.
        /// </summary>
        internal int GetOutputSize(int count)
        {
            int num = count + mCount;
            int num2 = num % mBuffer.Length;
            if (num2 == 0)
            {
                if (mDecrypt)
                {
                    return num + mBuffer.Length;
                }
                return num;
            }
            return num - num2 + mBuffer.Length;
        }

        /// <summary>
        /// An exact multiple loses one block because the last full block stays buffered for
        /// DoFinal, so totals of 32 and 25 both give 16 with 16-byte blocks.
        /// </summary>
        internal int GetUpdateOutputSize(int count)
        {
            int num = count + mCount;
            int num2 = num % mBuffer.Length;
            if (num2 == 0)
            {
                return num - mBuffer.Length;
            }
            return num - num2;
        }

        internal int GetBlockSize()
        {
            return mDriver.JoinBuilder();
        }

        internal int ProcessBytes(byte[] bytes, int offset, int count, byte[] buffer, int bufferOffset)
        {
            if (count < 0)
            {
                throw new ArgumentException(ConditionToken.NavigateActivity(520015));
            }

            int num = GetBlockSize();
            int num2 = GetUpdateOutputSize(count);

            if (num2 > 0 && bufferOffset + num2 > buffer.Length)
            {
                throw new ArgumentException(ConditionToken.NavigateActivity(519968));
            }

            int num3 = 0;
            int num4 = mBuffer.Length - mCount;
            // Only input larger than the free space produces output; input that exactly fills
            // mBuffer stays buffered, matching GetUpdateOutputSize.
            if (count > num4)
            {
                Array.Copy(bytes, offset, mBuffer, mCount, num4);

                num3 += mDriver.ExtractMemory(mBuffer, 0, buffer, bufferOffset);

                mCount = 0;
                count -= num4;
                offset += num4;

                // The strict comparison keeps a final full block for the copy below.
                while (count > mBuffer.Length)
                {
                    num3 += mDriver.ExtractMemory(bytes, offset, buffer, bufferOffset + num3);
                    count -= num;
                    offset += num;
                }
            }

            Array.Copy(bytes, offset, mBuffer, mCount, count);
            mCount += count;

            return num3;
        }

        internal int DoFinal(byte[] buffer, int bufferOffset)
        {
            int num = mDriver.JoinBuilder();
            int num2 = 0;

            if (mDecrypt)
            {
                // A full buffered block is emitted first, which is why room for two blocks is
                // checked; ListClient then works on mBuffer with the current count and that block
                // is written after it.
                if (mCount == num)
                {
                    if (bufferOffset + 2 * num > buffer.Length)
                    {
                        Reset();
                        throw new ArgumentException(ConditionToken.NavigateActivity(519968));
                    }
                    num2 = mDriver.ExtractMemory(mBuffer, 0, buffer, bufferOffset);
                    mCount = 0;
                }
                int num3 = cryptor.ListClient(mBuffer, mCount);
                num2 += mDriver.ExtractMemory(mBuffer, 0, buffer, bufferOffset + num2);
                
                Reset();
            }
            else
            {
                // Exactly one full block must be waiting; any other count resets and returns 0
                // with nothing written.
                if (mCount == num)
                {
                    num2 = mDriver.ExtractMemory(mBuffer, 0, mBuffer, 0);
                    mCount = 0;
                }
                else
                {
                    Reset();
                    return 0;
                }

                try
                {
                    // The PathHelper result reduces the byte count, so only the remaining bytes
                    // are copied; the finally clears the buffer even if the copy throws.
                    num2 -= cryptor.NavigateActivity(mBuffer);
                    Array.Copy(mBuffer, 0, buffer, bufferOffset, num2);
                }
                finally
                {
                    Reset();
                }
            }
            return num2;
        }

        internal void Reset()
        {
            // Zeroing the buffer removes leftover data, not only the count.
            Array.Clear(mBuffer, 0, mBuffer.Length);
            mCount = 0;
            mDriver.TestControl();
        }
        #endregion
    }
}
