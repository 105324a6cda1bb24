/*
 * Converts an object identifier between dotted text and DER content bytes and keeps both forms.
 * The string constructor encodes the components, and the byte constructor decodes already encoded
 * content bytes into a string. Both leave derEncoded as tag, length prefix and content, with
 * isObjectEncoded set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Mono;
namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Abstract Syntax Notation One (ASN.1) object identifier.
    /// </summary>
    public class Asn1ObjectIdentifier : Asn1Object
    {
        private string identifier;

        internal Asn1ObjectIdentifier(string value)
        {
            tag = Asn1Tag.ObjectIdentifier;
            identifier = value;
            string[] components = value.Split('.');

            List<byte> allBytes = new List<byte>();
            // The first two components share one byte as 40 * first + second, so "1.2" yields 42.
            allBytes.Add((byte)(40 * int.Parse(components[0]) + int.Parse(components[1])));

            for (int index = 2; index < components.Length; ++index)
            {
                // Each base-128 digit is inserted at this same position, lowest first, so the
                // bytes come out most significant first, with 0x80 on all but the last. For 840,
                // 72 is inserted first, then 128 + 6 = 134 goes in front of it, giving 0x86 0x48.
                int lastindex = allBytes.Count;
                int component = int.Parse(components[index]);
                byte firstBit = 0;
                while (component > 127)
                {
                    allBytes.Insert(lastindex, (byte)(firstBit + component % 128));
                    if (firstBit == 0) firstBit = 128;
                    component /= 128;
                }
                allBytes.Insert(lastindex, (byte)(firstBit + component));
            }

            // The length covers only the content, so it is taken before the tag and length bytes
            // go in front.
            byte[] countBytes = EncodeLength(allBytes.Count);

            allBytes.Insert(0, (byte)tag);
            allBytes.InsertRange(1, countBytes);
            derEncoded = allBytes.ToArray();

            isObjectEncoded = true;
        }

        internal Asn1ObjectIdentifier(byte[] value)
        {
            tag = Asn1Tag.ObjectIdentifier;
            System.Text.StringBuilder builder = new StringBuilder();

            if (value != null && value.Length > 0)
            {
                // The first content byte holds the first two components as its quotient and
                // remainder by 40.
                builder.AppendFormat(ClientSettings.CloneDirectory(141315), value[0] / 40, value[0] % 40);

                ulong component = 0;
                for (int index = 1; index < value.Length; index++)
                {
                    // Each byte's low seven bits are added to component, and a byte with its top
                    // bit clear ends the component. The shift after every byte makes room for the
                    // next seven bits, so 0x86 0x48 gives 6, then 768 | 72 = 840.
                    component |= (byte)(value[index] & 0x7F);

                    if ((value[index] & 0x80) != 0x80)
                    {
                        builder.AppendFormat(ClientSettings.CloneDirectory(141330), component);
                        component = 0;
                    }

                    component <<= 7;
                }
            }

            identifier = builder.ToString();

            byte[] countBytes = EncodeLength(value.Length);

            derEncoded = new byte[1 + countBytes.Length + value.Length];
            derEncoded[0] = (byte)tag;
            Buffer.BlockCopy(countBytes, 0, derEncoded, 1, countBytes.Length);
            Buffer.BlockCopy(value, 0, derEncoded, 1 + countBytes.Length, value.Length);

            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets the value of the object identifier.
        /// </summary>
        public string Value { get { return identifier; } }

        /// <summary>
        /// Gets well known name of the object identifier.
        /// </summary>
        public string FriendlyName { get { return DatabaseAttribute.Register(Value); } }

        internal override int GetEncodedLength() { return derEncoded.Length; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return identifier;
        }
    }
}
