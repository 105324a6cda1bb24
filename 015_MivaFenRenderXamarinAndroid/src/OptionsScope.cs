/*
 * Builds and serves a font object for rendering. The static factory PrintTeltanex inspects a
 * stream, a font type string, a font name and two flags, and returns one of several OptionsScope
 * subclasses. ConnectCondition then chooses one encoding record table from the UncheckQueue
 * candidates and stores it. ReduceFunction and GenerateMenu use that table to map character codes
 * to glyph indices. GenerateGroup turns glyph indices into cached GlyphDefinitions through
 * ViewClient. Until a table is chosen by ConnectCondition or set through BuildBitmap, every
 * character lookup yields glyph index 0.
 */
using System;

using System.Collections.Generic;

using System.IO;

using MivaFen.Core.Encodings;

using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Rendering.Core;

using MivaFen.Rendering.Core.Fonts;



namespace MivaFen.Render.Xamarin.Android

{

	// Type: MivaFen.Render.Xamarin.Android.OptionsScope

	internal partial class OptionsScope

	{

		// Field

		private ToolboxSet activeReason;



		// Field

		protected TextFileFactory rootUserData;



		// Field

		private int uriToken;



		// Field

		private int addressEnabled;



		// Field

		private int propStoreCollection;



		// Field

		private int firstFont;



		// Field

		private int nextOutput;



		// Field

		private string cancelID;



		// Field

		private string urlDisposed;



		// Field

		private int rootSession;



		// Field

		protected OtfEncodingRecordTable propStoreCount;



		// Field

		protected string[] timerCount;



		// Field

		protected BoundingBox idID;



		// Field

		protected ushort lineEnabled;



		// Field

		protected short dataEnabled;



		// Field

		protected short captionHandle;



		// Field

		protected short childGenerator;



		// Field

		protected short outputHandle;



		// Field

		protected short lastVersion;



		// Field

		protected short optionsInitialized;



		// Field

		protected short logLength;



		// Field

		private Dictionary<int, GlyphDefinition> glyphCache;



		// Constructors

		internal OptionsScope()

		{

			// Keyed by glyph index alone and filled only by GenerateGroup; no code here removes
			// entries.
			glyphCache = new Dictionary<int, GlyphDefinition>();

		}



		// Properties

		internal ToolboxSet ExtractMenu

		{

			get

			{

				return activeReason;

			}

		}



		internal TextFileFactory QuoteDomain

		{

			get

			{

				return rootUserData;

			}

		}



		internal int OpenSelection

		{

			get

			{

				return uriToken;

			}

			set

			{

				uriToken = value;

			}

		}



		internal int SearchDeployment

		{

			get

			{

				return addressEnabled;

			}

			set

			{

				addressEnabled = value;

			}

		}



		internal int JoinPartition

		{

			get

			{

				return propStoreCollection;

			}

			set

			{

				propStoreCollection = value;

			}

		}



		internal int IncreaseBookmark

		{

			get

			{

				return firstFont;

			}

			set

			{

				firstFont = value;

			}

		}



		internal int RebuildMenuItem

		{

			get

			{

				return nextOutput;

			}

			set

			{

				nextOutput = value;

			}

		}



		internal string NavigateTextFile

		{

			get

			{

				return cancelID;

			}

			set

			{

				cancelID = value;

			}

		}



		internal string IncreaseControl

		{

			get

			{

				return urlDisposed;

			}

			set

			{

				urlDisposed = value;

			}

		}



		internal int CheckFunction

		{

			get

			{

				return rootSession;

			}

			set

			{

				rootSession = value;

			}

		}



		/// <summary>
		/// GenerateMenu reads this table, so setting it to null makes every later lookup return 0.
		/// </summary>
		internal virtual OtfEncodingRecordTable BuildBitmap

		{

			get

			{

				return propStoreCount;

			}

			set

			{

				propStoreCount = value;

			}

		}



		internal virtual string[] CheckStream

		{

			get

			{

				return timerCount;

			}

			set

			{

				timerCount = value;

			}

		}



		internal BoundingBox DisposeStore

		{

			get

			{

				return idID;

			}

			set

			{

				idID = value;

			}

		}



		internal ushort ReplaceDeployment

		{

			get

			{

				return lineEnabled;

			}

			set

			{

				lineEnabled = value;

			}

		}



		internal short EditOptions

		{

			get

			{

				return dataEnabled;

			}

			set

			{

				dataEnabled = value;

			}

		}



