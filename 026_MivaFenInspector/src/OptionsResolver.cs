using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a PDF statement processor.
	/// </summary>
	public abstract class OptionsResolver
	{
		#region Fields

		/// <summary>
		/// Holds the PDF syntax handler.
		/// </summary>
		protected TextFileStack lineAvailable;

		/// <summary>
		/// Holds the namespace cache.
		/// </summary>
		protected byte[] managerInitialized;

		/// <summary>
		/// Holds the value indicating whether the node contents are maintained.
		/// </summary>
		protected bool activeMessage;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the OptionsResolver class.
		/// </summary>
		public OptionsResolver()
		{
			// A new buffer is allocated for each processor and passed to each SymbolTable it
			// creates.
			managerInitialized = new byte[PaneManagerContextEditor.SaveLine(2640034)];
			// The default comes from a lookup; callers can change it through SortRegistry before
			// visiting.
			activeMessage = PaneManagerContextEditor.SaveLine(2640038) != 0;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the PDF syntax handler.
		/// </summary>
		public TextFileStack PublishProcess
		{
			get
			{
				return lineAvailable;
			}
			internal set
			{
				lineAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the node contents are maintained.
		/// </summary>
		public bool SortRegistry
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		#endregion Properties

		#region Internal Methods

		/// <summary>
		/// Visits the syntax node.
		/// </summary>
		internal virtual void AttachDrive()
		{
			// The EditView hook always runs before any parsing, and PublishBookmark always runs
			// after it, even when nothing is parsed.
			EditView();

			// If the handler has no entry under the key, or the entry is of another type, the node
			// list is rebuilt from the handler's ClearResource.
			SolutionList syntaxNodes = lineAvailable.ClearResource[SelectionLoader.pathPosition] as SolutionList;

			if (syntaxNodes == null)
			{
				syntaxNodes = new SolutionList();
				syntaxNodes.ExtractOutline(PublishProcess.ClearResource);
			}

			if (syntaxNodes != null)
			{
				SymbolTable renderingContext = new SymbolTable(lineAvailable, this, managerInitialized);
				// The rendering context gets the handler both through its constructor and through
				// SaveMenu.
				renderingContext.SaveMenu = lineAvailable;

				DirectoryContext contentStreamData = new DirectoryContext();

				for (int i = PaneManagerContextEditor.SaveLine(2640010); i < syntaxNodes.OpenQueue; i += PaneManagerContextEditor.SaveLine(2640018))
				{
					// Entries of other types are skipped, so they add no data to the combined
					// stream.
					WindowType op = syntaxNodes[i] as WindowType;

					if (op != null)
					{
						contentStreamData.QuoteComponent(op.SaveMenu);
						// A separator byte follows each piece so that tokens from separate pieces
						// do not join.
						contentStreamData.WriteByte((byte)PaneManagerContextEditor.SaveLine(2640014));
					}
				}

				// The position is reset after writing, because parsing reads from the current
				// position.
				contentStreamData.Position = PaneManagerContextEditor.SaveLine(2640022);

				renderingContext.AllocateBookmark(contentStreamData, PaneManagerContextEditor.SaveLine(2640026) != 0, PaneManagerContextEditor.SaveLine(2640030) != 0);
				renderingContext.UncheckDirectory();
			}

			PublishBookmark();
		}

		/// <summary>
		/// Visits the syntax node using the specified data.
		/// </summary>
		internal void CloseSolution(WindowType lineAvailable)
		{
			// The handler is swapped only for this one visit and restored afterwards, so nested
			// visits see their own data.
			TextFileStack temp = this.lineAvailable;
			this.lineAvailable = new DeviceConverter(lineAvailable);

			AttachDrive();

			this.lineAvailable = temp;
		}

		/// <summary>
		/// Visits the stream start syntax node.
		/// </summary>
		internal void UnregisterTreeNode(AddinHelper lineAvailable)
		{
			// Nothing is visited, and no hooks run, when the resource does not resolve to a
			// DeviceType.
			DeviceType items = MenuItemTree.ReplaceComponent(lineAvailable) as DeviceType;

			if (items != null)
			{
				TextFileStack temp = this.lineAvailable;
				this.lineAvailable = items.EditConfig;

				AttachDrive();

				this.lineAvailable = temp;
			}
		}

		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// Visits the document start syntax node.
		/// </summary>
		public virtual void ToggleDatabase()
		{
		}

		/// <summary>
		/// Visits the document end syntax node.
		/// </summary>
		public virtual void EditConfig()
		{
		}

		/// <summary>
		/// Visits the xref data syntax node.
		/// </summary>
		public virtual void RemoveProcess()
		{
		}

		/// <summary>
		/// Visits the comment syntax node.
		/// </summary>
		public virtual void DisposeMethod()
		{
		}

		/// <summary>
		/// Visits the empty data syntax node.
		/// </summary>
		public virtual void ExitAssistant()
		{
		}

		/// <summary>
		/// Visits the boolean data syntax node.
		/// </summary>
		public virtual void EditSymbol()
		{
		}

		/// <summary>
		/// Visits the numeric data syntax node.
		/// </summary>
		public virtual void AttachNetwork()
		{
		}

		/// <summary>
		/// Visits the string data syntax node.
		/// </summary>
		public virtual void ReduceDialog()
		{
		}

		/// <summary>
		/// Visits the operator data syntax node.
		/// </summary>
		public virtual void JoinEmulator()
		{
		}

		/// <summary>
		/// Visits the array start syntax node.
		/// </summary>
		public virtual void CopyLine(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the array end syntax node.
		/// </summary>
		public virtual void ReplaceTextFile(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the dictionary start syntax node.
		/// </summary>
		public virtual void HidePartition(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the dictionary end syntax node.
		/// </summary>
		public virtual void DetachStore(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the date syntax node.
		/// </summary>
		public virtual void PublishReference(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the file identifier syntax node.
		/// </summary>
		public virtual void ProcessMenu(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the apostrophe operator syntax node.
		/// </summary>
		public virtual void SelectMenuItem(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the quotation mark operator syntax node.
		/// </summary>
		public virtual void DisableAssistant(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the beta set closed bottom syntax node.
		/// </summary>
		public virtual void AddAssembly(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the beta set closed top and bottom syntax node.
		/// </summary>
		public virtual void CopyMethod(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the beta set closed top syntax node.
		/// </summary>
		public virtual void DisposeGroup(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the complex beta set closed bottom syntax node.
		/// </summary>
		public virtual void SaveAspect(DialogLayout lineAvailable)
		{
		}

		/// <summary>
		/// Visits the left square bracket operator syntax node.
		/// </summary>
		public virtual void OrderComponent(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
		}

		/// <summary>
		/// Visits the right square bracket operator syntax node.
		/// </summary>
		public virtual void ExitToolbar(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
		}

		/// <summary>
		/// Visits the move text operator syntax node.
		/// </summary>
		public virtual void EditBuilder(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
		}

		/// <summary>
		/// Visits the gray color syntax node.
		/// </summary>
		public virtual void FreeView(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
		}

		/// <summary>
		/// Visits the graphics state operator syntax node.
		/// </summary>
		public virtual void RemoveGroup(double lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the color syntax node.
		/// </summary>
		public virtual void ShowConnection(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
		}

		/// <summary>
		/// Visits the text state operator syntax node.
		/// </summary>
		public virtual void SelectProcess(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the line style operator syntax node.
		/// </summary>
		public virtual void DetachVector(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the special graphics state operator syntax node.
		/// </summary>
		public virtual void BuildBitmap(double lineAvailable, double managerInitialized, double activeMessage)
		{
		}

		/// <summary>
		/// Visits the matrix operator syntax node.
		/// </summary>
		public virtual void CloneMenuItem(double lineAvailable, double managerInitialized, double activeMessage)
		{
		}

		/// <summary>
		/// Visits the text position operator syntax node.
		/// </summary>
		public virtual void DetachRegistry(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
		}

		/// <summary>
		/// Visits the cubic bezier operator syntax node.
		/// </summary>
		public virtual void ResolveNetwork(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
		}

		/// <summary>
		/// Visits the line width operator syntax node.
		/// </summary>
		public virtual void ViewVector(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the marked content operator syntax node.
		/// </summary>
		public virtual void LoadReference(int lineAvailable)
		{
		}

		/// <summary>
		/// Visits the except xref data syntax node.
		/// </summary>
		public virtual void QuoteComponent(int lineAvailable)
		{
		}

		/// <summary>
		/// Visits the dash operator syntax node.
		/// </summary>
		public virtual void ChangeDomain(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the cmyk fill and stroke syntax node.
		/// </summary>
		public virtual void CleanComponent(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the vertical curve operator syntax node.
		/// </summary>
		public virtual void ClearResource(double[] lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the rectangle parameters operator syntax node.
		/// </summary>
		public virtual void ResolveImage(double lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the rgb fill and stroke syntax node.
		/// </summary>
		public virtual void SelectIcon(double lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the color space selection operator syntax node.
		/// </summary>
		public virtual void SaveDevice(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
		}

		/// <summary>
		/// Visits the clipping path operator syntax node.
		/// </summary>
		public virtual void ExtractStub(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the vertical line operator syntax node.
		/// </summary>
		public virtual void AttachCommand(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the gray fill and stroke syntax node.
		/// </summary>
		public virtual void FormatTeltanex(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the color space selection and pattern syntax node.
		/// </summary>
		public virtual void LoadCommand(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the rendering intent operator syntax node.
		/// </summary>
		public virtual void IncreaseDockingPane(double lineAvailable)
		{
		}

		/// <summary>
		/// Visits the extended graphics state selection operator syntax node.
		/// </summary>
		public virtual void CheckAddin(int lineAvailable)
		{
		}

		/// <summary>
		/// Visits the shading pattern operator syntax node.
		/// </summary>
		public virtual void NavigateAssembly(double lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the pattern selection operator syntax node.
		/// </summary>
		public virtual void FreeActivator(double lineAvailable, double managerInitialized)
		{
		}

		/// <summary>
		/// Visits the line join style operator syntax node.
		/// </summary>
		public virtual void ExtractTemplate(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
		}

		/// <summary>
		/// Visits the line cap style operator syntax node.
		/// </summary>
		public virtual void OpenQueue(DriveLoader lineAvailable, double managerInitialized, AddinHelper activeMessage)
		{
		}

		/// <summary>
		/// Visits the text selection operator syntax node.
		/// </summary>
		public virtual void TestOutline(BuilderResolver lineAvailable, ClientInfo managerInitialized)
		{
		}

		/// <summary>
		/// Visits the flatness tolerance operator syntax node.
		/// </summary>
		public virtual void ExtractOutline(SolutionList lineAvailable, ClientInfo managerInitialized)
		{
		}

		/// <summary>
		/// Visits the text rendering mode operator syntax node.
		/// </summary>
		public virtual void ExitImage(BuilderResolver lineAvailable, ClientInfo managerInitialized)
		{
		}

		/// <summary>
		/// Visits the miter limit operator syntax node.
		/// </summary>
		public virtual void AddAspect(BuilderResolver lineAvailable, double managerInitialized, double activeMessage, ClientInfo lastPropStore)
		{
		}

		/// <summary>
		/// Visits the character and word spacing operator syntax node.
		/// </summary>
		public virtual void DeployNode(double[] lineAvailable)
		{
		}

		/// <summary>
		/// Visits the character spacing operator syntax node.
		/// </summary>
		public virtual void TestSelection(double[] lineAvailable)
		{
		}

		/// <summary>
		/// Visits the move text set leading operator syntax node.
		/// </summary>
		public virtual void QuoteWindow(double[] lineAvailable, DriveLoader managerInitialized)
		{
		}

		/// <summary>
		/// Visits the text rise operator syntax node.
		/// </summary>
		public virtual void AttachBitmap(double[] lineAvailable, DriveLoader managerInitialized)
		{
		}

		/// <summary>
		/// Visits the destination transformation operator syntax node.
		/// </summary>
		public virtual void PublishPane(DriveLoader lineAvailable, SolutionOptions managerInitialized)
		{
		}

		/// <summary>
		/// Visits the procset resource syntax node.
		/// </summary>
		public virtual void BatchBuildNetwork(DriveLoader lineAvailable, SolutionOptions managerInitialized)
		{
		}

		/// <summary>
		/// Visits the font resource syntax node.
		/// </summary>
		public virtual void AddStub(DriveLoader lineAvailable, AddinHelper managerInitialized)
		{
		}

		/// <summary>
		/// Visits the extended graphics state resource syntax node.
		/// </summary>
		public virtual void DetachClient(DriveLoader lineAvailable, AddinHelper managerInitialized)
		{
		}

		/// <summary>
		/// Visits the shading resource syntax node.
		/// </summary>
		public virtual void ViewPane(DriveLoader lineAvailable)
		{
		}

		/// <summary>
		/// Visits the pattern resource syntax node.
		/// </summary>
		public virtual void ListControl(DriveLoader lineAvailable, AddinHelper managerInitialized)
		{
		}

		/// <summary>
		/// Visits the color space resource syntax node.
		/// </summary>
		public virtual void ExtractSelection(DriveLoader lineAvailable)
		{
		}

		/// <summary>
		/// Visits the x object resource syntax node.
		/// </summary>
		public virtual void SavePage(DriveLoader lineAvailable, AddinHelper managerInitialized)
		{
		}

		/// <summary>
		/// Visits the properties resource syntax node.
		/// </summary>
		public virtual void AddMethod(DriveLoader lineAvailable)
		{
		}

		/// <summary>
		/// Visits the external object syntax node.
		/// </summary>
		public virtual void SaveEmulator(DriveLoader lineAvailable, WindowType managerInitialized, ControlDesigner activeMessage)
		{
		}

		/// <summary>
		/// Visits the image syntax node.
		/// </summary>
		public virtual void FindIcon(DriveLoader lineAvailable, WindowType managerInitialized)
		{
		}

		/// <summary>
		/// Visits the resource syntax node.
		/// </summary>
		public virtual void ProcessControl(AddinHelper lineAvailable, ControlDesigner managerInitialized)
		{
		}

		/// <summary>
		/// Visits the end of document syntax node.
		/// </summary>
		public virtual void EditView()
		{
		}

		/// <summary>
		/// Visits the end of parse syntax node.
		/// </summary>
		public virtual void PublishBookmark()
		{
		}

		#endregion Public Methods
	}
}
