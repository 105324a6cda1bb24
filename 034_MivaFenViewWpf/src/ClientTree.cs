namespace MivaFen.View.Wpf
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// Application extension block of a GIF stream, read after its 0xFF label.
    /// </summary>
    internal class ClientTree : ViewSite
    {
        internal const int Label = 0xFF;

        private int blockSize;
        private string applicationIdentifier;
        private byte[] authenticationCode;
        private byte[] data;

        private ClientTree()
        {
        }

        /// <summary>
        /// Gets the size of the subsequent data block, in bytes, not including the size of the Block Size field itself.
        /// </summary>
        public int BlockSize
        {
            get
            {
                return this.blockSize;
            }

            private set
            {
                this.blockSize = value;
            }
        }

        /// <summary>
        /// Gets an 8-byte sequence of ASCII characters used to identify the producer of the subsequent data.
        /// </summary>
        public string ApplicationIdentifier
        {
            get
            {
                return this.applicationIdentifier;
            }

            private set
            {
                this.applicationIdentifier = value;
            }
        }

        /// <summary>
        /// Gets a 3-byte sequence which authenticates the producer of the subsequent data.
        /// </summary>
        public byte[] AuthenticationCode
        {
            get
            {
                return this.authenticationCode;
            }

            private set
            {
                this.authenticationCode = value;
            }
        }

        /// <summary>
        /// Gets the non-empty sequence of data sub-blocks containing application-specific information.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.data;
            }

            private set
            {
                this.data = value;
            }
        }

        internal override StoreProvider TestPackage
        {
            get
            {
                // Reported as valuesAvailable, so the loader keeps it in its Extensions list
                // instead of passing it to the next frame.
                return StoreProvider.valuesAvailable;
            }
        }

        internal static ClientTree DeployTreeNode(Stream stream)
        {
            var extension = new ClientTree();
            extension.Read(stream);

            return extension;
        }

        private void Read(Stream stream)
        {
            // The fixed part is 12 bytes: a size byte, an 8-byte identifier, and a 3-byte
            // authentication code.
            byte[] buffer = new byte[12];
            TemplateFactory.OpenAddin(stream, buffer, 0, buffer.Length);

            this.BlockSize = buffer[0];

            // Any size other than 11 throws, reporting both the expected 11 and the value read.
            if (this.BlockSize != 11)
            {
                throw TemplateFactory.RegisterQueue(DatabaseLayout.CloneMenu(7975), 11, this.BlockSize);
            }

            // Bytes above 127 decode to '?' under Encoding.ASCII.
            this.ApplicationIdentifier = Encoding.ASCII.GetString(buffer, 1, 8);

            byte[] authenticationCode = new byte[3];
            System.Array.Copy(buffer, 9, authenticationCode, 0, 3);

            this.AuthenticationCode = authenticationCode;
            // The sub-blocks after the fixed part are always read in full, because skipData is
            // false.
            this.Data = TemplateFactory.CloneMenu(stream, false);
        }
    }
}
