/*
 * Keeps one named entry that is stored as a tree of keyed nodes, and exposes that node's values as
 * typed properties. Reads and writes go straight to the node, using its default when a key is
 * missing. Setting the node rebuilds the entry's qualified name from its parent chain and reloads
 * the four ConfigDesigner entries from the node's resource map. Setting those entries writes them
 * back into the same map. Renaming re-registers the entry with its owning FileDictionary.
 * AttachAspect builds QueueDesigner wrappers according to ListConfig and collects them in
 * EditStub.
 */
using System;
using MivaFen;

namespace MivaFen.Inspector
{
	public class FunctionTable
	{
		/// <summary>
		/// Backing node for almost every property; the constructor gives it a fresh
		/// ActivityAttribute.
		/// </summary>
		private QueueType dictionary = null;
		private QueueType linkedDictionary = null;
		protected bool userDataDisposed = false;
		private FileDictionary document = null;
		private ConnectionEventArgs widgets = null;
		private ToolbarResolver fieldKind;
		private DialogManager fieldMode = null;
		/// <summary>
		/// Cached name returned by JoinFile, set by the constructor, by the GenerateResource setter
		/// and at the end of the JoinFile setter.
		/// </summary>
		protected string timer = null;
		protected object managerInstance = null;
		protected object previousContainer = null;
		private ConfigDesigner copyAddinEntry = null;
		private ConfigDesigner openDeploymentEntry = null;
		private ConfigDesigner disposeDirectoryEntry = null;
		private ConfigDesigner checkDiskEntry = null;

		/// <summary>
		/// Stores the name without the checks BuildDialog makes, and uses ToolbarResolver.File and
		/// DialogManager.Set as the defaults.
		/// </summary>
		internal FunctionTable(string name)
		{
			this.timer = name;
			// The wrapper list is handed this instance when it is built.
			this.widgets = new ConnectionEventArgs(this);
			this.fieldKind = ToolbarResolver.File;
			this.dictionary = new ActivityAttribute();
			this.fieldMode = DialogManager.Set;
		}

		internal QueueType GenerateResource
		{
			get
			{
				return this.dictionary;
			}

			// Walks up from the new node, putting each node's name in front of the names collected
			// so far with a separator between them. The starting node is always included, even
			// when its name is empty. The walk stops at the first ancestor with an empty name, or
			// at a node whose parent is null or itself. Example: for C under B under A, where A's
			// parent has an empty name, the result is A, separator, B, separator, C.
			set
			{
				this.dictionary = value;

				string fullName = String.Empty;
				QueueType current = this.dictionary;

				while (true)
				{
					string partName = current.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30033), String.Empty);

					if ((partName != String.Empty) || (current == this.dictionary))
					{
						if (fullName != String.Empty)
						{
							fullName = partName + ImageOptionsAspectDesigner.BuildDomain(20479) + fullName;
						}
						else
						{
							fullName = partName;
						}

						QueueType parent = current[SolutionEventArgs.nextOptions] as QueueType;

						if ((parent == null) || (parent == current))
						{
							break;
						}

						current = parent;
					}
					else
					{
						break;
					}
				}

				// One substring is replaced in the joined name before it is cached, and the cached
				// name is not validated.
				fullName = fullName.Replace(ImageOptionsAspectDesigner.BuildDomain(30452), ImageOptionsAspectDesigner.BuildDomain(30455));
				this.timer = fullName;

