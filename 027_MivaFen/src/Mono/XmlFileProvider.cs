/*
 * Reads a header with two 16-bit fields, a 32-bit offset and a 32-bit length. It copies the
 * addressed byte range into EnableSelection and then puts the stream back just after the header,
 * so the caller can keep reading records in sequence. The offset is measured from a base the
 * caller passes in, not from the start of this record.
 */
using System;
using System.IO;

namespace MivaFen.Mono {
    internal class XmlFileProvider : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort lockDisposed;
        private ushort addressEnabled;
        private byte[] addressDisposed;

        internal XmlFileProvider() {
            tag = 1398163232;
        }

        internal ushort FindView {
            get {return lockDisposed;}
        }

        internal ushort InsertComponent {
            get {return addressEnabled;}
        }

        internal byte[] EnableSelection {
            get {return addressDisposed;}
            set {addressDisposed = value;}
        }

        internal static XmlFileProvider RegisterStore (Stream addressCache, uint assetCounter, uint actionMessage) {
            long pos = addressCache.Position;

            XmlFileProvider itemTempl = new XmlFileProvider();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.lockDisposed = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.addressEnabled = ExtractProcess(addressCache, ref itemTempl.isValid);

            uint messageData = SearchNetwork(addressCache, ref itemTempl.isValid);
            uint dataMax = SearchNetwork(addressCache, ref itemTempl.isValid);

            // Saved so that the jump to the data does not disturb the caller's sequential reading.
            // It is restored just before returning.
            long pos0 = addressCache.Position;

            long pos1 = addressCache.Seek((long)(actionMessage + messageData), SeekOrigin.Begin);

            long dataAvailable = Math.Max(0L, addressCache.Length - pos1);

            // Example: base 1000 and offset 40 land at 1040. With a stream length of 1050 only 10
            // bytes remain, so a length of 30 is cut to 10 and the record is marked invalid.
            if (dataMax > dataAvailable) {
                itemTempl.IsValid = false;
                dataMax = (uint)dataAvailable;
            }

            itemTempl.addressDisposed = new byte[dataMax];

            int bytesRead2 = addressCache.Read(itemTempl.addressDisposed, 0, (int)dataMax);

            addressCache.Position = pos0;

            return itemTempl;
        }
    }
}
