/*
 * Implements CBC chaining around a StreamContext block transform, one block per EnableForm call.
 * LoadDialog must run first: it records the direction, copies the IV, resets the chain to the IV
 * and keys the engine. Each block updates the chain state that the next block depends on, and
 * NavigateNode rewinds that state to the IV.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class StreamDesigner
    {
        private byte[] iv;
        private byte[] chainBlock;
        private byte[] nextChainBlock;

        private int blockSize;
        private StreamContext engine;
        private bool encrypting;

        public StreamDesigner()
        {
            this.engine = new StreamContext();

            this.blockSize = this.engine.ExtractDockingPane();

            this.iv = new byte[this.blockSize];
            this.chainBlock = new byte[this.blockSize];
            this.nextChainBlock = new byte[this.blockSize];
        }

        public StreamContext BatchBuildAction()
        {
            return this.engine;
        }

        public void LoadDialog(bool forEncryption, byte[] initializationVector, byte[] key)
        {
            this.encrypting = forEncryption;

            // An IV longer than the block size throws here. A shorter IV leaves the rest of iv as
            // it was, which is zero on first use.
            Array.Copy(initializationVector, 0, this.iv, 0, initializationVector.Length);

            NavigateNode();

            this.engine.RebuildSelection(this.encrypting, key);
        }

        public bool FindClient
        {
            get
            {
                return false;
            }
        }

        public int OpenAddin()
        {
            return this.engine.ExtractDockingPane();
        }

        public int EnableForm(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            if (!this.encrypting)
            {
                return DecryptBlock(input, inputOffset, output, outputOffset);
            }

            return EncryptBlock(input, inputOffset, output, outputOffset);
        }

        public void NavigateNode()
        {
            Array.Copy(this.iv, 0, this.chainBlock, 0, this.iv.Length);

            this.engine.NavigateToolbar();
        }

        private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            // Throws when fewer than one full block of input remains from inputOffset.
            if (inputOffset + this.blockSize > input.Length)
            {
                throw new ArgumentException(PaneToken.SplitClient(487411));
            }

            // The plaintext is XORed into the previous ciphertext, or into the IV for the first
            // block, before the engine transforms it.
            for (int i = 0; i < this.blockSize; i++)
            {
                this.chainBlock[i] ^= input[inputOffset + i];
            }

            int result = this.engine.ExitEditor(this.chainBlock, 0, output, outputOffset);

            // The new ciphertext becomes the chain value for the next block.
            Array.Copy(output, outputOffset, this.chainBlock, 0, this.chainBlock.Length);

            return result;
        }

        private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            if (inputOffset + this.blockSize > input.Length)
            {
                throw new ArgumentException(PaneToken.SplitClient(487411));
            }

            // The ciphertext is saved before the transform, so it survives even when output and
            // input are the same array.
            Array.Copy(input, inputOffset, this.nextChainBlock, 0, this.blockSize);

            int result = this.engine.ExitEditor(input, inputOffset, output, outputOffset);

            for (int i = 0; i < this.blockSize; i++)
            {
                output[outputOffset + i] ^= this.chainBlock[i];
            }

            // Swapping the buffers makes this block's ciphertext the next chain value without
            // allocating a new array.
            byte[] temp = this.chainBlock;
            this.chainBlock = this.nextChainBlock;
            this.nextChainBlock = temp;

            return result;
        }
    }
}
