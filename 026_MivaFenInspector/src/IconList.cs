/*
 * Builds an ActivatorResolver from a dictionary-like AddinHelper of settings by creating its
 * component through ContextService.HidePartition and then filling in its name table, code table,
 * layout and per-page arrays. OrderPartition and DisposeMethod are the entry points; both create
 * the component first, then call ToggleDatabase and then EditConfig on the same resolver. That
 * order matters because EditConfig's fallback path reads the CleanSolution array that
 * ToggleDatabase has just stored on the component. The AttachDrive overloads build the component
 * from a stream and leave the stream's position as they found it.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.IO;
	
	internal partial class IconList
	{
		public IconList()
		{
		}
		
		/// <summary>
		/// Returns null when the component built for the settings has no RemoveProcess, so callers
		/// must handle a null resolver.
		/// </summary>
		internal static ActivatorResolver OrderPartition(AddinHelper lineAvailable, PluginDesigner managerInitialized)
		{
			// Missing entries read as empty strings through the default argument, so later string
			// comparisons never see null.
			string token = lineAvailable.CleanPackage(SelectionLoader.nextKeywords, "");
			string pageNumber = lineAvailable.CleanPackage(SelectionLoader.messageID, "");
			// forceNew starts as true whenever the windowID entry is absent or is not a nested
			// AddinHelper.
			bool forceNew = !(lineAvailable[SelectionLoader.windowID] is AddinHelper);
			
			ActivatorResolver result = new ActivatorResolver();
			AddinHelper relations = lineAvailable[SelectionLoader.log] as AddinHelper;
			
			// A nested AddinHelper under the log key takes the other build path, and forceNew is
			// not passed to it.
			if (relations != null)
			{
				IconList.SaveLine(result, relations, token, pageNumber, PaneManagerContextEditor.SaveLine(88758) != 0, managerInitialized);
			}
			else
			{
				// Only when the token matches this stored name is the computed forceNew replaced
				// by a fixed flag before the build.
				if (token == IconConverterContextEditor.NavigateXmlFile(41197))
				{
					forceNew = PaneManagerContextEditor.SaveLine(88762) != 0;
				}
				IconList.RebuildAddin(result, token, PaneManagerContextEditor.SaveLine(88766) != 0, forceNew);
			}
			
			// The two steps below dereference RemoveProcess, so they run only after this check
			// passes.
			if (result.OrderComponent.RemoveProcess == null)
			{
				return null;
			}
			// ToggleDatabase must run before EditConfig, because EditConfig may read the
			// CleanSolution array that ToggleDatabase stores.
			IconList.ToggleDatabase(result, lineAvailable);
			IconList.EditConfig(result, lineAvailable);
			return result;
		}
		
		/// <summary>
		/// Builds the component without a stream or second string, passing the token and the
		/// lastPropStore flag through to HidePartition.
		/// </summary>
		private static void RebuildAddin(ActivatorResolver lineAvailable, string managerInitialized, bool activeMessage, bool lastPropStore)
		{
			lineAvailable.ExitToolbar = PaneManagerContextEditor.SaveLine(88938) != 0;
			lineAvailable.OrderComponent = ContextService.HidePartition(null, "", managerInitialized, PaneManagerContextEditor.SaveLine(88942), PaneManagerContextEditor.SaveLine(88946) != 0, PaneManagerContextEditor.SaveLine(88950) != 0, lastPropStore);
			// ProcessMenu is copied from FreeMenu only when a RemoveProcess exists; otherwise it
			// keeps its previous value, which ToggleDatabase later masks.
			if (lineAvailable.OrderComponent.RemoveProcess != null)
			{
				lineAvailable.ProcessMenu = lineAvailable.OrderComponent.RemoveProcess.FreeMenu;
			}
		}
		
		/// <summary>
		/// Same build as RebuildAddin, but the second string and one flag come from the caller, and
		/// ProcessMenu is not copied.
		/// </summary>
		private static void ReplaceComponent(ActivatorResolver lineAvailable, string managerInitialized, string activeMessage, bool lastPropStore, bool childVariable)
		{
			lineAvailable.ExitToolbar = PaneManagerContextEditor.SaveLine(88954) != 0;
			lineAvailable.OrderComponent = ContextService.HidePartition(null, activeMessage, managerInitialized, PaneManagerContextEditor.SaveLine(88958), PaneManagerContextEditor.SaveLine(88962) != 0, childVariable, PaneManagerContextEditor.SaveLine(88966) != 0);
		}
		
		/// <summary>
		/// Builds from the WindowType's stream by delegating to the stream overload with a fixed
		/// flag as ExitToolbar.
		/// </summary>
		private static bool AttachDrive(ActivatorResolver lineAvailable, string managerInitialized, string activeMessage, WindowType lastPropStore, bool childVariable)
		{
			// The window's own messageID entry overrides the passed string, which serves only as
			// the fallback.
			activeMessage = lastPropStore.CleanPackage(SelectionLoader.messageID, activeMessage);
			Stream memory = lastPropStore.SaveMenu;
			return IconList.AttachDrive(lineAvailable, managerInitialized, activeMessage, memory, PaneManagerContextEditor.SaveLine(88970) != 0, childVariable);
		}
		
		/// <summary>
		/// Returns true when HidePartition produced a component, leaving the stream where the
		/// caller had it.
		/// </summary>
		private static bool AttachDrive(ActivatorResolver lineAvailable, string managerInitialized, string activeMessage, Stream lastPropStore, bool childVariable, bool messageCollection)
		{
			// The position is saved first so it can be restored after HidePartition reads from the
			// stream.
			long p = lastPropStore.Position;
			lineAvailable.ExitToolbar = childVariable;
			lineAvailable.OrderComponent = ContextService.HidePartition(lastPropStore, activeMessage, managerInitialized, PaneManagerContextEditor.SaveLine(88974), PaneManagerContextEditor.SaveLine(88978) != 0, messageCollection, PaneManagerContextEditor.SaveLine(88982) != 0);
			// Restoring the position lets the same stream be read again by the caller; without it,
			// the next reader would start wherever parsing stopped.
			lastPropStore.Position = p;
			return lineAvailable.OrderComponent != null;
		}
		
		/// <summary>
		/// Picks a preferred entry from SaveComponent, builds the name array stored as
		/// CleanSolution, and computes one ushort code per slot into SelectProcess.
		/// </summary>
		private static void ToggleDatabase(ActivatorResolver lineAvailable, AddinHelper managerInitialized)
		{
			IconToken fontInfo = lineAvailable.OrderComponent.RemoveProcess;
			int i = PaneManagerContextEditor.SaveLine(88986);
			// hasRemembered is true only when the masked bits of ProcessMenu equal one fixed
			// pattern, and it steers several choices below.
			bool hasRemembered = (lineAvailable.ProcessMenu & PaneManagerContextEditor.SaveLine(88990)) == PaneManagerContextEditor.SaveLine(88994);
			
			AssistantDesigner def = null;
			// The default pick is a fixed index, taken only when the array is long enough to hold
			// it.
			if (fontInfo.SaveComponent != null && fontInfo.SaveComponent.Length > PaneManagerContextEditor.SaveLine(88998))
			{
				def = fontInfo.SaveComponent[PaneManagerContextEditor.SaveLine(89006)];
			}
			
			DialogScope ps = fontInfo.ChangeNetwork;
			if (fontInfo.SaveComponent != null)
			{
				i = PaneManagerContextEditor.SaveLine(89010);
				// def is overwritten on each match, so the last matching entry in the array wins
				// over the default and any earlier match.
				while (i < fontInfo.SaveComponent.Length)
				{
					AssistantDesigner epi = fontInfo.SaveComponent[i];
					if ((int)ps == PaneManagerContextEditor.SaveLine(89014))
					{
						if (epi.EnableServer == PaneManagerContextEditor.SaveLine(89018))
						{
							def = epi;
						}
						else if (epi.EnableServer != PaneManagerContextEditor.SaveLine(89022) ? PaneManagerContextEditor.SaveLine(89030) != 0 : epi.FormatCondition == PaneManagerContextEditor.SaveLine(89026))
						{
							def = epi;
						}
					}
					else if ((int)ps == PaneManagerContextEditor.SaveLine(89034))
					{
						if (epi.EnableServer != PaneManagerContextEditor.SaveLine(89038) ? PaneManagerContextEditor.SaveLine(89046) != 0 : epi.FormatCondition == PaneManagerContextEditor.SaveLine(89042))
						{
							def = epi;
						}
						else if (epi.EnableServer != PaneManagerContextEditor.SaveLine(89050) ? PaneManagerContextEditor.SaveLine(89058) != 0 : epi.FormatCondition == PaneManagerContextEditor.SaveLine(89054))
						{
							def = epi;
						}
						else if ((hasRemembered && epi.EnableServer == PaneManagerContextEditor.SaveLine(89062)) ? epi.FormatCondition == PaneManagerContextEditor.SaveLine(89066) : PaneManagerContextEditor.SaveLine(89070) != 0)
						{
							def = epi;
						}
					}
					i += PaneManagerContextEditor.SaveLine(89074);
				}
			}
			
			// ResolveXmlFile is left unchanged when nothing was picked.
			if (def != null)
			{
				fontInfo.ResolveXmlFile = def;
			}
			int encryptType = PaneManagerContextEditor.SaveLine(89078);
			ushort[] permissionBits = new ushort[PaneManagerContextEditor.SaveLine(89082)];
			string[] passwords = new string[PaneManagerContextEditor.SaveLine(89086)];
			
			// Sources for the names are tried in order: a DriveLoader under windowID, then a
			// nested AddinHelper's own entries, then properties of the built component.
			DriveLoader oui = managerInitialized[SelectionLoader.windowID] as DriveLoader;
			if (oui != null)
			{
				passwords = BookmarkDictionary.EditConfig(oui.AddMethod);
			}
			else
			{
				AddinHelper fkk = managerInitialized[SelectionLoader.windowID] as AddinHelper;
				if (fkk != null)
				{
					DriveLoader sas = fkk[SelectionLoader.queryToken] as DriveLoader;
					if (sas != null)
					{
						passwords = BookmarkDictionary.EditConfig(sas.AddMethod);
					}
					else if (lineAvailable.ExitToolbar ? PaneManagerContextEditor.SaveLine(89094) != 0 : (hasRemembered ? 1 : 0) == PaneManagerContextEditor.SaveLine(89090))
					{
						passwords = BookmarkDictionary.EditConfig(IconConverterContextEditor.NavigateXmlFile(41090));
					}
					
					// Walks the list in order; a Component entry sets the next slot index, and
					// each following DriveLoader fills that slot and advances it.
					SolutionList skj = fkk[SelectionLoader.childCategory] as SolutionList;
					if (skj != null)
					{
						i = PaneManagerContextEditor.SaveLine(89098);
						while (i < skj.OpenQueue)
						{
							Component sk = skj[i] as Component;
							if (sk != null)
							{
								// The cast lets an entry jump to any slot; indexes outside the
								// array are ignored by the bounds check below.
								encryptType = (int)sk.AddMethod;
							}
							DriveLoader oun = skj[i] as DriveLoader;
							// The range check keeps an out-of-range index from throwing, so such
							// entries are skipped.
							if (oun != null && encryptType >= PaneManagerContextEditor.SaveLine(89102) && encryptType < passwords.Length)
							{
								// Only strings longer than the cutoff are stored, with a fixed
								// prefix removed by Substring, and the index advances only then.
								if (oun.AddMethod.Length > PaneManagerContextEditor.SaveLine(89110))
								{
									passwords[encryptType] = oun.AddMethod.Substring(PaneManagerContextEditor.SaveLine(89118));
									encryptType += PaneManagerContextEditor.SaveLine(89114);
								}
							}
							i += PaneManagerContextEditor.SaveLine(89122);
						}
					}
				}
				else if (!lineAvailable.ExitToolbar ? PaneManagerContextEditor.SaveLine(89130) != 0 : (int)lineAvailable.OrderComponent.RemoveProcess.ChangeNetwork == PaneManagerContextEditor.SaveLine(89126))
				{
					// Only reached when the component's kind matches or the flag allows it, and
					// the cast assumes it is a FormDictionary.
					passwords = (lineAvailable.OrderComponent.RemoveProcess as FormDictionary).CleanSolution;
				}
				else if (lineAvailable.ExitToolbar ? PaneManagerContextEditor.SaveLine(89138) != 0 : (hasRemembered ? 1 : 0) == PaneManagerContextEditor.SaveLine(89134))
				{
					passwords = BookmarkDictionary.EditConfig(IconConverterContextEditor.NavigateXmlFile(41090));
				}
				else if (lineAvailable.OrderComponent.RemoveProcess.ViewProject == IconConverterContextEditor.NavigateXmlFile(45717))
				{
					passwords = BookmarkDictionary.EditConfig(IconConverterContextEditor.NavigateXmlFile(32669));
				}
				else if (lineAvailable.OrderComponent.RemoveProcess.ViewProject == IconConverterContextEditor.NavigateXmlFile(45730))
				{
					passwords = BookmarkDictionary.EditConfig(IconConverterContextEditor.NavigateXmlFile(41197));
				}
			}
			
			// The earlier array is kept in storedPasswords so that empty slots can be refilled
			// from it in the last loop.
			string[] storedPasswords = fontInfo.CleanSolution;
			fontInfo.CleanSolution = passwords;
			
			// Each slot first gets the code ProcessMethod gives for its own index, and the mapping
			// branches below may replace it.
			i = PaneManagerContextEditor.SaveLine(89142);
			while (i < PaneManagerContextEditor.SaveLine(89150))
			{
				permissionBits[i] = (ushort)fontInfo.ProcessMethod(i);
				i += PaneManagerContextEditor.SaveLine(89146);
			}
			
			// The messageID entry can force the kind that selects the mapping below, depending on
			// the component's runtime type.
			string requestInitialize = managerInitialized.CleanPackage(SelectionLoader.messageID, "");
			string limitResult = requestInitialize;
			if (limitResult == IconConverterContextEditor.NavigateXmlFile(26903))
			{
				ps = (DialogScope)PaneManagerContextEditor.SaveLine(89154);
				if (fontInfo is AspectOptions)
				{
					ps = (fontInfo as AspectOptions).NavigateConfig;
				}
				// This check follows the AspectOptions one without an else, so for an object of
				// both types the fixed value wins.
				if (fontInfo is DialogSettings)
				{
					ps = (DialogScope)PaneManagerContextEditor.SaveLine(89158);
				}
			}
			else if (limitResult == IconConverterContextEditor.NavigateXmlFile(32606))
			{
				ps = (DialogScope)PaneManagerContextEditor.SaveLine(89162);
				if (fontInfo is AspectOptions)
				{
					ps = (fontInfo as AspectOptions).NavigateConfig;
				}
				if (fontInfo is DialogSettings)
				{
					ps = (DialogScope)PaneManagerContextEditor.SaveLine(89166);
				}
			}
			else if (limitResult == IconConverterContextEditor.NavigateXmlFile(27015))
			{
				// A PageTable selects the fixed kind only when the flag is set; otherwise the
				// choice depends on whether it is a WindowLoader.
				if (fontInfo is PageTable ? PaneManagerContextEditor.SaveLine(89170) != 0 : fontInfo is WindowLoader)
				{
					ps = (DialogScope)PaneManagerContextEditor.SaveLine(89174);
				}
				else if (fontInfo is AspectOptions)
				{
					ps = (fontInfo as AspectOptions).NavigateConfig;
				}
				else
				{
					ps = (DialogScope)PaneManagerContextEditor.SaveLine(89178);
				}
			}
			else if (limitResult == IconConverterContextEditor.NavigateXmlFile(27166))
			{
				ps = (DialogScope)PaneManagerContextEditor.SaveLine(89182);
			}
			else if (limitResult == IconConverterContextEditor.NavigateXmlFile(27034))
			{
				ps = (DialogScope)PaneManagerContextEditor.SaveLine(89186);
			}
			
			// Each kind maps names to codes differently: directly through DetachForm, through a
			// lookup with a sentinel result, or through a position in a shared name list.
			if ((int)ps == PaneManagerContextEditor.SaveLine(89190))
			{
				i = PaneManagerContextEditor.SaveLine(89194);
				while (i < PaneManagerContextEditor.SaveLine(89206))
				{
					if (passwords[i] != null)
					{
						permissionBits[i] = (ushort)fontInfo.DetachForm(passwords[i]);
					}
					i += PaneManagerContextEditor.SaveLine(89202);
				}
			}
			else if ((int)ps == PaneManagerContextEditor.SaveLine(89210))
			{
				if (!(!hasRemembered && fontInfo.ResolveXmlFile != null) ? PaneManagerContextEditor.SaveLine(89218) != 0 : fontInfo.ResolveXmlFile.EnableServer == PaneManagerContextEditor.SaveLine(89214))
				{
					i = PaneManagerContextEditor.SaveLine(89222);
					while (i < PaneManagerContextEditor.SaveLine(89238))
					{
						if (passwords[i] != null)
						{
							// A lookup result equal to the sentinel gets a fixed code; any other
							// result goes through ProcessMethod.
							int temp = BitmapStack.SaveLine(passwords[i]);
							if (temp == PaneManagerContextEditor.SaveLine(89226))
							{
								permissionBits[i] = (ushort)PaneManagerContextEditor.SaveLine(89230);
							}
							else
							{
								permissionBits[i] = (ushort)fontInfo.ProcessMethod(temp);
							}
						}
						i += PaneManagerContextEditor.SaveLine(89234);
					}
				}
				else if ((!hasRemembered && fontInfo.ResolveXmlFile != null) ? fontInfo.ResolveXmlFile.EnableServer == PaneManagerContextEditor.SaveLine(89242) : PaneManagerContextEditor.SaveLine(89246) != 0)
				{
					i = PaneManagerContextEditor.SaveLine(89250);
					while (i < PaneManagerContextEditor.SaveLine(89266))
					{
						if (passwords[i] != null)
						{
							// Array.IndexOf returns -1 when the name is absent, so the comparison
							// decides between a name-based code and a code from the position
							// found.
							encryptType = Array.IndexOf(BookmarkDictionary.activeMessage, passwords[i]);
							if ((encryptType > PaneManagerContextEditor.SaveLine(89254) ? 1 : 0) == PaneManagerContextEditor.SaveLine(89258))
							{
								permissionBits[i] = (ushort)fontInfo.DetachForm(passwords[i]);
							}
							else
							{
								permissionBits[i] = (ushort)fontInfo.ProcessMethod(encryptType);
							}
						}
						i += PaneManagerContextEditor.SaveLine(89262);
					}
				}
				else if (fontInfo.ResolveXmlFile == null ? PaneManagerContextEditor.SaveLine(89278) != 0 : ((int)fontInfo.ResolveXmlFile.Encoding == PaneManagerContextEditor.SaveLine(89270) ? 1 : 0) == PaneManagerContextEditor.SaveLine(89274))
				{
					i = PaneManagerContextEditor.SaveLine(89282);
					while (i < PaneManagerContextEditor.SaveLine(89294))
					{
						if (passwords[i] != null)
						{
							permissionBits[i] = (ushort)fontInfo.DetachForm(passwords[i]);
							// When DetachForm yields the marker value, the slot falls back to the
							// code for its own index.
							if (permissionBits[i] == PaneManagerContextEditor.SaveLine(89286))
							{
								permissionBits[i] = (ushort)fontInfo.ProcessMethod(i);
							}
						}
						i += PaneManagerContextEditor.SaveLine(89290);
					}
				}
			}
			
			// Slots chosen by this test are refilled from the earlier array when it has an entry
			// there, and otherwise from the shared default list BookmarkDictionary.childVariable.
			i = PaneManagerContextEditor.SaveLine(89298);
			while (i < PaneManagerContextEditor.SaveLine(89314))
			{
				if (permissionBits[i] == 0 ? PaneManagerContextEditor.SaveLine(89302) != 0 : passwords[i] == null)
				{
					if (storedPasswords != null && i < storedPasswords.Length && storedPasswords[i] != null)
					{
						passwords[i] = storedPasswords[i];
					}
					else
					{
						passwords[i] = BookmarkDictionary.childVariable[i];
					}
				}
				i += PaneManagerContextEditor.SaveLine(89310);
			}
			
			// This stores the array again because refilling may have changed its entries since the
			// earlier assignment.
			fontInfo.CleanSolution = passwords;
			lineAvailable.SelectProcess = permissionBits;
			// The layout object is always replaced, and its ToggleDatabase is set only when a
			// DriveLoader came from windowID.
			lineAvailable.FreeView = XmlFileLayout.PublishReference(PaneManagerContextEditor.SaveLine(89318) != 0, PaneManagerContextEditor.SaveLine(89322));
			if (oui != null)
			{
				lineAvailable.FreeView.ToggleDatabase = oui.AddMethod;
			}
		}
		
		/// <summary>
		/// Uses a fixed scale factor; DisposeMethod calls the three-argument overload with its own
		/// factor.
		/// </summary>
		private static void EditConfig(ActivatorResolver lineAvailable, AddinHelper managerInitialized)
		{
			IconList.EditConfig(lineAvailable, managerInitialized, PaneManagerContextEditor.AttachDrive(89326));
		}
		
		private static void EditConfig(ActivatorResolver lineAvailable, AddinHelper managerInitialized, double activeMessage)
		{
			// This write is lost when the else branch below replaces BuildBitmap with a new array.
			lineAvailable.BuildBitmap[PaneManagerContextEditor.SaveLine(89334)] = (ushort)lineAvailable.SaveAspect;
			SolutionList collection = managerInitialized[SelectionLoader.managerPosition] as SolutionList;
			if (collection != null)
			{
				int minimumPageNumber = (int)managerInitialized.SaveStub(SelectionLoader.activePath, PaneManagerContextEditor.AttachDrive(89338));
				int maximumPageNumber = (int)managerInitialized.SaveStub(SelectionLoader.captionMap, PaneManagerContextEditor.AttachDrive(89346));
				// An invalid range, or a minimum above the maximum, resets both bounds to one
				// value, leaving a span of a single page.
				if (!(minimumPageNumber >= PaneManagerContextEditor.SaveLine(89354) && maximumPageNumber <= PaneManagerContextEditor.SaveLine(89358)) ? PaneManagerContextEditor.SaveLine(89362) != 0 : minimumPageNumber > maximumPageNumber)
				{
					minimumPageNumber = maximumPageNumber = PaneManagerContextEditor.SaveLine(89366);
				}
				int newOffset = PaneManagerContextEditor.SaveLine(89370);
				// The array length is the span times the record stride; the loop fills at most as
				// many records as the list holds, and the rest stay zero.
				lineAvailable.CloneMenuItem = new int[PaneManagerContextEditor.SaveLine(89374) * (maximumPageNumber - minimumPageNumber + PaneManagerContextEditor.SaveLine(89378))];
				int l = maximumPageNumber - minimumPageNumber + PaneManagerContextEditor.SaveLine(89382);
				if (l > collection.OpenQueue)
				{
					l = collection.OpenQueue;
				}
				for (int i = PaneManagerContextEditor.SaveLine(89386); i < l; i += PaneManagerContextEditor.SaveLine(89410))
				{
					// The cast truncates toward zero, so a product of 12.9 is stored as 12.
					newOffset = (int)(collection.BatchBuildNetwork(i) * activeMessage);
					// Each record holds the absolute page number twice, i plus the minimum,
					// followed by the scaled value.
					lineAvailable.CloneMenuItem[PaneManagerContextEditor.SaveLine(89390) * i] = i + minimumPageNumber;
					lineAvailable.CloneMenuItem[PaneManagerContextEditor.SaveLine(89394) * i + PaneManagerContextEditor.SaveLine(89398)] = i + minimumPageNumber;
					lineAvailable.CloneMenuItem[PaneManagerContextEditor.SaveLine(89402) * i + PaneManagerContextEditor.SaveLine(89406)] = newOffset;
				}
			}
			else
			{
				// Without a page list, BuildBitmap gets a fresh array with two fixed entries, and
				// the page records come from PageTable.
				int[] bitmap = new int[PaneManagerContextEditor.SaveLine(89414)];
				bitmap[PaneManagerContextEditor.SaveLine(89418)] = PaneManagerContextEditor.SaveLine(89422);
				bitmap[PaneManagerContextEditor.SaveLine(89426)] = PaneManagerContextEditor.SaveLine(89430);
				lineAvailable.BuildBitmap = bitmap;
				// An empty token falls back to a stored default name.
				string page = managerInitialized.CleanPackage(SelectionLoader.nextKeywords, "");
				if (page == "")
				{
					page = IconConverterContextEditor.NavigateXmlFile(30656);
				}
				// Reads the CleanSolution array that ToggleDatabase stored, which is why that call
				// must come first.
				lineAvailable.CloneMenuItem = PageTable.SaveResource(page, lineAvailable.OrderComponent.RemoveProcess.CleanSolution);
			}
		}
		
		/// <summary>
		/// Builds a fixed component kind, assumes its RemoveProcess is a PluginProvider, applies
		/// optional numeric lists and finishes with the shared steps.
		/// </summary>
		internal static ActivatorResolver DisposeMethod(AddinHelper lineAvailable)
		{
			string token = lineAvailable.CleanPackage(SelectionLoader.nextKeywords, "");
			
			ActivatorResolver fda = new ActivatorResolver();
			fda.OrderComponent = ContextService.HidePartition(null, IconConverterContextEditor.NavigateXmlFile(32623), "", PaneManagerContextEditor.SaveLine(89778), PaneManagerContextEditor.SaveLine(89782) != 0, PaneManagerContextEditor.SaveLine(89786) != 0, PaneManagerContextEditor.SaveLine(89790) != 0);
			
			PluginProvider ddt = fda.OrderComponent.RemoveProcess as PluginProvider;
			SolutionList dlt = lineAvailable[SelectionLoader.containerCount] as SolutionList;
			double[] values;
			// A list is used only when its count matches exactly; six converted values then form
			// the new AttachOptions.
			if (dlt != null && dlt.OpenQueue == PaneManagerContextEditor.SaveLine(89794))
			{
				values = PackageManager.NavigateXmlFile(dlt);
				ddt.AttachOptions = new ActionEventArgs(values[PaneManagerContextEditor.SaveLine(89802)], values[PaneManagerContextEditor.SaveLine(89806)], values[PaneManagerContextEditor.SaveLine(89810)], values[PaneManagerContextEditor.SaveLine(89814)], values[PaneManagerContextEditor.SaveLine(89818)], values[PaneManagerContextEditor.SaveLine(89822)]);
			}
			
			// A matching list replaces CloseControl; otherwise the existing CloseControl is kept.
			SolutionList list0 = lineAvailable[SelectionLoader.previousHandler] as SolutionList;
			if (list0 != null && list0.OpenQueue == PaneManagerContextEditor.SaveLine(89826))
			{
				ddt.CloseControl = PackageManager.NavigateXmlFile(list0);
			}
			// Four values of CloseControl go through AttachOptions.SelectProcess, so AttachOptions
			// must be set by this point.
			ddt.CloseControl = ddt.AttachOptions.SelectProcess(ddt.CloseControl[PaneManagerContextEditor.SaveLine(89834)], ddt.CloseControl[PaneManagerContextEditor.SaveLine(89838)], ddt.CloseControl[PaneManagerContextEditor.SaveLine(89842)], ddt.CloseControl[PaneManagerContextEditor.SaveLine(89846)]);
			
			ToggleDatabase(fda, lineAvailable);
			// The scale factor comes from AttachOptions.ToggleDatabase, so the page values follow
			// the options set above.
			EditConfig(fda, lineAvailable, ddt.AttachOptions.ToggleDatabase * PaneManagerContextEditor.AttachDrive(89850));
			
			// A nested AddinHelper under lineDisposed is handed to the provider last, after the
			// name and page data are in place.
			AddinHelper csc = lineAvailable[SelectionLoader.lineDisposed] as AddinHelper;
			if (csc != null)
			{
				ddt.ViewResource(csc);
			}
			
			return fda;
		}
	}
}
