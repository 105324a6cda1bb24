/*
 * Maps glyph indices to decoded drawing streams that are looked up by name in a char-procedures
 * dictionary. It starts with a default matrix and a unit bounding box until these are set.
 * ExtractStore must run before PublishOptions can return anything, and it keys each stream by the
 * position of its name in filterEnabled. Glyph outlines and name lookups are not produced here:
 * DisableActivity returns null and TestConnection returns -1.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	class ComponentType : MethodInfo
	{
		Dictionary<int, PdfStream> charProcedures;

		internal ComponentType()
		{
			valuesInstance = TeltanexInfo.sessionLength;
			fontMatrix = new PdfMatrix();
			fontBoundingBox = new double[] { 0, 0, 1, 1 };
			charProcedures = new Dictionary<int, PdfStream>();
			// One slot that stays null here; CleanResource exposes the array as it is.
			encodingRecords = new OtfEncodingRecordTable[1];
		}


		private PdfMatrix fontMatrix;
		internal PdfMatrix SaveDrive { get { return fontMatrix; } set { fontMatrix = value; } }

		private double[] fontBoundingBox;
		internal double[] TestResource { get { return fontBoundingBox; } set { fontBoundingBox = value; } }


		private OtfEncodingRecordTable[] encodingRecords;
		internal override OtfEncodingRecordTable[] CleanResource { get { return encodingRecords; } }

		internal PdfStream PublishOptions(int glyphIndex)
		{
			// Returns null when no stream was stored for the index, which includes every index
			// before ExtractStore runs.
			PdfStream charProcedure = null;
			if (charProcedures.ContainsKey(glyphIndex))
			{
				charProcedure = charProcedures[glyphIndex];
			}
			return charProcedure;
		}

		internal override int JoinNetwork(int glyphIndex)
		{
			// Index 0xF000 is folded to 0, so both share one entry; for example, 0xF005 passes
			// through unchanged.
			if (glyphIndex == 0xF000)
			{
				glyphIndex = 0;
			}
			return glyphIndex;
		}

		protected override GlyphDefinition DisableActivity(int glyphIndex, double fontSize, Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int TestConnection(string glyphName)
		{
			return -1;
		}


		internal void ExtractStore(PdfCosDictionary charProcsDictionary)
		{
			for (int i = 0; i < filterEnabled.Length; i++)
			{
				if (filterEnabled[i] != null)
				{
					// A name such as "a" is looked up as "/a"; entries that are not streams are
					// skipped.
					PdfCosStream charProcStream = charProcsDictionary["/" + filterEnabled[i]] as PdfCosStream;
					if (charProcStream != null)
					{
						charProcedures[i] = charProcStream.DecodedStream;
					}
				}
			}
		}
	}
}
