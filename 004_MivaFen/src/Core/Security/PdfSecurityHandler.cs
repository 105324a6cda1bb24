/*
 * Base for security handlers whose byte and stream members subclasses override. In this base every
 * member returns null or does nothing, except the last writer, which copies the given byte range
 * unchanged to an output stream.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
    public abstract class PdfSecurityHandler
    {
        /// <summary>
        /// Set and read through TestContext, which stores and returns this same array reference, so
        /// later changes to the array by either side are shared.
        /// </summary>
        protected byte[] documentID;

        public PdfSecurityHandler()
        {
        }

        internal byte[] TestContext
        {
            get
            {
                return documentID;
            }
            set
            {
                documentID = value;
            }
        }

        internal virtual byte[] AllocateDevice(byte[] data, int offset, int count)
        {
            return null;
        }

        internal virtual byte[] DisableOptions(byte[] data, int offset, int count)
        {
            return null;
        }

        internal virtual void DisconnectNetwork(Stream stream)
        {
        }

        internal virtual void DisposeIcon(Stream source, Stream destination, int objectNumber, int generationNumber)
        {
        }

        internal virtual Stream AllocateDevice(Stream stream, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal virtual Stream DisableOptions(Stream stream, int objectNumber, int generationNumber)
        {
            return null;
        }
        internal virtual PdfCosDictionaryContainer AttachPartition()
        {
            return null;
        }

        internal virtual void SearchConnection()
        {
        }

        internal virtual void SplitXmlFile(int objectNumber, int generationNumber)
        {
        }

        /// <summary>
        /// This is the only member with default behaviour: it writes count bytes from offset to
        /// output as they are, so a handler without an override passes data through unchanged.
        /// </summary>
        internal virtual void TestOptions(byte[] data, int offset, int count, Stream output)
        {
            output.Write(data, offset, count);
        }
    }
}
