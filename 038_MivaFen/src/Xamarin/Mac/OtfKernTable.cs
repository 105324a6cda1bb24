/*
 * Holds kerning adjustments for glyph pairs, keyed by one int that packs the left glyph into the
 * high 16 bits and the right glyph into the low 16. Read fills the dictionary from a format 0 pair
 * list and rescales each value to 1000 units per em. GetKerning looks pairs up with the same
 * packing.
 */
namespace MivaFen.Xamarin.Mac {
	class OtfKernTable : MivaFen.Graphics.Fonts.Otf.OtfTable {
		ushort version;
		ushort length;
		ushort coverage;

		System.Collections.Generic.Dictionary<int, short> kerningPairs;

		internal OtfKernTable() {
			this.kerningPairs = new System.Collections.Generic.Dictionary<int, short>();
		}

		internal ushort Coverage {
			get { return this.coverage; }
		}

		internal bool IsHorizontal {
			get { return (this.coverage & 0x0001) == 0x0001; }
		}

		internal bool HasMinimumValues {
			get { return (this.coverage & 0x0002) == 0x0002; }
		}

		internal bool IsCrossStream {
			get { return (this.coverage & 0x0004) == 0x0004; }
		}

		internal bool IsOverride {
			get { return (this.coverage & 0x0008) == 0x0008; }
		}

		internal bool IsVertical {
			get { return false; }
		}

		internal bool HasVariation {
			get { return false; }
		}

		/// <summary>
		/// Format is the high byte of coverage; the flag properties test its low bits.
		/// </summary>
		internal byte Format {
			get { return (byte)(this.coverage >> 8); }
		}

		internal System.Collections.Generic.Dictionary<int, short> KerningPairs {
			get { return this.kerningPairs; }
			set { this.kerningPairs = value; }
		}

		internal short GetKerning(int leftGlyph, int rightGlyph) {
			int k = (leftGlyph << 16) | (rightGlyph & 0xFFFF);
			// A pair with no entry counts as a zero adjustment.
			if (this.kerningPairs.ContainsKey(k))
				return this.kerningPairs[k];
			else
				return 0;
		}

		internal static OtfKernTable Read(System.IO.Stream stream, uint tableLength, ushort unitsPerEm) {

			long pos = stream.Position;

			OtfKernTable result = new OtfKernTable();

			if (tableLength > 0)
				result.IsValid = (pos + tableLength) <= stream.Length;

			result.version = OtfTable.BuildStream(stream, ref result.isValid);
			result.length = OtfTable.BuildStream(stream, ref result.isValid);
			result.coverage = OtfTable.BuildStream(stream, ref result.isValid);

			if (result.Format == 0) {

				// The bound is the stored length less 14 header bytes, divided by 6 bytes per
				// pair, so length 614 allows 100 pairs. A length of 8 gives -1, which the ushort
				// cast turns into 65535.
				ushort nMaxPairCount = (ushort)((result.length - 0x06 - 0x08) / 6);

				ushort nPairCount = OtfTable.BuildStream(stream, ref result.isValid);

				if (nPairCount > nMaxPairCount)
					nPairCount = nMaxPairCount;

				stream.Seek(0x06, System.IO.SeekOrigin.Current);

				for (int i = 0; i < nPairCount; i++) {
					ushort nLeft = OtfTable.BuildStream(stream, ref result.isValid);
					ushort nRight = OtfTable.BuildStream(stream, ref result.isValid);
					short value = OtfTable.UncheckBuilder(stream, ref result.isValid);
					// Rounds by adding 0.5 and then truncating. At 2048 units per em, 205 becomes
					// 100 and -102 becomes -49.
					value = (short)((value * 1000.0 / unitsPerEm) + 0.5);
					// A repeated pair overwrites the earlier value. Using + here matches the | in
					// GetKerning, because nRight never exceeds 0xFFFF.
					result.KerningPairs[(nLeft << 16) + nRight] = value;
				}
			}

			return result;
		}
	}
}
