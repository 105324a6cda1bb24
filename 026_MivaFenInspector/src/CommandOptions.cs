/*
 * Keeps print settings for a PaneConverter in two places: private fields holding typed objects,
 * and AddinHelper containers in BatchBuildQueue under the SelectionLoader.lastWindow and
 * SelectionLoader.outputCount keys. Several property setters write through to those containers.
 * They create a container on first use and remove it when clearing an entry leaves its
 * PublishBookmark at 0. PublishProcess works the other way, rebuilding the fields from the stored
 * WindowType entries. Most setters then call SortRegistry, which builds a new CleanPackage from
 * UnregisterTreeNode's two dimensions and updates managerHandle.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The <see cref="CommandOptions"/> class represents
	///  document printer settings.
	/// </summary>
	public class CommandOptions : PaneConverter
	{

		#region Private Fields

		/// <summary>
		/// The document printing page margins.
		/// </summary>
		private ContextSettings documentMargins;

		/// <summary>
		/// The page printing page margins.
		/// </summary>
		private ContextSettings pageMargins;

		/// <summary>
		/// The document printing page settings.
		/// </summary>
		private DeviceConverter documentPageSettings;

		/// <summary>
		/// The setup dialog settings.
		/// </summary>
		private ActionList pageSetupDialogSettings;

		#endregion

		#region Public Constructors

		/// <summary>
		/// The default constructor for the <see cref="CommandOptions"/> class.
		/// </summary>
		public CommandOptions() : base()
		{
			// A new instance starts with HidePath set to PackageSerializer.DisposeServer, while
			// the internal constructor below leaves HidePath to the base constructor.
			this.HidePath = PackageSerializer.DisposeServer;
		}

		#endregion

		#region Internal Constructors

		/// <summary>
		/// The constructor with parameters for the <see cref="CommandOptions"/> class.
		/// </summary>
		internal CommandOptions(AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
		{

		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Yields RegisterMenuItem only when it is a Stub, and null for any other value, including
		/// null.
		/// </summary>
		internal Stub ToggleMethod
		{
			get
			{
				return this.RegisterMenuItem as Stub;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the document printer page margins.
		/// </summary>
		public ContextSettings EditProcess
		{
			get { return this.documentMargins; }
			set
			{
				// Values that compare equal return at once, so assigning the same margins again
				// does not touch BatchBuildQueue.
				if (this.documentMargins != value)
				{
					this.documentMargins = value;

					if (this.documentMargins != null)
					{
						// The lastWindow container is created lazily, and the margins are stored
						// as their ClearResource under the currentData key, beside any other
						// entries the container already holds.
						if (!(BatchBuildQueue[SelectionLoader.lastWindow] is AddinHelper batchesSetting))
						{
							batchesSetting = new AddinHelper();
							BatchBuildQueue[SelectionLoader.lastWindow] = batchesSetting;
						}

						batchesSetting[SelectionLoader.currentData] = this.documentMargins.ClearResource;
					}
					else
					{
						// Clearing removes only the currentData entry, and the lastWindow
						// container itself is dropped when PublishBookmark then reads 0. This
						// setter, like ConnectConfig, does not call SortRegistry.
						if (BatchBuildQueue[SelectionLoader.lastWindow] is AddinHelper batchesSetting)
						{
							batchesSetting[SelectionLoader.currentData] = null;

							if (batchesSetting.PublishBookmark == 0)
							{
								BatchBuildQueue[SelectionLoader.lastWindow] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the page printer page margins.
		/// </summary>
		public ContextSettings ConnectConfig
		{
			get { return this.pageMargins; }
			set
			{
				// Same scheme as EditProcess in the same lastWindow container but under the
				// outputLength key, so both margin sets share one container.
				if (this.pageMargins != value)
				{
					this.pageMargins = value;

					if (this.pageMargins != null)
					{
						if (!(BatchBuildQueue[SelectionLoader.lastWindow] is AddinHelper batchesSetting))
						{
							batchesSetting = new AddinHelper();
							BatchBuildQueue[SelectionLoader.lastWindow] = batchesSetting;
						}

						batchesSetting[SelectionLoader.outputLength] = this.pageMargins.ClearResource;
					}
					else
					{
						if (BatchBuildQueue[SelectionLoader.lastWindow] is AddinHelper batchesSetting)
						{
							batchesSetting[SelectionLoader.outputLength] = null;

							if (batchesSetting.PublishBookmark == 0)
							{
								BatchBuildQueue[SelectionLoader.lastWindow] = null;
							}
						}
					}
				}
			}
		}

		public RegistrySet LoadBitmap
		{
			get
			{
				RegistrySet paperOrientation = RegistrySet.lineAvailable;
				// Reads the stored value with an empty-string default: "L" and "S" both map to
				// RegistrySet.managerInitialized, while "T", an empty result and any other text
				// give RegistrySet.lineAvailable.
				string stringValue = BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49316), String.Empty);

				switch (stringValue)
				{
					case "L":
						paperOrientation = RegistrySet.managerInitialized;
						break;

					case "S":
						paperOrientation = RegistrySet.managerInitialized;
						break;

					case "T":
						paperOrientation = RegistrySet.lineAvailable;
						break;
				}

				return paperOrientation;
			}
			set
			{
				// Stores a DriveLoader named "PaperOrientation" plus the leading characters of the
				// enum name under the childWrapper key. Substring throws
				// ArgumentOutOfRangeException if the name is shorter than the length SaveLine
				// returns.
				BatchBuildQueue[SelectionLoader.childWrapper] = new DriveLoader($"PaperOrientation{value.ToString().Substring(0, PaneManagerContextEditor.SaveLine(1638704))}");
			}
		}

		public string InsertDisk
		{
			get
			{
				string printerName = String.Empty;

				// Without an outputCount container the printer name is the empty string. With one,
				// CleanPackage supplies the stored text or the empty default.
				if (BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting)
				{
					printerName = batchesSetting.CleanPackage(IconConverterContextEditor.NavigateXmlFile(23355), String.Empty);
				}

				return printerName;
			}
			set
			{
				// Null and empty both clear the logInitialized entry, and the outputCount
				// container is removed when PublishBookmark then reads 0. Any other text is
				// wrapped in a BuilderResolver.
				if (String.IsNullOrEmpty(value))
				{
					if (BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting)
					{
						batchesSetting[SelectionLoader.logInitialized] = null;

						if (batchesSetting.PublishBookmark == 0)
						{
							BatchBuildQueue[SelectionLoader.outputCount] = null;
						}
					}
				}
				else
				{
					if (!(BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting))
					{
						batchesSetting = new AddinHelper();
						BatchBuildQueue[SelectionLoader.outputCount] = batchesSetting;
					}

					batchesSetting[SelectionLoader.logInitialized] = new BuilderResolver(value);
				}

				// SortRegistry runs on every assignment, even when the name is unchanged, because
				// this setter has no equality check.
				this.SortRegistry(PaneManagerContextEditor.SaveLine(1638716) != 0);
			}
		}

		/// <summary>
		/// Gets or sets the document printer page settings.
		/// </summary>
		public DeviceConverter FormatEmulator
		{
			get { return this.documentPageSettings; }
			set
			{
				if (this.documentPageSettings != value)
				{
					this.documentPageSettings = value;

					if (this.documentPageSettings != null)
					{
						// The dialog settings are rebuilt from the new page size only when none
						// exist yet or when RebuildAddin and SaveLine both still hold the
						// AttachDrive values. Any other existing dialog settings are kept.
						if (this.pageSetupDialogSettings == null || (this.pageSetupDialogSettings.RebuildAddin == PaneManagerContextEditor.AttachDrive(1638724) &&
											this.pageSetupDialogSettings.SaveLine == PaneManagerContextEditor.AttachDrive(1638732)))
						{
							this.pageSetupDialogSettings = new ActionList(this.documentPageSettings.QuoteComponent, this.documentPageSettings.ChangeDomain);
						}

						if (!(BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting))
						{
							batchesSetting = new AddinHelper();
							BatchBuildQueue[SelectionLoader.outputCount] = batchesSetting;
						}

						// Stored under parentKeywords in the outputCount container, the same entry
						// PublishProcess turns back into a DeviceConverter.
						batchesSetting[SelectionLoader.parentKeywords] = this.documentPageSettings.ClearResource;
					}
					else
					{
						if (BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting)
						{
							batchesSetting[SelectionLoader.parentKeywords] = null;

							if (batchesSetting.PublishBookmark == 0)
							{
								BatchBuildQueue[SelectionLoader.outputCount] = null;
							}
						}
					}

					// Runs for any change, including a reset to null, but not when the same object
					// is assigned again.
					this.SortRegistry(PaneManagerContextEditor.SaveLine(1638752) != 0);
				}
			}
		}

		/// <summary>
		/// Gets or sets the page setup dialog settings.
		/// </summary>
		public ActionList EnableReference
		{
			get { return this.pageSetupDialogSettings; }
			set
			{
				if (this.pageSetupDialogSettings != value)
				{
					this.pageSetupDialogSettings = value;
					// Only a changed value triggers SortRegistry, and nothing is written to
					// BatchBuildQueue here.
					this.SortRegistry(PaneManagerContextEditor.SaveLine(1638760) != 0);
				}
			}
		}

		/// <summary>
		/// Gets or sets the paper source.
		/// </summary>
		public ResourceStream SelectBitmap
		{
			get
			{
				ResourceStream defaultPageSource = ResourceStream.lineAvailable;

				if (BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting)
				{
					// A missing container yields ResourceStream.lineAvailable.
					defaultPageSource = (ResourceStream)batchesSetting.AttachConnection("PaperSource", PaneManagerContextEditor.SaveLine(1638768));
				}

				return defaultPageSource;
			}
			set
			{
				// The comparison goes through the getter, so a value equal to the stored or
				// default source writes nothing and skips SortRegistry.
				if (this.SelectBitmap != value)
				{
					if (!(BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper batchesSetting))
					{
						batchesSetting = new AddinHelper();
						BatchBuildQueue[SelectionLoader.outputCount] = batchesSetting;
					}

					// The enum is stored as its integer value widened to double, inside a
					// Component under the reasonCollection key.
					batchesSetting[SelectionLoader.reasonCollection] = new Component((double)(int)value);
					this.SortRegistry(PaneManagerContextEditor.SaveLine(1638776) != 0);
				}
			}
		}

		public QueueEditor OrderAssistant
		{
			get
			{
				// Read from BatchBuildQueue by the "PrintAnnotations" name with a SaveLine
				// default, while the setter writes under the optionsCount key.
				return (QueueEditor)BatchBuildQueue.AttachConnection("PrintAnnotations", PaneManagerContextEditor.SaveLine(1638780));
			}
			set
			{
				if (value != this.OrderAssistant)
				{
					BatchBuildQueue[SelectionLoader.optionsCount] = new Component((double)(int)value);
					this.SortRegistry(PaneManagerContextEditor.SaveLine(1638788) != 0);
				}
			}
		}

		# endregion

		#region Internal Methods

		internal override void PublishProcess()
		{
			// The base state is loaded first. Each field below is replaced only when its entry
			// exists and is a WindowType; otherwise it keeps its previous value.
			base.PublishProcess();

			if (BatchBuildQueue[SelectionLoader.lastWindow] is AddinHelper paperMargins)
			{
				if (paperMargins[SelectionLoader.parentSyncObject] is WindowType dialogMargins)
				{
					// Fields are assigned directly rather than through the property setters, so
					// loading writes nothing back to BatchBuildQueue and does not call
					// SortRegistry.
					this.managerHandle = new ContextSettings(dialogMargins);
				}

				if (paperMargins[SelectionLoader.currentData] is WindowType userMargins)
				{
					this.documentMargins = new ContextSettings(userMargins);
				}

				if (paperMargins[SelectionLoader.outputLength] is WindowType formMargins)
				{
					this.pageMargins = new ContextSettings(formMargins);
				}
			}

			if (BatchBuildQueue[SelectionLoader.outputCount] is AddinHelper driverSetting && driverSetting[SelectionLoader.parentKeywords] is WindowType driverValueSettings)
			{
				this.documentPageSettings = new DeviceConverter(driverValueSettings);
			}
		}

		internal override void SortRegistry(bool lineAvailable)
		{
			// Nothing is recomputed while UnregisterTreeNode.ReduceDialog is set.
			if (UnregisterTreeNode.ReduceDialog)
			{
				return;
			}

			ResourceTree formSettings = UnregisterTreeNode;
			int helpName = this.FindPartition;
			double systemParent = formSettings.RemoveProcess;
			double propDialog = formSettings.DisposeMethod;

			// For these four FindPartition values the two dimensions trade places. For example,
			// RemoveProcess 612 and DisposeMethod 792 yield a ContextSettings of (792, 612), while
			// any other value keeps (612, 792).
			if (helpName == PaneManagerContextEditor.SaveLine(1638792) || helpName == PaneManagerContextEditor.SaveLine(1638796) ||
				helpName == PaneManagerContextEditor.SaveLine(1638800) || helpName == PaneManagerContextEditor.SaveLine(1638804))
			{
				double tempProp = systemParent;
				systemParent = propDialog;
				propDialog = tempProp;
			}

			// CleanPackage is replaced before SelectTreeNode runs. Its result is then stored under
			// cancelEnabled in managerHandle's ClearResource before managerHandle is passed to
			// AttachSelection.
			CleanPackage = new ContextSettings(systemParent, propDialog);
			CleanPackage.FindPartition.EditConfig();
			SolutionList defaultSetting = SelectTreeNode();
			this.managerHandle.ClearResource[SelectionLoader.cancelEnabled] = defaultSetting;
			AttachSelection(this.managerHandle, IconConverterContextEditor.NavigateXmlFile(22737));
			reasonPosition = PaneManagerContextEditor.SaveLine(1638812) != 0;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Draws one appearance state of the button (the core library's push button widget does it:
		/// background, border with the down state's own insets, clip to the inner box, then the
		/// caption in the field font). The state names, the operator texts and the font resource
		/// keys it writes are hidden-table values in this part, so it throws that the table is not
		/// shipped.
		/// </summary>
		private void AttachSelection(ContextSettings lineAvailable, string managerInitialized)
		{
			throw HiddenTable.NotShipped();
		}

		private void AttachDisk(System.IO.Stream lineAvailable, string managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
		{
			// Writes a fixed sequence to the stream through BookmarkLoader: the AttachDisk
			// operator with the box (0, 0, activeMessage, lastPropStore), then PutComment with two
			// scale factors, then PutComment, the name followed by InsertPicture, and
			// PaintPicture.
			BookmarkLoader.NavigateXmlFile(lineAvailable, PropertyType.AttachDisk);
			BookmarkLoader.SaveLine(lineAvailable, new double[] { 0, 0, activeMessage, lastPropStore });

			BookmarkLoader.NavigateXmlFile(lineAvailable, PropertyType.PutComment);
			// Each factor divides a target size by the page size; for example, childVariable 300
			// over a QuoteComponent of 150 gives 2. documentPageSettings must be set. Because the
			// division is in double, a zero page dimension yields Infinity or NaN rather than an
			// exception.
			BookmarkLoader.SaveLine(lineAvailable, new double[] { childVariable / this.documentPageSettings.QuoteComponent, messageCollection / this.documentPageSettings.ChangeDomain });

			BookmarkLoader.NavigateXmlFile(lineAvailable, PropertyType.PutComment);
			BookmarkLoader.NavigateXmlFile(lineAvailable, managerInitialized + PropertyType.InsertPicture);
			BookmarkLoader.NavigateXmlFile(lineAvailable, PropertyType.PaintPicture);
		}

		# endregion

	}
}
