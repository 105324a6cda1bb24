/*
 * Picks and loads a font parser, then serves glyph lookups from the chosen encoding table.
 * CloneRegistry probes the stream and picks among ViewContext, PageToken, SolutionDesigner,
 * TextFileManager, DialogScope and ViewSettings, or returns null. FindTreeNode sets fontMap from
 * ExtractControl. TestSymbol and ReduceMethod look codes up in fontMap and return 0 when nothing
 * matches. AttachImage caches each GlyphDefinition from RegisterForm by glyph id, so RegisterForm
 * runs once per id on this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal partial class DomainToken
	{
		internal DomainToken()
		{
			// Created here so AttachImage can index the cache without a null check.
			this.glyphCache = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Returns null only when the stream passes the ViewContext probe, FindDomain returns no
		/// bytes, and table 1819239265 is missing or invalid. Without a stream, text and the two
		/// flags choose the parser.
		/// </summary>
		internal static DomainToken CloneRegistry(Stream image, string text, string disposingContext, int codePage, bool convertString, bool visitTransaction)
		{
			DomainToken result = null;
			if (image != null)
			{
				// Each probe and parser reads from the stream, so the start position is restored
				// before every later read.
				long position = image.Position;
				if (ViewContext.RegisterSelection(image))
				{
					image.Position = position;
					ViewContext pdfCmapParser = new ViewContext();
					byte[] array = pdfCmapParser.FindDomain(image, codePage);
					// With no extracted bytes, the ViewContext itself is the result, but only if
					// that table exists and is valid.
					if (array == null)
					{
						OtfTable fontTable = pdfCmapParser.OrderDirectory.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							result = pdfCmapParser;
						}
					}
					else
					{
						// The extracted bytes are parsed as a separate in-memory stream, not from
						// the original one.
						MemoryStream stream = new MemoryStream(array);
						PageToken cMapEmbededInToFont = new PageToken();
						cMapEmbededInToFont.FindDomain(stream, true);
						result = cMapEmbededInToFont;
					}
				}
				else
				{
					image.Position = position;
					if (SolutionDesigner.FindAction(image))
					{
						image.Position = position;
						SolutionDesigner openTypeFontFile = new SolutionDesigner();
						openTypeFontFile.FindDomain(image);
						result = openTypeFontFile;
					}
					else if (text == ProcessEditor.RebuildConfig(42818) || text == ProcessEditor.RebuildConfig(42847) || text == ProcessEditor.RebuildConfig(42862))
					{
						image.Position = position;
						PageToken cMapEmbededInToFont2 = new PageToken();
						cMapEmbededInToFont2.FindDomain(image, true);
						result = cMapEmbededInToFont2;
					}
					else if (text == ProcessEditor.RebuildConfig(42881))
					{
						image.Position = position;
						SolutionDesigner openTypeFontFile2 = new SolutionDesigner();
						openTypeFontFile2.FindDomain(image);
						result = openTypeFontFile2;
					}
					else
					{
						// This is the fallback when no probe or text value matches. It parses
						// disposingContext and never reads the stream.
						TextFileManager cffUndefinedFontFile = new TextFileManager();
						bool flag = cffUndefinedFontFile.FindDomain(disposingContext);
						result = cffUndefinedFontFile;
					}
				}
			}
			else if (text == ProcessEditor.RebuildConfig(3225))
			{
				result = new DialogScope();
			}
			else if (ViewSettings.FreeAddin(disposingContext) && !convertString && text != ProcessEditor.RebuildConfig(3206) && visitTransaction)
			{
				ViewSettings pdfFontParser = new ViewSettings();
				pdfFontParser.FindDomain(disposingContext);
				result = pdfFontParser;
			}
			else
			{
				TextFileManager cffUndefinedFontFile2 = new TextFileManager();
				cffUndefinedFontFile2.FindDomain(disposingContext);
				// SearchPackage's PageToken is used when it returns one. Otherwise the
				// TextFileManager is returned as is.
				PageToken ttfParser = cffUndefinedFontFile2.SearchPackage();
				if (ttfParser != null)
				{
					result = ttfParser;
				}
				else
				{
					result = cffUndefinedFontFile2;
				}
			}
			return result;
		}

		internal virtual int ResolveRegistry(string image)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code, then the code plus 61440, then 8230 for 8943 alone. For example, code 65
		/// retries as 61505. A 0 result means every attempt failed.
		/// </summary>
		internal int ReduceMethod(int image)
		{
			int num = this.TestSymbol(image);
			if (num == 0)
			{
				num = this.TestSymbol(61440 + image);
			}
			if (num == 0 && image == 8943)
			{
				num = this.TestSymbol(8230);
			}
			return num;
		}

		/// <summary>
		/// The lookup key is cut to 16 bits, so 65601 looks up key 65. The 150 and 151 checks use
		/// the full value. Code 150 falls back to key 8211 and 151 to 8212, and only when the
		/// direct key is absent. The result is 0 when fontMap is null.
		/// </summary>
		internal virtual int TestSymbol(int image)
		{
			int result = 0;
			if (this.fontMap != null)
			{
				if (this.fontMap.EncodingMap.ContainsKey((int)((ushort)image)))
				{
					result = this.fontMap.EncodingMap[(int)((ushort)image)];
				}
				else if (image == 150)
				{
					if (this.fontMap.EncodingMap.ContainsKey(8211))
					{
						result = this.fontMap.EncodingMap[8211];
					}
				}
				else if (image == 151 && this.fontMap.EncodingMap.ContainsKey(8212))
				{
					result = this.fontMap.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// fontContext is replaced on every call, cache hit or not. On a hit, codePage and uri are
		/// ignored, and the glyph built by the first call for that id is returned.
		/// </summary>
		internal GlyphDefinition AttachImage(int image, StubEditor text, double codePage, ExtensibleGraphicPath uri)
		{
			this.fontContext = text;
			if (this.glyphCache.ContainsKey(image))
			{
				return this.glyphCache[image];
			}
			GlyphDefinition definition = this.RegisterForm(image, codePage, uri);
			this.glyphCache[image] = definition;
			return definition;
		}

		internal virtual int DisposeSelection(int image)
		{
			return -1;
		}

		/// <summary>
		/// The first pass scans from the end of ExtractControl for a non-empty Unicode record with
		/// platform 3 and encoding 10, or platform 0 and encoding 4. The second pass takes any
		/// non-empty Unicode record. When neither pass matches, fontMap keeps its earlier value.
		/// </summary>
		internal void FindTreeNode()
		{
			if (this.ExtractControl != null)
			{
				for (int i = this.ExtractControl.Length - 1; i >= 0; i--)
				{
					if (this.ExtractControl[i] != null && this.ExtractControl[i].Encoding == PdfFontEncoding.Unicode && ((this.ExtractControl[i].PlatformID == 3 && this.ExtractControl[i].EncodingID == 10) || (this.ExtractControl[i].PlatformID == 0 && this.ExtractControl[i].EncodingID == 4)) && this.ExtractControl[i].EncodingMap.Count > 0)
					{
						this.fontMap = this.ExtractControl[i];
						return;
					}
				}
				for (int j = this.ExtractControl.Length - 1; j >= 0; j--)
				{
					if (this.ExtractControl[j] != null && this.ExtractControl[j].Encoding == PdfFontEncoding.Unicode && this.ExtractControl[j].EncodingMap.Count > 0)
					{
						this.fontMap = this.ExtractControl[j];
						return;
					}
				}
			}
		}

		internal StubEditor DisableCondition
		{
			get
			{
				return this.fontContext;
			}
		}

		internal ActivityResolver ShowEditor
		{
			get
			{
				return this.resolver;
			}
		}

		internal int UpdateProject { get; set; }

		internal int QuoteDeployment { get; set; }

		internal int BuildDevice { get; set; }

		internal int InsertPartition { get; set; }

		internal int ReplaceDomain { get; set; }

		internal string ReplaceOutline { get; set; }

		internal string FreeConfig { get; set; }

		internal int FreeAssistant { get; set; }

		internal virtual OtfEncodingRecordTable UpdateOptions
		{
			get
			{
				return this.fontMap;
			}
			set
			{
				this.fontMap = value;
			}
		}

		internal virtual string[] DisposeDockingPane
		{
			get
			{
				return this._encoding;
			}
			set
			{
				this._encoding = value;
			}
		}

		internal BoundingBox DeleteAssembly
		{
			get
			{
				return this._glyphBoundingBox;
			}
			set
			{
				this._glyphBoundingBox = value;
			}
		}

		internal ushort ClearImage
		{
			get
			{
				return this._maxComponentElements;
			}
			set
			{
				this._maxComponentElements = value;
			}
		}

		internal short ClearTeltanex
		{
			get
			{
				return this._maxComponentDepth;
			}
			set
			{
				this._maxComponentDepth = value;
			}
		}

		internal short RebuildTreeNode
		{
			get
			{
				return this._maxComponentContours;
			}
			set
			{
				this._maxComponentContours = value;
			}
		}

		internal short AttachDevice
		{
			get
			{
				return this._maxContours;
			}
			set
			{
				this._maxContours = value;
			}
		}

		internal short ShowWindow
		{
			get
			{
				return this._maxPoints;
			}
			set
			{
				this._maxPoints = value;
			}
		}

		internal short ClearAddin
		{
			get
			{
				return this._maxPointsInIndex;
			}
			set
			{
				this._maxPointsInIndex = value;
			}
		}

		internal short LoadNetwork
		{
			get
			{
				return this._maxSizeOfInstructions;
			}
			set
			{
				this._maxSizeOfInstructions = value;
			}
		}

		internal short PublishToolbox
		{
			get
			{
				return this._maxZones;
			}
			set
			{
				this._maxZones = value;
			}
		}

		private StubEditor fontContext;

		protected ActivityResolver resolver;

		/// <summary>
		/// Table used by TestSymbol. It is set through FindTreeNode or UpdateOptions and may be
		/// null.
		/// </summary>
		protected OtfEncodingRecordTable fontMap;

		protected string[] _encoding;

		protected BoundingBox _glyphBoundingBox;

		protected ushort _maxComponentElements;

		protected short _maxComponentDepth;

		protected short _maxComponentContours;

		protected short _maxContours;

		protected short _maxPoints;

		protected short _maxPointsInIndex;

		protected short _maxSizeOfInstructions;

		protected short _maxZones;

		/// <summary>
		/// Keyed by glyph id only and never cleared, so entries stay for the life of the instance.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphCache;
	}
}
