/*
 * Font object whose glyph data is a table of decoded streams keyed by glyph index, filled from a
 * font dictionary. SearchIcon has to run before SplitAspect can return anything, since the table
 * starts empty and only SearchIcon adds to it. Name lookup answers -1 and glyph definitions come
 * back null, while the matrix and bounds are plain settable state.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyHelper : PartitionSerializer
	{
		internal AssemblyHelper()
		{
			this.dataInstance = ContextSerializer.idID;
			
			this.fontMatrix = new PdfMatrix();

			// Bounds start as the unit box 0,0 to 1,1.
			this.fontBounds = new double[] { 0, 0, 1, 1 };

			this.glyphStreams = new Dictionary<Int32, PdfStream>();
			// The one-slot array holds a null entry; nothing here fills it.
			this.encodingTables = new OtfEncodingRecordTable[1];
		}

		internal MivaFen.Graphics.PdfMatrix DetachTeltanex
		{
			get { return this.fontMatrix; }
			set { this.fontMatrix = value; }
		}

		internal Double[] RebuildBuilder
		{
			get { return this.fontBounds; }
			set { this.fontBounds = value; }
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] InsertDockingPane
		{
			get { return this.encodingTables; }
		}

		internal PdfStream SplitAspect(Int32 index)
		{
			PdfStream stream = null;

			if (this.glyphStreams.ContainsKey(index))
			{
				stream = this.glyphStreams[index];
			}

			return stream;
		}

		/// <summary>
		/// Only 0xF000 is remapped, to 0; 0xF001 or 65 pass through unchanged.
		/// </summary>
		internal override int CloneAspect(int code)
		{
			if (code == 0xF000)
			{
				code = 0;
			}

			return code;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ListTextFile(Int32 code, double charWidth)
		{
			return null;
		}

		internal override Int32 DisconnectDomain(string name)
		{
			return -1;
		}

		internal void SearchIcon(PdfCosDictionary fontDictionary)
		{
			// Each index doubles as the key, so a name at index 65 lands under key 65; names
			// absent from the dictionary or bound to a non-stream object leave no entry.
			for (int i = 0; i < namesCollection.Length; ++i)
			{
				if (namesCollection[i] != null)
				{
					PdfCosStream differenceEntry = fontDictionary[LineScope.ReplaceDisk(1) + namesCollection[i]] as PdfCosStream;

					if (differenceEntry != null)
					{
						this.glyphStreams[i] = differenceEntry.DecodedStream;
					}
				}
			}
		}

		private Dictionary<Int32, PdfStream> glyphStreams;
		private PdfMatrix fontMatrix;
		private double[] fontBounds;
		private OtfEncodingRecordTable[] encodingTables;
	}
}
