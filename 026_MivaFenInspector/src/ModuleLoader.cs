using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	public partial class SelectionQueue : AddinTree
	{
		private Control childContainer;

		private AddinHelper keywordsLength;

		private PaneInvoker generatorSet;

		private BuilderService categoryEnabled;

		private ProcessType nextVariable;

		/// <summary>
		/// Setter rejects null, then moves the new pane's bookmark into the SolutionList stored
		/// under currentGenerator in keywordsLength. The list is fetched and QuoteWindow is called
		/// with the old bookmark before generatorSet is overwritten, because afterwards the old
		/// bookmark can no longer be reached. The new bookmark is added at index 0 and given a
		/// urlSet entry pointing back to keywordsLength.
		/// </summary>
		public PaneInvoker NavigateActivity
		{
			get
			{
				return generatorSet;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ReduceActivity");
				}
				SolutionList solutionList = keywordsLength[SelectionLoader.currentGenerator] as SolutionList;
				solutionList.QuoteWindow(generatorSet.PublishBookmark);
				generatorSet = value;
				solutionList.AddAspect(0, generatorSet.PublishBookmark);
				generatorSet.PublishBookmark[SelectionLoader.urlSet] = keywordsLength;
			}
		}

		/// <summary>
		/// An empty or unknown stored name reads back as managerInitialized.
		/// </summary>
		public ServerEditor IncreaseDockingPane
		{
			get
			{
				// Both switches use the same eight name/value pairs, so for example activeMessage
				// is written as "XmlFormat" and "XmlFormat" is read back as activeMessage.
				ServerEditor result = ServerEditor.managerInitialized;
				string text = ChangeDomain.BuildBitmap.CleanPackage("TabFormat", "");
				switch (text)
				{
				case "WriteFormat":
					result = ServerEditor.managerInitialized;
					break;
				case "XmlFormat":
					result = ServerEditor.activeMessage;
					break;
				case "PdfFormat":
					result = ServerEditor.lastPropStore;
					break;
				case "PortableFormat":
					result = ServerEditor.childVariable;
					break;
				case "WordFormat":
					result = ServerEditor.messageCollection;
					break;
				case "ReportFormat":
					result = ServerEditor.activeManager;
					break;
				case "SchedulerFormat":
					result = ServerEditor.addressAvailable;
					break;
				case "OutlineFormat":
					result = ServerEditor.lockMap;
					break;
				}
				return result;
			}
			set
			{
				// lineAvailable has no stored name and is rejected. Any other value that is not
				// listed below is stored as "WordFormat".
				if (value == ServerEditor.lineAvailable)
				{
					throw new ArgumentOutOfRangeException("NavigateObject","The InsertFileFormat.GenericService value cannot be used for the InsertPropertyXmlFile.PublishProcess property.");
				}
				string file = "WordFormat";
				ServerEditor value2 = value;
				ServerEditor serverEditor = value2;
				switch (serverEditor)
				{
				case ServerEditor.managerInitialized:
					file = "WriteFormat";
					break;
				case ServerEditor.activeMessage:
					file = "XmlFormat";
					break;
				case ServerEditor.lastPropStore:
					file = "PdfFormat";
					break;
				case ServerEditor.childVariable:
					file = "PortableFormat";
					break;
				case ServerEditor.messageCollection:
					file = "WordFormat";
					break;
				case ServerEditor.activeManager:
					file = "ReportFormat";
					break;
				case ServerEditor.addressAvailable:
					file = "SchedulerFormat";
					break;
				case ServerEditor.lockMap:
					file = "OutlineFormat";
					break;
				}
				// The chosen name is wrapped in a DriveLoader and stored under containerMap in the
				// shared ChangeDomain.BuildBitmap dictionary.
				ChangeDomain.BuildBitmap[SelectionLoader.containerMap] = new DriveLoader(file);
			}
		}

		/// <summary>
		/// Setter does nothing when the new value equals the current one. A non-null service is
		/// mirrored into the propStoreLength dictionary of ChangeDomain.BuildBitmap, which is
		/// created if absent. Setting null clears only the filterHandle and managerInstance entries
		/// and leaves the containers in place.
		/// </summary>
		public BuilderService CheckAddin
		{
			get
			{
				return categoryEnabled;
			}
			set
			{
				if (categoryEnabled != value)
				{
					categoryEnabled = value;
					if (categoryEnabled != null)
					{
						AddinHelper context = ChangeDomain.BuildBitmap[SelectionLoader.propStoreLength] as AddinHelper;
						if (context == null)
						{
							context = new AddinHelper();
							ChangeDomain.BuildBitmap[SelectionLoader.propStoreLength] = context;
						}
						AddinHelper context2 = context[SelectionLoader.userData] as AddinHelper;
						if (context2 == null)
						{
							// With no existing userData dictionary, the service's own SaveLine
							// dictionary is stored, so later edits to the service show up there
							// directly. Otherwise only the two entries are copied into the
							// existing dictionary.
							context[SelectionLoader.userData] = categoryEnabled.SaveLine;
						}
						else
						{
							context2[SelectionLoader.filterHandle] = categoryEnabled.SaveLine[SelectionLoader.filterHandle];
							context2[SelectionLoader.managerInstance] = categoryEnabled.SaveLine[SelectionLoader.managerInstance];
						}
					}
					else
					{
						AddinHelper context3 = ChangeDomain.BuildBitmap[SelectionLoader.propStoreLength] as AddinHelper;
						if (context3 != null)
						{
							AddinHelper context4 = context3[SelectionLoader.userData] as AddinHelper;
							if (context4 != null)
							{
								context4[SelectionLoader.filterHandle] = null;
								context4[SelectionLoader.managerInstance] = null;
							}
						}
					}
				}
			}
		}

		public ProcessType PublishNode
		{
			get
			{
				return nextVariable;
			}
		}

		/// <summary>
		/// This property and the next three only forward to the matching members of childContainer.
		/// </summary>
		public DeviceSettings ExtractSelection
		{
			get
			{
				return childContainer.ToggleDatabase;
			}
			set
			{
				childContainer.ToggleDatabase = value;
			}
		}

		public QueueManager RegisterProcess
		{
			get
			{
				return childContainer.EditConfig;
			}
			set
			{
				childContainer.EditConfig = value;
			}
		}

		public ImageContext DisableToolbar
		{
			get
			{
				return childContainer.RemoveProcess;
			}
			set
			{
				childContainer.RemoveProcess = value;
			}
		}

		public FormEditor ShowServer
		{
			get
			{
				return childContainer.DisposeMethod;
			}
			set
			{
				childContainer.DisposeMethod = value;
			}
		}

		public ViewType EditStream
		{
			get
			{
				return childContainer.ExitAssistant.AttachNetwork;
			}
		}

		public SelectionQueue()
		{
			managerInitialized = new DialogProvider();
			ResolveNetwork(managerInitialized);
		}

		public SelectionQueue(string fileName)
		{
			// The file is opened read-only with FileShare.Read and closed when the using block
			// ends, so DialogProvider and ResolveNetwork must read what they need from it inside
			// this constructor.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				managerInitialized = new DialogProvider(fileStream, null, null);
				ResolveNetwork(managerInitialized);
				fileStream.Close();
			}
		}

		public SelectionQueue(string fileName, string tempPath)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				managerInitialized = new DialogProvider(fileStream, tempPath, null);
				ResolveNetwork(managerInitialized);
				fileStream.Close();
			}
		}

		public SelectionQueue(Stream stream)
			: this(stream, null)
		{
		}

		/// <summary>
		/// Unlike the file-name constructors, this one does not close or dispose the caller's
		/// stream.
		/// </summary>
		public SelectionQueue(Stream stream, string tempPath)
		{
			managerInitialized = new DialogProvider(stream, tempPath, null);
			ResolveNetwork(managerInitialized);
		}

		internal SelectionQueue(DialogProvider provider)
		{
			// ResolveNetwork assigns managerInitialized itself, so the given provider becomes the
			// backing provider.
			ResolveNetwork(provider);
		}

		/// <summary>
		/// Sets up a provider in a fixed order. It stores the provider and runs the base setup,
		/// then fills activeMessage with 16 random bytes and copies them into lastPropStore, so
		/// both arrays start out equal. Next it installs a default BuilderService (ReplaceComponent
		/// 2, AttachDrive lockMap), writes two BuildBitmap entries, and builds the pane state.
		/// ViewVector is cleared only at the end, because GenerateBuilder's existing-document
		/// branch reads ViewVector.FreeActivator.
		/// </summary>
		protected override void ResolveNetwork(DialogProvider form)
		{
			managerInitialized = form;
			base.ResolveNetwork(form);
			Random random = new Random();
			activeMessage = new byte[16];
			random.NextBytes(activeMessage);
			lastPropStore = new byte[16];
			Buffer.BlockCopy(activeMessage, 0, lastPropStore, 0, 16);
			CheckAddin = new BuilderService
			{
				ReplaceComponent = 2,
				AttachDrive = ServerEditor.lockMap
			};
			form.BuildBitmap[SelectionLoader.colorInstance] = SelectionLoader.valuesList;
			form.BuildBitmap[SelectionLoader.pathToken] = null;
			GenerateBuilder();
			ReduceOptions();
			managerInitialized.ViewVector = null;
		}

		/// <summary>
		/// Looks up the windowHandle dictionary, creating and tagging it if absent. A
		/// "DevelopmentSettings" count of 0, including a missing entry, builds a fresh pane: a
		/// SolutionList under currentGenerator and a category holding timer values 1.0 and 1.8, an
		/// empty previousKeywords dictionary and a urlSet back-reference to the parent dictionary.
		/// Any other count wraps the provider's first existing FreeActivator entry instead.
		/// </summary>
		private void GenerateBuilder()
		{
			AddinHelper addinHelper = managerInitialized.BuildBitmap[SelectionLoader.windowHandle] as AddinHelper;
			if (addinHelper == null)
			{
				addinHelper = new AspectStack();
				addinHelper[SelectionLoader.categoryHandle] = SelectionLoader.windowHandle;
				managerInitialized.BuildBitmap[SelectionLoader.windowHandle] = addinHelper;
			}
			int num = addinHelper.AttachConnection("DevelopmentSettings",0);
			if (num == 0)
			{
				addinHelper[SelectionLoader.generatorPosition] = new Component(1);
				SolutionList solutionList = new SolutionList();
				addinHelper[SelectionLoader.currentGenerator] = solutionList;
				AspectStack category = new AspectStack
				{
					[SelectionLoader.categoryHandle] = SelectionLoader.containerInitialized,
					[SelectionLoader.timer] = new SolutionList(new double[] { 1.0, 1.8 })
				};
				category[SelectionLoader.previousKeywords] = new AddinHelper();
				category[SelectionLoader.urlSet] = addinHelper;
				solutionList.ExtractOutline(category);
				generatorSet = new PaneInvoker(category, 0, false, false);
			}
			else
			{
				generatorSet = new PaneInvoker(managerInitialized.ViewVector.FreeActivator[0], 0, false, false);
			}
			// Both branches set keywordsLength from the bookmark's urlSet back-reference.
			// NavigateActivity later uses it to find the SolutionList.
			keywordsLength = (generatorSet.PublishBookmark[SelectionLoader.urlSet] as AddinHelper);
		}

		/// <summary>
		/// ViewVector runs before AttachCommand so that page and name data are refreshed before the
		/// provider writes. The two 16-byte arrays and one number drawn from the provider's Random
		/// go with the stream.
		/// </summary>
		public override void LoadReference(Stream stream, QueueDictionary storage, bool forceLoad)
		{
			Random random = managerInitialized.ClearResource();
			ViewVector();
			managerInitialized.AttachCommand(stream, activeMessage, lastPropStore, storage, forceLoad, random.Next());
		}

		/// <summary>
		/// When ExitAssistant is present, ReplaceTextFile is called with a page count of 1 passed
		/// by ref. Name rebuilding only happens when nextVariable holds more than one entry.
		/// </summary>
		protected override void ViewVector()
		{
			if (childContainer.ExitAssistant != null)
			{
				int numPages = 1;
				childContainer.ExitAssistant.ReplaceTextFile(ref numPages);
			}
			if (nextVariable != null && nextVariable.Count > 1)
			{
				AddinHelper addinHelper = ChangeDomain.BuildBitmap[SelectionLoader.generatorCount] as AddinHelper;
				if (addinHelper == null)
				{
					addinHelper = new AddinHelper();
					ChangeDomain.BuildBitmap[SelectionLoader.generatorCount] = addinHelper;
				}
				AddinHelper addinHelper2 = addinHelper[SelectionLoader.lastMessage] as AddinHelper;
				if (addinHelper2 == null)
				{
					addinHelper2 = new AspectStack();
					addinHelper[SelectionLoader.lastMessage] = addinHelper2;
				}
				// NavigateXmlFile is walked in pairs: an even slot i gets entry i/2's new name,
				// and slot i+1 is compared with the active item. For example, OpenQueue 4 visits i
				// = 0 and 2, which are entries 0 and 1.
				for (int i = 0; i < nextVariable.NavigateXmlFile.OpenQueue; i += 2)
				{
					string text = "";
					if (nextVariable[i / 2].ReduceDialog != null)
					{
						// The prefix appears only when ReduceDialog is set. For example,
						// ToggleDatabase 2 with EditConfig "Sheet1" gives "SCREEN 2 Sheet1".
						text = "SCREEN " + nextVariable[i / 2].ReduceDialog.ToggleDatabase.ToString() + " ";
					}
					string text2 = text + nextVariable[i / 2].EditConfig;
					BuilderResolver builderResolver = new BuilderResolver(text2);
					nextVariable[i / 2].AttachDrive = builderResolver;
					nextVariable.NavigateXmlFile[i] = builderResolver;
					// The object casts force a reference comparison. Only the pair whose second
					// slot is the same instance as the current EditConfig's SaveLine has its name
					// stored under outputLength.
					if (childContainer != null && childContainer.EditConfig != null && (object)nextVariable.NavigateXmlFile[i + 1] == (object)childContainer.EditConfig.ReplaceComponent.SaveLine)
					{
						childContainer.AttachDrive[SelectionLoader.outputLength] = builderResolver;
					}
				}
				nextVariable.ReplaceComponent();
				// The rebuilt list is stored under generatorCount inside the lastMessage
				// dictionary, which is itself kept under generatorCount in BuildBitmap. Both
				// dictionaries are created on first use.
				addinHelper2[SelectionLoader.generatorCount] = nextVariable.NavigateXmlFile;
			}
		}
	}

	/// <summary>
	/// Typed view over one AddinHelper dictionary. Each getter reads a named entry with a default,
	/// and each setter wraps the value in a resolver object under a SelectionLoader key.
	/// </summary>
	public class BitmapManager
	{
		private static string[] lineAvailable;

		private AddinHelper managerInitialized;

		public PaneStream RebuildAddin
		{
			get
			{
				// Without a "ServiceFormat" entry the getter returns lineAvailable. Otherwise it
				// returns the name's position in the static table, so "PdfFormat" gives 1, and a
				// name not in the table gives IndexOf's -1, cast as is.
				PaneStream result = PaneStream.lineAvailable;
				string text = managerInitialized.CleanPackage("ServiceFormat", null);
				if (text != null)
				{
					int num = Array.IndexOf(lineAvailable, text);
					result = (PaneStream)num;
				}
				return result;
			}
			set
			{
				// Negative values are rejected here. Values of 8 or more fail on the eight-entry
				// table index.
				if ((int)value < 0)
				{
					throw new ArgumentOutOfRangeException("Target", "The value is out of range, and therefore cannot be converted to MivaFen.Inspector.PaneStream.");
				}
				string text = BitmapManager.lineAvailable[(int)value];
				managerInitialized[SelectionLoader.messageID] = SelectionLoader.CheckClient(text);
			}
		}

		public string ReplaceComponent
		{
			get
			{
				return managerInitialized.CleanPackage("XmlFormat",null);
			}
			set
			{
				// Null and empty strings are both rejected before anything is stored.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("TitleOption", "The value cannot be NULL or blank.");
				}
				managerInitialized[SelectionLoader.parentSyncObject] = new BuilderResolver(value);
			}
		}

		public int AttachDrive
		{
			get
			{
				return managerInitialized.AttachConnection("PageFormat",0);
			}
			set
			{
				managerInitialized[SelectionLoader.previousPath] = new Component(value);
			}
		}

		public bool ToggleDatabase
		{
			get
			{
				// Reads default to false when no entry is stored. The same holds for EditConfig.
				return managerInitialized.SaveMemory("ReadFormat", false);
			}
			set
			{
				managerInitialized[SelectionLoader.parentVariable] = new StubResolver(value);
			}
		}

		public bool EditConfig
		{
			get
			{
				return managerInitialized.SaveMemory("HoldFormat", false);
			}
			set
			{
				managerInitialized[SelectionLoader.addressCount] = new StubResolver(value);
			}
		}

		static BitmapManager()
		{
			// Each name's position in this array is the matching PaneStream value used by
			// RebuildAddin.
			string[] array = new string[8]
			{
				"ReportFormat",
				"PdfFormat",
				"XmlFormat",
				"ServiceFormat",
				"TargetFormat",
				"VerboseFormat",
				"DisplayFormat",
				"SchedulerFormat"
			};
			BitmapManager.lineAvailable = array;
		}

		/// <summary>
		/// A new dictionary is tagged with windowCache under categoryHandle. The internal
		/// constructor wraps an existing dictionary without tagging it.
		/// </summary>
		public BitmapManager()
		{
			managerInitialized = new AddinHelper();
			managerInitialized[SelectionLoader.categoryHandle] = SelectionLoader.windowCache;
		}

		internal BitmapManager(AddinHelper layers)
		{
			managerInitialized = layers;
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so owners that store it see later property
		/// changes.
		/// </summary>
		internal AddinHelper SaveLine
		{
			get
			{
				return managerInitialized;
			}
		}
	}

	/// <summary>
	/// Keeps a name-to-BitmapManager map together with an AddinHelper dictionary that holds each
	/// manager's SaveLine under the same key.
	/// </summary>
	public class FormEditor
	{
		private AddinHelper lineAvailable;

		private Dictionary<string, BitmapManager> managerInitialized;

		[IndexerName("RebuildAddin")]
		public BitmapManager this[string name]
		{
			get
			{
				if (name == null || name.Length == 0)
				{
					throw new ArgumentNullException("propertyName", "The propertyName value must be specified.");
				}
				// Keys are "_" followed by VectorAttribute.AttachDrive(name). A missing key
				// returns null rather than throwing.
				name = "_" + VectorAttribute.AttachDrive(name);
				if (managerInitialized.ContainsKey(name))
				{
					return managerInitialized[name];
				}
				return null;
			}
			set
			{
				if (name == null || name.Length == 0)
				{
					throw new ArgumentNullException("propertyName", "The propertyName value must be specified.");
				}
				// "Target" is checked before the key is transformed, so only that exact raw name
				// is refused.
				if (name == "Target")
				{
					throw new ArgumentException("propertyName", "Error");
				}
				name = "_" + VectorAttribute.AttachDrive(name);
				if (value != null)
				{
					// A non-null value shares its dictionary with lineAvailable. Null removes the
					// entry from the map, if present, and passes the key to QuoteWindow on the
					// dictionary.
					lineAvailable[name] = value.SaveLine;
					managerInitialized[name] = value;
					return;
				}
				if (managerInitialized.ContainsKey(name))
				{
					bool arg = managerInitialized.Remove(name);
				}
				lineAvailable.QuoteWindow(name);
			}
		}

		public string[] ReplaceComponent
		{
			get
			{
				string[] array = new string[managerInitialized.Count];
				managerInitialized.Keys.CopyTo(array, 0);
				for (int i = 0; i < array.Length; i++)
				{
					// Strips the leading "_" and reverses the key with
					// VectorAttribute.ToggleDatabase. The order follows the map's enumeration.
					array[i] = VectorAttribute.ToggleDatabase(array[i].Substring(1));
				}
				return array;
			}
		}

		public FormEditor()
		{
			lineAvailable = new AddinHelper();
			lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.lineCollection;
			managerInitialized = new Dictionary<string, BitmapManager>();
		}

		internal FormEditor(AddinHelper sections)
		{
			lineAvailable = sections;
			managerInitialized = new Dictionary<string, BitmapManager>();
			string[] publishProcess = sections.PublishProcess;
			string[] array = publishProcess;
			// Only entries whose value is an AddinHelper become managers, keyed by their stored
			// name unchanged. Other entries are skipped.
			foreach (string text in array)
			{
				AddinHelper addinHelper = sections[text] as AddinHelper;
				if (addinHelper != null)
				{
					BitmapManager value = new BitmapManager(addinHelper);
					managerInitialized[text] = value;
				}
			}
		}

		internal AddinHelper SaveLine
		{
			get
			{
				return lineAvailable;
			}
		}
	}

	internal class PluginProvider : IconToken
	{
		private Dictionary<int, TeltanexManager> categoryCollection;

		private ActionEventArgs generatorID;

		private double[] lastOptions;

		private AssistantDesigner[] categorySet;

		internal ActionEventArgs AttachOptions
		{
			get
			{
				return generatorID;
			}
			set
			{
				generatorID = value;
			}
		}

		internal double[] CloseControl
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

		internal override AssistantDesigner[] SaveComponent
		{
			get
			{
				return categorySet;
			}
		}

		internal PluginProvider()
		{
			managerEnabled = DialogScope.childVariable;
			generatorID = new ActionEventArgs();
			// Defaults are the pair 9.99 and 10.0 and a one-slot AssistantDesigner array.
			lastOptions = new double[2]
			{
				9.99,
				10.0
			};
			categoryCollection = new Dictionary<int, TeltanexManager>();
			categorySet = new AssistantDesigner[1];
		}

		/// <summary>
		/// Returns null when no manager is recorded for the position.
		/// </summary>
		internal TeltanexManager UncheckGroup(int addKeywordPos)
		{
			TeltanexManager result = null;
			if (categoryCollection.ContainsKey(addKeywordPos))
			{
				result = categoryCollection[addKeywordPos];
			}
			return result;
		}

		internal override int SelectMenu(int form)
		{
			// Maps 7 to 3 and returns every other value unchanged.
			if (form == 7)
			{
				form = 3;
			}
			return form;
		}

		protected override QueueSite CleanAssistant(int system, double line, BuilderSerializer value)
		{
			return null;
		}

		/// <summary>
		/// Returns 14 whatever string is passed.
		/// </summary>
		internal override int DetachForm(string history)
		{
			int result = 14;
			return result;
		}

		/// <summary>
		/// For each non-null name in pathCount, looks up "_" plus the name. A WindowType match
		/// records its SaveMenu under the same position i, replacing any earlier entry for that
		/// position.
		/// </summary>
		internal void ViewResource(AddinHelper generalCache)
		{
			for (int i = 0; i < pathCount.Length; i++)
			{
				if (pathCount[i] != null)
				{
					WindowType windowType = generalCache["_" + pathCount[i]] as WindowType;
					if (windowType != null)
					{
						categoryCollection[i] = windowType.SaveMenu;
					}
				}
			}
		}
	}

}
