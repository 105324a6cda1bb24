namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using System.IO;

	// Contains platform specific methods and properties.
	partial class DeviceResolver
	{
		private DomainToken _context;
		protected TreeNodeSettings _graphicsState;
		private int _memoryScale;
		private int _memorySize;
		private int _memoryScaledSize;
		private int _memoryScaledWidth;
		private int _memoryScaledHeight;
		private string _fontFamilyName;
		private string _fontSubFamilyName;
		private int _largestFontSize;
		protected OtfEncodingRecordTable _fontEncoding;
		protected string[] _nameTable;
		protected BoundingBox _fontBBox;
		protected ushort _leftMidPitchWidth;
		protected short _ascent;
		protected short _descent;
		protected short _lineGap;
		protected short _xHeight;
		protected short _capHeight;
		protected short _ascender;
		protected short _descender;
		private Dictionary<int, GlyphDefinition> _device;

		// Initializes a new instance.
		internal DeviceResolver()
		{
			_device = new Dictionary<int, GlyphDefinition>();
		}

		// Represents the current context.
		internal DomainToken DisconnectFile
		{
			get { return _context; }
		}

		// Represents the current graphics state.
		internal TreeNodeSettings AddCommand
		{
			get { return _graphicsState; }
		}

		// Represents the current font scale size.
		internal int DisposeBookmark
		{
			get { return _memoryScale; }
			set { _memoryScale = value; }
		}

		// Represents the current font size.
		internal int JoinClient
		{
			get { return _memorySize; }
			set { _memorySize = value; }
		}

		// Represents the current scaled font size.
		internal int ProcessMenuItem
		{
			get { return _memoryScaledSize; }
			set { _memoryScaledSize = value; }
		}

		// Represents the current scaled font width.
		internal int CopyView
		{
			get { return _memoryScaledWidth; }
			set { _memoryScaledWidth = value; }
		}

		// Represents the current scaled font height.
		internal int Show
		{
			get { return _memoryScaledHeight; }
			set { _memoryScaledHeight = value; }
		}

		internal string CopyBitmap
		{
			get { return _fontFamilyName; }
			set { _fontFamilyName = value; }
		}

		internal string AllocateRegistry
		{
			get { return _fontSubFamilyName; }
			set { _fontSubFamilyName = value; }
		}

		internal int BuildClient
		{
			get { return _largestFontSize; }
			set { _largestFontSize = value; }
		}

		// Represents the current font encoding
		internal virtual OtfEncodingRecordTable RegisterVector
		{
			get { return _fontEncoding; }
			set { _fontEncoding = value; }
		}

		internal virtual string[] DeleteConnection
		{
			get { return _nameTable; }
			set { _nameTable = value; }
		}

		internal BoundingBox ShowWindow
		{
			get { return _fontBBox; }
			set { _fontBBox = value; }
		}

		internal ushort BuildView
		{
			get { return _leftMidPitchWidth; }
			set { _leftMidPitchWidth = value; }
		}

		internal short NavigateNode
		{
			get { return _ascent; }
			set { _ascent = value; }
		}

		internal short SplitReference
		{
			get { return _descent; ; }
			set { _descent = value; ; }
		}

		internal short ConnectAspect
		{
			get { return _lineGap; }
			set { _lineGap = value; }
		}

		internal short QuoteConnection
		{
			get { return _xHeight; }
			set { _xHeight = value; }
		}

		internal short HidePlugin
		{
			get { return _capHeight; }
			set { _capHeight = value; }
		}

		internal short UnregisterProject
		{
			get { return _ascender; }
			set { _ascender = value; }
		}

		internal short PublishAssistant
		{
			get { return _descender; }
			set { _descender = value; }
		}

		// Gets the current device instance.
		internal static DeviceResolver RegisterConfig(Stream fontStream, string fontName, string fileName, int fontIndex, bool skipTrueType, bool allowTrueType)
		{
			DeviceResolver device = null;

			if (fontStream != null)
			{
				// Every detection probe reads from the stream, so the starting position is saved
				// here and restored before each probe and before each loader reads the data.
				long position = fontStream.Position;

				// store font manager instance if font is true type collection
				if (DeviceDictionary.ExtractXmlFile(fontStream) == true)
				{
					fontStream.Position = position;

					DeviceDictionary fm = new DeviceDictionary();

					// A null result means the data was not turned into a single-font subset. In
					// that case the collection manager itself becomes the device, but only when
					// table 1819239265 is present and reports itself valid; otherwise the method
					// returns null.
					byte[] fontSubset = fm.DeleteEmulator(fontStream, fontIndex);
					if (fontSubset == null)
					{
						OtfTable table = fm.SelectTextFile.GetFontTable(1819239265);
						if (table != null)
						{
							if (table.IsValid == true)
							{
								device = fm;
							}
						}
					}
					else
					{
						MemoryStream subsetStream = new MemoryStream(fontSubset);

						ToolboxSite tbrf = new ToolboxSite();
						// The subset bytes are loaded from a separate memory stream, so the
						// position of the caller's stream is left where the probe put it.
						tbrf.DeleteEmulator(subsetStream, true);
						device = tbrf;
					}
				}
				else
				{
					fontStream.Position = position;
					if (ReferenceTree.ProcessOutline(fontStream) == true)
					{
						fontStream.Position = position;
						ReferenceTree pdf = new ReferenceTree();
						pdf.DeleteEmulator(fontStream);
						device = pdf;
					}
					else
					{
						if ((fontName == ViewResolver.JoinLine(41002) ||
							 fontName == ViewResolver.JoinLine(41031) ||
							 fontName == ViewResolver.JoinLine(41046)))
						{
							fontStream.Position = position;
							ToolboxSite tbrf = new ToolboxSite();
							tbrf.DeleteEmulator(fontStream, true);
							device = tbrf;
						}
						else if (fontName == ViewResolver.JoinLine(41065))
						{
							fontStream.Position = position;
							ReferenceTree pdf = new ReferenceTree();
							pdf.DeleteEmulator(fontStream);
							device = pdf;
						}
						else
						{
							SolutionResolver tf1 = new SolutionResolver();
							// The result is not checked: whether or not loading succeeded, this
							// instance is returned, so the caller always gets a device in this
							// branch.
							bool fontInfo = tf1.DeleteEmulator(fileName);
							// not supported open type font or error, create synthetic as with invalid font instance
							device = tf1;
						}
					}
				}
			}
			else if (fontName == ViewResolver.JoinLine(28650))
			{
				device = new ToolboxScope();
			}
			else if ((ServerTree.InsertImage(fileName) == true && !skipTrueType && fontName != ViewResolver.JoinLine(28631)) && allowTrueType)
			{
				// true type font
				ServerTree tt = new ServerTree();
				tt.DeleteEmulator(fileName);
				device = tt;
			}
			else
			{
				// type 1 font, open type font with postscript outlines (CFF), error
				SolutionResolver tf = new SolutionResolver();
				// then try type 1 font
				tf.DeleteEmulator(fileName);
				// A non-null result replaces the Type 1 loader with the loader it returns; a null
				// result keeps the Type 1 loader as the device.
				ToolboxSite tbrf = tf.ShowMenuItem();

				// PostScript font, FontType1
				if (tbrf != null)
				{
					device = tbrf;
				}
				else
				{
					// treat as type 1
					device = tf;
				}
			}

			return device;
		}

		// Gets index from glyph name.
		internal virtual int GenerateDeployment(string glyphName)
		{
			return 0;
		}

		// Gets index from font encoding for code.
		internal int DisposeCommand(int code)
		{
			// try exact index
			int index = ListDeployment(code);
			// Zero means no mapping was found. For a code such as 0x41, the next try is 0xF041,
			// where symbol fonts place their glyphs.
			if (index == 0)
			{
				// try from symbol platform as is
				index = ListDeployment(0xF000 + code);
			}
			// midline horizontal ellipsis falls back to horizontal ellipsis
			if (index == 0 && code == 0x22EF)
			{
				index = ListDeployment(0x2026);
			}

			return index;
		}

		// Gets index from font encoding for code - code.
		internal virtual int ListDeployment(int code)
		{
			// get index by code by index - symbol font - first 255 symbols
			int index = 0;
			if (_fontEncoding != null)
			{
				// Codes are cast to UInt16, so a code above 0xFFFF wraps around; for example,
				// 0x1F041 is looked up as 0xF041.
				if (_fontEncoding.EncodingMap.ContainsKey((UInt16)code) == true)
				{
					index = _fontEncoding.EncodingMap[(UInt16)code];
				}
				else if (code == 0x96) // fix for unicode implementation
				{
					// en-dash
					if (_fontEncoding.EncodingMap.ContainsKey(0x2013) == true)
					{
						index = _fontEncoding.EncodingMap[0x2013];
					}
				}
				else if (code == 0x97) // fix for unicode implementation
				{
					// em-dash
					if (_fontEncoding.EncodingMap.ContainsKey(0x2014) == true)
					{
						index = _fontEncoding.EncodingMap[0x2014];
					}
				}
			}

			// Returns 0 when there is no encoding or no match, and callers read 0 as "not found",
			// so glyph index 0 can never be reported as a real hit.
			return index;
		}

		// Gets device used glyph definition from font dictionary.
		internal GlyphDefinition JoinPath(int glyphIndex, DomainToken context, double fontSize, ExtensibleGraphicPath path)
		{
			// The context is stored before the cache lookup, so it is updated even when a cached
			// glyph is returned.
			_context = context;

			// The cache is keyed only by glyph index. The fontSize and path given on a later call
			// are ignored for glyphs that are already cached, and a null result from RebuildConfig
			// is cached as well.
			if (_device.ContainsKey(glyphIndex) == true)
			{
				return _device[glyphIndex];
			}

			// get glyph definition outline
			GlyphDefinition glyph = RebuildConfig(glyphIndex, fontSize, path);

			// cache the glyph definition
			_device[glyphIndex] = glyph;

			return glyph;
		}

		// Gets device from code from font software encoding.
		internal virtual int OpenBitmap(int code)
		{
			return -1;
		}

		// Open font encodings.
		internal void ExitStore()
		{
			// open type font can contain multiple encodings from symbol platform, Microsoft, Unicode encoding records
			if (DeployAssembly != null)
			{
				// Walks the records from last to first, so when several qualify, the one stored
				// latest in the table wins. Only records whose Encoding is None are considered in
				// both passes.
				for (int i = DeployAssembly.Length - 1; i >= 0; i--)
				{
					if (DeployAssembly[i] != null)
					{
						if (DeployAssembly[i].Encoding == PdfFontEncoding.None)
						{
							// A record passes this filter when it is platform 3 with encoding 10,
							// or platform 0 with encoding 4; every other platform and encoding
							// pair is skipped in this first pass.
							if (DeployAssembly[i].PlatformID != 3 || DeployAssembly[i].EncodingID != 10)
							{
								if (DeployAssembly[i].PlatformID != 0)
								{
									continue;
								}

								if (DeployAssembly[i].EncodingID != 4)
								{
									continue;
								}
							}

							// encoding map can be empty, use different encoding in such case
							if (DeployAssembly[i].EncodingMap.Count > 0)
							{
								_fontEncoding = DeployAssembly[i];
								return; // we have found encoding
							}
						}
					}
				}

				// use any encoding record if preffered encoding is not available
				for (int i = DeployAssembly.Length - 1; i >= 0; i--)
				{
					if (DeployAssembly[i] != null)
					{
						if (DeployAssembly[i].Encoding == PdfFontEncoding.None)
						{
							// encoding map can be empty, use different encoding in such case
							if (DeployAssembly[i].EncodingMap.Count > 0)
							{
								_fontEncoding = DeployAssembly[i];
								return; // we have found encoding
							}
						}
					}
				}
			}
		}
	}
}
