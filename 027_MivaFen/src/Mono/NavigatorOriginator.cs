/*
 * Parses ASN.1 tag-length-value bytes into trees of Asn1Object, either in one pass (FindCommand)
 * or in two. In the two-pass route, CloseConnection first splits the bytes into ActivityConverter
 * nodes, each holding the packed tag, the header size and a copy of the element. ProcessDrive then
 * turns those nodes into typed objects, so it must be given CloseConnection's output. Both parsers
 * use the private helpers CheckIndex, ReadContentLength and FindBuilder for bounds checks, length
 * decoding and big-endian packing. DisposeDomain and CheckTemplate read a single identifier or
 * length field at a given offset.
 */
namespace MivaFen.Mono
{
	/// <summary>
	/// Plain holder pairing a name, a description and a string array with an ActivityEventArgs.
	/// Each property reads or replaces its field directly, and the array is kept by reference, not
	/// copied.
	/// </summary>
	internal class DirectoryService
	{
		private string name;
		private string description;
		private string[] values;
		private ActivityEventArgs eventArgs;
		internal DirectoryService(string name, string description, string[] values)
		{
			this.name = name;
			this.description = description;
			this.values = values;
		}
		internal string DisposeDomain
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		internal string CheckTemplate
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		internal  string[] CloneView
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}
		internal ActivityEventArgs NavigateImage
		{
			get
			{
				return eventArgs;
			}
			set
			{
				eventArgs = value;
			}
		}
	}
	/// <summary>
	/// Holds object identifier values as dotted-decimal strings. Because they are const, each value
	/// is copied into every assembly that references it at compile time.
	/// </summary>
	internal class QueueConverter
	{
		internal const string rootPath = "1.2.840.113549.1.7.1";//data object
		internal const string captionCollection = "1.2.840.113549.1.7.2";//? sign data object
		internal const string addressHeader = "1.2.840.113549.1.7.3";//envelopedData objectidentifier
		internal const string lockHandle = "1.3.14.3.2.26";//SHA-1 objectidentifier
		internal const string nextWrapper = "2.16.840.1.101.3.4.2.1";//SHA-256 objectidentifier
		internal const string queryHandle = "2.16.840.1.101.3.4.2.2";//SHA-384 objectidentifier
		internal const string messageMap = "2.16.840.1.101.3.4.2.3";//SHA-512 objectidentifier
		internal const string lineInitialized = "1.3.36.3.2.1";//RIPEMD-160 objectidentifier
		internal const string currentName = "2.16.840.1.101.3.4.1.2";//AES-128-CBC objectidentifier
		internal const string addressInstance = "1.2.840.113549.1.9.3";//Content-Type objectidentifier
		internal const string nodeID = "1.2.840.113549.1.9.4";//Message-Digest
		internal const string lockAvailable = "1.2.840.113549.1.9.16.2.47";//SigningCertificateV2
		internal const string filterAvailable = "1.2.840.113549.1.9.16.2.14";//signature-timestamp-token
		internal const string timerCount = "1.2.840.113549.1.9.16.2.15";//Signature Policy Identifier
		internal const string colorSet = "1.3.6.1.5.5.7.1.1";//Authority Information Access
		internal const string generatorDisposed = "2.5.29.31";//CRL Distribution Points
		internal const string keywordsToken = "1.2.840.113583.1.1.8";//Adobe Revocation Info Archival Attribute objectidentifier 
		internal const string queryList = "2.5.29.35";//Authority Key Identifier
		internal const string urlInitialized = "2.5.29.14";//Subject Key Identifier
	}
	/// <summary>
	/// ASN.1 BOOLEAN whose encoded bytes are built once in the constructor and stored in
	/// derEncoded. The encoding is always three bytes: the tag, length 1, and 0xFF or 0x00.
	/// </summary>
	internal class QueueSerializer : MivaFen.DigitalSignatures.Asn1.Asn1Object
	{
		private bool value;
		internal QueueSerializer(bool value)
		{
			tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
			this.value = value;
			derEncoded = new byte[] { (byte)tag, 0x01, (byte)(value ? 0xFF : 0x00) };
			isObjectEncoded = true;
		}
		/// <summary>
		/// Only a first content byte of exactly 0xFF reads as true; any other value, such as 0x01,
		/// gives false. The stored encoding is rebuilt in canonical form rather than kept from the
		/// input, and an empty array throws on data[0].
		/// </summary>
		internal QueueSerializer(byte[] data)
		{
			tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
			this.value = (data[0] == 0xFF);
			derEncoded = new byte[] { (byte)tag, 0x01, (byte)(this.value ? 0xFF : 0x00) };
			isObjectEncoded = true;
		}
		public bool CloneView
		{
			get
			{
				return value;
			}
		}
		/// <summary>
		/// Returns 3, the size of the three-byte encoding both constructors build.
		/// </summary>
		internal override int ProcessDrive()
		{
			return 3;
		}
		public override string ToString()
		{
			return value.ToString();
		}
	}
	/// <summary>
	/// One element parsed by CloseConnection. data is a copy of the whole element (identifier,
	/// length and content), offset is where the content starts inside it, length is the content
	/// size, and tag is the identifier bytes packed into an integer.
	/// </summary>
	internal class ActivityConverter
	{
		private int length;
		private int offset;
		private int tag;
		private byte[] data;
		private System.Collections.Generic.List<ActivityConverter> children;
		internal ActivityConverter(int tag, int length, int offset, byte[] data)
		{
			this.tag = tag;
			this.length = length;
			this.offset = offset;
			this.data = data;
			children = new System.Collections.Generic.List<ActivityConverter>();
		}
		internal int CheckTemplate
		{
			get
			{
				return tag;
			}
		}
		internal byte[] CloneView
		{
			get
			{
				return data;
			}
		} 
		/// <summary>
		/// Copies the content out of data on every call, so callers get a fresh array. Example: for
		/// element bytes 02 01 05 with offset 2 and length 1, it returns the single byte 05.
		/// </summary>
		internal byte[] NavigateImage
		{
			get
			{
				byte[] content = new byte[length];
				System.Array.Copy(data, offset, content, 0, length);
				return content;
			}
		}

		/// <summary>
		/// CloseConnection fills this only for constructed elements parsed above the depth limit;
		/// in every other case it stays empty.
		/// </summary>
		internal System.Collections.Generic.List<ActivityConverter> SearchBitmap
		{
			get
			{
				return children;
			}
		}
	}
	internal class EditorTree
	{
		/// <summary>
		/// Returns the top-level elements of data. maxDepth bounds how many levels are parsed: 0
		/// gives an empty list, and 1 gives top-level nodes whose children stay empty.
		/// </summary>
		internal static System.Collections.Generic.List<ActivityConverter> CloseConnection(byte[] data, int maxDepth)
		{
			System.Collections.Generic.List<ActivityConverter> list = new System.Collections.Generic.List<ActivityConverter>();
			CloseConnection(data, list, 0, maxDepth);
			return list;
		}
		/// <summary>
		/// Each call handles one nesting level, walking the concatenated elements in data until its
		/// end.
		/// </summary>
		private static void CloseConnection(byte[] data, System.Collections.Generic.List<ActivityConverter> nodes, int depth, int maxDepth)
		{
			if (depth >= maxDepth)
			{
				return;
			}
			int position = 0;
			int start = 0;
			while (position < data.Length)
			{
				// Bit 0x20 of the first identifier byte marks a constructed element. If the low
				// five bits are all set, the tag number continues in the following bytes, each
				// with bit 0x80 set except the last.
				bool constructed = (data[position] & 0x20) != 0;
				if ((data[position] & 0x1f) == 0x1f)
				{
					while ((data[CheckIndex(++position, data.Length)] & 0x80) != 0) ;
				}
				position++;
				// tag packs all identifier bytes big-endian, class and constructed bits included:
				// 0x30 for a SEQUENCE, or 0x9F21 for identifier bytes 9F 21. A zero tag ends this
				// level, and the remaining bytes at this level are ignored.
				int tag = FindBuilder(data, start, position - start);
				if (tag == 0)
				{
					return;
				}
				int contentLength = ReadContentLength(data, ref position, data.Length);
				position += contentLength;
				// Example for 30 03 02 01 05: the identifier is at 0 and length 3 is read at 1, so
				// position becomes 5. nodeData is all five bytes, and the header offset is 5 - 3 -
				// 0 = 2. Recursion then parses 02 01 05 as one INTEGER node.
				byte[] nodeData = new byte[position - start];
				System.Array.Copy(data, start, nodeData, 0, position - start);
				ActivityConverter node = new ActivityConverter(tag, contentLength, position - contentLength - start, nodeData);
				nodes.Add(node);
				if (constructed)
				{
					CloseConnection(node.NavigateImage, node.SearchBitmap, depth + 1, maxDepth);
				}
				start = position;
			}
		}
		/// <summary>
		/// Turns a read at or past end into ArgumentOutOfRangeException instead of an index error.
		/// </summary>
		private static int CheckIndex(int index, int end)
		{
			if (index < 0 || index >= end)
			{
				throw new System.ArgumentOutOfRangeException("data");
			}
			return index;
		}
		/// <summary>
		/// Decodes a length field at position and moves position past it. Short form uses the byte
		/// itself, so 0x05 gives 5. Long form takes a byte count, at most four, from the low five
		/// bits and reads that many bytes big-endian, so 82 01 00 gives 256 and advances position
		/// by three. A negative result, or one longer than the bytes left before end, throws.
		/// </summary>
		private static int ReadContentLength(byte[] data, ref int position, int end)
		{
			CheckIndex(position, end);
			bool longForm = (data[position] & 0x80) != 0;
			int count = longForm ? (data[position] & 0x1f) : 0;
			if (count > 4 || count >= end - position)
			{
				throw new System.ArgumentOutOfRangeException("data");
			}
			int contentLength = longForm ? FindBuilder(data, position + 1, count) : data[position];
			position += count + 1;
			if (contentLength < 0 || contentLength > end - position)
			{
				throw new System.ArgumentOutOfRangeException("data");
			}
			return contentLength;
		}
		/// <summary>
		/// Packs count bytes starting at offset into an int, most significant byte first; a count
		/// of zero returns 0.
		/// </summary>
		private static int FindBuilder(byte[] data, int offset, int count)
		{
			int result = 0;
			for (int index = 0; index < count; index++)
			{
				result = (result << 8) | data[offset + index];
			}
			return result;
		}
		/// <summary>
		/// Builds Asn1Object trees straight from the bytes in a single pass, with no depth limit
		/// and no intermediate nodes.
		/// </summary>
		internal static System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> FindCommand(byte[] data)
		{
			System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> list = new System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object>();
			FindCommand(data, 0, data.Length, list);
			return list;
		}
		internal static void FindCommand(byte[] data, int offset, int length, System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> objects)
		{ 
			// Rejects a range that falls outside data before any byte is read.
			if (offset < 0 || length < 0 || length > data.Length - offset)
			{
				throw new System.ArgumentOutOfRangeException("length");
			}
			int position = offset, start = offset;
			int end = offset + length;
			while (position < end)
			{
				bool constructed = (data[position] & 0x20) != 0;
				if ((data[position] & 0x1f) == 0x1f)
				{
					while ((data[CheckIndex(++position, end)] & 0x80) != 0) ;
				}
				position++;
				MivaFen.DigitalSignatures.Asn1.Asn1Tag asn1Tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)FindBuilder(data, start, position - start);
				// The constructed flag is removed before matching, so SEQUENCE and SET match
				// whether or not they are constructed. A primitive one is added as an empty
				// container.
				if (constructed)
				{
					asn1Tag &= ~MivaFen.DigitalSignatures.Asn1.Asn1Tag.Constructed;
				}
				int contentLength = ReadContentLength(data, ref position, end);
				int contentStart = position;
				position += contentLength;

				switch (asn1Tag)
				{
					case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Sequence:
						MivaFen.DigitalSignatures.Asn1.Asn1Sequence sequence1 = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
						objects.Add(sequence1);
						if (constructed)
						{
							FindCommand(data, contentStart, contentLength, sequence1.ConnectDrive);
						}
						break;

					case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Set:
						MivaFen.DigitalSignatures.Asn1.Asn1Set set = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
						objects.Add(set);
						if (constructed)
						{
							FindCommand(data, contentStart, contentLength, set.ConnectDrive);
						}
						break;

					default:
						// A constructed element with bit 0x80 set becomes a container with its
						// content parsed as children. For example, A3 becomes 0x83, giving tag
						// number 0x83 & 0x0F = 3. Everything else, including zero tags, is kept as
						// the raw element bytes from identifier to content end.
						if (constructed && (((int)asn1Tag & 0x80) == 0x80))
						{
							MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence sequence = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence((int)asn1Tag & 0x0F, true);
							objects.Add(sequence);
							FindCommand(data, contentStart, contentLength, sequence.ConnectDrive);
						}
						else
						{
							byte[] encoded = new byte[position - start];
							System.Array.Copy(data, start, encoded, 0, position - start);
							MivaFen.DigitalSignatures.Asn1.Asn1EncodedData encodedData = new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(encoded);
							objects.Add(encodedData);
						}
						break;
				}
				start = position;
			}
		}
		/// <summary>
		/// Converts each node from CloseConnection into a typed Asn1Object and appends it to
		/// objects. It recurses into the children with the new container as the target list.
		/// Constructed nodes whose children were cut off by maxDepth become empty containers.
		/// </summary>
		internal static void ProcessDrive(System.Collections.Generic.List<ActivityConverter> nodes, System.Collections.Generic.IList<MivaFen.DigitalSignatures.Asn1.Asn1Object> objects)
		{
			for (int index = 0; index < nodes.Count; ++index)
			{
				int nodeTag = nodes[index].CheckTemplate;
				bool isConstructed = ((nodeTag & 0x20) != 0);
				// Only the constructed bit is cleared, so tags of other classes keep their class
				// bits and fall to the default case.
				MivaFen.DigitalSignatures.Asn1.Asn1Tag tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)(nodeTag & ~0x20);

				// Constructed elements other than SEQUENCE and SET keep the full packed tag and
				// pass false, whereas FindCommand passes the low four bits and true.
				if (isConstructed)
				{
					switch (tag)
					{
						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Sequence:
							MivaFen.DigitalSignatures.Asn1.Asn1Sequence sequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
							objects.Add(sequence);
							ProcessDrive(nodes[index].SearchBitmap, sequence);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Set:
							MivaFen.DigitalSignatures.Asn1.Asn1Set set1 = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
							objects.Add(set1);
							ProcessDrive(nodes[index].SearchBitmap, set1);
							break;

						default:
							MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence sequence1 = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(nodeTag, false);
							objects.Add(sequence1);
							ProcessDrive(nodes[index].SearchBitmap, sequence1);
							break;
					}
				}
				else
				{
					// Primitive types listed below receive only their content bytes. The default
					// case keeps the whole element, header included, through CloneView.
					switch (tag)
					{
						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Null:
							MivaFen.DigitalSignatures.Asn1.Asn1Null _null = new MivaFen.DigitalSignatures.Asn1.Asn1Null();
							objects.Add(_null);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.ObjectIdentifier:
							MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier objectIdentifier = new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(nodes[index].NavigateImage);
							objects.Add(objectIdentifier);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Integer:
							MivaFen.DigitalSignatures.Asn1.Asn1Integer integer = new MivaFen.DigitalSignatures.Asn1.Asn1Integer(nodes[index].NavigateImage);
							objects.Add(integer);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Utf8String:
							MivaFen.DigitalSignatures.Asn1.Asn1Utf8String utf8String = new MivaFen.DigitalSignatures.Asn1.Asn1Utf8String(nodes[index].NavigateImage);
							objects.Add(utf8String);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String:
							AssistantTable ia5String = new AssistantTable(nodes[index].NavigateImage);
							objects.Add(ia5String);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.PrintableString:
							MivaFen.DigitalSignatures.Asn1.Asn1PrintableString printableString = new MivaFen.DigitalSignatures.Asn1.Asn1PrintableString(nodes[index].NavigateImage);
							objects.Add(printableString);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean:
							QueueSerializer _boolean = new QueueSerializer(nodes[index].NavigateImage);
							objects.Add(_boolean);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.UtcTime:
							MivaFen.DigitalSignatures.Asn1.Asn1UtcTime utcTime = new MivaFen.DigitalSignatures.Asn1.Asn1UtcTime(nodes[index].NavigateImage);
							objects.Add(utcTime);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.OctetString:
							MivaFen.DigitalSignatures.Asn1.Asn1OctetString octetString = new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(nodes[index].NavigateImage);
							objects.Add(octetString);
							break;

						case MivaFen.DigitalSignatures.Asn1.Asn1Tag.BitString:
							MivaFen.DigitalSignatures.Asn1.Asn1BitString bitString = new MivaFen.DigitalSignatures.Asn1.Asn1BitString(nodes[index].NavigateImage);
							objects.Add(bitString);
							break;

						default:
							MivaFen.DigitalSignatures.Asn1.Asn1EncodedData encodedData = new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(nodes[index].CloneView);
							objects.Add(encodedData);
							break;
					}
				}
			}
		}
		/// <summary>
		/// Reads one identifier at offset and sets nextOffset just past it. A low-form tag returns
		/// only its low five bits, dropping the class and constructed bits: 0x30 returns the value
		/// 0x10. A high-form tag returns LongFormTag when its final byte lies within length bytes
		/// of offset, and EndOfContent otherwise; 1F 81 01 returns LongFormTag with nextOffset at
		/// offset + 3.
		/// </summary>
		internal static MivaFen.DigitalSignatures.Asn1.Asn1Tag DisposeDomain(byte[] data, int offset, int length, out int nextOffset, out bool isConstructed)
		{
			MivaFen.DigitalSignatures.Asn1.Asn1Tag tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.EndOfContent;
			int start = offset;
			isConstructed = (data[offset] & 0x20) != 0;
			if ((data[offset] & 0x1f) == 0x1f)
			{
				do
				{
					++offset;
				}
				while ((offset < (start + length)) && ((data[offset] & 0x80) != 0));

				if (offset < (start + length))
				{
					tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.LongFormTag;
				}
			}
			else
			{
				tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)(data[offset] & 0x1f);
			}
			nextOffset = ++offset;
			return tag;
		}
		/// <summary>
		/// Reads one length field at offset and sets nextOffset past it; length is the number of
		/// bytes available from offset. Short form returns the byte itself. Long form reads up to
		/// four bytes after it big-endian, so 81 C8 returns 200 with nextOffset at offset + 2.
		/// Unlike ReadContentLength, it does not check that the content fits.
		/// </summary>
		internal static uint CheckTemplate(byte[] data, int offset, int length, out int nextOffset)
		{
			bool hasLengthOctets = (data[offset] & 0x80) != 0;
			int count = data[offset] & 0x1f;
			nextOffset = offset;
			uint result = 0;
			if (hasLengthOctets)
			{
				if (count > 4)
				{
					throw new System.ArgumentOutOfRangeException(ResourceList.FindBuilder(448671));
				}
				// The first byte plus count length bytes must all lie within length.
				if (count >= length)
				{
					throw new System.ArgumentOutOfRangeException(ResourceList.FindBuilder(448722));
				}
				for (int index = 1; index <= count; index++) 
				{
					result = (result << 8) | data[offset + index];
				}
				nextOffset += count;
			}
			else
			{
				result = data[offset];
			}
			nextOffset += 1;
			return result;
		}
	}
}
