/*
 * Chains a block cipher in cipher block chaining mode, one block per call. Replace sets the
 * direction, copies the initial vector, resets the chain and keys the cipher. ShowControl then
 * encrypts or decrypts a single block, and each result feeds the chain for the next call.
 * FormatAssembly restores the chain to the initial vector, so a new message can start under the
 * same key.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    class CommandSite
    {
        private byte[] initVector;
        private byte[] chainBlock;
        private byte[] nextChainBlock;
        private int blockSize;
        private ToolboxDictionary cipher;
        private bool encrypting;

        public CommandSite()
        {
            cipher = new ToolboxDictionary();
            // The value returned here sizes all three buffers and is the block size used by every
            // block call.
            blockSize = cipher.FindMethod();
            initVector = new byte[blockSize];
            chainBlock = new byte[blockSize];
            nextChainBlock = new byte[blockSize];
        }

        public ToolboxDictionary CheckComponent()
        {
            return cipher;
        }

        public void Replace(bool encrypt, byte[] iv, byte[] key)
        {
            encrypting = encrypt;
            // iv must be no longer than the block size; a shorter iv leaves the rest of initVector
            // as it was.
            Array.Copy(iv, 0, this.initVector, 0, iv.Length);
            // Reset before keying so the first block is chained with the new vector.
            FormatAssembly();            
            cipher.ChangeMemory(encrypting, key);
        }

        public bool CloneDockingPane
        {
            get { return false; }
        }

        public int AttachControl()
        {
            return cipher.FindMethod();
        }

        public int ShowControl(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            if (!encrypting)
            {
                return DecryptBlock(input, inputOffset, output, outputOffset);
            }
            else
            {                
                return EncryptBlock(input, inputOffset, output, outputOffset);
            }
        }

        public void FormatAssembly()
        {
            Array.Copy(this.initVector, 0, this.chainBlock, 0, this.initVector.Length);            
            cipher.ShowMemory();
        }

        private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            // Input must hold a full block starting at inputOffset.
            if ((inputOffset + this.blockSize) > input.Length)
            {
                throw new ArgumentException(TemplateToken.ListMethod(487095));
            }

            // The plaintext is XORed into the chain, which holds the vector or the previous
            // ciphertext block.
            for (int i = 0; i < this.blockSize; ++i)
            {
                this.chainBlock[i] ^= input[inputOffset + i];
            }

            int processedBytes = cipher.FindCommand(this.chainBlock, 0, output, outputOffset);
            // The ciphertext just produced becomes the chain for the next block.
            Array.Copy(output, outputOffset, this.chainBlock, 0, this.chainBlock.Length);

            return processedBytes;
        }

        private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            if ((inputOffset + this.blockSize) > input.Length)
            {
                throw new ArgumentException(TemplateToken.ListMethod(487095));
            }

            // The ciphertext is saved before decrypting, because output may be the same array as
            // input and this block must chain the next one.
            Array.Copy(input, inputOffset, this.nextChainBlock, 0, this.blockSize);
            int processedBytes = cipher.FindCommand(input, inputOffset, output, outputOffset);

            for (int i = 0; i < this.blockSize; ++i)
            {
                // Undo the XOR with the previous ciphertext, or the vector for the first block, to
                // recover plaintext.
                output[outputOffset + i] ^= this.chainBlock[i];
            }

            // Swapping the buffers makes the saved ciphertext the chain without allocating.
            byte[] temp;
            temp = this.chainBlock;
            this.chainBlock = this.nextChainBlock;
            this.nextChainBlock = temp;            

            return processedBytes;
        }
    }
}
