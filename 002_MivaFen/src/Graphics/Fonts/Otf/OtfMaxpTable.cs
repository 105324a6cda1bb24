namespace MivaFen.Graphics.Fonts.Otf {

	/// <summary>
	/// http://www.microsoft.com/typography/otspec/maxp.htm
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfMaxpTable : OtfTable {

		uint version;
		ushort numGlyphs;

		internal OtfMaxpTable() {
			tag = 0x6D617870;
		}

		internal uint Version {
			get { return this.version; }
			set { this.version = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ushort NumGlyphs {
			get { return this.numGlyphs; }
			set { this.numGlyphs = value; }
		}


		/// <summary>
		/// Reads only the version and the glyph count; the remaining maxp fields are skipped.
		/// </summary>
		internal static OtfMaxpTable Read(System.IO.Stream stream, uint tableLength) {

			long pos = stream.Position;

			OtfMaxpTable result = new OtfMaxpTable();

			if (tableLength > 0)
				result.IsValid = (pos + tableLength) <= stream.Length;

			// The version is a 32-bit value and must be read before numGlyphs to keep the stream
			// aligned.
			result.version = OtfTable.ReadUInt32(stream, ref result.isValid);

			result.numGlyphs = OtfTable.ReadUInt16(stream, ref result.isValid);

			return result;
		}
	}
}
