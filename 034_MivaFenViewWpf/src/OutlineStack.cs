/*
 * Parses one extension block from a stream whose fixed header is a size byte, an eight-byte ASCII
 * identifier and a three-byte code, followed by data read through AddinService.SearchEditor.
 * Instances are created only through DisablePackage, which makes an empty object and fills it with
 * Read, and the parsed values cannot be changed from outside afterwards.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;

namespace MivaFen.View.Wpf
{
    class OutlineStack : ConnectionSet
    {
        /// <summary>
        /// Application extension block token.
        /// </summary>
        internal const int logPosition = 255;

        private int blockSize;
        private string applicationIdentifier;
        private byte[] authenticationCode;
        private byte[] data;

        private OutlineStack()
        {
        }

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

        internal override ActivityHelper DetachOutline
        {
            get
            {
                return ActivityHelper.pathHeader;
            }
        }

        internal static OutlineStack DisablePackage(Stream stream)
        {
            OutlineStack result = new OutlineStack();

            result.Read(stream);

            return result;
        }

        private void Read(Stream stream)
        {
            // Header layout: byte 0 holds the size, bytes 1 to 8 the identifier and bytes 9 to 11
            // the code.
            byte[] buffer = new byte[12];

            AddinService.DeployOutline(stream, buffer, 0, buffer.Length);

            this.BlockSize = buffer[0];

            // Any size other than 11 throws an exception built from the expected 11 and the value
            // found, before the identifier or the data is read.
            if (this.BlockSize != 11)
            {
                throw AddinService.BatchBuildPage(PackageInvoker.SearchEditor(9048), 11, this.BlockSize);
            }

            // ASCII decoding turns any byte above 127 into a question mark.
            this.ApplicationIdentifier = Encoding.ASCII.GetString(buffer, 1, 8);

            byte[] authenticationCode = new byte[3];
            // The code is copied into its own three-byte array so it does not share the header
            // buffer.
            Array.Copy(buffer, 9, authenticationCode, 0, 3);

            this.AuthenticationCode = authenticationCode;

            // The variable-length data is read only after the 12 header bytes have been consumed.
            this.Data = AddinService.SearchEditor(stream, false);
        }
    }
}
