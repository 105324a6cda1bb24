/*
 * Configures two PluginInfo variants and builds lookup tables from fixed code tables for an
 * OtfFont. SymbolSerializer registers an ImageEditor, a MethodOptions, a PathQueue and its
 * seventeen VectorToken entries with a LineDictionary's ClearStub, then screens code pairs before
 * handing them to DiskSettings. It also packs one int from BitmapDesigner into two bytes on each
 * WindowConverter, and its static predicates and the ResourceScope comparer read those bytes
 * later. FunctionLayout tries DiskSettings first and falls back to a fixed pair table, and it can
 * reorder one three-item pattern. DialogSerializer is created through RemoveProject, which fills
 * three parallel arrays slot by slot, and ReduceComponent later replays those slots over an
 * ActivityScope.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp;
internal class SymbolSerializer : PluginInfo
{
	/// <summary>
	/// Indices 0 through 17 in order, with one extra name at the end.
	/// </summary>
	internal const int firstFont = 0;
	internal const int outputDisposed = 1;
	internal const int firstCancel = 2;
	internal const int syncObjectInstance = 3;
	internal const int nameCount = 4;
	internal const int filterEnabled = 5;
	internal const int propStoreInstance = 6;
	internal const int colorCollection = 7;
	internal const int queryEnabled = 8;
	internal const int lastLog = 9;
	internal const int rootFilter = 10;
	internal const int previousFont = 11;
	internal const int userData = 12;
	internal const int keywordsCache = 13;
	internal const int activeReason = 14;
	internal const int nodeDisposed = 15;
	internal const int firstHandler = 16;
	internal const int userDataDisposed = 17;
	/// <summary>
	/// Shares the value 11 with previousFont, and 11 is also the number of entries the first loop
	/// in EnableProject registers.
	/// </summary>
	internal const int lineCollection = 11;

	/// <summary>
	/// Every boolean here is true except childContainer and categoryCollection, and the last two
	/// fields take values from TextFileQueue and StreamContext.
	/// </summary>
	internal SymbolSerializer()
	{
		currentData = true;
		pathInstance = true;
		firstOptions = true;
		userDataAvailable = true;
		childContainer = false;
		variable = true;
		addressInitialized = true;
		categoryCollection = false;
		nextVersion = true;
		colorInitialized = TextFileQueue.reasonHeader;
		lastData = StreamContext.versionID;
	}
	/// <summary>
	/// Registrations happen in a fixed order. An ImageEditor comes first, then two component
	/// entries built from four characters each, then a MethodOptions. Entries 0–10 of
	/// valuesCollection follow, each followed by UncheckAssembly(null), then a PathQueue, then
	/// entries 11–16 with nothing between them.
	/// </summary>
	internal override void EnableProject(LineDictionary versionID)
	{
		versionID.ClearStub.UncheckAssembly(new ImageEditor());
		versionID.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('l', 'o', 'c', 'l'), MenuDictionary.addressInitialized, 1u);
		versionID.ClearStub.ReduceComponent(ComponentHelper.RebuildActivity('c', 'c', 'm', 'p'), MenuDictionary.addressInitialized, 1u);
		// Declared outside both loops so the second loop resumes at 11, where the first stopped.
		// Resetting it would register entries 0–10 a second time.
		int index = 0;
		versionID.ClearStub.UncheckAssembly(new MethodOptions());
		for (; index < 11; index++)
		{
			versionID.ClearStub.UnregisterStub(valuesCollection[index].EnableClient, valuesCollection[index].ToggleView, 1u);
			// A null goes in after each of the first eleven entries only. The last six entries are
			// registered back to back.
			versionID.ClearStub.UncheckAssembly(null);
		}
		versionID.ClearStub.UncheckAssembly(new PathQueue());
		// Runs from 11 up to valuesCollection.Length, which is 17, so it covers the remaining six
		// entries.
		for (; index < valuesCollection.Length; index++)
		{
			versionID.ClearStub.UnregisterStub(valuesCollection[index].EnableClient, valuesCollection[index].ToggleView, 1u);
		}
	}
	internal override void PublishMethod(LineDictionary versionID)
	{
		versionID.ClearStub.SortImage(ComponentHelper.RebuildActivity('l', 'i', 'g', 'a'));
		versionID.ClearStub.UncheckAssembly(new PluginInfo.ProjectProvider());
	}
	/// <summary>
	/// Each entry pairs a four-character value with a flag mask. Ten masks include
	/// MenuDictionary.lastData, and seven ('rphf', 'pref', 'blwf', 'abvf', 'half', 'pstf', 'init')
	/// leave it out.
	/// </summary>
	internal static VectorToken[] valuesCollection = new VectorToken[17]
	{
		new VectorToken(ComponentHelper.RebuildActivity('n', 'u', 'k', 't'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('a', 'k', 'h', 'n'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('r', 'p', 'h', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('r', 'k', 'r', 'f'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('p', 'r', 'e', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('b', 'l', 'w', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('a', 'b', 'v', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('h', 'a', 'l', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('p', 's', 't', 'f'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('v', 'a', 't', 'u'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('c', 'j', 'c', 't'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('i', 'n', 'i', 't'), MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('p', 'r', 'e', 's'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('a', 'b', 'v', 's'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('b', 'l', 'w', 's'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('p', 's', 't', 's'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized),
		new VectorToken(ComponentHelper.RebuildActivity('h', 'a', 'l', 'n'), MenuDictionary.lastData | MenuDictionary.reasonHeader | MenuDictionary.currentData | MenuDictionary.addressInitialized)
	};
	internal override object JoinResource(AddinEditor versionID)
	{
		// Builds a new XmlFile around the given AddinEditor on every call, so nothing is kept
		// between calls.
		return new XmlFile(versionID);
	}
	internal override void ToggleMethod(AddinEditor versionID, ActivityScope lastData, Graphics.Fonts.Otf.OtfFont colorInitialized)
	{
		// The Deploy property is read and its value discarded. SaveGroup then receives the same
		// three arguments.
		_ = versionID.Deploy;
		SaveGroup(versionID, lastData, colorInitialized);
	}
	/// <summary>
	/// Both outputs are zeroed first so every return path leaves them defined. The codes 2353,
	/// 2524, 2525 and 2964 are refused without consulting DiskSettings. For example, lastData 2524
	/// returns false with both outputs 0.
	/// </summary>
	internal override bool FormatForm(ToolboxStream versionID, int lastData, out int colorInitialized, out int reasonHeader)
	{
		colorInitialized = (reasonHeader = 0);
		
		switch(lastData) {
		case 2353:
		case 2524:
			return false;
		case 2525:
		case 2964:
			return false;
		}
		
		return DiskSettings.SortImage(versionID, lastData, out colorInitialized, out reasonHeader);
	}
	/// <summary>
	/// Rejects lastData when Bookmark.SplitAssistant holds for
	/// DiskSettings.RemoveProject(lastData). Otherwise one fixed pair is answered locally, and
	/// every other pair goes to DiskSettings.UncheckAssembly.
	/// </summary>
	internal override bool ShowReference(ToolboxStream versionID, int lastData, int colorInitialized, out int reasonHeader)
	{
		reasonHeader = 0;
		if (Bookmark.SplitAssistant(DiskSettings.RemoveProject(lastData)))
		{
			return false;
		}
		// Checked before the DiskSettings fallback, so this pair never reaches it. For example,
		// (2479, 2492) gives 2527 and true, while (2479, 2493) falls through.
		if (lastData == 2479 && colorInitialized == 2492)
		{
			reasonHeader = 2527;
			return true;
		}
		return DiskSettings.UncheckAssembly(versionID, lastData, colorInitialized, out reasonHeader);
	}
	internal override void RebuildDeployment(AddinEditor versionID, ActivityScope lastData, Graphics.Fonts.Otf.OtfFont colorInitialized)
	{
		// Only the first CloneProcess items of PublishReference are visited. Items past that count
		// keep whatever byte fields they had before.
		int count = lastData.CloneProcess;
		WindowConverter[] glyphs = lastData.PublishReference;
		for (int i = 0; i < count; i++)
		{
			DisableAssembly(glyphs[i]);
		}
	}

	/// <summary>
	/// Splits the int from BitmapDesigner.AddConfig into its low byte, stored in BuildAction, and
	/// its next byte, stored in GenerateServer. Higher bits are dropped. For example, 0x0312 gives
	/// BuildAction 0x12 and GenerateServer 0x03.
	/// </summary>
	private void DisableAssembly(WindowConverter versionID)
	{
		int value = BitmapDesigner.AddConfig(versionID.UnregisterStub);
		versionID.BuildAction = (byte)(value & 0xFF);
		versionID.GenerateServer = (byte)((value >> 8) & 0xFF);
	}

	/// <summary>
	/// Returns false whenever IncreaseAssistant is true. Otherwise it maps BuildAction through
	/// ReferenceSerializer.CloseConnection and reports whether any bit of the mask lastData is set,
	/// so a zero mask always gives false.
	/// </summary>
	internal static bool DeleteProject(WindowConverter versionID, int lastData)
	{
		if (versionID.IncreaseAssistant())
		{
			return false;
		}
		return (ReferenceSerializer.CloseConnection(versionID.BuildAction) & lastData) != 0;
	}

	internal static bool ExitAssistant(WindowConverter versionID)
	{
		// The mask ORs HideRegistry(6) and HideRegistry(5), so a shared bit with either value is
		// enough.
		return DeleteProject(versionID, ReferenceSerializer.HideRegistry(6) | ReferenceSerializer.HideRegistry(5));
	}

	internal static bool ProcessTreeNode(WindowConverter versionID)
	{
		// Seven HideRegistry values are ORed into one mask, so a match on any one of them makes
		// the result true.
		return DeleteProject(versionID, ReferenceSerializer.HideRegistry(1) | ReferenceSerializer.HideRegistry(18) | ReferenceSerializer.HideRegistry(15) | ReferenceSerializer.HideRegistry(16) | ReferenceSerializer.HideRegistry(2) | ReferenceSerializer.HideRegistry(10) | ReferenceSerializer.HideRegistry(11));
	}

	internal static bool JoinView(WindowConverter versionID)
	{
		// Uses a mask from the single value HideRegistry(4).
		return DeleteProject(versionID, ReferenceSerializer.HideRegistry(4));
	}
	/// <summary>
	/// Orders WindowConverter items by ascending GenerateServer, the byte DisableAssembly fills
	/// from bits 8–15. Equal bytes compare as 0, so the order among them depends on the sort that
	/// uses this comparer.
	/// </summary>
	internal class ResourceScope : IComparer<WindowConverter>
	{
		public ResourceScope()
		{
		}

		public int Compare(WindowConverter x, WindowConverter y)
		{
			byte first = x.GenerateServer;
			int second = y.GenerateServer;
			// For example, GenerateServer 3 against 7 gives -1, 7 against 3 gives 1, and 5 against
			// 5 gives 0.
			if (first > second)
			{
				return 1;
			}
			return first < second ? -1 : 0;
		}
	}
}
/// <summary>
/// Adds a fixed pair table that is consulted only after DiskSettings fails, plus a reorder step
/// over three consecutive items.
/// </summary>
internal class FunctionLayout : PluginInfo
{
	/// <summary>
	/// Only addressInitialized and categoryCollection are set true. The two value fields use
	/// TextFileQueue.currentData and StreamContext.colorInitialized.
	/// </summary>
	internal FunctionLayout()
	{
		currentData = false;
		pathInstance = false;
		firstOptions = false;
		userDataAvailable = false;
		childContainer = false;
		variable = false;
		addressInitialized = true;
		nextVersion = false;
		categoryCollection = true;
		colorInitialized = TextFileQueue.currentData;
		lastData = StreamContext.colorInitialized;
	}
	internal override bool ShowReference(ToolboxStream versionID, int lastData, int colorInitialized, out int reasonHeader)
	{
		// DiskSettings.UncheckAssembly is tried first. The table below runs only when it fails and
		// versionID.RegisterView.ConnectDrive is false, so a DiskSettings result always wins.
		bool result = DiskSettings.UncheckAssembly(versionID, lastData, colorInitialized, out reasonHeader);
		if (!result && !versionID.RegisterView.ConnectDrive)
		{
			// colorInitialized selects the case and lastData is matched inside it. Any pair not
			// listed leaves result false and reasonHeader as DiskSettings.UncheckAssembly set it.
			switch (colorInitialized)
			{
			case 1460:
				if (lastData == 1497)
				{
					reasonHeader = 64285;
					result = true;
				}
				break;
			case 1463:
				if (lastData == 1522)
				{
					reasonHeader = 64287;
					result = true;
				}
				else if (lastData == 1488)
				{
					reasonHeader = 64302;
					result = true;
				}
				break;
			case 1464:
				if (lastData == 1488)
				{
					reasonHeader = 64303;
					result = true;
				}
				break;
			case 1465:
				if (lastData == 1493)
				{
					reasonHeader = 64331;
					result = true;
				}
				break;
			case 1468:
				// Values 1488–1514 index dataToken by their offset from 1488. For example, 1488
				// gives 64304 and true, while 1495 reads index 7, whose 0 sets reasonHeader to 0
				// and result to false.
				if (lastData >= 1488 && lastData <= 1514)
				{
					reasonHeader = dataToken[lastData - 1488];
					result = reasonHeader != 0;
				}
				else if (lastData == 64298)
				{
					reasonHeader = 64300;
					result = true;
				}
				else if (lastData == 64299)
				{
					reasonHeader = 64301;
					result = true;
				}
				break;
			// Cases 1473 and 1474 accept the same two first codes, 1513 and 64329, but give
			// different results: 64298 versus 64299, and 64300 versus 64301.
			case 1473:
				if (lastData == 1513)
				{
					reasonHeader = 64298;
					result = true;
				}
				else if (lastData == 64329)
				{
					reasonHeader = 64300;
					result = true;
				}
				break;
			// Case 1471 accepts only three first codes. Any other lastData leaves result false.
			case 1471:
				switch (lastData)
				{
				case 1489:
					reasonHeader = 64332;
					result = true;
					break;
				case 1499:
					reasonHeader = 64333;
					result = true;
					break;
				case 1508:
					reasonHeader = 64334;
					result = true;
					break;
				}
				break;
			case 1474:
				if (lastData == 1513)
				{
					reasonHeader = 64299;
					result = true;
				}
				else if (lastData == 64329)
				{
					reasonHeader = 64301;
					result = true;
				}
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Holds 27 entries, one per value from 1488 to 1514. Each nonzero entry equals 64304 plus its
	/// index. The zeros at indices 7, 13, 15, 18 and 21 have no mapping, and ShowReference reports
	/// them as false.
	/// </summary>
	private static int[] dataToken = new int[27]
	{
		64304, 64305, 64306, 64307, 64308, 64309, 64310, 0, 64312, 64313,
		64314, 64315, 64316, 0, 64318, 0, 64320, 64321, 0, 64323,
		64324, 0, 64326, 64327, 64328, 64329, 64330
	};
	/// <summary>
	/// Scans items from colorInitialized up to reasonHeader (exclusive) for three consecutive items
	/// whose CheckIcon values are 20 or 21, then 22 or 23, then 25 or 220. At the first match it
	/// calls AllocateView on the span and swaps the last two items, then stops, so each call makes
	/// at most one swap.
	/// </summary>
	internal override void ShowAssistant(AddinEditor versionID, ActivityScope lastData, int colorInitialized, int reasonHeader)
	{
		WindowConverter[] glyphs = lastData.PublishReference;
		// Starting two past colorInitialized keeps i - 2 inside the range. A range shorter than
		// three items runs no iterations.
		for (int i = colorInitialized + 2; i < reasonHeader; i++)
		{
			int first = glyphs[i - 2].CheckIcon();
			int second = glyphs[i - 1].CheckIcon();
			int third = glyphs[i].CheckIcon();
			if ((first == 20 || first == 21) && (second == 22 || second == 23) && (third == 25 || third == 220))
			{
				// AllocateView receives the bounds i - 1 and i + 1 before the two items are
				// exchanged.
				lastData.AllocateView(i - 1, i + 1);
				WindowConverter swap = glyphs[i];
				glyphs[i] = glyphs[i - 1];
				glyphs[i - 1] = swap;
				break;
			}
		}
	}
}
/// <summary>
/// Values run 0–9 in order, except that userDataAvailable and childContainer are both 7.
/// </summary>
internal class TeltanexCollection
{
	internal const int versionID = 0;
	internal const int lastData = 1;
	internal const int colorInitialized = 2;
	internal const int reasonHeader = 3;
	internal const int currentData = 4;
	internal const int pathInstance = 5;
	internal const int firstOptions = 6;
	internal const int userDataAvailable = 7;
	internal const int childContainer = 7;
	internal const int variable = 8;
	internal const int addressInitialized = 9;
}
internal class DialogSerializer
{
	/// <summary>
	/// Number of filled slots in the three arrays below, as counted by ClearStub.
	/// </summary>
	private int versionID;

	/// <summary>
	/// These three arrays are parallel and packed. Slot k holds the BatchBuildDrive value, the
	/// table and its LineToken for the k-th code that succeeded, not for code k.
	/// </summary>
	private int[] lastData;

	private PartitionTable[] colorInitialized;

	private LineToken[] reasonHeader;

	internal DialogSerializer()
	{
		versionID = 0;
		// The arrays are sized from the static currentData, which is set before any instance is
		// built, so each array has seven slots.
		lastData = new int[currentData.Length];
		colorInitialized = new PartitionTable[currentData.Length];
		reasonHeader = new LineToken[currentData.Length];
	}

	/// <summary>
	/// Seven four-character values, and the last three are identical. Their positions 4, 5 and 6
	/// make SelectLine choose three different ClientSerializer tables.
	/// </summary>
	private static uint[] currentData = new uint[7]
	{
		ComponentHelper.RebuildActivity('i', 'n', 'i', 't'),
		ComponentHelper.RebuildActivity('m', 'e', 'd', 'i'),
		ComponentHelper.RebuildActivity('f', 'i', 'n', 'a'),
		ComponentHelper.RebuildActivity('i', 's', 'o', 'l'),
		ComponentHelper.RebuildActivity('r', 'l', 'i', 'g'),
		ComponentHelper.RebuildActivity('r', 'l', 'i', 'g'),
		ComponentHelper.RebuildActivity('r', 'l', 'i', 'g')
	};
	internal int RebuildActivity
	{
		get
		{
			return versionID;
		}
		set
		{
			versionID = value;
		}
	}

	/// <summary>
	/// These properties return the arrays themselves, so callers can change their contents.
	/// </summary>
	internal int[] RegisterView => lastData;

	internal PartitionTable[] ExtractResource => colorInitialized;

	internal LineToken[] Allocate => reasonHeader;

	/// <summary>
	/// Returns a serializer only when ClearStub filled at least one slot. SelectBitmap, the second
	/// attempt, always returns false, so any other outcome gives null.
	/// </summary>
	internal static DialogSerializer RemoveProject(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData)
	{
		DialogSerializer serializer = new DialogSerializer();
		if (serializer.ClearStub(versionID, lastData))
		{
			return serializer;
		}
		if (serializer.SelectBitmap(versionID, lastData))
		{
			return serializer;
		}
		return null;
	}

	/// <summary>
	/// For each of the seven codes, asks DisconnectBookmark.BatchBuildDrive for a value. A nonzero
	/// value together with a non-null table from SelectLine fills the next slot. For example, if
	/// only codes 2 and 4 succeed, they fill slots 0 and 1 and versionID becomes 2.
	/// </summary>
	private bool ClearStub(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData)
	{
		FunctionStack functionStack = new FunctionStack(lastData.PublishReference);
		int count = 0;
		for (int i = 0; i < currentData.Length; i++)
		{
			// The value is written at count before the check. A zero value or a null table leaves
			// it in that slot, and the next code overwrites it.
			this.lastData[count] = versionID.DisconnectBookmark.BatchBuildDrive((DomainConverter)currentData[i]);
			if (this.lastData[count] != 0)
			{
				colorInitialized[count] = SelectLine(versionID, lastData, i);
				if (colorInitialized[count] != null)
				{
					// A single FunctionStack, built once from the font's PublishReference,
					// converts every slot's table.
					reasonHeader[count] = functionStack.HideRegistry(colorInitialized[count]);
					count++;
				}
			}
		}
		this.versionID = count;
		return count > 0;
	}

	private bool SelectBitmap(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData)
	{
		return false;
	}

	/// <summary>
	/// Indices 0–3 build from the PluginResolver column with the same number. Indices 4–6 build
	/// from three ClientSerializer tables with the extra argument 8, 8 and 0. Any other index gives
	/// null.
	/// </summary>
	private PartitionTable SelectLine(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData, int colorInitialized)
	{
		if (colorInitialized < 4)
		{
			return BatchBuildDrive(versionID, lastData, colorInitialized);
		}
		switch (colorInitialized)
		{
		case 4:
			return UnregisterStub(versionID, lastData, ClientSerializer.colorInitialized, 8);
		case 5:
			return UnregisterStub(versionID, lastData, ClientSerializer.versionID, 8);
		case 6:
			return UnregisterStub(versionID, lastData, ClientSerializer.lastData, 0);
		default:
			return null;
		}
	}

	/// <summary>
	/// Walks the 179 codes from 1569 to 1747 and reads each one's replacement from column
	/// colorInitialized. A pair is kept only when the replacement is nonzero, both codes resolve
	/// (not -1), they differ, and both are at most 65535. Kept pairs are packed from index 0, so
	/// the 179-slot arrays cannot overflow.
	/// </summary>
	private PartitionTable BatchBuildDrive(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData, int colorInitialized)
	{
		int[] sourceGlyphs = new int[179];
		int[] targetGlyphs = new int[179];
		int count = 0;
		for (int i = 1569; i < 1748; i++)
		{
			// The row is i - 1569, so code 1569 reads row 0 and code 1747 reads row 178.
			int formCode = PluginResolver.colorInitialized[i - 1569][colorInitialized];
			int sourceGlyph = lastData.EnableProject(i, null);
			int targetGlyph = lastData.EnableProject(formCode, null);
			if (formCode != 0 && sourceGlyph != -1 && targetGlyph != -1 && sourceGlyph != targetGlyph && sourceGlyph <= 65535 && targetGlyph <= 65535)
			{
				sourceGlyphs[count] = sourceGlyph;
				targetGlyphs[count] = targetGlyph;
				count++;
			}
		}
		// No usable pair means no table. SelectLine passes that null back, and ClearStub skips the
		// code.
		if (count == 0)
		{
			return null;
		}
		ComponentTree componentTree = new ComponentTree();
		// Coverage takes the first count source values. Only the first count entries of
		// targetGlyphs are filled, and the rest stay zero from allocation.
		componentTree.GenerateFunction = 2;
		componentTree.ListDeployment = new ActivatorTree(sourceGlyphs, count);
		componentTree.DeleteStub = targetGlyphs;
		PartitionTable table = new PartitionTable
		{
			ChangeCommand = 1,
			ShowResource = new ConfigToken[1]
		};
		table.ShowResource[0] = componentTree;
		return table;
	}

	/// <summary>
	/// Coverage collects the resolved EnableClient of each SymbolInfo. Each covered entry gets a
	/// set of ProjectInvoker items, where each item holds a resolved ToggleView result and its
	/// resolved components. An item is kept only if its result and every component resolve and no
	/// component code is 0.
	/// </summary>
	private PartitionTable UnregisterStub(AddinEditor versionID, Graphics.Fonts.Otf.OtfFont lastData, ClientSerializer.SymbolInfo[] colorInitialized, int reasonHeader)
	{
		int[] coverage = new int[colorInitialized.Length];
		int[] indices = new int[colorInitialized.Length];
		int count = 0;
		// One scratch buffer is reused for every item's components. componentCount is reset per
		// item, and only that many entries are copied out.
		int[] components = new int[colorInitialized[0].ToggleView[0].EnableClient.Length];
		int componentCount = 0;
		for (int i = 0; i < coverage.Length; i++)
		{
			int glyphCode = colorInitialized[i].EnableClient;
			int glyph = lastData.EnableProject(glyphCode, null);
			if (glyph != -1)
			{
				coverage[count] = glyph;
				indices[count] = i;
				count++;
			}
		}
		ResourceStack resourceStack = new ResourceStack();
		resourceStack.ListDeployment = new ActivatorTree(coverage, count);
		System.Collections.Generic.List<ProjectInvoker[]> ligatureSets = new System.Collections.Generic.List<ProjectInvoker[]>();
		for (int j = 0; j < count; j++)
		{
			ClientSerializer.SymbolInfo symbolInfo = colorInitialized[indices[j]];
			System.Collections.Generic.List<ProjectInvoker> ligatures = new System.Collections.Generic.List<ProjectInvoker>();
			for (int k = 0; k < symbolInfo.ToggleView.Length; k++)
			{
				ProjectInvoker projectInvoker = new ProjectInvoker();
				int ligatureCode = symbolInfo.ToggleView[k].ToggleView;
				int ligatureGlyph = lastData.EnableProject(ligatureCode, null);
				if (ligatureGlyph == -1)
				{
					continue;
				}
				projectInvoker.QuoteGroup = ligatureGlyph;
				int[] componentCodes = symbolInfo.ToggleView[k].EnableClient;
				bool complete = true;
				componentCount = 0;
				for (int l = 0; l < componentCodes.Length; l++)
				{
					int componentCode = symbolInfo.ToggleView[k].EnableClient[l];
					int componentGlyph = lastData.EnableProject(componentCode, null);
					// A zero code or an unresolved component abandons the whole item. complete
					// stays false, so the partial buffer is never copied.
					if (componentCode == 0 || componentGlyph == -1)
					{
						complete = false;
						break;
					}
					components[componentCount++] = componentGlyph;
				}
				if (complete)
				{
					projectInvoker.RebuildIcon = new int[componentCount];
					Array.Copy(components, 0, projectInvoker.RebuildIcon, 0, componentCount);
					ligatures.Add(projectInvoker);
				}
			}
			// An entry with no complete item is passed to CloseSymbol instead of adding an empty
			// set to ligatureSets.
			if (ligatures.Count == 0)
			{
				resourceStack.ListDeployment.CloseSymbol(coverage[j]);
			}
			else
			{
				ligatureSets.Add(ligatures.ToArray());
			}
		}
		// Returns null when no entry kept any item, just as BatchBuildDrive does when it finds no
		// pair.
		if (ligatureSets.Count == 0)
		{
			return null;
		}
		resourceStack.TestProcess = ligatureSets.ToArray();
		// ChangeCommand 4, with the stack as the single ConfigToken.
		PartitionTable table = new PartitionTable
		{
			ChangeCommand = 4,
			ShowResource = new ConfigToken[1]
		};
		table.ShowResource[0] = resourceStack;
		return table;
	}

	/// <summary>
	/// A single ConnectionLayout is created and reused for every slot. For each non-null table, the
	/// slot's stored BatchBuildDrive value goes to CheckIcon, and then EditorCollection.CleanServer
	/// applies that slot's LineToken when it is not null. Slots past the filled count hold null
	/// tables and are skipped. On a serializer whose ClearStub found nothing, the loop does
	/// nothing.
	/// </summary>
	internal void ReduceComponent(Graphics.Fonts.Otf.OtfFont versionID, ActivityScope lastData)
	{
		FunctionStack functionStack = new FunctionStack(versionID.PublishReference);
		ConnectionLayout directiveRequested = new ConnectionLayout(0, versionID, lastData, null);
		for (int i = 0; i < colorInitialized.Length; i++)
		{
			if (colorInitialized[i] != null)
			{
				directiveRequested.CheckIcon(this.lastData[i], true);
				if (reasonHeader[i] != null)
				{
					EditorCollection.CleanServer(directiveRequested, functionStack, reasonHeader[i]);
				}
			}
		}
	}
}
