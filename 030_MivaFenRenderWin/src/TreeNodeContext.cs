/*
 * Defines a base type for loaded font objects, along with a factory that picks which subclass
 * parses a given stream or name. CleanMethod first applies the subclasses' own detection checks to
 * the stream. If those fail, it compares the path string against fixed resource strings. Otherwise
 * it falls back to a ConditionContext built from wrapperCount. BatchBuildTemplate, or the
 * ToggleXmlFile setter, puts one encoding record into nextNames, which ExitAction and ViewGroup
 * use to map character codes to glyph ids, with 0 meaning unmapped. ShowDirectory caches glyph
 * definitions per code and leaves their construction to the overridable FreeOptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class TreeNodeContext
	{
		/// <summary>
		/// Set on every ShowDirectory call, whether or not it hits the cache, and exposed through
		/// HideAction; it holds the PaneEditor of the most recent request.
		/// </summary>
		private PaneEditor fontInitialized;

		protected VectorStack currentReason;

		private int lineHandle;

		private int idID;

		private int syncObject;

		private int parentId;

		private int queryToken;

		private string messageSet;

		private string versionHandle;

		private int cancelList;

		/// <summary>
		/// The encoding record that ExitAction reads; while it is null, every lookup returns 0.
		/// </summary>
		protected OtfEncodingRecordTable nextNames;

		protected string[] userData;

		protected BoundingBox outputAvailable;

		protected ushort url;

		protected short urlPosition;

		protected short namesCount;

		protected short childNames;

		protected short windowMap;

		protected short versionCache;

		protected short valuesEnabled;

		protected short addressAvailable;

		/// <summary>
		/// Glyph cache keyed only by code. Null results are stored too, so a code that once
		/// produced null keeps returning null without calling FreeOptions again.
		/// </summary>
		private Dictionary<int, GlyphDefinition> dataHeader;

		internal TreeNodeContext()
		{
			dataHeader = new Dictionary<int, GlyphDefinition>();
		}

		internal PaneEditor HideAction
		{
			get
			{
				return fontInitialized;
			}
		}

		internal VectorStack ConnectPane
		{
			get
			{
				return currentReason;
			}
		}

		internal int DeployWindow
		{
			get
			{
				return lineHandle;
			}
			set
			{
				lineHandle = value;
			}
		}

		internal int ListImage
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

		internal int EnableBookmark
		{
			get
			{
				return syncObject;
			}
			set
			{
				syncObject = value;
			}
		}

		internal int DeleteVector
		{
			get
			{
				return parentId;
			}
			set
			{
				parentId = value;
			}
		}

		internal int SearchClient
		{
			get
			{
				return queryToken;
			}
			set
			{
				queryToken = value;
			}
		}

		internal string SplitControl
		{
			get
			{
				return messageSet;
			}
			set
			{
				messageSet = value;
			}
		}

		internal string HidePartition
		{
			get
			{
				return versionHandle;
			}
			set
			{
				versionHandle = value;
			}
		}

		internal int DeletePlugin
		{
			get
			{
				return cancelList;
			}
			set
			{
				cancelList = value;
			}
		}

		/// <summary>
		/// The base returns null, which turns BatchBuildTemplate into a no-op; subclasses supply
		/// the candidate records.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] UnregisterOutline
		{
			get
			{
				return null;
			}
		}

		internal virtual OtfEncodingRecordTable ToggleXmlFile
		{
			get
			{
				return nextNames;
			}
			set
			{
				nextNames = value;
			}
		}

		internal virtual string[] UnregisterFunction
		{
			get
			{
				return userData;
			}
			set
			{
				userData = value;
			}
		}

		internal BoundingBox PrintResource
		{
			get
			{
				return outputAvailable;
			}
			set
			{
				outputAvailable = value;
			}
		}

		internal ushort SearchLine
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

		internal short DetachXmlFile
		{
			get
			{
				return urlPosition;
			}
			set
			{
				urlPosition = value;
			}
		}

		internal short BuildProcess
		{
			get
			{
				return namesCount;
			}
			set
			{
				namesCount = value;
			}
		}

		internal short SortMenuItem
		{
			get
			{
				return childNames;
			}
			set
			{
				childNames = value;
			}
		}

		internal short SortSymbol
		{
			get
			{
				return windowMap;
			}
			set
			{
				windowMap = value;
			}
		}

		internal short AddFunction
		{
			get
			{
				return versionCache;
			}
			set
			{
				versionCache = value;
			}
		}

		internal short SelectPath
		{
			get
			{
				return valuesEnabled;
			}
			set
			{
				valuesEnabled = value;
			}
		}

		internal short FindEditor
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
			}
		}

		internal static TreeNodeContext CleanMethod(Stream lastFont, string lastPath, string wrapperCount, int propStoreHeader, bool handlerHandle, bool wrapperMap)
		{
			TreeNodeContext treeNodeContext = null;
			if (lastFont != null)
			{
				// Each detection check reads from the stream, so the position is restored before
				// every parse and each parser starts where the caller left the stream.
				long position = lastFont.Position;
				if (DriveManager.DisposeMemory(lastFont))
				{
					lastFont.Position = position;
					DriveManager driveManager = new DriveManager();
					// When no bytes come back, the DriveManager itself is kept, but only if the
					// table with this tag is present and valid; otherwise the method returns null.
					byte[] array = driveManager.GenerateBuilder(lastFont, propStoreHeader);
					if (array == null)
					{
						OtfTable fontTable = driveManager.JoinEditor.GetFontTable(1819239265);
						if (fontTable != null && fontTable.IsValid)
						{
							treeNodeContext = driveManager;
						}
					}
					else
					{
						// The returned bytes are parsed in memory as an ActivatorType, and the
						// DriveManager is discarded.
						MemoryStream memoryStream = new MemoryStream(array);
						ActivatorType activatorType = new ActivatorType();
						activatorType.GenerateBuilder(memoryStream, handlerHandle: true);
						treeNodeContext = activatorType;
					}
				}
				else
				{
					lastFont.Position = position;
					if (ContextResolver.ViewClient(lastFont))
					{
						lastFont.Position = position;
						ContextResolver contextResolver = new ContextResolver();
						contextResolver.GenerateBuilder(lastFont);
						treeNodeContext = contextResolver;
					}
					else if (lastPath == ProjectEventArgs.ConnectActivity(41002) || lastPath == ProjectEventArgs.ConnectActivity(41031) || lastPath == ProjectEventArgs.ConnectActivity(41046))
					{
						lastFont.Position = position;
						ActivatorType activatorType2 = new ActivatorType();
						activatorType2.GenerateBuilder(lastFont, handlerHandle: true);
						treeNodeContext = activatorType2;
					}
					else if (lastPath == ProjectEventArgs.ConnectActivity(41065))
					{
						lastFont.Position = position;
						ContextResolver contextResolver2 = new ContextResolver();
						contextResolver2.GenerateBuilder(lastFont);
						treeNodeContext = contextResolver2;
					}
					else
					{
						ConditionContext conditionContext = new ConditionContext();
						conditionContext.GenerateBuilder(wrapperCount);
						treeNodeContext = conditionContext;
					}
				}
			}
			else if (lastPath == ProjectEventArgs.ConnectActivity(28650))
			{
				treeNodeContext = new EditorHelper();
			}
			else if (ActionService.LoadPartition(wrapperCount) && !handlerHandle && lastPath != ProjectEventArgs.ConnectActivity(28631) && wrapperMap)
			{
				ActionService actionService = new ActionService();
				actionService.GenerateBuilder(wrapperCount);
				treeNodeContext = actionService;
			}
			else
			{
				ConditionContext conditionContext2 = new ConditionContext();
				conditionContext2.GenerateBuilder(wrapperCount);
				// A non-null ActivatorType produced by the ConditionContext replaces it as the
				// result.
				ActivatorType activatorType3 = conditionContext2.ShowTreeNode();
				if (activatorType3 != null)
				{
					treeNodeContext = activatorType3;
				}
				else
				{
					treeNodeContext = conditionContext2;
				}
			}
			// Null only in the DriveManager branch when the table check fails; every other branch
			// assigns a newly built object.
			return treeNodeContext;
		}

		internal virtual int JoinFile(string lastFont)
		{
			return 0;
		}

		/// <summary>
		/// Each fallback runs only while the previous lookup returned 0. For example, 65 is tried
		/// as 65 and then as 61505, and 8943 is finally retried as 8230.
		/// </summary>
		internal int ViewGroup(int lastFont)
		{
			int num = ExitAction(lastFont);
			if (num == 0)
			{
				num = ExitAction(61440 + lastFont);
			}
			if (num == 0 && lastFont == 8943)
			{
				num = ExitAction(8230);
			}
			return num;
		}

		/// <summary>
		/// Subclasses may override this; the base returns 0 both when nextNames is null and when
		/// the code has no entry.
		/// </summary>
		internal virtual int ExitAction(int lastFont)
		{
			int result = 0;
			if (nextNames != null)
			{
				// The cast to ushort wraps codes above 65535, so 65601 looks up entry 65.
				if (nextNames.EncodingMap.ContainsKey((ushort)lastFont))
				{
					result = nextNames.EncodingMap[(ushort)lastFont];
				}
				else if (lastFont == 150)
				{
					if (nextNames.EncodingMap.ContainsKey(8211))
					{
						result = nextNames.EncodingMap[8211];
					}
				}
				else if (lastFont == 151 && nextNames.EncodingMap.ContainsKey(8212))
				{
					result = nextNames.EncodingMap[8212];
				}
			}
			return result;
		}

		/// <summary>
		/// lastPath is stored before the cache check. wrapperCount and propStoreHeader matter only
		/// on the first build for a code; later calls with other values receive the cached result.
		/// </summary>
		internal GlyphDefinition ShowDirectory(int lastFont, PaneEditor lastPath, double wrapperCount, ExtensibleGraphicPath propStoreHeader)
		{
			fontInitialized = lastPath;
			if (dataHeader.ContainsKey(lastFont))
			{
				return dataHeader[lastFont];
			}
			GlyphDefinition result = FreeOptions(lastFont, wrapperCount, propStoreHeader);
			dataHeader[lastFont] = result;
			return result;
		}

		protected virtual GlyphDefinition FreeOptions(int lastFont, double lastPath, ExtensibleGraphicPath wrapperCount)
		{
			return null;
		}

		/// <summary>
		/// The base returns -1 for every code; subclasses may override it.
		/// </summary>
		internal virtual int ChangeCommand(int lastFont)
		{
			return -1;
		}

		/// <summary>
		/// Both passes scan from the end of the array, so among equally suitable records the last
		/// one wins.
		/// </summary>
		internal void BatchBuildTemplate()
		{
			if (UnregisterOutline != null)
			{
				for (int num = UnregisterOutline.Length - 1; num >= 0; num--)
				{
					if (UnregisterOutline[num] != null && UnregisterOutline[num].Encoding == PdfFontEncoding.Unicode)
					{
						// Skips every record whose platform and encoding pair is neither (3, 10)
						// nor (0, 4).
						if ((UnregisterOutline[num].PlatformID != 3 || UnregisterOutline[num].EncodingID != 10) && (UnregisterOutline[num].PlatformID != 0 || UnregisterOutline[num].EncodingID != 4))
						{
							continue;
						}
						// A preferred record with an empty map does not end the scan; the loop
						// moves on to earlier entries.
						if (UnregisterOutline[num].EncodingMap.Count > 0)
						{
							nextNames = UnregisterOutline[num];
							return;
						}
					}
				}
				// The second pass accepts any Unicode record with at least one entry. If none
				// qualifies, nextNames keeps its previous value.
				for (int num2 = UnregisterOutline.Length - 1; num2 >= 0; num2--)
				{
					if (UnregisterOutline[num2] != null && UnregisterOutline[num2].Encoding == PdfFontEncoding.Unicode && UnregisterOutline[num2].EncodingMap.Count > 0)
					{
						nextNames = UnregisterOutline[num2];
						return;
					}
				}
			}
		}
	}
}
