/*
 * Looks up entries in one of two table sets of an OtfFont and reports a miss with the value
 * 0xFFFF. A selector equal to 0x47535542 picks EditComponent and any other value picks AddToolbox,
 * except in FormatEditor, which accepts only 0x47535542 and 0x47504F53. ToggleBitmap yields an
 * UncheckFunction index. ViewDockingPane searches that entry's CloseDialog items, and
 * FormatEditor, InsertPackage and HideBuilder turn an entry and item pair into indices of
 * RemoveEmulator.SplitNetwork. The remaining methods walk a DeviceLayout's ReplaceDrive records,
 * where FreeSelection folds each linked record's DetachDirectory and InsertPackage values into the
 * record that points at it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class FileQueue
	{
		/// <summary>
		/// All three constants equal 0xFFFF, the same value the lookup methods write to their out
		/// parameters when nothing matches.
		/// </summary>
		internal const uint _CMAP7 = 0xFFFF;
		internal const uint _vhea3 = 0xFFFF;
		internal const uint _maxp6 = 0xFFFF;
		/// <summary>
		/// Initializes a new instance of the <see cref="FileQueue"/> class.
		/// </summary>
		public FileQueue()
		{
		}
		/// <summary>
		/// Shared empty result that RebuildTeltanex returns for an index past the end of
		/// SplitNetwork.
		/// </summary>
		internal static ushort[] notImplementedScope = new ushort[] { };
		/// <summary>
		/// The outer loop runs over the first versionInstance requested tags, so tag order outranks
		/// entry order. With itemToModify {A, B}, B at entry 2 and A at entry 5, the result is true
		/// with index 5 and tag A. If no requested tag matches, three fixed fallbacks are tried in
		/// turn and return false, but they still supply an index and a tag, so callers must check
		/// the index against 0xFFFF as well as the return value.
		/// </summary>
		internal static bool ToggleBitmap(OtfFont otfFont, uint isMaximum, uint[] itemToModify, uint versionInstance, out uint itemInstanceCaption, out uint itemTable)
		{
			ProjectConverter modifierHeader;
			// The test is inverted, so every selector except 0x47535542 reads AddToolbox.
			if (isMaximum != 0x47535542)
			{
				modifierHeader = otfFont.AddToolbox.ReplaceConfig;
			}
			else
			{
				modifierHeader = otfFont.EditComponent.ReplaceConfig;
			}
			for (uint coordTop = 0; coordTop < versionInstance; ++coordTop)
			{
				for (uint coordImage = 0; coordImage < modifierHeader.UncheckFunction.Length; ++coordImage)
				{
					if ((uint)modifierHeader.UncheckFunction[coordImage].DisposeGroup == itemToModify[coordTop])
					{
						itemInstanceCaption = coordImage;
						itemTable = itemToModify[coordTop];
						return true;
					}
				}
			}
			for (uint coordImage = 0; coordImage < modifierHeader.UncheckFunction.Length; ++coordImage)
			{
				if (modifierHeader.UncheckFunction[coordImage].DisposeGroup == BookmarkInvoker.generatorCollection)
				{
					itemInstanceCaption = coordImage;
					itemTable = 0x44464C54;
					return false;
				}
			}
			for (uint coordImage = 0; coordImage < modifierHeader.UncheckFunction.Length; ++coordImage)
			{
				if (modifierHeader.UncheckFunction[coordImage].DisposeGroup == (BookmarkInvoker)0x64666C74)
				{
					itemInstanceCaption = coordImage;
					itemTable = 0x64666C74;
					return false;
				}
			}
			for (uint coordImage = 0; coordImage < modifierHeader.UncheckFunction.Length; ++coordImage)
			{
				if (modifierHeader.UncheckFunction[coordImage].DisposeGroup == BookmarkInvoker.addressCollection)
				{
					itemInstanceCaption = coordImage;
					itemTable = 0x6C61746E;
					return false;
				}
			}
			// No requested tag and no fallback was found, so both outputs carry the miss value.
			itemInstanceCaption = 0xFFFF;
			itemTable = 0xFFFF;
			return false;
		}
		/// <summary>
		/// The entry index usually comes from ToggleBitmap, and 0xFFFF skips the search entirely.
		/// The loops are bounded by FreeActivity, not by the CloseDialog length. The first
		/// requested tag that matches wins and returns true. Otherwise the item tagged 0x64666C74
		/// is returned with false.
		/// </summary>
		internal static bool ViewDockingPane(OtfFont otfFont, uint isMaximum, uint debugBreakpointKeyEnabled, uint[] itemToModify, uint versionInstance, out uint itemTable)
		{
			if (debugBreakpointKeyEnabled != 0xFFFF)
			{
				var modifierHeader = (isMaximum == 0x47535542) ? otfFont.EditComponent.ReplaceConfig : otfFont.AddToolbox.ReplaceConfig;
				for (uint coordTop = 0; coordTop < versionInstance; coordTop++)
				{
					for (var coordImage = 0u; coordImage < modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.FreeActivity; ++coordImage)
					{
						if ((uint)modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.CloseDialog[coordImage].LoadStore == itemToModify[coordTop])
						{
							itemTable = coordImage;
							return true;
						}
					}
				}
				for (var coordImage = 0u; coordImage < modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.FreeActivity; ++coordImage)
				{
					if (modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.CloseDialog[coordImage].LoadStore == (PageHelper)0x64666C74)
					{
						itemTable = coordImage;
						return false;
					}
				}
			}
			itemTable = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Both indices are range-checked before any array is read. The method then scans the
		/// item's RemoveForm list of SplitNetwork indices and returns the first one whose
		/// OpenCommand equals versionInstance. A null RemoveForm or an index out of range gives
		/// false and 0xFFFF.
		/// </summary>
		internal static bool FormatEditor(OtfFont otfFont, uint isMaximum, uint debugBreakpointKeyEnabled, uint itemInstanceCaption, uint versionInstance, out uint itemTable)
		{
			ProjectConverter modifierHeader = null;
			StubSettings viewLayout = null;
			if (isMaximum == 0x47535542)
			{
				modifierHeader = otfFont.EditComponent.ReplaceConfig;
				viewLayout = otfFont.EditComponent.RemoveEmulator;
			}
			else if (isMaximum == 0x47504F53)
			{
				modifierHeader = otfFont.AddToolbox.ReplaceConfig;
				viewLayout = otfFont.AddToolbox.RemoveEmulator;
			}
			if (debugBreakpointKeyEnabled >= 0 && debugBreakpointKeyEnabled < modifierHeader.UncheckFunction.Length && itemInstanceCaption >= 0 && itemInstanceCaption < modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.CloseDialog.Length)
			{
				var converterItem = modifierHeader.UncheckFunction[debugBreakpointKeyEnabled].UnregisterXmlFile.CloseDialog[itemInstanceCaption].UncheckStub;
				if (converterItem.RemoveForm != null)
				{
					var itemList = converterItem.RemoveForm.Length;
					for (uint treeNodeDisposed = 0; treeNodeDisposed < itemList; ++treeNodeDisposed)
					{
						var linkNode = converterItem.RemoveForm[treeNodeDisposed];
						if (versionInstance == (uint)viewLayout.SplitNetwork[linkNode].OpenCommand)
						{
							itemTable = (uint)linkNode;
							return true;
						}
					}
				}
			}
			itemTable = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Linear scan that returns the first SplitNetwork position whose OpenCommand equals
		/// elementDef.
		/// </summary>
		internal static bool DetachVector(OtfFont otfFont, uint isMaximum, uint elementDef, out uint itemInstanceCaption)
		{
			var viewLayout = (isMaximum == 0x47535542) ? otfFont.EditComponent.RemoveEmulator : otfFont.AddToolbox.RemoveEmulator;
			var itemList = viewLayout.SplitNetwork.Length;
			for (var coordImage = 0; coordImage < itemList; ++coordImage)
			{
				if (elementDef == (uint)viewLayout.SplitNetwork[coordImage].OpenCommand)
				{
					itemInstanceCaption = (uint)coordImage;
					return true;
				}
			}
			itemInstanceCaption = 0xFFFF;
			return false;
		}
		internal static uint ViewMethod(OtfFont otfFont, uint isMaximum)
		{
			return ((isMaximum == 0x47535542) ? otfFont.EditComponent.EditEditor : otfFont.AddToolbox.EditEditor).PrintFunction;
		}
		/// <summary>
		/// Returns the ViewConfig array of SplitNetwork[linkNode], or the shared empty array when
		/// linkNode is past the end.
		/// </summary>
		internal static ushort[] RebuildTeltanex(OtfFont otfFont, uint isMaximum, uint linkNode, uint itemInstanceCaption)
		{
			var viewLayout = (isMaximum == 0x47535542) ? otfFont.EditComponent.RemoveEmulator : otfFont.AddToolbox.RemoveEmulator;
			if (linkNode < viewLayout.SplitNetwork.Length)
			{
				return viewLayout.SplitNetwork[linkNode].CleanIcon.ViewConfig;
			}
			return notImplementedScope;
		}
		internal static bool DetachDirectory(OtfFont otfFont, uint isMaximum, int[] optimalCaret, ref uint isLogarithmic, out uint itemTable)
		{
			itemTable = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Returns true only when the item's ExitImage is set (not 0xFFFF). In that case
		/// itemInstance is the OpenCommand of the SplitNetwork record that ExitImage indexes;
		/// otherwise itemInstance is 0.
		/// </summary>
		internal static bool InsertPackage(OtfFont otfFont, uint isMaximum, uint linkNode, uint itemInstanceCaption, out uint itemTable, out uint itemInstance)
		{
			StubSettings viewLayout = (isMaximum == 0x47535542) ? otfFont.EditComponent.RemoveEmulator : otfFont.AddToolbox.RemoveEmulator;
			var modifierHeader = (isMaximum == 0x47535542) ? otfFont.EditComponent.ReplaceConfig : otfFont.AddToolbox.ReplaceConfig;
			ContextHelper converterItemParent = null;
			if (linkNode >= 0 && linkNode < modifierHeader.UncheckFunction.Length && itemInstanceCaption >= 0 && itemInstanceCaption < modifierHeader.UncheckFunction[linkNode].UnregisterXmlFile.CloseDialog.Length)
			{
				converterItemParent = modifierHeader.UncheckFunction[linkNode].UnregisterXmlFile.CloseDialog[itemInstanceCaption].UncheckStub;
			}
			if (converterItemParent != null)
			{
				itemTable = converterItemParent.ExitImage;
				itemInstance = (itemTable != 0xFFFF) ? (uint)viewLayout.SplitNetwork[(int)converterItemParent.ExitImage].OpenCommand : 0;
			}
			else
			{
				itemTable = 0xFFFF;
				itemInstance = 0;
			}
			return itemTable != 0xFFFF;
		}
		/// <summary>
		/// When itemInstanceCaption is out of range, the entry's DisconnectConfig is used instead
		/// of a specific item. Keys already in versionInfo that aren't overwritten are kept.
		/// </summary>
		internal static void HideBuilder(OtfFont otfFont, uint isMaximum, uint linkNode, uint itemInstanceCaption, Dictionary<int, int> versionInfo)
		{
			StubSettings viewLayout = (isMaximum == 0x47535542) ? otfFont.EditComponent.RemoveEmulator : otfFont.AddToolbox.RemoveEmulator;
			ProjectConverter modifierHeader = (isMaximum == 0x47535542) ? otfFont.EditComponent.ReplaceConfig : otfFont.AddToolbox.ReplaceConfig;
			ContextHelper converterItemParent = null;
			if (linkNode >= 0 && linkNode < modifierHeader.UncheckFunction.Length)
			{
				if (itemInstanceCaption >= 0 && itemInstanceCaption < modifierHeader.UncheckFunction[linkNode].UnregisterXmlFile.CloseDialog.Length)
				{
					converterItemParent = modifierHeader.UncheckFunction[linkNode].UnregisterXmlFile.CloseDialog[itemInstanceCaption].UncheckStub;
				}
				else
				{
					converterItemParent = modifierHeader.UncheckFunction[linkNode].UnregisterXmlFile.DisconnectConfig;
				}
			}
			if (converterItemParent != null)
			{
				// Walking backwards makes the earliest index win when two share an OpenCommand.
				// RemoveForm {4, 7} with both at OpenCommand 12 writes 7 and then 4, leaving 12
				// mapped to 4.
				for (var treeNodeDisposed = converterItemParent.RemoveForm.Length - 1; treeNodeDisposed >= 0; --treeNodeDisposed)
				{
					var itemList = converterItemParent.RemoveForm[treeNodeDisposed];
					var templateItemString = viewLayout.SplitNetwork[itemList];
					versionInfo[(int)templateItemString.OpenCommand] = itemList;
				}
			}
		}
		/// <summary>
		/// Always reads EditComponent, whatever isMaximum is, and rejects any isMaximum at or
		/// beyond its PrintFunction count before building the FormDictionary.
		/// </summary>
		internal static bool SearchDialog(OtfFont otfFont, int isMaximum, int[] optimalCaret, int debugBreakpointKeyEnabled, int itemInstanceCaption, bool convertTarget)
		{
			StubType tableTemplate = otfFont.EditComponent;
			if (isMaximum >= tableTemplate.EditEditor.PrintFunction)
			{
				return false;
			}
			var clientTable = new FormDictionary(otfFont, optimalCaret, debugBreakpointKeyEnabled, itemInstanceCaption, convertTarget);
			return new ConditionLoader(tableTemplate).ToggleBitmap(isMaximum).ToggleBitmap(clientTable);
		}
		internal static void RemoveView(DeviceLayout tableTemplate)
		{
			tableTemplate.FormatStream(new IconContext.ActivityEventArgs(), tableTemplate.GenerateDatabase == 1);
		}
		/// <summary>
		/// For each of the first PrintAssembly records, assigns a context from the font's
		/// RemoveMenu based on the record's DisconnectComponent and resets FreeSelection to 0.
		/// </summary>
		internal static void DisconnectComponent(OtfFont otfFont, DeviceLayout tableTemplate)
		{
			var versionInfo = otfFont.RemoveMenu;
			var itemList = tableTemplate.PrintAssembly;
			var textTable = tableTemplate.AddToolbox;
			for (var treeNodeDisposed = 0; treeNodeDisposed < itemList; ++treeNodeDisposed)
			{
				textTable[treeNodeDisposed].ConnectContext = versionInfo.AllocateContext(textTable[treeNodeDisposed].DisconnectComponent);
				textTable[treeNodeDisposed].FreeSelection = 0;
			}
		}
		internal static void OpenFile(OtfFont otfFont, DeviceLayout tableTemplate)
		{
			DisconnectComponent(otfFont, tableTemplate);
		}
		/// <summary>
		/// Zeroing HideBuilder removes every link, so a later FreeSelection pass returns early for
		/// these records.
		/// </summary>
		internal static void RebuildDirectory(OtfFont otfFont, DeviceLayout tableTemplate)
		{
			var itemList = tableTemplate.PrintAssembly;
			for (var treeNodeDisposed = 0; treeNodeDisposed < itemList; ++treeNodeDisposed)
			{
				tableTemplate.ReplaceDrive[treeNodeDisposed].HideBuilder = 0;
				tableTemplate.ReplaceDrive[treeNodeDisposed].SearchDialog = 0;
			}
		}
		internal static void RemovePane(OtfFont otfFont, DeviceLayout tableTemplate)
		{
		}
		/// <summary>
		/// FormatMenuItem runs first whenever EditSelection is false, before ReplaceDrive is read.
		/// </summary>
		internal static void ConnectContext(OtfFont otfFont, DeviceLayout tableTemplate)
		{
			var itemList = tableTemplate.PrintAssembly;
			if (!tableTemplate.EditSelection)
			{
				tableTemplate.FormatMenuItem();
			}
			var rectValue = tableTemplate.ReplaceDrive;
			var indexResolver = tableTemplate.ChangeConfig.sessionEnabled;
			// Links are folded before scaling, so the scaled InsertPackage already includes linked
			// contributions.
			if ((tableTemplate.versionInstance & 8) != 0)
			{
				for (var treeNodeDisposed = 0; treeNodeDisposed < itemList; ++treeNodeDisposed)
				{
					FreeSelection(rectValue, itemList, treeNodeDisposed, indexResolver, 64);
				}
			}
			if (otfFont.EditSelection != 0)
			{
				for (var treeNodeDisposed = 0; treeNodeDisposed < itemList; ++treeNodeDisposed)
				{
					if (rectValue[treeNodeDisposed].InsertPackage != 0)
					{
						// Math.Round rounds halves to even: a ChangeConfig of 0.5 with
						// InsertPackage 3 adds 2, and with InsertPackage 5 it gives 2.5 and adds
						// 2.
						rectValue[treeNodeDisposed].DetachDirectory += (int)System.Math.Round(otfFont.ChangeConfig * rectValue[treeNodeDisposed].InsertPackage);
					}
				}
			}
		}
		/// <summary>
		/// Follows the link of record titleBox to record titleBox + HideBuilder. iCount limits the
		/// recursion depth, and ConnectContext passes 64.
		/// </summary>
		internal static void FreeSelection(DirectorySettings[] timeLeft, int itemList, int titleBox, PluginList indexResolver, int iCount)
		{
			var iter_corner = timeLeft[titleBox].HideBuilder;
			var configureContext = timeLeft[titleBox].SearchDialog;
			if (iter_corner == 0)
			{
				return;
			}
			// The link is cleared before recursing, so each record is followed at most once and a
			// cycle ends at a zero link. It also stays cleared when the target is out of range or
			// the depth is spent.
			timeLeft[titleBox].HideBuilder = 0;
			var iAuxW = titleBox + iter_corner;
			if (iAuxW >= itemList)
			{
				return;
			}
			if (iCount == 0)
			{
				return;
			}
			// The target's own link is folded first, so its values already include anything
			// further down the chain.
			FreeSelection(timeLeft, itemList, iAuxW, indexResolver, iCount - 1);
			// With bit 2 set in SearchDialog, only one value is copied, and
			// DriveProvider.DetachDirectory chooses which.
			if ((configureContext & 2) != 0)
			{
				if (DriveProvider.DetachDirectory(indexResolver))
				{
					timeLeft[titleBox].InsertPackage += timeLeft[iAuxW].InsertPackage;
					return;
				}
				timeLeft[titleBox].DetachDirectory += timeLeft[iAuxW].DetachDirectory;
				return;
			}
			timeLeft[titleBox].DetachDirectory += timeLeft[iAuxW].DetachDirectory;
			timeLeft[titleBox].InsertPackage += timeLeft[iAuxW].InsertPackage;
			// Both loops run only for a backward link. With titleBox 5 and HideBuilder -2 (target
			// 3), these resolvers subtract the ViewMethod and RebuildTeltanex values of records 3
			// and 4. Other resolvers add those of records 4 and 5.
			if ((indexResolver == PluginList.sessionEnabled) || (indexResolver == PluginList.childCaption))
			{
				for (var movementY = iAuxW; movementY < titleBox; movementY++)
				{
					timeLeft[titleBox].DetachDirectory -= timeLeft[movementY].ViewMethod;
					timeLeft[titleBox].InsertPackage -= timeLeft[movementY].RebuildTeltanex;
				}
				return;
			}
			for (var movementY = iAuxW + 1; movementY < titleBox + 1; movementY++)
			{
				timeLeft[titleBox].DetachDirectory += timeLeft[movementY].ViewMethod;
				timeLeft[titleBox].InsertPackage += timeLeft[movementY].RebuildTeltanex;
			}
		}
		internal static void CleanDialog(ClientTable tableTemplate, OtfFont otfFont, DeviceLayout textTable)
		{
			var viewLayout = otfFont.PrintAssembly;
			var convert = new XmlFileType(tableTemplate, otfFont, textTable);
			convert.ToggleBitmap(viewLayout);
		}
	}
}
