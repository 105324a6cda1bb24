/*
 * Reads a font table from a stream and uses it to rewrite glyph values. UnregisterAssembly reads
 * five 16-bit header values and treats the third, fourth and fifth as offsets from the table start
 * to three sub-structures. For each enabled feature flag it collects the distinct indexes of the
 * matching records into one of the index lists. The apply methods then run the entries of
 * windowHandle chosen by one list over an int or a ushort array, each output feeding the next.
 * Parsing must finish before any apply method runs, because they read windowHandle.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android;

internal class PartitionType : OtfTable
{
	/// <summary>
	/// Header values, stored in the order they are read from the stream.
	/// </summary>
	private ushort versionCache;

	private ushort rootContainer;

	/// <summary>
	/// Offset from the table start to the data parsed into syncObjectSet.
	/// </summary>
	private ushort parentVersion;

	/// <summary>
	/// Offset from the table start to the data parsed into keywordsMap, whose ViewComponent records
	/// the index lists are built from.
	/// </summary>
	private ushort windowCache;

	/// <summary>
	/// Offset from the table start to the data parsed into windowHandle, whose CopyXmlFile entries
	/// the index lists point into.
	/// </summary>
	private ushort nextColor;

	private PluginInvoker syncObjectSet;

	private ViewResolver keywordsMap;

	private RegistryHelper windowHandle;

	/// <summary>
	/// Sorted, distinct indexes into windowHandle.CopyXmlFile, each list used by one apply method.
	/// </summary>
	private List<int> childOptions;

	private List<int> filterToken;

	private List<int> optionsAvailable;

	private List<int> handlerLength;

	private List<int> colorEnabled;

	private List<int> captionID;

	private List<int> rootCategory;

	private List<int> urlHandle;

	internal PartitionType()
	{
		// Tag value that identifies which table this instance represents.
		tag = 1196643650;
		childOptions = new List<int>();
		filterToken = new List<int>();
		optionsAvailable = new List<int>();
		handlerLength = new List<int>();
		colorEnabled = new List<int>();
		captionID = new List<int>();
		rootCategory = new List<int>();
		urlHandle = new List<int>();
	}

	internal ushort TestMenuItem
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

	internal ushort FormatLine
	{
		get
		{
			return rootContainer;
		}
		set
		{
			rootContainer = value;
		}
	}

	internal ushort FormatView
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

	internal ushort CopyCondition
	{
		get
		{
			return windowCache;
		}
		set
		{
			windowCache = value;
		}
	}

	internal ushort ExitDirectory
	{
		get
		{
			return nextColor;
		}
		set
		{
			nextColor = value;
		}
	}

	internal PluginInvoker UpdateTemplate
	{
		get
		{
			return syncObjectSet;
		}
		set
		{
			syncObjectSet = value;
		}
	}

	internal ViewResolver QuoteIcon
	{
		get
		{
			return keywordsMap;
		}
		set
		{
			keywordsMap = value;
		}
	}

	internal RegistryHelper EditStore
	{
		get
		{
			return windowHandle;
		}
		set
		{
			windowHandle = value;
		}
	}

	internal static PartitionType UnregisterAssembly(Stream versionCache, uint rootContainer, PdfTrueTypeFontFeatures containerCache)
	{
		// Every offset in the header is relative to this starting position, so it is saved before
		// any bytes are read.
		long position = versionCache.Position;
		PartitionType partitionType = new PartitionType();
		// A declared length of zero skips the bounds check and leaves IsValid at its default.
		if (rootContainer > 0)
		{
			partitionType.IsValid = position + rootContainer <= versionCache.Length;
		}
		// Each read advances the stream by one value and can clear isValid through the ref
		// argument.
		partitionType.versionCache = ToggleEmulator(versionCache, ref partitionType.isValid);
		partitionType.rootContainer = ToggleEmulator(versionCache, ref partitionType.isValid);
		partitionType.parentVersion = ToggleEmulator(versionCache, ref partitionType.isValid);
		partitionType.windowCache = ToggleEmulator(versionCache, ref partitionType.isValid);
		partitionType.nextColor = ToggleEmulator(versionCache, ref partitionType.isValid);
		versionCache.Seek(position + partitionType.parentVersion, SeekOrigin.Begin);
		partitionType.syncObjectSet = PluginInvoker.UnregisterAssembly(versionCache, 0);
		versionCache.Seek(position + partitionType.windowCache, SeekOrigin.Begin);
		// keywordsMap must be parsed before the DeployContext calls below, which walk its records.
		partitionType.keywordsMap = ViewResolver.UnregisterAssembly(versionCache, 0, containerCache);
		if (containerCache.EnableVerticalGlyphs)
		{
			partitionType.DeployContext(partitionType.childOptions, RegistryConverter.reasonList);
		}
		if (containerCache.EnableSmallCapsForUppercase)
		{
			partitionType.DeployContext(partitionType.filterToken, RegistryConverter.userDataPosition);
		}
		if (containerCache.EnableSmallCapsForLowercase)
		{
			partitionType.DeployContext(partitionType.optionsAvailable, RegistryConverter.generatorSet);
		}
		if (containerCache.EnableOldStyleFigures)
		{
			partitionType.DeployContext(partitionType.handlerLength, RegistryConverter.valuesInitialized);
		}
		if (containerCache.EnableStandardLigatures)
		{
			partitionType.DeployContext(partitionType.rootCategory, RegistryConverter.parentPath);
		}
		// windowHandle is parsed last and receives this half-built table as an argument.
		versionCache.Seek(position + partitionType.nextColor, SeekOrigin.Begin);
		partitionType.windowHandle = RegistryHelper.UnregisterAssembly(versionCache, 0, partitionType, null);
		return partitionType;
	}

	internal void PublishOptions(List<ServerTree> versionCache, RegistryConverter rootContainer)
	{
		// Matching records are appended in record order without removing duplicates, unlike
		// DeployContext.
		for (int i = 0; i < keywordsMap.ViewComponent.Length; i++)
		{
			if (keywordsMap.ViewComponent[i].DeleteDrive == rootContainer)
			{
				versionCache.Add(keywordsMap.ViewComponent[i]);
			}
		}
	}

	internal void DeployContext(List<int> versionCache, RegistryConverter rootContainer)
	{
		// A set merges indexes shared by several matching records. For example, [3,1] and [1,5]
		// become 1, 3, 5 after sorting.
		HashSet<int> hashSet = new HashSet<int>();
		for (int i = 0; i < keywordsMap.ViewComponent.Length; i++)
		{
			if (keywordsMap.ViewComponent[i].DeleteDrive != rootContainer)
			{
				continue;
			}
			for (int j = 0; j < keywordsMap.ViewComponent[i].ListWindow.AttachOutline.Length; j++)
			{
				hashSet.Add(keywordsMap.ViewComponent[i].ListWindow.AttachOutline[j]);
			}
		}
		// Adds to whatever the list already holds, so a second call for the same list can leave
		// duplicates.
		versionCache.AddRange(hashSet);
		versionCache.Sort();
	}

	internal int DisconnectReference(int versionCache)
	{
		int num = versionCache;
		// Lookups run in ascending index order, and each result is the input to the next. An empty
		// list returns the argument unchanged.
		for (int i = 0; i < childOptions.Count; i++)
		{
			int index = childOptions[i];
			// Out-of-range indexes are skipped silently. For example, with three entries, list
			// [0,4] applies only entry 0.
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal int BuildImage(int versionCache)
	{
		int num = versionCache;
		// Same chaining as DisconnectReference, driven by filterToken.
		for (int i = 0; i < filterToken.Count; i++)
		{
			int index = filterToken[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal int EditToolbar(int versionCache)
	{
		int num = versionCache;
		// Same chaining, driven by optionsAvailable.
		for (int i = 0; i < optionsAvailable.Count; i++)
		{
			int index = optionsAvailable[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal int ExitBuilder(int versionCache)
	{
		int num = versionCache;
		// Same chaining, driven by handlerLength.
		for (int i = 0; i < handlerLength.Count; i++)
		{
			int index = handlerLength[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal int AttachNode(int versionCache)
	{
		int num = versionCache;
		// Same chaining, driven by colorEnabled. The parser shown never fills this list, so the
		// input is returned unchanged.
		for (int i = 0; i < colorEnabled.Count; i++)
		{
			int index = colorEnabled[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal int SortMenu(int versionCache)
	{
		int num = versionCache;
		// Same chaining, driven by captionID. The parser shown never fills this list either.
		for (int i = 0; i < captionID.Count; i++)
		{
			int index = captionID[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				num = directoryEditor.FormatActivity(num);
			}
		}
		return num;
	}

	internal ushort[] RegisterProject(ushort[] versionCache)
	{
		ushort[] array = versionCache;
		// Each SortOutline call receives the array returned by the previous one, so the array's
		// length may change along the way.
		for (int i = 0; i < rootCategory.Count; i++)
		{
			int index = rootCategory[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				array = directoryEditor.SortOutline(array);
			}
		}
		return array;
	}

	internal ushort[] PublishStub(ushort[] versionCache)
	{
		ushort[] array = versionCache;
		// Same array chaining, driven by urlHandle. The parser shown never fills this list.
		for (int i = 0; i < urlHandle.Count; i++)
		{
			int index = urlHandle[i];
			if (index >= 0 && index < windowHandle.CopyXmlFile.Length)
			{
				DirectoryEditor directoryEditor = windowHandle.CopyXmlFile[index] as DirectoryEditor;
				array = directoryEditor.SortOutline(array);
			}
		}
		return array;
	}
}
