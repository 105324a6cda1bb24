/*
 * Reads a length-prefixed byte payload from a stream and wraps a PDF dictionary whose F entry is
 * exposed as a DiskOptions object. ConfigInvoker.FreeDialog skips a header, uses one flag byte to
 * decide whether to bit-invert the rest of the stream, and returns those bytes. FileDesigner keeps
 * its DiskOptions and the dictionary's F entry in step through its constructor and setter.
 */
using System;
using System.IO;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }


    }
}

namespace MivaFen.Xamarin.Android
{
    internal class ConfigInvoker
    {
        internal static byte[] FreeDialog(long versionCache, Stream rootContainer)
        {
            // Runs three times (1 to 3), discarding the first three bytes so that the next read is
            // the flag byte.
            for (int iArrayIndex = 1; iArrayIndex < 4; iArrayIndex ++)
            {
                int iValue = rootContainer.ReadByte();
            }

            ushort iLength = (ushort)rootContainer.ReadByte();
            // The byte is complemented within 16 bits, so a raw 0x20 becomes 0xFFDF and a raw 0x00
            // becomes 0xFFFF.
            iLength = (ushort) ~iLength;

            // Sized to everything after the header, which needs a stream that reports Length and
            // Position.
            byte[] bytBufferData = new byte[rootContainer.Length - rootContainer.Position];
            
            int iReadBytes = rootContainer.Read(bytBufferData, 0, bytBufferData.Length);

            // True only when bit 0x20 of the raw flag byte was clear: 0xFFFF passes, 0xFFDF does
            // not.
            if ((iLength & 32) != 0)
            {
                for (int iArrayIndex = 0; iArrayIndex < bytBufferData.Length; iArrayIndex++)
                {
                    bytBufferData[iArrayIndex] = (byte)(~bytBufferData[iArrayIndex]);
                }
            }

            return bytBufferData;
        }
    }
}

namespace MivaFen.Xamarin.Android
{
    internal class FileDesigner
    {
        private PdfCosDictionary versionCache;
        private DiskOptions rootContainer;
        internal FileDesigner()
        {
            this.versionCache = new PdfCosDictionary();
        }

        /// <summary>
        /// Wraps the F entry in DiskOptions only when it is a PdfCosStream; otherwise OrderMenuItem
        /// starts as null.
        /// </summary>
        internal FileDesigner(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
            PdfCosStream fileStream = versionCache[PdfNames.F] as PdfCosStream;
            if (fileStream != null)
            {
                this.rootContainer = new DiskOptions(fileStream);
            }
        }

        internal PdfCosDictionary NavigateMenuItem
        {
            get
            {
                return versionCache;
            }
        }

        internal DiskOptions OrderMenuItem
        {
            get
            {
                return this.rootContainer;
            }

            // Writes the new value's OpenNode into the dictionary's F entry, or stores null there
            // when the value is null.
            set
            {
                this.rootContainer = value;
                if (this.rootContainer != null)
                {
                    this.versionCache[PdfNames.F] = (PdfCosObject)this.rootContainer.OpenNode;
                }
                else
                {
                    this.versionCache[PdfNames.F] = (PdfCosObject)null;
                }
            }
        }
    }
}
