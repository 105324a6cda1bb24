/*
 * NodeProvider wraps a node description held as an AddinHelper. It exposes the node's address,
 * identifier, name, value, flag word and four ConnectionType feature entries, and writes each
 * change back into that description. On construction it fills a ConfigLayout with PaneConverter
 * info objects, whose concrete class is picked by the node's ResourceType. PackageStream is a
 * Collection of NodeProvider bound to a DatabaseAttribute. Its InsertItem, RemoveItem and
 * ClearItems overrides keep info links, a PaneInvoker's CloseSolution list and a joined device's
 * AttachNetwork in step with the collection. Lookups by the string indexer match on ClearResource,
 * which the DetachVector setter derives from the description chain.
 */
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;



namespace MivaFen.Inspector
{
	/// <summary>
	/// Провайдер ноды.
	/// </summary>
	public class NodeProvider
	{
		/// <summary>
		/// Backing store for DetachVector and ViewVector; every flag, name, value and feature
		/// property reads and writes entries of this description.
		/// </summary>
		AddinHelper nameSearch;
		/// <summary>
		/// Backing store for BuildBitmap, recomputed from nameSearch through
		/// PluginList.ToggleDatabase whenever the address changes or a committed node is built.
		/// </summary>
		AddinHelper nameTag;
		protected bool inactive;
		DatabaseAttribute editResource;
		ConfigLayout nameWindow;
		/// <summary>
		/// Node type read by TestOutline; it must be set before OpenQueue runs, because changing it
		/// later does not rebuild the existing infos.
		/// </summary>
		ResourceType enableThookForListener;
		PdfTextDirection categoryData;
		/// <summary>
		/// Current address returned by ClearResource; the DetachVector setter overwrites it with
		/// the path derived from the description.
		/// </summary>
		protected string nameCount;
		protected object nameCardinality;
		protected object nameParam;
		/// <summary>
		/// The four ConnectionType fields below are loaded from the description by ExtractOutline
		/// and written back to it by ExitImage when set through their properties.
		/// </summary>
		ConnectionType currentDirectory;
		ConnectionType nameCell;
		ConnectionType nameOrigin;
		ConnectionType parentPane;

		/// <summary>
		/// Sets a provisional name, creates the alias collection owned by this node, and takes the
		/// type and function collection from SaveLine lookups. It also gives nameSearch an
		/// AspectStack, so the description is not null before DetachVector is assigned.
		/// </summary>
		internal NodeProvider(string name)
		{
			this.nameCount = name;
			this.nameWindow = new ConfigLayout(this);
			this.enableThookForListener = (ResourceType)PaneManagerContextEditor.SaveLine(1635636);
			this.nameSearch = new AspectStack();
			this.categoryData = (PdfTextDirection)PaneManagerContextEditor.SaveLine(1635640);
		}

		/// <summary>
		/// The chained constructor runs first, so ChangeDomain is already set when OpenQueue picks
		/// info classes at the end.
		/// </summary>
		internal NodeProvider(string name, AddinHelper nodeDescription, bool createCommit, bool state) : this(name)
		{
			// The DetachVector setter replaces nameCount with the path derived from the
			// description, so without createCommit the node keeps that derived path rather than
			// name.
			this.DetachVector = nodeDescription;
			if (createCommit)
			{
				// Restores the caller's name over the derived path, because the DetachVector
				// setter has just overwritten it.
				this.nameCount = name;
				this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
				// Copies the nodeCount entry of the original description into the urlSet entry of
				// the derived description.
				this.BuildBitmap[SelectionLoader.urlSet] = nodeDescription[SelectionLoader.nodeCount];
			}

			// Runs last because it reads both the description assigned above and the node type.
			this.OpenQueue(state);
		}

		//================================================================

		#region node support

		/// <summary>
		/// Описание ноды.
		/// </summary>
		internal AddinHelper DetachVector
		{
			get { return this.nameSearch; }
			// Rebuilds the address by walking the description chain through urlSet links and
			// prepending each level's attribute with a separator. For levels named c, b, a,
			// suggested grows from "c" to "b<sep>c" to "a<sep>b<sep>c". Afterwards it reloads the
			// feature fields through ExtractOutline.
			set
			{
				this.nameSearch = value;
				string suggested = "";
				AddinHelper desc = this.nameSearch;
				bool localizedAttribute = PaneManagerContextEditor.SaveLine(1635332) != 0;
				while (true)
				{
					string attrName = desc.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
					// An empty attribute ends the walk only when the tracked flag matches a
					// SaveLine value; a non-empty one ends it when a second SaveLine value is
					// non-zero.
					bool stop = attrName != ""
						? PaneManagerContextEditor.SaveLine(1635340) != 0
						: (localizedAttribute ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635336);
					if (stop)
						break;
					if (suggested != "")
						suggested = attrName + IconConverterContextEditor.NavigateXmlFile(20506) + suggested;
					else
						suggested = attrName;
					AddinHelper childDesc = desc[SelectionLoader.urlSet] as AddinHelper;
					localizedAttribute = PaneManagerContextEditor.SaveLine(1635344) != 0;
					// Stops when the next link is missing (subject to a SaveLine check) or points
					// back to the same description, so a self-link cannot loop forever.
					if (childDesc == null ? PaneManagerContextEditor.SaveLine(1635348) != 0 : childDesc == desc)
						break;
					desc = childDesc;
				}
				// The whole derived path, not just one level, goes through this Replace before it
				// becomes the node's address.
				suggested = suggested.Replace(IconConverterContextEditor.NavigateXmlFile(30768), IconConverterContextEditor.NavigateXmlFile(30771));
				this.nameCount = suggested;
				this.ExtractOutline();
			}
		}

