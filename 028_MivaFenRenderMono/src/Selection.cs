/*
 * Holds the shared state of a loaded font and picks which concrete font class to build. The static
 * ReduceSelection either probes an embedded stream or, when there is none, uses a type name, a
 * font name and two flags. It chooses among LineTree, MenuItemList, PaneEditor, TemplateSite,
 * PageList and BitmapSet and returns the result as a Selection. After IncreaseBookmark chooses a
 * character-map table into rootNode, BuildPage and OpenReference turn character codes into glyph
 * indices. UpdateContext caches glyph definitions per code, and the many short fields are plain
 * storage behind properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

// ReSharper disable once CheckNamespace
namespace MivaFen.Render.Mono
{
	internal partial class Selection
	{
		private DriveInfo messageMap;
		protected ReferenceStream messageHandle;
		private int urlMap;
		private int nodeInstance;
		private int versionSet;
		private int valuesLength;
		private int lastWrapper;
		private string currentLog;
		private string activeData;
		private int pathDisposed;
		/// <summary>
		/// The character-map table that BuildPage reads. It is null until set through DeleteMenu or
		/// chosen by IncreaseBookmark, and while it is null every lookup yields 0.
		/// </summary>
		protected OtfEncodingRecordTable rootNode;
		protected string[] keywordsCollection;
		protected BoundingBox dataLength;
		protected ushort currentContainer;
		protected short firstGenerator;
		protected short pathID;
		protected short rootCancel;
		protected short userDataPosition;
		protected short idToken;
		protected short syncObjectCollection;
		protected short urlInstance;
		/// <summary>
		/// Cache of glyph definitions keyed by character code, filled by UpdateContext.
		/// </summary>
		private readonly Dictionary<int, GlyphDefinition> handlerID;

		/// <summary>
		/// Only the glyph cache is created here; every other field starts at its default value.
		/// </summary>
		internal Selection()
		{
			handlerID = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Returns the last DriveInfo passed to UpdateContext.
		/// </summary>
		internal DriveInfo CloneFile
		{
			get { return messageMap; }
		}

		internal ReferenceStream EditPackage
		{
			get { return messageHandle; }
		}

		internal int EditSelection
		{
			get { return urlMap; }
			set { urlMap = value; }
		}

		internal int ViewEmulator
		{
			get { return nodeInstance; }
			set { nodeInstance = value; }
		}

		internal int AttachPartition
		{
			get { return versionSet; }
			set { versionSet = value; }
		}

		internal int CloneToolbar
		{
			get { return valuesLength; }
			set { valuesLength = value; }
		}

		internal int GenerateBitmap
		{
			get { return lastWrapper; }
			set { lastWrapper = value; }
		}

		internal string OrderIcon
		{
			get { return currentLog; }
			set { currentLog = value; }
		}

		internal string ClearDockingPane
		{
			get { return activeData; }
			set { activeData = value; }
		}

		internal int PrintEmulator
		{
			get { return pathDisposed; }
			set { pathDisposed = value; }
		}

		internal virtual OtfEncodingRecordTable DeleteMenu
		{
			get { return rootNode; }
			set { rootNode = value; }
		}

		internal virtual string[] IncreasePane
		{
			get { return keywordsCollection; }
			set { keywordsCollection = value; }
		}

		internal BoundingBox LoadMenu
		{
			get { return dataLength; }
			set { dataLength = value; }
		}

		internal ushort ProcessSymbol
		{
			get { return currentContainer; }
			set { currentContainer = value; }
		}

		internal short OrderProcess
		{
			get { return firstGenerator; }
			set { firstGenerator = value; }
		}

		internal short JoinBookmark
		{
			get { return pathID; }
			set { pathID = value; }
		}

		internal short IncreaseXmlFile
		{
			get { return rootCancel; }
			set { rootCancel = value; }
		}

		internal short BuildToolbox
		{
			get { return userDataPosition; }
			set { userDataPosition = value; }
		}

		internal short Reduce
		{
			get { return idToken; }
			set { idToken = value; }
		}

		internal short PrintConfig
		{
			get { return syncObjectCollection; }
			set { syncObjectCollection = value; }
		}

		internal short DisconnectOptions
		{
			get { return urlInstance; }
			set { urlInstance = value; }
		}

		/// <summary>
		/// Builds the font object for one font. wrapper is the embedded data or null, pathEnabled
		/// is a type name compared with ProcessBookmark strings, and sessionSet is a name used when
		/// loading without a stream. managerHeader is passed to LineTree.ListFile, and the two
		/// flags gate the BitmapSet branch.
		/// </summary>
		internal static Selection ReduceSelection(Stream wrapper, string pathEnabled, string sessionSet, int managerHeader, bool previousSession, bool previousVersion)
		{
			Selection retValue = null;
			if (wrapper != null)
			{
				// The probes below read from the stream, so the start position is saved and
				// restored before each parse.
				long temporaryResult = wrapper.Position;
				if (LineTree.OrderCommand(wrapper))
				{
					wrapper.Position = temporaryResult;

					var font = new LineTree();
					// A null result means no separate data block came back, so the LineTree itself
					// is then checked for a usable table.
					byte[] scaleH = font.ListFile(wrapper, managerHeader);

					// some fonts might not include table directory, - try to use them directly
					if (scaleH == null)
					{
						// 'loca' table tag
						OtfTable temporaryOtfTable = font.ChangeToolbar.GetFontTable(0x6C6F6361);

						if (temporaryOtfTable != null)
						{
							// If the table is missing or invalid, retValue stays null and the
							// method returns null for this stream.
							if (temporaryOtfTable.IsValid)
								retValue = font;
						}
					}
					else
					{
						// Returned bytes are parsed from memory as a separate font, and that font
						// is returned instead of the LineTree.
						var memoryStream = new MemoryStream(scaleH);

						// create cff1 font
						var cff1Font = new MenuItemList();
						cff1Font.ListFile(memoryStream, true);
						retValue = cff1Font;
					}
				}
				else
				{
					wrapper.Position = temporaryResult;
					// When the LineTree probe fails, PaneEditor gets its own probe. Otherwise the
					// type name decides between a MenuItemList parse, a PaneEditor parse and a
					// load by name.
					if (PaneEditor.EditAssistant(wrapper))
					{
						wrapper.Position = temporaryResult;
						var font = new PaneEditor();
						font.ListFile(wrapper);
						retValue = font;
					}

					// check that embedded font is of type CFF and has CID-keyed encoding 
					else if (pathEnabled == BitmapSerializer.ProcessBookmark(40039) || 
						pathEnabled == BitmapSerializer.ProcessBookmark(40068) || 
						pathEnabled == BitmapSerializer.ProcessBookmark(40083))
					{
						wrapper.Position = temporaryResult;
						var cff2Font = new MenuItemList();
						cff2Font.ListFile(wrapper, true);
						retValue = cff2Font;
					}

					else if (pathEnabled == BitmapSerializer.ProcessBookmark(40102))
					{
						wrapper.Position = temporaryResult;
						var font = new PaneEditor();
						font.ListFile(wrapper);
						retValue = font;
					}

					// assume that it is base 14 TrueType font 
					else
					{
						// No recognised stream format or type name matched, so the stream is
						// ignored and a font is loaded by the name in sessionSet.
						var font = new TemplateSite();
						font.ListFile(sessionSet);
						retValue = font;
					}
				}
			}
			else if (pathEnabled == BitmapSerializer.ProcessBookmark(1027))
			{
				retValue = new PageList();
			}
			else if ((BitmapSet.CloseSelection(sessionSet) && !previousSession && pathEnabled != BitmapSerializer.ProcessBookmark(1008)) && previousVersion)
			{
				var font = new BitmapSet();
				font.ListFile(sessionSet);
				retValue = font;
			}
			else
			{
				var ttFont = new TemplateSite();
				ttFont.ListFile(sessionSet);

				// A font loaded by name may yield a MenuItemList, and when it does, that font
				// replaces the TemplateSite.
				MenuItemList cffFont = ttFont.EditBookmark();

				if (cffFont != null)
				{
					retValue = cffFont;
				}
				else
				{
					retValue = ttFont;
				}
			}

			return retValue;
		}

		/// <summary>
		/// The base version maps every name to 0.
		/// </summary>
		internal virtual int OpenActivator(string wrapper)
		{
			return 0;
		}

		internal int OpenReference(int wrapper)
		{
			// Tries up to three lookups and keeps the first non-zero glyph index. For example,
			// code 0x41 that is missing from the table is retried as 0xF041, the range where
			// symbol fonts commonly place their characters.
			int characterMapIndex = BuildPage(wrapper);

			if (characterMapIndex == 0)
			{
				characterMapIndex = BuildPage(0xf000 + wrapper);
			}

			if (characterMapIndex == 0)
			{
				// U+22EF (midline horizontal ellipsis) falls back to U+2026 (horizontal ellipsis)
				// when neither 0x22EF nor 0xF000 + 0x22EF is mapped.
				if (wrapper == 0x22EF)
				{
					characterMapIndex = BuildPage(0x2026);
				}
			}

			return characterMapIndex;
		}

		internal virtual int BuildPage(int wrapper)
		{
			// default implementation works for TrueType
			// CFF fonts might need different implementation

			int returnValue = 0;

			if (rootNode != null)
			{
				// The cast keeps only the low 16 bits of the code, so the map is searched with
				// 16-bit keys.
				if (rootNode.EncodingMap.ContainsKey((ushort)wrapper))
				{
					returnValue = (int)rootNode.EncodingMap[(ushort)wrapper];
				}
				else
				{
					// 0x96 and 0x97 are the dash codes of Windows-1252. Only when the code itself
					// is unmapped are they retried as U+2013 and U+2014.
					if (wrapper == 0x96) // en dash
					{
						if (rootNode.EncodingMap.ContainsKey(0x2013))
						{
							returnValue = (int)rootNode.EncodingMap[0x2013];
						}
					}
					else if (wrapper == 0x97) // em dash
					{
						if (rootNode.EncodingMap.ContainsKey(0x2014))
						{
							returnValue = (int)rootNode.EncodingMap[0x2014];
						}
					}
				}
			}

			// Returns 0 when nothing matched, which is glyph index 0, .notdef in TrueType.
			return returnValue;
		}

		/// <summary>
		/// Gets character glyph definition.
		/// </summary>
		/// <param name="wrapper">Character unicode encoding.</param>
		/// <returns>Character glyph definition.</returns>
		internal GlyphDefinition UpdateContext(int wrapper, DriveInfo pathEnabled, double sessionSet, ExtensibleGraphicPath managerHeader)
		{
			// Stored on every call, whether or not the cache hits, and read back through
			// CloneFile.
			messageMap = pathEnabled;

			// assume that glyph definitions are always in proportion 1000 x 1000 or 1 x 1
			// if that would not be true - these maps have to be dictionaries with font size as key
			if (handlerID.ContainsKey(wrapper))
			{
				return handlerID[wrapper];
			}
			// On a miss, CheckToolbox builds the definition. The result is cached under the code
			// alone, so later calls for that code return it whatever sessionSet and managerHeader
			// they pass, and a null result is cached too.
			GlyphDefinition currentDefinition = CheckToolbox(wrapper, sessionSet, managerHeader);
			handlerID[wrapper] = currentDefinition;
			return currentDefinition;
		}

		/// <summary>
		/// Finds appropriate table to extracts character mapping from.
		/// </summary>
		/// <param name="wrapper">Character code.</param>
		/// <returns>Character glyph index.</returns>
		internal virtual int ExtractControl(int wrapper)
		{
			// The base version reports -1 for every code.
			return -1;
		}

		/// <summary>
		/// Chooses rootNode from DisconnectBitmap in two passes, each walking from the last entry
		/// to the first, so later tables win. The first pass wants a PlatformSpecific full-Unicode
		/// table (platform 3 encoding 10, or platform 0 encoding 4), and the second accepts any
		/// PlatformSpecific table. Tables with empty maps are skipped, and if none qualifies,
		/// rootNode keeps its old value.
		/// </summary>
		internal void IncreaseBookmark()
		{
			if (DisconnectBitmap != null)
			{
				for (int i = (DisconnectBitmap.Length - 1); i >= 0; i--)
				{
					if (DisconnectBitmap[i] != null)
					{
						if (DisconnectBitmap[i].Encoding == PdfFontEncoding.PlatformSpecific)
						{
							// Windows platform with full Unicode repertoire, or Unicode platform with Unicode 2.0 full repertoire
							if ((DisconnectBitmap[i].PlatformID == 3 && DisconnectBitmap[i].EncodingID == 10) 
								|| (DisconnectBitmap[i].PlatformID == 0 && DisconnectBitmap[i].EncodingID == 4))
							{
								if (DisconnectBitmap[i].EncodingMap.Count > 0)
								{
									rootNode = DisconnectBitmap[i];
									return;
								}
							}
						}
					}
				}

				// select any other platform specific table
				for (int i = (DisconnectBitmap.Length - 1); i >= 0; i--)
				{
					if (DisconnectBitmap[i] != null)
					{
						if (DisconnectBitmap[i].Encoding == PdfFontEncoding.PlatformSpecific && DisconnectBitmap[i].EncodingMap.Count > 0)
						{
							rootNode = DisconnectBitmap[i];
							return;
						}
					}
				}
			}
		}
	}
}
