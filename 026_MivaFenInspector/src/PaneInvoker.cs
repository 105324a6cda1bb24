/*
 * Keeps typed views of a dictionary-backed object in step with the dictionary entries they come
 * from. PaneInvoker inherits the dictionaries ClearResource and activeMessage from TextFileStack.
 * When constructed, it reads boxes, a rotation, nested entries and lists out of them. Each
 * property setter writes its change back under the matching SelectionLoader key. Two PageContext
 * objects, with rootUri pointing at the current one, are refreshed with the effective box
 * (logHeader when set, else childAddress) whenever a box or the rotation changes. The write
 * methods need PublishProcess and its ExtractStub, assign positions to every object in one pass
 * and write them in a second.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace MivaFen.Inspector
{
	/// <summary>
	/// childAddress is the box every other box falls back to: most readers use logHeader ??
	/// childAddress, so childAddress must be set before any PageContext is refreshed or the
	/// rotation-dependent sizes are read.
	/// </summary>
	public class PaneInvoker : TextFileStack
	{
		/// <summary>
		/// Backs AttachBitmap only; nothing else in the class reads or writes it.
		/// </summary>
		private bool childVariable;
		/// <summary>
		/// Container set through PublishProcess; ClearWindow, UncheckAction and GenerateBuilder
		/// throw InvalidOperationException while it is null, and DetachForm returns without doing
		/// anything.
		/// </summary>
		private ContextConverter messageCollection;
		/// <summary>
		/// Typed view of the valuesHandle entry; SortRegistry keeps the two in step.
		/// </summary>
		private StubQueue activeManager;
		/// <summary>
		/// Annotation list filled by ListControl and rewritten by SaveEmulator; stays null when the
		/// internal constructor is called without its flag, and ClearWindow sets it back to null.
		/// </summary>
		private SelectionEditor addressAvailable;
		/// <summary>
		/// Created with ReplaceComponent pointing back at this object; SaveEmulator adds one
		/// provider to it per matching annotation.
		/// </summary>
		private PackageStream lockMap;
		/// <summary>
		/// Always one of currentName or categoryEnabled (or null after ClearWindow); DetachRegistry
		/// and ResolveNetwork dereference it.
		/// </summary>
		private PageContext rootUri;
		private PageContext currentName;
		private PageContext categoryEnabled;
		/// <summary>
		/// Base box read from the timer entry; assigning UnregisterWindow also rewrites that entry.
		/// </summary>
		private ResourceTree childAddress;
		/// <summary>
		/// Optional box read from the urlCollection entry; PublishPane clips it to lie inside
		/// childAddress, and when set it replaces childAddress as the box handed to the
		/// PageContexts.
		/// </summary>
		private ResourceTree logHeader;
		/// <summary>
		/// sessionEnabled, dataHeader and categorySet mirror the rootVersion, parentQuery and
		/// outputAvailable entries; unlike the two boxes above they never refresh the PageContexts.
		/// </summary>
		private ResourceTree sessionEnabled;
		private ResourceTree dataHeader;
		private ResourceTree categorySet;
		private RegistryConverter nextWrapper;
		private AssistantType managerEnabled;
		/// <summary>
		/// idAvailable and rootWindow mirror two named entries of the currentKeywords dictionary;
		/// ExtractSelection reads them and the CleanAssistant and SelectMenu setters write them
		/// back under the same names.
		/// </summary>
		private LineLayout idAvailable;
		private LineLayout rootWindow;


		/// <summary>
		/// Builds the views over an existing dictionary. PublishPane runs first because ViewPane
		/// and the PageContexts need childAddress and logHeader. The two booleans decide whether
		/// the annotation list and the PackageStream exist; without the list, ListControl returns
		/// at once.
		/// </summary>
		internal PaneInvoker(AspectStack lineAvailable, int managerInitialized, bool activeMessage, bool lastPropStore) : base(lineAvailable)
		{
			PublishPane(ClearResource);
			ExtractSelection();
			// ViewPane (which may create the PageContexts) runs only when the flag word is above
			// the looked-up threshold; otherwise rootUri stays null.
			if (managerInitialized > PaneManagerContextEditor.SaveLine(5724))
			{
				ViewPane(managerInitialized);
			}
			if (activeMessage)
			{
				addressAvailable = new SelectionEditor(this);
			}
			if (lastPropStore)
			{
				lockMap = new PackageStream(null);
				lockMap.ReplaceComponent = this;
			}
			// The values and name entries are wrapped only when they already hold the expected
			// type; a reference or a missing entry leaves activeManager and nextWrapper null.
			WindowType valuesWindow = lineAvailable[SelectionLoader.valuesHandle] as WindowType;
			if (valuesWindow != null)
			{
				activeManager = new StubQueue(valuesWindow);
			}
			SolutionList nameList = lineAvailable[SelectionLoader.nameDisposed] as SolutionList;
			if (nameList != null)
			{
				nextWrapper = new RegistryConverter(nameList);
			}
			managerEnabled = new AssistantType(PaneManagerContextEditor.SaveLine(5728) != 0);
		}


		/// <summary>
		/// Delegates with Template.managerHandle, so the box size comes from that template.
		/// </summary>
		public PaneInvoker() : this(Template.managerHandle)
		{
		}


		/// <summary>
		/// Creates a fresh object with an empty AspectStack. categoryEnabled is made first so its
		/// ReduceDialog can be the only entry of the new path list. The box size is taken from the
		/// template when one is given, else from the two looked-up defaults.
		/// </summary>
		public PaneInvoker(Template lineAvailable) : base(new AspectStack())
		{
			categoryEnabled = new PageContext(this, PaneManagerContextEditor.SaveLine(5732) != 0, PaneManagerContextEditor.SaveLine(5736) != 0);
			ClearResource[SelectionLoader.categoryHandle] = SelectionLoader.containerInitialized;
			ClearResource[SelectionLoader.previousKeywords] = new AddinHelper();
			SolutionList pathList = new SolutionList();
			ClearResource[SelectionLoader.pathPosition] = pathList;
			pathList.ExtractOutline(categoryEnabled.ReduceDialog);
			double width = PaneManagerContextEditor.AttachDrive(5740);
			double height = PaneManagerContextEditor.AttachDrive(5748);
			if (lineAvailable != null)
			{
				width = lineAvailable.SaveDevice;
				height = lineAvailable.ExtractStub;
			}
			// Keeps the two looked-up origin values and takes the template size for the last two;
			// a template with SaveDevice 200 and ExtractStub 300 gives a box whose last two values
			// are 200 and 300. Going through the UnregisterWindow setter also stores the box under
			// the timer key.
			UnregisterWindow = new ResourceTree(PaneManagerContextEditor.AttachDrive(5756), PaneManagerContextEditor.AttachDrive(5764), width, height);
			categoryEnabled.OpenQueue(logHeader??childAddress);
			rootUri = categoryEnabled;
			addressAvailable = new SelectionEditor(this);
			lockMap = new PackageStream(null);
			lockMap.ReplaceComponent = this;
			managerEnabled = new AssistantType(PaneManagerContextEditor.SaveLine(5772) != 0);
		}


		/// <summary>
		/// Copy constructor: throws ArgumentNullException on a null source, then copies each entry
		/// of the source's dictionary through IncreaseDockingPane into a new AspectStack. Unlike
		/// the internal constructor, it always creates the annotation list and the PackageStream
		/// and always runs ViewPane.
		/// </summary>
		public PaneInvoker(PaneInvoker lineAvailable) : base(null)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15603));
			}
			activeMessage = new AspectStack();
			foreach (KeyValuePair<DriveLoader, OptionsConverter> entry in lineAvailable.ClearResource.EditView)
			{
				activeMessage[entry.Key] = entry.Value.IncreaseDockingPane();
			}
			// A copy without its own timer entry gets the source's UnregisterWindow box; when the
			// entry was copied, the looked-up flag alone decides whether it is overwritten. The
			// urlCollection entry below follows the same rule with SaveStub.
			if (activeMessage[SelectionLoader.timer] != null ? PaneManagerContextEditor.SaveLine(5776) != 0 : lineAvailable.UnregisterWindow != null)
			{
				activeMessage[SelectionLoader.timer] = lineAvailable.UnregisterWindow.NavigateXmlFile;
			}
			if (activeMessage[SelectionLoader.urlCollection] != null ? PaneManagerContextEditor.SaveLine(5780) != 0 : lineAvailable.SaveStub != null)
			{
				activeMessage[SelectionLoader.urlCollection] = lineAvailable.SaveStub.NavigateXmlFile;
			}
			// Stores the source's normalized CleanComponent, so the rotation survives even when
			// the source kept it outside its own dictionary.
			if (activeMessage[SelectionLoader.cancelPosition] == null)
			{
				activeMessage[SelectionLoader.cancelPosition] = new Component((double)lineAvailable.CleanComponent);
			}
			PublishPane(ClearResource);
			ExtractSelection();
			ViewPane(PaneManagerContextEditor.SaveLine(5784));
			addressAvailable = new SelectionEditor(this);
			lockMap = new PackageStream(null);
			lockMap.ReplaceComponent = this;
			WindowType valuesWindow = activeMessage[SelectionLoader.valuesHandle] as WindowType;
			if (valuesWindow != null)
			{
				activeManager = new StubQueue(valuesWindow);
			}
			SolutionList nameList = activeMessage[SelectionLoader.nameDisposed] as SolutionList;
			if (nameList != null)
			{
				nextWrapper = new RegistryConverter(nameList);
			}
			managerEnabled = new AssistantType(PaneManagerContextEditor.SaveLine(5788) != 0);
			// With a null resolver, ListControl loads only annotations already held as objects;
			// references in the copied dictionary are left unresolved.
			ListControl(null);
			// SaveEmulator and AddStub get the source container's dictionaries when the source
			// belongs to a container, else empty AddinHelpers, so they always receive a non-null
			// argument.
			SaveEmulator(lineAvailable.PublishProcess != null ? lineAvailable.PublishProcess.ExtractTemplate.ExitAssistant : new AddinHelper());
			AddinHelper stubSource;
			if (lineAvailable.PublishProcess != null && lineAvailable.PublishProcess.DeployNode != null)
			{
				stubSource = lineAvailable.PublishProcess.DeployNode.ToggleDatabase;
			}
			else
			{
				stubSource = new AddinHelper();
			}
			AddStub(stubSource);
		}


		/// <summary>
		/// Plain flag with no side effects on the dictionary.
		/// </summary>
		internal bool AttachBitmap
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}


		/// <summary>
		/// Reads the boxes and rotation out of a dictionary into fields. The timer box is read
		/// before the urlCollection box because clipping logHeader reads childAddress. When the
		/// timer entry is missing, a box made of four looked-up values is assigned through
		/// UnregisterWindow, which also writes it back under timer.
		/// </summary>
		private void PublishPane(AspectStack lineAvailable)
		{
			AddinHelper keywords = lineAvailable[SelectionLoader.previousKeywords] as AddinHelper;
			if (keywords != null)
			{
				// Clears the categoryHandle entry of the nested previousKeywords dictionary before
				// any box is read.
				keywords[SelectionLoader.categoryHandle] = null;
			}
			SolutionList timerList = OutlineSite.EditConfig(lineAvailable, SelectionLoader.timer) as SolutionList;
			if (timerList != null)
			{
				// The box entry is accepted only when its element count compared with
				// SaveLine(4776) gives the looked-up result; otherwise a PathDictionary exception
				// stops loading with the looked-up message.
				if ((timerList.OpenQueue < PaneManagerContextEditor.SaveLine(4776) ? 1 : 0) == PaneManagerContextEditor.SaveLine(4780))
				{
					childAddress = BatchBuildNetwork(timerList);
				}
				else
				{
					throw new PathDictionary(IconConverterContextEditor.NavigateXmlFile(14359));
				}
			}
			else
			{
				UnregisterWindow = new ResourceTree(PaneManagerContextEditor.AttachDrive(4784), PaneManagerContextEditor.AttachDrive(4792), PaneManagerContextEditor.AttachDrive(4800), PaneManagerContextEditor.AttachDrive(4808));
			}
			SolutionList urlList = OutlineSite.EditConfig(lineAvailable, SelectionLoader.urlCollection) as SolutionList;
			if (urlList != null)
			{
				if ((urlList.OpenQueue < PaneManagerContextEditor.SaveLine(4816) ? 1 : 0) == PaneManagerContextEditor.SaveLine(4820))
				{
					logHeader = BatchBuildNetwork(urlList);
					// Raises the first two values to at least childAddress's and lowers the last
					// two to at most childAddress's, so logHeader lies inside childAddress.
					// Example: childAddress (0, 0, 100, 200) and a read logHeader (-10, 5, 120,
					// 150) end as (0, 5, 100, 150).
					if (logHeader.SaveLine < childAddress.SaveLine)
					{
						logHeader.SaveLine = childAddress.SaveLine;
					}
					if (logHeader.RebuildAddin < childAddress.RebuildAddin)
					{
						logHeader.RebuildAddin = childAddress.RebuildAddin;
					}
					if (logHeader.AttachDrive > childAddress.AttachDrive)
					{
						logHeader.AttachDrive = childAddress.AttachDrive;
					}
					if (logHeader.ToggleDatabase > childAddress.ToggleDatabase)
					{
						logHeader.ToggleDatabase = childAddress.ToggleDatabase;
					}
				}
				else
				{
					throw new PathDictionary(IconConverterContextEditor.NavigateXmlFile(14491));
				}
			}
			SolutionList versionList = OutlineSite.EditConfig(lineAvailable, SelectionLoader.rootVersion) as SolutionList;
			// When the list is absent, the looked-up flag alone decides; when it is present, it is
			// wrapped only if its count equals the looked-up value. These optional boxes are not
			// clipped.
			if (versionList == null ? PaneManagerContextEditor.SaveLine(4828) != 0 : versionList.OpenQueue == PaneManagerContextEditor.SaveLine(4824))
			{
				sessionEnabled = new ResourceTree(versionList);
			}
			SolutionList queryList = OutlineSite.EditConfig(lineAvailable, SelectionLoader.parentQuery) as SolutionList;
			if (queryList == null ? PaneManagerContextEditor.SaveLine(4836) != 0 : queryList.OpenQueue == PaneManagerContextEditor.SaveLine(4832))
			{
				dataHeader = new ResourceTree(queryList);
			}
			SolutionList outputList = OutlineSite.EditConfig(lineAvailable, SelectionLoader.outputAvailable) as SolutionList;
			if (outputList == null ? PaneManagerContextEditor.SaveLine(4844) != 0 : outputList.OpenQueue == PaneManagerContextEditor.SaveLine(4840))
			{
				categorySet = new ResourceTree(outputList);
			}
			Component rotation = OutlineSite.EditConfig(lineAvailable, SelectionLoader.cancelPosition) as Component;
			if (rotation != null)
			{
				// The stored number is truncated to an int, reduced modulo the looked-up value and
				// shifted when negative, because C#'s % keeps the sign of the dividend. An angle
				// that fails the check below makes CleanComponent be set to a looked-up value.
				int angle = (int)rotation.AddMethod;
				angle %= PaneManagerContextEditor.SaveLine(4848);
				if (angle < PaneManagerContextEditor.SaveLine(4852))
				{
					angle += PaneManagerContextEditor.SaveLine(4856);
				}
				if (!(angle != 0 && angle != PaneManagerContextEditor.SaveLine(4860) && angle != PaneManagerContextEditor.SaveLine(4864)) ? PaneManagerContextEditor.SaveLine(4876) != 0 : (angle == PaneManagerContextEditor.SaveLine(4868) ? 1 : 0) == PaneManagerContextEditor.SaveLine(4872))
				{
					CleanComponent = PaneManagerContextEditor.SaveLine(4880);
				}
			}
		}


		/// <summary>
		/// Builds a box from the numeric entries of a list. The array starts with two slots preset
		/// from looked-up values and any other slots zero. Numeric Component entries fill it in
		/// order from the looked-up start slot; non-numeric entries are skipped, and reading stops
		/// once the array is full. A short list therefore leaves the later slots at their preset or
		/// zero values.
		/// </summary>
		private ResourceTree BatchBuildNetwork(SolutionList lineAvailable)
		{
			double[] initial = new double[PaneManagerContextEditor.SaveLine(4884)];
			initial[PaneManagerContextEditor.SaveLine(4888)] = PaneManagerContextEditor.AttachDrive(4892);
			initial[PaneManagerContextEditor.SaveLine(4900)] = PaneManagerContextEditor.AttachDrive(4904);
			double[] values = initial;
			int count = PaneManagerContextEditor.SaveLine(4912);
			for (int index = PaneManagerContextEditor.SaveLine(4916); index < lineAvailable.OpenQueue; index += PaneManagerContextEditor.SaveLine(4924))
			{
				Component number = lineAvailable[index] as Component;
				if (number != null)
				{
					values[count] = number.AddMethod;
					count += PaneManagerContextEditor.SaveLine(4920);
					if (count == values.Length)
					{
						break;
					}
				}
			}
			// When two chosen values are closer than the looked-up tolerance, one is moved to the
			// other plus a looked-up offset, so the pair never ends up equal; the second check
			// does the same for another pair.
			if (Math.Abs(values[PaneManagerContextEditor.SaveLine(4928)] - values[PaneManagerContextEditor.SaveLine(4932)]) < PaneManagerContextEditor.AttachDrive(4936))
			{
				values[PaneManagerContextEditor.SaveLine(4944)] = values[PaneManagerContextEditor.SaveLine(4948)] + PaneManagerContextEditor.AttachDrive(4952);
			}
			if (Math.Abs(values[PaneManagerContextEditor.SaveLine(4960)] - values[PaneManagerContextEditor.SaveLine(4964)]) < PaneManagerContextEditor.AttachDrive(4968))
			{
				values[PaneManagerContextEditor.SaveLine(4976)] = values[PaneManagerContextEditor.SaveLine(4980)] + PaneManagerContextEditor.AttachDrive(4984);
			}
			return new ResourceTree(values);
		}


		/// <summary>
		/// Sets a group's state from three lists of references by matching each NodeTable's
		/// SaveComponent against the group stack's DetachForm. The lists are scanned in order, so a
		/// match in the second list overwrites a state set by the first. A null first list sets a
		/// looked-up default state instead of scanning. The third list sets the ToggleDatabase flag
		/// rather than AttachDrive.
		/// </summary>
		private void DetachClient(TeltanexSettings lineAvailable, SolutionList managerInitialized, SolutionList activeMessage, SolutionList lastPropStore)
		{
			AspectStack stack = lineAvailable.RebuildAddin as AspectStack;
			if (managerInitialized != null)
			{
				for (int index = PaneManagerContextEditor.SaveLine(5020); index < managerInitialized.OpenQueue; index += PaneManagerContextEditor.SaveLine(5032))
				{
					NodeTable node = managerInitialized[index] as NodeTable;
					if (node == null ? PaneManagerContextEditor.SaveLine(5024) != 0 : node.SaveComponent == stack.DetachForm)
					{
						lineAvailable.AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(5028);
					}
				}
			}
			else
			{
				lineAvailable.AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(5036);
			}
			if (activeMessage != null)
			{
				for (int index = PaneManagerContextEditor.SaveLine(5040); index < activeMessage.OpenQueue; index += PaneManagerContextEditor.SaveLine(5052))
				{
					NodeTable node = activeMessage[index] as NodeTable;
					if (node == null ? PaneManagerContextEditor.SaveLine(5044) != 0 : node.SaveComponent == stack.DetachForm)
					{
						lineAvailable.AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(5048);
					}
				}
			}
			if (lastPropStore != null)
			{
				for (int index = PaneManagerContextEditor.SaveLine(5056); index < lastPropStore.OpenQueue; index += PaneManagerContextEditor.SaveLine(5068))
				{
					NodeTable node = lastPropStore[index] as NodeTable;
					if (node == null ? PaneManagerContextEditor.SaveLine(5060) != 0 : node.SaveComponent == stack.DetachForm)
					{
						lineAvailable.ToggleDatabase = PaneManagerContextEditor.SaveLine(5064) != 0;
					}
				}
			}
		}


		/// <summary>
		/// Normalizes the pathPosition entry into a SolutionList and then builds or attaches
		/// PageContexts according to bits of the flag word. A missing entry becomes an empty list
		/// that is stored. A single WindowType or NodeTable is wrapped in a new list that replaces
		/// it.
		/// </summary>
		internal void ViewPane(int lineAvailable)
		{
			SolutionList pathList = null;
			if (ClearResource[SelectionLoader.pathPosition] == null)
			{
				pathList = new SolutionList();
				ClearResource[SelectionLoader.pathPosition] = pathList;
			}
			else
			{
				pathList = ClearResource[SelectionLoader.pathPosition] as SolutionList;
			}
			if (pathList == null)
			{
				pathList = new SolutionList();
				WindowType window = ClearResource[SelectionLoader.pathPosition] as WindowType;
				if (window != null)
				{
					pathList.ExtractOutline(window);
				}
				else
				{
					NodeTable node = ClearResource[SelectionLoader.pathPosition] as NodeTable;
					if (node != null)
					{
						pathList.ExtractOutline(node);
					}
				}
				ClearResource[SelectionLoader.pathPosition] = pathList;
			}
			// Each WindowType in the list that holds the ViewTree.activeMessage key has
			// QuoteWindow called with that key before any context is built.
			for (int index = PaneManagerContextEditor.SaveLine(5072); index < pathList.OpenQueue; index += PaneManagerContextEditor.SaveLine(5080))
			{
				WindowType window = pathList[index] as WindowType;
				if (window == null ? PaneManagerContextEditor.SaveLine(5076) != 0 : window[ViewTree.activeMessage] != null)
				{
					window.QuoteWindow(ViewTree.activeMessage);
				}
			}
			// The two creation bits are tested before the two attach bits, so one call can both
			// create a context and add its ReduceDialog to the list. When both creation bits
			// match, rootUri ends on categoryEnabled because it is assigned last. The new contexts
			// have their JoinEmulator's PublishPane and DetachClient cleared.
			if ((lineAvailable & PaneManagerContextEditor.SaveLine(5084)) == PaneManagerContextEditor.SaveLine(5088))
			{
				currentName = new PageContext(this, PaneManagerContextEditor.SaveLine(5092) != 0, PaneManagerContextEditor.SaveLine(5096) != 0);
				currentName.JoinEmulator.PublishPane = null;
				currentName.JoinEmulator.DetachClient = null;
				rootUri = currentName;
			}
			if ((lineAvailable & PaneManagerContextEditor.SaveLine(5100)) == PaneManagerContextEditor.SaveLine(5104))
			{
				categoryEnabled = new PageContext(this, PaneManagerContextEditor.SaveLine(5108) != 0, PaneManagerContextEditor.SaveLine(5112) != 0);
				categoryEnabled.JoinEmulator.PublishPane = null;
				categoryEnabled.JoinEmulator.DetachClient = null;
				rootUri = categoryEnabled;
			}
			if ((lineAvailable & PaneManagerContextEditor.SaveLine(5116)) == PaneManagerContextEditor.SaveLine(5120))
			{
				// currentName's stream is inserted at the looked-up index, while categoryEnabled's
				// below is appended; both contexts are then given the effective box.
				pathList.AddAspect(PaneManagerContextEditor.SaveLine(5124), currentName.ReduceDialog);
				currentName.OpenQueue(logHeader??childAddress);
			}
			if ((lineAvailable & PaneManagerContextEditor.SaveLine(5128)) == PaneManagerContextEditor.SaveLine(5132))
			{
				pathList.ExtractOutline(categoryEnabled.ReduceDialog);
				categoryEnabled.OpenQueue(logHeader??childAddress);
			}
		}


		/// <summary>
		/// Reads the two named LineLayouts from the currentKeywords dictionary; a missing
		/// dictionary or entry leaves the matching field unchanged.
		/// </summary>
		internal void ExtractSelection()
		{
			AddinHelper keywords = activeMessage[SelectionLoader.currentKeywords] as AddinHelper;
			if (keywords != null)
			{
				SavePage(keywords, IconConverterContextEditor.NavigateXmlFile(14649), ref idAvailable);
				SavePage(keywords, IconConverterContextEditor.NavigateXmlFile(14654), ref rootWindow);
			}
		}


		/// <summary>
		/// The ref parameter lets one helper fill either field; the field is assigned only when the
		/// named entry is an AddinHelper.
		/// </summary>
		private void SavePage(AddinHelper lineAvailable, string managerInitialized, ref LineLayout activeMessage)
		{
			AddinHelper entry = lineAvailable[managerInitialized] as AddinHelper;
			if (entry != null)
			{
				activeMessage = LineLayout.AttachNetwork(entry);
			}
		}


		/// <summary>
		/// Writes a LineLayout under a name in currentKeywords, creating that dictionary on first
		/// write. A null layout removes the name instead, and the whole dictionary is dropped once
		/// its PublishBookmark equals the looked-up value. The CleanAssistant and SelectMenu
		/// setters use the same names that ExtractSelection reads.
		/// </summary>
		internal void AddMethod(string lineAvailable, LineLayout managerInitialized)
		{
			if (managerInitialized != null)
			{
				AddinHelper keywords = activeMessage[SelectionLoader.currentKeywords] as AddinHelper;
				if (keywords == null)
				{
					keywords = new AddinHelper();
					activeMessage[SelectionLoader.currentKeywords] = keywords;
				}
				keywords[lineAvailable] = managerInitialized.ExitAssistant;
			}
			else
			{
				AddinHelper keywords = activeMessage[SelectionLoader.currentKeywords] as AddinHelper;
				if (keywords != null)
				{
					keywords[lineAvailable] = null;
					if (keywords.PublishBookmark == PaneManagerContextEditor.SaveLine(5236))
					{
						activeMessage[SelectionLoader.currentKeywords] = null;
					}
				}
			}
		}


		/// <summary>
		/// Loads the page's annotations from its annotation array, which the reader resolves when
		/// the array or an entry is a reference (the page has no document yet). Each entry points
		/// back at the page and is wrapped by its kind; popups are then linked to the annotation
		/// their parent entry names, once every annotation is loaded.
		/// </summary>
		internal void ListControl(ConfigResolver lineAvailable)
		{
			// The same key is read both as a list and as a reference; only one of the two casts
			// can succeed.
			SolutionList annotations = ClearResource[SelectionLoader.timerPosition] as SolutionList;
			NodeTable reference = ClearResource[SelectionLoader.timerPosition] as NodeTable;
			if (annotations == null && reference != null && lineAvailable != null)
			{
				annotations = lineAvailable.AddStub(reference, lineAvailable.SelectIcon, true, "") as SolutionList;
			}
			// Returns when there is nothing to load or no list to load it into, for example after
			// ClearWindow has cleared the list.
			if (annotations == null || addressAvailable == null)
			{
				return;
			}

			for (int index = 0; index < annotations.OpenQueue; index++)
			{
				AddinHelper entry = annotations[index] as AddinHelper;
				reference = annotations[index] as NodeTable;
				if (entry == null && reference != null && lineAvailable != null)
				{
					entry = lineAvailable.AddStub(reference, lineAvailable.SelectIcon, true, "") as AddinHelper;
				}
				if (entry != null)
				{
					// Every loaded entry gets a back-link to this object's dictionary before it is
					// wrapped and added.
					entry[SelectionLoader.addressDisposed] = ClearResource;
					addressAvailable.Add(SymbolStack.CloneMemory(entry));
				}
			}

			// Checks every pair of annotations, so the cost grows with the square of the count.
			// Entries are matched by reference identity of their dictionaries, and the first match
			// wins.
			for (int index = 0; index < addressAvailable.Count; index++)
			{
				AspectTree popup = addressAvailable[index] as AspectTree;
				if (popup != null && popup.BatchBuildQueue[SelectionLoader.urlSet] != null)
				{
					for (int other = 0; other < addressAvailable.Count; other++)
					{
						if (ReferenceEquals(popup.BatchBuildQueue[SelectionLoader.urlSet], addressAvailable[other].BatchBuildQueue))
						{
							popup.SearchGroup = addressAvailable[other];
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the page's optional content groups from the property entries of its resources
		/// whose type is a group. A group's default state comes from the document's default
		/// configuration (lineAvailable): on when the configuration has no ON list or lists it, off
		/// when the OFF list holds it (OFF wins over ON), locked when the Locked list holds it.
		/// Groups are matched by the object number read from the file.
		/// </summary>
		internal void AddStub(AddinHelper lineAvailable)
		{
			SolutionList on = null;
			SolutionList off = null;
			SolutionList locked = null;
			AddinHelper defaults = lineAvailable == null ? null : lineAvailable[SelectionLoader.outputLength] as AddinHelper;
			if (defaults != null)
			{
				on = defaults[SelectionLoader.parentLock] as SolutionList;
				off = defaults[SelectionLoader.idDisposed] as SolutionList;
				locked = defaults[SelectionLoader.nextFont] as SolutionList;
			}

			AddinHelper resources = ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
			AddinHelper properties = resources == null ? null : resources[SelectionLoader.childTimer] as AddinHelper;
			if (properties == null)
			{
				return;
			}

			// The AssistantType's RebuildAddin flag is turned off while groups are added and then
			// restored to its earlier value.
			bool readOnly = managerEnabled.RebuildAddin;
			managerEnabled.RebuildAddin = false;
			foreach (string key in properties.PublishProcess)
			{
				AspectStack container = properties[key] as AspectStack;
				// Only property containers whose categoryHandle name equals the looked-up group
				// name become groups; each is added under its key and then given its default
				// state.
				if (container != null && container.CleanPackage(SelectionLoader.categoryHandle, "") == IconConverterContextEditor.NavigateXmlFile(14339))
				{
					TeltanexSettings group = new TeltanexSettings(container);
					managerEnabled.AttachDrive(key, group);
					DetachClient(group, on, off, locked);
				}
			}
			managerEnabled.RebuildAddin = readOnly;
		}

		/// <summary>
		/// Flattens the page's form fields (the form's flatten walks every page with it): visible
		/// widgets are drawn into the page's form-fields content stream, which is found again and
		/// tagged by a marker entry, and every widget leaves the page. The marker's key and value
		/// are hidden-table names in this part, so this stand-in throws that the table is not
		/// shipped.
		/// </summary>
		internal void FindIcon(bool lineAvailable)
		{
			throw HiddenTable.NotShipped();
		}

		/// <summary>
		/// Replaces matching annotations with the annotation produced by a provider. Each provider
		/// is built from the entry PluginList.ReplaceComponent returns for the annotation's
		/// dictionary and the given dictionary. Both addressAvailable and lockMap must be non-null.
		/// lockMap.RebuildAddin is set to one looked-up flag during the loop and another afterward.
		/// </summary>
		internal void SaveEmulator(AddinHelper lineAvailable)
		{
			lockMap.RebuildAddin = PaneManagerContextEditor.SaveLine(5240) != 0;
			for (int index = PaneManagerContextEditor.SaveLine(5244); index < addressAvailable.Count; index += PaneManagerContextEditor.SaveLine(5260))
			{
				string kind = addressAvailable[index].BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
				// Only annotations whose type name equals the looked-up name are replaced; all
				// others stay as loaded.
				if (kind == IconConverterContextEditor.NavigateXmlFile(14634))
				{
					AddinHelper entry = PluginList.ReplaceComponent(addressAvailable[index].BatchBuildQueue, lineAvailable);
					if (entry != null)
					{
						// The entry is pointed back at the dictionary before the provider is
						// built. The annotation slot then takes the provider's element at the
						// looked-up index.
						entry[SelectionLoader.nodeCount] = lineAvailable;
						NodeProvider provider = PluginList.EditConfig(entry, PaneManagerContextEditor.SaveLine(5248) != 0, PaneManagerContextEditor.SaveLine(5252) != 0);
						addressAvailable[index] = (SymbolStack)provider.QuoteComponent[PaneManagerContextEditor.SaveLine(5256)];
						lockMap.Add(provider);
					}
				}
			}
			lockMap.RebuildAddin = PaneManagerContextEditor.SaveLine(5264) != 0;
		}


		/// <summary>
		/// Passes the flag word to the activator's walk and then to every annotation. The activator
		/// walk gets a fresh dictionary on each call, so nothing from a previous call carries over.
		/// </summary>
		internal void ProcessControl(int lineAvailable)
		{
			AddinHelper activator = FreeActivator();
			if (activator != null)
			{
				Dictionary<AddinHelper, AddinHelper> visited = new Dictionary<AddinHelper, AddinHelper>();
				OutlineSite.ReplaceComponent(activator, visited, lineAvailable);
			}
			if (addressAvailable != null)
			{
				for (int index = PaneManagerContextEditor.SaveLine(5320); index < addressAvailable.Count; index += PaneManagerContextEditor.SaveLine(5324))
				{
					addressAvailable[index].FindServer(lineAvailable);
				}
			}
		}


		/// <summary>
		/// Hands the current context's stream to SelectionLayout; rootUri must be set, so this
		/// cannot run after ClearWindow.
		/// </summary>
		internal override void DetachRegistry()
		{
			SelectionLayout.AddAssembly(rootUri.ReduceDialog.RemoveImage);
		}


		/// <summary>
		/// Passes the effective box's four values and the normalized rotation to SelectionLayout,
		/// after the DisableAssistant call on the same stream.
		/// </summary>
		internal override void ResolveNetwork()
		{
			SelectionLayout.DisableAssistant(rootUri.ReduceDialog.RemoveImage);
			ResourceTree box = logHeader??childAddress;
			SelectionLayout.JoinEmulator(rootUri.ReduceDialog.RemoveImage, box.SaveLine, box.RebuildAddin, box.AttachDrive, box.ToggleDatabase, CleanComponent);
		}


		/// <summary>
		/// Looks the name up among the groups that AddStub registered in CleanOptions.
		/// </summary>
		internal override GroupAttribute ViewVector(string lineAvailable)
		{
			return CleanOptions[lineAvailable];
		}


		/// <summary>
		/// Walks the nested values dictionaries recursively. The visited dictionary ensures each
		/// WindowType is handled once, even when it is reachable from several places or from
		/// itself. Entries whose messageID name equals the looked-up name are removed from the
		/// values dictionary. Keys are taken into an array before the loop starts.
		/// </summary>
		private void EditView(AddinHelper lineAvailable, Dictionary<WindowType, bool> managerInitialized)
		{
			AddinHelper values = lineAvailable[SelectionLoader.valuesCollection] as AddinHelper;
			if (values != null)
			{
				string[] allKeys = values.PublishProcess;
				string[] keys = allKeys;
				for (int index = PaneManagerContextEditor.SaveLine(5328); index < keys.Length; index += PaneManagerContextEditor.SaveLine(5336))
				{
					string key = keys[index];
					WindowType window = values[key] as WindowType;
					if (window != null)
					{
						if (managerInitialized.ContainsKey(window))
						{
							continue;
						}
						managerInitialized[window] = PaneManagerContextEditor.SaveLine(5332) != 0;
						string kind = window.CleanPackage(SelectionLoader.messageID, "");
						if (kind == IconConverterContextEditor.NavigateXmlFile(14702))
						{
							values[key] = null;
						}
						AddinHelper nested = window[SelectionLoader.previousKeywords] as AddinHelper;
						if (nested != null)
						{
							EditView(nested, managerInitialized);
						}
					}
				}
			}
		}


		/// <summary>
		/// Exposes the inherited activeMessage dictionary that most setters below write into.
		/// </summary>
		public AddinHelper PublishBookmark
		{
			get
			{
				return activeMessage;
			}
		}


		public ContextConverter PublishProcess
		{
			get
			{
				return messageCollection;
			}
			internal set
			{
				messageCollection = value;
			}
		}


		/// <summary>
		/// Setting the queue also stores its dictionary under valuesHandle; null removes that
		/// entry.
		/// </summary>
		public StubQueue SortRegistry
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
				if (activeManager != null)
				{
					activeMessage[SelectionLoader.valuesHandle] = activeManager.ExitAssistant;
				}
				else
				{
					activeMessage[SelectionLoader.valuesHandle] = null;
				}
			}
		}


		public SelectionEditor CloseSolution
		{
			get
			{
				return addressAvailable;
			}
		}


		public PackageStream UnregisterTreeNode
		{
			get
			{
				return lockMap;
			}
		}


		/// <summary>
		/// The setter never stores the given value. It can only reset rootUri to categoryEnabled
		/// and drop currentName. While currentName is current, that happens when null is assigned;
		/// otherwise a looked-up flag decides. ShowProject is what switches between the two
		/// contexts.
		/// </summary>
		public PageContext FindPartition
		{
			get
			{
				return rootUri;
			}
			internal set
			{
				if (rootUri != currentName ? PaneManagerContextEditor.SaveLine(5340) != 0 : value == null)
				{
					rootUri = categoryEnabled;
					currentName = null;
				}
			}
		}


		/// <summary>
		/// The getter builds a Template from the two sizes of the effective box. The setter keeps
		/// childAddress's first two values and sets the last two to those values plus the template
		/// size. Example: childAddress starting at (10, 20) and a template of 100 by 50 give (10,
		/// 20, 110, 70). Without a childAddress, the origin comes from two looked-up values.
		/// </summary>
		public Template UncheckDirectory
		{
			get
			{
				ResourceTree box = logHeader??childAddress;
				return Template.FormatTeltanex(box.RemoveProcess, box.DisposeMethod);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(14715), IconConverterContextEditor.NavigateXmlFile(14726));
				}
				if (childAddress == null)
				{
					childAddress = new ResourceTree(PaneManagerContextEditor.AttachDrive(5344), PaneManagerContextEditor.AttachDrive(5352), value.SaveDevice, value.ExtractStub);
				}
				else
				{
					childAddress = new ResourceTree(childAddress.SaveLine, childAddress.RebuildAddin, childAddress.SaveLine + value.SaveDevice, childAddress.RebuildAddin + value.ExtractStub);
				}
				// The new box is written under timer, and a copy is assigned through SaveStub, so
				// logHeader matches childAddress and both contexts are refreshed.
				activeMessage[SelectionLoader.timer] = childAddress.NavigateXmlFile;
				SaveStub = new ResourceTree(childAddress.SaveLine, childAddress.RebuildAddin, childAddress.AttachDrive, childAddress.ToggleDatabase);
			}
		}


		/// <summary>
		/// Combines the two boxes. When both exist, EditSymbol merges them, and the result is
		/// replaced by a looked-up box when one of its sizes equals the looked-up value. When only
		/// one exists, that one is returned.
		/// </summary>
		public ResourceTree QuoteToolbox
		{
			get
			{
				ResourceTree result = null;
				ResourceTree cropBox = logHeader;
				ResourceTree mediaBox = childAddress;
				if (cropBox == null ? PaneManagerContextEditor.SaveLine(5360) != 0 : mediaBox != null)
				{
					result = ResourceTree.EditSymbol(cropBox, mediaBox);
					if (result.RemoveProcess == PaneManagerContextEditor.AttachDrive(5364) ? PaneManagerContextEditor.SaveLine(5380) != 0 : result.DisposeMethod == PaneManagerContextEditor.AttachDrive(5372))
					{
						result = new ResourceTree(PaneManagerContextEditor.AttachDrive(5384), PaneManagerContextEditor.AttachDrive(5392), PaneManagerContextEditor.AttachDrive(5400), PaneManagerContextEditor.AttachDrive(5408));
					}
				}
				else if (cropBox == null)
				{
					result = mediaBox;
				}
				else
				{
					result = cropBox;
				}
				return result;
			}
		}


		/// <summary>
		/// Null throws ArgumentNullException. Whether the new box is stored and written under timer
		/// depends on the identity comparison with the looked-up value. The contexts are refreshed
		/// only while logHeader is null, because otherwise logHeader remains the effective box.
		/// </summary>
		public ResourceTree UnregisterWindow
		{
			get
			{
				return childAddress;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(14789), IconConverterContextEditor.NavigateXmlFile(14806));
				}
				if ((childAddress == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5416))
				{
					childAddress = value;
					ClearResource[SelectionLoader.timer] = childAddress.NavigateXmlFile;
				}
				if (logHeader == null)
				{
					if (currentName != null)
					{
						currentName.OpenQueue(childAddress);
					}
					if (categoryEnabled != null)
					{
						categoryEnabled.OpenQueue(childAddress);
					}
				}
			}
		}


		/// <summary>
		/// Null removes the looked-up dictionary key and clears logHeader, so the contexts fall
		/// back to childAddress. A box assigned here is not clipped the way PublishPane clips one.
		/// </summary>
		public ResourceTree SaveStub
		{
			get
			{
				return logHeader;
			}
			set
			{
				if (value == null)
				{
					ClearResource.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(14855));
					logHeader = value;
				}
				else
				{
					if ((logHeader == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5420))
					{
						logHeader = value;
						ClearResource[SelectionLoader.urlCollection] = logHeader.NavigateXmlFile;
					}
				}
				if (currentName != null)
				{
					currentName.OpenQueue(logHeader??childAddress);
				}
				if (categoryEnabled != null)
				{
					categoryEnabled.OpenQueue(logHeader??childAddress);
				}
			}
		}


		/// <summary>
		/// Null removes the entry and clears the field; a new box is stored and written under
		/// rootVersion depending on the looked-up comparison. The PageContexts are not refreshed.
		/// </summary>
		public ResourceTree AttachConnection
		{
			get
			{
				return sessionEnabled;
			}
			set
			{
				if (value == null)
				{
					ClearResource.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(14872));
					sessionEnabled = value;
				}
				else
				{
					if ((sessionEnabled == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5424))
					{
						sessionEnabled = value;
						ClearResource[SelectionLoader.rootVersion] = sessionEnabled.NavigateXmlFile;
					}
				}
			}
		}


		/// <summary>
		/// Same pattern as AttachConnection, for the parentQuery entry.
		/// </summary>
		public ResourceTree SearchControl
		{
			get
			{
				return dataHeader;
			}
			set
			{
				if (value == null)
				{
					ClearResource.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(14887));
					dataHeader = value;
				}
				else
				{
					if ((dataHeader == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5428))
					{
						dataHeader = value;
						ClearResource[SelectionLoader.parentQuery] = dataHeader.NavigateXmlFile;
					}
				}
			}
		}


		/// <summary>
		/// The null branch removes the entry and clears categorySet; the non-null branch writes
		/// under outputAvailable.
		/// </summary>
		public ResourceTree CleanPackage
		{
			get
			{
				return categorySet;
			}
			set
			{
				if (value == null)
				{
					ClearResource.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(14904));
					categorySet = value;
				}
				else
				{
					if ((childAddress == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5432))
					{
						categorySet = value;
						ClearResource[SelectionLoader.outputAvailable] = categorySet.NavigateXmlFile;
					}
				}
			}
		}


		/// <summary>
		/// Returns one size of the effective box, swapping to the other when the absolute
		/// normalized angle is neither 0 nor the looked-up value. The setter validates the value,
		/// writes the matching size into both a copy of the effective box and childAddress itself,
		/// and reassigns the copy through SaveStub so the contexts are refreshed.
		/// </summary>
		public double QuoteComponent
		{
			get
			{
				int angle = Math.Abs(CleanComponent);
				ResourceTree box = SaveStub;
				if (box == null)
				{
					box = UnregisterWindow;
				}
				return !(angle != 0 && angle != PaneManagerContextEditor.SaveLine(5436)) ? box.RemoveProcess : box.DisposeMethod;
			}
			set
			{
				if ((!(value <= PaneManagerContextEditor.AttachDrive(5440)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(5448))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923));
				}
				int angle = Math.Abs(CleanComponent);
				bool rotated = angle == PaneManagerContextEditor.SaveLine(5452) ? PaneManagerContextEditor.SaveLine(5460) != 0 : angle == PaneManagerContextEditor.SaveLine(5456);
				ResourceTree box = SaveStub;
				if (box == null)
				{
					// Without a logHeader, the new box starts as a copy of childAddress's four
					// values.
					box = new ResourceTree(childAddress.SaveLine, childAddress.RebuildAddin, childAddress.AttachDrive, childAddress.ToggleDatabase);
				}
				if (rotated)
				{
					box.DisposeMethod = value;
					childAddress.DisposeMethod = value;
				}
				else
				{
					box.RemoveProcess = value;
					childAddress.RemoveProcess = value;
				}
				SaveStub = box;
			}
		}


		/// <summary>
		/// Mirror of QuoteComponent with the two sizes exchanged, so the pair always reports and
		/// sets perpendicular sizes under the same rotation test.
		/// </summary>
		public double ChangeDomain
		{
			get
			{
				int angle = Math.Abs(CleanComponent);
				ResourceTree box = SaveStub;
				if (box == null)
				{
					box = UnregisterWindow;
				}
				return !(angle != 0 && angle != PaneManagerContextEditor.SaveLine(5464)) ? box.DisposeMethod : box.RemoveProcess;
			}
			set
			{
				if ((!(value <= PaneManagerContextEditor.AttachDrive(5468)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(5476))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934));
				}
				int angle = Math.Abs(CleanComponent);
				bool rotated = angle == PaneManagerContextEditor.SaveLine(5480) ? PaneManagerContextEditor.SaveLine(5488) != 0 : angle == PaneManagerContextEditor.SaveLine(5484);
				ResourceTree box = SaveStub;
				if (box == null)
				{
					box = new ResourceTree(childAddress.SaveLine, childAddress.RebuildAddin, childAddress.AttachDrive, childAddress.ToggleDatabase);
				}
				if (rotated)
				{
					box.RemoveProcess = value;
					childAddress.RemoveProcess = value;
				}
				else
				{
					box.DisposeMethod = value;
					childAddress.DisposeMethod = value;
				}
				SaveStub = box;
			}
		}


		/// <summary>
		/// The getter reads the stored rotation (a looked-up default when absent), truncates it to
		/// an int and reduces it modulo the looked-up value, shifting negative results as
		/// PublishPane does. The setter rejects values outside the allowed set with
		/// ArgumentOutOfRangeException.
		/// </summary>
		public int CleanComponent
		{
			get
			{
				Component rotation = OutlineSite.EditConfig(activeMessage, SelectionLoader.cancelPosition) as Component;
				int angle = rotation != null ? (int)rotation.AddMethod : PaneManagerContextEditor.SaveLine(5492);
				angle %= PaneManagerContextEditor.SaveLine(5496);
				if (angle < PaneManagerContextEditor.SaveLine(5500))
				{
					angle += PaneManagerContextEditor.SaveLine(5504);
				}
				return angle;
			}
			set
			{
				if (!(value != 0 && value != PaneManagerContextEditor.SaveLine(5508) && value != PaneManagerContextEditor.SaveLine(5512)) ? PaneManagerContextEditor.SaveLine(5524) != 0 : (value == PaneManagerContextEditor.SaveLine(5516) ? 1 : 0) == PaneManagerContextEditor.SaveLine(5520))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14947));
				}
				// Only a rotation that the comparison treats as a change is stored, as a new
				// Component under cancelPosition; both existing contexts then get the effective
				// box again.
				if ((CleanComponent == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(5528))
				{
					ClearResource[SelectionLoader.cancelPosition] = new Component((double)value);
					if (currentName != null)
					{
						currentName.OpenQueue(logHeader??childAddress);
					}
					if (categoryEnabled != null)
					{
						categoryEnabled.OpenQueue(logHeader??childAddress);
					}
				}
			}
		}


		/// <summary>
		/// The getter reads the wrapperList number with a looked-up default and replaces values
		/// under the looked-up minimum with a fallback. The setter validates against a looked-up
		/// bound before storing a new Component.
		/// </summary>
		public double SaveMemory
		{
			get
			{
				Component unit = OutlineSite.EditConfig(activeMessage, SelectionLoader.wrapperList) as Component;
				double scale = unit != null ? unit.AddMethod : PaneManagerContextEditor.AttachDrive(5532);
				if (scale < PaneManagerContextEditor.AttachDrive(5540))
				{
					scale = PaneManagerContextEditor.AttachDrive(5548);
				}
				return scale;
			}
			set
			{
				if ((!(value <= PaneManagerContextEditor.AttachDrive(5556)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(5564))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14964));
				}
				ClearResource[SelectionLoader.wrapperList] = new Component(value);
			}
		}


		/// <summary>
		/// Assigning also stores the wrapper's dictionary under nameDisposed; null removes the
		/// entry.
		/// </summary>
		public RegistryConverter AttachSymbol
		{
			get
			{
				return nextWrapper;
			}
			set
			{
				nextWrapper = value;
				if (nextWrapper != null)
				{
					PublishBookmark[SelectionLoader.nameDisposed] = nextWrapper.NavigateXmlFile;
				}
				else
				{
					PublishBookmark[SelectionLoader.nameDisposed] = null;
				}
			}
		}


		public AssistantType CleanOptions
		{
			get
			{
				return managerEnabled;
			}
			internal set
			{
				managerEnabled = value;
			}
		}


		/// <summary>
		/// Maps the windowMap name to a LineScope through a chain of name comparisons; a missing or
		/// unknown name gives the looked-up default. The setter casts to uint, so negative enum
		/// values are never at or below the bound. Only values at or below the bound get a name
		/// built from the looked-up prefix and part of the enum's name; every other value removes
		/// the entry.
		/// </summary>
		public LineScope SaveComponent
		{
			get
			{
				LineScope scope = (LineScope)PaneManagerContextEditor.SaveLine(5568);
				string name = PublishBookmark.CleanPackage(SelectionLoader.windowMap, "");
				if (name == IconConverterContextEditor.NavigateXmlFile(14981))
				{
					scope = (LineScope)PaneManagerContextEditor.SaveLine(5572);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(14654))
				{
					scope = (LineScope)PaneManagerContextEditor.SaveLine(5576);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(2131))
				{
					scope = (LineScope)PaneManagerContextEditor.SaveLine(5580);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(14986))
				{
					scope = (LineScope)PaneManagerContextEditor.SaveLine(5584);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(14991))
				{
					scope = (LineScope)PaneManagerContextEditor.SaveLine(5588);
				}
				return scope;
			}
			set
			{
				string name = null;
				if ((uint)value <= (uint)PaneManagerContextEditor.SaveLine(5592))
				{
					name = IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString().Substring(PaneManagerContextEditor.SaveLine(5596), PaneManagerContextEditor.SaveLine(5600));
				}
				PublishBookmark[SelectionLoader.windowMap] = name != null ? new DriveLoader(name) : null;
			}
		}


		/// <summary>
		/// The setter stores the layout and mirrors it into currentKeywords through AddMethod; null
		/// removes the named entry.
		/// </summary>
		public LineLayout CleanAssistant
		{
			get
			{
				return idAvailable;
			}
			set
			{
				idAvailable = value;
				AddMethod(IconConverterContextEditor.NavigateXmlFile(14649), idAvailable);
			}
		}


		public LineLayout SelectMenu
		{
			get
			{
				return rootWindow;
			}
			set
			{
				rootWindow = value;
				AddMethod(IconConverterContextEditor.NavigateXmlFile(14654), rootWindow);
			}
		}


		/// <summary>
		/// Resolves references held in the dictionary through the container's reader. It runs only
		/// when a container is set and no context exists yet. The pathPosition entry is resolved
		/// first; with the flag set, each reference inside the resulting list is resolved too.
		/// ViewPane then builds the contexts, and the previousKeywords dictionary is resolved and
		/// passed to the reader's SaveEmulator.
		/// </summary>
		public void DetachForm(bool lineAvailable)
		{
			if (messageCollection == null)
			{
				return;
			}
			if (FindPartition != null)
			{
				return;
			}
			NodeTable node = activeMessage[SelectionLoader.pathPosition] as NodeTable;
			if (node != null)
			{
				var resolved = messageCollection.ChangeDomain.ViewVector.AddStub(node, messageCollection.ResolveImage, PaneManagerContextEditor.SaveLine(5604) != 0, "");
				activeMessage[SelectionLoader.pathPosition] = resolved;
			}
			SolutionList pathList = activeMessage[SelectionLoader.pathPosition] as SolutionList;
			if (pathList != null & lineAvailable)
			{
				for (int index = PaneManagerContextEditor.SaveLine(5608); index < pathList.OpenQueue; index += PaneManagerContextEditor.SaveLine(5616))
				{
					node = pathList[index] as NodeTable;
					if (node != null)
					{
						pathList[index] = messageCollection.ChangeDomain.ViewVector.AddStub(node, messageCollection.ResolveImage, PaneManagerContextEditor.SaveLine(5612) != 0, "");
					}
				}
			}
			ViewPane(PaneManagerContextEditor.SaveLine(5620));
			AddinHelper keywords = activeMessage[SelectionLoader.previousKeywords] as AddinHelper;
			if (keywords == null)
			{
				NodeTable keywordsNode = activeMessage[SelectionLoader.previousKeywords] as NodeTable;
				if (keywordsNode != null)
				{
					keywords = messageCollection.ChangeDomain.ViewVector.AddStub(keywordsNode, messageCollection.ResolveImage, PaneManagerContextEditor.SaveLine(5624) != 0, "") as AddinHelper;
					activeMessage[SelectionLoader.previousKeywords] = keywords;
				}
			}
			if (keywords != null)
			{
				messageCollection.ChangeDomain.ViewVector.SaveEmulator(keywords, PaneManagerContextEditor.SaveLine(5628) != 0, PaneManagerContextEditor.SaveLine(5632) != 0);
			}
		}


		/// <summary>
		/// Starts the walk with a fresh visited set on each call and returns whatever
		/// AssistantAttribute produces.
		/// </summary>
		public HashSet<AddinHelper> ResolveXmlFile(bool lineAvailable, bool managerInitialized)
		{
			HashSet<AddinHelper> visited = new HashSet<AddinHelper>();
			return AssistantAttribute.NavigateXmlFile(this, lineAvailable, managerInitialized, visited);
		}


		/// <summary>
		/// Merges a list of stream parts into one WindowType. Each part's SaveMenu is written,
		/// followed by a looked-up separator byte, so three parts give part, byte, part, byte,
		/// part, byte. Every list entry must be a WindowType, as the cast result is used without a
		/// check. The merged object replaces the list and carries the queryHandle entry.
		/// </summary>
		internal void CleanSolution()
		{
			SolutionList pathList = PublishBookmark[SelectionLoader.pathPosition] as SolutionList;
			if (pathList != null)
			{
				DirectoryContext stream = new DirectoryContext();
				for (int index = PaneManagerContextEditor.SaveLine(5636); index < pathList.OpenQueue; index += PaneManagerContextEditor.SaveLine(5644))
				{
					WindowType part = pathList[index] as WindowType;
					part.SaveMenu.WriteTo(stream);
					stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(5640));
				}
				WindowType merged = new WindowType();
				merged.RemoveImage = StubService.DisposeMethod((Stream)stream);
				merged[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				PublishBookmark[SelectionLoader.pathPosition] = merged;
			}
		}


		/// <summary>
		/// Has an effect only while currentName exists. The looked-up enum value selects
		/// categoryEnabled; any other value selects currentName.
		/// </summary>
		public void ShowProject(AssemblyInfo lineAvailable)
		{
			if (currentName != null)
			{
				rootUri = (int)lineAvailable == PaneManagerContextEditor.SaveLine(5648) ? categoryEnabled : currentName;
			}
		}


		/// <summary>
		/// Writes every object reachable from the dictionary and then empties this object down to a
		/// few entries. The container and its ExtractStub must be set. Positions are assigned in a
		/// first pass, each SelectIcon call returning the next position. JoinEmulator gets the
		/// final position minus a looked-up amount before any object is written.
		/// </summary>
		public void ClearWindow()
		{
			if (messageCollection == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(14996));
			}
			if (messageCollection.ExtractStub == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15123));
			}
			if (messageCollection.ExtractStub.EditConfig != null)
			{
				messageCollection.ExtractStub.EditConfig.EditConfig(messageCollection, PaneManagerContextEditor.SaveLine(5652) != 0);
			}
			Dictionary<StubSerializer, bool> objects = messageCollection.ChangeDomain.BuildBitmap.ReduceOptions(activeMessage);
			long position = messageCollection.ExtractStub.AttachNetwork;
			foreach (KeyValuePair<StubSerializer, bool> entry in objects)
			{
				position = entry.Key.SelectIcon(messageCollection.ExtractStub, position);
			}
			messageCollection.ExtractStub.JoinEmulator(position - PaneManagerContextEditor.SaveLine(5656));
			AspectStack stack = null;
			foreach (KeyValuePair<StubSerializer, bool> entry in objects)
			{
				stack = entry.Key as AspectStack;
				// AspectStacks holding the ViewTree.lastPropStore key keep their position but are
				// not written in this pass.
				if (stack != null && stack[ViewTree.lastPropStore] != null)
				{
					continue;
				}
				entry.Key.ExtractStub(messageCollection.ExtractStub, entry.Key.ClearResource);
			}
			messageCollection.ExtractStub.AttachNetwork = position;
			// The list, PackageStream and both contexts are dropped, so DetachRegistry,
			// ResolveNetwork and SaveEmulator need new views before they are called again.
			addressAvailable = null;
			lockMap = null;
			currentName = null;
			categoryEnabled = null;
			rootUri = null;
			// LoadCommand is called on the dictionary, then urlSet and previousKeywords are put
			// back and categoryHandle is reset. The EditView pass then prunes the nested values
			// dictionaries.
			AddinHelper keywords = activeMessage[SelectionLoader.previousKeywords] as AddinHelper;
			OptionsConverter urls = activeMessage[SelectionLoader.urlSet];
			activeMessage.LoadCommand();
			activeMessage[SelectionLoader.urlSet] = urls;
			activeMessage[SelectionLoader.previousKeywords] = keywords;
			activeMessage[SelectionLoader.categoryHandle] = SelectionLoader.containerInitialized;
			if (keywords != null)
			{
				Dictionary<WindowType, bool> visited = new Dictionary<WindowType, bool>();
				EditView(keywords, visited);
				visited.Clear();
			}
		}


		/// <summary>
		/// Writes only objects reachable from the WindowTypes in previousKeywords' values
		/// dictionary, using the same assign-then-write order as ClearWindow. The list is not
		/// deduplicated, so an object reachable from two windows is handled twice. Afterward every
		/// written WindowType has its RemoveImage cleared.
		/// </summary>
		public void UncheckAction()
		{
			if (messageCollection == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15293));
			}
			if (messageCollection.ExtractStub == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15429));
			}
			List<StubSerializer> objects = new List<StubSerializer>();
			AddinHelper keywords = activeMessage[SelectionLoader.previousKeywords] as AddinHelper;
			if (keywords != null)
			{
				AddinHelper values = keywords[SelectionLoader.valuesCollection] as AddinHelper;
				if (values != null)
				{
					string[] allKeys = values.PublishProcess;
					string[] keys = allKeys;
					for (int index = PaneManagerContextEditor.SaveLine(5660); index < keys.Length; index += PaneManagerContextEditor.SaveLine(5664))
					{
						string key = keys[index];
						WindowType window = values[key] as WindowType;
						if (window != null)
						{
							Dictionary<StubSerializer, bool> found = messageCollection.ChangeDomain.BuildBitmap.ReduceOptions(window);
							foreach (KeyValuePair<StubSerializer, bool> entry in found)
							{
								objects.Add(entry.Key);
							}
						}
					}
				}
			}
			long position = messageCollection.ExtractStub.AttachNetwork;
			for (int index = PaneManagerContextEditor.SaveLine(5668); index < objects.Count; index += PaneManagerContextEditor.SaveLine(5672))
			{
				position = objects[index].SelectIcon(messageCollection.ExtractStub, position);
			}
			messageCollection.ExtractStub.JoinEmulator(position - PaneManagerContextEditor.SaveLine(5676));
			for (int index = PaneManagerContextEditor.SaveLine(5680); index < objects.Count; index += PaneManagerContextEditor.SaveLine(5684))
			{
				objects[index].ExtractStub(messageCollection.ExtractStub, objects[index].ClearResource);
			}
			messageCollection.ExtractStub.AttachNetwork = position;
			for (int index = PaneManagerContextEditor.SaveLine(5688); index < objects.Count; index += PaneManagerContextEditor.SaveLine(5692))
			{
				WindowType window = objects[index] as WindowType;
				if (window != null)
				{
					window.RemoveImage = null;
				}
			}
		}


		/// <summary>
		/// Writes only the WindowType entries of pathPosition that hold a queryHandle key, through
		/// NavigateAssembly and FormatTeltanex, and then clears their RemoveImage. A single
		/// WindowType is wrapped in a temporary list that is not stored back. With no entry,
		/// nothing is written, but JoinEmulator and AttachNetwork are still set from the unchanged
		/// position.
		/// </summary>
		public void GenerateBuilder()
		{
			if (messageCollection == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15293));
			}
			if (messageCollection.ExtractStub == null)
			{
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(15429));
			}
			long position = messageCollection.ExtractStub.AttachNetwork;
			SolutionList pathList = activeMessage[SelectionLoader.pathPosition] as SolutionList;
			if (pathList == null)
			{
				pathList = new SolutionList();
				WindowType single = activeMessage[SelectionLoader.pathPosition] as WindowType;
				if (single != null)
				{
					pathList.ExtractOutline(single);
				}
			}
			for (int index = PaneManagerContextEditor.SaveLine(5696); index < pathList.OpenQueue; index += PaneManagerContextEditor.SaveLine(5704))
			{
				WindowType window = pathList[index] as WindowType;
				if (window == null ? PaneManagerContextEditor.SaveLine(5700) != 0 : window[SelectionLoader.queryHandle] != null)
				{
					position = window.NavigateAssembly(messageCollection.ExtractStub, position);
				}
			}
			messageCollection.ExtractStub.JoinEmulator(position - PaneManagerContextEditor.SaveLine(5708));
			for (int index = PaneManagerContextEditor.SaveLine(5712); index < pathList.OpenQueue; index += PaneManagerContextEditor.SaveLine(5720))
			{
				WindowType window = pathList[index] as WindowType;
				if (window == null ? PaneManagerContextEditor.SaveLine(5716) != 0 : window[SelectionLoader.queryHandle] != null)
				{
					window.FormatTeltanex(messageCollection.ExtractStub, window.SaveComponent);
					window.RemoveImage = null;
				}
			}
			messageCollection.ExtractStub.AttachNetwork = position;
		}


		/// <summary>
		/// ReduceOptions and NavigateActivity both pass this object to OutlineSite's point
		/// conversion; PublishNode and RegisterProcess each use one of them.
		/// </summary>
		public ActionList ReduceOptions(ActionList lineAvailable)
		{
			return OutlineSite.NavigateXmlFile(lineAvailable, this);
		}


		public ActionList NavigateActivity(ActionList lineAvailable)
		{
			return OutlineSite.OrderPartition(lineAvailable, this);
		}


		/// <summary>
		/// Returns null for null. Otherwise it converts two opposite corners, (x, y) and (x +
		/// ToggleDatabase, y + EditConfig), and orders them with Min and Max. Converted corners
		/// (30, 50) and (10, 20) give the box (10, 20, 30, 50).
		/// </summary>
		public ResourceTree PublishNode(NetworkScope lineAvailable)
		{
			if (lineAvailable == null)
			{
				return null;
			}
			else
			{
				ActionList first = ReduceOptions(new ActionList(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive));
				ActionList second = ReduceOptions(new ActionList(lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase, lineAvailable.AttachDrive + lineAvailable.EditConfig));
				ResourceTree box = new ResourceTree(Math.Min(first.SaveLine, second.SaveLine), Math.Min(first.RebuildAddin, second.RebuildAddin), Math.Max(first.SaveLine, second.SaveLine), Math.Max(first.RebuildAddin, second.RebuildAddin));
				return box;
			}
		}


		/// <summary>
		/// Converts the box's two corner points and returns the smaller coordinates with the
		/// absolute differences as sizes. Corners (30, 50) and (10, 20) give (10, 20, 20, 30).
		/// There is no null check, so the argument must be non-null.
		/// </summary>
		public NetworkScope RegisterProcess(ResourceTree lineAvailable)
		{
			ActionList first = NavigateActivity(lineAvailable.ReplaceComponent);
			ActionList second = NavigateActivity(lineAvailable.EditConfig);
			NetworkScope area = new NetworkScope(Math.Min(first.SaveLine, second.SaveLine), Math.Min(first.RebuildAddin, second.RebuildAddin), Math.Abs(second.SaveLine - first.SaveLine), Math.Abs(second.RebuildAddin - first.RebuildAddin));
			return area;
		}
	}
}
