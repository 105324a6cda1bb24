/*
 * Wraps a TrueType or OpenType font for PDF output. It either reads an existing font dictionary
 * from a document or parses a font file into an OtfFont and builds a new font dictionary from it.
 * After that, metrics and per-character widths are read back from the COS dictionary by
 * ReadFontMetrics and StandardGlyphHandler. When a font is a simple TrueType font (DynamicWidth),
 * text work goes to the base class. Otherwise text is written as two-byte glyph IDs, and each
 * glyph used is registered through FillBuffer so the OtfFont and the descendant W array follow
 * what was drawn. Renaming methods keep BaseFont, the descendant BaseFont and the descriptor
 * FontName in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics
{
	public class PdfTrueTypeFont : PdfFont
	{
		/// <summary>
		/// Builds the font from an existing PDF font dictionary. The OtfFont is parsed only when a
		/// FontFile2 stream exists and loadOtfFont is true. ReadFontMetrics runs last because it
		/// reads the dictionary assigned first.
		/// </summary>
		internal PdfTrueTypeFont(PdfCosDictionary cosFont, bool loadOtfFont)
		{
			this.fontFeatures = new PdfTrueTypeFontFeatures();
            this.cosFont = cosFont;
			//load font metrics
			PdfCosDictionary fontDescriptorDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if(fontDescriptorDict != null)
			{
				PdfCosStream fontFile2 = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;
				if(fontFile2 != null && loadOtfFont)
				{
					OtfStreamParser parser = new OtfStreamParser(fontFile2.DecodedStream, 0, null);
					otfFont = parser.LoadFont();
					// The name is set only when a FontDescriptor exists; without one it keys off
					// nothing here.
					this.name = otfFont.Name;
				}
				else
				{
				    // Drops the leading slash and any subset prefix, so "/ABCDEF+Sans" becomes
				    // "Sans".
				    this.name = cosFont.GetResolvedKeyValueAsString(PdfNames.BaseFont, "/").Substring(1);
					int separatorOffset = this.name.IndexOf('+');
					if(separatorOffset != -1)
					{
						this.name = this.name.Substring(separatorOffset + 1);
					}
				}
			}

			//set font encoding
			PdfCosName encodingName = this.CosFont[PdfNames.Encoding] as PdfCosName;
			// Encoding may be a plain name or a dictionary whose BaseEncoding gives the name.
			if( encodingName == null)
			{
				PdfCosDictionary encodingDictionary = CosFont[PdfNames.Encoding] as PdfCosDictionary;
				if(encodingDictionary != null)
				{
					encodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
				}
			}

			// When neither form is present, the empty string is what GetEncodingFromName receives.
			string sEncoding = (encodingName != null) ? encodingName.Value : "";
            this.encoding = PdfEncoding.GetEncodingFromName(sEncoding);
            
            this.enableTextCopy = true;
			ReadFontMetrics();
		}

		//used for create font subset
		internal PdfTrueTypeFont(string fontFilePath, int fontIndex,  double fontSize, bool enabledFontSubset, bool useFontkerning, PdfTrueTypeFontFeatures trueTypeFontFeatures)
		{
			// The file is opened read-only with shared read access and closed once Init has parsed
			// it.
			using (FileStream fileStream = new FileStream(fontFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				this.Init(fileStream, fontIndex, fontSize, enabledFontSubset, useFontkerning, trueTypeFontFeatures);
			}				
		}

        //used for create font subset
        internal PdfTrueTypeFont(Stream fontFile, int fontIndex, double fontSize, bool enabledFontSubset, bool useFontkerning, PdfTrueTypeFontFeatures trueTypeFontFeatures)
        {
            this.Init(fontFile, fontIndex, fontSize, enabledFontSubset, useFontkerning, trueTypeFontFeatures);
        }

        //Used for create font subset
        internal PdfTrueTypeFont(PdfTrueTypeFont trueTypeFont)
        {
            // Shares, and does not copy, the OtfFont, COS dictionary and metrics of the source.
            // Name, bold, italic and widthRanges are not carried over, and font features start
            // empty.
            this.Size = trueTypeFont.Size;
            this.otfFont = trueTypeFont.OtfFont;
            this.cosFont = trueTypeFont.CosFont;
            this.fontMetrics = trueTypeFont.fontMetrics;
            this.encoding = trueTypeFont.Encoding;
            this.enableTextCopy = trueTypeFont.enableTextCopy;
            this.enableFontSubset = trueTypeFont.enableFontSubset;
            this.fontFeatures = new PdfTrueTypeFontFeatures();
        }


		public override bool Bold
		{
			get
			{
				return this.bold;
			}
			set
			{
				this.bold = value;
				// Rewrites the style suffix in the dictionaries each time the flag changes.
				UpdateBaseFontName();
			}
		}


		public override bool Italic
		{
			get
			{
				return this.italic;
			}
			set
			{
				this.italic = value;
				UpdateBaseFontName();
			}
		}

		#region properties to support font subset
		internal OtfFont OtfFont
		{
			get
			{
				return this.otfFont;
			}
			set
			{
				this.otfFont = value;
			}
		}

		//Used to check font is complex script or regular font
		internal override bool IsComplexFont
		{
			get
			{
				// In this class the complex branch of ComputeStringWidth is skipped and the base
				// method measures text.
				return false;
			}
		}

		public bool EnableFontSubset
		{
			get
			{
				return this.enableFontSubset;
			}
			set
			{
				this.enableFontSubset = value;
                // Needs a loaded OtfFont; the subset flag is passed on before the name gets or
                // loses its subset tag.
                otfFont.UpdateSubset = enableFontSubset;  
				UpdateFontName(enableFontSubset);
			}
		}


		//Used to calculate text ascent
		internal override double GetTextAscent
		{
			get
			{
			    // The ascent is in thousandths of an em and is scaled by Size. For example, Ascent
			    // 800 at Size 12 gives 9.6. When no usable value is found, 750 is used.
			    double textAscent = 750.0;
			    PdfCosDictionary fontDescriptor = null;
			    // A simple TrueType font keeps its descriptor directly; otherwise the descriptor
			    // is taken from the first DescendantFonts entry.
			    if (this.DynamicWidth)
			    {
			        fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			    }
			    else
			    {
			        fontDescriptor = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
			    }
			    textAscent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, -1);
			    if (textAscent < 0)
			    {
			        textAscent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, -1);
			        if (textAscent < 0)
			        {
			            textAscent = 750.0;
			        }
			    }
			    return this.Size * textAscent / 1000.0;
			}
		}

		//Used to calculate line spacing
		internal override double GetLineSpacing
		{
			get
			{
				// Uses Size unless ascent plus the absolute descent passes 1000 units. For
				// example, Ascent 900 and Descent -300 give 1200, so Size 10 yields 12.
				double fontSize = this.Size;
			    double textHeight = this.fontMetrics.Ascent + Math.Abs(this.fontMetrics.Descent);
                if (textHeight > 1000.0)
				{
                    fontSize = textHeight / 1000.0 * this.Size;
				}
				return fontSize;
			}
		}

		internal override bool DynamicWidth
		{
			get
			{
				// True only for a simple font with Subtype /TrueType; other subtypes are handled
				// through descendant fonts and two-byte glyph codes.
				return this.CosFont.GetResolvedKeyValueAsString(PdfNames.Subtype, "") == "/TrueType";
			}
		}

		internal int UnitsPerEm
		{
			get
			{
				// Needs a loaded OtfFont.
				return this.otfFont.HeadTable.UnitsPerEm;
			}
		}
        
        public string Name
        {
            get
            {
            	return name;
            }
        }
		#endregion properties to support font subset

		#region internal methods to load font metrics
        /// <summary>
        /// Parses the font at fontIndex within the stream, then builds a fresh COS dictionary from
        /// it. A null feature set is replaced by an empty one.
        /// </summary>
        private void Init(Stream fontFile, int fontIndex, double fontSize, bool enableFontSubset, bool useFontkerning, PdfTrueTypeFontFeatures trueTypeFontFeatures)
	    {
	        this.Size = fontSize;

	        if (trueTypeFontFeatures == null)
	        {
	            trueTypeFontFeatures = new PdfTrueTypeFontFeatures();
	        }

	        this.fontFeatures = trueTypeFontFeatures;
	        Int32[] scriptList = OtfParser.DefaultScriptList;
	        if (this.fontFeatures != null)
            {
                // Custom feature tags are appended after the default script list, so the parser
                // receives both. An empty tag list leaves the default list as it is.
                int[] customTags = this.fontFeatures.CreateTagList();
                if (customTags.Length > 0)
                {
                    int[] scriptTags;
                    scriptTags = new int[scriptList.Length + customTags.Length];

                    Array.Copy(scriptList, scriptTags, scriptList.Length);
                    Array.Copy(customTags, 0, scriptTags, scriptList.Length, customTags.Length);

                    scriptList = scriptTags;
                }
            }
            OtfStreamParser parser = new OtfStreamParser(fontFile, fontIndex, scriptList);
			this.otfFont = parser.LoadFont(this.fontFeatures, useFontkerning);
			// Must follow LoadFont because the dictionary and metrics are derived from otfFont.
			UpdateFontCosDictionary(enableFontSubset, useFontkerning);
		}
		
		//Update font BaseFont and FontFile
		private void UpdateFontCosDictionary(bool enableFontSubset, bool useFontKerning)
		{
			this.enableFontSubset = true;
			this.enableTextCopy = true;
            // The encoding, name and dictionary all come from the parsed font, and metrics are
            // reread from the new dictionary.
            this.encoding = PdfEncoding.Default;
			this.name = this.otfFont.Name;
			this.cosFont = this.otfFont.GetCosDictionary(enableFontSubset, useFontKerning);
			this.ReadFontMetrics();
		}

		/// <summary>
		/// Replaces any style suffix after the last comma with ",Bold", ",Italic" or ",BoldItalic".
		/// For example, "/Sans,Bold" with only italic set becomes "/Sans,Italic", and with neither
		/// flag set it becomes "/Sans".
		/// </summary>
		private void UpdateBaseFontName()
		{
			string baseName = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			int namePartOffset = baseName.LastIndexOf(',');
			if(namePartOffset != -1)
			{
				baseName = baseName.Substring(0, namePartOffset);
			}
			if(this.bold || this.italic)
			{
				baseName += ",";
				if(this.bold)
				{
					baseName += "Bold";
				}

				if(this.italic)
				{
					baseName += "Italic";
				}
			}

			cosFont[PdfNames.BaseFont] = new PdfCosName(baseName);
			// The descendant font's BaseFont and descriptor are used only when the top dictionary
			// has no descriptor of its own.
			PdfCosDictionary fontDescriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if(fontDescriptor == null)
			{
				PdfCosArray descendantFontArray = cosFont[PdfNames.DescendantFonts] as PdfCosArray;
				if(descendantFontArray != null)
				{
					if(descendantFontArray.Length > 0)
					{
						PdfCosDictionary descendantFont = descendantFontArray[0] as PdfCosDictionary;
						descendantFont[PdfNames.BaseFont] = new PdfCosName(baseName);
						fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			if(fontDescriptor != null)
			{
				fontDescriptor[PdfNames.FontName] = new PdfCosName(baseName);
			}
		}

		/// <summary>
		/// Rebuilds widthRanges first, then fills fontMetrics from the descriptor in the top
		/// dictionary or in the first descendant font. If neither has one, fontMetrics keeps its
		/// previous value.
		/// </summary>
		private void ReadFontMetrics()
		{
            this.StandardGlyphHandler();

            PdfCosDictionary fontDesc = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary; 
            if (fontDesc == null)
            {
                PdfCosArray descendantFontArray = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFontArray != null)
                {
                    PdfCosDictionary descendantFont = descendantFontArray[0] as PdfCosDictionary;
                    if (descendantFont != null)
                    {   
                        fontDesc = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (fontDesc != null)
            {
                // The descriptor's BaseFont value has its leading slash dropped and escapes
                // removed.
                string fontName = fontDesc.GetResolvedKeyValueAsString(PdfNames.BaseFont, "/").Substring(1);
                fontName = PdfString.RemoveEscapes(fontName);


                PdfCosArray fontBBoxNumArray = fontDesc[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBoxNumArray == null)
                {
                    // A missing FontBBox becomes all zeros, and each missing numeric key reads as
                    // 0.
                    fontBBoxNumArray = new PdfCosArray(new double[] { 0, 0, 0, 0 });
                }

                double ascent = fontDesc.GetKeyValueAsNumber(PdfNames.Ascent, 0);
                double capHeight = fontDesc.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
                double descent = fontDesc.GetKeyValueAsNumber(PdfNames.Descent, 0);
                double flags = fontDesc.GetKeyValueAsNumber(PdfNames.Flags, 0);
                double leading = fontDesc.GetKeyValueAsNumber(PdfNames.Leading, 0);
                double missingWidth = fontDesc.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
                double stemH = fontDesc.GetKeyValueAsNumber(PdfNames.StemH, 0);
                double stemV = fontDesc.GetKeyValueAsNumber(PdfNames.StemV, 0);
                double xHeight = fontDesc.GetKeyValueAsNumber(PdfNames.XHeight, 0);

                this.fontMetrics = new PdfFontMetrics(fontName, ascent, capHeight, descent, flags, leading, missingWidth,
                                                    stemH, stemV, xHeight, fontBBoxNumArray.ToArray());

            }
		}
		#endregion internal methods to load font metrics

		#region complex font processing
		//get hmetrics
        private void StandardGlyphHandler()
        {
            List<ushort> ranges = new List<ushort>();
            PdfCosArray widthBuffer = null;
            PdfCosNumber singleWidth = null;
            PdfCosArray widthArray = this.CosFont[PdfNames.Widths] as PdfCosArray;
            if(widthArray == null)
            {
                  PdfCosArray descendantFontArray = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                  if(descendantFontArray != null)
                 {
                      PdfCosDictionary descendantFont = descendantFontArray[0] as PdfCosDictionary;
                      if(descendantFont != null)
                      {
                          widthBuffer = descendantFont[PdfNames.W] as PdfCosArray;
                         singleWidth = descendantFont[PdfNames.DW] as PdfCosNumber;
                      }
                 }
            }

            if(widthArray != null)
            {
                // Each Widths entry is one code long. For example, FirstChar 32 with widths 250
                // and 333 gives 32,32,250 and 33,33,333.
                int index = CosFont.GetKeyValueAsInteger("FirstChar", 0);

                for(int i = 0; i < widthArray.Length; i++)
                {
                    double width = widthArray.GetElementAsNumber(i);
                    ranges.Add((ushort)index);
                    ranges.Add((ushort)index);
                    ranges.Add((ushort)width);
                    index += 1;
                }
            }
            else if(widthBuffer != null)
            {
                ushort start, end, width;
                int length, innerLength;
                PdfCosArray widthInfo = null;

                length = widthBuffer.Length;
                // W entries are either "start [w1 w2 ...]", which expands to one triple per code,
                // or "start end width", which is kept as one triple. The loop index skips over the
                // consumed operands. For example, "1 [500 600]" gives 1,1,500 and 2,2,600.
                for(int i = 0; i < length; i++)
                {
                    start = (ushort)widthBuffer.GetElementAsNumber(i);
                    widthInfo = widthBuffer[i + 1] as PdfCosArray;

                    if(widthInfo != null)
                    {
                        innerLength = widthInfo.Length;
                        for(ushort j = 0; j < innerLength; j++)
                        {
                            // The casts to ushort drop any fractional part of the width.
                            width = (ushort)widthInfo.GetElementAsNumber(j);
                            ranges.Add((ushort)(start + j));
                            ranges.Add((ushort)(start + j));
                            ranges.Add(width);
                        }
                        i += 1;
                    }
                    else
                    {
                        end = (ushort)widthBuffer.GetElementAsNumber(i + 1);
                        width = (ushort)widthBuffer.GetElementAsNumber(i + 2);

                        ranges.Add(start);
                        ranges.Add(end);
                        ranges.Add(width);

                        i += 2;
                    }
                }
            }
            else if(singleWidth != null)
            {
                // A default width alone covers every 16-bit code.
                ranges.Add((ushort)0);
                ranges.Add((ushort)65535);
                ranges.Add((ushort)singleWidth.Value);
            }

            this.widthRanges = ranges.ToArray();
        }

		/// <summary>
		/// Gets an OtfFont from the embedded FontFile2 or, without one, from a system font found by
		/// FontName, and then builds a new font from it. The new font's dictionary comes from
		/// GetCosDictionary(true, true) and its metrics are reread. When no OtfFont can be loaded,
		/// this same instance is returned.
		/// </summary>
		internal PdfTrueTypeFont UnregisterFontSubset()
		{
            PdfTrueTypeFont font = this;
            if(this.otfFont == null)
            {
                PdfCosDictionary fontDescriptorDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                if(fontDescriptorDict != null)
                {
                    PdfCosStream fontFile2 = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;
                    if(fontFile2 != null)
                    {
                        OtfStreamParser parser = new OtfStreamParser(fontFile2.DecodedStream, 0, null);
                        this.otfFont = parser.LoadFont();
                    }
                    else
                    {
                        Stream fontStream = OtfParser.FindSystemFont(this.FontName, 0);
                        if(fontStream != null)
                        {
                            OtfStreamParser parser = new OtfStreamParser(fontStream);
                            this.otfFont = parser.LoadFont();
                        }
                    }
                }
            }

            if(this.otfFont != null)
            {
                // false keeps the constructor from parsing the font again; the OtfFont already
                // loaded is assigned right after.
                font = new PdfTrueTypeFont(this.CosFont, false);
                font.otfFont = this.otfFont;
                font.cosFont = this.otfFont.GetCosDictionary(true, true);
                font.Size = this.Size;
                font.ReadFontMetrics();
            }
            return font;
        }

        //calculate text width
        internal override double ComputeStringWidth(string text)
        {
            // Adds advance widths plus kerning between each adjacent glyph pair, in font units,
            // and scales by Size/1000.
            if(this.IsComplexFont)
            {
                double width = 0.0;

                if(text != null)
                {
                    if(text.Length == 1)
                    {
                        width = GetCharWidth(text[0]);
                    }
                    else
                    {
                        int glyphIndex, curGlyphIndex;
                        short kern;
                        glyphIndex = otfFont.GetGlyphIndex(text[0], fontFeatures);
                        width = otfFont.GetAdvanceWidth(glyphIndex);
                        for(int i = 1; i < text.Length; i++)
                        {
                            curGlyphIndex = otfFont.GetGlyphIndex(text[i], fontFeatures);
                            
                            width += otfFont.GetAdvanceWidth(curGlyphIndex);

                            kern = otfFont.GetKerning(glyphIndex, curGlyphIndex);
                            width += kern;

                            glyphIndex = curGlyphIndex;
                        }
                    }
                }

                // Bold italic adds a fixed amount. For example, Size 10 adds 10/10*0.39 = 0.39.
                double extraWidth = 0.0;
                if(this.Bold)
                {
                    if(this.Italic)
                    {
                        extraWidth = this.Size / 10.0 * 0.39;
                    }
                }

                return width * this.Size / 1000.0 + extraWidth;
            }
            else
            {
                return base.ComputeStringWidth(text);
            }
        }
		//Convert displayed string to glyph bytes
        public override byte[] EncodeString(string text)
		{
			if(text == null)
			{
				throw new ArgumentNullException("text");
			}

			byte[] bytes = null;
			// Simple TrueType text is encoded with the default encoding after the Indic
			// preprocessing step. Otherwise each character becomes a big-endian two-byte glyph ID.
			if(this.DynamicWidth)
			{
				text = PreProcessForIndicCharacter(text);
				bytes = PdfEncoding.Default.GetBytes(text);
			}
			else if(otfFont != null)
			{
				bytes = new byte[text.Length * 2];
				for(int i = 0; i < text.Length; i++)
				{
					int glyphIndex = otfFont.GetGlyphIndex(text[i], this.fontFeatures);
					// A negative glyph index leaves that character's two bytes at zero.
					if(glyphIndex >= 0)
					{
						bytes[2 * i] = (byte)((glyphIndex >> 8) & 0xFF);
						bytes[2 * i + 1] = (byte)(glyphIndex & 0xFF);
					}
				}
			}
			else
			{
				bytes = this.encoding.GetBytes(text);
			}
			return bytes;
		}
		
		//Build text token for TJ command
		internal override byte[] GetTextToken(PdfEncoding encoding, string text, double[] positions, bool enableContextFeatures)
		{
		    byte[] bytes = null;
			if(this.DynamicWidth)
			{
				// Simple fonts go to the base class with this font's own encoding, not the
				// encoding argument.
				return base.GetTextToken(this.encoding, text, positions, enableContextFeatures);
			}

			StringBuilder buffer = new StringBuilder("[");
			if(otfFont != null)
			{
				// Glyphs come from the rendering pass with font features applied, so their count
				// can differ from the text length.
				int[] cidMap = OtfUtils.ConvertCodePageToUnicodeMap(text);
				int[] glyphIndice = otfFont.GetRenderingGlyphs(cidMap, this.fontFeatures);

				if(positions == null || positions.Length == 0)
				{
					for(int i = 0; i < glyphIndice.Length; i++)
					{
						if(glyphIndice[i] >= 0)
						{
							// Glyphs with a negative index are skipped when no positions are
							// given.
							buffer.AppendFormat(CultureInfo.InvariantCulture, "<{0:X2}{1:X2}>",
												(glyphIndice[i] >> 8) & 0xFF, glyphIndice[i] & 0xFF);
						}
					}
				}
				else
				{
					double lastPosition = positions[0];
					for(int i = 0; i < glyphIndice.Length; i++)
					{
						// Each glyph after the first that has a position entry gets an adjustment.
						// A NaN position means the glyph sits right after the previous one. For
						// other positions, the gap beyond the previous glyph's advance is written
						// in thousandths of text space. For example, at Size 10, position 0, a
						// 500-unit glyph and next position 6, the value is -(6-0-5)*1000/10 =
						// -100.
						if(i > 0 && i < positions.Length)
						{
							double lastWidth = Size * GetGlyphWidth(glyphIndice[i - 1]) / 1000.0;
							double position = positions[i];
							if(double.IsNaN(position))
							{
								position = lastPosition + lastWidth;
							}
							else
							{
								buffer.Append("]");
								double innerValue = -(position - lastPosition - lastWidth) * 1000.0 / Size;
								buffer.AppendFormat(CultureInfo.InvariantCulture, "{0:0.####}", innerValue);
								buffer.Append("[");
							}
							lastPosition = position;
						}

						int gid = glyphIndice[i];
						buffer.AppendFormat(CultureInfo.InvariantCulture, "<{0:X2}{1:X2}>",
											(gid >> 8) & 0xFF, gid & 0xFF);
					}
				}
			}
			else
			{
				// Without an OtfFont, the encoded bytes are written as hex pairs.
				bytes = this.encoding.GetBytes(text);
				for(int i = 0; i < bytes.Length; i++)
				{
					buffer.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", bytes[i]);
				}
			}

			buffer.Append("]");
			// The finished token is returned as bytes from the default encoding.
			bytes = PdfEncoding.Default.GetBytes(buffer.ToString());
			return bytes;
		}

		//justify text
		internal override byte[] CloseStringExtend(string text, double width, bool isLastLine)
		{
			byte[] bytes = null;
			if(this.DynamicWidth)
			{
				// Simple fonts go to the base class with isLastLine always false.
				return base.CloseStringExtend(text, width, false);
			}

			int whiteSpaceCount = 0;
			for(int i = 0; i < text.Length; i++)
			{
				if(text[i] == ' ')
				{
					whiteSpaceCount++;
				}
			}

			// The per-space gap is in text-space thousandths. For example, width 200, measured
			// 180, 4 spaces and Size 10 give -1000 * 20 / 4 / 10 = -500, which widens each space.
			// With no spaces, moveToken stays empty, so no gap number is written.
			string moveToken = "";
			if(whiteSpaceCount > 0)
			{
				double moveDistance = -1000.0 * (width - ComputeStringWidth(text)) / whiteSpaceCount / Size;
				moveToken = String.Format(CultureInfo.InvariantCulture, "{0:0.####}", moveDistance);
			}

			StringBuilder buffer = new StringBuilder("[");
			// This branch also writes the negated pair kerning between glyphs. For example, a kern
			// of -50 is written as 50.
			if(isLastLine && text.Length > 1)
			{
				int glyphIndex, curGlyphIndex;
				glyphIndex = otfFont.GetGlyphIndex(text[0], fontFeatures);
				buffer.AppendFormat(CultureInfo.InvariantCulture, "<{0:X2}{1:X2}>",
										(glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
				for(int i = 1; i < text.Length; i++)
				{
					curGlyphIndex = otfFont.GetGlyphIndex(text[i], fontFeatures);

					short kern = otfFont.GetKerning(glyphIndex, curGlyphIndex);
					if(kern != 0)
					{
						buffer.AppendFormat(CultureInfo.InvariantCulture, "{0}", (-kern));
					}

					if(text[i] == ' ')
					{
						buffer.Append(moveToken);
					}
					buffer.AppendFormat(CultureInfo.InvariantCulture, "<{0:X2}{1:X2}>",
									(curGlyphIndex >> 8) & 0xFF, curGlyphIndex & 0xFF);

					glyphIndex = curGlyphIndex;
				}
			}
			else
			{
				for(int i = 0; i < text.Length; i++)
				{
					if(text[i] == ' ')
					{
						buffer.Append(moveToken);
					}

					// A glyph index of -1 is written as glyph 0.
					int gid = otfFont.GetGlyphIndex(text[i], fontFeatures);
					if(gid == -1)
					{
						//undefined glyph
						gid = 0;
					}

					buffer.AppendFormat(CultureInfo.InvariantCulture, "<{0:X2}{1:X2}>",
											(gid >> 8) & 0xFF, gid & 0xFF);
				}
			}

			buffer.Append("]");
			bytes = PdfEncoding.Default.GetBytes(buffer.ToString());

			return bytes;
		}

        /// <summary>
        /// Passes the glyph to the OtfFont and, for fonts that are not simple TrueType, makes sure
        /// the first descendant's W array has a width for it.
        /// </summary>
        internal void FillBuffer(int glyphIndex)
        {
            this.otfFont.NotifyGlyph(glyphIndex);

            if(!this.DynamicWidth)
            {
                PdfCosArray hMetrics = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;

                UpdateWidthsForGlyph(glyphIndex, hMetrics);
            }
        }
        internal void FillBuffer(int[] glyphs)
        {
            this.otfFont.NotifyGlyph(glyphs);

            if(!this.DynamicWidth)
            {
                PdfCosArray widthArray = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                for(int i = 0; i < glyphs.Length; i++)
                {
                    UpdateWidthsForGlyph(glyphs[i], widthArray);
                }
            }
        }

		/// <summary>
		/// Looks for the glyph in the W array. The array holds either "start end width" runs, where
		/// the loop step covers three entries, or "start [widths]" runs, where it covers two. When
		/// the glyph is not listed, "glyph [advance]" is appended. Negative glyph indices are
		/// ignored.
		/// </summary>
		protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
		{
            bool found = false;
            if(glyphIndex >= 0)
            {
                for(int i = 0; i < wArray.Length; i++)
                {
                    double startGlyph = wArray.GetElementAsNumber(i);
                    PdfCosNumber endGlyphObject = wArray[i + 1] as PdfCosNumber;
                    if(endGlyphObject != null)
                    {
                        double endGlyph = endGlyphObject.Value;
                        if((startGlyph <= glyphIndex) && (glyphIndex <= endGlyph))
                        {
                            found = true;
                            break;
                        }
                        i += 2;
                    }
                    else
                    {
                        PdfCosArray widthInfoArrayObject = wArray[i + 1] as PdfCosArray;
                        if(widthInfoArrayObject != null)
                        {
                            // An inline width list covers start up to start plus its length minus
                            // one.
                            if((startGlyph <= glyphIndex) && (glyphIndex < (startGlyph + widthInfoArrayObject.Length)))
                            {
                                found = true;
                                break;
                            }
                            i += 1;
                        }
                    }
                }

                if(!found)
                {
                    double currentWidth = otfFont.GetAdvanceWidth(glyphIndex);
                    PdfCosArray widthInfoArray = new PdfCosArray(new Double[] { currentWidth });

                    wArray.Add(new PdfCosNumber(glyphIndex));
                    wArray.Add(widthInfoArray);
                }
            }
		}

		/// <summary>
		/// Maps the text to rendered glyphs and registers them and their widths. When text copy is
		/// on, the text itself is also passed to the OtfFont with the same features.
		/// </summary>
		internal override void RebuildFontMetrics(string text)
        {
            if(this.otfFont != null)
            {
                int[] cidMap = OtfUtils.ConvertCodePageToUnicodeMap(text);
                int[] gidMap = this.otfFont.GetRenderingGlyphs(cidMap, this.fontFeatures);
                
                this.FillBuffer(gidMap);

                if(this.enableTextCopy)
                {
                    this.otfFont.NotifyGlyph(text, this.fontFeatures);   
                }
            }
        }

        /// <summary>
        /// Advance width in font units, cut to 16 bits; 0 when no OtfFont is loaded.
        /// </summary>
        internal ushort GetGlyphWidth(int gid)
		{
			ushort width = 0;
			if(this.otfFont != null)
			{
				width = (ushort)otfFont.GetAdvanceWidth(gid);
			}
			return width;
		}

		/// <summary>
		/// Sum of glyph advances in font units, not scaled by Size.
		/// </summary>
		internal int GetStringSize(int[] gids)
		{
			int width = 0;
			for(int i = 0; i < gids.Length; i++)
			{
				width += GetGlyphWidth(gids[i]);
			}
			return width;
		}

		/// <summary>
		/// Adds or removes the subset tag on BaseFont. When enabled and no '+' is present, the tag
		/// from CreateFontSubsetTag is inserted after the slash. When disabled, everything up to
		/// and including the first '+' is dropped, so "/ABCDEF+Sans" becomes "/Sans".
		/// </summary>
		internal void UpdateFontName(bool enableSubset)
		{
			string baseName = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");

			int separatorIndex = baseName.IndexOf('+');

			if(enableSubset)
			{
				if(separatorIndex < 0)
				{
					baseName = "/" + otfFont.CreateFontSubsetTag() + baseName.Substring(1);
				}
			}
			else
			{
				if(separatorIndex >= 0)
				{

					baseName = "/" + baseName.Substring(separatorIndex + 1);
				}
			}
			UpdateFontName(new PdfCosName(baseName));
		}

		/// <summary>
		/// The same name object is written to the top BaseFont, the first descendant's BaseFont,
		/// and the FontName of the descriptor in the descendant if there is one, otherwise in the
		/// top dictionary.
		/// </summary>
		private void UpdateFontName(PdfCosName baseName)
		{
            PdfCosDictionary cosFontObject = this.cosFont;
			cosFontObject[PdfNames.BaseFont] = baseName;

			PdfCosArray descendantFontArray = cosFontObject[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFontArray != null)
			{
				cosFontObject = descendantFontArray[0] as PdfCosDictionary;
				cosFontObject[PdfNames.BaseFont] = baseName;
			}

			PdfCosDictionary fontDescriptor = cosFontObject[PdfNames.FontDescriptor] as PdfCosDictionary;
			if( fontDescriptor != null)
			{
				fontDescriptor[PdfNames.FontName] = baseName;
			}
		}

		#region properties to support hvar table

		/// <summary>
		/// Returns 0 when no OtfFont is loaded.
		/// </summary>
		public int GetGlyphEmWidth(int glyph)
		{
			int value = 0;
			if(this.otfFont != null)
			{
				value = this.otfFont.GetDefaultGlyphWidth(glyph);
			}
			return value;
		}
		#endregion
        /// <summary>
        /// Registers the glyphs for these characters the same way drawn text is registered.
        /// </summary>
        public void UpdateCharsSubset(char[] chars)
        {
            string text = new string(chars);
            RebuildFontMetrics(text);
        }

        public void UpdateGlyphsSubset(int[] glyphs)
        {
            FillBuffer(glyphs);
        }

        /// <summary>
        /// With an OtfFont this is the advance width of the mapped glyph. Otherwise the first width
        /// triple containing the code is used, and a result of 0, found or not, becomes 1000.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            Double charWidth = 0;
            
            if(this.otfFont != null)
            {
                int index = otfFont.GetGlyphIndex(charCode, this.fontFeatures);
                charWidth = otfFont.GetAdvanceWidth(index);
            }
            else
            {
                if(widthRanges != null)
                {
                    for(int i = 0; i < widthRanges.Length; i += 3)
                    {
                        if(charCode >= widthRanges[i] && charCode <= widthRanges[i + 1])
                        {
                            charWidth = widthRanges[i + 2];
                            break;
                        }
                    }
                }

                if(charWidth == 0)
                {
                    charWidth = 1000.0;
                }
            }

            return charWidth;
        }

        /// <summary>
        /// Needs a loaded OtfFont; returns null when the code point has no glyph.
        /// </summary>
        public PdfPath GetGlyphOutline(int codePoint)
        {
            PdfPath path = null;
            int glyphIndex = otfFont.GetCodePointGlyphIndex(codePoint, this.fontFeatures);
            if(glyphIndex != -1)
            {
                path = otfFont.GetGlyphOutline(glyphIndex);
            }
            return path;
        }
		#endregion complex font processing

		protected OtfFont otfFont;
		internal PdfTrueTypeFontFeatures fontFeatures;
		/// <summary>
		/// Flat triples of first code, last code and width, filled by StandardGlyphHandler.
		/// </summary>
		private ushort[] widthRanges;
		protected bool enableTextCopy;
		private bool enableFontSubset;
	    private String name;
	}
}
