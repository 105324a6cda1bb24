/*
 * Buffers and pads data for a block cipher, and provides a pass-through PDF security handler.
 * DeviceTable keeps one block of pending input, sends whole blocks to its EmulatorLayout, and pads
 * or unpads the last block through DockingPaneStack. Call InsertOutline first, then
 * ReplaceEmulator for each chunk, then ReplaceMenuItem once to finish. Memory returns byte arrays
 * and streams unchanged and copies streams as they are.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Every path that finishes, fails or restarts goes through PublishDatabase, which wipes the
    /// pending block.
    /// </summary>
    internal class DeviceTable
    {
        /// <summary>
        /// Holds input that has not yet been sent to the cipher. Its length is fixed to the cipher
        /// block size.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Counts the pending bytes at the start of buffer, from 0 up to the full buffer length.
        /// </summary>
        private int bufferOffset;
        private bool encrypt;
        private DockingPaneStack padding;
        private EmulatorLayout cipher;

        internal DeviceTable()
        {
            this.cipher = new EmulatorLayout();
            this.padding = new DockingPaneStack();
            this.buffer = new byte[this.cipher.ReplaceEmulator()];
            this.bufferOffset = 0;
        }

        /// <summary>
        /// Resets before keying, so bytes left from an earlier run are never mixed into the new
        /// one.
        /// </summary>
        internal void InsertOutline(bool encrypt, byte[] key, byte[] iv)
        {
            this.encrypt = encrypt;
            this.PublishDatabase();
            this.cipher.ProcessResource(encrypt, key, iv);
        }

        /// <summary>
        /// Gives the output size for the pending bytes plus inputLength once the data is finished.
        /// With a block of 16 and nothing pending, 20 bytes gives 32. Encrypting 32 bytes gives 48,
        /// because a full extra block of padding is added. Decrypting 32 bytes gives 32.
        /// </summary>
        internal int IncreaseStream(int inputLength)
        {
            int total = inputLength + this.bufferOffset;
            int remainder = total % this.buffer.Length;

            if (remainder == 0)
            {
                if (this.encrypt)
                {
                    return total + this.buffer.Length;
                }

                return total;
            }

            return total - remainder + this.buffer.Length;
        }

        /// <summary>
        /// Gives how many bytes the next ReplaceEmulator call can write. When the total is an exact
        /// multiple of the block, one block is held back. With a block of 16, 4 bytes pending and
        /// 28 new bytes, the total is 32 and the result is 16.
        /// </summary>
        internal int ProcessResource(int inputLength)
        {
            int total = inputLength + this.bufferOffset;
            int remainder = total % this.buffer.Length;

            if (remainder == 0)
            {
                return total - this.buffer.Length;
            }

            return total - remainder;
        }

        internal int DetachPane()
        {
            return this.cipher.ReplaceEmulator();
        }

        /// <summary>
        /// Takes a chunk of input and writes out the whole blocks that are ready. The last full
        /// block stays in buffer so that ReplaceMenuItem can pad it or strip its padding.
        /// </summary>
        internal int ReplaceEmulator(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
        {
            if (inputCount < 0)
            {
                throw new ArgumentException(ProcessAttribute.JoinLine(520639));
            }

            int blockSize = this.DetachPane();
            int outputLength = this.ProcessResource(inputCount);

            if (outputLength > 0 && outputOffset + outputLength > output.Length)
            {
                throw new ArgumentException(ProcessAttribute.JoinLine(520592));
            }

            int written = 0;
            int free = this.buffer.Length - this.bufferOffset;

            // The comparison is strict, so input that exactly fills the free space is only
            // buffered.
            if (inputCount > free)
            {
                Array.Copy(input, inputOffset, this.buffer, this.bufferOffset, free);
                written += this.cipher.ReplaceMenuItem(this.buffer, 0, output, outputOffset);
                this.bufferOffset = 0;
                inputCount -= free;
                inputOffset += free;

                // Uses "greater than" rather than "at least", which leaves at least one byte, or a
                // whole block, for the copy below.
                while (inputCount > this.buffer.Length)
                {
                    written += this.cipher.ReplaceMenuItem(input, inputOffset, output, outputOffset + written);
                    inputCount -= blockSize;
                    inputOffset += blockSize;
                }
            }

            Array.Copy(input, inputOffset, this.buffer, this.bufferOffset, inputCount);
            this.bufferOffset += inputCount;
            return written;
        }

        /// <summary>
        /// Finishes the run and returns the number of bytes written to output.
        /// </summary>
        internal int ReplaceMenuItem(byte[] output, int outputOffset)
        {
            int blockSize = this.cipher.ReplaceEmulator();
            int written = 0;

            if (this.encrypt)
            {
                // A full pending block is written first when encrypting, so the padding needs a
                // block of its own. That is why room for two blocks is checked.
                if (this.bufferOffset == blockSize)
                {
                    if (outputOffset + 2 * blockSize > output.Length)
                    {
                        this.PublishDatabase();
                        throw new ArgumentException(ProcessAttribute.JoinLine(520592));
                    }

                    written = this.cipher.ReplaceMenuItem(this.buffer, 0, output, outputOffset);
                    this.bufferOffset = 0;
                }

                this.padding.AttachEditor(this.buffer, this.bufferOffset);
                written += this.cipher.ReplaceMenuItem(this.buffer, 0, output, outputOffset + written);
                this.PublishDatabase();
            }
            else
            {
                // Decryption needs exactly one full pending block. Anything else resets the state
                // and returns 0.
                if (this.bufferOffset == blockSize)
                {
                    // Decrypts in place so that the padding can be read before anything is copied
                    // out.
                    written = this.cipher.ReplaceMenuItem(this.buffer, 0, this.buffer, 0);
                    this.bufferOffset = 0;
                }
                else
                {
                    this.PublishDatabase();
                    return 0;
                }

                try
                {
                    written -= this.padding.JoinLine(this.buffer);
                    Array.Copy(this.buffer, 0, output, outputOffset, written);
                }
                finally
                {
                    // Runs even when unpadding or the copy throws, so plaintext never stays in
                    // buffer.
                    this.PublishDatabase();
                }
            }

            return written;
        }

        internal void PublishDatabase()
        {
            Array.Clear(this.buffer, 0, this.buffer.Length);
            this.bufferOffset = 0;
            this.cipher.PublishDatabase();
        }
    }
}

namespace MivaFen.Win
{
    /// <summary>
    /// Needs no key, so data is left unchanged in both directions.
    /// </summary>
    internal class Memory : Core.Security.PdfSecurityHandler
    {
        public Memory()
        {
        }

        internal override byte[] ProcessDockingPane(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        internal override byte[] DeleteMenu(byte[] data, int objectNumber, int generation)
        {
            return data;
        }

        /// <summary>
        /// Copies 64 KiB at a time until Read returns 0. Neither stream is flushed or closed here.
        /// </summary>
        internal override void RegisterMethod(Stream input, Stream output, int objectNumber, int generation)
        {
            var chunk = new Byte[65536];
            var bytesRead = input.Read(chunk, 0, chunk.Length);

            while (bytesRead > 0)
            {
                output.Write(chunk, 0, bytesRead);
                bytesRead = input.Read(chunk, 0, chunk.Length);
            }
        }

        internal override Stream ProcessDockingPane(Stream data, int objectNumber, int generation)
        {
            return data;
        }

        internal override Stream DeleteMenu(Stream data, int objectNumber, int generation)
        {
            return data;
        }
    }

    internal class DockingPaneStack
    {
        public DockingPaneStack()
        {
        }

        /// <summary>
        /// Fills the block from offset to its end, with each byte set to the number of bytes
        /// filled. With a block of 16 and offset 13, the last three bytes become 3. When offset is
        /// 0, a whole block of 16 is written.
        /// </summary>
        internal int AttachEditor(byte[] block, int offset)
        {
            Byte pad = (byte)(block.Length - offset);

            for (; offset < block.Length; offset++)
            {
                block[offset] = pad;
            }

            return pad;
        }

        /// <summary>
        /// Reads the pad length from the last byte. A value at or above the block length makes the
        /// whole block count as padding. Otherwise each trailing byte is checked, and if one does
        /// not match, the count changes to the block length minus that position.
        /// </summary>
        internal int JoinLine(byte[] block)
        {
            int padLength = block[block.Length - 1] & 255;

            if (padLength < block.Length)
            {
                for (int index = 1; index <= padLength; ++index)
                {
                    if ((int)block[block.Length - index] != padLength)
                    {
                        padLength = block.Length - index;
                    }
                }
            }
            else
            {
                padLength = block.Length;
            }

            return padLength;
        }
    }
}
