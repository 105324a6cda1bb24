/*
 * Converts an object identifier between dotted text and its DER content bytes. The string
 * constructor encodes the arcs and builds the full encoding; the byte[] constructor decodes
 * content bytes back to dotted text and wraps them unchanged. Both set isObjectEncoded, so Value
 * and ToString return the text while WriteTo writes derEncoded.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 Object Identifier type.
    /// </summary>
    public class Asn1ObjectIdentifier : Asn1Object
    {
        private string identifier;

        internal Asn1ObjectIdentifier(string value)
        {
            this.tag = Asn1Tag.ObjectIdentifier;

            this.identifier = value;

            string[] identifierParts = value.Split('.');

            List<byte> bytes = new List<byte>();

            // The first two arcs share one byte, 40 * first + second, so "1.2" gives 42 = 0x2A; at
            // least two arcs are needed.
            bytes.Add((byte)(40 * int.Parse(identifierParts[0]) + int.Parse(identifierParts[1])));

            for (int i = 2; i < identifierParts.Length; ++i)
            {
                // Each later arc is written in base 128 with the low group inserted first at
                // insertIndex, so higher groups land before it, and only the last byte lacks 0x80.
                // For example, 840 = 6 * 128 + 72 gives 86 48.
                int insertIndex = bytes.Count;

                int processedPart = int.Parse(identifierParts[i]);

                byte extraByte = 0;

                while (processedPart > 127)
                {
                    bytes.Insert(insertIndex, (byte)(extraByte + (processedPart % 128)));

                    if (extraByte == 0)
                    {
                        extraByte = 128;
                    }

                    processedPart /= 128;
                }

                bytes.Insert(insertIndex, (byte)(extraByte + processedPart));
            }

            byte[] lengthBytes = GetLengthBytes(bytes.Count);

            // Tag and length are prepended once the content size is known.
            bytes.Insert(0, (byte)this.tag);
            bytes.InsertRange(1, lengthBytes);

            this.derEncoded = bytes.ToArray();
            this.isObjectEncoded = true;
        }

        internal Asn1ObjectIdentifier(byte[] bytes)
        {
            this.tag = Asn1Tag.ObjectIdentifier;

            System.Text.StringBuilder buffer = new System.Text.StringBuilder();

            if (bytes != null)
            {
                // An empty array gives an empty identifier.
                if (bytes.Length > 0)
                {
                    buffer.AppendFormat("{0}.{1}", bytes[0] / 40, bytes[0] % 40);

                    ulong value = 0;

                    for (int i = 1; i < bytes.Length; ++i)
                    {
                        // Adds seven bits per byte, and a byte without 0x80 ends the arc. For 86
                        // 48: 6 is shifted to 768, and adding 72 gives 840. The shift after a
                        // reset leaves 0.
                        value += (ulong)(bytes[i] & 0x7F);

                        if ((bytes[i] & 0x80) != 0x80)
                        {
                            buffer.AppendFormat(".{0}", value);
                            value = 0;
                        }

                        value <<= 7;
                    }
                }
            }

            this.identifier = buffer.ToString();

            byte[] lengthBytes = GetLengthBytes(bytes.Length);

            derEncoded = new byte[1 + lengthBytes.Length + bytes.Length];

            derEncoded[0] = (byte)tag;

            Buffer.BlockCopy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Buffer.BlockCopy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);

            this.isObjectEncoded = true;
        }

        /// <summary>
        /// Gets string value.
        /// </summary>
        public string Value { get { return this.identifier; } }

        /// <summary>
        /// Gets friendly name.
        /// </summary>
        public string FriendlyName { get { return MivaFen.NetCore.OidFriendlyNames.GetFriendlyName(this.Value); } }

        internal override int GetEncodedLength()
        {
            return this.derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return this.identifier;
        }
    }
}
