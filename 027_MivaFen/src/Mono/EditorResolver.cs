using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	/// <summary>
	/// Subtable that replaces one covered glyph with a sequence of glyphs; each coverage index
	/// selects one entry of the sequence array.
	/// </summary>
	internal class EditorResolver : TeltanexToken
	{
		/// <summary>
		/// Format identifier of the subtable.
		/// </summary>
		private ushort urlInstance;

		/// <summary>
		/// Offset to Coverage table - from beginning of Substitution table
		/// </summary>
		private ushort containerInitialized;

		/// <summary>
		/// Coverage table.
		/// </summary>
		private ComponentQueue optionsPosition;

		/// <summary>
		/// Substitute glyph sequences, one for each coverage index.
		/// </summary>
		private ushort[][] namesCount;

		/// <summary>
		/// Creates instance of EditorResolver class.
		/// </summary>
		public EditorResolver()
			: base()
		{ }

		/// <summary>
		/// Format identifier of the subtable.
		/// </summary>
		internal ushort ReduceQueue
		{
			get { return this.urlInstance; }
			set { this.urlInstance = value; }
		}

		/// <summary>
		/// Offset to Coverage table - from beginning of Substitution table
		/// </summary>
		internal ushort ClearSolution
		{
			get { return this.containerInitialized; }
			set { this.containerInitialized = value; }
		}

		internal ComponentQueue UncheckBitmap
		{
			get { return this.optionsPosition; }
			set { this.optionsPosition = value; }
		}
		internal ushort[][] AttachLine
		{
			get { return namesCount; }
			set { namesCount = value; }
		}

		internal override bool GenerateStore(int syncObjectHandle)
		{
			// A coverage index of -1 means the glyph is not covered; any other index counts as
			// covered even if no sequence exists for it.
			return this.optionsPosition.DisposeGroup(syncObjectHandle) == -1 ? false : true;
		}

		/// <summary>
		/// Reads the substitution subtable data. If the table is not valid IsValid property returns false.
		/// </summary>
		/// <param name="stream">The stream that holds the OpenType font data.</param>
		/// <returns>An instance of EditorResolver.</returns>
		internal static EditorResolver AllocateMenu(Stream stream)
		{
			// Creates and reads the substitution subtable data.

			long startPosition = stream.Position; // the position of the current substitution subtable.

			EditorResolver substitutionSubtableFormat2 = new EditorResolver();

			substitutionSubtableFormat2.urlInstance = OtfTable.JoinImage(stream, ref substitutionSubtableFormat2.isValid);

			substitutionSubtableFormat2.containerInitialized = OtfTable.JoinImage(stream, ref substitutionSubtableFormat2.isValid);

			ushort substituteGlyphCount = OtfTable.JoinImage(stream, ref substitutionSubtableFormat2.isValid);

			// Sequence offsets are relative to the subtable start, so all of them are read before
			// the stream is moved away from the header.
			ushort[] substituteGlyphOffsets = new ushort[(int)substituteGlyphCount];

			OtfTable.RegisterBitmap(stream, substituteGlyphOffsets, ref substitutionSubtableFormat2.isValid);

			// A zero coverage offset leaves the coverage table null, and substitution then returns
			// the input unchanged.
			if (substitutionSubtableFormat2.containerInitialized > 0)
			{
				// The offset to the table is not null (0). Seeks the stream position to the beginning of the CoverageTable data.
				long offset = stream.Seek(startPosition + substitutionSubtableFormat2.containerInitialized, SeekOrigin.Begin);

				substitutionSubtableFormat2.optionsPosition = MivaFen.Mono.ComponentQueue.AllocateMenu(stream);
			}

			substitutionSubtableFormat2.namesCount = new ushort[(int)substituteGlyphCount][];

			ushort glyphCount;

			for (int i = 0; i < substituteGlyphCount; i++)
			{
				// The offsets are read as unsigned 16-bit values, so each sequence lies within
				// 65535 bytes of the subtable start.
				long offset = stream.Seek(startPosition + substituteGlyphOffsets[i], SeekOrigin.Begin);

				glyphCount = OtfTable.JoinImage(stream, ref substitutionSubtableFormat2.isValid);

				// A glyph count of zero gives an empty sequence, so the covered glyph is removed
				// from the output.
				substitutionSubtableFormat2.namesCount[i] = new ushort[(int)glyphCount];

				OtfTable.RegisterBitmap(stream, substitutionSubtableFormat2.namesCount[i], ref substitutionSubtableFormat2.isValid);
			}
			return substitutionSubtableFormat2;
		}


		/// <summary>
		/// Gets the substitute glyphs array
		/// </summary>
		/// <param name="syncObjectHandle">original glyphs</param>
		/// <returns>the glyphs with their substitutes where current substitution applies, the original glyphs if there is no coverage table</returns>
		internal override ushort[] OpenControl( params ushort[] syncObjectHandle)
		{
			System.Collections.Generic.List<ushort> gl = new System.Collections.Generic.List<ushort>(syncObjectHandle.Length);

			if (this.optionsPosition != null)
			{
				for (int i = 0; i < syncObjectHandle.Length; i++)
				{
					int ndx = this.optionsPosition.DisposeGroup(syncObjectHandle[i]);

					// The index is checked against the sequence array as well, because coverage
					// can report more glyphs than the subtable has sequences.
					if (ndx >= 0 && ndx < this.namesCount.Length)
					{
						// One input glyph can expand to several, so the result may be longer than
						// the input; for example, input [5, 9] with 5 covered and mapped to [7, 8]
						// gives [7, 8, 9].
						gl.AddRange(this.namesCount[ndx]);
					}
					else
					{
						gl.Add(syncObjectHandle[i]);
					}

				}

				syncObjectHandle = gl.ToArray();
			}
			return syncObjectHandle;
		}
		public override string ToString()
		{
			return ClientSettings.CloneDirectory(130734);
		}
	}
}
