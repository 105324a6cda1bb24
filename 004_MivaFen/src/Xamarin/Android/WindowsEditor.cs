using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class DialogDictionary : OtfTable
	{
		DiskAttribute childSession;
		ComponentTable timerID;

		internal DialogDictionary() { }

		internal DiskAttribute QuoteLine { get { return childSession; } set { childSession = value; } }

		internal ComponentTable PrintProject { get { return timerID; } set { timerID = value; } }

		/// <summary>
		/// Returns the String that represents the current Object.
		/// </summary>
		/// <returns> A String that represents the current Object.</returns>
		public override string ToString()
		{
			// This throws when QuoteLine was never set.
			return childSession.ToString();
		}

	}

	/// <summary>
	/// Represents various parameters of OpenType Font.
	/// </summary>
	internal class ComponentTable : OtfTable
	{
		ushort outputEnabled;
		ushort messageHeader;
		ushort[] generatorEnabled;

		internal ComponentTable() { }

		internal ushort UnregisterIcon { get { return outputEnabled; } set { outputEnabled = value; } }
		internal ushort UnregisterContext { get { return messageHeader; } set { messageHeader = value; } }
		internal ushort[] AllocateEmulator { get { return generatorEnabled; } set { generatorEnabled = value; } }

		internal static ComponentTable ResolveCommand(System.IO.Stream versionCache, int currentHandler)
		{
			long messengerHandler = versionCache.Position;

			ComponentTable formatterFilter = new ComponentTable();

			if (currentHandler > 0)
			{
				// Validity is checked against the stream length only when a size is given. When no
				// size is given, the flag keeps whatever value it already had.
				formatterFilter.IsValid = messengerHandler + currentHandler <= versionCache.Length;
			}

			// The reads advance the stream in order. The flag is passed by reference so that each
			// read can update it.
			formatterFilter.outputEnabled = Navigate(versionCache, ref formatterFilter.isValid);
			formatterFilter.messageHeader = Navigate(versionCache, ref formatterFilter.isValid);

			// The array is sized from the count just read, so a count of 0 gives an empty array.
			formatterFilter.generatorEnabled = new ushort[formatterFilter.messageHeader];

			CheckClient(versionCache, formatterFilter.generatorEnabled, ref formatterFilter.isValid);
			return formatterFilter;
		}
	}

	/// <summary>
	/// Represents collection of child elements. 
	/// </summary>
	internal class StoreResolver : List<MenuResolver>
	{
		/// <summary>
		/// Initializes new instance of the collection of child elements class.
		/// </summary>
		internal StoreResolver() { }
	}


	internal class ActivatorCollection
	{
		XmlDocument doc;
		IconQueue documentHelpPageUrlPattern;
		List<XmlNode> programAssociationPath;
		string pageUrl;

		/// <summary>
		/// Initializes new instance of the ActivatorCollection class.
		/// </summary>
		/// <param name="doc">XmlDocument with rules.</param>
		internal ActivatorCollection(XmlDocument doc)
		{
			this.doc = doc;
		}

		internal IconQueue ChangePage { get { return documentHelpPageUrlPattern; } }

		internal List<XmlNode> EditComponent { get { return programAssociationPath; } }

		internal string PrintDockingPane { get { return pageUrl; } }

		/// <summary>
		/// Each of the three results stays null when its node is missing from the document root.
		/// </summary>
		internal void UpdateQueue()
		{
			XmlNode root = doc.Root;


			XmlNode controllingNameNode = root.SelectSingleNode(new String[] { TextFileStack.ShowDomain(14903) });

			XmlName controllingName = new XmlName(TextFileStack.ShowDomain(137201));

			if (controllingNameNode != null)
			{
				if (controllingNameNode.Attributes[controllingName] != null)
				{
					// The value is kept only when the node and the attribute both exist, and it is
					// trimmed.
					pageUrl = controllingNameNode.Attributes[controllingName].Trim();
				}
			}


			XmlNode encryptionRuleNode = root.SelectSingleNode(new String[] { TextFileStack.ShowDomain(136947) });

			if (encryptionRuleNode != null)
			{
				documentHelpPageUrlPattern = FindCommand(encryptionRuleNode.ChildNodes);
			}


			XmlNode codeGenerationRuleNode = root.SelectSingleNode(new String[] { TextFileStack.ShowDomain(137251) });

			if (codeGenerationRuleNode != null)
			{
				programAssociationPath = codeGenerationRuleNode.ChildNodes;
			}
		}

		/// <summary>
		/// First the nested groups are built, then they are flattened into one list of leaf paths.
		/// </summary>
		IconQueue FindCommand(List<XmlNode> documentLinkText)
		{
			IconQueue tmpRooList = PrintImage(documentLinkText);
			tmpRooList = TestAction(tmpRooList);
			return tmpRooList;
		}

		IconQueue PrintImage(List<XmlNode> documentLinkText)
		{
			IconQueue rootList = new IconQueue(null);

			XmlName categoryName = new XmlName(TextFileStack.ShowDomain(26597));

			for (int i = 0; i < documentLinkText.Count; i++)
			{
				String category = TextFileStack.ShowDomain(0);

				String implementation = TextFileStack.ShowDomain(0);

				XmlNode tmpNode = documentLinkText[i];

				if (tmpNode.Attributes[categoryName] != null)
				{
					category = tmpNode.Attributes[categoryName].Trim();
				}

				// Nodes with a missing or blank category attribute are skipped, along with
				// everything beneath them.
				if (category.Length > 0)
				{
					DeviceList tmpRoof = new DeviceList(category, implementation, null);

					rootList.Add(tmpRoof);

					List<XmlNode> tmpList = tmpNode.SelectNodes(new String[] { TextFileStack.ShowDomain(137264) });

					// Nested groups take priority: a node with child groups never keeps its own
					// values.
					if (tmpList.Count > 0)
					{
						tmpRoof.UpdateQueue = PrintImage(tmpList);
					}
					else
					{
						List<XmlNode> tmpValue = tmpNode.SelectNodes(new String[] { TextFileStack.ShowDomain(12867) });

						if (tmpValue.Count > 0)
						{
							// A single value goes to EditComponent and several go to
							// PrintDockingPane. With no values, both stay unset.
							if (tmpValue.Count > 1)
							{
								String[] value = new String[tmpValue.Count];

								for (int j = 0; j < tmpValue.Count; j++)
								{
									value[j] = tmpValue[j].Content;
								}

								tmpRoof.PrintDockingPane = value;
							}
							else
							{
								tmpRoof.EditComponent = tmpValue[0].Content;
							}
						}
					}
				}
			}

			return rootList;
		}

		IconQueue TestAction(IconQueue portalText)
		{
			IconQueue cacheFrame = new IconQueue(null);

			for (int i = 0; i < portalText.Count; i++)
			{
				FindDisk(cacheFrame, portalText[i].ChangePage, portalText[i]);
			}

			return cacheFrame;
		}

		void FindDisk(IconQueue client, String path, DeviceList rRoof)
		{
			// A node with a null or empty child list is treated as a leaf.
			if (rRoof.UpdateQueue != null)
			{
				if (rRoof.UpdateQueue.Count > 0)
				{
					for (int i = 0; i < rRoof.UpdateQueue.Count; i++)
					{
						// Each level's name is joined to its parent's path with the separator, so
						// only leaves appear in the output, each under its full path.
						FindDisk(client, path + TextFileStack.ShowDomain(23964) + rRoof.UpdateQueue[i].ChangePage, rRoof.UpdateQueue[i]);
					}

					return;
				}
			}

			DeviceList member = new DeviceList(path, rRoof.EditComponent, rRoof.PrintDockingPane);
			client.Add(member);
		}
	}

	/// <summary>
	/// Represents methods for ASN1 encoded data decoding.
	/// </summary>
	internal class TreeNodeOptions
	{
		public TreeNodeOptions() { }

		/// <summary>
		/// Decodes basic ASN1 structure.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <param name="length">Maximum nesting level to decode.</param>
		/// <returns>List of extracted ASN.1 items.</returns>
		internal static List<ResourceTree> ConnectForm(Byte[] raw, Int32 length)
		{
			List<ResourceTree> items = new List<ResourceTree>();

			ConnectForm(raw, items, 0, length);

			return items;
		}

		/// <summary>
		/// Decodes basic ASN1 structure.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <param name="items">List of extracted ASN.1 basic structures.</param>
		/// <param name="index">Current nesting level.</param>
		/// <param name="length">Maximum nesting level to decode.</param>
		static void ConnectForm(Byte[] raw, List<ResourceTree> items, Int32 index, Int32 length)
		{
			// This bounds the recursion depth. A limit of 0 or less returns an empty list.
			if (index >= length)
			{
				return;
			}

			Int32 element = 0;

			Int32 itemElement = 0;

			while (element < raw.Length)
			{
				Boolean construct = (raw[element] & 0x20) != 0;

				Boolean longFormTag = (raw[element] & 0x1f) == 0x1f;

				if (longFormTag)
				{
					do { ++element; } while (element < raw.Length && (raw[element] & 0x80) != 0);

					if (element >= raw.Length)
					{
						throw new ArgumentOutOfRangeException("raw");
					}
				}

				element++;

				// Collects every byte from the element start through the end of the tag as one
				// big-endian value, so a long-form tag is compared as a whole multi-byte number. A
				// zero value stops decoding of this level.
				Int32 tag = ShowDomain(raw, itemElement, element - itemElement);

				if (tag == 0)
				{
					return;
				}

				Int32 tmpLength = ReadContentLength(raw, ref element, raw.Length);

				element += tmpLength;

				Byte[] buffer = new Byte[element - itemElement];

				System.Array.Copy(raw, itemElement, buffer, 0, element - itemElement);

				// The third argument is the header size. For the bytes 30 03 02 01 05, the tag is
				// at 0, the length byte 03 moves element to 2 and then to 5, so the buffer holds 5
				// bytes and the header is 5 - 3 - 0 = 2.
				ResourceTree item = new ResourceTree(tag, tmpLength, element - tmpLength - itemElement, buffer);

				items.Add(item);

				if (construct)
				{
					// Children are decoded from the copied element buffer, so nested offsets start
					// at zero again. The nesting level grows by one each time, and a level at or
					// beyond the limit adds nothing.
					ConnectForm(item.UpdateQueue, item.FindCommand, index + 1, length);
				}

				itemElement = element;
			}
		}

		static Int32 ReadContentLength(Byte[] raw, ref Int32 position, Int32 end)
		{
			if (position >= end)
			{
				throw new ArgumentOutOfRangeException("raw");
			}

			Boolean longFormLength = (raw[position] & 0x80) != 0;

			// In long form the low bits give the count of length bytes that follow. In short form
			// the byte itself is the length.
			Int32 count = longFormLength ? raw[position] & 0x1f : 0;

			// More than four length bytes cannot fit an Int32. The length bytes must also lie
			// before the end.
			if (count > 4 || count >= end - position)
			{
				throw new ArgumentOutOfRangeException("raw");
			}

			// For 82 01 00 the count is 2 and the result is 0x0100 = 256, and the position moves
			// past all three bytes.
			Int32 result = longFormLength ? ShowDomain(raw, position + 1, count) : raw[position];

			position += count + 1;

			// The content must fit between the new position and the end. A negative result from a
			// four-byte length is rejected here too.
			if (result < 0 || result > end - position)
			{
				throw new ArgumentOutOfRangeException("raw");
			}

			return result;
		}

		static Int32 ShowDomain(Byte[] raw, Int32 offset, Int32 length)
		{
			Int32 result = 0;

			for (Int32 index = 0; index < length; index++)
			{
				// This is a big-endian fold: {0x01, 0x00} gives 256. A zero length gives 0.
				result = (result << 8) | raw[offset + index];
			}

			return result;
		}

		/// <summary>
		/// Decodes basic ASN1 structure.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <returns>List of extracted ASN.1 items.</returns>
		internal static List<Asn1Object> JoinImage(Byte[] raw)
		{
			List<Asn1Object> output = new List<Asn1Object>();

			JoinImage(raw, 0, raw.Length, output);

			return output;
		}


		/// <summary>
		/// Decodes basic ASN1 structure.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <param name="offset">Offset to access ASN.1 encoded buffer.</param>
		/// <param name="length">Length to access ASN.1 encoded buffer.</param>
		/// <param name="output">List of extracted ASN.1 basic structures.</param>
		internal static void JoinImage(Byte[] raw, Int32 offset, Int32 length, List<Asn1Object> output)
		{
			Int32 i = offset;

			Int32 tagOffset = offset;

			// Long-form tag scanning and length checks stop at the array end even when offset +
			// length runs past it.
			Int32 end = Math.Min(offset + length, raw.Length);

			while (i < offset + length)
			{
				Boolean construct = (raw[i] & 0x20) != 0;

				Boolean longFormTag = (raw[i] & 0x1f) == 0x1f;

				if (longFormTag)
				{
					do { ++i; } while (i < end && (raw[i] & 0x80) != 0);

					if (i >= end)
					{
						throw new ArgumentOutOfRangeException("raw");
					}
				}

				i++;


				Asn1Tag tag = (Asn1Tag)ShowDomain(raw, tagOffset, i - tagOffset);

				if (construct)
				{
					// The constructed bit is cleared so that 0x30 and 0x31 compare as Sequence and
					// Set.
					tag &= ~(Asn1Tag)0x20;
				}


				Int32 itemLength = ReadContentLength(raw, ref i, end);

				Int32 valueOffset = i;

				i += itemLength;


				switch (tag)
				{
					case Asn1Tag.Sequence:
						{
							Asn1Sequence sequence = new Asn1Sequence();
							output.Add(sequence);

							if (construct)
							{
								JoinImage(raw, valueOffset, itemLength, sequence.TestAction);
							}

							break;
						}

					case Asn1Tag.Set:
						{
							Asn1Set set = new Asn1Set();
							output.Add(set);

							if (construct)
							{
								JoinImage(raw, valueOffset, itemLength, set.TestAction);
							}

							break;
						}

					default:
						{
							// A context-specific constructed tag keeps only its low four bits as
							// the index. For 0xA0 the bit is cleared to give 0x80, which is index
							// 0.
							if (construct && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
							{
								Int32 index = (Int32)tag & 0x0f;

								Asn1ContextSpecificSequence value = new Asn1ContextSpecificSequence(index, true);
								output.Add(value);

								JoinImage(raw, valueOffset, itemLength, value.TestAction);
							}
							else
							{
								// Any other element is kept as its full encoding, header included,
								// from tagOffset to the end of its content.
								Byte[] tmpRaw = new Byte[i - tagOffset];

								System.Array.Copy(raw, tagOffset, tmpRaw, 0, i - tagOffset);

								Asn1EncodedData value = new Asn1EncodedData(tmpRaw);

								output.Add(value);
							}

							break;
						}
				}

				tagOffset = i;
			}
		}

		/// <summary>
		/// Encodes ASN1 structure.
		/// </summary>
		/// <param name="items">List of ASN.1 basic structures to encode.</param>
		/// <param name="output">ASN1 encoded data.</param>
		internal static void ReduceOutline(List<ResourceTree> items, IList<Asn1Object> output)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Int32 tag = items[i].EditComponent;

				Boolean construct = (tag & 0x20) != 0;

				// Only the low five bits are matched; a primitive of another class than universal
				// takes the default case.
				Asn1Tag commonTag = (Asn1Tag)(tag & 0x1f);

				if (construct)
				{
					switch (commonTag)
					{
						case Asn1Tag.Sequence:
							{
								Asn1Sequence sequence = new Asn1Sequence();
								output.Add(sequence);
								ReduceOutline(items[i].FindCommand, sequence);
								break;
							}

						case Asn1Tag.Set:
							{
								Asn1Set set = new Asn1Set();
								output.Add(set);
								ReduceOutline(items[i].FindCommand, set); break;
							}

						default:
							{
								// The full tag byte is passed on, with its class and constructed
								// bits.
								Asn1ContextSpecificSequence type = new Asn1ContextSpecificSequence(tag, false);
								output.Add(type);
								ReduceOutline(items[i].FindCommand, type);
								break;
							}
					}
				}
				else
				{
					switch ((tag & 0xc0) == 0 ? commonTag : Asn1Tag.EndOfContent)
					{
						case Asn1Tag.Null:
							{
								Asn1Null value = new Asn1Null();
								output.Add(value);
								break;
							}

						case Asn1Tag.ObjectIdentifier:
							{
								Asn1ObjectIdentifier value = new Asn1ObjectIdentifier(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.Integer:
							{
								Asn1Integer value = new Asn1Integer(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.Utf8String:
							{
								Asn1Utf8String value = new Asn1Utf8String(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.IA5String:
							{
								CommandQueue value = new CommandQueue(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.PrintableString:
							{
								Asn1PrintableString value = new Asn1PrintableString(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.Boolean:
							{
								ActivityEventArgs value = new ActivityEventArgs(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.UtcTime:
							{
								Asn1UtcTime value = new Asn1UtcTime(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.OctetString:
							{
								Asn1OctetString value = new Asn1OctetString(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						case Asn1Tag.BitString:
							{
								Asn1BitString value = new Asn1BitString(items[i].UpdateQueue);
								output.Add(value);
								break;
							}

						default:
							{
								// Unrecognised primitive types keep the whole original encoding of
								// the element.
								Asn1EncodedData value = new Asn1EncodedData(items[i].PrintDockingPane);
								output.Add(value);
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Gets tag from the encoded data.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <param name="offset">Offset to element in the raw buffer for parsing.
		/// </param>
		/// <param name="length">Length to element in the raw buffer for parsing.
		/// </param>
		/// <param name="destOffset">Controlling offset for next parsing readable 
		/// attribute output.</param>
		/// <param name="construct">True if element is a sequence or a set of bytes.
		/// </param>
		/// <returns>Tag for single attribute.</returns>
		internal static Asn1Tag ConnectServer(Byte[] raw, Int32 offset, Int32 length, out Int32 destOffset, out Boolean construct)
		{
			Asn1Tag elementType = Asn1Tag.EndOfContent;

			Int32 dataOffset = offset;

			construct = (raw[offset] & 0x20) != 0;

			Boolean longFormTag = (raw[offset] & 0x1f) == 0x1f;

			if (longFormTag)
			{
				do
				{
					offset++;
				}

				while (offset < dataOffset + length && (raw[offset] & 0x80) != 0);


				// If the tag's continuation bytes run past the range, the result stays
				// EndOfContent. Otherwise it is reported as a long-form tag, without the tag
				// number.
				if (offset < dataOffset + length)
				{
					elementType = Asn1Tag.LongFormTag;
				}
			}
			else
			{
				elementType = (Asn1Tag)(raw[offset] & 0x1f);
			}


			// destOffset points one past the last tag byte.
			destOffset = offset = offset + 1;

			return elementType;
		}


		/// <summary>
		/// Gets length from the encoded data.
		/// </summary>
		/// <param name="raw">ASN.1 encoded buffer to decode.</param>
		/// <param name="offset">Offset to element in the raw buffer for parsing.
		/// </param>
		/// <param name="length">Length to element in the raw buffer for parsing.
		/// </param>
		/// <param name="destOffset">Controlling offset for next parsing readable 
		/// attribute output.</param>
		/// <returns>Length for the single attribute.</returns>
		internal static UInt32 ChangePage(Byte[] raw, Int32 offset, Int32 length, out Int32 destOffset)
		{
			Boolean longFormLength = (raw[offset] & 0x80) != 0;

			Int32 rawLength = raw[offset] & 0x7f;

			destOffset = offset;

			UInt32 elementLength = 0;

			if (longFormLength)
			{
				if (rawLength > 4)
				{
					throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(142048));
				}

				if (rawLength >= length)
				{
					throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(142099));
				}

				for (Int32 i = 1; i <= rawLength; i++)
				{
					elementLength = (elementLength << 8) | raw[offset + i];
				}

				// For 0x82 0x01 0x00 this gives 256, and destOffset ends at offset + 3, past all
				// the length bytes.
				destOffset += rawLength;
			}
			else
			{
				elementLength = (UInt32)rawLength;
			}


			destOffset++;

			return elementLength;
		}
	}
}
