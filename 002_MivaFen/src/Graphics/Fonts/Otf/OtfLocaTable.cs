namespace MivaFen.Graphics.Fonts.Otf {

	/// <summary>
	/// http://developer.apple.com/fonts/TTRefMan/RM06/Chap6loca.html
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfLocaTable : OtfTable {

		uint[] offsets;

		internal OtfLocaTable() {
			tag = 0x6C6F6361;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public uint[] Offsets {
			get { return this.offsets; }
			set { this.offsets = value; }
		}

		/// <summary>
		/// Builds numGlyphs + 1 offsets so the last entry marks the end of the final glyph.
		/// </summary>
		internal static OtfLocaTable Read(System.IO.Stream stream, uint tableLength, int indexToLocFormat, int numGlyphs) {

			long pos = stream.Position;

			OtfLocaTable result = new OtfLocaTable();

			if (tableLength > 0)
				result.IsValid = (pos + tableLength) <= stream.Length;

			result.offsets = new uint[numGlyphs + 1];

			switch (indexToLocFormat) {
				case 0: {

						// Reads no more short offsets than the table holds, so entries past a
						// short table stay zero.
						ushort[] array = new ushort[System.Math.Min(result.offsets.Length, tableLength / 2)];

						OtfTable.ReadUInt16Array(stream, array, ref result.isValid);

						for (int i = 0; i < array.Length; i++) {
							// Short offsets store half the real byte offset; a stored 0x20 means
							// byte 0x40.
							result.offsets[i] = (uint)(array[i] * 2);
						}

						break;
					}
				case 0x1:
				// Format 1 uses 32-bit offsets.
				case 0x100: {

						bool isValid = result.isValid;

						OtfTable.ReadUInt32Array(stream, result.offsets, ref result.isValid);

						// A long-format read that fails keeps the table valid if it was valid
						// before.
						if (isValid && !result.isValid)
							result.isValid = true;

						break;
					}
			}

			return result;
		}
	}
}
