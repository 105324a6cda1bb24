/*
 * A StreamContext variant that supplies no glyphs of its own, since LoadClient always yields null
 * and Search always -1. Instead it holds a matrix, a domain array and a table of decoded streams.
 * ShowPane fills that table from a dictionary using the inherited childKeywords, and ShowDomain
 * reads it back by index. ShowDomain therefore returns null until ShowPane has stored a stream at
 * that index.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuItemManager : StreamContext
	{
		/// <summary>
		/// Decoded streams keyed by their index in childKeywords; a later ShowPane overwrites an
		/// entry with the same index.
		/// </summary>
		private Dictionary<int, PdfStream> valuesAvailable;
		private PdfMatrix childNames;
		// _domain[0] = min for x   , _domain[1] = max for x
		// _domain[2] = min for y   , _domain[3] = max for y
		// matrix is necessary to be able to evaluate the shading
		private double[] rootPropStore;
		private OtfEncodingRecordTable[] activeOptions;

		internal MenuItemManager()
			: base()
		{
			this.variableCount = VectorQueue.versionHandle;
			this.childNames = new PdfMatrix();
			// The domain defaults to 0..1 on both axes.
			this.rootPropStore = new double[] { 0, 0, 1, 1 };
			this.valuesAvailable = new Dictionary<int, PdfStream>();
			this.activeOptions = new OtfEncodingRecordTable[1];
		}

		// Transformation matrix from shading local to _surface coordinate system
		internal PdfMatrix DetachPlugin
		{
			get
			{
				return this.childNames;
			}

			set
			{
				this.childNames = value;
			}
		}

		internal double[] ExitTeltanex
		{
			get
			{
				return this.rootPropStore;
			}

			set
			{
				this.rootPropStore = value;
			}
		}

		internal override OtfEncodingRecordTable[] SplitVector
		{
			get
			{
				return this.activeOptions;
			}
		}

		internal PdfStream ShowDomain(int fontCache)
		{
			PdfStream a = null;
			if (this.valuesAvailable.ContainsKey(fontCache))
			{
				a = this.valuesAvailable[fontCache];
			}
			return a;
		}

		internal override int DetachVector(int fontCache)
		{
			// Only code 61440 is folded onto 0; every other code is returned unchanged.
			if (fontCache == 61440)
				fontCache = 0;
			return fontCache;
		}

		protected override GlyphDefinition LoadClient(int fontCache)
		{
			return null;
		}

		internal override int Search(string fontCache)
		{
			int a = -1;
			return a;
		}

		internal void ShowPane(PdfCosDictionary fontCache)
		{
			for (int i = 0; i < this.childKeywords.Length; ++i)
			{
				if (this.childKeywords[i] != null)
				{
					// The key is the prefix from SymbolHelper.QuoteStub(1) joined to the keyword;
					// entries that are missing or not streams are skipped.
					PdfCosStream a = fontCache[SymbolHelper.QuoteStub(1) + this.childKeywords[i]] as PdfCosStream;
					if (a != null)
					{
						this.valuesAvailable[i] = a.DecodedStream;
					}
				}
			}
		}
	}
}
