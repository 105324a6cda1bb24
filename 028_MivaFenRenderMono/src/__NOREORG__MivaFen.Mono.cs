/*
 * Holds shared font state (short metrics, names, a bounding box and a chosen
 * OtfEncodingRecordTable) and builds the concrete subclass that loads a font. ToggleEditor either
 * probes a stream, restoring its Position before each probe and load, or compares names when no
 * stream is given, and returns a TeltanexStack, TeltanexEventArgs, ConfigLoader, ConfigList,
 * Partition or FileSerializer. IncreasePackage picks cancelHeader from JoinTemplate. SelectPane
 * and TestAddin then use that table to map a character code to a value, with 0 meaning no match.
 * QuoteContext caches GlyphDefinition results per code and records the last PageType it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapDictionary
	{
		/// <summary>
		/// Overwritten by every QuoteContext call, including cache hits, and read back through
		/// ResolveCommand.
		/// </summary>
		private PageType idInstance;

		protected ResourceList filterSet;

		private int lineID;

		private int addressInitialized;

		private int previousManager;

		private int firstPath;

		private int lastOptions;

		private string parentVersion;

		private string parentData;

		private int lockAvailable;

		protected OtfEncodingRecordTable cancelHeader;

		protected string[] windowLength;

		protected BoundingBox logCollection;

		protected ushort reasonDisposed;

		protected short managerCache;

		protected short sessionCache;

		protected short outputID;

		protected short childWindow;

		protected short lineCollection;

		protected short lastCancel;

		protected short nextUserData;

		/// <summary>
		/// Per-code glyph cache filled by QuoteContext. It is created empty in the constructor and
		/// nothing here removes entries.
		/// </summary>
		private Dictionary<int, GlyphDefinition> colorLength;

		internal PageType ResolveCommand => idInstance;

		internal ResourceList LoadEditor => filterSet;

		internal int SelectPath
		{
			get
			{
				return lineID;
			}
			set
			{
				lineID = value;
			}
		}

		internal int BuildComponent
		{
			get
			{
				return addressInitialized;
			}
			set
			{
				addressInitialized = value;
			}
		}

		internal int ProcessWindow
		{
			get
			{
				return previousManager;
			}
			set
			{
				previousManager = value;
			}
		}

		internal int EnableDevice
		{
			get
			{
				return firstPath;
			}
			set
			{
				firstPath = value;
			}
		}

		internal int FreeSymbol
		{
			get
			{
				return lastOptions;
			}
			set
			{
				lastOptions = value;
			}
		}

		internal string ChangeForm
		{
			get
			{
				return parentVersion;
			}
			set
			{
				parentVersion = value;
			}
		}

		internal string CheckCondition
		{
			get
			{
				return parentData;
			}
			set
			{
				parentData = value;
			}
		}

		internal int BatchBuildNode
		{
			get
			{
				return lockAvailable;
			}
			set
			{
				lockAvailable = value;
			}
		}

		internal virtual OtfEncodingRecordTable ChangeImage
		{
			get
			{
				return cancelHeader;
			}
			set
			{
				cancelHeader = value;
			}
		}

		internal virtual string[] AttachServer
		{
			get
			{
				return windowLength;
			}
			set
			{
				windowLength = value;
			}
		}

		internal BoundingBox DisableCondition
		{
			get
			{
				return logCollection;
			}
			set
			{
				logCollection = value;
			}
		}

		internal ushort SortDialog
		{
			get
			{
				return reasonDisposed;
			}
			set
			{
				reasonDisposed = value;
			}
		}

		internal short ListDeployment
		{
			get
			{
				return managerCache;
			}
			set
			{
				managerCache = value;
			}
		}

		internal short OpenTeltanex
		{
			get
			{
				return sessionCache;
			}
			set
			{
				sessionCache = value;
			}
		}

		internal short ViewOptions
		{
			get
			{
				return outputID;
			}
			set
			{
				outputID = value;
			}
		}

		internal short GenerateRegistry
		{
			get
			{
				return childWindow;
			}
			set
			{
				childWindow = value;
			}
		}

		internal short SaveDatabase
		{
			get
			{
				return lineCollection;
			}
			set
			{
				lineCollection = value;
			}
		}

		internal short EnableStub
		{
			get
			{
				return lastCancel;
			}
			set
			{
				lastCancel = value;
			}
		}

		internal short LoadEmulator
		{
			get
			{
				return nextUserData;
			}
			set
			{
				nextUserData = value;
			}
		}

		internal BitmapDictionary()
		{
			colorLength = new Dictionary<int, GlyphDefinition>();
		}

		/// <summary>
		/// Every branch assigns a result except one: a stream accepted by
		/// TeltanexStack.ProcessQueue with no extracted bytes and no valid table for the given tag.
		/// In that case null is returned.
		/// </summary>
		internal static BitmapDictionary ToggleEditor(Stream parentUserData, string urlEnabled, string categoryHeader, int propStoreHeader, bool childSyncObject, bool pathMap)
		{
			BitmapDictionary bitmapDictionary = null;
			if (parentUserData != null)
			{
				// Saved so each probe and each load starts from the same offset, since the probes
				// read from the stream.
				long position = parentUserData.Position;
				if (TeltanexStack.ProcessQueue(parentUserData))
				{
					parentUserData.Position = position;
					TeltanexStack teltanexStack = new TeltanexStack();
					// Non-null bytes are reloaded from memory as a TeltanexEventArgs. Null bytes
					// mean the stack itself is kept, but only when its font table with that tag
					// exists and is valid.
					byte[] array = teltanexStack.LoadCommand(parentUserData, propStoreHeader);
					if (array != null)
					{
						TeltanexEventArgs loadEditor = new TeltanexEventArgs();
						loadEditor.LoadCommand(new MemoryStream(array), true);
						bitmapDictionary = loadEditor;
					}
					else
					{
						OtfTable fontTable = teltanexStack.DeployLine.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							bitmapDictionary = teltanexStack;
						}
					}
				}
				else
				{
					parentUserData.Position = position;
					if (ConfigLoader.SaveXmlFile(parentUserData))
					{
						parentUserData.Position = position;
						ConfigLoader loadEditor2 = new ConfigLoader();
						loadEditor2.LoadCommand(parentUserData);
						bitmapDictionary = loadEditor2;
					}
					else if (urlEnabled == GroupDictionary.PrintGroup(40039) || urlEnabled == GroupDictionary.PrintGroup(40068) || urlEnabled == GroupDictionary.PrintGroup(40083))
					{
						parentUserData.Position = position;
						TeltanexEventArgs loadEditor3 = new TeltanexEventArgs();
						loadEditor3.LoadCommand(parentUserData, true);
						bitmapDictionary = loadEditor3;
					}
					else if (urlEnabled == GroupDictionary.PrintGroup(40102))
					{
						parentUserData.Position = position;
						ConfigLoader loadEditor4 = new ConfigLoader();
						loadEditor4.LoadCommand(parentUserData);
						bitmapDictionary = loadEditor4;
					}
					else
					{
						// Stream fallback when no probe or name matches: the font is loaded by
						// name from categoryHeader and the stream is not read.
						ConfigList configList = new ConfigList();
						configList.LoadCommand(categoryHeader);
						bitmapDictionary = configList;
					}
				}
			}
			else if (urlEnabled == GroupDictionary.PrintGroup(1027))
			{
				// With no stream, this name check comes first, so a matching name yields a
				// Partition even when the FileSerializer conditions would also hold.
				bitmapDictionary = new Partition();
			}
			else if (FileSerializer.IncreasePage(categoryHeader) && !childSyncObject && urlEnabled != GroupDictionary.PrintGroup(1008) && pathMap)
			{
				// Reached only when IncreasePage accepts the name, childSyncObject is false,
				// pathMap is true, and urlEnabled differs from that group name.
				FileSerializer fileSerializer = new FileSerializer();
				fileSerializer.LoadCommand(categoryHeader);
				bitmapDictionary = fileSerializer;
			}
			else
			{
				ConfigList configList2 = new ConfigList();
				configList2.LoadCommand(categoryHeader);
				// A non-null HideAssembly result takes precedence over the ConfigList that
				// produced it.
				TeltanexEventArgs teltanexEventArgs = configList2.HideAssembly();
				if (teltanexEventArgs != null)
				{
					bitmapDictionary = teltanexEventArgs;
				}
				else
				{
					bitmapDictionary = configList2;
				}
			}
			return bitmapDictionary;
		}

		/// <summary>
		/// Base returns 0; subclasses may override it.
		/// </summary>
		internal virtual int SelectQueue(string parentUserData)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code as given, then offset by 61440 (65 becomes 61505). For 8943 only, it
		/// finally tries 8230. Each step runs only while the previous result is 0.
		/// </summary>
		internal int TestAddin(int parentUserData)
		{
			int num = SelectPane(parentUserData);
			if (num == 0)
			{
				num = SelectPane(61440 + parentUserData);
			}
			if (num == 0 && parentUserData == 8943)
			{
				num = SelectPane(8230);
			}
			return num;
		}

		/// <summary>
		/// Returns 0 when no table is selected or no key matches. The cast to ushort wraps larger
		/// codes, so 65536 is looked up as 0. Codes 150 and 151 are retried as 8211 and 8212 only
		/// when they are themselves absent.
		/// </summary>
		internal virtual int SelectPane(int parentUserData)
		{
			int result = 0;
			if (cancelHeader != null)
			{
				if (cancelHeader.EncodingMap.ContainsKey((ushort)parentUserData))
				{
					result = cancelHeader.EncodingMap[(ushort)parentUserData];
				}
				else if (parentUserData == 150)
				{
					if (cancelHeader.EncodingMap.ContainsKey(8211))
					{
						result = cancelHeader.EncodingMap[8211];
					}
				}
				else if (parentUserData == 151 && cancelHeader.EncodingMap.ContainsKey(8212))
				{
					result = cancelHeader.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// The cache key is the code alone, so on a hit the categoryHeader and propStoreHeader
		/// arguments are ignored and the first stored definition is returned. On a miss,
		/// DisconnectTeltanex builds the definition, which is stored before it is returned.
		/// </summary>
		internal GlyphDefinition QuoteContext(int parentUserData, PageType urlEnabled, double categoryHeader, ExtensibleGraphicPath propStoreHeader)
		{
			idInstance = urlEnabled;
			if (colorLength.ContainsKey(parentUserData))
			{
				return colorLength[parentUserData];
			}
			GlyphDefinition glyphDefinition = DisconnectTeltanex(parentUserData, categoryHeader, propStoreHeader);
			colorLength[parentUserData] = glyphDefinition;
			return glyphDefinition;
		}

		/// <summary>
		/// Base returns -1; subclasses may override it.
		/// </summary>
		internal virtual int FormatDatabase(int parentUserData)
		{
			return -1;
		}

		/// <summary>
		/// Both passes scan from the end, so later entries win. The first pass accepts only
		/// Script-encoded tables with a non-empty map and platform 3/encoding 10 or platform
		/// 0/encoding 4. The second pass drops the platform test. If neither pass matches, or
		/// JoinTemplate is null, cancelHeader keeps its previous value.
		/// </summary>
		internal void IncreasePackage()
		{
			if (JoinTemplate != null)
			{
				int num;
				for (num = JoinTemplate.Length - 1; num >= 0; num--)
				{
					if (JoinTemplate[num] != null && JoinTemplate[num].Encoding == PdfFontEncoding.Script && ((JoinTemplate[num].PlatformID == 3 && JoinTemplate[num].EncodingID == 10) || (JoinTemplate[num].PlatformID == 0 && JoinTemplate[num].EncodingID == 4)) && JoinTemplate[num].EncodingMap.Count > 0)
					{
						cancelHeader = JoinTemplate[num];
						break;
					}
				}
				// num falls below 0 only when the first loop finishes without a break.
				if (num < 0)
				{
					for (num = JoinTemplate.Length - 1; num >= 0; num--)
					{
						if (JoinTemplate[num] != null && JoinTemplate[num].Encoding == PdfFontEncoding.Script && JoinTemplate[num].EncodingMap.Count > 0)
						{
							cancelHeader = JoinTemplate[num];
							break;
						}
					}
				}
			}
		}
	}
}