		internal AddinHelper BuildBitmap
		{
			get { return this.nameTag; }
			set { this.nameTag = value; }
		}

		internal List<AddinHelper> CloneMenuItem
		{
			// Collects the chain starting with this node's description and following urlSet links.
			// It stops at a missing or self link, or at the first description that carries a
			// SolutionList under pathInitialized; that description is not added. Each other link
			// is inserted at a position taken from SaveLine.
			get
			{
				// Возвращяет список
				List<AddinHelper> results = new List<AddinHelper>();
				results.Add(this.nameSearch);
				AddinHelper desc = this.nameSearch;
				while (true)
				{
					AddinHelper childDesc = desc[SelectionLoader.urlSet] as AddinHelper;
					if (childDesc == null ? PaneManagerContextEditor.SaveLine(1635356) != 0 : childDesc == desc)
						break;
					desc = childDesc;
					SolutionList groupDesc = desc[SelectionLoader.pathInitialized] as SolutionList;
					if (groupDesc != null)
						break;
					results.Insert(PaneManagerContextEditor.SaveLine(1635360), desc);
				}

				return results;
			}
		}

		/// <summary>
		/// Устанавливает параметры ноды.
		/// </summary>
		internal int DetachRegistry
		{
			// Flag word read from the description, with a SaveLine default when the attribute is
			// absent; ExtractStub, AttachCommand and FormatTeltanex all read and rewrite this one
			// value.
			get { return this.nameSearch.AttachConnection(IconConverterContextEditor.NavigateXmlFile(30761), PaneManagerContextEditor.SaveLine(1635368)); }
			// Stores the whole flag word as a Component under categoryCount, so each flag setter
			// rewrites every bit it read.
			set { this.nameSearch[SelectionLoader.categoryCount] = (OptionsConverter)new Component(value); }
		}

		#endregion

		#region node common properties

		internal bool ResolveNetwork
		{
			get { return inactive; }
			set { inactive = value; }
		}

		/// <summary>
		/// Описание ноды.
		/// </summary>
		public AddinHelper ViewVector
		{
			get { return this.nameSearch; }
		}

		/// <summary>
		/// Устройство ноды.
		/// </summary>
		public DatabaseAttribute LoadReference
		{
			get { return editResource; }
			internal set { editResource = value; }
		}

		/// <summary>
		/// Коллекция псевдонимов ноды.
		/// </summary>
		public ConfigLayout QuoteComponent
		{
			get { return nameWindow; }
		}

		/// <summary>
		/// Возвращает или задает тип ноды.
		/// </summary>
		public ResourceType ChangeDomain
		{
			get { return this.enableThookForListener; }
			internal set { this.enableThookForListener = value; }
		}

		/// <summary>
		/// Возвращает или задает коллекцию функций.
		/// </summary>
		public PdfTextDirection CleanComponent
		{
			get { return this.categoryData; }
			set { this.categoryData = value; }
		}

		/// <summary>
		/// Возвращает или задает полный адрес ноды.
		/// </summary>
		public string ClearResource
		{
			get { return this.nameCount; }
			// The order of steps matters. The address is validated first so an invalid path throws
			// before any state changes. The node is unregistered from its device, the description
			// and BuildBitmap are updated, and the node is registered again under the new address.
			// nameCount changes only at the end, so ClearResource still returns the old address
			// during ReplaceTextFile and CopyLine.
			set
			{
				this.ExtractTemplate(value);

				// unregister node in previous device
				if (this.LoadReference != null)
				{
					// The node is removed from AttachNetwork and from each NavigateAssembly
					// entry's UnregisterTreeNode only when the device already holds a node under
					// the new address.
					if (this.LoadReference.AttachNetwork[value] != null)
                    {
                        LoadReference.AttachNetwork.ToggleDatabase(this);
                        for (int i = PaneManagerContextEditor.SaveLine(1635372); i < this.LoadReference.EditSymbol.NavigateAssembly.Count; i += PaneManagerContextEditor.SaveLine(1635376))
                        {
                            this.LoadReference.EditSymbol.NavigateAssembly[i].UnregisterTreeNode.ToggleDatabase(this);
                        }
                    }
					
					// Runs whenever a device is set, whether or not the block above ran.
					this.LoadReference.ReplaceTextFile(this);
				}

				// update description
				this.DetachVector[SelectionLoader.previousTimer] = (OptionsConverter)new BuilderResolver(value);
				// The DetachVector setter is not used here, so nameCount is not re-derived from
				// the chain and stays under this setter's control.
				this.nameTag = PluginList.ToggleDatabase(this.nameSearch);

				// register node in new device
				if (this.LoadReference != null)
					this.LoadReference.CopyLine(this, value);

				this.nameCount = value;
			}
		}

