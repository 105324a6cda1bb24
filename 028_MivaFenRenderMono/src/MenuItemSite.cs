/*
 * Base type for loaded font objects. FindReference inspects a stream, or without one the font type
 * and name, and returns the MenuItemSite-derived reader that fits it. Character codes reach glyphs
 * through the encoding table in timerCache: LoadResource (or the QuoteTextFile setter) selects it,
 * and UpdateTreeNode and RegisterAction map codes to glyph indexes. OpenLine then turns an index
 * into a cached glyph definition. Until timerCache is set, every code maps to glyph 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Mono
{
	partial class MenuItemSite
	{
		/// <summary>
		/// Device from the most recent OpenLine call, exposed through ShowForm.
		/// </summary>
		private DeviceDesigner showForm;
		protected ToolbarOptions nextLog;
		private int sortClient;
		private int publishStore;
		private int saveResource;
		private int testDirectory;
		private int disconnectAssistant;
		private string cleanVector;
		private string addProject;
		private int buildToolbox;
		/// <summary>
		/// Encoding table used for every code-to-glyph lookup; while it is null all lookups return
		/// 0.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable timerCache;
		protected string[] sessionSet;
		protected MivaFen.Rendering.Core.BoundingBox fontList;
		protected ushort keywordsPosition;
		protected short outputPosition;
		protected short nodeToken;
		protected short logID;
		protected short captionID;
		protected short generator;
		protected short captionDisposed;
		protected short urlMap;
		/// <summary>
		/// Glyph definitions keyed only by glyph index, filled lazily by OpenLine.
		/// </summary>
		private Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition> glyphCache;

		internal MenuItemSite()
		{
			glyphCache = new Dictionary<int, MivaFen.Rendering.Core.Fonts.GlyphDefinition>();
		}

		internal DeviceDesigner ShowForm
		{
			get { return showForm; }
		}

		internal ToolbarOptions ReduceFile
		{
			get { return nextLog; }
		}

		internal int SortClient
		{
			get { return sortClient; }
			set { sortClient = value; }
		}

		internal int PublishStore
		{
			get { return publishStore; }
			set { publishStore = value; }
		}

		internal int SaveResource
		{
			get { return saveResource; }
			set { saveResource = value; }
		}

		internal int TestDirectory
		{
			get { return testDirectory; }
			set { testDirectory = value; }
		}

		internal int DisconnectAssistant
		{
			get { return disconnectAssistant; }
			set { disconnectAssistant = value; }
		}

		internal string CleanVector
		{
			get { return cleanVector; }
			set { cleanVector = value; }
		}

		internal string AddProject
		{
			get { return addProject; }
			set { addProject = value; }
		}

		internal int BuildToolbox
		{
			get { return buildToolbox; }
			set { buildToolbox = value; }
		}

		internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable QuoteTextFile
		{
			get { return timerCache; }
			set { timerCache = value; }
		}

		internal virtual string[] EnableAspect
		{
			get { return sessionSet; }
			set { sessionSet = value; }
		}

		internal MivaFen.Rendering.Core.BoundingBox CleanBitmap
		{
			get { return fontList; }
			set { fontList = value; }
		}

		internal ushort EditTemplate
		{
			get { return keywordsPosition; }
			set { keywordsPosition = value; }
		}

		internal short OpenProcess
		{
			get { return outputPosition; }
			set { outputPosition = value; }
		}

		internal short ToggleToolbar
		{
			get { return nodeToken; }
			set { nodeToken = value; }
		}

		internal short CloseMenu
		{
			get { return logID; }
			set { logID = value; }
		}

		internal short ViewDomain
		{
			get { return captionID; }
			set { captionID = value; }
		}

		internal short OpenStub
		{
			get { return generator; }
			set { generator = value; }
		}

		internal short AttachNetwork
		{
			get { return captionDisposed; }
			set { captionDisposed = value; }
		}

		internal short FreeAssistant
		{
			get { return urlMap; }
			set { urlMap = value; }
		}

		internal static MenuItemSite FindReference(Stream stream, string fontType, string fontName, int fontIndex, bool firstOption, bool secondOption)
		{
			MenuItemSite result = null;
			if (stream != null)
			{
				// Each detector and parser reads from the stream, so the start is saved and
				// Position is rewound before every probe and every parse.
				long startPosition = stream.Position;
				if (ImageHelper.InsertMethod(stream))
				{
					stream.Position = startPosition;
					ImageHelper helper = new ImageHelper();
					// A null result means the stream is used unconverted, and it is accepted only
					// if the table with that numeric tag exists and is valid; otherwise result
					// stays null.
					byte[] convertedData = helper.SavePath(stream, fontIndex);
					if (convertedData == null)
					{
						MivaFen.Graphics.Fonts.Otf.OtfTable table = helper.ConnectXmlFile.GetFontTable(1819239265);
						if ((object)table != null && table.IsValid)
						{
							result = helper;
						}
					}
					else
					{
						// Converted bytes are parsed again as a PageDictionary from an in-memory
						// stream.
						MemoryStream convertedStream = new MemoryStream(convertedData);
						PageDictionary convertedFont = new PageDictionary();
						convertedFont.SavePath(convertedStream, true);
						result = convertedFont;
					}
				}
				else
				{
					stream.Position = startPosition;
					if (AddinSet.InsertOptions(stream))
					{
						stream.Position = startPosition;
						AddinSet addinSet = new AddinSet();
						addinSet.SavePath(stream);
						result = addinSet;
					}
					else if (fontType == IconManager.UpdateDrive(40039) || fontType == IconManager.UpdateDrive(40068) || fontType == IconManager.UpdateDrive(40083))
					{
						stream.Position = startPosition;
						PageDictionary pageDictionary = new PageDictionary();
						pageDictionary.SavePath(stream, true);
						result = pageDictionary;
					}
					else if (fontType == IconManager.UpdateDrive(40102))
					{
						stream.Position = startPosition;
						AddinSet addinSet = new AddinSet();
						addinSet.SavePath(stream);
						result = addinSet;
					}
					else
					{
						MethodInfo methodInfo = new MethodInfo();
						methodInfo.SavePath(fontName);
						result = methodInfo;
					}
				}
			}
			else if (fontType == IconManager.UpdateDrive(1027))
			{
				result = new ControlProvider();
			}
			else if ((MemoryAttribute.IncreaseStub(fontName) && !firstOption && fontType != IconManager.UpdateDrive(1008)) & secondOption)
			{
				MemoryAttribute memoryAttribute = new MemoryAttribute();
				memoryAttribute.SavePath(fontName);
				result = memoryAttribute;
			}
			else
			{
				MethodInfo methodInfo = new MethodInfo();
				methodInfo.SavePath(fontName);
				// A PageDictionary resolved by the MethodInfo is preferred when one comes back.
				PageDictionary pageDictionary = methodInfo.ResolveProcess();
				if (pageDictionary != null)
				{
					result = pageDictionary;
				}
				else
				{
					result = methodInfo;
				}
			}
			// Null only when a stream is given, the ImageHelper path yields no converted bytes and
			// the tagged table is missing or invalid; every other branch assigns a reader.
			return result;
		}

		internal virtual int RebuildFunction(string name)
		{
			return 0;
		}

		/// <summary>
		/// Glyph index 0 means not found, which triggers the retries: first code plus 61440, then,
		/// only for 8943, code 8230. For example, code 65 missing from the map is retried as 61505.
		/// </summary>
		internal int RegisterAction(int code)
		{
			int glyphIndex = UpdateTreeNode(code);
			if (glyphIndex == 0)
			{
				glyphIndex = UpdateTreeNode(61440 + code);
			}
			if (glyphIndex == 0 && code == 8943)
			{
				glyphIndex = UpdateTreeNode(8230);
			}
			return glyphIndex;
		}

		/// <summary>
		/// The code is cast to ushort, so values above 65535 wrap (65601 becomes 65). Codes 150 and
		/// 151 fall back to 8211 and 8212 only when they are absent themselves. Returns 0 when
		/// there is no table or no match.
		/// </summary>
		internal virtual int UpdateTreeNode(int code)
		{
			int glyphIndex = 0;
			if (timerCache != null)
			{
				if (timerCache.EncodingMap.ContainsKey((ushort)code))
				{
					glyphIndex = timerCache.EncodingMap[(ushort)code];
				}
				else if (code == 150)
				{
					if (timerCache.EncodingMap.ContainsKey(8211))
					{
						glyphIndex = timerCache.EncodingMap[8211];
					}
				}
				else if (code == 151)
				{
					if (timerCache.EncodingMap.ContainsKey(8212))
					{
						glyphIndex = timerCache.EncodingMap[8212];
					}
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// The device is recorded on every call, including cache hits. On a miss, OpenConnection
		/// builds the glyph and whatever it returns is cached. Because the key ignores size and
		/// path, a later call for the same index with another size gets the first result.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition OpenLine(int glyphIndex, DeviceDesigner device, double size, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			showForm = device;
			if (glyphCache.ContainsKey(glyphIndex))
			{
				return glyphCache[glyphIndex];
			}
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = OpenConnection(glyphIndex, size, path);
			glyphCache[glyphIndex] = glyph;
			return glyph;
		}

		internal virtual int DisconnectView(int code)
		{
			return -1;
		}

		/// <summary>
		/// Scans from the last table backwards in two passes. The first pass takes a non-empty
		/// table with encoding value 2 that uses one of the OpenType full-Unicode platform/encoding
		/// pairs (3/10 or 0/4). Failing that, the second pass takes any non-empty table with
		/// encoding value 2. If nothing qualifies, timerCache keeps its previous value.
		/// </summary>
		internal void LoadResource()
		{
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] tables = PublishDockingPane;
			if (tables != null)
			{
				for (int i = tables.Length - 1; i >= 0; i--)
				{
					MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable table = tables[i];
					if (table != null && table.Encoding == (MivaFen.Core.Encodings.PdfFontEncoding)2)
					{
						bool isFullUnicode = (table.PlatformID == 3 && table.EncodingID == 10) || (table.PlatformID == 0 && table.EncodingID == 4);
						if (isFullUnicode && table.EncodingMap.Count > 0)
						{
							timerCache = table;
							return;
						}
					}
				}
				for (int i = tables.Length - 1; i >= 0; i--)
				{
					MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable table = tables[i];
					if (table != null && table.Encoding == (MivaFen.Core.Encodings.PdfFontEncoding)2 && table.EncodingMap.Count > 0)
					{
						timerCache = table;
						return;
					}
				}
			}
		}
	}
}
