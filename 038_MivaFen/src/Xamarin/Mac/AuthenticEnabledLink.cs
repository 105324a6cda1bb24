/*
 * Extracts the font's family, full and PostScript names from the naming table. Read first takes
 * the header and every name record in sequence. It then seeks to each record's string, decodes
 * only name IDs 1, 4 and 6, and keeps the first string seen for each ID. The fallback methods
 * compare against the marker value that the constructor stores in all three name fields, so a name
 * Read never found counts as missing.
 */
namespace MivaFen.Xamarin.Mac {
	class OtfNameTable : MivaFen.Graphics.Fonts.Otf.OtfTable {
		string familyName;
		string postScriptName;
		string fullName;

		ushort format;
		ushort count;
		ushort storageOffset;
		OtfNameRecord[] nameRecords;

		internal OtfNameTable() {

			tag = 0x6E616D65;

			this.fullName = FileCollection.DetachQueue(0x037B);
			this.familyName = FileCollection.DetachQueue(0x037B);
			this.postScriptName = FileCollection.DetachQueue(0x037B);
		}

		internal string FamilyName {
			get { return this.familyName; }
			set { this.familyName = value; }
		}

		internal string PostScriptName {
			get { return this.postScriptName; }
			set { this.postScriptName = value; }
		}

		internal string FullName {
			get { return this.fullName; }
			set { this.fullName = value; }
		}

		internal ushort Format {
			get { return this.format; }
			set { this.format = value; }
		}

		internal ushort Count {
			get { return this.count; }
			set { this.count = value; }
		}

		internal ushort StorageOffset {
			get { return this.storageOffset; }
			set { this.storageOffset = value; }
		}

		internal OtfNameRecord[] NameRecords {
			get { return this.nameRecords; }
			set { this.nameRecords = value; }
		}

		/// <summary>
		/// Prefers the PostScript name, then the family name, then the full name. The full name is
		/// returned even when it still holds the marker.
		/// </summary>
		internal string GetPostScriptNameOrFallback() {

			string result = this.postScriptName;

			if (result == FileCollection.DetachQueue(0x037B))
				result = this.familyName;

			if (result == FileCollection.DetachQueue(0x037B))
				result = this.fullName;

			return result;
		}

		/// <summary>
		/// Follows the same chain as the PostScript variant, but starts from the family name.
		/// </summary>
		internal string GetFamilyNameOrFallback() {

			string result = this.familyName;

			if (result == FileCollection.DetachQueue(0x037B))
				result = this.postScriptName;

			if (result == FileCollection.DetachQueue(0x037B))
				result = this.fullName;

			return result;
		}