				// Reloads the ConfigDesigner fields from the new node; any entry missing from its
				// map keeps its old value.
				this.DisposeOutline();
			}
		}

		internal QueueType SearchAction
		{
			get
			{
				return this.linkedDictionary;
			}

			set
			{
				this.linkedDictionary = value;
			}
		}

		/// <summary>
		/// Builds a new list on each read. Each ancestor is inserted at index 1, so the order is
		/// self, farthest ancestor, ..., nearest parent. Example: with parents P1 then P2 the list
		/// goes [S,P1] and then [S,P2,P1]. The walk stops at the root, or before the first ancestor
		/// that holds a QueueOptions under firstReason; that ancestor is left out.
		/// </summary>
		internal System.Collections.Generic.List<QueueType> QuoteView
		{
			get
			{
				System.Collections.Generic.List<QueueType> nodeList = new System.Collections.Generic.List<QueueType>();

				nodeList.Add(this.dictionary);

				QueueType current = this.dictionary;

				while (true)
				{
					QueueType parent = current[SolutionEventArgs.nextOptions] as QueueType;

					if ((parent == null) || (parent == current))
					{
						break;
					}

					current = parent;

					QueueOptions nameNode = current[SolutionEventArgs.firstReason] as QueueOptions;

					if (nameNode != null)
					{
						break;
					}

					nodeList.Insert(1, current);
				}

				return nodeList;
			}
		}

		/// <summary>
		/// Flag word that CleanPage (bit 1), ExitReference (bit 2) and DisablePane (bit 4) share.
		/// It is read as an int that defaults to 0 and written back as a double wrapped in
		/// ConnectionLayout.
		/// </summary>
		internal int DisposeActivator
		{
			get
			{
				return this.dictionary.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(30445), 0);
			}

			set
			{
				this.dictionary[SolutionEventArgs.nextFilter] = new ConnectionLayout((Double)value);
			}
		}

		internal bool SortDisk
		{
			get
			{
				return this.userDataDisposed;
			}

			set
			{
				this.userDataDisposed = value;
			}
		}

		public QueueType NavigateIcon
		{
			get
			{
				return this.dictionary;
			}
		}
		public FileDictionary CheckTeltanex
		{
			get
			{
				return this.document;
			}

			internal set
			{
				this.document = value;
			}
		}

		public ConnectionEventArgs EditStub
		{
			get
			{
				return this.widgets;
			}
		}

		public ToolbarResolver ListConfig
		{
			get
			{
				return this.fieldKind;
			}

			internal set
			{
				this.fieldKind = value;
			}
		}

		public DialogManager UpdateIcon
		{
			get
			{
				return this.fieldMode;
			}

			set
			{
				this.fieldMode = value;
			}
		}

		public string JoinFile
		{
			get
			{
				return this.timer;
			}

			// BuildDialog throws before any state changes when the name is invalid.
			set
			{
				BuildDialog(value);

				if (CheckTeltanex != null)
				{
					// If the document already holds an entry under the new name, this instance is
					// first taken out of the document's collection and out of every OrderProject
					// collection in FormatPackage.DisposeDirectory.
					if (CheckTeltanex.CleanEditor[value] != null)
					{
						CheckTeltanex.CleanEditor.SplitBookmark(this);

						for (int i = 0; i < CheckTeltanex.FormatPackage.DisposeDirectory.Count; i++)
						{
							CheckTeltanex.FormatPackage.DisposeDirectory[i].OrderProject.SplitBookmark(this);
						}
					}

					CheckTeltanex.InsertBookmark(this);
				}

				this.GenerateResource[SolutionEventArgs.versionInitialized] = new ControlConverter(value);

				// Recomputed from the node now that the node carries the new name.
				this.linkedDictionary = LineCollection.SplitBookmark(this.dictionary);

				if (CheckTeltanex != null)
				{
					CheckTeltanex.DeployProject(this, value);
				}

				// The cache is updated last, so calls made earlier in this setter still see the
				// old name through JoinFile; DeployProject gets the new one as its argument.
				this.timer = value;
			}
		}

		public object SaveActivator
		{
			get
			{
				return this.ClearDomain();
			}

			set
			{
				this.Allocate(value);
			}
		}

		public object HideTreeNode
		{
			get
			{
				return this.SortActivator();
			}

			set
			{
				this.NavigateDevice(value);
			}
		}

		public virtual string AllocatePane
		{
			get
			{
				return this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(183576), null);
			}

			set
			{
				// Writes only when the value changes; null removes the stored value by writing
				// null under the key.
				if (value != this.AllocatePane)
				{
					if (value != null)
					{
						this.dictionary[SolutionEventArgs.timerAvailable] = new ControlConverter(value);
					}
					else
					{
						this.dictionary[SolutionEventArgs.timerAvailable] = null;
					}
				}
			}
		}

		public string DeployRegistry
		{
			get
			{
				return this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(183583), null);
			}

			set
			{
				if (value != this.DeployRegistry)
				{
					if (value != null)
					{
						this.dictionary[SolutionEventArgs.currentVariable] = new ControlConverter(value);
					}
					else
					{
						this.dictionary[SolutionEventArgs.currentVariable] = null;
					}
				}
			}
		}

		public bool CleanPage
		{
			get
			{
				int activationMode = this.DisposeActivator;

				return ((activationMode & 1) == 1);
			}

			// Read-modify-write of bit 1 that leaves the other bits alone. Example: mode 5 with
			// false gives 4.
			set
			{
				int activationMode = this.DisposeActivator;

				if (value == true)
				{
					activationMode |= 1;
				}
				else
				{
					activationMode &= ~1;
				}

				this.DisposeActivator = activationMode;
			}
		}

		public bool ExitReference
		{
			get
			{
				int activationMode = this.DisposeActivator;

				return ((activationMode & 2) == 2);
			}

			set
			{
				int activationMode = this.DisposeActivator;

				if (value == true)
				{
					activationMode |= 2;
				}
				else
				{
					activationMode &= ~2;
				}

				this.DisposeActivator = activationMode;
			}
		}

		/// <summary>
		/// Stored bit 4 is the inverse of this property: true clears the bit, false sets it.
		/// </summary>
		public bool DisablePane
		{
			get
			{
				int activationMode = this.DisposeActivator;

				return ((activationMode & 4) == 4) == false;
			}

			set
			{
				int activationMode = this.DisposeActivator;

				if (value == true)
				{
					activationMode &= ~4;
				}
				else
				{
					activationMode |= 4;
				}

				this.DisposeActivator = activationMode;
			}
		}

		public ConfigDesigner CopyAddin
		{
			get
			{
				return this.copyAddinEntry;
			}

			// Each ConfigDesigner setter caches the entry and then mirrors it into the node's
			// resource map; null removes its key.
			set
			{
				this.copyAddinEntry = value;

				this.BatchBuildDeployment(ImageOptionsAspectDesigner.BuildDomain(183590), this.copyAddinEntry);
			}
		}

		public ConfigDesigner OpenDeployment
		{
			get
			{
				return this.openDeploymentEntry;
			}

			set
			{
				this.openDeploymentEntry = value;

				this.BatchBuildDeployment(ImageOptionsAspectDesigner.BuildDomain(2003), this.openDeploymentEntry);
			}
		}

		public ConfigDesigner DisposeDirectory
		{
			get
			{
				return this.disposeDirectoryEntry;
			}

			set
			{
				this.disposeDirectoryEntry = value;

				this.BatchBuildDeployment(ImageOptionsAspectDesigner.BuildDomain(48839), this.disposeDirectoryEntry);
			}
		}

		public ConfigDesigner CheckDisk
		{
			get
			{
				return this.checkDiskEntry;
			}

			set
			{
				this.checkDiskEntry = value;

				this.BatchBuildDeployment(ImageOptionsAspectDesigner.BuildDomain(14654), this.checkDiskEntry);
			}
		}

		protected virtual object ClearDomain()
		{
			return this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(48839), "");
		}

		/// <summary>
		/// Null is stored as an empty string; other values are stored through ToString().
		/// </summary>
		protected virtual void Allocate(object value)
		{
			if (value != this.SaveActivator)
			{
				String m = (value != null) ? value.ToString() : "";

				this.dictionary[SolutionEventArgs.optionsToken] = new ControlConverter(m);
			}
		}

		protected virtual object SortActivator()
		{
			return this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(183595), "");
		}

		protected virtual void NavigateDevice(object value)
		{
			if (value != this.SaveActivator)
			{
				String m = (value != null) ? value.ToString() : "";

				this.dictionary[SolutionEventArgs.previousName] = new ControlConverter(m);
			}
		}

		protected internal virtual void ChangeNetwork()
		{
		}

		/// <summary>
		/// Only acts when the node's type value matches. It needs at least one wrapper in EditStub.
		/// It remaps the node through LineCollection.AddProcess and points the first wrapper at the
		/// result. If that wrapper sits in its owner's GenerateImage list, the entry at the same
		/// index in the owner's list under urlHeader is replaced as well.
		/// </summary>
		internal void ShowBookmark()
		{
			string idasStr = this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(1979), "");

			if (idasStr == ImageOptionsAspectDesigner.BuildDomain(14634))
			{
				int extendedReferenceIndex = -1;

				if (this.widgets[0].DisposeCondition != null && this.widgets[0].DisposeCondition.GenerateImage != null)
				{
					extendedReferenceIndex = this.widgets[0].DisposeCondition.GenerateImage.IndexOf(this.widgets[0]);
				}

				QueueType mappedNode = LineCollection.AddProcess(this.dictionary);

				if (mappedNode != null)
				{
					this.widgets[0].ViewOptions = mappedNode;

					if (extendedReferenceIndex != -1)
					{
						QueueOptions currentNode = this.widgets[0].DisposeCondition.SaveActivator[SolutionEventArgs.urlHeader] as QueueOptions;

						currentNode[extendedReferenceIndex] = mappedNode;
					}
				}
			}
		}

		/// <summary>
		/// Throws ArgumentNullException for a null or empty name. It then splits on dots and throws
		/// ArgumentException when any segment is blank after trimming. Example: "a..b", "a. .b" and
		/// "a." all fail.
		/// </summary>
		internal void BuildDialog(string name)
		{
			if (String.IsNullOrEmpty(name) == true)
			{
				throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(49552), ImageOptionsAspectDesigner.BuildDomain(48780));
			}

			string[] namespaces = name.Split(new char[] { '.' });

			for (int i = 0; i < namespaces.Length; i++)
			{
				if (namespaces[i].Trim() == "")
				{
					throw new ArgumentException((ImageOptionsAspectDesigner.BuildDomain(183602) + name) + ImageOptionsAspectDesigner.BuildDomain(183643), ImageOptionsAspectDesigner.BuildDomain(49552));
				}
			}
		}

		/// <summary>
		/// A node of the matching type is wrapped itself. Otherwise each QueueType entry in the
		/// list under userDataLength is wrapped and the other entries are skipped.
		/// </summary>
		internal void AttachAspect(bool option)
		{
			string positionStr = this.dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(1979), "");

			if (positionStr == ImageOptionsAspectDesigner.BuildDomain(14634))
			{
				QueueDesigner extension = this.RemoveToolbar(this.dictionary, option);

				this.widgets.Add(extension);
			}
			else
			{
				QueueOptions nodeList = this.dictionary[SolutionEventArgs.userDataLength] as QueueOptions;

				if (nodeList != null)
				{
					for (int i = 0; i < nodeList.AttachAspect; i++)
					{
						QueueType mappedNode = nodeList[i] as QueueType;

						if (mappedNode != null)
						{
							QueueDesigner extension = this.RemoveToolbar(mappedNode, option);

							this.widgets.Add(extension);
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the wrapper class from ListConfig and returns null for any kind not matched below;
		/// the caller adds that result as it is.
		/// </summary>
		private QueueDesigner RemoveToolbar(QueueType source, bool option)
		{
			QueueDesigner extension = null;

			switch (this.fieldKind)
			{
				case ToolbarResolver.firstContainer:
					{
						extension = new BitmapToken(source, option);

						break;
					}
				case ToolbarResolver.activeAddress:
					{
						extension = new ActivatorTree(source, option);

						break;
					}

				case ToolbarResolver.userDataDisposed:
					{
						extension = new FileSet(source, option);

						break;
					}

				case ToolbarResolver.currentNode:
					{
						extension = new MemoryAttribute(source, option);

						break;
					}

				case ToolbarResolver.addressSet:
					{
						extension = new BookmarkToken(source, option);

						break;
					}

				case ToolbarResolver.queryHeader:
					{
						extension = new ViewFactory(source, option);

						break;
					}

				case ToolbarResolver.addressMap:
					{
						extension = new PartitionQueue(source, option);

						break;
					}

				case ToolbarResolver.timer:
					{
						extension = new QueueDesigner(source, option);

						break;
					}
			}

			return extension;
		}

		private void DisposeOutline()
		{
			QueueType resourceMapping = this.GenerateResource[SolutionEventArgs.keywords] as QueueType;

			if (resourceMapping != null)
			{
				QueueType syncObjectNode = resourceMapping[SolutionEventArgs.syncObjectInitialized] as QueueType;

				if (syncObjectNode != null)
				{
					this.checkDiskEntry = new ConfigDesigner(syncObjectNode);
				}

				QueueType centerMapping = resourceMapping[SolutionEventArgs.uri] as QueueType;

				if (centerMapping != null)
				{
					this.openDeploymentEntry = new ConfigDesigner(centerMapping);
				}

				QueueType dbMapping = resourceMapping[SolutionEventArgs.optionsToken] as QueueType;

				if (dbMapping != null)
				{
					this.disposeDirectoryEntry = new ConfigDesigner(dbMapping);
				}

				QueueType errorCenter = resourceMapping[SolutionEventArgs.parentValues] as QueueType;

				if (errorCenter != null)
				{
					this.copyAddinEntry = new ConfigDesigner(errorCenter);
				}
			}
		}

		/// <summary>
		/// A non-null entry stores its DetachControl under the key and creates the resource map
		/// first if it is missing. A null entry clears the key and drops the whole map once its
		/// RemoveAction reports 0.
		/// </summary>
		private void BatchBuildDeployment(string key, OutlineOptions entry)
		{
			if (entry != null)
			{
				QueueType resourceMapping = this.GenerateResource[SolutionEventArgs.keywords] as QueueType;

				if (resourceMapping == null)
				{
					resourceMapping = new QueueType();

					this.GenerateResource[SolutionEventArgs.keywords] = resourceMapping;
				}

				resourceMapping[key] = entry.DetachControl;
			}
			else
			{
				QueueType resourceMapping = this.GenerateResource[SolutionEventArgs.keywords] as QueueType;

				if (resourceMapping != null)
				{
					resourceMapping[key] = null;

					if (resourceMapping.RemoveAction == 0)
					{
						this.GenerateResource[SolutionEventArgs.keywords] = null;
					}
				}
			}
		}

		/// <summary>
		/// IncreaseDatabase takes precedence. Without it, DeployProject and then InsertBookmark are
		/// applied, so InsertBookmark wins when both are present. Example: a value of 5 sets
		/// CleanPage and DisablePane and clears ExitReference.
		/// </summary>
		internal virtual void SearchConnection(ConditionHelper options)
		{
			if (options.IncreaseDatabase != null)
			{
				this.CleanPage = (options.IncreaseDatabase & 1) == 1;
				this.ExitReference = (options.IncreaseDatabase & 2) == 2;
				this.DisablePane = (options.IncreaseDatabase & 4) == 4;
			}
			else
			{
				if (options.DeployProject != null)
				{
					this.CleanPage = (options.DeployProject & 1) == 1;
					this.ExitReference = (options.DeployProject & 2) == 2;
					this.DisablePane = (options.DeployProject & 4) == 4;
				}

				if (options.InsertBookmark != null)
				{
					this.CleanPage = (options.InsertBookmark & 1) == 1;
					this.ExitReference = (options.InsertBookmark & 2) == 2;
					this.DisablePane = (options.InsertBookmark & 4) == 4;
				}
			}
		}

		internal virtual void FreeCommand(StreamTable source)
		{
			this.SaveActivator = source.ReduceAspect;
		}

		/// <summary>
		/// Only the first element is used; an empty array throws IndexOutOfRangeException.
		/// </summary>
		internal virtual void DisconnectXmlFile(string[] values)
		{
			this.SaveActivator = values[0];
		}
	}
}
