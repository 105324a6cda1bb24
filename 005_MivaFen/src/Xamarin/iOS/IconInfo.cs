/*
 * Walks BER/DER-encoded bytes one tag-length-value element at a time, building either a tree of
 * PluginProvider nodes or nested Asn1Object values. Each walker reads an identifier, where bit
 * 0x20 marks a constructed element and low bits 0x1F mean the tag continues while bit 0x80 is set.
 * It then reads a short- or long-form length and recurses into constructed contents. PrintTeltanex
 * builds the raw tree under a depth limit, AttachServer turns that tree into typed ASN.1 objects,
 * and UncheckTemplate parses directly to Asn1Object values. EnableToolbar and DisposeDialog decode
 * a single identifier or length at a given offset.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.Asn1.Types;

namespace MivaFen.Xamarin.iOS
{
	internal class IconInfo
	{
		public IconInfo()
		{
		}
		/// <summary>
		/// Returns the top-level elements, and nesting beyond activePath levels is not expanded.
		/// With activePath 1 only the outer elements are returned, each with an empty child list;
		/// with activePath 0 the list is empty.
		/// </summary>
		internal static List<PluginProvider> PrintTeltanex(byte[] sessionCount, int activePath)
		{
			List<PluginProvider> path = new List<PluginProvider>();
			PrintTeltanex(sessionCount, path, 0, activePath);
			return path;
		}
		private static void PrintTeltanex(byte[] sessionCount, List<PluginProvider> activePath, int filterInitialized, int parentQuery)
		{
			// Once the nesting level reaches the limit, recursion stops and the node's child list
			// stays empty.
			if (filterInitialized >= parentQuery)
				return;

			// num1 marks where the current element starts and num is the cursor, so when the tag
			// is read, num - num1 is the identifier's byte count.
			int num = 0, num1 = 0;
			while (num < (int)sessionCount.Length)
			{
				bool flag = (((int)sessionCount[num] & 32) != 0 ? true : false);
				// In the high-tag-number form, the following identifier bytes are skipped until
				// one lacks bit 0x80, which leaves num on the last identifier byte.
				if (((int)sessionCount[num] & 31) == 31)
				{
					do
						num++;
					while (num < (int)sessionCount.Length && (sessionCount[num] & 128) != 0);
				}

				num++;
				// An identifier that has no byte after it for the length is rejected.
				if (num >= (int)sessionCount.Length)
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				// The tag value is every identifier byte read big-endian, class and constructed
				// bits included, so a SEQUENCE gives 0x30. A zero value (end-of-contents) ends
				// this level's parse without an error.
				int num3 = SplitClient(sessionCount, num1, num - num1);
				if (num3 == 0)
					return;

				bool flag1 = ((sessionCount[num] & 128) != 0 ? true : false);
				// In the long form, the low five bits count the length bytes that follow; there
				// may be at most four and they must lie inside the buffer. In the short form, the
				// byte itself is the length.
				if (flag1 && (((int)sessionCount[num] & 31) > 4 || num + ((int)sessionCount[num] & 31) >= (int)sessionCount.Length))
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				// For example, 0x82 0x01 0x2C gives a count of 2 and a length of 0x012C = 300, and
				// num then moves past the three length bytes to the first content byte.
				int num4 = (flag1 ? SplitClient(sessionCount, num + 1, (int)sessionCount[num] & 31) : (int)sessionCount[num]);
				num = (flag1 ? num + ((int)sessionCount[num] & 31) + 1 : num + 1);
				// The content must fit in the bytes left after the header; a negative value from
				// four length bytes with the top bit set is also rejected.
				if (num4 < 0 || num4 > (int)sessionCount.Length - num)
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				num += num4;
				// The node keeps a copy of the whole element, header included. The third argument
				// is the header size, which PluginProvider uses as the content offset within that
				// copy.
				byte[] numArray = new byte[num - num1];
				Array.Copy(sessionCount, (int)num1, numArray, 0, num - num1);
				PluginProvider compression = new PluginProvider(num3, num4, num - num4 - num1, numArray);
				activePath.Add(compression);

				// A constructed element's content bytes are parsed again into the new node's child
				// list, one level deeper.
				if (flag)
					PrintTeltanex(compression.LoadDialog, compression.FindClient, filterInitialized + 1, parentQuery);

				num1 = num;
			}
		}
		/// <summary>
		/// Reads filterInitialized bytes from activePath as a big-endian number, so 0x01 0x2C gives
		/// 300. A count of zero gives 0, and four bytes with the top bit set give a negative int.
		/// </summary>
		private static int SplitClient(byte[] sessionCount, int activePath, int filterInitialized)
		{
			int num = 0;
			for (int i = 0; i < filterInitialized; i++)
				num = num << 8 | sessionCount[activePath + i];
			return num;
		}

		/// <summary>
		/// Parses the whole buffer, with no depth limit.
		/// </summary>
		internal static List<Asn1Object> UncheckTemplate(byte[] sessionCount)
		{
			List<Asn1Object> path = new List<Asn1Object>();
			UncheckTemplate(sessionCount, 0, (int)sessionCount.Length, path);
			return path;
		}
		/// <summary>
		/// Parses the filterInitialized-byte window starting at activePath and appends each element
		/// to parentQuery. The window must lie inside the array, and every header and content
		/// length is checked against the window end rather than the array end.
		/// </summary>
		internal static void UncheckTemplate(byte[] sessionCount, int activePath, int filterInitialized, List<Asn1Object> parentQuery)
		{
			if (activePath < 0 || filterInitialized < 0 || filterInitialized > (int)sessionCount.Length - activePath)
				throw new ArgumentOutOfRangeException(nameof(filterInitialized));

			int num = activePath;
			int num1 = activePath;

			while (num < activePath + filterInitialized)
			{
				bool flag = (((int)sessionCount[num] & 32) != 0 ? true : false);
				if (((int)sessionCount[num] & 31) == 31)
				{
					do
						num++;
					while (num < activePath + filterInitialized && (sessionCount[num] & 128) != 0);
				}

				num++;
				if (num >= activePath + filterInitialized)
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				var tag = (Asn1Tag)SplitClient(sessionCount, num1, num - num1);
				// For constructed elements bit 0x20 is cleared, so the switch sees the identifier
				// without that flag: 0x30 becomes 0x10 and 0xA0 becomes 0x80.
				if (flag)
					tag = (Asn1Tag)((int)tag & -33);

				bool flag1 = ((sessionCount[num] & 128) != 0 ? true : false);
				if (flag1 && (((int)sessionCount[num] & 31) > 4 || num + ((int)sessionCount[num] & 31) >= activePath + filterInitialized))
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				int num4 = (flag1 ? SplitClient(sessionCount, num + 1, (int)sessionCount[num] & 31) : (int)sessionCount[num]);
				num = (flag1 ? num + ((int)sessionCount[num] & 31) + 1 : num + 1);
				if (num4 < 0 || num4 > activePath + filterInitialized - num)
					throw new ArgumentOutOfRangeException(nameof(sessionCount));

				// num5 keeps the content start, because num moves to the element end before the
				// switch.
				int num5 = num;
				num = num + num4;

				switch (tag)
				{
					case Asn1Tag.Sequence:
						{
							Asn1Sequence asn1Sequence = new Asn1Sequence();
							parentQuery.Add(asn1Sequence);

							if (flag)
								UncheckTemplate(sessionCount, num5, num4, asn1Sequence.NavigateNode);

							break;
						}
					case Asn1Tag.Set:
						{
							Asn1Set asn1Set = new Asn1Set();
							parentQuery.Add(asn1Set);

							if (flag)
								UncheckTemplate(sessionCount, num5, num4, asn1Set.NavigateNode);

							break;
						}
					default:
						{
							// A constructed element with bit 0x80 becomes a context-specific
							// container numbered by its low four bits (0xA3 gives 3), and its
							// content is parsed into it. Every other element, primitive or not, is
							// stored as its complete encoded bytes.
							if (flag && ((int)tag & 128) == 128)
							{
								Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)tag & 15, true);
								parentQuery.Add(asn1ContextSpecificSequence);
								UncheckTemplate(sessionCount, num5, num4, asn1ContextSpecificSequence.NavigateNode);
							}
							else
							{
								// The copy spans num1 to num, which covers the identifier, the
								// length and the content.
								byte[] numArray = new byte[num - num1];
								Array.Copy(sessionCount, num1, numArray, 0, num - num1);
								Asn1EncodedData asn1EncodedDatum = new Asn1EncodedData(numArray);
								parentQuery.Add(asn1EncodedDatum);
							}
							break;
						}
				}

				num1 = num;
			}
		}
		/// <summary>
		/// Converts a PluginProvider tree from PrintTeltanex into typed Asn1Object values, matching
		/// on the low five identifier bits and recursing into the child lists of constructed nodes.
		/// </summary>
		internal static void AttachServer(List<PluginProvider> sessionCount, IList<Asn1Object> activePath)
		{
			for (int i = 0; i < sessionCount.Count; i++)
			{
				int num = sessionCount[i].DisposeDialog;
				bool flag = (((int)num & 32) != 0 ? true : false);
				// Only the low five bits serve as the tag number here, while the default branch
				// below still receives the full identifier.
				Asn1Tag asn1Tag = (Asn1Tag)((int)num & 31);

				if (flag)
				{
					switch (asn1Tag)
					{
						case Asn1Tag.Sequence:
							Asn1Sequence asn1Sequence = new Asn1Sequence();
							activePath.Add(asn1Sequence);
							AttachServer(sessionCount[i].FindClient, asn1Sequence);
							break;
						case Asn1Tag.Set:
							Asn1Set asn1Set = new Asn1Set();
							activePath.Add(asn1Set);
							AttachServer(sessionCount[i].FindClient, asn1Set);
							break;
						default:
							// Other constructed nodes pass the full identifier value, such as
							// 0xA0, whereas UncheckTemplate passes only the low four bits.
							Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)num, false);
							activePath.Add(asn1ContextSpecificSequence);
							AttachServer(sessionCount[i].FindClient, asn1ContextSpecificSequence);
							break;
					}
					continue;
				}
				switch (asn1Tag)
				{
					case Asn1Tag.Null:
						{
							Asn1Null asn1Null = new Asn1Null();
							activePath.Add(asn1Null);
							break;
						}
					case Asn1Tag.ObjectIdentifier:
						{
							// Primitive types with known classes are built from the content bytes
							// alone, and LoadDialog copies them on each access.
							Asn1ObjectIdentifier asn1ObjectIdentifier = new Asn1ObjectIdentifier(sessionCount[i].LoadDialog);
							activePath.Add(asn1ObjectIdentifier);
							break;
						}
					case Asn1Tag.Integer:
						{
							Asn1Integer asn1Integer = new Asn1Integer(sessionCount[i].LoadDialog);
							activePath.Add(asn1Integer);
							break;
						}
					case Asn1Tag.Utf8String:
						{
							Asn1Utf8String asn1Utf8String = new Asn1Utf8String(sessionCount[i].LoadDialog);
							activePath.Add(asn1Utf8String);
							break;
						}
					case Asn1Tag.IA5String:
						{
							ResourceResolver asn1IA5String = new ResourceResolver(sessionCount[i].LoadDialog);
							activePath.Add(asn1IA5String);
							break;
						}
					case Asn1Tag.PrintableString:
						{
							Asn1PrintableString asn1PrintableString = new Asn1PrintableString(sessionCount[i].LoadDialog);
							activePath.Add(asn1PrintableString);
							break;
						}
					case Asn1Tag.Boolean:
						{
							PathLayout asn1Boolean = new PathLayout(sessionCount[i].LoadDialog);
							activePath.Add(asn1Boolean);
							break;
						}
					case Asn1Tag.UtcTime:
						{
							Asn1UtcTime asn1UtcTime = new Asn1UtcTime(sessionCount[i].LoadDialog);
							activePath.Add(asn1UtcTime);
							break;
						}
					case Asn1Tag.OctetString:
						{
							Asn1OctetString asn1OctetString = new Asn1OctetString(sessionCount[i].LoadDialog);
							activePath.Add(asn1OctetString);
							break;
						}
					case Asn1Tag.BitString:
						{
							Asn1BitString asn1BitString = new Asn1BitString(sessionCount[i].LoadDialog);
							activePath.Add(asn1BitString);
							break;
						}
					default:
						{
							// An unrecognised primitive type keeps the node's full encoded
							// element, header included.
							Asn1EncodedData asn1EncodedDatum = new Asn1EncodedData(sessionCount[i].BatchBuildAction);
							activePath.Add(asn1EncodedDatum);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Reads the identifier at activePath and reports whether it is constructed. It returns the
		/// low-five-bit tag number, or LongFormTag for a multi-byte identifier that ends inside the
		/// window, or EndOfContent if the identifier runs past the window. parentQuery gets the
		/// index after the last byte examined, so 0x30 at offset 5 gives true, the value 16 and
		/// parentQuery 6.
		/// </summary>
		internal static Asn1Tag EnableToolbar(byte[] sessionCount, int activePath, int filterInitialized, out int parentQuery, out bool optionsCollection)
		{
			Asn1Tag contextCustomTag = Asn1Tag.EndOfContent;
			int num = activePath;
			optionsCollection = (((int)sessionCount[activePath] & 32) != 0 ? true : false);
			if (((int)sessionCount[activePath] & 31) != 31)
				contextCustomTag = (Asn1Tag)((int)sessionCount[activePath] & 31);
			else
			{
				do
				{
					activePath++;
				}
				while (activePath < num + filterInitialized && ((sessionCount[activePath] & 128) != 0));

				if (activePath < num + filterInitialized)
					contextCustomTag = Asn1Tag.LongFormTag;
			}

			parentQuery = activePath = activePath + 1;
			return contextCustomTag;
		}
		/// <summary>
		/// Decodes the length at activePath: the short form returns the byte itself, and the long
		/// form reads up to four following bytes big-endian. parentQuery receives the index of the
		/// first content byte, so 0x82 0x01 0x2C at offset 10 returns 300 with parentQuery 13.
		/// </summary>
		internal static uint DisposeDialog(byte[] sessionCount, int activePath, int filterInitialized, out int parentQuery)
		{
			bool flag = (((int)sessionCount[activePath] & 128) != 0 ? true : false);
			int num = (int)sessionCount[activePath] & 127;
			parentQuery = activePath;
			uint num1 = 0;
			// A byte of 0x80 has a count of zero, so it decodes as length 0 with parentQuery one
			// past it.
			if (flag)
			{
				if (num > 4)
					throw new ArgumentOutOfRangeException(PaneToken.SplitClient(142048));

				// The count of length bytes must also be smaller than filterInitialized.
				if (num >= filterInitialized)
					throw new ArgumentOutOfRangeException(PaneToken.SplitClient(142099));

				for (int i = 1; i <= num; i++)
					num1 = num1 << 8 | (uint)sessionCount[activePath + i];

				parentQuery = parentQuery + num;
			}
			else
				num1 = (uint)num;

			parentQuery = parentQuery + 1;
			return num1;
		}
	}
}
