/*
 * Parses BER/DER-encoded ASN.1 bytes as nested tag-length-value records. One path scans bytes into
 * a ServerEventArgs tree with UnregisterSolution, then converts that tree to Asn1Object instances
 * with UpdateEmulator. RemoveAddin instead builds the Asn1Object tree in one pass over a byte
 * range. Both walkers read a tag, skipping high-tag-number continuation bytes, then read a short-
 * or long-form length, bounds-check the value and recurse into constructed records. ToggleBitmap
 * and ViewDockingPane expose the tag and length reads separately, each returning the offset just
 * past what it consumed.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
	internal class Menu
	{

		/// <summary>
		/// The length argument is not a byte count: it is passed on as the nesting limit, and
		/// scanning always covers all of data from index 0. For example, length 0 returns an empty
		/// list, and length 2 keeps only records at depths 0 and 1.
		/// </summary>
		internal static List<ServerEventArgs> UnregisterSolution(byte[] data, int length)
		{
			List<ServerEventArgs> tlvList = new List<ServerEventArgs>();

			UnregisterSolution(data, tlvList, 0, length);

			return tlvList;
		}

		private static void UnregisterSolution(byte[] data, List<ServerEventArgs> tlvList, int offset, int length)
		{
            // The offset parameter is the current nesting level, not a position in data.
            if (offset >= length)
            {
                return;
            }
            int index = 0;

            int tlvStartOffset = 0;

            while (index < data.Length)
            {
                // Bit 0x20 of the first tag byte marks a constructed record whose value holds
                // further records.
                bool constructed = (data[index] & 32) == 32;

                // When the low five bits are all set, the tag uses high-tag-number form. It
                // continues in the following bytes while bit 0x80 is set, and the loop leaves
                // index on the last of them.
                if ((data[index] & 31) == 31)
                {
                    do
                    {
                        index++;
                    }
                    while ((data[index] & 128) != 0);
                }

                index++;

                // The tag is the big-endian value of every tag byte, so 0x30 gives 48 and the two
                // bytes 0x9F 0x20 give 0x9F20.
                int tag = UpdateCommand(data, tlvStartOffset, index - tlvStartOffset);

                // A zero tag, as in end-of-content or zero padding, ends this level's scan without
                // error.
                if (tag == 0)
                {
                    return;
                }

                if (index >= data.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(data));
                }

                // Bit 0x80 selects long form, where the low bits count the length bytes that
                // follow; in short form this byte is the length itself.
                bool longForm = (data[index] & 128) != 0;
                int lengthBytes = longForm ? (data[index] & 31) : 0;

                // More than four length bytes cannot fit in an int, and every length byte must lie
                // inside data.
                if (lengthBytes > 4 || lengthBytes >= data.Length - index)
                {
                    throw new ArgumentOutOfRangeException(nameof(data));
                }

                int tlvLength = longForm ? UpdateCommand(data, index + 1, lengthBytes) : data[index];
                index = longForm ? index + lengthBytes + 1 : index + 1;

                // A four-byte length with its top bit set folds to a negative int. This check
                // rejects that case, along with any value running past data.
                if (tlvLength < 0 || tlvLength > data.Length - index)
                {
                    throw new ArgumentOutOfRangeException(nameof(data));
                }

                index = index + tlvLength;

                // The copy holds the whole record, header included. For 30 03 02 01 05 it is all
                // five bytes, tlvLength is 3, and the header size passed on is 5 - 3 - 0 = 2.
                byte[] tlv = new byte[index - tlvStartOffset];
                Array.Copy(data, tlvStartOffset, tlv, 0, index - tlvStartOffset);

                ServerEventArgs tlvData = new ServerEventArgs(tag, tlvLength, index - tlvLength - tlvStartOffset, tlv);

                tlvList.Add(tlvData);

                if (constructed)
                {
                    // Children are parsed from the new record's DetachVector bytes into its own
                    // ViewMethod list, one level deeper.
                    UnregisterSolution(tlvData.DetachVector, tlvData.ViewMethod, offset + 1, length);
                }
                // The next sibling's tag starts right after this value.
                tlvStartOffset = index;
            }
        }

		/// <summary>
		/// Folds length bytes big-endian into an int, so 0x01 0x00 gives 256; with four bytes the
		/// sign bit can end up set.
		/// </summary>
		private static int UpdateCommand(byte[] data, int offset, int length)
		{
			int result = 0;

			for (int i = 0; i < length; i++)
			{
				result = (result << 8) | data[offset + i];
			}

			return result;
		}

		internal static List<Asn1Object> RemoveAddin(byte[] data)
		{
			List<Asn1Object> asn1Objects = new List<Asn1Object>();

			Menu.RemoveAddin(data, 0, data.Length, asn1Objects);

			return asn1Objects;
		}

		/// <summary>
		/// Parses records lying within data[offset, offset + length). Nested calls narrow this
		/// window to one record's value, so bounds checks use end rather than data.Length.
		/// </summary>
		internal static void RemoveAddin(byte[] data, int offset, int length, List<Asn1Object> asn1Objects)
		{
			int index = offset;

			int tlvStartOffset = offset;

			while (index < (offset + length))
			{
				bool constructed = (data[index] & 32) == 32;

				if ((data[index] & 31) == 31)
				{
					do
					{
						index++;
					}
					while ((data[index] & 128) != 0);
				}

				index++;

				Asn1Tag tag = (Asn1Tag)UpdateCommand(data, tlvStartOffset, index - tlvStartOffset);

				if (constructed)
				{
					// Clearing bit 0x20 lets a constructed tag match its plain tag number in the
					// switch and in the class test below.
					tag = tag & (Asn1Tag)(~32);
				}

				int end = offset + length;

				if (index >= end)
				{
					throw new ArgumentOutOfRangeException(nameof(data));
				}

				bool longForm = (data[index] & 128) != 0;
				int lengthBytes = longForm ? (data[index] & 31) : 0;

				if (lengthBytes > 4 || lengthBytes >= end - index)
				{
					throw new ArgumentOutOfRangeException(nameof(data));
				}

				int tlvLength = longForm ? Menu.UpdateCommand(data, index + 1, lengthBytes) : data[index];

				index = longForm ? index + lengthBytes + 1 : index + 1;

				// The value starts here; this is the window handed to nested calls.
				int dataOffset = index;

				if (tlvLength < 0 || tlvLength > end - dataOffset)
				{
					throw new ArgumentOutOfRangeException(nameof(data));
				}

				index = index + tlvLength;

				switch (tag)
				{
					case Asn1Tag.Sequence:
						Asn1Sequence sequence = new Asn1Sequence();
						asn1Objects.Add(sequence);

						// Only a constructed sequence gets children; a primitive one is added
						// empty. The same holds for Set below.
						if (constructed)
						{
							Menu.RemoveAddin(data, dataOffset, tlvLength, sequence.InsertPackage);
						}

						break;

					case Asn1Tag.Set:

						Asn1Set set = new Asn1Set();
						asn1Objects.Add(set);

						if (constructed)
						{
							Menu.RemoveAddin(data, dataOffset, tlvLength, set.InsertPackage);
						}

						break;

					default:

						// Any constructed record with bit 0x80 set becomes a context-specific
						// wrapper numbered by the low four tag bits. For example, 0xA3 clears to
						// 0x83 and yields number 3.
						if (constructed && ((Asn1Tag)128 == (tag & (Asn1Tag)128)))
						{
							var contextSpecific = new Asn1ContextSpecificSequence(((int)tag & 15), true);

							asn1Objects.Add(contextSpecific);

							Menu.RemoveAddin(data, dataOffset, tlvLength, contextSpecific.InsertPackage);
						}
						else
						{
							// Everything else is kept as raw bytes, header included, from
							// tlvStartOffset to the end of the value.
							byte[] tlv = new byte[index - tlvStartOffset];
							Array.Copy(data, tlvStartOffset, tlv, 0, index - tlvStartOffset);

							Asn1EncodedData asn1Tlv = new Asn1EncodedData(tlv);

							asn1Objects.Add(asn1Tlv);
						}

						break;
				}

				tlvStartOffset = index;
			}
		}

		/// <summary>
		/// Converts a ServerEventArgs tree from UnregisterSolution into Asn1Object values,
		/// appending them to asn1Objects in list order.
		/// </summary>
		internal static void UpdateEmulator(List<ServerEventArgs> tlvList, IList<Asn1Object> asn1Objects)
		{
			for (int i = 0; i < tlvList.Count; i++)
			{
				int tag = tlvList[i].ViewDockingPane;

				bool constructed = (tag & 32) == 32;

				// Only the low five bits choose the case, so 0x30 and 0x10 land on the same case,
				// with the constructed bit tested separately.
				Asn1Tag type = (Asn1Tag)(tag & 31);

				if (constructed)
				{
					switch (type)
					{
						case Asn1Tag.Sequence:

							Asn1Sequence seq = new Asn1Sequence();
							asn1Objects.Add(seq);
							UpdateEmulator(tlvList[i].ViewMethod, seq);
							break;

						case Asn1Tag.Set:

							Asn1Set _set = new Asn1Set();
							asn1Objects.Add(_set);
							UpdateEmulator(tlvList[i].ViewMethod, _set);
							break;

						default:

							// Other constructed records keep the full tag value rather than the
							// low bits, and pass false where RemoveAddin passes true.
							Asn1ContextSpecificSequence c = new Asn1ContextSpecificSequence(tag, false);
							asn1Objects.Add(c);
							Menu.UpdateEmulator(tlvList[i].ViewMethod, c);
							break;
					}
					// continue skips the raw-bytes fallback at the end of the loop.
					continue;
				}

				switch (type)
				{
					case Asn1Tag.Null:
						Asn1Null _null = new Asn1Null();
						asn1Objects.Add(_null);
						continue;

					case Asn1Tag.ObjectIdentifier:
						Asn1ObjectIdentifier oid = new Asn1ObjectIdentifier(tlvList[i].DetachVector);
						asn1Objects.Add(oid);
						continue;

					case Asn1Tag.Integer:
						Asn1Integer integer = new Asn1Integer(tlvList[i].DetachVector);
						asn1Objects.Add(integer);
						continue;

					case Asn1Tag.Utf8String:
						Asn1Utf8String utf8 = new Asn1Utf8String(tlvList[i].DetachVector);
						asn1Objects.Add(utf8);
						continue;

					case Asn1Tag.IA5String:
						CommandStream ia5 = new CommandStream(tlvList[i].DetachVector);
						asn1Objects.Add(ia5);
						continue;

					case Asn1Tag.PrintableString:
						Asn1PrintableString printable = new Asn1PrintableString(tlvList[i].DetachVector);
						asn1Objects.Add(printable);
						continue;

					case Asn1Tag.Boolean:
						DeviceAttribute boolean = new DeviceAttribute(tlvList[i].DetachVector);
						asn1Objects.Add(boolean);
						continue;

					case Asn1Tag.UtcTime:
						Asn1UtcTime utcTime = new Asn1UtcTime(tlvList[i].DetachVector);
						asn1Objects.Add(utcTime);
						continue;

					case Asn1Tag.OctetString:
						Asn1OctetString octetString = new Asn1OctetString(tlvList[i].DetachVector);
						asn1Objects.Add(octetString);
						continue;

					case Asn1Tag.BitString:
						Asn1BitString bitString = new Asn1BitString(tlvList[i].DetachVector);
						asn1Objects.Add(bitString);
						continue;

					// These types, and any type without a case, leave the switch and are stored as
					// Asn1EncodedData built from FormatEditor.
					case Asn1Tag.ObjectDescriptor:
					case Asn1Tag.External:
					case Asn1Tag.Real:
					case Asn1Tag.Enumerated:
					case Asn1Tag.EmbeddedPdv:
					case Asn1Tag.TeletexString:
					case Asn1Tag.VideotexString:
						break;
				}

				Asn1EncodedData encoded = new Asn1EncodedData(tlvList[i].FormatEditor);
				asn1Objects.Add(encoded);
			}
		}

		/// <summary>
		/// Reads only the tag header at offset, never past offset + length. It returns LongFormTag
		/// for a multi-byte tag whose last byte lies in range, EndOfContent if the continuation
		/// runs out, and otherwise the low five bits. For example, the one-byte tag 0xA0 gives
		/// constructed true, tag number 0 and resultOffset offset + 1.
		/// </summary>
		internal static Asn1Tag ToggleBitmap(byte[] data, int offset, int length, out int resultOffset, out bool constructed)
		{
			Asn1Tag tag = Asn1Tag.EndOfContent;

			int startOffset = offset;

			constructed = (data[offset] & 32) == 32;

			if ((data[offset] & 31) == 31)
			{
				do
				{
					offset++;
				}
				while (offset < (startOffset + length) && (data[offset] & 128) != 0);

				if (offset < (startOffset + length))
				{
					tag = Asn1Tag.LongFormTag;
				}
			}
			else
			{
				tag = (Asn1Tag)(data[offset] & 31);
			}

			resultOffset = offset = offset + 1;

			return tag;
		}

		/// <summary>
		/// Reads a length field at offset, where length is the number of bytes available from
		/// offset. Short form 0x05 returns 5 with resultOffset offset + 1. Long form 0x82 0x01 0x00
		/// returns 256 with resultOffset offset + 3. More than four length bytes, or a count not
		/// smaller than length, throws ArgumentOutOfRangeException.
		/// </summary>
		internal static uint ViewDockingPane(byte[] data, int offset, int length, out int resultOffset)
		{
			bool longForm = (data[offset] & 128) != 0;

			int tlvLength = data[offset] & 127;

			resultOffset = offset;

			// Kept as uint, so a four-byte length with its top bit set stays non-negative.
			uint result = 0;

			if (longForm)
			{
				if (tlvLength > 4)
					throw new ArgumentOutOfRangeException(DomainQueue.UpdateCommand(141424));

				if (tlvLength >= length)
					throw new ArgumentOutOfRangeException(DomainQueue.UpdateCommand(141475));

				for (int i = 1; i <= tlvLength; i++)
				{
					result = (result << 8) | data[offset + i];
				}

				resultOffset = resultOffset + tlvLength;
			}
			else
			{
				result = (uint)tlvLength;
			}

			resultOffset = resultOffset + 1;

			return result;
		}
	}
}
