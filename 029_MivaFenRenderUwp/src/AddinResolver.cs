/*
 * Keeps decoded font streams, looked up by position from a font resource dictionary, together with
 * a font matrix and bounding box for callers. LoadFontFileObject must run before GetFontFileObject
 * can return anything. Glyph rendering and character-name lookup return no result here.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Uwp
{
	internal class AddinResolver : DatabaseSite
	{
		private Dictionary<int, PdfStream> fontFileObjects;
		private PdfMatrix fontMatrix;
		private double[] fontBBox;
		private OtfEncodingRecordTable[] symbolicMappingTables;

		internal AddinResolver()
		{
			namesLength = DriveInfo.firstNames;
			fontMatrix = new PdfMatrix();
			// The default box is the unit square, used until a caller assigns one.
			fontBBox = new double[] {0, 0, 1, 1};
			fontFileObjects = new Dictionary<int, PdfStream>();
			// One slot that stays null, since nothing here fills it.
			symbolicMappingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix FontMatrix
		{
			get { return fontMatrix; }
			set { fontMatrix = value; }
		}

		internal double[] FontBBox
		{
			get { return fontBBox; }
			set { fontBBox = value; }
		}

		internal override OtfEncodingRecordTable[] SymbolicMappingTables
		{
			get { return symbolicMappingTables; }
		}

		/// <summary>
		/// The key is a position in namesToken, not a glyph. An index that was never loaded gives
		/// null.
		/// </summary>
		internal PdfStream GetFontFileObject(int requestedGlyphIndex)
		{
			PdfStream fontFileObject = null;

			if (fontFileObjects.ContainsKey(requestedGlyphIndex))
				fontFileObject = fontFileObjects[requestedGlyphIndex];

			return fontFileObject;
		}

		internal override int ModifyGlyphIndex(int glyphIndex)
		{
			// Only 61440 is changed to 0; every other index is returned unchanged.
			if (glyphIndex == 61440)
			{
				glyphIndex = 0;
			}

			return glyphIndex;
		}

		protected override GlyphDefinition OnGetGlyphRenderDefinition(int glyphIndex, double presentWidth, ExtensibleGraphicPath glyphGraphicsPath)
		{
			return null;
		}

		internal override int GetCodePoint(string characterName)
		{
			return -1;
		}

		internal void LoadFontFileObject(PdfCosDictionary resourceFontDictionary)
		{
			for (var fontArrayIndex = 0; fontArrayIndex < namesToken.Length; fontArrayIndex++)
			{
				if (namesToken[fontArrayIndex] != null)
				{
					// Each name is looked up with a "/" prefix. Entries that are missing or are
					// not streams give null and are skipped.
					var fontFileObject = resourceFontDictionary["/" + namesToken[fontArrayIndex]] as PdfCosStream;

					if (fontFileObject != null)
					{
						// Loading again overwrites the stream stored at the same position.
						fontFileObjects[fontArrayIndex] = fontFileObject.DecodedStream;
					}
				}
			}
		}
	}
}