		internal short EnableSolution

		{

			get

			{

				return captionHandle;

			}

			set

			{

				captionHandle = value;

			}

		}



		internal short AllocateDisk

		{

			get

			{

				return childGenerator;

			}

			set

			{

				childGenerator = value;

			}

		}



		internal short EditBookmark

		{

			get

			{

				return outputHandle;

			}

			set

			{

				outputHandle = value;

			}

		}



		internal short OpenClient

		{

			get

			{

				return lastVersion;

			}

			set

			{

				lastVersion = value;

			}

		}



		internal short RegisterFile

		{

			get

			{

				return optionsInitialized;

			}

			set

			{

				optionsInitialized = value;

			}

		}



		internal short RegisterDeployment

		{

			get

			{

				return logLength;

			}

			set

			{

				logLength = value;

			}

		}



		// Methods

		internal static OptionsScope PrintTeltanex(Stream stream, string fontType, string fontName, int fontIndex, bool previousQuery, bool nextColor)

		{

			// Stays null only when the stream passes CopyEmulator, RemoveClient returns no data,
			// and the table fetched by that tag is missing or not valid; every other branch
			// assigns a font.
			OptionsScope font = null;

			if (stream != null)

			{

				long startPosition;

				// Each detection probe reads bytes from the stream, so the start position is
				// restored before the next probe and before the chosen reader parses the stream.
				startPosition = stream.Position;

				if (EmulatorOptions.CopyEmulator(stream))

				{

					stream.Position = startPosition;

					EmulatorOptions otfFont;

					otfFont = new EmulatorOptions();

					byte[] fontData;

					fontData = otfFont.RemoveClient(stream, fontIndex);

					// With no data returned, the parsed EmulatorOptions itself is used, but only
					// when that table exists and reports IsValid.
					if (fontData == null)

					{

						OtfTable locaTable;

						locaTable = otfFont.NavigateGroup.GetFontTable(1819239265);

						if (locaTable != null)

						{

							if (locaTable.IsValid)

							{

								font = otfFont;

							}

						}

					}

					else

					{

						MemoryStream dataStream;

						// Returned bytes are parsed as a RegistrySite from memory instead of from
						// the original stream.
						dataStream = new MemoryStream(fontData);

						RegistrySite convertedFont;

						convertedFont = new RegistrySite();

						convertedFont.RemoveClient(dataStream, true);

						font = convertedFont;

					}

				}

				else

				{

					stream.Position = startPosition;

					if (ComponentSet.GenerateWindow(stream))

					{

						stream.Position = startPosition;

						ComponentSet detectedFont;

						detectedFont = new ComponentSet();

						detectedFont.RemoveClient(stream);

						font = detectedFont;

					}

					else if (fontType == AssistantSerializer.CopyClient(41855) || (fontType == AssistantSerializer.CopyClient(41884) || fontType == AssistantSerializer.CopyClient(41899)))

					{

						stream.Position = startPosition;

						RegistrySite registryFont;

						registryFont = new RegistrySite();

						registryFont.RemoveClient(stream, true);

						font = registryFont;

					}

					else if (fontType == AssistantSerializer.CopyClient(41918))

					{

						stream.Position = startPosition;

						ComponentSet componentFont;

						componentFont = new ComponentSet();

						componentFont.RemoveClient(stream);

						font = componentFont;

					}

					else

					{

						// For an unrecognised stream, the stream is ignored and the font is loaded
						// by name.
						GroupEventArgs namedFont;

						namedFont = new GroupEventArgs();

						namedFont.RemoveClient(fontName);

						font = namedFont;

					}

				}

			}

			else if (fontType == AssistantSerializer.CopyClient(3469))

			{

				font = new AssistantScope();

			}

			else if ((TeltanexEditor.TestPage(fontName) && !previousQuery && fontType != AssistantSerializer.CopyClient(3450)) & nextColor)

			{

				TeltanexEditor pictureFont;

				pictureFont = new TeltanexEditor();

				pictureFont.RemoveClient(fontName);

				font = pictureFont;

			}

			else

			{

				GroupEventArgs fallbackFont;

				fallbackFont = new GroupEventArgs();

				fallbackFont.RemoveClient(fontName);

				RegistrySite embeddedFont;

				// A RegistrySite obtained from the named font is preferred; the GroupEventArgs is
				// kept only when DetachForm yields null.
				embeddedFont = fallbackFont.DetachForm();

				if (embeddedFont != null)

				{

					font = embeddedFont;

				}

				else

				{

					font = fallbackFont;

				}

			}

			return font;

		}



