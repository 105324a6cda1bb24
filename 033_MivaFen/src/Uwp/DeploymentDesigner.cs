/*
 * Implements cipher block chaining over the block processor held in queue. When encrypting, each
 * block is XORed with the chaining value before processing; when decrypting, it is XORed after
 * processing. In both cases the last ciphertext block then becomes the chaining value. ShowCommand
 * must be called first to set the direction, load the IV and initialise the processor with the
 * key. ProcessCondition restores the IV so a new message can start.
 */
namespace MivaFen.Uwp
{
    using System;

    class DeploymentDesigner
    {
        /// <summary>
        /// Holds the IV as supplied, so ProcessCondition can restore IV from it.
        /// </summary>
        private byte[] workingKeyStream;
        private byte[] IV;
        /// <summary>
        /// Holds the incoming ciphertext while decrypting, and is swapped with IV after each block
        /// so no per-block allocation is needed.
        /// </summary>
        private byte[] nextIV;
        private int blockSize;
        private ServerQueue queue;

        private bool forEncryption;

        public DeploymentDesigner()
        {
            queue = new ServerQueue();

            blockSize = queue.EnableAspect();
            workingKeyStream = new byte[blockSize];
            IV = new byte[blockSize];
            nextIV = new byte[blockSize];
        }

        public ServerQueue PublishFile()
        {
            return queue;
        }

        public void ShowCommand(bool encrypting, byte[] ivBytes, byte[] keyStreamBytes)
        {
            forEncryption = encrypting;
            // ivBytes must not be longer than the block size; a shorter IV leaves the rest of
            // workingKeyStream unchanged.
            System.Array.Copy(ivBytes, 0, this.workingKeyStream, 0, ivBytes.Length);

            ProcessCondition();

            queue.CopyPane(forEncryption, keyStreamBytes);
        }

        public bool PrintActivity
        {
            get { return false; }
        }

        public int ViewSelection()
        {
            return queue.EnableAspect();
        }

        public int CopyAction(byte[] inbuf, int inOff, byte[] outbuf, int outOff)
        {
            if (!forEncryption)
            {
                return EditOptions(inbuf, inOff, outbuf, outOff);
            }

            return FormatBitmap(inbuf, inOff, outbuf, outOff);
        }

        public void ProcessCondition()
        {
            System.Array.Copy(workingKeyStream, 0, IV, 0, workingKeyStream.Length);

            queue.LoadActivity();
        }

        private int FormatBitmap(byte[] inBytes, int inOff, byte[] outBytes, int outOff)
        {
            // Only the input is checked, so outBytes must hold blockSize bytes from outOff. For
            // example, with a 16-byte block, inOff 8 and a 20-byte input, 24 > 20 throws.
            if (inOff + blockSize > inBytes.Length)
            {
                throw new System.ArgumentException("input buffer too short");
            }

            /*
            * XOR the plain text with the IV, encrypt it, then copy the
            * encrypted bytes into the IV for the next round.
            */
            for (int i = 0; i < blockSize; i++)
            {
                IV[i] ^= inBytes[inOff + i];
            }

            int encryptedBytes = queue.PublishPlugin(IV, 0, outBytes, outOff);

            System.Array.Copy(outBytes, outOff, IV, 0, IV.Length);

            return encryptedBytes;
        }

        private int EditOptions(byte[] inBytes, int inOff, byte[] outBytes, int outOff)
        {
            if (inOff + blockSize > inBytes.Length)
            {
                throw new System.ArgumentException("input buffer too short");
            }

            // Keep the cipher text as the next IV, process the block, then XOR the result with the current IV.

            System.Array.Copy(inBytes, inOff, nextIV, 0, blockSize);

            int bytes = queue.PublishPlugin(inBytes, inOff, outBytes, outOff);

            for (int i = 0; i < blockSize; i++)
            {
                outBytes[outOff + i] ^= IV[i];
            }

            // swap the IVs
            byte[] tmp = IV;
            IV = nextIV;
            nextIV = tmp;

            return bytes;
        }
    }
}
