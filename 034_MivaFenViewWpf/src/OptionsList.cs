/*
 * Parses one extension block from a stream. The block has a 12-byte header whose first byte must
 * be 11, followed by an 8-character ASCII identifier and a 3-byte code, and then a trailing data
 * payload. Instances can only be made through OpenMenuItem, and all setters are private, so the
 * properties are read-only once parsing has finished.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.IO;
    using System.Text;

    internal class OptionsList : EmulatorType
    {
        internal const int previousName = 255;

        /// <summary>
        /// Holds the header's first byte; after a successful Read it is always 11.
        /// </summary>
        private int blockSize;

        private string applicationIdentifier;

        private byte[] authenticationCode;

        private byte[] data;

        private OptionsList()
        {
        }

        public int BlockSize
        {
            get
            {
                return blockSize;
            }

            private set
            {
                blockSize = value;
            }
        }

        public string ApplicationIdentifier
        {
            get
            {
                return applicationIdentifier;
            }

            private set
            {
                applicationIdentifier = value;
            }
        }

        public Byte[] AuthenticationCode
        {
            get
            {
                return authenticationCode;
            }

            private set
            {
                authenticationCode = value;
            }
        }

        public Byte[] Data
        {
            get
            {
                return data;
            }

            private set
            {
                data = value;
            }
        }

        internal override ConditionType AttachNode
        {
            get
            {
                return ConditionType.versionList;
            }
        }

        /// <summary>
        /// The only way to get an instance; any exception thrown by Read leaves the caller with no
        /// object.
        /// </summary>
        internal static OptionsList OpenMenuItem(
            Stream stream)
        {
            OptionsList extension = new OptionsList();
            extension.Read(stream);
            return extension;
        }

        private void Read(Stream stream)
        {
            Byte[] header = new byte[12];

            ToolboxDictionary.InsertPartition(
                stream, header, 0, header.Length);

            // For example, a header starting with 11 passes the check; any other value throws, and
            // the thrown error carries the expected 11 and the value actually read.
            BlockSize = header[0];

            if (BlockSize != 11)
            {
                throw ToolboxDictionary.PublishConnection(PackageList.CopyFunction(7535),
                    11, BlockSize);
            }

            // Bytes 1 to 8 of the header. ASCII decoding turns any byte above 127 into '?'.
            ApplicationIdentifier =
                Encoding.ASCII.GetString(header, 1, 8);

            Byte[] code = new byte[3];
            // Bytes 9 to 11 are copied into their own array, so the code does not keep the header
            // buffer alive.
            Array.Copy(header, 9, code, 0, 3);
            AuthenticationCode = code;
            // Everything after the header is read by the shared helper, with false as its second
            // argument.
            Data = ToolboxDictionary.CopyFunction(stream, false);
        }
    }
}
