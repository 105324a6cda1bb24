/*
 * Holds one security-store entry as a PDF stream and exposes its decoded content through Data.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.DigitalSignatures
{
    public class PdfDocumentSecurityStoreItem
    {
        private PdfCosStream cosStreamDss;

        public PdfDocumentSecurityStoreItem(byte[] data)
        {
            // A null byte array throws at once, before any stream is created.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            cosStreamDss = new PdfCosStream();
            cosStreamDss.InternalStream = new PdfBlockStream();
            cosStreamDss.InternalStream.Write(data, 0, data.Length);
            // The raw bytes are written first, then Filter.Allocate wraps the stream and the
            // Filter entry is set to FlateDecode. Data reads the content back through
            // DecodedStream.
            cosStreamDss.InternalStream = Filter.Allocate(cosStreamDss.InternalStream);
            cosStreamDss[PdfNames.Filter] = PdfNames.FlateDecode;
        }

        internal PdfDocumentSecurityStoreItem(PdfCosStream cosStreamDss)
        {
            this.cosStreamDss = cosStreamDss;
        }

        internal PdfCosStream UnregisterClient
        {
            get
            {
                return cosStreamDss;
            }
        }

        public Stream Data
        {
            get
            {
                return cosStreamDss.DecodedStream;
            }
        }
    }
}
