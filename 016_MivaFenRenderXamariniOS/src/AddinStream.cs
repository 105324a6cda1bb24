/*
 * Caches decoded drawing streams for a font whose glyphs are content procedures, together with its
 * matrix and bounding box. BatchBuildStub must run first: it fills the cache from a procedures
 * dictionary, using the glyph names in dataInitialized. HideMemory then serves streams by
 * character code. CopyProcess returns -1 and IncreaseDatabase returns null for every input.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinStream : DirectoryHelper
		{
		private readonly Dictionary<int, PdfStream> glyphStreams;
		private PdfMatrix fontMatrix;
		private double[] fontBoundingBox;
		private OtfEncodingRecordTable[] encodingTables;

		internal AddinStream()
			{
			containerHandle = ServerConverter.currentCaption;
			fontMatrix = new PdfMatrix();
			// Until HideActivity is assigned, the bounding box is the unit square from 0,0 to 1,1.
			fontBoundingBox = new[] { 0d, 0d, 1d, 1d };
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
			}

		internal PdfMatrix ViewOptions
			{
			get { return fontMatrix; }
			set { fontMatrix = value; }
			}

		internal double[] HideActivity
			{
			get { return fontBoundingBox; }
			set { fontBoundingBox = value; }
			}

		internal override OtfEncodingRecordTable[] RegisterContext
			{
			get
				{
				return encodingTables;
				}
			}

		internal PdfStream HideMemory(int code)
			{
			PdfStream stream = null;

			// A code that was never cached yields null rather than throwing.
			if (glyphStreams.ContainsKey(code))
				{ stream = glyphStreams[code]; }

			return stream;
			}

		internal override int LoadCondition(int code)
			{
			// Code 61440 is folded to 0; every other code passes through unchanged.
			if (code == 61440) code = 0;

			return code;
			}

		protected override GlyphDefinition IncreaseDatabase(int code, double size, ExtensibleGraphicPath path)
			{
			return null;
			}

		internal override int CopyProcess(string glyphName)
			{
			return -1;
			}

		internal void BatchBuildStub(PdfCosDictionary glyphProcedures)
			{
			for (int i = 0; i < dataInitialized.Length; i++)
				{
				if (dataInitialized[i] != null)
					{
					// The key is the TestAction(1) prefix joined to the name; a missing or
					// non-stream entry leaves that code uncached.
					PdfCosStream glyphStream = glyphProcedures[FileResolver.TestAction(1) + dataInitialized[i]] as PdfCosStream;
					if (glyphStream != null)
						{
						// The array index becomes the character code; repeated calls overwrite
						// earlier entries.
						glyphStreams[i] = glyphStream.DecodedStream;
						}
					}
				}
			}
		}
}
