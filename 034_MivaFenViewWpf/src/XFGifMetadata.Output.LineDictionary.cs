/*
 * Parses an application extension: a fixed 12-byte header followed by its data sub-blocks. The
 * result is marked as a stream-wide extension, and StreamAttribute later picks one of these to
 * derive the repeat count.
 */
using System;
using System.IO;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Application Extension
    /// </summary>
    internal class LineDictionary : OutlineSet
    {
        #region Constructors

        private LineDictionary() { }

        internal static LineDictionary ExitProject(Stream data)
        {
            LineDictionary instance = new LineDictionary();
            instance.Read(data);
            return instance;
        }

        #endregion

        #region Properties

        public int BlockSize
        {
            get;
            private set;
        }

        public string ApplicationIdentifier
        {
            get;
            private set;
        }

        public byte[] AuthenticationCode
        {
            get;
            private set;
        }

        public byte[] Data
        {
            get;
            private set;
        }

        #endregion

        internal override DatabaseService JoinToolbox
        {
            get { return DatabaseService.currentMessage; }
        }

        #region Methods

        private void Read(Stream data)
        {
            byte[] buffer = new byte[12];
            // The 12 bytes are the size byte plus the 11 bytes it must announce: 8 bytes of
            // identifier at positions 1 to 8 and 3 bytes of authentication code at 9 to 11.
            TemplateCollection.SelectGroup(data, buffer, 0, buffer.Length);

            BlockSize = buffer[0];
            // Any size other than 11 throws with the expected and actual values, before the
            // identifier is decoded.
            if (BlockSize != 0xB)
            {
                throw TemplateCollection.BatchBuildForm(ReferenceList.ViewDomain(8308), 0xB, BlockSize);
            }

            ApplicationIdentifier = System.Text.Encoding.ASCII.GetString(buffer, 1, 8);


            byte[] autCode = new byte[3];
            Array.Copy(buffer, 9, autCode, 0, 3);
            AuthenticationCode = autCode;

            // The remaining data after the fixed header is read last, so the stream ends up past
            // this whole block.
            Data = TemplateCollection.ViewDomain(data, false);

        }

        #endregion

        internal const int valuesEnabled = 0xFF;
    }
}
