/*
 * Holds one image as a keyed property store (lastPropStore), plus typed helper objects whose
 * setters mirror their data into that store. Constructors either build the store from a Bitmap via
 * TeltanexScope.NavigateXmlFile or leave it to a subclass. SelectProcess sniffs a stream with each
 * subclass's detector in turn and builds the first match. Getters read sizes and flags back from
 * the store with fallbacks, and JoinEmulator rewrites the stored image buffer and records a loader
 * in the queryHandle list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace MivaFen.Inspector
{
	public class PluginToken
	{
		/// <summary>
		/// Shared property store keyed by SelectionLoader fields; subclasses reach it through
		/// ProcessMenu, and several setters below write into it.
		/// </summary>
		private WindowType lastPropStore;
		private AssistantTable childVariable;
		protected SolutionOptions messageCollection;
		private ConnectionScope activeManager;
		private WindowEditor addressAvailable;
		private RegistryInvoker lockMap;
		private OutlineSet rootUri;
		private StreamService currentName;

		/// <summary>
		/// Used by subclasses, which fill the store themselves; this seeds the messageID key before
		/// they replace or extend it.
		/// </summary>
		internal PluginToken()
		{
			lastPropStore = new WindowType();
			lastPropStore[SelectionLoader.messageID] = SelectionLoader.fontMap;
			childVariable = (AssistantTable)PaneManagerContextEditor.SaveLine(1391882);
		}
		public PluginToken(string lineAvailable) : this(lineAvailable, PaneManagerContextEditor.SaveLine(1391886))
		{
		}
		public PluginToken(string lineAvailable, int managerInitialized)
		{
			// The Bitmap is needed only for conversion and is disposed once TeltanexScope has
			// converted it.
			global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(lineAvailable);
			lastPropStore = TeltanexScope.NavigateXmlFile(bitmap, managerInitialized);
			bitmap.Dispose();
			childVariable = (AssistantTable)PaneManagerContextEditor.SaveLine(1391890);
		}
		public PluginToken(global::System.IO.Stream lineAvailable) : this(lineAvailable, PaneManagerContextEditor.SaveLine(1391894))
		{
		}
		public PluginToken(global::System.IO.Stream lineAvailable, int managerInitialized)
		{
			global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(lineAvailable);
			lastPropStore = TeltanexScope.NavigateXmlFile(bitmap, managerInitialized);
			bitmap.Dispose();
			childVariable = (AssistantTable)PaneManagerContextEditor.SaveLine(1391898);
		}
		public PluginToken(global::System.Drawing.Bitmap lineAvailable) : this(lineAvailable, PaneManagerContextEditor.SaveLine(1391902))
		{
		}
		public PluginToken(global::System.Drawing.Bitmap lineAvailable, int managerInitialized)
		{
			lastPropStore = TeltanexScope.NavigateXmlFile(lineAvailable, managerInitialized);
			childVariable = (AssistantTable)PaneManagerContextEditor.SaveLine(1391906);
		}

		internal WindowType ProcessMenu
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		public AssistantTable SelectMenuItem
		{
			get
			{
				return childVariable;
			}
			internal set
			{
				childVariable = value;
			}
		}

		public int DisableAssistant
		{
			get
			{
				AssistantTable assistantTable = childVariable;
				// The unsigned cast turns a two-sided test into one: a value below the lower bound
				// wraps to a huge uint and fails. This branch therefore holds only when
				// childVariable lies between the bound and the bound plus the width. Values in
				// neither range fall back to AttachNetwork.
				if ((uint)((int)assistantTable - PaneManagerContextEditor.SaveLine(1391786)) <= (uint)PaneManagerContextEditor.SaveLine(1391790))
				{
					return AttachNetwork;
				}
				if ((uint)((int)assistantTable - PaneManagerContextEditor.SaveLine(1391794)) <= (uint)PaneManagerContextEditor.SaveLine(1391798))
				{
					return ReduceDialog;
				}
				return AttachNetwork;
			}
		}

		public int AddAssembly
		{
			get
			{
				AssistantTable assistantTable = childVariable;
				// Mirrors DisableAssistant with the two results swapped, and falls back to
				// ReduceDialog.
				if ((uint)((int)assistantTable - PaneManagerContextEditor.SaveLine(1391802)) <= (uint)PaneManagerContextEditor.SaveLine(1391806))
				{
					return ReduceDialog;
				}
				if ((uint)((int)assistantTable - PaneManagerContextEditor.SaveLine(1391810)) <= (uint)PaneManagerContextEditor.SaveLine(1391814))
				{
					return AttachNetwork;
				}
				return ReduceDialog;
			}
		}

		public AddinHelper CopyMethod
		{
			get
			{
				return lastPropStore;
			}
		}

		/// <summary>
		/// The base setters ignore the value; subclasses override them to validate it and store it
		/// under lockList or handlerDisposed.
		/// </summary>
		public virtual int AttachNetwork
		{
			get
			{
				return lastPropStore.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(1391818));
			}
			set
			{
			}
		}
		public virtual int ReduceDialog
		{
			get
			{
				return lastPropStore.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(1391822));
			}
			set
			{
			}
		}

		public bool DisposeGroup
		{
			get
			{
				return lastPropStore.SaveMemory(IconConverterContextEditor.NavigateXmlFile(25754), PaneManagerContextEditor.SaveLine(1391826) != 0);
			}
			set
			{
				lastPropStore[SelectionLoader.wrapperCount] = new StubResolver(value);
			}
		}

		public SolutionOptions SaveAspect
		{
			get
			{
				return messageCollection;
			}
			// Keeps firstMessage in step with the options object: a non-null value publishes its
			// CloneMenuItem, and null clears the key.
			set
			{
				messageCollection = value;
				if (messageCollection != null)
				{
					ProcessMenu[SelectionLoader.firstMessage] = messageCollection.CloneMenuItem;
				}
				else
				{
					ProcessMenu[SelectionLoader.firstMessage] = null;
				}
			}
		}

		public int OrderComponent
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(96002), PaneManagerContextEditor.SaveLine(1391830));
			}
			set
			{
				// Four fixed values give one result, and any other value is tested against a
				// fifth; a failing value throws before pathInstance is written.
				bool outOfRange;
				if (value == PaneManagerContextEditor.SaveLine(1391834) || value == PaneManagerContextEditor.SaveLine(1391838) || value == PaneManagerContextEditor.SaveLine(1391842) || value == PaneManagerContextEditor.SaveLine(1391846))
				{
					outOfRange = PaneManagerContextEditor.SaveLine(1391858) != 0;
				}
				else
				{
					outOfRange = (value == PaneManagerContextEditor.SaveLine(1391850) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391854);
				}
				if (outOfRange)
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(96037), IconConverterContextEditor.NavigateXmlFile(96070));
				}
				ProcessMenu[SelectionLoader.pathInstance] = new Component(value);
			}
		}

		public ConnectionScope ExitToolbar
		{
			get
			{
				return activeManager;
			}
			set
			{
				// Both slots are cleared first, so switching scopes never leaves the previous
				// scope's data behind. At most one is then refilled: childOptions for a
				// VectorLayout, keywordsID otherwise.
				lastPropStore[SelectionLoader.keywordsID] = null;
				lastPropStore[SelectionLoader.childOptions] = null;
				activeManager = value;
				if (activeManager != null)
				{
					OptionsConverter windowType = activeManager.RebuildAddin();
					if (windowType != null)
					{
						if (activeManager is VectorLayout)
						{
							lastPropStore[SelectionLoader.childOptions] = windowType;
						}
						else
						{
							// For a WindowType result, the scope's own object is changed in place:
							// sessionPosition is set and firstMessage is cleared.
							WindowType windowType2 = windowType as WindowType;
							if (windowType2 != null)
							{
								windowType2[SelectionLoader.sessionPosition] = new StubResolver(PaneManagerContextEditor.SaveLine(1391862) != 0);
								windowType2[SelectionLoader.firstMessage] = null;
							}
							lastPropStore[SelectionLoader.keywordsID] = windowType;
						}
					}
				}
			}
		}

		public WindowEditor EditBuilder
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
				if (addressAvailable == null)
				{
					lastPropStore[SelectionLoader.addressList] = null;
				}
				else
				{
					// Stores the editor's live SolutionList, so later adds and removes on the
					// WindowEditor show up without reassigning.
					lastPropStore[SelectionLoader.addressList] = addressAvailable.NavigateXmlFile;
				}
			}
		}

		public RegistryInvoker FreeView
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
				if (lockMap != null)
				{
					lastPropStore[SelectionLoader.cancelHandle] = lockMap.HidePartition;
				}
				else
				{
					lastPropStore[SelectionLoader.cancelHandle] = null;
				}
			}
		}

		public OutlineSet RemoveGroup
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
				if (rootUri != null)
				{
					lastPropStore[SelectionLoader.outputList] = rootUri.NavigateXmlFile;
				}
				else
				{
					lastPropStore[SelectionLoader.outputList] = null;
				}
			}
		}

		public StreamService ShowConnection
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
			}
		}

		/// <summary>
		/// Detectors run in a fixed order, and the first that accepts the stream builds the token,
		/// so an earlier detector wins on a format two would accept. The result is null when none
		/// matches, and later detectors read from wherever earlier ones left the stream position.
		/// </summary>
		public static PluginToken SelectProcess(global::System.IO.Stream lineAvailable)
		{
			PluginToken result = null;
			if (XmlFileSite.PublishReference(lineAvailable))
			{
				result = new XmlFileSite(lineAvailable, PaneManagerContextEditor.SaveLine(1391866));
			}
			else
			{
				if (DockingPaneSerializer.BuildBitmap(lineAvailable))
				{
					result = new DockingPaneSerializer(lineAvailable);
				}
				else
				{
					if (DriveDictionary.DetachVector(lineAvailable))
					{
						result = new DriveDictionary(lineAvailable);
					}
					else
					{
						if (ConnectionTable.CloneMenuItem(lineAvailable))
						{
							result = new ConnectionTable(lineAvailable);
						}
						else
						{
							if (ServerService.ViewVector(lineAvailable))
							{
								result = new ServerService(lineAvailable);
							}
							else
							{
								if (QueueHelper.ReplaceTextFile(lineAvailable))
								{
									result = new QueueHelper(lineAvailable);
								}
							}
						}
					}
				}
			}
			return result;
		}

		public static PluginToken SelectProcess(string lineAvailable)
		{
			// The file is closed when SelectProcess returns, including when a detector or
			// constructor throws.
			global::System.IO.FileStream fileStream = global::System.IO.File.OpenRead(lineAvailable);
			try
			{
				return PluginToken.SelectProcess(fileStream);
			}
			finally
			{
				if (fileStream != null)
				{
					((global::System.IDisposable)fileStream).Dispose();
				}
			}
		}

		public virtual void JoinEmulator(RegistrySerializer lineAvailable)
		{
			DriveLoader driveLoader = null;
			// Positions the image buffer before either branch reads it.
			lastPropStore.RemoveImage.Position = (long)PaneManagerContextEditor.SaveLine(1391870);
			RegistrySerializer registrySerializer = lineAvailable;
			// The default argument swaps the buffer for the result of StubService.DisposeMethod.
			// One other fixed value re-encodes the buffer through EditorStack into a new
			// DirectoryContext. Any other value leaves the buffer as it is, with a null loader.
			if (registrySerializer == default(RegistrySerializer))
			{
				driveLoader = SelectionLoader.activeOutput;
				lastPropStore.RemoveImage = StubService.DisposeMethod(lastPropStore.RemoveImage);
			}
			else if ((int)registrySerializer == PaneManagerContextEditor.SaveLine(1391874))
			{
				driveLoader = SelectionLoader.parentNames;
				EditorStack editorStack = new EditorStack(new AddinHelper());
				DirectoryContext directoryContext = new DirectoryContext();
				editorStack.ReduceDialog(lastPropStore.RemoveImage, directoryContext);
				lastPropStore.RemoveImage = directoryContext;
			}
			// queryHandle may hold a SolutionList, a single DriveLoader or nothing. The latter two
			// are upgraded to a list, keeping an existing loader, before the new loader is added
			// at a fixed index.
			SolutionList solutionList = lastPropStore[SelectionLoader.queryHandle] as SolutionList;
			if (solutionList == null)
			{
				solutionList = new SolutionList();
				DriveLoader driveLoader2 = lastPropStore[SelectionLoader.queryHandle] as DriveLoader;
				if (driveLoader2 != null)
				{
					solutionList.ExtractOutline(driveLoader2);
				}
				lastPropStore[SelectionLoader.queryHandle] = solutionList;
			}
			solutionList.AddAspect(PaneManagerContextEditor.SaveLine(1391878), driveLoader);
		}
	}
}