		internal static OtfNameTable Read(System.IO.Stream stream, uint tableLength) {

			long pos = stream.Position;

			OtfNameTable result = new OtfNameTable();

			if (tableLength > 0)
				result.IsValid = (pos + tableLength) <= stream.Length;

			result.format = OtfTable.BuildStream(stream, ref result.isValid);
			result.count = OtfTable.BuildStream(stream, ref result.isValid);
			result.storageOffset = OtfTable.BuildStream(stream, ref result.isValid);

			// The records are read back to back right after the header, each with a record length
			// of 0 so it skips its own bounds check. All of them must be read before the loop
			// below starts seeking, because each seek moves the shared stream.
			result.nameRecords = new OtfNameRecord[result.count];

			for (int i = 0; i < result.count; i++) {

				result.nameRecords[i] = OtfNameRecord.Read(stream, 0);

			}

			System.Collections.Generic.Dictionary<int, string> map = new System.Collections.Generic.Dictionary<int, string>();

			for (int i = 0; i < result.count; i++) {
				int nPlatformID = result.nameRecords[i].PlatformId;
				int nNameID = result.nameRecords[i].NameId;
				int nLength = result.nameRecords[i].StringLength;
				int nOffset = result.nameRecords[i].StringOffset;

				// String offsets count from the storage area, which starts storageOffset bytes
				// past the table start. For example, a table at 1000 with storageOffset 54 and
				// string offset 12 gives byte 1066.
				long position = stream.Seek(pos + result.storageOffset + nOffset, System.IO.SeekOrigin.Begin);

				byte[] buffer = new byte[nLength];
				int read = stream.Read(buffer, 0, nLength);

				// The seek and read above run for every record; only IDs 1, 4 and 6 go on to be
				// decoded.
				switch (nNameID) {
					case 1:
					case 4:
					case 6:
						break;
					default:
						continue;
				}

				string value;

				// Platforms 0 and 3 with an even byte count are decoded as big-endian UTF-16;
				// every other case goes to EnableMemory.
				if (nPlatformID == 0 || nPlatformID == 3) {
					if (nLength % 2 == 0)
						value = System.Text.Encoding.BigEndianUnicode.GetString(buffer, 0, buffer.Length);
					else
						value = MivaFen.Xamarin.Mac.MenuResolver.CheckDatabase.EnableMemory(buffer, 0, buffer.Length);
				}
				else
					value = MivaFen.Xamarin.Mac.MenuResolver.CheckDatabase.EnableMemory(buffer, 0, buffer.Length);

				// The first string for an ID wins and later duplicates are dropped. Once all three
				// IDs are found, the loop stops early.
				if (!map.ContainsKey(nNameID))
					map[nNameID] = value;

				if (map.Count == 3)
					break;
			}

			// A name absent from the table keeps the constructor's marker value. A name that is
			// found has every occurrence of the DetachQueue(0x01F076) string removed.
			if (map.ContainsKey(1))
				result.familyName = map[1].Replace(FileCollection.DetachQueue(0x01F076), "");

			if (map.ContainsKey(6))
				result.postScriptName = map[6].Replace(FileCollection.DetachQueue(0x01F076), "");

			if (map.ContainsKey(4))
				result.fullName = map[4].Replace(FileCollection.DetachQueue(0x01F076), "");

			return result;
		}
	}

	class OtfNameRecord : MivaFen.Graphics.Fonts.Otf.OtfTable {

		ushort platformId;
		ushort encodingId;
		ushort languageId;
		ushort nameId;
		ushort stringLength;
		ushort stringOffset;

		internal OtfNameRecord() {
		}

		internal ushort PlatformId {
			get { return this.platformId; }
			set { this.platformId = value; }
		}

		internal ushort EncodingId {
			get { return this.encodingId; }
			set { this.encodingId = value; }
		}

		internal ushort LanguageId {
			get { return this.languageId; }
			set { this.languageId = value; }
		}

		internal ushort NameId {
			get { return this.nameId; }
			set { this.nameId = value; }
		}

		internal ushort StringLength {
			get { return this.stringLength; }
			set { this.stringLength = value; }
		}

		internal ushort StringOffset {
			get { return this.stringOffset; }
			set { this.stringOffset = value; }
		}

		/// <summary>
		/// Reads six unsigned 16-bit fields in their stored order. A positive recordLength adds a
		/// bounds check measured from the current position.
		/// </summary>
		internal static OtfNameRecord Read(System.IO.Stream stream, int recordLength) {

			long pos = stream.Position;

			OtfNameRecord result = new OtfNameRecord();

			if (recordLength > 0)
				result.IsValid = (pos + recordLength) <= stream.Length;

			result.platformId = OtfTable.BuildStream(stream, ref result.isValid);
			result.encodingId = OtfTable.BuildStream(stream, ref result.isValid);
			result.languageId = OtfTable.BuildStream(stream, ref result.isValid);
			result.nameId = OtfTable.BuildStream(stream, ref result.isValid);
			result.stringLength = OtfTable.BuildStream(stream, ref result.isValid);
			result.stringOffset = OtfTable.BuildStream(stream, ref result.isValid);

			return result;
		}
	}
}