		internal virtual int UnregisterDomain(string name)

		{

			// The base class resolves no names; subclasses that override this supply real results.
			return 0;

		}



		/// <summary>
		/// Tries the raw code, then the code offset by 61440, then maps 8943 to 8230; 0 from every
		/// attempt means no glyph.
		/// </summary>
		internal int ReduceFunction(int charCode)

		{

			int glyphIndex;

			glyphIndex = GenerateMenu(charCode);

			if (glyphIndex == 0)

			{

				// Because GenerateMenu truncates to ushort, large sums wrap: 8943 + 61440 = 70383
				// is looked up as 70383 − 65536 = 4847.
				glyphIndex = GenerateMenu(61440 + charCode);

			}

			if (glyphIndex == 0 && charCode == 8943)

			{

				glyphIndex = GenerateMenu(8230);

			}

			return glyphIndex;

		}



		internal virtual int GenerateMenu(int charCode)

		{

			int glyphIndex;

			glyphIndex = 0;

			if (propStoreCount != null)

			{

				// The code is cast to ushort before lookup, so 65601 is looked up as 65. Codes 150
				// and 151 fall back to 8211 and 8212 only when the raw code itself is not mapped.
				if (propStoreCount.EncodingMap.ContainsKey((int)(ushort)charCode))

				{

					glyphIndex = propStoreCount.EncodingMap[(int)(ushort)charCode];

				}

				else if (charCode == 150)

				{

					if (propStoreCount.EncodingMap.ContainsKey(8211))

					{

						glyphIndex = propStoreCount.EncodingMap[8211];

					}

				}

				else if (charCode == 151)

				{

					if (propStoreCount.EncodingMap.ContainsKey(8212))

					{

						glyphIndex = propStoreCount.EncodingMap[8212];

					}

				}

			}

			return glyphIndex;

		}



		internal GlyphDefinition GenerateGroup(int glyphIndex, ToolboxSet toolbox, double size, ExtensibleGraphicPath path)

		{

			// The toolbox is stored before the cache check, so ExtractMenu reflects the last
			// caller even on a cache hit.
			activeReason = toolbox;

			if (glyphCache.ContainsKey(glyphIndex))

			{

				// A hit ignores size and path, so the glyph built on the first request for an
				// index is returned for every later size.
				return glyphCache[glyphIndex];

			}

			GlyphDefinition glyph;

			glyph = ViewClient(glyphIndex, size, path);

			glyphCache[glyphIndex] = glyph;

			return glyph;

		}



		internal virtual int GenerateTeltanex(int code)

		{

			// The base class always reports -1, meaning no mapping.
			return -1;

		}



		internal void ConnectCondition()

		{

			// A null queue, or one with no usable Unicode record, leaves the current table
			// unchanged.
			if (UncheckQueue != null)

			{

				// The first pass scans from the last record backward. It accepts a Unicode record
				// with a non-empty map only when its platform and encoding pair is (3,10) or
				// (0,4).
				for (int i = UncheckQueue.Length - 1; i >= 0; i--)

				{

					if (UncheckQueue[i] != null)

					{

						if (UncheckQueue[i].Encoding == PdfFontEncoding.Unicode)

						{

							// Any pair other than (3,10) survives only as platform 0 with encoding
							// 4; for example, (3,1) and (0,3) are skipped here.
							if (UncheckQueue[i].PlatformID != 3 || UncheckQueue[i].EncodingID != 10)

							{

								if (UncheckQueue[i].PlatformID != 0)

								{

									continue;

								}

								if (UncheckQueue[i].EncodingID != 4)

								{

									continue;

								}

							}

							if (UncheckQueue[i].EncodingMap.Count > 0)

							{

								propStoreCount = UncheckQueue[i];

								return;

							}

						}

					}

				}

				// The second pass drops the platform and encoding test and takes the last Unicode
				// record with a non-empty map.
				for (int i = UncheckQueue.Length - 1; i >= 0; i--)

				{

					if (UncheckQueue[i] != null)

					{

						if (UncheckQueue[i].Encoding == PdfFontEncoding.Unicode)

						{

							if (UncheckQueue[i].EncodingMap.Count > 0)

							{

								propStoreCount = UncheckQueue[i];

								return;

							}

						}

					}

				}

			}

		}

	}

}
