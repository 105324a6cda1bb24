/*
 * Supplies two helpers for signing. SplitStream is a read-only, forward-only view over two byte
 * ranges of an underlying stream, given as start/length pairs, and DerBoolean is a DER BOOLEAN
 * value. SplitStream's Read walks the ranges in order, ReadSegments copies both into one array,
 * and Reset rewinds to the first range for another pass.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using System.Security.Cryptography;

namespace MivaFen.Wpf
{
    internal class SplitStream : Stream
    {
        #region Private Fields

        private Stream stream;
        /// <summary>
        /// Exactly four values: the start and length of the first range, then the start and length
        /// of the second.
        /// </summary>
        private long[] segments;
        /// <summary>
        /// Index of the current start/length pair; a value of 2 means both ranges are consumed.
        /// </summary>
        private int segment;

        #endregion

        #region Constructors

        internal SplitStream(Stream stream, long[] segments)
        {
            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            if (segments.Length != 4)
            {
                throw new ArgumentOutOfRangeException("segments");
            }

            this.stream = stream;
            this.segments = segments;
            segment = 0;
            stream.Position = segments[segment];
        }

        #endregion

        #region Internal Methods

        internal void Reset()
        {
            segment = 0;
            stream.Position = segments[segment];
        }

        #endregion

        #region Public Overridden Methods
        
        public override long Length
        {
            get
            {
                // Sum of the two range lengths; for example, {0, 100, 200, 50} gives 150.
                return segments[1] + segments[3];
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Position is not tracked: reads always move forward from the underlying stream's
        /// position, and setting Position is ignored, as are Seek, SetLength and Write.
        /// </summary>
        public override long Position
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        public override void Flush()
        {
            
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = 0;
            
            if (segment >= segments.Length / 2)
            {
                return 0;
            }

            // Reads up to the end of the current range. With {0, 100, 200, 50}, position 90 and
            // count 20, it reads 10 bytes, then jumps to 200 and reads the other 10, returning 20.
            int bytesToRead = (int)Math.Min(segments[2 * segment] + segments[2 * segment + 1] - stream.Position, count);
            int bytesRead = stream.Read(buffer, offset, bytesToRead);

            offset += bytesToRead;
            read += bytesToRead;

            // At most one move to the next range happens in each call.
            if (bytesToRead < count)
            {
                segment++;

                if (segment < segments.Length / 2)
                {
                    stream.Position = segments[2 * segment];
                    bytesToRead = (int)Math.Min(segments[2 * segment] + segments[2 * segment + 1] - stream.Position, (count - bytesToRead));
                    bytesRead = stream.Read(buffer, offset, bytesToRead);
                    read += bytesToRead;
                }
            }

            return read;
        }

        internal byte[] ReadSegments()
        {
            byte[] data = new byte[segments[1] + segments[3]];
            // Unlike Read, this seeks the underlying stream directly: segments[1] bytes from
            // offset 0, then segments[3] bytes from segments[2], without changing the current pair
            // index.
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(data, 0, (int)segments[1]);
            stream.Seek(segments[2], SeekOrigin.Begin);
            stream.Read(data, (int)segments[1], (int)segments[3]);
            return data;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1;
        }

        public override void SetLength(long value)
        {
            
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            
        }

        #endregion
    }

    internal class DerBoolean : Asn1Object
    {
        #region Private Fields

        private bool value;
        #endregion

        #region Constructors

        internal DerBoolean(bool value)
        {
            tag = Asn1Tag.Boolean;
            this.value = value;
            // The DER form is the tag, length 1, then 0xff for true or 0x00 for false.
            derEncoded = new byte[] { (byte)tag, 0x01, value ? (byte)0xff : (byte)0x00 };
            isObjectEncoded = true;
        }

        internal DerBoolean(byte[] value)
        {
            tag = Asn1Tag.Boolean;
            // Only a first byte of 0xff counts as true, and any other value is false; the stored
            // encoding is rebuilt in canonical form.
            this.value = (value[0] == 0xff);
            derEncoded = new byte[] { (byte)tag, 0x01, this.value ? (byte)0xff : (byte)0x00 };
            isObjectEncoded = true;
        }

        #endregion

        #region Public Properties

        public bool Value { get { return this.value; } }

        #endregion

        #region Internal Methods

        internal override int GetEncodedObjectSize()
        {
            return 3;
        }

        #endregion

        #region Public Overridden Methods

        public override string ToString()
        {
            return value.ToString();
        }

        #endregion
    }
}
