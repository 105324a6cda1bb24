/*
 * Chooses and loads a font reader from a stream or from two strings, then turns character codes
 * into glyph indices and caches built glyph definitions. AddEditor picks one of several subclasses
 * by probing the stream from its saved position, and falls back on the name string. ToggleNode, or
 * the NavigatePath setter, sets the active cmap subtable; the base CleanDatabase returns 0 while
 * none is set. LoadForm then builds each glyph once per code and records the ImageTree passed on
 * every call.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class BitmapConverter
	{
		private ImageTree parentData;

		protected LineContext childData;

		private int reasonAvailable;

		private int url;

		private int logAvailable;

		private int activeCancel;

		private int cancelDisposed;

		private string pathID;

		private string messageCollection;

		private int uriList;

		/// <summary>
		/// Active cmap subtable that every lookup reads. It stays null until ToggleNode or
		/// NavigatePath sets it.
		/// </summary>
		protected OtfEncodingRecordTable categoryInitialized;

		protected string[] lastReason;

		protected BoundingBox fontSet;

		protected ushort address;

		protected short windowCollection;

		protected short propStoreLength;

		protected short valuesCollection;

		protected short rootPropStore;

		protected short nodeMap;

		protected short propStore;

		protected short lockID;

		/// <summary>
		/// Glyph definitions keyed by character code. LoadForm fills it and only ever adds entries.
		/// </summary>
		private Dictionary<int, GlyphDefinition> rootOptions;

		internal ImageTree UncheckPlugin
		{
			get
			{
				return parentData;
			}
		}

		internal LineContext FreeContext
		{
			get
			{
				return childData;
			}
		}

		internal int InsertDeployment
		{
			get
			{
				return reasonAvailable;
			}
			set
			{
				reasonAvailable = value;
			}
		}

		internal int ListDevice
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}

		internal int ViewDatabase
		{
			get
			{
				return logAvailable;
			}
			set
			{
				logAvailable = value;
			}
		}

		internal int ChangePage
		{
			get
			{
				return activeCancel;
			}
			set
			{
				activeCancel = value;
			}
		}

		internal int InsertCondition
		{
			get
			{
				return cancelDisposed;
			}
			set
			{
				cancelDisposed = value;
			}
		}

		internal string ClearDeployment
		{
			get
			{
				return pathID;
			}
			set
			{
				pathID = value;
			}
		}

		internal string CloneEditor
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		internal int UpdateProcess
		{
			get
			{
				return uriList;
			}
			set
			{
				uriList = value;
			}
		}

		internal virtual OtfEncodingRecordTable NavigatePath
		{
			get
			{
				return categoryInitialized;
			}
			set
			{
				categoryInitialized = value;
			}
		}

		internal virtual string[] JoinTemplate
		{
			get
			{
				return lastReason;
			}
			set
			{
				lastReason = value;
			}
		}

		internal BoundingBox ChangeXmlFile
		{
			get
			{
				return fontSet;
			}
			set
			{
				fontSet = value;
			}
		}

		internal ushort FreeProcess
		{
			get
			{
				return address;
			}
			set
			{
				address = value;
			}
		}

		internal short ChangeIcon
		{
			get
			{
				return windowCollection;
			}
			set
			{
				windowCollection = value;
			}
		}

		internal short SelectActivity
		{
			get
			{
				return propStoreLength;
			}
			set
			{
				propStoreLength = value;
			}
		}

		internal short DeleteProcess
		{
			get
			{
				return valuesCollection;
			}
			set
			{
				valuesCollection = value;
			}
		}

		internal short NavigateSymbol
		{
			get
			{
				return rootPropStore;
			}
			set
			{
				rootPropStore = value;
			}
		}

		internal short QuoteDialog
		{
			get
			{
				return nodeMap;
			}
			set
			{
				nodeMap = value;
			}
		}

		internal short DetachStream
		{
			get
			{
				return propStore;
			}
			set
			{
				propStore = value;
			}
		}

		internal short ViewAddin
		{
			get
			{
				return lockID;
			}
			set
			{
				lockID = value;
			}
		}

		internal BitmapConverter()
		{
			rootOptions = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Returns the reader subclass that fits the input, or null. Null comes back when the first
		/// probe matches, the converted data is null, and the table with the given tag is missing
		/// or invalid. A non-null stream is judged by its content first and by the name second.
		/// With no stream, the name and handlerInitialized decide the choice.
		/// </summary>
		internal static BitmapConverter AddEditor(Stream managerCache, string uriCache, string handlerInitialized, int cancelPosition, bool idCache, bool timerMap)
		{
			BitmapConverter bitmapConverter = null;
			if (managerCache != null)
			{
				// Each probe reads from the stream, so the start position is kept and restored
				// before every later read. Without this, the next parser would start in the middle
				// of the stream.
				long position = managerCache.Position;
				if (SymbolSettings.ViewResource(managerCache))
				{
					managerCache.Position = position;
					SymbolSettings symbolSettings = new SymbolSettings();
					// A null result means the stream is used as it is. Otherwise DriveCollection
					// parses the returned bytes as a new stream.
					byte[] convertedData = symbolSettings.ShowDialog(managerCache, cancelPosition);
					if (convertedData == null)
					{
						// The instance is kept only when this table exists and is valid. Otherwise
						// the result stays null.
						OtfTable fontTable = symbolSettings.PublishToolbox.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							bitmapConverter = symbolSettings;
						}
					}
					else
					{
						MemoryStream stream = new MemoryStream(convertedData);
						DriveCollection convertedCollection = new DriveCollection();
						convertedCollection.ShowDialog(stream, true);
						bitmapConverter = convertedCollection;
					}
				}
				else
				{
					managerCache.Position = position;
					if (EditorToken.AttachAspect(managerCache))
					{
						managerCache.Position = position;
						EditorToken editorToken = new EditorToken();
						editorToken.ShowDialog(managerCache);
						bitmapConverter = editorToken;
					}
					else if (uriCache == ToolbarType.UnregisterClient(41855) || uriCache == ToolbarType.UnregisterClient(41884) || uriCache == ToolbarType.UnregisterClient(41899))
					{
						// Reached only when both content probes fail and the name equals one of
						// three strings.
						managerCache.Position = position;
						DriveCollection driveCollection = new DriveCollection();
						driveCollection.ShowDialog(managerCache, true);
						bitmapConverter = driveCollection;
					}
					else if (uriCache == ToolbarType.UnregisterClient(41918))
					{
						managerCache.Position = position;
						EditorToken editorToken2 = new EditorToken();
						editorToken2.ShowDialog(managerCache);
						bitmapConverter = editorToken2;
					}
					else
					{
						// Any other name falls back to ActionHelper, which is given
						// handlerInitialized and not the stream.
						ActionHelper actionHelper = new ActionHelper();
						actionHelper.ShowDialog(handlerInitialized);
						bitmapConverter = actionHelper;
					}
				}
			}
			else if (uriCache == ToolbarType.UnregisterClient(3225))
			{
				bitmapConverter = new StreamFactory();
			}
			else if ((TextFileSettings.ExtractLine(handlerInitialized) && !idCache && uriCache != ToolbarType.UnregisterClient(3206)) & timerMap)
			{
				// Chosen only when ExtractLine accepts handlerInitialized, idCache is false, the
				// name differs from one string, and timerMap is true. The single & still evaluates
				// timerMap.
				TextFileSettings textFileSettings = new TextFileSettings();
				textFileSettings.ShowDialog(handlerInitialized);
				bitmapConverter = textFileSettings;
			}
			else
			{
				ActionHelper actionHelper2 = new ActionHelper();
				actionHelper2.ShowDialog(handlerInitialized);
				// A non-null DriveCollection from AttachPane replaces the ActionHelper as the
				// result.
				DriveCollection driveCollection2 = actionHelper2.AttachPane();
				if (driveCollection2 != null)
				{
					bitmapConverter = driveCollection2;
				}
				else
				{
					bitmapConverter = actionHelper2;
				}
			}
			return bitmapConverter;
		}

		internal virtual int IncreaseActivator(string managerCache)
		{
			return 0;
		}

		/// <summary>
		/// Two fallbacks run only while the index is still 0. Codes below 4096 are retried at 61440
		/// plus the code, so a missing 65 is retried as 61505. Code 8943 is retried as 8230.
		/// </summary>
		internal int ExtractReference(int managerCache)
		{
			int glyphIndex = CleanDatabase(managerCache);
			if (glyphIndex == 0 && managerCache < 4096)
			{
				glyphIndex = CleanDatabase(61440 + managerCache);
			}
			if (glyphIndex == 0 && managerCache == 8943)
			{
				glyphIndex = CleanDatabase(8230);
			}
			return glyphIndex;
		}

		/// <summary>
		/// Looks up a glyph in the chosen cmap subtable, using the code at its full width, so
		/// 65536 looks up 65536. Codes 150 and 151 fall back to 8211 and 8212 when they
		/// are absent. Returns 0 when there is no subtable.
		/// </summary>
		internal virtual int CleanDatabase(int managerCache)
		{
			int result = 0;
			if (categoryInitialized != null)
			{
				if (categoryInitialized.EncodingMap.ContainsKey(managerCache))
				{
					result = categoryInitialized.EncodingMap[managerCache];
				}
				else if (managerCache == 150)
				{
					if (categoryInitialized.EncodingMap.ContainsKey(8211))
					{
						result = categoryInitialized.EncodingMap[8211];
					}
				}
				else if (managerCache == 151 && categoryInitialized.EncodingMap.ContainsKey(8212))
				{
					result = categoryInitialized.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// Stores uriCache in parentData on every call, cache hits included. The definition is
		/// built once per code. A later call with the same code but another size or path gets the
		/// first result, and a null result is cached as well.
		/// </summary>
		internal GlyphDefinition LoadForm(int managerCache, ImageTree uriCache, double handlerInitialized, ExtensibleGraphicPath cancelPosition)
		{
			parentData = uriCache;
			if (rootOptions.ContainsKey(managerCache))
			{
				return rootOptions[managerCache];
			}
			GlyphDefinition glyphDefinition = DeleteSelection(managerCache, handlerInitialized, cancelPosition);
			rootOptions[managerCache] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Base default of -1 for any code. The method is virtual, so subclasses can override it.
		/// </summary>
		internal virtual int ExitStore(int managerCache)
		{
			return -1;
		}

		/// <summary>
		/// Runs two passes from the last entry of CopyContext to the first, so a later entry wins.
		/// The first pass wants a non-empty Unicode subtable with platform 3 and encoding 10, or
		/// platform 0 and encoding 4. The second pass accepts any non-empty Unicode subtable. If
		/// neither pass matches, or CopyContext is null, categoryInitialized keeps its previous
		/// value.
		/// </summary>
		internal void ToggleNode()
		{
			if (CopyContext != null)
			{
				for (int index = CopyContext.Length - 1; index >= 0; index--)
				{
					if (CopyContext[index] != null && CopyContext[index].Encoding == PdfFontEncoding.Unicode && ((CopyContext[index].PlatformID == 3 && CopyContext[index].EncodingID == 10) || (CopyContext[index].PlatformID == 0 && CopyContext[index].EncodingID == 4)) && CopyContext[index].EncodingMap.Count > 0)
					{
						categoryInitialized = CopyContext[index];
						return;
					}
				}
				for (int index2 = CopyContext.Length - 1; index2 >= 0; index2--)
				{
					if (CopyContext[index2] != null && CopyContext[index2].Encoding == PdfFontEncoding.Unicode && CopyContext[index2].EncodingMap.Count > 0)
					{
						categoryInitialized = CopyContext[index2];
						break;
					}
				}
			}
		}
	}
}
