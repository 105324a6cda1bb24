/*
 * Base class for a loaded font. LoadFont probes a stream, a MIME type or a file name and returns
 * the matching subclass, or null when nothing matches. Subclasses supply encoding tables through
 * CMaps, which InitCMaps narrows to one Unicode table in CMap, and supply glyph outlines through
 * PrepareGlyph. MapCode and GetGlyphIndex turn character codes into glyph indices. GetGlyph caches
 * each prepared glyph by index and records the caller's ImageOptions in PlugIn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TextFileQueue
	{
        /// <summary>
        /// Set on each GetGlyph call, so PrepareGlyph overrides can read the options of the current
        /// request.
        /// </summary>
        private ImageOptions _plugIn;
		protected PathSerializer _pathSerializer;
		private Int32 _firstDirectionCorner;
		private Int32 _firstSideCorner;
		private Int32 _bezierBeginCorner;
		private Int32 _bezierEndCorner;
		private Int32 _bezierCenterCorner;
		private String _typefaceFileName;
		private String _typefaceName;
		private Int32 _typefaceFlags;
		protected EncodingRecord _cmap;
		protected String[] _glyphNames;
		protected BoundingBox _fontBBox;
		protected UInt16 _unitsPerEm;
		protected Int16 _fontBBoxXMin;
		protected Int16 _fontBBoxYMin;
		protected Int16 _fontBBoxXMax;
		protected Int16 _fontBBoxYMax;
		protected Int16 _ascender;
		protected Int16 _descender;
		protected Int16 _capHeight;
		protected PdfMatrix _typefaceMatrix;
		/// <summary>
		/// Keyed by glyph index only. Entries are never removed, and null results are cached too.
		/// </summary>
		private Dictionary<Int32, GlyphDefinition> _glyphCache;

		internal TextFileQueue()
		{
			this._glyphCache = new Dictionary<Int32, GlyphDefinition>();
		}

		internal ImageOptions PlugIn
		{
			get { return this._plugIn; }
		}

        internal PathSerializer Serializer
		{
            get { return this._pathSerializer; }
		}

		internal Int32 FirstDirectionCorner
		{
			get { return this._firstDirectionCorner; }
			set { this._firstDirectionCorner = value; }
		}

		internal Int32 FirstSideCorner
		{
			get { return this._firstSideCorner; }
			set { this._firstSideCorner = value; }
		}

		internal Int32 BezierBeginCorner
		{
			get { return this._bezierBeginCorner; }
			set { this._bezierBeginCorner = value; }
		}

		internal Int32 BezierEndCorner
		{
			get { return this._bezierEndCorner; }
			set { this._bezierEndCorner = value; }
		}

		internal Int32 BezierCenterCorner
		{
			get { return this._bezierCenterCorner; }
			set { this._bezierCenterCorner = value; }
		}

		internal String TypefaceFileName
		{
			get { return this._typefaceFileName; }
			set { this._typefaceFileName = value; }
		}

		internal String TypefaceName
		{
			get { return this._typefaceName; }
			set { this._typefaceName = value; }
		}

		internal Int32 TypefaceFlags
		{
			get { return this._typefaceFlags; }
			set { this._typefaceFlags = value; }
		}

		internal virtual EncodingRecord[] CMaps
		{
			get { return null; }
		}

		internal virtual EncodingRecord CMap
		{
			get { return this._cmap; }
			set { this._cmap = value; }
		}

		internal virtual String[] GlyphNames
		{
			get { return this._glyphNames; }
			set { this._glyphNames = value; }
		}

		internal BoundingBox FontBBox
		{
			get { return this._fontBBox; }
			set { this._fontBBox = value; }
		}

		internal UInt16 UnitsPerEm
		{
			get { return this._unitsPerEm; }
			set { this._unitsPerEm = value; }
		}

		internal Int16 FontBBoxXMin
		{
			get { return this._fontBBoxXMin; }
			set { this._fontBBoxXMin = value; }
		}

		internal Int16 FontBBoxYMin
		{
			get { return this._fontBBoxYMin; }
			set { this._fontBBoxYMin = value; }
		}

		internal Int16 FontBBoxXMax
		{
			get { return this._fontBBoxXMax; }
			set { this._fontBBoxXMax = value; }
		}

		internal Int16 FontBBoxYMax
		{
			get { return this._fontBBoxYMax; }
			set { this._fontBBoxYMax = value; }
		}

		internal Int16 Ascender
		{
			get { return this._ascender; }
			set { this._ascender = value; }
		}

		internal Int16 Descender
		{
			get { return this._descender; }
			set { this._descender = value; }
		}

		internal Int16 CapHeight
		{
			get { return this._capHeight; }
			set { this._capHeight = value; }
		}

		internal PdfMatrix TypefaceMatrix
		{
			get { return this._typefaceMatrix; }
			set { this._typefaceMatrix = value; }
		}

		/// <summary>
		/// Each probe may move the stream, so the start position is saved and restored before each
		/// read. A stream is tried first as a GroupStack, then as a PackageDesigner, then by MIME
		/// type. With no stream, the MIME type and file name pick ComponentToken, ActivatorToken
		/// (not when subsetting) or FunctionLoader.
		/// </summary>
		internal static TextFileQueue LoadFont(Stream fontStream, string fontFile, string mimePackage, Int32 platformTypefaceCount, bool forSubsetting)
		{
			TextFileQueue otfFont = null;

			if (fontStream != null)
			{
				long pos = fontStream.Position;

				if (GroupStack.DeployPlugin(fontStream))
				{
					fontStream.Position = pos;
					GroupStack ff = new GroupStack();
					byte[] fileBytes = ff.RegisterFile(fontStream, platformTypefaceCount);

					// A null byte array means GroupStack loaded the font itself; otherwise the
					// returned bytes are loaded again as a DeviceStack from a memory stream.
					if (fileBytes == null)
					{
						otfFont = ff;
					}
					else
					{
						MemoryStream secFontStram = new MemoryStream(fileBytes);
						DeviceStack tt = new DeviceStack();
						tt.RegisterFile(secFontStram, true);
						otfFont = tt;
					}
				}
				else
				{
					fontStream.Position = pos;
					if (PackageDesigner.CloseServer(fontStream))
					{
						fontStream.Position = pos;
						PackageDesigner ttc = new PackageDesigner();
						ttc.RegisterFile(fontStream);
						otfFont = ttc;
					}
					else
					{
						// When the stream is neither format and no MIME type matches, otfFont
						// stays null.
						if (mimePackage == ComponentDictionary.IncreaseVector(11877) || mimePackage == ComponentDictionary.IncreaseVector(11906))
						{
							fontStream.Position = pos;
							DeviceStack tt = new DeviceStack();
							tt.RegisterFile(fontStream, true);
							otfFont = tt;
						}
						else if (mimePackage == ComponentDictionary.IncreaseVector(11921))
						{
							fontStream.Position = pos;
							PackageDesigner ttc = new PackageDesigner();
							ttc.RegisterFile(fontStream);
							otfFont = ttc;
						}
					}
				}
			}
			else if (mimePackage == ComponentDictionary.IncreaseVector(739))
			{
				otfFont = new ComponentToken();
			}
			else if (ActivatorToken.DeletePackage(fontFile) && !forSubsetting)
			{
				ActivatorToken datFont = new ActivatorToken();
				datFont.RegisterFile(fontFile);
				otfFont = datFont;
			}
			else
			{
				FunctionLoader ff = new FunctionLoader();
				ff.RegisterFile(fontFile);
				otfFont = ff;
			}

			return otfFont;
		}

		internal virtual Int32 GetCode(string glyphName)
		{
			return 0;
		}

		/// <summary>
		/// A lookup result of 0 means no mapping. A missed code is retried at 0xF000 plus the code,
		/// so 0x41 becomes 0xF041, and a still-missed 8943 falls back to the index for 8230. If
		/// every attempt fails, 0 is returned.
		/// </summary>
		internal Int32 MapCode(Int32 imageStartCode)
		{
			Int32 glyphCode = GetGlyphIndex(imageStartCode);

			if (glyphCode == 0)
			{
				glyphCode = GetGlyphIndex(0xF000 + imageStartCode);
			}

			if (glyphCode == 0 && imageStartCode == 8943)
			{
				glyphCode = GetGlyphIndex(8230);
			}

			return glyphCode;
		}

		/// <summary>
		/// Requires CMap to be set, or the lookup throws. The cast to char keeps only the low 16
		/// bits, so 0x1F041 is looked up as 0xF041.
		/// </summary>
		internal virtual int GetGlyphIndex(int imageStartCode)
		{
			if (this._cmap.EncodingMap.ContainsKey((char)imageStartCode))
			{
				return this._cmap.EncodingMap[(char)imageStartCode];
			}
			return 0;
		}

		/// <summary>
		/// On a hit, the cached glyph is returned whatever ImageOptions is passed. On a miss,
		/// PrepareGlyph builds the glyph and the result, even null, is stored.
		/// </summary>
		internal GlyphDefinition GetGlyph(int glyphCode, ImageOptions plugIn)
		{
			this._plugIn = plugIn;

			if (this._glyphCache.ContainsKey(glyphCode))
			{
				return this._glyphCache[glyphCode];
			}

			GlyphDefinition gd = PrepareGlyph(glyphCode);
			this._glyphCache[glyphCode] = gd;
			return gd;
		}

		protected virtual GlyphDefinition PrepareGlyph(Int32 glyphCode)
		{
			return null;
		}

		/// <summary>
		/// Walks CMaps twice from last to first, so a later table wins over an earlier one. The
		/// first pass accepts only non-empty Unicode tables with platform 3 and encoding 10, or
		/// platform 0 and encoding 4, the TrueType cmap pairs for full-range Unicode. The second
		/// pass accepts any non-empty Unicode table. If neither pass finds one, or CMaps is null as
		/// in this base class, CMap keeps its current value.
		/// </summary>
		internal void InitCMaps()
		{
			if (this.CMaps != null)
			{
				for (Int32 i = this.CMaps.Length - 1; i >= 0; i--)
				{
					if (this.CMaps[i] != null)
					{
						if (this.CMaps[i].Encoding == PdfFontEncoding.Unicode)
						{
							if ((this.CMaps[i].PlatformID == 3 && this.CMaps[i].EncodingID == 10) || (this.CMaps[i].PlatformID == 0 && this.CMaps[i].EncodingID == 4))
							{
								if (this.CMaps[i].EncodingMap.Count > 0)
								{
									this._cmap = this.CMaps[i];
									return;
								}
							}
						}
					}
				}

				for (Int32 i = this.CMaps.Length - 1; i >= 0; i--)
				{
					if (this.CMaps[i] != null)
					{
						if (this.CMaps[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.CMaps[i].EncodingMap.Count > 0)
							{
								this._cmap = this.CMaps[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
