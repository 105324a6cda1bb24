/*
 * Immutable holder of eight byte values exposed through read-only properties, with one derived
 * value computed from the first three.
 */
namespace MivaFen.Wpf
{
    internal class ProjectInvoker
    {

        private byte generator;
        private byte currentManager;
        private byte parentAddress;
        private byte syncObjectLength;
        private byte childName;
        private byte keywordsHandle;
        private byte rootGenerator;
        private byte nodeInstance;

        /// <summary>
        /// The fields are assigned only here, so an instance's values never change after
        /// construction.
        /// </summary>
        public ProjectInvoker(byte generator, byte currentManager, byte parentAddress, byte syncObjectLength, byte childName,
                                byte keywordsHandle, byte rootGenerator, byte nodeInstance)
        {
            // 交换
            this.generator = currentManager;
            // The first two arguments are stored crossed: SearchGroup returns the second argument
            // and HideCommand the first. The other six keep their order.
            this.currentManager = generator;
            this.parentAddress = parentAddress;
            this.syncObjectLength = syncObjectLength;
            this.childName = childName;
            this.keywordsHandle = keywordsHandle;
            this.rootGenerator = rootGenerator;
            this.nodeInstance = nodeInstance;
        }

        public byte SearchGroup
        {
            get
            {
                return generator;
            }
        }

        public byte HideCommand
        {
            get
            {
                return currentManager;
            }
        }

        public byte SplitAddin
        {
            get
            {
                // Byte arithmetic wraps modulo 256. With SearchGroup 3, HideCommand 4 and ShowIcon
                // 2 the result is 10. 20·20−0 = 400 yields 144, and 0·0−1 yields 255.
                return (byte)(generator * currentManager - parentAddress);
            }
        }

        public byte ShowIcon
        {
            get
            {
                return parentAddress;
            }
        }

        public byte ConnectVector
        {
            get
            {
                return syncObjectLength;
            }
        }

        public byte ResolveProject
        {
            get
            {
                return childName;
            }
        }

        public byte CleanServer
        {
            get
            {
                return keywordsHandle;
            }
        }

        public byte HideSolution
        {
            get
            {
                return rootGenerator;
            }
        }

        public byte OpenStream
        {
            get
            {
                return nodeInstance;
            }
        }
    }
}
