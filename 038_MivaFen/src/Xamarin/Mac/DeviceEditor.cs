/*
 * Runs an ordered series of passes over the DeploymentDesigner entries of a NodeStream. Each entry
 * carries an integer ExitProcess whose parity picks a direction, and -1 marks an entry taken out
 * of play. ChangeStub sets the order: a starting value first, then per-entry values from a
 * MemoryDesigner stack, then removal of some entries, then runs (CommandSerializer) grouped into a
 * TemplateCollection chain, then the ActivityConverter rule table, value bumps and range
 * reversals. The passes share the NodeStream: ShowComponent records whether a pass changed
 * anything, and IncreaseCondition records the stage reached. BuildPlugin then turns the final
 * values into direction-tagged MethodQueue groups.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Every member is static; an instance holds no state.
	/// </summary>
	internal class DeviceEditor
	{
		#region Constructor

		public DeviceEditor()
		{ }

		#endregion

		#region Methods

		/// <summary>
		/// Rule table read by ChangePane at index (Int32)ActivityInvoker, so the position of each
		/// entry decides which rule a given ActivityInvoker runs. Each entry pairs a BuilderSet
		/// rule method with three values fetched through AssistantResolver.AllocateStore.
		/// Reordering or inserting entries changes which rule the passes in SearchBookmark and
		/// ChangeStub apply.
		/// </summary>
		private static ActivityConverter[] firstFilter = new ActivityConverter[] {
	new ActivityConverter(new ConditionDesigner(DisconnectEditor), AssistantResolver.AllocateStore(83086), AssistantResolver.AllocateStore(83129), AssistantResolver.AllocateStore(83134)),
	new ActivityConverter(new ConditionDesigner(CopyPane), AssistantResolver.AllocateStore(83185), AssistantResolver.AllocateStore(83230), AssistantResolver.AllocateStore(83235)),
	new ActivityConverter(new ConditionDesigner(SaveDisk), AssistantResolver.AllocateStore(83288), AssistantResolver.AllocateStore(83307), AssistantResolver.AllocateStore(83312)),
	new ActivityConverter(new ConditionDesigner(DisableTextFile), AssistantResolver.AllocateStore(83337), AssistantResolver.AllocateStore(83372), AssistantResolver.AllocateStore(83377)),
	new ActivityConverter(new ConditionDesigner(RemoveIcon), AssistantResolver.AllocateStore(83418), AssistantResolver.AllocateStore(83455), AssistantResolver.AllocateStore(83460)),
	new ActivityConverter(new ConditionDesigner(QuoteDockingPane), AssistantResolver.AllocateStore(83503), AssistantResolver.AllocateStore(83530), AssistantResolver.AllocateStore(83535)),
	new ActivityConverter(new ConditionDesigner(RegisterEmulator), AssistantResolver.AllocateStore(83576), AssistantResolver.AllocateStore(83595), AssistantResolver.AllocateStore(83600)),
	new ActivityConverter(new ConditionDesigner(ShowComponent), AssistantResolver.AllocateStore(83625), AssistantResolver.AllocateStore(83668), AssistantResolver.AllocateStore(83673)),
	new ActivityConverter(new ConditionDesigner(BatchBuildSolution), AssistantResolver.AllocateStore(83724), AssistantResolver.AllocateStore(83773), AssistantResolver.AllocateStore(83778)),
	new ActivityConverter(new ConditionDesigner(UnregisterDeployment), AssistantResolver.AllocateStore(83837), AssistantResolver.AllocateStore(83882), AssistantResolver.AllocateStore(83887)),
	new ActivityConverter(new ConditionDesigner(ExitProcess), AssistantResolver.AllocateStore(83942), AssistantResolver.AllocateStore(83953), AssistantResolver.AllocateStore(83958)) };

		/// <summary>
		/// Returns true as soon as any code in the array falls into one of three OutlineList
		/// classes. An empty array returns false.
		/// </summary>
		internal static bool AllocateStore(int[] firstFilter)
		{
			for (Int32 activeUrl = 0; activeUrl < firstFilter.Length; activeUrl++)
			{
				// Masking with 31 keeps only the low five bits of the BitmapProvider result, so
				// the cast always yields a value from 0 to 31 whatever the sign of the input.
				OutlineList variableSet = (OutlineList)(BitmapProvider.BatchBuildSolution(firstFilter[activeUrl]) & 31);
				if (variableSet == OutlineList.firstSession || variableSet == OutlineList.propStoreList || variableSet == OutlineList.parentManager)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Groups consecutive non-removed entries that share an ExitProcess value into MethodQueue
		/// objects: start offset in firstFilter, count in activeUrl, direction from parity, and the
		/// entries' CloseDatabase values. Removed entries are skipped and do not break a group, so
		/// values 0,-1,0 form one group of two. Example: values 0,0,-1,1,1,0 with CloseDatabase
		/// a..f give [a,b] LeftToRight, [d,e] RightToLeft and [f] LeftToRight.
		/// </summary>
		internal static System.Collections.Generic.List<MethodQueue> BuildPlugin(NodeStream firstFilter, Graphics.Text.PdfTextDirection activeUrl)
		{
			// Sized for every entry, but only the first namesPosition slots are filled, because
			// removed entries are never copied.
			Int32[] variableSet = new Int32[firstFilter.SearchSelection.Length];
			MethodQueue valuesInitialized = null;
			System.Collections.Generic.List<MethodQueue> propStoreList = new System.Collections.Generic.List<MethodQueue>();
			Int32 namesPosition = 0;
			// -1 can never match a compared value, because entries equal to -1 are skipped before
			// the comparison. The first kept entry therefore always opens a group.
			Int32 filterSelection = -1;
			for (Int32 pathCollection = 0; pathCollection < firstFilter.SearchSelection.Length; pathCollection++)
			{
				if (firstFilter.SearchSelection[pathCollection].ExitProcess != -1)
				{
					if (filterSelection != firstFilter.SearchSelection[pathCollection].ExitProcess)
					{
						valuesInitialized = new MethodQueue();
						propStoreList.Add(valuesInitialized);
						valuesInitialized.firstFilter = namesPosition;
						valuesInitialized.activeUrl = 1;
						// Even values map to LeftToRight and odd values to RightToLeft, matching
						// the parity rule that ToggleBitmap and DisableNetwork use.
						valuesInitialized.variableSet = firstFilter.SearchSelection[pathCollection].ExitProcess % 2 == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
						filterSelection = firstFilter.SearchSelection[pathCollection].ExitProcess;
					}
					else
					{
						valuesInitialized.activeUrl++;
					}
					variableSet[namesPosition] = firstFilter.SearchSelection[pathCollection].CloseDatabase;
					namesPosition++;
				}
			}
			// Second phase: each group's offset and count are now final, so its slice of the
			// packed code array can be cut out.
			for (Int32 rootReason = 0; rootReason < propStoreList.Count; rootReason++)
			{
				propStoreList[rootReason].valuesInitialized = new Int32[propStoreList[rootReason].activeUrl];
				// Buffer.BlockCopy takes byte offsets and byte counts, so the Int32 offset and
				// count are multiplied by 4. Group 2 starting at 3 with 2 codes copies bytes 12 to
				// 19.
				Buffer.BlockCopy(variableSet, 4 * propStoreList[rootReason].firstFilter, propStoreList[rootReason].valuesInitialized, 0, 4 * propStoreList[rootReason].activeUrl);
			}
			// Only the order of the groups is reversed; the codes inside each group keep their
			// order.
			if (activeUrl == PdfTextDirection.RightToLeft)
			{
				propStoreList.Reverse();
			}
			return propStoreList;
		}

		/// <summary>
		/// Sets the ceiling that SortTextFile and QuoteGroup check to 125 and then runs the full
		/// pass sequence. Odd values can reach 125 and even values 124.
		/// </summary>
		internal static Int32 CloseTemplate(NodeStream firstFilter)
		{
			firstFilter.CopyPane = 125;
			return ChangeStub(firstFilter);
		}

		/// <summary>
		/// Runs every pass in a fixed order and returns -4 as soon as one does not return 1,
		/// leaving later passes unrun. The order is required. DeleteDirectory sets the starting
		/// value that TestActivator seeds its stack with. CloseStore builds the run list that
		/// PrintOutline groups into the FormatIcon chain. ChangePane walks that chain. BuildView
		/// must come last because it reorders values in place.
		/// </summary>
		internal static Int32 ChangeStub(NodeStream firstFilter)
		{
			if (DeleteDirectory(firstFilter) != 1)
				return -4;
			if (TestActivator(firstFilter) != 1)
				return -4;
			if (UncheckAddin(firstFilter) != 1)
				return -4;
			if (CloseStore(firstFilter) != 1)
				return -4;
			if (PrintOutline(firstFilter) != 1)
				return -4;
			if (SearchBookmark(firstFilter) != 1)
				return -4;
			// These three rule passes run after SearchBookmark's seven, so they see the classes
			// those earlier rules have already rewritten.
			if (ChangePane(firstFilter, ActivityInvoker.pathCollection) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.firstSession) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.userDataInitialized) != 1)
				return -4;
			if (AttachSolution(firstFilter) != 1)
				return -4;
			if (CloneDirectory(firstFilter) != 1)
				return -4;
			if (BuildView(firstFilter) != 1)
				return -4;
			return 1;
		}

		/// <summary>
		/// Applies one rule from the table to every TemplateCollection in the FormatIcon chain and
		/// sets ShowComponent if any call returned 1. A result of -1 stops the walk, and the pass
		/// then returns 0. The stage is still written to IncreaseCondition in that case. With an
		/// empty chain the result stays 1.
		/// </summary>
		private static Int32 ChangePane(NodeStream firstFilter, ActivityInvoker activeUrl)
		{
			ActivityConverter variableSet;
			// A single BuilderSet is reused; its five fields are overwritten for each group before
			// the rule is called.
			BuilderSet valuesInitialized = new BuilderSet();
			variableSet = DeviceEditor.firstFilter[(Int32)activeUrl];
			firstFilter.ShowComponent = 0;
			Int32 propStoreList = 1;
			for (TemplateCollection namesPosition = firstFilter.FormatIcon; namesPosition != null; namesPosition = namesPosition.ProcessSelection)
			{
				valuesInitialized.ChangePane = namesPosition.UnregisterDeployment;
				valuesInitialized.SearchBookmark = namesPosition.TestActivator;
				valuesInitialized.DeleteDirectory = namesPosition.IncreaseCondition;
				valuesInitialized.SortProject = namesPosition.ShowComponent;
				valuesInitialized.ProcessSelection = namesPosition.BatchBuildSolution;
				propStoreList = variableSet.ChangeStub(valuesInitialized);
				if (propStoreList == 1)
				{
					firstFilter.ShowComponent = 1;
				}
				else if (propStoreList == -1)
				{
					break;
				}
			}
			// Maps each ActivityInvoker to the ReferenceStack stage that IncreaseCondition
			// records. An unlisted value leaves the stage unchanged.
			switch (activeUrl)
			{
				case ActivityInvoker.firstFilter:
					firstFilter.IncreaseCondition = ReferenceStack.pathCollection;
					break;
				case ActivityInvoker.activeUrl:
					firstFilter.IncreaseCondition = ReferenceStack.firstSession;
					break;
				case ActivityInvoker.variableSet:
					firstFilter.IncreaseCondition = ReferenceStack.userDataInitialized;
					break;
				case ActivityInvoker.valuesInitialized:
					firstFilter.IncreaseCondition = ReferenceStack.previousManager;
					break;
				case ActivityInvoker.propStoreList:
					firstFilter.IncreaseCondition = ReferenceStack.firstVariable;
					break;
				case ActivityInvoker.namesPosition:
					firstFilter.IncreaseCondition = ReferenceStack.previousFilter;
					break;
				case ActivityInvoker.rootReason:
					firstFilter.IncreaseCondition = ReferenceStack.parentManager;
					break;
				case ActivityInvoker.pathCollection:
					firstFilter.IncreaseCondition = ReferenceStack.sessionCache;
					break;
				case ActivityInvoker.firstSession:
					firstFilter.IncreaseCondition = ReferenceStack.currentCancel;
					break;
				case ActivityInvoker.userDataInitialized:
					firstFilter.IncreaseCondition = ReferenceStack.urlList;
					break;
				default:
					break;
			}
			if (propStoreList != -1)
				return 1;
			return 0;
		}

		/// <summary>
		/// Applies the seven rules from firstFilter through rootReason in that order. Each rule
		/// sees the classes rewritten by the ones before it, and the first failure returns -4.
		/// </summary>
		private static Int32 SearchBookmark(NodeStream firstFilter)
		{
			if (ChangePane(firstFilter, ActivityInvoker.firstFilter) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.activeUrl) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.variableSet) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.valuesInitialized) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.propStoreList) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.namesPosition) != 1)
				return -4;
			if (ChangePane(firstFilter, ActivityInvoker.rootReason) != 1)
				return -4;
			return 1;
		}

		/// <summary>
		/// Chooses the starting NodeStream.ExitProcess. StubTable.activeUrl forces 1.
		/// StubTable.variableSet scans for the first deciding entry: variableSet keeps the current
		/// value, and propStoreList or parentManager sets 1. Any other mode leaves the value as set
		/// by the caller. Always returns 1 and marks the stream changed.
		/// </summary>
		private static Int32 DeleteDirectory(NodeStream firstFilter)
		{
			if (firstFilter.UnregisterDeployment == StubTable.activeUrl)
			{
				firstFilter.ExitProcess = 1;
			}
			else if (firstFilter.UnregisterDeployment == StubTable.variableSet)
			{
				OutlineList valuesInitialized;
				Int32 propStoreList;
				for (Int32 namesPosition = 0; namesPosition < firstFilter.SearchSelection.Length;)
				{
					valuesInitialized = firstFilter.SearchSelection[namesPosition].TestActivator;
					if (valuesInitialized == OutlineList.variableSet)
					{
						break;
					}
					else if (valuesInitialized == OutlineList.propStoreList || valuesInitialized == OutlineList.parentManager)
					{
						firstFilter.ExitProcess = 1;
						break;
					}
					else if (firstFilter.SearchSelection[namesPosition].ShowComponent)
					{
						// Resumes just past the matching closing entry. If none exists, the scan
						// ends and the value is left as it was.
						if (ProcessSelection(namesPosition, firstFilter.SearchSelection, out propStoreList))
							namesPosition = propStoreList + 1;
						else
							break;
					}
					else
					{
						namesPosition++;
					}
				}
			}
			firstFilter.ShowComponent = 1;
			firstFilter.IncreaseCondition = ReferenceStack.variableSet;
			return 1;
		}

		/// <summary>
		/// Same starting-value choice as DeleteDirectory, but the scan only covers the first
		/// AttachSolution entries and does not jump over bracketed spans.
		/// </summary>
		private static Int32 SortProject(NodeStream firstFilter)
		{
			if (firstFilter.UnregisterDeployment == StubTable.activeUrl)
			{
				firstFilter.ExitProcess = 1;
			}
			else if (firstFilter.UnregisterDeployment == StubTable.variableSet)
			{
				OutlineList valuesInitialized;
				for (Int32 namesPosition = 0, filterSelection = firstFilter.AttachSolution; namesPosition < filterSelection; namesPosition++)
				{
					valuesInitialized = firstFilter.SearchSelection[namesPosition].TestActivator;
					if (valuesInitialized == OutlineList.variableSet)
					{
						break;
					}
					if (valuesInitialized == OutlineList.propStoreList || valuesInitialized == OutlineList.parentManager)
					{
						firstFilter.ExitProcess = 1;
						break;
					}
				}
			}
			firstFilter.ShowComponent = 1;
			firstFilter.IncreaseCondition = ReferenceStack.variableSet;
			return 1;
		}

		/// <summary>
		/// Finds the parentLine entry that closes the span opened at index firstFilter. It counts
		/// depth from 1: nested ShowComponent entries add one and parentLine entries subtract one.
		/// Example: an opener at 2, a nested opener at 3, and parentLine at 4 and 5 gives depth 2,
		/// 1, 0, so 5 is returned. When no match is found, the result is false and the out value is
		/// -1.
		/// </summary>
		private static Boolean ProcessSelection(Int32 firstFilter, DeploymentDesigner[] activeUrl, out Int32 variableSet)
		{
			variableSet = -1;
			Int32 valuesInitialized = 1;
			firstFilter += 1;
			for (; firstFilter < activeUrl.Length; firstFilter++)
			{
				// parentLine is tested before ShowComponent, so an entry that is both counts only
				// as a closer.
				if (activeUrl[firstFilter].TestActivator == OutlineList.parentLine)
				{
					valuesInitialized--;
					if (valuesInitialized == 0)
					{
						variableSet = firstFilter;
						return true;
					}
				}
				else if (activeUrl[firstFilter].ShowComponent)
				{
					valuesInitialized++;
				}
			}
			return false;
		}

		/// <summary>
		/// Walks backward from activeUrl-1 to variableSet inclusive. It counts urlList entries up
		/// and the four opener classes down, starting at 1. It returns true when the count reaches
		/// 0, meaning the urlList at activeUrl has an unmatched opener before it. Example: rootData
		/// at 0 and urlList at 1, called with 1 and 0, decrements to 0 at index 0 and returns true.
		/// </summary>
		private static Boolean CleanDisk(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet)
		{
			OutlineList valuesInitialized;
			Int32 propStoreList = 1;
			for (Int32 namesPosition = activeUrl; namesPosition > variableSet;)
			{
				namesPosition--;
				valuesInitialized = firstFilter[namesPosition].TestActivator;
				if (valuesInitialized == OutlineList.urlList)
				{
					propStoreList++;
				}
				else if (valuesInitialized == OutlineList.previousName || valuesInitialized == OutlineList.rootData || valuesInitialized == OutlineList.previousHandler || valuesInitialized == OutlineList.nodeSet)
				{
					propStoreList--;
					if (propStoreList == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A simpler stack-based value assignment than TestActivator. rootReason holds the current
		/// value and pathCollection a class override. Openers push the current pair and adopt the
		/// next odd value (SortTextFile) or next even value (QuoteGroup). A matched urlList pops
		/// the pair. Other entries take the current value, and the override can rewrite their
		/// class.
		/// </summary>
		private static Int32 CloseDatabase(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			OutlineList valuesInitialized;
			DeploymentDesigner propStoreList;
			Int32 namesPosition;
			Int32 rootReason = firstFilter.ExitProcess;
			ViewLayout pathCollection = ViewLayout.firstFilter;
			MemoryDictionary variableSet;
			MemoryDesigner sessionCache = new MemoryDesigner();
			for (Int32 firstSession = 0; firstSession < firstFilter.SearchSelection.Length; firstSession++)
			{
				propStoreList = firstFilter.SearchSelection[firstSession];
				valuesInitialized = propStoreList.TestActivator;
				switch (valuesInitialized)
				{
					case OutlineList.rootData:
						namesPosition = SortTextFile(firstFilter, rootReason);
						// When the next value would exceed the ceiling, the opener is ignored and
						// the current value stays in force.
						if (namesPosition != -1)
						{
							variableSet = sessionCache.BuildPlugin(rootReason, pathCollection);
							sessionCache.ChangeStub(firstFilter, variableSet);
							rootReason = namesPosition;
							pathCollection = ViewLayout.firstFilter;
						}
						break;
					case OutlineList.previousName:
						namesPosition = QuoteGroup(firstFilter, rootReason);
						if (namesPosition != -1)
						{
							variableSet = sessionCache.BuildPlugin(rootReason, pathCollection);
							sessionCache.ChangeStub(firstFilter, variableSet);
							rootReason = namesPosition;
							pathCollection = ViewLayout.firstFilter;
						}
						break;
					case OutlineList.nodeSet:
						namesPosition = SortTextFile(firstFilter, rootReason);
						if (namesPosition != -1)
						{
							variableSet = sessionCache.BuildPlugin(rootReason, pathCollection);
							sessionCache.ChangeStub(firstFilter, variableSet);
							rootReason = namesPosition;
							// nodeSet pushes with the variableSet override, so later entries are
							// forced to class propStoreList until the matching urlList.
							pathCollection = ViewLayout.variableSet;
						}
						break;
					case OutlineList.previousHandler:
						namesPosition = QuoteGroup(firstFilter, rootReason);
						if (namesPosition != -1)
						{
							variableSet = sessionCache.BuildPlugin(rootReason, pathCollection);
							sessionCache.ChangeStub(firstFilter, variableSet);
							rootReason = namesPosition;
							pathCollection = ViewLayout.activeUrl;
						}
						break;
					case OutlineList.urlList:
						// Pops only when CleanDisk finds a matching opener somewhere before this
						// entry, so a stray urlList does not unbalance the stack.
						if (CleanDisk(firstFilter.SearchSelection, firstSession, 0))
						{
							variableSet = sessionCache.ChangePane();
							rootReason = variableSet.CloseTemplate;
							pathCollection = variableSet.ChangeStub;
						}
						break;
					// previousManager entries always get the stream's starting value, whatever the
					// current depth.
					case OutlineList.previousManager:
						propStoreList.ExitProcess = firstFilter.ExitProcess;
						firstFilter.ShowComponent = 1;
						break;
					case OutlineList.currentCancel:
						break;
					default:
						propStoreList.ExitProcess = rootReason;
						if (pathCollection == ViewLayout.variableSet)
						{
							propStoreList.TestActivator = OutlineList.propStoreList;
							propStoreList.IncreaseCondition = false;
						}
						else if (pathCollection == ViewLayout.activeUrl)
						{
							propStoreList.TestActivator = OutlineList.variableSet;
							propStoreList.IncreaseCondition = false;
						}
						firstFilter.ShowComponent = 1;
						break;
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.valuesInitialized;
			return 1;
		}

		/// <summary>
		/// Main value assignment, with the stack seeded from the starting value. Counters:
		/// namesPosition counts overflowed valuesHandle/captionID/fontMap openers, rootReason
		/// counts overflowed openers of the other four kinds, and pathCollection counts successful
		/// pushes made with the true flag. While namesPosition is nonzero, no further pushes are
		/// made. Most entries copy the stack top's value and may have their class overridden.
		/// </summary>
		private static Int32 TestActivator(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			OutlineList valuesInitialized;
			Int32 propStoreList;
			Int32 namesPosition;
			Int32 rootReason;
			Int32 pathCollection;
			MemoryDictionary variableSet;
			MemoryDesigner sessionCache = new MemoryDesigner();
			variableSet = sessionCache.CloseTemplate(firstFilter.ExitProcess, ViewLayout.firstFilter, false);
			sessionCache.ChangeStub(firstFilter, variableSet);
			namesPosition = 0;
			rootReason = 0;
			pathCollection = 0;
			for (Int32 firstSession = 0; firstSession < firstFilter.SearchSelection.Length; firstSession++)
			{
				valuesInitialized = firstFilter.SearchSelection[firstSession].TestActivator;
				switch (valuesInitialized)
				{
					case OutlineList.rootData:
						variableSet = sessionCache.SearchBookmark();
						propStoreList = SortTextFile(firstFilter, variableSet.CloseTemplate);
						// Push only if the next value fits and nothing has overflowed. Otherwise
						// count an overflow, but only outside an overflowed flagged span.
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.firstFilter, false);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else if (namesPosition == 0)
						{
							rootReason++;
						}
						break;
					case OutlineList.previousName:
						variableSet = sessionCache.SearchBookmark();
						propStoreList = QuoteGroup(firstFilter, variableSet.CloseTemplate);
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.firstFilter, false);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else if (namesPosition == 0)
						{
							rootReason++;
						}
						break;
					case OutlineList.nodeSet:
						variableSet = sessionCache.SearchBookmark();
						propStoreList = SortTextFile(firstFilter, variableSet.CloseTemplate);
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.variableSet, false);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else if (namesPosition == 0)
						{
							rootReason++;
						}
						break;
					case OutlineList.previousHandler:
						variableSet = sessionCache.SearchBookmark();
						propStoreList = QuoteGroup(firstFilter, variableSet.CloseTemplate);
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.activeUrl, false);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else if (namesPosition == 0)
						{
							rootReason++;
						}
						break;
					case OutlineList.valuesHandle:
						variableSet = sessionCache.SearchBookmark();
						// The opener itself takes the enclosing value and override before the
						// push, so it belongs to the outer level.
						firstFilter.SearchSelection[firstSession].ExitProcess = variableSet.CloseTemplate;
						if (variableSet.ChangeStub != ViewLayout.firstFilter)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = variableSet.ChangeStub == ViewLayout.activeUrl ? OutlineList.variableSet : OutlineList.propStoreList;
						}
						firstFilter.ShowComponent = 1;
						propStoreList = SortTextFile(firstFilter, variableSet.CloseTemplate);
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							pathCollection++;
							// The true flag marks this stack entry so that parentLine can later
							// pop back to it.
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.firstFilter, true);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else
						{
							namesPosition++;
						}
						break;
					case OutlineList.captionID:
						variableSet = sessionCache.SearchBookmark();
						firstFilter.SearchSelection[firstSession].ExitProcess = variableSet.CloseTemplate;
						if (variableSet.ChangeStub != ViewLayout.firstFilter)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = variableSet.ChangeStub == ViewLayout.activeUrl ? OutlineList.variableSet : OutlineList.propStoreList;
						}
						firstFilter.ShowComponent = 1;
						propStoreList = QuoteGroup(firstFilter, variableSet.CloseTemplate);
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							pathCollection++;
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.firstFilter, true);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else
						{
							namesPosition++;
						}
						break;
					case OutlineList.fontMap:
						Int32 activeUrl;
						Int32 filterSelection;
						// Limits the direction scan to the span's own contents: up to its matching
						// closer, or to the end of the array when unclosed.
						if (ProcessSelection(firstSession, firstFilter.SearchSelection, out activeUrl))
						{
							filterSelection = ReducePage(firstFilter.SearchSelection, firstSession + 1, activeUrl);
						}
						else
						{
							filterSelection = ReducePage(firstFilter.SearchSelection, firstSession + 1, firstFilter.SearchSelection.Length);
						}
						variableSet = sessionCache.SearchBookmark();
						firstFilter.SearchSelection[firstSession].ExitProcess = variableSet.CloseTemplate;
						if (variableSet.ChangeStub != ViewLayout.firstFilter)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = variableSet.ChangeStub == ViewLayout.activeUrl ? OutlineList.variableSet : OutlineList.propStoreList;
						}
						firstFilter.ShowComponent = 1;
						// ReducePage returning 1 picks the next odd value, and 0 picks the next
						// even value.
						if (filterSelection == 1)
						{
							propStoreList = SortTextFile(firstFilter, variableSet.CloseTemplate);
						}
						else
						{
							propStoreList = QuoteGroup(firstFilter, variableSet.CloseTemplate);
						}
						if (propStoreList != -1 && namesPosition == 0 && rootReason == 0)
						{
							pathCollection++;
							variableSet = sessionCache.CloseTemplate(propStoreList, ViewLayout.firstFilter, true);
							sessionCache.ChangeStub(firstFilter, variableSet);
						}
						else
						{
							namesPosition++;
						}
						break;
					case OutlineList.parentLine:
						// A closer that matches an overflowed flagged opener only cancels that
						// overflow and pops nothing.
						if (namesPosition > 0)
						{
							namesPosition--;
						}
						else if (pathCollection != 0)
						{
							// Clears pending overflow counts, pops entries until the top is a
							// flagged one, then pops that one too. The loop ends because
							// pathCollection being nonzero means a flagged entry was pushed.
							rootReason = 0;
							while (true)
							{
								variableSet = sessionCache.SearchBookmark();
								if (variableSet.ChangePane)
								{
									break;
								}
								variableSet = sessionCache.ChangePane();
							}
							variableSet = sessionCache.ChangePane();
							pathCollection--;
						}
						// The closer takes the value of the level restored by the pop.
						variableSet = sessionCache.SearchBookmark();
						firstFilter.SearchSelection[firstSession].ExitProcess = variableSet.CloseTemplate;
						if (variableSet.ChangeStub != ViewLayout.firstFilter)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = variableSet.ChangeStub == ViewLayout.activeUrl ? OutlineList.variableSet : OutlineList.propStoreList;
						}
						firstFilter.ShowComponent = 1;
						break;
					case OutlineList.urlList:
						// urlList has no effect inside an overflowed flagged span. Otherwise it
						// first cancels one plain overflow before popping anything.
						if (namesPosition <= 0)
						{
							if (rootReason > 0)
							{
								rootReason--;
							}
							else
							{
								variableSet = sessionCache.SearchBookmark();
								// Never pops a flagged entry, and the pop is also guarded by
								// sessionCache.AllocateStore being at least 2.
								if (!variableSet.ChangePane)
								{
									if (sessionCache.AllocateStore >= 2)
										variableSet = sessionCache.ChangePane();
								}
							}
						}
						break;
					case OutlineList.currentCancel:
						if (firstSession > 0)
						{
							// Entries with code 8204 or 8205 copy the previous entry's value;
							// other currentCancel entries keep whatever value they had.
							if (firstFilter.SearchSelection[firstSession].CloseDatabase == 8204 || firstFilter.SearchSelection[firstSession].CloseDatabase == 8205)
							{
								firstFilter.SearchSelection[firstSession].ExitProcess = firstFilter.SearchSelection[firstSession - 1].ExitProcess;
							}
						}
						break;
					case OutlineList.previousManager:
						firstFilter.SearchSelection[firstSession].ExitProcess = firstFilter.ExitProcess;
						firstFilter.ShowComponent = 1;
						break;
					default:
						variableSet = sessionCache.SearchBookmark();
						firstFilter.SearchSelection[firstSession].ExitProcess = variableSet.CloseTemplate;
						if (variableSet.ChangeStub == ViewLayout.variableSet)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = OutlineList.propStoreList;
							firstFilter.SearchSelection[firstSession].IncreaseCondition = false;
						}
						else if (variableSet.ChangeStub == ViewLayout.activeUrl)
						{
							firstFilter.SearchSelection[firstSession].TestActivator = OutlineList.variableSet;
							firstFilter.SearchSelection[firstSession].IncreaseCondition = false;
						}
						firstFilter.ShowComponent = 1;
						break;
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.valuesInitialized;
			return 1;
		}

		/// <summary>
		/// Removes entries from play by setting ExitProcess to -1. This covers currentCancel
		/// entries except those with code 8204 or 8205, and all openers and urlList closers. Any
		/// entry at -1, including ones removed earlier, also has SearchSelection and CloseStore set
		/// to -1.
		/// </summary>
		private static Int32 UncheckAddin(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			OutlineList valuesInitialized;
			for (Int32 propStoreList = 0; propStoreList < firstFilter.SearchSelection.Length; propStoreList++)
			{
				valuesInitialized = firstFilter.SearchSelection[propStoreList].TestActivator;
				if (valuesInitialized == OutlineList.currentCancel)
				{
					if (firstFilter.SearchSelection[propStoreList].CloseDatabase != 8204 && firstFilter.SearchSelection[propStoreList].CloseDatabase != 8205)
					{
						firstFilter.SearchSelection[propStoreList].ExitProcess = -1;
						firstFilter.ShowComponent = 1;
					}
				}
				else
				{
					if (valuesInitialized == OutlineList.urlList || valuesInitialized == OutlineList.previousName || valuesInitialized == OutlineList.previousHandler || valuesInitialized == OutlineList.rootData || valuesInitialized == OutlineList.nodeSet)
					{
						firstFilter.SearchSelection[propStoreList].ExitProcess = -1;
						firstFilter.ShowComponent = 1;
					}
				}
				if (firstFilter.SearchSelection[propStoreList].ExitProcess == -1)
				{
					firstFilter.SearchSelection[propStoreList].SearchSelection = -1;
					firstFilter.SearchSelection[propStoreList].CloseStore = -1;
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.propStoreList;
			return 1;
		}

		/// <summary>
		/// Tries slots 1 to 63 of the DeviceSerializer in order. ChangeStub returning 0 ends the
		/// search with 0. A slot matches when its BuildPlugin equals the code, and the pair 9002
		/// and 12297 also matches in either order. On a match, a DatabaseSite for that slot's
		/// CloseTemplate and the position is added, the slot is passed to CloseTemplate, and 1 is
		/// returned. No match in 63 slots returns 0.
		/// </summary>
		private static Int32 IncreaseCondition(DeviceSerializer firstFilter, TreeNodeDictionary activeUrl, Int32 variableSet, Int32 valuesInitialized)
		{
			Int32 propStoreList;
			DatabaseSite namesPosition;
			DockingPaneProvider rootReason = null;
			for (propStoreList = 1; propStoreList <= 63; propStoreList++)
			{
				if (firstFilter.ChangeStub(ref rootReason, propStoreList) == 0) { return 0; }
				if (rootReason.BuildPlugin != variableSet)
				{
					if (rootReason.BuildPlugin != 9002 || variableSet != 12297)
						if (rootReason.BuildPlugin != 12297 || variableSet != 9002) { continue; }
				}
				namesPosition = new DatabaseSite(rootReason.CloseTemplate, valuesInitialized);
				activeUrl.AllocateStore(namesPosition);
				firstFilter.CloseTemplate(propStoreList);
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Rule that collects entries of class valuesInitialized not marked NetworkSet.variableSet.
		/// NetworkSet.firstFilter entries are registered in the DeviceSerializer, and a 0 result
		/// aborts with 0. The rest go through IncreaseCondition for pairing. If the
		/// TreeNodeDictionary then reports CloseTemplate, the result is 0. Otherwise its three
		/// steps run in order and 1 is returned.
		/// </summary>
		private static Int32 ShowComponent(BuilderSet firstFilter)
		{
			DeviceSerializer valuesInitialized = new DeviceSerializer();
			TreeNodeDictionary propStoreList = new TreeNodeDictionary();
			DeploymentDesigner[] namesPosition = firstFilter.ChangePane;
			Int32 startIndex = 0;
			Int32 rootReason = firstFilter.SearchBookmark - 1;
			Boolean pathCollection = false;
			for (Int32 firstSession = startIndex; firstSession <= rootReason; firstSession++)
			{
				if ((namesPosition[firstSession].UnregisterDeployment != NetworkSet.variableSet && namesPosition[firstSession].TestActivator == OutlineList.valuesInitialized) || pathCollection)
				{
					if (namesPosition[firstSession].UnregisterDeployment == NetworkSet.firstFilter)
					{
						// Positions are passed relative to startIndex, which is 0, so they equal
						// array indexes.
						if (valuesInitialized.BuildPlugin(namesPosition[firstSession].BatchBuildSolution, firstSession - startIndex)
							== 0)
							return 0;
					}
					else
					{
						IncreaseCondition(valuesInitialized, propStoreList, namesPosition[firstSession].CloseDatabase, firstSession - startIndex);
					}
				}
			}
			if (propStoreList.CloseTemplate)
			{
				return 0;
			}

			propStoreList.ChangeStub();
			propStoreList.ChangePane(firstFilter);
			propStoreList.BuildPlugin();
			return 1;
		}

		/// <summary>
		/// For each entry whose class FormatIcon accepts, both the nearest deciding entries on
		/// either side are checked. Removed and FormatIcon-class entries are skipped, and the
		/// group's SortProject and ProcessSelection classes stand in at the edges. If both sides
		/// are variableSet, the entry becomes variableSet. Otherwise, if both are propStoreList or
		/// flagged, it becomes propStoreList. Returns 1 if any entry changed.
		/// </summary>
		private static Int32 BatchBuildSolution(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList = firstFilter.ChangePane;
			Int32 namesPosition = 0;
			for (Int32 rootReason = firstFilter.SearchBookmark - 1, pathCollection = namesPosition; pathCollection <= rootReason; pathCollection++)
			{
				if (FormatIcon(propStoreList[pathCollection].TestActivator))
				{
					if (FreeLine(propStoreList, namesPosition, pathCollection, firstFilter.SortProject))
					{
						if (ClearXmlFile(propStoreList, rootReason, pathCollection, firstFilter.ProcessSelection))
						{
							propStoreList[pathCollection].TestActivator = OutlineList.variableSet;
							valuesInitialized = 1;
							// continue skips the propStoreList test, so an entry already set to
							// variableSet is not rewritten in the same iteration.
							continue;
						}
					}
					if (ListControl(propStoreList, namesPosition, pathCollection, firstFilter.SortProject))
					{
						if (SearchSolution(propStoreList, rootReason, pathCollection, firstFilter.ProcessSelection))
						{
							propStoreList[pathCollection].TestActivator = OutlineList.propStoreList;
							valuesInitialized = 1;
						}
					}
				}
			}
			return valuesInitialized;
		}

		/// <summary>
		/// Gives every remaining FormatIcon-class entry a class from its value's parity: even
		/// becomes variableSet, odd becomes propStoreList. Returns 1 if any entry changed.
		/// </summary>
		private static Int32 UnregisterDeployment(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList;
			propStoreList = firstFilter.ChangePane;
			Int32 namesPosition;
			for (Int32 rootReason = firstFilter.SearchBookmark - 1, pathCollection = namesPosition = 0; pathCollection <= rootReason; pathCollection++)
			{
				if (FormatIcon(propStoreList[pathCollection].TestActivator))
				{
					if (propStoreList[pathCollection].ExitProcess % 2 == 0)
					{
						propStoreList[pathCollection].TestActivator = OutlineList.variableSet;
					}
					else
					{
						propStoreList[pathCollection].TestActivator = OutlineList.propStoreList;
					}
					valuesInitialized = 1;
				}
			}
			return valuesInitialized;
		}

		/// <summary>
		/// Changes nothing and reports 1, so ChangePane marks the stream changed whenever at least
		/// one group exists.
		/// </summary>
		private static Int32 ExitProcess(BuilderSet firstFilter)
		{
			return 1;
		}

		/// <summary>
		/// Raises values according to class. An odd value with class variableSet, or flagged, gets
		/// +1. An even value with class propStoreList gets +1. An even flagged value gets +2.
		/// Examples: 1 variableSet becomes 2, 0 propStoreList becomes 1, 0 flagged becomes 2.
		/// Removed entries are skipped.
		/// </summary>
		private static Int32 AttachSolution(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			for (Int32 propStoreList = 0; propStoreList < firstFilter.SearchSelection.Length; propStoreList++)
			{
				if (firstFilter.SearchSelection[propStoreList].ExitProcess != -1)
				{
					if (firstFilter.SearchSelection[propStoreList].ExitProcess % 2 == 1)
					{
						if (firstFilter.SearchSelection[propStoreList].TestActivator == OutlineList.variableSet || firstFilter.SearchSelection[propStoreList].IncreaseCondition)
						{
							firstFilter.SearchSelection[propStoreList].ExitProcess += 1;
							firstFilter.ShowComponent = 1;
						}
					}
					else
					{
						if (firstFilter.SearchSelection[propStoreList].TestActivator == OutlineList.propStoreList)
						{
							firstFilter.SearchSelection[propStoreList].ExitProcess += 1;
							firstFilter.ShowComponent = 1;
						}
						else if (firstFilter.SearchSelection[propStoreList].IncreaseCondition)
						{
							firstFilter.SearchSelection[propStoreList].ExitProcess = firstFilter.SearchSelection[propStoreList].ExitProcess + 2;
							firstFilter.ShowComponent = 1;
						}
					}
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.previousName;
			return 1;
		}

		/// <summary>
		/// For each group in the chain, sums the UnregisterDeployment counts of its linked runs
		/// into TestActivator. It then allocates an array of that size and copies each run's
		/// entries from UncheckAddin to ShowComponent inclusive, in link order. A group whose total
		/// is 0 returns 0 immediately, leaving the groups after it unfilled. A null chain returns
		/// 1.
		/// </summary>
		private static Int32 SearchSelection(TemplateCollection firstFilter)
		{
			if (firstFilter == null) { return 1; }
			TemplateCollection valuesInitialized = firstFilter;
			Int32 propStoreList;
			while (valuesInitialized != null)
			{
				propStoreList = 0;
				CommandSerializer rootReason;
				DeploymentDesigner[] pathCollection;
				Int32 firstSession;
				ServerDesigner namesPosition = valuesInitialized.CleanDisk;
				while (namesPosition != null)
				{
					propStoreList += namesPosition.CloseTemplate.UnregisterDeployment;
					namesPosition = namesPosition.BuildPlugin;
				}
				valuesInitialized.TestActivator = propStoreList;
				if (propStoreList == 0) { return 0; }
				pathCollection = new DeploymentDesigner[propStoreList];
				namesPosition = valuesInitialized.CleanDisk;
				Int32 variableSet = 0;
				while (namesPosition != null)
				{
					rootReason = namesPosition.CloseTemplate;
					for (firstSession = rootReason.UncheckAddin; firstSession <= rootReason.ShowComponent; firstSession++)
					{
						pathCollection[variableSet] = rootReason.TestActivator[firstSession];
						variableSet++;
					}
					namesPosition = namesPosition.BuildPlugin;
				}
				valuesInitialized.UnregisterDeployment = pathCollection;
				valuesInitialized = valuesInitialized.ProcessSelection;
			}
			return 1;
		}

		/// <summary>
		/// Splits the entries into runs with RebuildCondition and appends a CommandSerializer for
		/// each run to the CloseStore list, numbering them 1, 2, and so on. A run made only of
		/// removed entries creates no CommandSerializer, but still uses up a number. ChangeIcon
		/// then copies each run's slice, and ToggleBitmap sets the classes at each run's edges.
		/// </summary>
		private static Int32 CloseStore(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			Int32 activeUrl;
			CommandSerializer valuesInitialized;
			Int32 propStoreList = 1;
			Boolean namesPosition = false;
			Int32 rootReason, pathCollection, firstSession = 0, filterSelection = 0;
			while (!namesPosition)
			{
				// namesPosition becomes true once the scan reaches the last index. An empty array
				// returns true at once with no run, since the end index is -1.
				namesPosition = RebuildCondition(firstFilter.SearchSelection, firstSession, firstFilter.SearchSelection.Length - 1, out filterSelection, out rootReason, out pathCollection);
				if (rootReason != -1)
				{
					// The final run ends at the last index. An earlier run ends just before
					// filterSelection, where the next run starts.
					if (namesPosition)
					{ valuesInitialized = ChangeCommand(propStoreList, firstFilter.SearchSelection, firstSession, firstFilter.SearchSelection.Length - 1, rootReason, pathCollection); }
					else
					{ valuesInitialized = ChangeCommand(propStoreList, firstFilter.SearchSelection, firstSession, filterSelection - 1, rootReason, pathCollection); }
					if (valuesInitialized == null) { return 0; }
					ExitCommand(firstFilter, valuesInitialized);
				}
				if (!namesPosition)
				{
					firstSession = filterSelection;
					propStoreList++;
				}
			}
			activeUrl = ChangeIcon(firstFilter.CloseStore);
			if (activeUrl != 1) { return activeUrl; }
			ToggleBitmap(firstFilter);
			firstFilter.ShowComponent = 1;
			firstFilter.IncreaseCondition = ReferenceStack.namesPosition;
			return 1;
		}

		/// <summary>
		/// Groups runs into TemplateCollection objects. Each run not yet assigned (AttachSolution
		/// 0) opens a new group with the next number. If that run's BatchBuildSolution has
		/// ShowComponent, later unassigned runs with the same SearchSelection value are linked in,
		/// provided their first kept entry is parentLine. Chaining continues while the linked run
		/// also ends that way. SearchSelection then fills each group's array and DisableNetwork
		/// sets its edge classes.
		/// </summary>
		private static Int32 PrintOutline(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			TemplateCollection activeUrl;
			CommandSerializer variableSet;
			Int32 valuesInitialized;
			Int32 propStoreList = 0;
			for (CommandSerializer namesPosition = firstFilter.CloseStore; namesPosition != null; namesPosition = namesPosition.CloseDatabase)
			{
				if (namesPosition.AttachSolution == 0)
				{
					propStoreList++;
					activeUrl = new TemplateCollection(propStoreList, namesPosition);
					if (activeUrl == null) { return 0; }
					RebuildDisk(firstFilter, activeUrl);
					// Marking the run as assigned keeps the outer loop from opening a second group
					// for it.
					namesPosition.AttachSolution = propStoreList;
					if (namesPosition.BatchBuildSolution.ShowComponent)
					{
						variableSet = namesPosition;
						valuesInitialized = variableSet.SearchSelection;
						while (variableSet.CloseDatabase != null)
						{
							variableSet = variableSet.CloseDatabase;
							// Runs already placed in a group or at a different value are skipped
							// without ending the search.
							if (variableSet.AttachSolution != 0) { continue; }
							if (variableSet.SearchSelection != valuesInitialized) { continue; }
							if (SearchNetwork(variableSet) != OutlineList.parentLine) { continue; }
							ServerDesigner rootReason = new ServerDesigner();
							if (rootReason == null) { return 0; }
							variableSet.AttachSolution = propStoreList;
							rootReason.CloseTemplate = variableSet;
							CheckAssembly(activeUrl, rootReason);
							if (!variableSet.BatchBuildSolution.ShowComponent) { break; }
						}
					}
				}
			}
			SearchSelection(firstFilter.FormatIcon);
			DisableNetwork(firstFilter);
			firstFilter.ShowComponent = 1;
			firstFilter.IncreaseCondition = ReferenceStack.rootReason;
			return 1;
		}

		/// <summary>
		/// True for eight classes: the four listed here plus the four that ReplaceRegistry accepts.
		/// </summary>
		private static Boolean FormatIcon(OutlineList firstFilter)
		{
			if (firstFilter == OutlineList.valuesInitialized || firstFilter == OutlineList.previousFilter || firstFilter == OutlineList.firstVariable || firstFilter == OutlineList.previousManager) { return true; }
			if (ReplaceRegistry(firstFilter)) { return true; }
			return false;
		}

		/// <summary>
		/// Looks backward from variableSet-1 to the lower bound activeUrl for the class, skipping
		/// only removed entries. Any other entry, or running past the bound, gives false. Starting
		/// at the bound gives false immediately.
		/// </summary>
		private static Boolean OpenContext(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return false; }
			Int32 propStoreList = variableSet - 1;
			while (propStoreList >= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == valuesInitialized) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList--; }
				else { return false; }
			}
			return false;
		}

		/// <summary>
		/// Forward counterpart of OpenContext: it scans from variableSet+1 up to the upper bound
		/// activeUrl.
		/// </summary>
		private static Boolean PublishDrive(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return false; }
			Int32 propStoreList = variableSet + 1;
			while (propStoreList <= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == valuesInitialized) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList++; }
				else { return false; }
			}
			return false;
		}

		/// <summary>
		/// Entries of class sessionCache take the class of the nearest earlier kept entry, or the
		/// group's SortProject when none exists. They are flagged when that class is firstSession
		/// or namesPosition. A rewritten entry does not update the carried class, so consecutive
		/// sessionCache entries all take the same earlier class.
		/// </summary>
		private static Int32 DisconnectEditor(BuilderSet firstFilter)
		{
			OutlineList valuesInitialized;
			Int32 propStoreList = 0;
			valuesInitialized = firstFilter.SortProject;
			DeploymentDesigner[] pathCollection = firstFilter.ChangePane;
			for (Int32 firstSession = 0, filterSelection = firstFilter.SearchBookmark; firstSession < filterSelection; firstSession++)
			{
				if (pathCollection[firstSession].TestActivator == OutlineList.sessionCache)
				{
					pathCollection[firstSession].TestActivator = valuesInitialized;
					if (valuesInitialized == OutlineList.firstSession || valuesInitialized == OutlineList.namesPosition)
					{
						pathCollection[firstSession].IncreaseCondition = true;
					}
					propStoreList = 1;
				}
				else if (pathCollection[firstSession].ExitProcess != -1)
				{
					valuesInitialized = pathCollection[firstSession].TestActivator;
				}
			}
			return propStoreList;
		}

		/// <summary>
		/// Walks backward through the group. Each namesPosition-class entry looks back for the
		/// nearest variableSet, propStoreList or parentManager entry, falling back to SortProject.
		/// If that class is parentManager, the entry becomes firstSession.
		/// </summary>
		private static Int32 CopyPane(BuilderSet firstFilter)
		{
			OutlineList valuesInitialized;
			Int32 propStoreList = 0;
			DeploymentDesigner[] namesPosition = firstFilter.ChangePane;
			for (Int32 rootReason = firstFilter.SearchBookmark - 1; rootReason >= 0; rootReason--)
			{
				if (namesPosition[rootReason].TestActivator == OutlineList.namesPosition)
				{
					valuesInitialized = firstFilter.SortProject;
					if (rootReason > 0)
					{
						for (Int32 pathCollection = rootReason - 1; pathCollection >= 0; pathCollection--)
						{
							if (namesPosition[pathCollection].TestActivator == OutlineList.variableSet || namesPosition[pathCollection].TestActivator == OutlineList.propStoreList || namesPosition[pathCollection].TestActivator == OutlineList.parentManager)
							{
								valuesInitialized = namesPosition[pathCollection].TestActivator;
								break;
							}
						}
					}
					if (valuesInitialized == OutlineList.parentManager)
					{
						namesPosition[rootReason].TestActivator = OutlineList.firstSession;
						propStoreList = 1;
					}
				}
			}
			return propStoreList;
		}

		/// <summary>
		/// Turns parentManager into propStoreList. An entry with code 8204 or 8205 takes the class
		/// of the entry before it. Because the walk goes forward, a chain of such entries inherits
		/// the class from the first entry before the chain.
		/// </summary>
		private static Int32 SaveDisk(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList = firstFilter.ChangePane;
			for (Int32 namesPosition = firstFilter.SearchBookmark - 1, rootReason = 0; rootReason <= namesPosition; rootReason++)
			{
				if (propStoreList[rootReason].TestActivator == OutlineList.parentManager)
				{
					propStoreList[rootReason].TestActivator = OutlineList.propStoreList;
					valuesInitialized = 1;
				}
				else if (propStoreList[rootReason].TestActivator == OutlineList.currentCancel && rootReason > 0)
				{
					if (propStoreList[rootReason].CloseDatabase != 8204 && propStoreList[rootReason].CloseDatabase != 8205) { continue; }
					propStoreList[rootReason].TestActivator = propStoreList[rootReason - 1].TestActivator;
					valuesInitialized = 1;
				}
			}
			return valuesInitialized;
		}

		/// <summary>
		/// A rootReason-class entry whose nearest kept neighbours on both sides are namesPosition
		/// becomes a flagged namesPosition; removed entries between do not count. A
		/// userDataInitialized entry does the same for namesPosition, or else for firstSession.
		/// Example: namesPosition, rootReason, namesPosition makes the middle entry namesPosition.
		/// A rewritten entry counts as a neighbour for later entries.
		/// </summary>
		private static Int32 DisableTextFile(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList = firstFilter.ChangePane;
			Int32 pathCollection = 0;
			for (Int32 namesPosition = firstFilter.SearchBookmark - 1, rootReason = pathCollection; rootReason <= namesPosition; rootReason++)
			{
				if (propStoreList[rootReason].TestActivator == OutlineList.rootReason)
				{
					if (OpenContext(propStoreList, pathCollection, rootReason, OutlineList.namesPosition))
					{
						if (PublishDrive(propStoreList, namesPosition, rootReason, OutlineList.namesPosition))
						{
							propStoreList[rootReason].TestActivator = OutlineList.namesPosition;
							propStoreList[rootReason].IncreaseCondition = true;
							valuesInitialized = 1;
						}
					}
				}
				else if (propStoreList[rootReason].TestActivator == OutlineList.userDataInitialized)
				{
					if (OpenContext(propStoreList, pathCollection, rootReason, OutlineList.namesPosition) && PublishDrive(propStoreList, namesPosition, rootReason, OutlineList.namesPosition))
					{
						propStoreList[rootReason].TestActivator = OutlineList.namesPosition;
						propStoreList[rootReason].IncreaseCondition = true;
						valuesInitialized = 1;
					}
					else if (OpenContext(propStoreList, pathCollection, rootReason, OutlineList.firstSession) && PublishDrive(propStoreList, namesPosition, rootReason, OutlineList.firstSession))
					{
						propStoreList[rootReason].TestActivator = OutlineList.firstSession;
						propStoreList[rootReason].IncreaseCondition = true;
						valuesInitialized = 1;
					}
				}
			}
			return valuesInitialized;
		}

		/// <summary>
		/// For each namesPosition entry, turns the adjacent pathCollection-class entries on both
		/// sides into flagged namesPosition, skipping removed entries. Any other kept entry stops
		/// the spread. Example: pathCollection, namesPosition, pathCollection, pathCollection, X
		/// converts indexes 0, 2 and 3, then resumes at X.
		/// </summary>
		private static Int32 RemoveIcon(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList = firstFilter.ChangePane;
			Int32 pathCollection = 0;
			Int32 namesPosition = firstFilter.SearchBookmark - 1;
			for (Int32 firstSession = 0; firstSession <= namesPosition;)
			{
				if (propStoreList[firstSession].TestActivator == OutlineList.namesPosition)
				{
					Int32 rootReason;
					if (firstSession > 0)
					{
						for (rootReason = firstSession - 1; rootReason >= pathCollection; rootReason--)
						{
							if (propStoreList[rootReason].TestActivator == OutlineList.pathCollection)
							{
								propStoreList[rootReason].TestActivator = OutlineList.namesPosition;
								propStoreList[rootReason].IncreaseCondition = true;
								valuesInitialized = 1;
							}
							else if (propStoreList[rootReason].ExitProcess != -1) { break; }
						}
					}
					if (firstSession < namesPosition)
					{
						rootReason = firstSession + 1;
						for (; rootReason <= namesPosition; rootReason++)
						{
							if (propStoreList[rootReason].TestActivator == OutlineList.pathCollection)
							{
								propStoreList[rootReason].TestActivator = OutlineList.namesPosition;
								propStoreList[rootReason].IncreaseCondition = true;
								valuesInitialized = 1;
							}
							else if (propStoreList[rootReason].ExitProcess != -1) { break; }
						}
						// Resumes at the entry that stopped the forward spread. Past the end, the
						// outer loop exits.
						firstSession = rootReason;
					}
					else { firstSession++; }
				}
				else { firstSession++; }
			}
			return valuesInitialized;
		}

		/// <summary>
		/// Rewrites every remaining rootReason, userDataInitialized or pathCollection class to
		/// valuesInitialized. Returns 1 if any entry changed.
		/// </summary>
		private static Int32 QuoteDockingPane(BuilderSet firstFilter)
		{
			Int32 valuesInitialized = 0;
			DeploymentDesigner[] propStoreList = firstFilter.ChangePane;
			Int32 pathCollection = 0;
			for (Int32 namesPosition = firstFilter.SearchBookmark - 1, rootReason = pathCollection; rootReason <= namesPosition; rootReason++)
			{
				if (propStoreList[rootReason].TestActivator != OutlineList.rootReason)
				{
					if (propStoreList[rootReason].TestActivator != OutlineList.userDataInitialized)
					{
						if (propStoreList[rootReason].TestActivator != OutlineList.pathCollection) { continue; }
					}
				}
				propStoreList[rootReason].TestActivator = OutlineList.valuesInitialized;
				valuesInitialized = 1;
			}
			return valuesInitialized;
		}

		/// <summary>
		/// Walks backward. Each namesPosition entry looks back for the nearest variableSet or
		/// propStoreList entry, falling back to the group's SortProject when the search reaches
		/// index 0 without one. If the class found is variableSet, the entry becomes an unflagged
		/// variableSet.
		/// </summary>
		private static Int32 RegisterEmulator(BuilderSet firstFilter)
		{
			OutlineList valuesInitialized;
			Int32 propStoreList = 0;
			DeploymentDesigner[] namesPosition = firstFilter.ChangePane;
			Int32 pathCollection = 0;
			for (Int32 rootReason = firstFilter.SearchBookmark - 1; rootReason >= pathCollection; rootReason--)
			{
				if (namesPosition[rootReason].TestActivator == OutlineList.namesPosition)
				{
					valuesInitialized = OutlineList.firstFilter;
					if (rootReason == pathCollection)
					{
						valuesInitialized = firstFilter.SortProject;
					}
					else
					{
						for (Int32 firstSession = rootReason - 1; firstSession >= pathCollection; firstSession--)
						{
							valuesInitialized = namesPosition[firstSession].TestActivator;
							if (valuesInitialized == OutlineList.variableSet || valuesInitialized == OutlineList.propStoreList)
								break;
							else if (firstSession == pathCollection)
							{
								valuesInitialized = firstFilter.SortProject;
								break;
							}
						}
					}
					if (valuesInitialized == OutlineList.variableSet)
					{
						namesPosition[rootReason].TestActivator = OutlineList.variableSet;
						namesPosition[rootReason].IncreaseCondition = false;
						propStoreList = 1;
					}
				}
			}
			return propStoreList;
		}

		/// <summary>
		/// Looks backward from variableSet-1 for class variableSet, skipping removed and
		/// FormatIcon-class entries. Any other entry returns false. Reaching the lower bound, or
		/// starting on it, falls back to whether the supplied edge class is variableSet.
		/// </summary>
		internal static Boolean FreeLine(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.variableSet; }
			Int32 propStoreList = variableSet - 1;
			while (propStoreList >= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.variableSet) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList--; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList--; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.variableSet;
		}

		/// <summary>
		/// Forward counterpart of FreeLine, scanning up to the upper bound activeUrl.
		/// </summary>
		private static Boolean ClearXmlFile(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.variableSet; }
			Int32 propStoreList = variableSet + 1;
			while (propStoreList <= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.variableSet) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList++; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList++; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.variableSet;
		}

		/// <summary>
		/// Same backward search as FreeLine, but for class propStoreList.
		/// </summary>
		private static Boolean CloneOutline(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.propStoreList; }
			Int32 propStoreList = variableSet - 1;
			while (propStoreList >= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.propStoreList) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList--; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList--; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.propStoreList;
		}

		/// <summary>
		/// Forward search for class propStoreList, with the edge class as fallback.
		/// </summary>
		private static Boolean SortProcess(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.propStoreList; }
			Int32 propStoreList = variableSet + 1;
			while (propStoreList <= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.propStoreList) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList++; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList++; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.propStoreList;
		}

		/// <summary>
		/// Backward search in which a flagged entry counts as a propStoreList match.
		/// </summary>
		internal static Boolean ListControl(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.propStoreList; }
			Int32 propStoreList = variableSet - 1;
			while (propStoreList >= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.propStoreList || firstFilter[propStoreList].IncreaseCondition) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList--; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList--; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.propStoreList;
		}

		/// <summary>
		/// Forward counterpart of ListControl.
		/// </summary>
		private static Boolean SearchSolution(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, OutlineList valuesInitialized)
		{
			if (variableSet == activeUrl) { return valuesInitialized == OutlineList.propStoreList; }
			Int32 propStoreList = variableSet + 1;
			while (propStoreList <= activeUrl)
			{
				if (firstFilter[propStoreList].TestActivator == OutlineList.propStoreList || firstFilter[propStoreList].IncreaseCondition) { return true; }
				if (firstFilter[propStoreList].ExitProcess == -1) { propStoreList++; }
				else if (FormatIcon(firstFilter[propStoreList].TestActivator)) { propStoreList++; }
				else { return false; }
			}
			return valuesInitialized == OutlineList.propStoreList;
		}

		/// <summary>
		/// Appends to the run list kept in CloseStore (head) and PrintOutline (tail) and updates
		/// the tail. The tail must stay current, or the next append would link onto a stale node.
		/// </summary>
		private static void ExitCommand(NodeStream firstFilter, CommandSerializer activeUrl)
		{
			if (firstFilter.CloseStore == null) { firstFilter.CloseStore = activeUrl; }
			else { firstFilter.PrintOutline.CloseDatabase = activeUrl; }
			firstFilter.PrintOutline = activeUrl;
		}

		/// <summary>
		/// Appends a group to the FormatIcon chain, with OpenContext as its tail, linked through
		/// ProcessSelection.
		/// </summary>
		private static void RebuildDisk(NodeStream firstFilter, TemplateCollection activeUrl)
		{
			if (firstFilter.FormatIcon == null) { firstFilter.FormatIcon = activeUrl; }
			else { firstFilter.OpenContext.ProcessSelection = activeUrl; }
			firstFilter.OpenContext = activeUrl;
		}

		/// <summary>
		/// Appends a ServerDesigner to a group's list, with CleanDisk as head and CloseDatabase as
		/// tail, linked through BuildPlugin.
		/// </summary>
		private static void CheckAssembly(TemplateCollection firstFilter, ServerDesigner activeUrl)
		{
			if (firstFilter.CleanDisk == null) { firstFilter.CleanDisk = activeUrl; }
			else { firstFilter.CloseDatabase.BuildPlugin = activeUrl; }
			firstFilter.CloseDatabase = activeUrl;
		}

		/// <summary>
		/// Scans from activeUrl to variableSet inclusive for the end of a run of one value,
		/// ignoring removed entries. A kept entry with ShowComponent is included and ends the run.
		/// Outputs are the next start (-1 at the end), the run's value (-1 if every entry was
		/// removed) and its length. Example: values 2,-1,2,3 from 0 give value 2, length 3, next 3,
		/// false. The next call gives value 3, length 1, true.
		/// </summary>
		private static Boolean RebuildCondition(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet, out Int32 valuesInitialized, out Int32 propStoreList, out Int32 namesPosition)
		{
			Int32 rootReason;
			Int32 pathCollection;
			Boolean firstSession;
			Int32 filterSelection = activeUrl;
			rootReason = -1;
			while (filterSelection <= variableSet)
			{
				pathCollection = firstFilter[filterSelection].ExitProcess;
				firstSession = false;
				if (pathCollection != -1)
				{
					// A removed entry never ends a run this way, because the check runs only for
					// kept entries.
					if (firstFilter[filterSelection].ShowComponent)
					{
						firstSession = true;
					}
					if (rootReason == -1)
					{
						rootReason = pathCollection;
					}
					else if (pathCollection != rootReason)
					{
						break;
					}
				}
				filterSelection++;
				if (firstSession)
				{
					break;
				}
			}
			propStoreList = rootReason;
			namesPosition = filterSelection - activeUrl;
			if (filterSelection > variableSet)
			{
				valuesInitialized = -1;
				return true;
			}
			else
			{
				valuesInitialized = filterSelection;
				return false;
			}
		}

		/// <summary>
		/// For each run, the start class comes from the larger of the previous run's value and this
		/// run's value, and the end class from the larger of this run's value and the next one's.
		/// The stream's starting value stands in before the first run and after the last. Odd gives
		/// propStoreList, even gives variableSet. Example with start 0 and runs 1, 2: the first run
		/// gets propStoreList, variableSet, and the second gets variableSet, variableSet.
		/// </summary>
		private static void ToggleBitmap(NodeStream firstFilter)
		{
			if (firstFilter.CloseStore == null) { return; }
			Int32 activeUrl = firstFilter.ExitProcess, variableSet, valuesInitialized;
			CommandSerializer propStoreList = firstFilter.CloseStore;
			while (propStoreList != null)
			{
				if (propStoreList.CloseDatabase == null) { variableSet = firstFilter.ExitProcess; }
				else { variableSet = propStoreList.CloseDatabase.SearchSelection; }
				valuesInitialized = activeUrl > propStoreList.SearchSelection ? activeUrl : propStoreList.SearchSelection;
				propStoreList.CloseStore = valuesInitialized % 2 == 1 ? OutlineList.propStoreList : OutlineList.variableSet;
				valuesInitialized = variableSet > propStoreList.SearchSelection ? variableSet : propStoreList.SearchSelection;
				propStoreList.PrintOutline = valuesInitialized % 2 == 1 ? OutlineList.propStoreList : OutlineList.variableSet;
				activeUrl = propStoreList.SearchSelection;
				propStoreList = propStoreList.CloseDatabase;
			}
		}

		/// <summary>
		/// Gives each group its start class from its first run and its end class from its last run.
		/// When the last run ends in an opener, the end class instead comes from the parity of the
		/// larger of the starting value and the group's IncreaseCondition. Every group needs a
		/// non-null CleanDisk and CloseDatabase here.
		/// </summary>
		private static void DisableNetwork(NodeStream firstFilter)
		{
			Int32 valuesInitialized;
			TemplateCollection propStoreList = firstFilter.FormatIcon;
			while (propStoreList != null)
			{
				propStoreList.ShowComponent = propStoreList.CleanDisk.CloseTemplate.CloseStore;
				propStoreList.BatchBuildSolution = propStoreList.CloseDatabase.CloseTemplate.PrintOutline;
				if (propStoreList.CloseDatabase.CloseTemplate.BatchBuildSolution.ShowComponent)
				{
					valuesInitialized = firstFilter.ExitProcess > propStoreList.IncreaseCondition ? firstFilter.ExitProcess : propStoreList.IncreaseCondition;
					propStoreList.BatchBuildSolution = valuesInitialized % 2 == 1 ? OutlineList.propStoreList : OutlineList.variableSet;
				}
				propStoreList = propStoreList.ProcessSelection;
			}
		}

		private static CommandSerializer ChangeCommand(Int32 firstFilter, DeploymentDesigner[] activeUrl, Int32 variableSet, Int32 valuesInitialized, Int32 propStoreList, Int32 namesPosition)
		{
			return new CommandSerializer(firstFilter, activeUrl, variableSet, valuesInitialized, propStoreList, namesPosition);
		}

		/// <summary>
		/// True only for captionID, valuesHandle, fontMap and parentLine.
		/// </summary>
		private static Boolean ReplaceRegistry(OutlineList firstFilter)
		{
			switch (firstFilter)
			{
				case OutlineList.captionID:
				case OutlineList.valuesHandle:
				case OutlineList.fontMap:
				case OutlineList.parentLine:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the class of the first kept entry in the run's range, or OutlineList.firstFilter
		/// when every entry is removed.
		/// </summary>
		internal static OutlineList SearchNetwork(CommandSerializer firstFilter)
		{
			for (Int32 activeUrl = firstFilter.UncheckAddin; activeUrl <= firstFilter.ShowComponent; activeUrl++)
			{
				if (firstFilter.TestActivator[activeUrl].ExitProcess != -1)
				{ return firstFilter.TestActivator[activeUrl].TestActivator; }
			}
			return OutlineList.firstFilter;
		}

		/// <summary>
		/// Next odd value strictly above activeUrl: 0 gives 1, 1 gives 3, 2 gives 3. Returns -1
		/// above CopyPane, so with 125, 124 gives 125 but 125 gives -1.
		/// </summary>
		private static Int32 SortTextFile(NodeStream firstFilter, Int32 activeUrl)
		{
			Int32 valuesInitialized;
			if (activeUrl % 2 == 1)
			{
				valuesInitialized = activeUrl + 2;
			}
			else
			{
				valuesInitialized = activeUrl + 1;
			}
			if (valuesInitialized <= firstFilter.CopyPane) { return valuesInitialized; }
			else { return -1; }
		}

		/// <summary>
		/// Next even value strictly above activeUrl: 0 gives 2, 1 gives 2, 3 gives 4. The limit is
		/// CopyPane-1, so with 125, 123 gives 124 but 124 gives -1.
		/// </summary>
		private static Int32 QuoteGroup(NodeStream firstFilter, Int32 activeUrl)
		{
			Int32 variableSet;
			if (activeUrl % 2 == 0)
			{
				variableSet = activeUrl + 2;
			}
			else
			{
				variableSet = activeUrl + 1;
			}
			if (variableSet <= firstFilter.CopyPane - 1) { return variableSet; }
			else { return -1; }
		}

		/// <summary>
		/// Scans indexes from activeUrl up to, but not including, variableSet for the first
		/// deciding entry. variableSet gives 0, and propStoreList or parentManager gives 1. Nested
		/// spans are jumped over whole. An unclosed nested span, or no deciding entry, gives 0.
		/// </summary>
		private static Int32 ReducePage(DeploymentDesigner[] firstFilter, Int32 activeUrl, Int32 variableSet)
		{
			OutlineList valuesInitialized;
			Int32 propStoreList = activeUrl;
			while (propStoreList < variableSet)
			{
				valuesInitialized = firstFilter[propStoreList].TestActivator;
				if (valuesInitialized == OutlineList.variableSet) { return 0; }
				if (valuesInitialized == OutlineList.propStoreList || valuesInitialized == OutlineList.parentManager) { return 1; }
				if (firstFilter[propStoreList].ShowComponent)
				{
					Int32 namesPosition;
					if (ProcessSelection(propStoreList, firstFilter, out namesPosition)) { propStoreList = namesPosition + 1; }
					else { return 0; }
				}
				else { propStoreList++; }
			}
			return 0;
		}

		/// <summary>
		/// Copies each run's entries from UncheckAddin to ShowComponent into a new FormatIcon array
		/// sized UnregisterDeployment. Indexes are shifted by UncheckAddin so the copy starts at 0.
		/// Always returns 1.
		/// </summary>
		private static Int32 ChangeIcon(CommandSerializer firstFilter)
		{
			while (firstFilter != null)
			{
				firstFilter.FormatIcon = new DeploymentDesigner[firstFilter.UnregisterDeployment];
				for (Int32 activeUrl = firstFilter.UncheckAddin; activeUrl <= firstFilter.ShowComponent; activeUrl++)
				{ firstFilter.FormatIcon[activeUrl - firstFilter.UncheckAddin] = firstFilter.TestActivator[activeUrl]; }
				firstFilter = firstFilter.CloseDatabase;
			}
			return 1;
		}

		/// <summary>
		/// Over the first AttachSolution entries, entries whose UncheckAddin class is firstVariable
		/// or previousManager are reset to the starting value. So are the previousFilter and
		/// ReplaceRegistry-class entries just before them, and such entries at the end of the
		/// range. Removed entries in between are passed over. An entry at -1 whose UncheckAddin
		/// class matches also receives the starting value.
		/// </summary>
		private static Int32 CloneDirectory(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			DeploymentDesigner[] valuesInitialized = firstFilter.SearchSelection;
			Int32 propStoreList;
			for (Int32 namesPosition = 0, rootReason = firstFilter.AttachSolution; namesPosition < rootReason; namesPosition++)
			{
				if (valuesInitialized[namesPosition].UncheckAddin == OutlineList.firstVariable || valuesInitialized[namesPosition].UncheckAddin == OutlineList.previousManager)
				{
					if (valuesInitialized[namesPosition].ExitProcess != firstFilter.ExitProcess)
					{
						valuesInitialized[namesPosition].ExitProcess = firstFilter.ExitProcess;
						firstFilter.ShowComponent = 1;
					}
					if (namesPosition > 0)
					{
						for (propStoreList = namesPosition - 1; propStoreList >= 0; propStoreList--)
						{
							if (valuesInitialized[propStoreList].UncheckAddin == OutlineList.previousFilter)
							{
								valuesInitialized[propStoreList].ExitProcess = firstFilter.ExitProcess;
							}
							else if (ReplaceRegistry(valuesInitialized[propStoreList].UncheckAddin))
							{
								valuesInitialized[propStoreList].ExitProcess = firstFilter.ExitProcess;
							}
							else if (valuesInitialized[propStoreList].ExitProcess != -1)
							{ break; }

						}
					}
				}
				// At the last index, the trailing entries are walked backward, including the last
				// entry itself.
				if (namesPosition == rootReason - 1)
				{
					propStoreList = namesPosition;
					for (; propStoreList >= 0; propStoreList--)
					{
						if (valuesInitialized[propStoreList].UncheckAddin == OutlineList.previousFilter)
						{
							valuesInitialized[propStoreList].ExitProcess = firstFilter.ExitProcess;
							firstFilter.ShowComponent = 1;
						}
						else if (ReplaceRegistry(valuesInitialized[propStoreList].UncheckAddin))
						{
							valuesInitialized[propStoreList].ExitProcess = firstFilter.ExitProcess;
							firstFilter.ShowComponent = 1;
						}
						else if (valuesInitialized[propStoreList].ExitProcess != -1) { break; }
					}
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.previousHandler;
			return 1;
		}

		/// <summary>
		/// Reverses the values in index range activeUrl to variableSet inclusive. CloseStore serves
		/// as scratch space, so no read sees an already overwritten value. Example: 2 to 4 holding
		/// a, b, c becomes c, b, a.
		/// </summary>
		private static void BuildControl(NodeStream firstFilter, Int32 activeUrl, Int32 variableSet)
		{
			Int32 valuesInitialized = activeUrl;
			Int32 propStoreList = variableSet;
			while (valuesInitialized <= variableSet)
			{
				firstFilter.SearchSelection[valuesInitialized].CloseStore = firstFilter.SearchSelection[propStoreList].SearchSelection;
				valuesInitialized++;
				propStoreList--;
			}
			valuesInitialized = activeUrl;
			for (; valuesInitialized <= variableSet; valuesInitialized++)
			{
				firstFilter.SearchSelection[valuesInitialized].SearchSelection = firstFilter.SearchSelection[valuesInitialized].CloseStore;
			}
		}

		/// <summary>
		/// Finds the highest kept value and the lowest odd kept value within the first
		/// AttachSolution entries. Then, from the highest level down to the lowest odd level, it
		/// reverses every stretch of entries at or above that level. Example: values 0,1,1,0 give
		/// one pass at level 1, which reverses indexes 1 to 2. With every entry removed, nothing
		/// moves.
		/// </summary>
		private static Int32 BuildView(NodeStream firstFilter)
		{
			firstFilter.ShowComponent = 0;
			Int32 valuesInitialized;
			Boolean propStoreList, namesPosition;
			Int32 rootReason, runEnd, pathCollection;
			DeploymentDesigner[] firstSession = firstFilter.SearchSelection;
			Int32 filterSelection = 0;
			Int32 length = firstFilter.AttachSolution;
			Int32 highestLevel = 0;
			// If no odd value is found, lowestOddLevel stays 126, and the level loop runs only
			// when highestLevel reaches 126.
			Int32 lowestOddLevel = 126;
			Boolean allRemoved = true;
			while (filterSelection < length)
			{
				if (firstSession[filterSelection].ExitProcess != -1)
				{
					allRemoved = false;
					if (firstSession[filterSelection].ExitProcess > highestLevel)
					{
						highestLevel = firstSession[filterSelection].ExitProcess;
					}
					if (firstSession[filterSelection].ExitProcess % 2 == 1)
					{
						if (firstSession[filterSelection].ExitProcess < lowestOddLevel)
						{
							lowestOddLevel = firstSession[filterSelection].ExitProcess;
						}
					}
				}
				filterSelection++;
			}
			if (allRemoved)
			{
				firstFilter.IncreaseCondition = ReferenceStack.rootData;
				return 1;
			}
			for (pathCollection = highestLevel; pathCollection >= lowestOddLevel; pathCollection--)
			{
				filterSelection = 0;
				firstSession = firstFilter.SearchSelection;
				valuesInitialized = 0;
				propStoreList = false;
				namesPosition = false;
				rootReason = -1;
				runEnd = -1;
				// Removed entries extend a stretch already started but never start one. A stretch
				// is reversed when its last included index is beyond its first and namesPosition
				// has been set by a second qualifying entry during this level.
				while (filterSelection < firstFilter.AttachSolution)
				{
					if (firstSession[valuesInitialized].ExitProcess >= pathCollection)
					{
						if (!propStoreList)
						{
							propStoreList = true;
							rootReason = filterSelection;
						}
						else
						{
							namesPosition = true;
							runEnd = filterSelection;
						}
					}
					else if (firstSession[valuesInitialized].ExitProcess == -1)
					{
						if (propStoreList)
						{
							runEnd = filterSelection;
						}
					}
					else
					{
						propStoreList = false;
						if (runEnd > rootReason & namesPosition)
						{
							BuildControl(firstFilter, rootReason, runEnd);
							firstFilter.ShowComponent = 1;
						}
						rootReason = -1;
						runEnd = -1;
					}
					filterSelection++;
					valuesInitialized++;
				}
				// A stretch still open at the end of the array is reversed here under the same
				// condition.
				if ((propStoreList && runEnd > rootReason) & namesPosition)
				{
					BuildControl(firstFilter, rootReason, runEnd);
					firstFilter.ShowComponent = 1;
				}
			}
			firstFilter.IncreaseCondition = ReferenceStack.rootData;
			return 1;
		}

		#endregion
	}
}
