/*
 * Chooses and builds a font reader for a stream or a name, maps character codes to glyph indices,
 * and caches glyph outlines by key. DisconnectGroup probes the stream, restoring its position
 * before each parser, and falls back on string comparisons to pick which DiskFactory type to
 * create; with no stream it chooses by name and flags. ShowPath selects one encoding table into
 * rootMessage, which ReduceFunction and PublishNetwork then read, so lookups return 0 until a
 * table is selected or assigned through OrderOutline. RegisterDialog records the converter passed
 * in and serves repeat requests for the same key from optionsCount.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	partial class DiskFactory
	{
		/// <summary>
		/// Set on every RegisterDialog call, cache hits included, and exposed read-only through
		/// ExtractEmulator.
		/// </summary>
		private ServerConverter wrapperDisposed;
		protected SymbolStack lockHeader;
		private int dataCount;
		private int versionHeader;
		private int generatorAvailable;
		private int propStoreInitialized;
		private int previousColor;
		private string idCache;
		private string uriCount;
		private int parentUri;
		/// <summary>
		/// Active encoding table; while it is null, ReduceFunction returns 0 for every code.
		/// </summary>
		protected OtfEncodingRecordTable rootMessage;
		protected string[] queryToken;
		protected BoundingBox logMap;
		protected ushort messageAvailable;
		protected short nextUrl;
		protected short valuesToken;
		protected short outputToken;
		protected short previousFont;
		protected short nextMessage;
		protected short cancelCount;
		protected short lastOutput;
		/// <summary>
		/// Glyph cache keyed only by the int passed to RegisterDialog, so the other arguments of
		/// later calls don't change a cached entry.
		/// </summary>
		Dictionary<int, GlyphDefinition> optionsCount = new Dictionary<int, GlyphDefinition>();
		internal DiskFactory()
		{
		}
		internal ServerConverter ExtractEmulator
		{
			get { return wrapperDisposed; }
		}
		internal SymbolStack BatchBuildToolbox
		{
			get { return lockHeader; }
		}
		internal int ReplaceMemory
		{
			get { return dataCount; }
			set { dataCount = value; }
		}
		internal int CleanCommand
		{
			get { return versionHeader; }
			set { versionHeader = value; }
		}
		internal int UnregisterContext
		{
			get { return generatorAvailable; }
			set { generatorAvailable = value; }
		}
		internal int ListDeployment
		{
			get { return propStoreInitialized; }
			set { propStoreInitialized = value; }
		}
		internal int IncreaseAddin
		{
			get { return previousColor; }
			set { previousColor = value; }
		}
		internal string JoinImage
		{
			get { return idCache; }
			set { idCache = value; }
		}
		internal string LoadDisk
		{
			get { return uriCount; }
			set { uriCount = value; }
		}
		internal int PublishSymbol
		{
			get { return parentUri; }
			set { parentUri = value; }
		}
		internal virtual OtfEncodingRecordTable OrderOutline
		{
			get { return rootMessage; }
			set { rootMessage = value; }
		}
		internal virtual string[] ResolveDeployment
		{
			get { return queryToken; }
			set { queryToken = value; }
		}
		internal BoundingBox RemoveQueue
		{
			get { return logMap; }
			set { logMap = value; }
		}
		internal ushort EnableFunction
		{
			get { return messageAvailable; }
			set { messageAvailable = value; }
		}
		internal short TestActivity
		{
			get { return nextUrl; }
			set { nextUrl = value; }
		}
		internal short SavePackage
		{
			get { return valuesToken; }
			set { valuesToken = value; }
		}
		internal short ChangeBitmap
		{
			get { return outputToken; }
			set { outputToken = value; }
		}
		internal short CopyStore
		{
			get { return previousFont; }
			set { previousFont = value; }
		}
		internal short BatchBuildTextFile
		{
			get { return nextMessage; }
			set { nextMessage = value; }
		}
		internal short UnregisterReference
		{
			get { return cancelCount; }
			set { cancelCount = value; }
		}
		internal short RebuildImage
		{
			get { return lastOutput; }
			set { lastOutput = value; }
		}
		/// <summary>
		/// Returns null when the stream path yields a DatabaseSet without cmap data whose loca
		/// table is missing or invalid; every other path returns an instance.
		/// </summary>
		internal static DiskFactory DisconnectGroup(System.IO.Stream activeMessage, String nextReason, String activeLock, int caption, bool colorAvailable, bool @lock)
		{
			DiskFactory functionMap = null;
			if (activeMessage != null)
			{
				// The saved offset is restored before every parser, so a probe that moved the
				// stream doesn't shift where parsing begins.
				long pos = activeMessage.Position;
				if (DatabaseSet.PrintOptions(activeMessage))
				{
					activeMessage.Position = pos;
					DatabaseSet font = new DatabaseSet();
					// A non-null result is parsed as cmap data by its own ConditionLoader, which
					// is returned instead of the DatabaseSet.
					byte[] cmapData = font.RebuildTreeNode(activeMessage, caption);
					if (cmapData == null)
					{
						// Without cmap data the DatabaseSet is kept only if it has a valid loca
						// table; otherwise functionMap stays null.
						OtfTable locaTable = font.ProcessAspect.GetFontTable(0x6C6F6361); // 'loca'
						if (locaTable != null)
						{
							if (locaTable.IsValid)
							{
								functionMap = font;
							}
						}
					}
					else
					{
						System.IO.MemoryStream cmapStream = new System.IO.MemoryStream(cmapData);
						ConditionLoader fontTableCmap = new ConditionLoader();
						fontTableCmap.RebuildTreeNode(cmapStream, true);
						functionMap = fontTableCmap;
					}
				}
				else
				{
					// Reached when the first probe fails; rewinding again lets the DiskQueue probe
					// start at the same offset.
					activeMessage.Position = pos;
					if (DiskQueue.EnableStub(activeMessage))
					{
						activeMessage.Position = pos;
						DiskQueue cffTypeFont = new DiskQueue();
						cffTypeFont.RebuildTreeNode(activeMessage);
						functionMap = cffTypeFont;
					}
					else if (nextReason == ProjectOptions.HideConnection(41002) || nextReason == ProjectOptions.HideConnection(41031) || nextReason == ProjectOptions.HideConnection(41046))
					{
						// When neither probe matches, nextReason is compared against fixed
						// strings; these three values share the ConditionLoader path.
						activeMessage.Position = pos;
						ConditionLoader truetypeFontCmap = new ConditionLoader();
						truetypeFontCmap.RebuildTreeNode(activeMessage, true);
						functionMap = truetypeFontCmap;
					}
					else if (nextReason == ProjectOptions.HideConnection(41065))
					{
						activeMessage.Position = pos;
						DiskQueue cffOpentypeFont = new DiskQueue();
						cffOpentypeFont.RebuildTreeNode(activeMessage);
						functionMap = cffOpentypeFont;
					}
					else
					{
						// Any other name falls back to a reader built from activeLock, ignoring
						// the stream contents.
						MenuItemContext truetypeDirect = new MenuItemContext();
						truetypeDirect.RebuildTreeNode(activeLock);
						functionMap = truetypeDirect;
					}
				}
			}
			else if (nextReason == ProjectOptions.HideConnection(28650))
			{
				// With no stream, this comparison on nextReason is checked first, so it wins over
				// the flags below.
				functionMap = new VectorTable();
			}
			else if ((OutlineProvider.PublishBitmap(activeLock) && !colorAvailable && nextReason != ProjectOptions.HideConnection(28631) && @lock))
			{
				// Needs all four conditions: PublishBitmap true for activeLock, colorAvailable
				// false, nextReason not the excluded string, and @lock true.
				OutlineProvider symbolFont = new OutlineProvider();
				symbolFont.RebuildTreeNode(activeLock);
				functionMap = symbolFont;
			}
			else
			{
				MenuItemContext truetypeDirect = new MenuItemContext();
				truetypeDirect.RebuildTreeNode(activeLock);
				// A non-null table from DetachPath is returned in place of the MenuItemContext
				// that produced it.
				ConditionLoader truetypeTableCmap = truetypeDirect.DetachPath();
				if (truetypeTableCmap != null)
				{
					functionMap = truetypeTableCmap;
				}
				else
				{
					functionMap = truetypeDirect;
				}
			}
			return functionMap;
		}
		/// <summary>
		/// Base version ignores its argument and returns 0; derived readers may override it.
		/// </summary>
		internal virtual int UncheckMenuItem(String activeMessage)
		{
			return 0;
		}
		internal int PublishNetwork(int activeMessage)
		{
			// Up to three lookups in order, stopping at the first nonzero: the code itself, the
			// code plus 0xF000 (0x41 becomes 0xF041), and, for 0x22EF only, 0x2026.
			int glyph = ReduceFunction(activeMessage);
			if (glyph == 0)
			{
				glyph = ReduceFunction(0xF000 + activeMessage);
			}
			if (glyph == 0 && activeMessage == 0x22EF)
			{
				glyph = ReduceFunction(0x2026);
			}
			return glyph;
		}
		internal virtual int ReduceFunction(int activeMessage)
		{
			int glyph = 0;
			if (rootMessage != null)
			{
				// The cast keeps only the low 16 bits, so a code such as 0x1F600 is looked up as
				// 0xF600.
				if (rootMessage.EncodingMap.ContainsKey((ushort)activeMessage))
				{
					glyph = rootMessage.EncodingMap[(ushort)activeMessage];
				}
				else if (activeMessage == 150) // endash
				{
					// The dash fallbacks run only when the direct key is missing, so a table that
					// maps 150 or 151 itself wins.
					if (rootMessage.EncodingMap.ContainsKey(8211))
					{
						glyph = rootMessage.EncodingMap[8211];
					}
				}
				else if (activeMessage == 151) // emdash
				{
					if (rootMessage.EncodingMap.ContainsKey(8212))
					{
						glyph = rootMessage.EncodingMap[8212];
					}
				}
			}
			return glyph;
		}
		internal GlyphDefinition RegisterDialog(int activeMessage, ServerConverter nextReason, double activeLock, ExtensibleGraphicPath caption)
		{
			// Stored before the cache check, so even a cache hit replaces the converter seen
			// through ExtractEmulator.
			wrapperDisposed = nextReason;
			if (optionsCount.ContainsKey(activeMessage))
			{
				return optionsCount[activeMessage];
			}
			// On a miss BuildIcon runs once and its result, null or not, is stored under the key.
			GlyphDefinition glyphDefinition = BuildIcon(activeMessage, activeLock, caption);
			optionsCount[activeMessage] = glyphDefinition;
			return glyphDefinition;
		}
		internal virtual int GenerateProcess(int activeMessage)
		{
			return -1;
		}
		internal void ShowPath()
		{
			// Leaves rootMessage unchanged when the array is null or no entry qualifies in either
			// pass.
			if (AttachDockingPane != null)
			{
				// Scans from last to first, so among equally suitable entries the later one wins;
				// this first pass accepts only the platform and encoding pairs below.
				for (int encodingRecordIndex = AttachDockingPane.Length - 1; encodingRecordIndex >= 0; encodingRecordIndex--)
				{
					if (AttachDockingPane[encodingRecordIndex] != null)
					{
						if (AttachDockingPane[encodingRecordIndex].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
						{
							// Windows platform with UCS-4 encoding, or Unicode platform with encoding 4
							if (AttachDockingPane[encodingRecordIndex].PlatformID == 3 && AttachDockingPane[encodingRecordIndex].EncodingID == 10 || (AttachDockingPane[encodingRecordIndex].PlatformID == 0 && AttachDockingPane[encodingRecordIndex].EncodingID == 4))
							{
								// Empty maps are skipped so a table with no entries never becomes
								// the active one.
								if (AttachDockingPane[encodingRecordIndex].EncodingMap.Count > 0)
								{
									rootMessage = AttachDockingPane[encodingRecordIndex];
									return;
								}
							}
						}
					}
				}
				// Second pass relaxes the rule to any non-empty Unicode table, again preferring
				// later entries.
				for (int encodingRecordIndex = AttachDockingPane.Length - 1; encodingRecordIndex >= 0; encodingRecordIndex--)
				{
					if (AttachDockingPane[encodingRecordIndex] != null)
					{
						if (AttachDockingPane[encodingRecordIndex].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
						{
							if (AttachDockingPane[encodingRecordIndex].EncodingMap.Count > 0)
							{
								rootMessage = AttachDockingPane[encodingRecordIndex];
								return;
							}
						}
					}
				}
			}
		}
	}
}