		/// <summary>
		/// Значение.
		/// </summary>
		public object ResolveImage
		{
			// Goes through virtual hooks so derived classes can change where the value is stored.
			get { return this.DisableAssistant(); }
			set { this.AddAssembly(value); }
		}

		public object SelectIcon
		{
			get { return this.ExitToolbar(); }
			set { this.CopyMethod(value); }
		}

		/// <summary>
		/// Идетификатор ноды, должен уникально ее определять внутри устройства.
		/// </summary>
		public virtual string OrderComponent
		{
			get { return this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(183900), null); }
			set
			{
				// Writes only when the value differs from the current one; a null value stores
				// null under rootHandler.
				if (value != this.OrderComponent)
				{
					if (value != null)
						this.nameSearch[SelectionLoader.rootHandler] = (OptionsConverter)new BuilderResolver(value);
					else
						this.nameSearch[SelectionLoader.rootHandler] = null;
				}
			}
		}

		/// <summary>
		/// Как называтся нода.
		/// </summary>
		public string SaveDevice
		{
			get { return this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(183907), null); }
			set
			{
				// Same write-only-on-change rule as OrderComponent, using the lockHandle entry.
				if (value != this.SaveDevice)
				{
					if (value != null)
						this.nameSearch[SelectionLoader.lockHandle] = (OptionsConverter)new BuilderResolver(value);
					else
						this.nameSearch[SelectionLoader.lockHandle] = null;
				}
			}
		}

		/// <summary>
		/// Значение, указывающее, является ли нода виртуальной.
		/// </summary>
		public bool ExtractStub
		{
			get
			{
				int flags = this.DetachRegistry;
				// Masks the flag word with one SaveLine value and compares the result to another;
				// the setter below ORs or ANDs the word with its own lookup values.
				return (flags &  PaneManagerContextEditor.SaveLine(1635380)) ==  PaneManagerContextEditor.SaveLine(1635384);
			}
			set
			{
				int flags = this.DetachRegistry;
				if (value)
					flags |=  PaneManagerContextEditor.SaveLine(1635388);
				else
					flags &=  PaneManagerContextEditor.SaveLine(1635392);

				this.DetachRegistry = flags;
			}
		}

		/// <summary>
		/// Значение, указывающее, может ли нода быть только для чтения.
		/// </summary>
		public bool AttachCommand
		{
			get
			{
				int flags = this.DetachRegistry;
				return (flags &  PaneManagerContextEditor.SaveLine(1635396)) ==  PaneManagerContextEditor.SaveLine(1635400);
			}
			set
			{
				int flags = this.DetachRegistry;
				if (value)
					flags |=  PaneManagerContextEditor.SaveLine(1635404);
				else
					flags &=  PaneManagerContextEditor.SaveLine(1635408);

				this.DetachRegistry = flags;
			}
		}

		/// <summary>
		/// Значение, указывающее, является ли нода синхронизированную с истоником.
		/// </summary>
		public bool FormatTeltanex
		{
			get
			{
				int flags = this.DetachRegistry;
				// The mask test is wrapped in a further comparison, and the setter ANDs for true
				// and ORs for false, which is the reverse of the other two flags.
				return ((flags &  PaneManagerContextEditor.SaveLine(1635412)) ==  PaneManagerContextEditor.SaveLine(1635416) ? 1 : 0) ==  PaneManagerContextEditor.SaveLine(1635420);
			}
			set
			{
				int flags = this.DetachRegistry;
				if (value)
					flags &=  PaneManagerContextEditor.SaveLine(1635424);
				else
					flags |=  PaneManagerContextEditor.SaveLine(1635428);

				this.DetachRegistry = flags;
			}
		}

		/// <summary>
		/// Задает информацию о том, как представить ноду в интерфейсе МЕМ.
		/// </summary>
		public ConnectionType LoadCommand
		{
			get { return this.currentDirectory; }
			set
			{
				// Each of the four feature setters stores the field and then mirrors it into the
				// description's currentKeywords sub-description under its own key.
				this.currentDirectory = value;
				this.ExitImage(IconConverterContextEditor.NavigateXmlFile(183914), this.currentDirectory);
			}
		}

		/// <summary>
		/// Задает информацию об источниках плагина.
		/// </summary>
		public ConnectionType IncreaseDockingPane
		{
			get { return this.nameCell; }
			set
			{
				this.nameCell = value;
				this.ExitImage(IconConverterContextEditor.NavigateXmlFile(2003), this.nameCell);
			}
		}

		/// <summary>
		/// Задает информацию об использования ресурсов.Требуется для отображения в перспективе использования ресурсов.
		/// </summary>
		public ConnectionType CheckAddin
		{
			get { return this.nameOrigin; }
			set
			{
				this.nameOrigin = value;
				this.ExitImage(IconConverterContextEditor.NavigateXmlFile(49149), this.nameOrigin);
			}
		}

		/// <summary>
		/// Задает информацию отладчику.
		/// </summary>
		public ConnectionType NavigateAssembly
		{
			get { return this.parentPane; }
			set
			{
				this.parentPane = value;
				this.ExitImage(IconConverterContextEditor.NavigateXmlFile(14654), this.parentPane);
			}
		}

		/// <summary>
		/// Производит чтение значения.
		/// </summary>
		/// <returns>Считанное значение.</returns>
		protected virtual object DisableAssistant()
		{
			return this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "");
		}

		/// <summary>
		/// Производит запись значения.
		/// </summary>
		/// <param name="value">Значение.</param>
		protected virtual void AddAssembly(object value)
		{
			// Both operands are typed object, so == compares references, not string contents; the
			// write depends on that result and a SaveLine value.
			if ((value == this.ResolveImage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635432))
			{
				// Null is stored as an empty string; any other value is stored as its ToString
				// text, wrapped in a BuilderResolver under parentVariable.
				string text = value != null ? value.ToString() : "";
				this.nameSearch[SelectionLoader.parentVariable] = (OptionsConverter)new BuilderResolver(text);
			}
		}

		/// <summary>
		/// Производит чтение значения.
		/// <returns>Считанное значение.</returns>
		/// </summary>
		protected virtual object ExitToolbar()
		{
			return this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(183919), "");
		}

		/// <summary>
		/// Производит запись значения.
		/// <param name="value">Значение.</param>
		/// </summary>
		protected virtual void CopyMethod(object value)
		{
			// The comparison is against SelectIcon, so the write decision depends on the
			// current icon value.
			if ((value == this.SelectIcon ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635436))
			{
				// Null becomes an empty string before it is wrapped and stored under handlerList.
				string text = value != null ? value.ToString() : "";
				this.nameSearch[SelectionLoader.handlerList] = (OptionsConverter)new BuilderResolver(text);
			}
		}

		/// <summary>
		/// Does nothing here; derived classes may override it.
		/// </summary>
		protected internal virtual void EditBuilder()
		{
		}

		/// <summary>
		/// Acts only on descriptions whose type attribute matches the same string that makes
		/// OpenQueue build a single info from the description itself. It finds the first info's
		/// position in its partition's CloseSolution and asks PluginList.OrderPartition for a
		/// replacement description. It then points that info at the replacement and, when the index
		/// test passes, writes the replacement into the parent SolutionList at that position.
		/// InsertItem calls it on both nodes before moving infos between them.
		/// </summary>
		internal void FreeActivator()
		{
			if (this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "") == IconConverterContextEditor.NavigateXmlFile(14634))
			{
				int index = PaneManagerContextEditor.SaveLine(1635440);
				// A missing FormatPartition falls back to a SaveLine flag; otherwise the index is
				// looked up only when the partition has a CloseSolution list.
				bool hasSolution = this.nameWindow[PaneManagerContextEditor.SaveLine(1635444)].FormatPartition == null
					? PaneManagerContextEditor.SaveLine(1635452) != 0
					: this.nameWindow[PaneManagerContextEditor.SaveLine(1635448)].FormatPartition.CloseSolution != null;
				if (hasSolution)
                    index = this.nameWindow[PaneManagerContextEditor.SaveLine(1635456)].FormatPartition.CloseSolution.IndexOf(this.nameWindow[PaneManagerContextEditor.SaveLine(1635460)]);

				AddinHelper parentDesc = PluginList.OrderPartition(this.nameSearch);
				if (parentDesc != null)
				{
					this.nameWindow[PaneManagerContextEditor.SaveLine(1635464)].BatchBuildQueue = parentDesc;
					if ((index == PaneManagerContextEditor.SaveLine(1635468) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635472))
					{
						SolutionList parentList = this.nameWindow[PaneManagerContextEditor.SaveLine(1635476)].FormatPartition.ClearResource[SelectionLoader.timerPosition] as SolutionList;
						parentList[index] = parentDesc;
					}
				}
			}
		}

		/// <summary>
		/// Validates an address without changing it. A null or empty path throws
		/// ArgumentNullException. The path is split on a single separator character, and
		/// ArgumentException is thrown when any segment is empty or whitespace, for example where
		/// two separators stand next to each other.
		/// </summary>
		internal void ExtractTemplate(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49862), IconConverterContextEditor.NavigateXmlFile(49090));
			char[] separators = new char[PaneManagerContextEditor.SaveLine(1635480)];
			separators[PaneManagerContextEditor.SaveLine(1635484)] = (char)PaneManagerContextEditor.SaveLine(1635488);
			string[] names = path.Split(separators);
			for (int i = PaneManagerContextEditor.SaveLine(1635492); i < names.Length; i += PaneManagerContextEditor.SaveLine(1635496))
			{
				if (names[i].Trim() == "")
					throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(183926) + path + IconConverterContextEditor.NavigateXmlFile(183967), IconConverterContextEditor.NavigateXmlFile(49862));
			}
		}

		/// <summary>
		/// For the matching type string, one info is built from the description itself. Otherwise
		/// one info is built per AddinHelper entry of the currentGenerator SolutionList, and
		/// entries of other types are skipped. With no such list, nothing is added.
		/// </summary>
		internal void OpenQueue(bool state)
		{
			string type = this.nameSearch.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
			if (type == IconConverterContextEditor.NavigateXmlFile(14634))
			{
				PaneConverter info = this.TestOutline(this.nameSearch, state);
				this.nameWindow.Add(info);
			}
			else
			{
				SolutionList childGroup = this.nameSearch[SelectionLoader.currentGenerator] as SolutionList;
				if (childGroup != null)
				{
					for (int i = PaneManagerContextEditor.SaveLine(1635500); i < childGroup.OpenQueue; i += PaneManagerContextEditor.SaveLine(1635504))
					{
						AddinHelper childDesc = childGroup[i] as AddinHelper;
						if (childDesc != null)
						{
							PaneConverter info = this.TestOutline(childDesc, state);
							this.nameWindow.Add(info);
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses the PaneConverter subclass from the node type; any ResourceType not listed
		/// leaves info null, and null is returned.
		/// </summary>
		private PaneConverter TestOutline(AddinHelper nodeDescription, bool state)
		{
			PaneConverter info = null;

			// Генерируем очередную инфо-ноду заданного типа.
			switch (this.enableThookForListener)
			{
				case ResourceType.lineAvailable:
					info = new StubStack(nodeDescription, state);
					break;
				case ResourceType.managerInitialized:
					info = new CommandOptions(nodeDescription, state);
					break;
				case ResourceType.activeMessage:
					info = new DeploymentContext(nodeDescription, state);
					break;
				case ResourceType.lastPropStore:
					info = new MemoryTable(nodeDescription, state);
					break;
				case ResourceType.childVariable:
					info = new NodeLoader(nodeDescription, state);
					break;
				case ResourceType.messageCollection:
					info = new OutlineInfo(nodeDescription, state);
					break;
				case ResourceType.activeManager:
					info = new TemplateSet(nodeDescription, state);
					break;
				case ResourceType.addressAvailable:
					info = new PaneConverter(nodeDescription, state);
					break;
			}

			return info;
		}

		/// <summary>
		/// Fields are written directly, not through their properties, so loading does not trigger
		/// ExitImage write-back. A key absent from the sub-description leaves its field unchanged
		/// rather than clearing it.
		/// </summary>
		private void ExtractOutline()
		{
			AddinHelper info = this.DetachVector[SelectionLoader.currentKeywords] as AddinHelper;
			if (info != null)
			{
				AddinHelper item = info[SelectionLoader.valuesSet] as AddinHelper;
				if (item != null)
					this.parentPane = new ConnectionType(item);

				item = info[SelectionLoader.uriCache] as AddinHelper;
				if (item != null)
					this.nameCell = new ConnectionType(item);

				item = info[SelectionLoader.parentVariable] as AddinHelper;
				if (item != null)
					this.nameOrigin = new ConnectionType(item);

				item = info[SelectionLoader.variableLength] as AddinHelper;
				if (item != null)
					this.currentDirectory = new ConnectionType(item);
			}
		}

		/// <summary>
		/// With a value, it creates the currentKeywords sub-description on demand and stores
		/// size.ExitAssistant under type. With null, it clears the key and drops the whole
		/// sub-description when PublishBookmark equals a SaveLine value.
		/// </summary>
		private void ExitImage(string type, LineLayout size)
		{
			//if size equals null indicates that current node does not support this feature
			if (size != null)
			{
				AddinHelper info = this.DetachVector[SelectionLoader.currentKeywords] as AddinHelper;
				if (info == null)
				{
					info = new AddinHelper();
					this.DetachVector[SelectionLoader.currentKeywords] = (OptionsConverter)info;
				}

				info[type] = (OptionsConverter)size.ExitAssistant;
			}
			else
			{
				AddinHelper info = this.DetachVector[SelectionLoader.currentKeywords] as AddinHelper;
				if (info != null)
				{
					info[type] = null;
					if (info.PublishBookmark ==  PaneManagerContextEditor.SaveLine(1635508)) 
						this.DetachVector[SelectionLoader.currentKeywords] = null;
				}
			}
		}

		#endregion

		#region Node updating

		/// <summary>
		/// Applies the three flags from ReduceDialog when its test passes. Otherwise JoinEmulator
		/// and CopyLine are each tested, and when both pass, CopyLine runs second and its values
		/// win. Every assignment goes through the DetachRegistry read-modify-write, so the flag
		/// word is rewritten three times per applied source.
		/// </summary>
		internal virtual void DisposeGroup(MenuAttribute params_)
		{
			if ((params_.ReduceDialog ==  PaneManagerContextEditor.RebuildAddin(1635512) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635520))
			{
				this.ExtractStub = (params_.ReduceDialog &  PaneManagerContextEditor.SaveLine(1635524)) ==  PaneManagerContextEditor.SaveLine(1635528);
				this.AttachCommand = (params_.ReduceDialog &  PaneManagerContextEditor.SaveLine(1635532)) ==  PaneManagerContextEditor.SaveLine(1635536);
				this.FormatTeltanex = (params_.ReduceDialog &  PaneManagerContextEditor.SaveLine(1635540)) ==  PaneManagerContextEditor.SaveLine(1635544);
			}
			else
			{
				if ((params_.JoinEmulator ==  PaneManagerContextEditor.RebuildAddin(1635548) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635556))
				{
					this.ExtractStub = (params_.JoinEmulator &  PaneManagerContextEditor.SaveLine(1635560)) ==  PaneManagerContextEditor.SaveLine(1635564);
					this.AttachCommand = (params_.JoinEmulator &  PaneManagerContextEditor.SaveLine(1635568)) ==  PaneManagerContextEditor.SaveLine(1635572);
					this.FormatTeltanex = (params_.JoinEmulator &  PaneManagerContextEditor.SaveLine(1635576)) ==  PaneManagerContextEditor.SaveLine(1635580);
				}
				if ((params_.CopyLine ==  PaneManagerContextEditor.RebuildAddin(1635584) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635592))
				{
					this.ExtractStub = ((params_.CopyLine &  PaneManagerContextEditor.SaveLine(1635596)) ==  PaneManagerContextEditor.SaveLine(1635600) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635604);
					this.AttachCommand = ((params_.CopyLine &  PaneManagerContextEditor.SaveLine(1635608)) ==  PaneManagerContextEditor.SaveLine(1635612) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635616);
					this.FormatTeltanex = ((params_.CopyLine &  PaneManagerContextEditor.SaveLine(1635620)) ==  PaneManagerContextEditor.SaveLine(1635624) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635628);
				}
			}
		}

		internal virtual void SaveAspect(ToolboxTree tok)
		{
			// Routes through ResolveImage, so the AddAssembly change check applies.
			this.ResolveImage = tok.AttachDrive;
		}

		internal virtual void FreeView(string[] values)
		{
			// Takes a single element at a SaveLine index; an array too short for that index throws
			// IndexOutOfRangeException.
			this.ResolveImage = values[PaneManagerContextEditor.SaveLine(1635632)];
		}

		#endregion
    }

	/// <summary>
	/// An Collection of nodes.
	/// </summary>
	public class PackageStream : Collection<NodeProvider>
	{
		/// <summary>
		/// Device whose description gets the pathInitialized SolutionList; AttachDrive, RemoveItem
		/// and ClearItems work through it.
		/// </summary>
		DatabaseAttribute nameProviderParam;
		/// <summary>
		/// Exposed as RebuildAddin; InsertItem reads it to decide whether an info's FindPartition
		/// is replaced.
		/// </summary>
		bool activeToken;
		/// <summary>
		/// Exposed as ReplaceComponent. When it is set, inserts and removals link infos to this
		/// invoker; when it is null, inserts must go through AttachDrive.
		/// </summary>
		PaneInvoker resourceInitialized;

		/// <summary>
		/// Makes sure the device description holds a SolutionList under pathInitialized, creating
		/// and storing one when it is absent; a null provider skips this step.
		/// </summary>
		internal PackageStream(DatabaseAttribute provider)
		{
			this.nameProviderParam = provider;
			if (provider != null)
			{
				SolutionList parentList = provider.ExitAssistant[SelectionLoader.pathInitialized] as SolutionList;
				if (parentList == null)
				{
					parentList = new SolutionList();
					provider.ExitAssistant[SelectionLoader.pathInitialized] = (OptionsConverter)parentList;
				}
			}
		}

		internal bool RebuildAddin
		{
			get { return activeToken; }
			set { activeToken = value; }
		}

		internal PaneInvoker ReplaceComponent
		{
			get { return resourceInitialized; }
			set { resourceInitialized = value; }
		}

		/// <summary>
		/// Adds new node to current device.
		/// </summary>
		/// <param name="provider">New node.</param>
		internal void AttachDrive(NodeProvider provider)
		{
			// Allowed only while ReplaceComponent is null; the InsertItem override throws in that
			// state, so this method calls base.InsertItem directly.
			if (resourceInitialized != null)
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(184062));
			provider.LoadReference = this.nameProviderParam;
			// Registers the node with the device before adding it; a node with an already present
			// address is registered but not appended.
			this.nameProviderParam.CopyLine(provider, provider.ClearResource);
			if (this[provider.ClearResource] == null)
				base.InsertItem(this.Count, provider);
		}

        // Дополняет список новой нодой для созданного устройства.

        /// <summary>
        /// Inserts an element into the System.Collections.Generic.Collection&lt;T&gt; at
        /// the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, NodeProvider newItem)
		{
			// Add and Insert therefore fail with ArgumentException unless ReplaceComponent is set.
			if (this.resourceInitialized == null)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(184165));

			// translate links
			for (int i = PaneManagerContextEditor.SaveLine(1635644); i < newItem.QuoteComponent.Count; i+= PaneManagerContextEditor.SaveLine(1635656))
			{
				// FindPartition is replaced with the invoker's CleanComponent depending on whether
				// it is non-zero and on activeToken; every info is added to the invoker's
				// CloseSolution either way.
				bool translate = newItem.QuoteComponent[i].FindPartition != 0
					? PaneManagerContextEditor.SaveLine(1635652) != 0
					: (this.activeToken ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635648);
				if (translate)
					newItem.QuoteComponent[i].FindPartition = this.resourceInitialized.CleanComponent;
				this.resourceInitialized.CloseSolution.Add(newItem.QuoteComponent[i]);
			}
			bool create = PaneManagerContextEditor.SaveLine(1635660) != 0;

			// merge groups
			if (this[newItem.ClearResource] != null)
			{
				newItem.FreeActivator();
				this[newItem.ClearResource].FreeActivator();
				for (int i = PaneManagerContextEditor.SaveLine(1635664); i < newItem.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1635668))
				{
					newItem.QuoteComponent[i].RegisterMenuItem = null;
					this[newItem.ClearResource].QuoteComponent.Add(newItem.QuoteComponent[i]);
				}
				create = PaneManagerContextEditor.SaveLine(1635672) != 0;
			}

			// add node to join node device
			bool join = this.resourceInitialized.PublishProcess == null
				? PaneManagerContextEditor.SaveLine(1635680) != 0
				: (create ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635676);
			if (join)
			{
				// Looks up the same address in the join device. A hit absorbs the new node's infos
				// and becomes the node committed below; a miss attaches the new node to that
				// device.
				NodeProvider joinNode = this.resourceInitialized.PublishProcess.ExtractTemplate.AttachNetwork[newItem.ClearResource];
				if (joinNode != null)
				{
					newItem.FreeActivator();
					joinNode.FreeActivator();
					for (int i = PaneManagerContextEditor.SaveLine(1635684); i < newItem.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1635688))
					{
						newItem.QuoteComponent[i].RegisterMenuItem = null;
						joinNode.QuoteComponent.Add(newItem.QuoteComponent[i]);
					}
					newItem = joinNode;
				}
				else
				{
					this.resourceInitialized.PublishProcess.ExtractTemplate.AttachNetwork.AttachDrive(newItem);
				}
			}

			// commit adding
			if (create ? PaneManagerContextEditor.SaveLine(1635696) != 0 : this.IndexOf(newItem) == PaneManagerContextEditor.SaveLine(1635692))
            {
                base.InsertItem(index, newItem);
            }
        }

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.Generic.Collection&lt;T&gt;.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// Read before any unlinking because base.RemoveItem runs last.
			NodeProvider node = base[index];

			if (resourceInitialized != null)
			{
				// invalidate node
				for (int i = node.QuoteComponent.Count - PaneManagerContextEditor.SaveLine(1635700); (i < PaneManagerContextEditor.SaveLine(1635708) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635712); i-= PaneManagerContextEditor.SaveLine(1635704))
				{
					if (node.QuoteComponent[i].FormatPartition == resourceInitialized)
						node.QuoteComponent.Remove(node.QuoteComponent[i]);
				}

				// remove node from join node device
				bool unjoin = node.QuoteComponent.Count != 0
					? PaneManagerContextEditor.SaveLine(1635716) != 0
					: resourceInitialized.PublishProcess != null;
				if (unjoin)
				{
					bool removed = resourceInitialized.PublishProcess.ExtractTemplate.AttachNetwork.Remove(node);
				}
			}
			else
			{
				// invalidate link
                for (int i = node.QuoteComponent.Count - PaneManagerContextEditor.SaveLine(1635720); (i < PaneManagerContextEditor.SaveLine(1635728) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635732); i-= PaneManagerContextEditor.SaveLine(1635724))
				{
					if (node.QuoteComponent[i].FormatPartition != null)
					{
						bool removed = node.QuoteComponent[i].FormatPartition.CloseSolution.Remove(node.QuoteComponent[i]);
					}
				}

				// clear node nameProviderParam
				this.nameProviderParam.ReplaceTextFile(node);
			}

			// remove node
			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all elements from the System.Collections.Generic.Collection&lt;T&gt;.
		/// </summary>
		protected override void ClearItems()
		{
			// The count is taken before removal, because each RemoveAt shrinks the collection.
			int count = this.Count;

			if (resourceInitialized != null)
			{
				// Removes from the end through RemoveAt, so the RemoveItem override unlinks each
				// node in turn.
				for (int i = count - PaneManagerContextEditor.SaveLine(1635736); (i < PaneManagerContextEditor.SaveLine(1635744) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635748); i-= PaneManagerContextEditor.SaveLine(1635740))
				{
					RemoveAt(i);
				}
			}
			else
			{
                // Without an invoker, nodes are not unlinked one by one; every non-null
                // UnregisterTreeNode list of the device is cleared instead.
                for (int i = PaneManagerContextEditor.SaveLine(1635752); i < this.nameProviderParam.EditSymbol.NavigateAssembly.Count; i += PaneManagerContextEditor.SaveLine(1635756))
				{
					if (this.nameProviderParam.EditSymbol.NavigateAssembly[i].UnregisterTreeNode != null)
						this.nameProviderParam.EditSymbol.NavigateAssembly[i].UnregisterTreeNode.Clear();
				}
			}

			base.ClearItems();
		}

        /// <summary>
        /// Удаляет ноду из собственного списка.
        /// </summary>
        /// <param name="node">Нода.</param>
		internal void ToggleDatabase(NodeProvider node)
		{
			// find node
			int index = this.IndexOf(node);

			// remove node
			if ((index == PaneManagerContextEditor.SaveLine(1635760) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635764))
				base.RemoveItem(index);
		}

        /// <summary>
        /// Добавляет ноду  в список собственных узлов.
        /// </summary>
        /// <param name="node">Нода.</param>
        internal void EditConfig(NodeProvider node)
		{
			// find node
			int index = this.IndexOf(node);

			// add node
			if (index == PaneManagerContextEditor.SaveLine(1635768))
			{
				base.InsertItem(this.Count, node);
                if (nameProviderParam != null)
					node.LoadReference = nameProviderParam;
			}
		}

		/// <summary>
		/// Inserts node at index through base.InsertItem when the IndexOf test passes; no linking
		/// or merging happens.
		/// </summary>
		internal void RemoveProcess(int index, NodeProvider node)
		{
			// find node
			if (this.IndexOf(node) == PaneManagerContextEditor.SaveLine(1635772))
				base.InsertItem(index, node);
		}

		/// <summary>
		/// Searches every info of every node for the first one whose BatchBuildQueue is the given
		/// description, and returns null when none matches; the cost grows with the total number of
		/// infos.
		/// </summary>
		internal PaneConverter DisposeMethod(AddinHelper nodeDescription)
		{
			NodeProvider node;
			ConfigLayout dataNames;

			for (int i = PaneManagerContextEditor.SaveLine(1635776); i < this.Count; i += PaneManagerContextEditor.SaveLine(1635788))
			{
				node = base[i];
				dataNames = node.QuoteComponent;
				for (int j = PaneManagerContextEditor.SaveLine(1635780); j < dataNames.Count; j += PaneManagerContextEditor.SaveLine(1635784))
				{
					if (dataNames[j].BatchBuildQueue == nodeDescription)
						return dataNames[j];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets or sets the element with the specified key.
		/// </summary>
		/// <param name="address">Address.</param>
		/// <returns>Node (or null if is not presented).</returns>
		[IndexerName("ExitAssistant")]
		public NodeProvider this[string address]
		{
			get
			{
				for (int i = PaneManagerContextEditor.SaveLine(1635792); i < this.Count; i+= PaneManagerContextEditor.SaveLine(1635796))
				{
					if (base[i].ClearResource == address)
						return base[i];
				}

				return null;
			}
		}

		/// <summary>
		/// Removes first node with name matching specified address from current device.
		/// </summary>
		/// <param name="address">Data address.</param>
		public void EditSymbol(string address)
		{
			// An unknown address is ignored. Collection.Remove calls RemoveItem, so a found node
			// goes through the override's unlinking.
			NodeProvider node = this[address];

			if (node != null)
			{
				bool removed = base.Remove(node);
			}
		}
	}
}
