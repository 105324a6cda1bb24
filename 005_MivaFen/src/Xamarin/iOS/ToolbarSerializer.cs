/*
 * Parses tag-length-value bytes in two ways. ConnectComponent splits data into a tree of
 * MenuItemList records holding tag, length, header size and raw bytes, and CopyPackage later turns
 * that tree into typed Asn1Object instances. CheckVector goes straight from bytes to Asn1Object
 * lists, keeping sequences, sets and constructed context-specific values as containers and
 * wrapping the rest as raw encoded data. DisconnectWindow and TestIcon decode a single tag or
 * length at an offset.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
	internal class ToolbarSerializer
	{
		/// <summary>
		/// maxDepth bounds the recursion: with 1 only top-level items are listed, and with 0 the
		/// list stays empty.
		/// </summary>
		internal static List<MenuItemList> ConnectComponent(byte[] data, int maxDepth)
		{
			List<MenuItemList> list = new List<MenuItemList>();
			ConnectComponent(data, list, 0, maxDepth);
			return list;
		}

		private static void ConnectComponent(byte[] data, List<MenuItemList> items, int depth, int maxDepth)
		{
			if (depth >= maxDepth)
			{
				return;
			}
			int i = 0;
			int start = 0;
			while (i < data.Length)
			{
				// Bit 0x20 marks a constructed value. Low five bits all set (31) mean the tag
				// number continues in following bytes, where a high bit 0x80 says another byte
				// follows.
				bool constructed = (data[i] & 0x20) != 0;
				if ((data[i] & 0x1F) == 31)
				{
					do
					{
						i++;
					}
					while (i < data.Length && (data[i] & 0x80) != 0);
					if (i >= data.Length)
					{
						throw new ArgumentOutOfRangeException("tag");
					}
				}
				i++;
				// The tag is every tag byte read big-endian; a single zero tag byte, as in
				// end-of-content, ends the walk.
				int tag = ReadInt(data, start, i - start);
				if (tag == 0)
				{
					break;
				}
				int length = ReadLength(data, ref i, data.Length);
				i += length;
				byte[] encoded = new byte[i - start];
				Array.Copy(data, start, encoded, 0, i - start);
				// i - length - start is the header size (tag plus length bytes); encoded holds the
				// whole element.
				MenuItemList menuItemList = new MenuItemList(tag, length, i - length - start, encoded);
				items.Add(menuItemList);
				if (constructed)
				{
					ConnectComponent(menuItemList.ReplaceToolbar, menuItemList.OpenContext, depth + 1, maxDepth);
				}
				start = i;
			}
		}

		/// <summary>
		/// Advances i past the length bytes. In short form the length is the byte itself, 0 to 127.
		/// In long form the low five bits give the count of following bytes, at most four, so 0x82
		/// 0x01 0x00 gives 256 and moves i by three. The result must fit in the bytes left before
		/// end.
		/// </summary>
		private static int ReadLength(byte[] data, ref int i, int end)
		{
			if (i >= end)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			int length;
			if ((data[i] & 0x80) == 128)
			{
				int lengthBytes = data[i] & 0x1F;
				if (lengthBytes > 4 || lengthBytes > end - i - 1)
				{
					throw new ArgumentOutOfRangeException("length");
				}
				length = ReadInt(data, i + 1, lengthBytes);
				i += lengthBytes + 1;
			}
			else
			{
				length = data[i];
				i++;
			}
			if (length < 0 || length > end - i)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			return length;
		}

		/// <summary>
		/// Accumulates bytes big-endian: 0x01 0x00 gives 256.
		/// </summary>
		private static int ReadInt(byte[] data, int offset, int count)
		{
			int result = 0;
			for (int i = 0; i < count; i++)
			{
				result = (result << 8) | data[offset + i];
			}
			return result;
		}

		internal static List<Asn1Object> CheckVector(byte[] data)
		{
			List<Asn1Object> list = new List<Asn1Object>();
			CheckVector(data, 0, data.Length, list);
			return list;
		}

		/// <summary>
		/// Works within data[offset, offset + count) and appends parsed items to objects. It
		/// recurses with each container's own list, so nested content lands under its parent.
		/// </summary>
		internal static void CheckVector(byte[] data, int offset, int count, List<Asn1Object> objects)
		{
			if (offset < 0 || count < 0 || count > data.Length - offset)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			int end = offset + count;
			int i = offset;
			int start = offset;
			while (i < end)
			{
				bool constructed = (data[i] & 0x20) != 0;
				if ((data[i] & 0x1F) == 31)
				{
					do
					{
						i++;
					}
					while (i < end && (data[i] & 0x80) != 0);
					if (i >= end)
					{
						throw new ArgumentOutOfRangeException("tag");
					}
				}
				i++;
				Asn1Tag asn1Tag = (Asn1Tag)ReadInt(data, start, i - start);
				if (constructed)
				{
					// Clearing bit 0x20 lets constructed sequences and sets match their tag values
					// in the switch.
					asn1Tag &= (Asn1Tag)(-33);
				}
				int length = ReadLength(data, ref i, end);
				int contentStart = i;
				i += length;
				switch (asn1Tag)
				{
				case Asn1Tag.Sequence:
				{
					Asn1Sequence asn1Sequence = new Asn1Sequence();
					objects.Add(asn1Sequence);
					if (constructed)
					{
						CheckVector(data, contentStart, length, asn1Sequence.FindXmlFile);
					}
					break;
				}
				case Asn1Tag.Set:
				{
					Asn1Set asn1Set = new Asn1Set();
					objects.Add(asn1Set);
					if (constructed)
					{
						CheckVector(data, contentStart, length, asn1Set.FindXmlFile);
					}
					break;
				}
				default:
					// A constructed value with the 0x80 class bit becomes a context-specific
					// container numbered by the low four tag bits; anything else is kept as the
					// raw bytes of the whole element.
					if (constructed && (asn1Tag & (Asn1Tag)128) == (Asn1Tag)128)
					{
						Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)(asn1Tag & (Asn1Tag)15), constructed: true);
						objects.Add(asn1ContextSpecificSequence);
						CheckVector(data, contentStart, length, asn1ContextSpecificSequence.FindXmlFile);
					}
					else
					{
						byte[] encoded = new byte[i - start];
						Array.Copy(data, start, encoded, 0, i - start);
						Asn1EncodedData item = new Asn1EncodedData(encoded);
						objects.Add(item);
					}
					break;
				}
				start = i;
			}
		}

		/// <summary>
		/// Maps a MenuItemList tree onto objects using only the low five tag bits for the type.
		/// Constructed values other than sequence and set become context-specific containers built
		/// from the full tag byte. Unknown primitive tags keep the item's OpenPlugin bytes.
		/// </summary>
		internal static void CopyPackage(List<MenuItemList> items, IList<Asn1Object> objects)
		{
			for (int i = 0; i < items.Count; i++)
			{
				int data = items[i].TestIcon;
				bool constructed = (data & 0x20) != 0;
				Asn1Tag asn1Tag = (Asn1Tag)(data & 0x1F);
				if (constructed)
				{
					switch (asn1Tag)
					{
					case Asn1Tag.Sequence:
					{
						Asn1Sequence item = new Asn1Sequence();
						objects.Add(item);
						CopyPackage(items[i].OpenContext, item);
						continue;
					}
					case Asn1Tag.Set:
					{
						Asn1Set item2 = new Asn1Set();
						objects.Add(item2);
						CopyPackage(items[i].OpenContext, item2);
						continue;
					}
					}
					Asn1ContextSpecificSequence item3 = new Asn1ContextSpecificSequence(data, constructed: false);
					objects.Add(item3);
					CopyPackage(items[i].OpenContext, item3);
				}
				else
				{
					switch (asn1Tag)
					{
					case Asn1Tag.Null:
					{
						Asn1Null item9 = new Asn1Null();
						objects.Add(item9);
						break;
					}
					case Asn1Tag.ObjectIdentifier:
					{
						Asn1ObjectIdentifier item5 = new Asn1ObjectIdentifier(items[i].ReplaceToolbar);
						objects.Add(item5);
						break;
					}
					case Asn1Tag.Integer:
					{
						Asn1Integer item4 = new Asn1Integer(items[i].ReplaceToolbar);
						objects.Add(item4);
						break;
					}
					case Asn1Tag.Utf8String:
					{
						Asn1Utf8String item11 = new Asn1Utf8String(items[i].ReplaceToolbar);
						objects.Add(item11);
						break;
					}
					case Asn1Tag.IA5String:
					{
						TextFileContext item14 = new TextFileContext(items[i].ReplaceToolbar);
						objects.Add(item14);
						break;
					}
					case Asn1Tag.PrintableString:
					{
						Asn1PrintableString item12 = new Asn1PrintableString(items[i].ReplaceToolbar);
						objects.Add(item12);
						break;
					}
					case Asn1Tag.Boolean:
					{
						MemoryDesigner item8 = new MemoryDesigner(items[i].ReplaceToolbar);
						objects.Add(item8);
						break;
					}
					case Asn1Tag.UtcTime:
					{
						Asn1UtcTime item13 = new Asn1UtcTime(items[i].ReplaceToolbar);
						objects.Add(item13);
						break;
					}
					case Asn1Tag.OctetString:
					{
						Asn1OctetString item7 = new Asn1OctetString(items[i].ReplaceToolbar);
						objects.Add(item7);
						break;
					}
					case Asn1Tag.BitString:
					{
						Asn1BitString item6 = new Asn1BitString(items[i].ReplaceToolbar);
						objects.Add(item6);
						break;
					}
					default:
					{
						Asn1EncodedData item10 = new Asn1EncodedData(items[i].OpenPlugin);
						objects.Add(item10);
						break;
					}
					}
				}
			}
		}

		/// <summary>
		/// For the short form, the low five bits are returned as the tag. A multi-byte tag gives
		/// LongFormTag if its last byte lies inside count, else EndOfContent. nextOffset is the
		/// byte after the tag.
		/// </summary>
		internal static Asn1Tag DisconnectWindow(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
		{
			Asn1Tag result = Asn1Tag.EndOfContent;
			int start = offset;
			constructed = (data[offset] & 0x20) != 0;
			if ((data[offset] & 0x1F) == 31)
			{
				do
				{
					offset++;
				}
				while (offset < start + count && (data[offset] & 0x80) != 0);
				if (offset < start + count)
				{
					result = Asn1Tag.LongFormTag;
				}
			}
			else
			{
				result = (Asn1Tag)(data[offset] & 0x1F);
			}
			nextOffset = offset + 1;
			return result;
		}

		/// <summary>
		/// nextOffset ends just past the length field: 0x05 gives 5 at offset + 1, and 0x81 0xC8
		/// gives 200 at offset + 2. A long form above four bytes, or one with no room inside count,
		/// throws.
		/// </summary>
		internal static uint TestIcon(byte[] data, int offset, int count, out int nextOffset)
		{
			bool longForm = (data[offset] & 0x80) != 0;
			int lengthBytes = data[offset] & 0x1F;
			nextOffset = offset;
			uint length = 0u;
			if (longForm)
			{
				if (lengthBytes > 4)
				{
					throw new ArgumentOutOfRangeException("length");
				}
				if (lengthBytes >= count)
				{
					throw new ArgumentOutOfRangeException("valueLength");
				}
				for (int i = 1; i <= lengthBytes; i++)
				{
					length = (length << 8) | data[offset + i];
				}
				nextOffset += lengthBytes;
			}
			else
			{
				length = (uint)(data[offset] & 0x7F);
			}
			nextOffset++;
			return length;
		}
	}
}
