/*
 * Holds the shared state of a loaded font: an active Unicode encoding table, a glyph cache, a
 * bounding box and many plain values exposed through properties. A static factory picks and loads
 * a concrete type by probing a stream, or from names when there is no stream. Subclasses supply
 * the encoding tables and the glyph builder. GenerateActivator picks the active encoding table,
 * which FormatCommand and SaveProcess then use to resolve codes. AttachTemplate builds glyphs on
 * demand and caches them by key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac;

internal class ConnectionType
{
	/// <summary>
	/// Set by every AttachTemplate call, cache hit or not, and read through DeployNode.
	/// </summary>
	private RegistryOptions timerMap;

	protected ProjectEditor namesCount;

	private int addressList;

	private int lastQuery;

	private int uriCount;

	private int nextValues;

	private int rootAddress;

	private string managerToken;

	private string versionEnabled;

	private int nextLog;

	protected OtfEncodingRecordTable activeHandler;

	protected string[] rootOutput;

	protected BoundingBox uriHandle;

	protected ushort colorMap;

	protected short currentUrl;

	protected short versionInitialized;

	protected short cancelInitialized;

	protected short reasonID;

	protected short userDataInstance;

	protected short containerID;

	protected short namesEnabled;

	/// <summary>
	/// Glyphs built by ShowDialog, keyed by the value passed to AttachTemplate; this type never
	/// removes entries.
	/// </summary>
	private Dictionary<int, GlyphDefinition> nodeDisposed;

	internal RegistryOptions DeployNode => timerMap;

	internal ProjectEditor OpenLine => namesCount;

	internal int ChangeProject
	{
		get
		{
			return addressList;
		}
		set
		{
			addressList = value;
		}
	}

	internal int ListBookmark
	{
		get
		{
			return lastQuery;
		}
		set
		{
			lastQuery = value;
		}
	}

	internal int OrderDrive
	{
		get
		{
			return uriCount;
		}
		set
		{
			uriCount = value;
		}
	}

	internal int NavigatePartition
	{
		get
		{
			return nextValues;
		}
		set
		{
			nextValues = value;
		}
	}

	internal int PrintDisk
	{
		get
		{
			return rootAddress;
		}
		set
		{
			rootAddress = value;
		}
	}

	internal string OrderLine
	{
		get
		{
			return managerToken;
		}
		set
		{
			managerToken = value;
		}
	}

	internal string FreeMemory
	{
		get
		{
			return versionEnabled;
		}
		set
		{
			versionEnabled = value;
		}
	}

	internal int RegisterStream
	{
		get
		{
			return nextLog;
		}
		set
		{
			nextLog = value;
		}
	}

	internal virtual OtfEncodingRecordTable[] ExtractDialog => throw new NotSupportedException();

	internal virtual OtfEncodingRecordTable FormatXmlFile
	{
		get
		{
			return activeHandler;
		}
		set
		{
			activeHandler = value;
		}
	}

	internal virtual string[] FormatPartition
	{
		get
		{
			return rootOutput;
		}
		set
		{
			rootOutput = value;
		}
	}

	internal BoundingBox DetachSymbol
	{
		get
		{
			return uriHandle;
		}
		set
		{
			uriHandle = value;
		}
	}

	internal ushort AddBookmark
	{
		get
		{
			return colorMap;
		}
		set
		{
			colorMap = value;
		}
	}

	internal short DetachReference
	{
		get
		{
			return currentUrl;
		}
		set
		{
			currentUrl = value;
		}
	}

	internal short GenerateEditor
	{
		get
		{
			return versionInitialized;
		}
		set
		{
			versionInitialized = value;
		}
	}

	internal short AddLine
	{
		get
		{
			return cancelInitialized;
		}
		set
		{
			cancelInitialized = value;
		}
	}

	internal short IncreaseAspect
	{
		get
		{
			return reasonID;
		}
		set
		{
			reasonID = value;
		}
	}

	internal short IncreaseDrive
	{
		get
		{
			return userDataInstance;
		}
		set
		{
			userDataInstance = value;
		}
	}

	internal short LoadPackage
	{
		get
		{
			return containerID;
		}
		set
		{
			containerID = value;
		}
	}

	internal short JoinOutline
	{
		get
		{
			return namesEnabled;
		}
		set
		{
			namesEnabled = value;
		}
	}

	internal ConnectionType()
	{
		nodeDisposed = new Dictionary<int, GlyphDefinition>();
	}

	/// <summary>
	/// With a stream it probes the content format; without one it chooses by the handlerInitialized
	/// name and the activeKeywords string. The result is null only when the TemplateEventArgs path
	/// returns no data and its font table is missing or invalid.
	/// </summary>
	internal static ConnectionType RegisterTeltanex(Stream captionAvailable, string handlerInitialized, string activeKeywords, int previousNames, bool currentLock, bool pathLength)
	{
		ConnectionType connectionType = null;
		if (captionAvailable != null)
		{
			// Probes may move the stream, so the start position is saved and restored before each
			// probe and each load that reads the stream.
			long position = captionAvailable.Position;
			if (TemplateEventArgs.EnableActivator(captionAvailable))
			{
				captionAvailable.Position = position;
				TemplateEventArgs templateEventArgs = new TemplateEventArgs();
				// Non-null data is loaded as a ReferenceLayout from memory. Null data means the
				// TemplateEventArgs instance itself is used, but only if the table it reports for
				// the given tag is valid.
				byte[] fontData = templateEventArgs.DisconnectAction(captionAvailable, previousNames);
				if (fontData == null)
				{
					OtfTable fontTable = templateEventArgs.ListAddin.GetFontTable(1819239265);
					if (fontTable != null && fontTable.IsValid)
					{
						connectionType = templateEventArgs;
					}
				}
				else
				{
					MemoryStream memoryStream = new MemoryStream(fontData);
					ReferenceLayout referenceLayout = new ReferenceLayout();
					referenceLayout.DisconnectAction(memoryStream, handlerInitialized: true);
					connectionType = referenceLayout;
				}
			}
			else
			{
				captionAvailable.Position = position;
				if (ConfigAttribute.ResolveEmulator(captionAvailable))
				{
					captionAvailable.Position = position;
					ConfigAttribute configAttribute = new ConfigAttribute();
					configAttribute.DisconnectAction(captionAvailable);
					connectionType = configAttribute;
				}
				else if (handlerInitialized == ProcessFactory.SortVector(41662) || handlerInitialized == ProcessFactory.SortVector(41691) || handlerInitialized == ProcessFactory.SortVector(41706))
				{
					captionAvailable.Position = position;
					ReferenceLayout referenceLayout2 = new ReferenceLayout();
					referenceLayout2.DisconnectAction(captionAvailable, handlerInitialized: true);
					connectionType = referenceLayout2;
				}
				else if (handlerInitialized == ProcessFactory.SortVector(41725))
				{
					captionAvailable.Position = position;
					ConfigAttribute configAttribute2 = new ConfigAttribute();
					configAttribute2.DisconnectAction(captionAvailable);
					connectionType = configAttribute2;
				}
				else
				{
					// No probe matched and the name is not one of the listed ones, so the stream
					// is not read again and the font is loaded from the activeKeywords string.
					DiskLayout diskLayout = new DiskLayout();
					diskLayout.DisconnectAction(activeKeywords);
					connectionType = diskLayout;
				}
			}
		}
		else if (handlerInitialized == ProcessFactory.SortVector(3091))
		{
			connectionType = new ContextDictionary();
		}
		else if (ProcessContext.SortDrive(activeKeywords) && !currentLock && handlerInitialized != ProcessFactory.SortVector(3072) && pathLength)
		{
			ProcessContext processContext = new ProcessContext();
			processContext.DisconnectAction(activeKeywords);
			connectionType = processContext;
		}
		else
		{
			DiskLayout diskLayout2 = new DiskLayout();
			diskLayout2.DisconnectAction(activeKeywords);
			// A ReferenceLayout obtained from the DiskLayout takes precedence when AddControl
			// returns one.
			ReferenceLayout referenceLayout3 = diskLayout2.AddControl();
			if (referenceLayout3 != null)
			{
				connectionType = referenceLayout3;
			}
			else
			{
				connectionType = diskLayout2;
			}
		}
		return connectionType;
	}

	internal virtual int CopyOptions(string captionAvailable)
	{
		return 0;
	}

	/// <summary>
	/// Tries the code, then the code plus 0xF000 (65 becomes 61505), and finally maps 8943 to 8230;
	/// a result of zero means no glyph was found.
	/// </summary>
	internal int FormatCommand(int captionAvailable)
	{
		int glyphIndex = SaveProcess(captionAvailable);
		if (glyphIndex == 0)
		{
			glyphIndex = SaveProcess(61440 + captionAvailable);
		}
		if (glyphIndex == 0 && captionAvailable == 8943)
		{
			glyphIndex = SaveProcess(8230);
		}
		return glyphIndex;
	}

	/// <summary>
	/// The code is truncated to ushort, so 65601 looks up key 65. When codes 150 and 151 are
	/// unmapped they fall back to 8211 and 8212. With no active table the result is 0.
	/// </summary>
	internal virtual int SaveProcess(int captionAvailable)
	{
		int result = 0;
		if (activeHandler != null)
		{
			if (activeHandler.EncodingMap.ContainsKey((ushort)captionAvailable))
			{
				result = activeHandler.EncodingMap[(ushort)captionAvailable];
			}
			else if (captionAvailable == 150)
			{
				if (activeHandler.EncodingMap.ContainsKey(8211))
				{
					result = activeHandler.EncodingMap[8211];
				}
			}
			else if (captionAvailable == 151 && activeHandler.EncodingMap.ContainsKey(8212))
			{
				result = activeHandler.EncodingMap[8212];
			}
		}
		return result;
	}

	/// <summary>
	/// Cache hits ignore activeKeywords, so a second call for the same key with a different value
	/// returns the glyph built with the first value.
	/// </summary>
	internal GlyphDefinition AttachTemplate(int captionAvailable, RegistryOptions handlerInitialized, double activeKeywords)
	{
		timerMap = handlerInitialized;
		if (nodeDisposed.ContainsKey(captionAvailable))
		{
			return nodeDisposed[captionAvailable];
		}
		GlyphDefinition glyphDefinition = ShowDialog(captionAvailable, activeKeywords);
		nodeDisposed[captionAvailable] = glyphDefinition;
		return glyphDefinition;
	}

	/// <summary>
	/// The base version throws, so AttachTemplate needs a subclass override for any key not yet
	/// cached.
	/// </summary>
	protected virtual GlyphDefinition ShowDialog(int captionAvailable, double handlerInitialized)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Returns -1 unless a subclass overrides it.
	/// </summary>
	internal virtual int OpenVector(int captionAvailable)
	{
		return -1;
	}

	/// <summary>
	/// Searches ExtractDialog from the last entry backwards. The first pass looks for a non-empty
	/// Unicode table with platform/encoding pair (3,10) or (0,4); the second accepts any non-empty
	/// Unicode table. If none qualifies, activeHandler keeps its value. The base ExtractDialog
	/// throws, so this works only where a subclass overrides it.
	/// </summary>
	internal void GenerateActivator()
	{
		if (ExtractDialog != null)
		{
			for (int i = ExtractDialog.Length - 1; i >= 0; i--)
			{
				if (ExtractDialog[i] == null || ExtractDialog[i].Encoding != MivaFen.Core.Encodings.PdfFontEncoding.Unicode || ((ExtractDialog[i].PlatformID != 3 || ExtractDialog[i].EncodingID != 10) && (ExtractDialog[i].PlatformID != 0 || ExtractDialog[i].EncodingID != 4)) || ExtractDialog[i].EncodingMap.Count <= 0)
				{
					continue;
				}
				activeHandler = ExtractDialog[i];
				return;
			}
		}
		if (ExtractDialog == null)
		{
			return;
		}
		for (int j = ExtractDialog.Length - 1; j >= 0; j--)
		{
			if (ExtractDialog[j] != null && ExtractDialog[j].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Unicode && ExtractDialog[j].EncodingMap.Count > 0)
			{
				activeHandler = ExtractDialog[j];
				break;
			}
		}
	}
}
