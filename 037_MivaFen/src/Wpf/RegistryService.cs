/*
 * Chains fixed-size blocks through the DeviceCollection's DeployTreeNode transform in the
 * cipher-block-chaining pattern. LoadDomain must run first: it sets the direction flag, stores the
 * initial vector, resets the chaining buffer through OpenAddin and passes the flag and its third
 * argument to the DeviceCollection. Each JoinReference call then handles one block, read at an
 * offset from an input array and written to an output array. It runs forward when the flag is true
 * and backward when false, carrying the chaining buffer from one call to the next. OpenAddin
 * restarts the chain from the stored vector.
 */
using System;

namespace MivaFen.Wpf
{
    internal class RegistryService
    {
        /// <summary>
        /// Stored initial vector, filled by LoadDomain; all three buffers are one block long.
        /// </summary>
        private byte[] userDataAvailable;
        /// <summary>
        /// Chaining buffer: the block that the next JoinReference call combines by XOR.
        /// </summary>
        private byte[] userDataInitialized;
        /// <summary>
        /// Scratch copy of the current input block in backward mode, swapped with the chaining
        /// buffer after each block.
        /// </summary>
        private byte[] valuesAvailable;
        /// <summary>
        /// Block size in bytes, taken from the DeviceCollection once at construction.
        /// </summary>
        private int colorHandle;
        private DeviceCollection timerDisposed;
        /// <summary>
        /// Direction set by LoadDomain: true selects EnableMethod, false selects UncheckStore.
        /// </summary>
        private bool activePath;

        public RegistryService()
        {
            this.timerDisposed = new DeviceCollection();
            this.colorHandle = this.timerDisposed.TestPackage();
            this.userDataAvailable = new byte[this.colorHandle];
            this.userDataInitialized = new byte[this.colorHandle];
            this.valuesAvailable = new byte[this.colorHandle];
        }

        public DeviceCollection TestAssembly()
        {
            return this.timerDisposed;
        }

        public void LoadDomain(bool userDataAvailable, byte[] userDataInitialized, byte[] valuesAvailable)
        {
            this.activePath = userDataAvailable;
            // A vector longer than one block makes Array.Copy throw; a shorter one leaves the
            // remaining stored bytes as they were.
            Array.Copy(userDataInitialized, 0, this.userDataAvailable, 0, userDataInitialized.Length);
            // Resetting here makes the first block after LoadDomain chain from the new vector.
            this.OpenAddin();
            timerDisposed.CloneNetwork(this.activePath, valuesAvailable);
        }

        public bool RegisterQueue
        {
            get { return false; }
        }

        public int ProcessBuilder()
        {
            return this.timerDisposed.TestPackage();
        }

        public int JoinReference(byte[] userDataAvailable, int userDataInitialized, byte[] valuesAvailable, int colorHandle)
        {
            if (!this.activePath)
            {
                return this.UncheckStore(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            }
            else
            {
                return this.EnableMethod(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            }
        }

        public void OpenAddin()
        {
            Array.Copy(this.userDataAvailable, 0, this.userDataInitialized, 0, this.userDataAvailable.Length);
            this.timerDisposed.RebuildPartition();
        }
        #region private
        private int EnableMethod(byte[] userDataAvailable, int userDataInitialized, byte[] valuesAvailable, int colorHandle)
        {
            // Only the input range is checked: with block size 16, offset 40 needs at least 56
            // input bytes.
            if (userDataInitialized + this.colorHandle > userDataAvailable.Length)
                throw new ArgumentException(VectorContext.CloneMenu(487331));

            for (int i = 0; i < this.colorHandle; i++)
            {
                // XOR the input block into the chaining buffer in place; that buffer then becomes
                // the transform's input.
                this.userDataInitialized[i] ^= userDataAvailable[userDataInitialized + i];
            }

            int result = timerDisposed.DeployTreeNode(this.userDataInitialized, 0, valuesAvailable, colorHandle);
            // The output block, read back from offset colorHandle, becomes the next chaining
            // value.
            Array.Copy(valuesAvailable, colorHandle, this.userDataInitialized, 0, this.userDataInitialized.Length);
            return result;
        }

        private int UncheckStore(byte[] userDataAvailable, int userDataInitialized, byte[] valuesAvailable, int colorHandle)
        {
            if (userDataInitialized + this.colorHandle > userDataAvailable.Length)
                throw new ArgumentException(VectorContext.CloneMenu(487331));

            // Keep the input block before the transform, because it becomes the next chaining
            // value.
            Array.Copy(userDataAvailable, userDataInitialized, this.valuesAvailable, 0, this.colorHandle);
            int result = timerDisposed.DeployTreeNode(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);


            int i;
            for (i = 0; i < this.colorHandle; i++)
            {
                // XOR the previous chaining value into the transformed output.
                valuesAvailable[colorHandle + i] ^= this.userDataInitialized[i];
            }

            // Swapping makes the saved input the new chaining value without a copy and reuses the
            // old buffer as scratch for the next call.
            var valuesFirst = this.userDataInitialized;
            this.userDataInitialized = this.valuesAvailable;
            this.valuesAvailable = valuesFirst;

            return result;
        }

        #endregion private
    }
}
