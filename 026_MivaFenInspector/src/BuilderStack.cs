/*
 * Keeps a ToolbarTree node whose settings are stored as keyed entries in the inherited
 * BatchBuildQueue dictionary. When one of those settings changes, SortRegistry regenerates a
 * derived WindowType record and its content stream. AttachOptions and CloseControl are views over
 * that dictionary: AttachOptions builds a new MenuType from a stored number array on every read,
 * and CloseControl holds a ResourceDictionary that points back to this node through
 * ReplaceComponent. SelectMenu writes these settings as XML attributes, and ResolveXmlFile reads
 * the same attribute keys back through the property setters, which can trigger a rebuild.
 */
using System;
using System.Xml;


namespace MivaFen.Inspector
{
	public class BuilderStack : ToolbarTree
	{
		#region Fields

		/// <summary>
		/// The extra settings object behind CloseControl. SortRegistry and SelectMenu read
		/// EditConfig, AttachDrive, ToggleDatabase and RemoveProcess from it. When it is null,
		/// SortRegistry uses its built-in defaults.
		/// </summary>
		protected ResourceDictionary lastSyncObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of the <see cref="BuilderStack"/> class.
		/// </summary>
		public BuilderStack()
		{
			// Seeds the dictionary with default entries before the first SortRegistry call, so the
			// initial rebuild has its base values in place.
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.childQuery;
			BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[]
			{
				PaneManagerContextEditor.AttachDrive(2652759),
				PaneManagerContextEditor.AttachDrive(2652771)
			});
			BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(new double[]
			{
				PaneManagerContextEditor.AttachDrive(2652787)
			});
			this.sessionDisposed = StoreContext.messageCollection;
			this.SortRegistry(PaneManagerContextEditor.SaveLine(2652799) != 0);
		}

		/// <summary>
		/// Used when loading from an existing dictionary. The ResourceDictionary is created only if
		/// the timerHandle entry is an AddinHelper; otherwise lastSyncObject stays null.
		/// </summary>
		internal BuilderStack(AddinHelper element)
			: base(element)
		{
			this.sessionDisposed = StoreContext.messageCollection;
			AddinHelper property = element[SelectionLoader.timerHandle] as AddinHelper;
			if (property != null)
			{
				this.lastSyncObject = new ResourceDictionary(property);
				// The back-reference lets the ResourceDictionary reach the node that owns it.
				this.lastSyncObject.ReplaceComponent = this;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets <see cref="MenuType"/>.
		/// </summary>
		public MenuType AttachOptions
		{
			// Returns null when the wrapperMap entry is missing or is not a SolutionList, and also
			// when the array length matches none of the three cases.
			get
			{
				MenuType value = null;
				SolutionList tagValue = BatchBuildQueue[SelectionLoader.wrapperMap] as SolutionList;
				if (tagValue != null)
				{
					double[] windowPosition = tagValue.SavePage();
					int length = windowPosition.Length;
					// The case is chosen by array length relative to a fixed base. The three
					// branches read one, three and four elements, so the length must fit the
					// branch or indexing fails.
					switch (length - PaneManagerContextEditor.SaveLine(2652307))
					{
					case 0:
						value = new ReferenceFactory(windowPosition[0]);
						break;
					case 2:
						// Each of the three components is scaled and offset, then cast to byte.
						// Values outside the byte range after scaling are not clamped here.
						value = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2652315) * windowPosition[0] + PaneManagerContextEditor.AttachDrive(2652327)), (byte)(PaneManagerContextEditor.AttachDrive(2652335) * windowPosition[1] + PaneManagerContextEditor.AttachDrive(2652347)), (byte)(PaneManagerContextEditor.AttachDrive(2652355) * windowPosition[2] + PaneManagerContextEditor.AttachDrive(2652367)));
						break;
					case 3:
						value = new SolutionDictionary(windowPosition[0], windowPosition[1], windowPosition[2], windowPosition[3]);
						break;
					}
				}
				return value;
			}
			set
			{
				// Compares the new value with a freshly built getter result by reference. The body
				// runs only when that comparison yields the fixed flag value.
				if ((object.ReferenceEquals(this.AttachOptions, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652391))
				{
					if (value != null)
					{
						// Only values whose EditBuilder.ResolveNetwork is one of the three
						// accepted PaneLoader members get through. Anything else throws before the
						// dictionary is changed.
						if ((value.EditBuilder.ResolveNetwork != PaneLoader.lastPropStore) && (value.EditBuilder.ResolveNetwork != PaneLoader.managerInitialized) && (value.EditBuilder.ResolveNetwork != PaneLoader.activeMessage))
						{
							throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
						}
						double[] windowPosition = value.FreeView;
						// Stores only the FreeView numbers, not the object. The getter rebuilds a
						// MenuType from this array later.
						BatchBuildQueue[SelectionLoader.wrapperMap] = new SolutionList(windowPosition);
					}
					else
					{
						BatchBuildQueue[SelectionLoader.wrapperMap] = null;
					}
					// Rebuilds the derived record after every accepted change, including clearing
					// to null.
					this.SortRegistry(PaneManagerContextEditor.SaveLine(2652415) != 0);
				}
			}
		}

		public ResourceDictionary CloseControl
		{
			get
			{
				return this.lastSyncObject;
			}
			// A non-null value is mirrored into the dictionary under timerHandle and wired back to
			// this node before the rebuild. The null branch only calls QuoteWindow with a fixed
			// key and does not rebuild.
			set
			{
				this.lastSyncObject = value;
				if (this.lastSyncObject != null)
				{
					BatchBuildQueue[SelectionLoader.timerHandle] = this.lastSyncObject.RebuildAddin;
					this.lastSyncObject.ReplaceComponent = this;
					this.SortRegistry(PaneManagerContextEditor.SaveLine(2652419) != 0);
				}
				else
				{
					BatchBuildQueue.QuoteWindow(IconConverterContextEditor.NavigateXmlFile(30631));
				}
			}
		}

		#endregion

		#region Internal Properties

		internal override ResourceTree UnregisterTreeNode
		{
			get
			{
				return base.UnregisterTreeNode;
			}
			set
			{
				// A new tree node changes the width and height that SortRegistry reads, so the
				// record is rebuilt right after the base setter.
				base.UnregisterTreeNode = value;
				this.SortRegistry(PaneManagerContextEditor.SaveLine(2652423) != 0);
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Builds a complete WindowType from the current settings and stores it under lastWindow,
		/// then wraps it in a new ContextSettings as managerHandle. The element argument is not
		/// consulted.
		/// </summary>
		internal override void SortRegistry(bool element)
		{
			// Returning early here leaves both the lastWindow entry and managerHandle unchanged.
			if (this.rootWindow)
			{
				return;
			}
			WindowType property = new WindowType();
			property[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			property[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
			property[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2652427));
			SolutionList solutionList = new SolutionList();
			solutionList.ExtractOutline(SelectionLoader.filterInstance);
			AddinHelper tagValue = new AddinHelper();
			tagValue[SelectionLoader.previousVariable] = solutionList;
			string str = "";
			// The extra AspectStack entry is added only when CleanSolution lies in a half-open
			// range [lower, upper). In that case str gets a fixed string that is written first
			// into the stream.
			if ((this.CleanSolution < PaneManagerContextEditor.AttachDrive(2652435)) && (this.CleanSolution >= PaneManagerContextEditor.AttachDrive(2652443)))
			{
				AspectStack treeNames = new AspectStack();
				treeNames[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
				treeNames[SelectionLoader.logInitialized] = new Component(this.CleanSolution);
				treeNames[SelectionLoader.outputDisposed] = new Component(this.CleanSolution);
				AddinHelper attributes = new AddinHelper();
				attributes[IconConverterContextEditor.NavigateXmlFile(654975)] = treeNames;
				tagValue[SelectionLoader.namesDisposed] = attributes;
				str = IconConverterContextEditor.NavigateXmlFile(654992);
			}
			property[SelectionLoader.previousKeywords] = tagValue;
			ResourceTree unregisterTreeNode = this.UnregisterTreeNode;
			double width = unregisterTreeNode.RemoveProcess;
			double height = unregisterTreeNode.DisposeMethod;
			int orientation = this.FindPartition;
			// For four specific orientation values, width and height are swapped. Example:
			// RemoveProcess 100 and DisposeMethod 50 become width 50 and height 100.
			if ((orientation == PaneManagerContextEditor.SaveLine(2652459)) || (orientation == PaneManagerContextEditor.SaveLine(2652463)) || (orientation == PaneManagerContextEditor.SaveLine(2652467)) || (orientation == PaneManagerContextEditor.SaveLine(2652471)))
			{
				width = unregisterTreeNode.DisposeMethod;
				height = unregisterTreeNode.RemoveProcess;
			}
			double[] attributesOnly = new double[]
			{
				width,
				height
			};
			property[SelectionLoader.namesCache] = new SolutionList(attributesOnly);
			// namesCache keeps the unrotated size array, while cancelEnabled stores the frame that
			// SelectionLayout derives from that size and the orientation.
			double[] frame = SelectionLayout.SaveLine(attributesOnly, orientation);
			property[SelectionLoader.cancelEnabled] = new SolutionList(frame);
			property.RemoveImage = new DirectoryContext();
			BookmarkLoader.NavigateXmlFile(property.RemoveImage, str);
			// Holds four prefixes, and pos indexes into it at the final write. The first prefix is
			// empty, so pos must stay between 0 and 3.
			string[] attributeNameBuffer = new string[]
			{
				"",
				IconConverterContextEditor.NavigateXmlFile(21785),
				IconConverterContextEditor.NavigateXmlFile(35112),
				IconConverterContextEditor.NavigateXmlFile(13887)
			};
			int pos = PaneManagerContextEditor.SaveLine(2652511);
			double num5 = PaneManagerContextEditor.AttachDrive(2652515);
			BookmarkEditor apply = BookmarkEditor.lineAvailable;
			double[] relative = null;
			// Defaults for num5, apply and relative are replaced only when a settings object
			// exists.
			if (this.lastSyncObject != null)
			{
				num5 = this.lastSyncObject.EditConfig;
				apply = this.lastSyncObject.AttachDrive;
				relative = this.lastSyncObject.ToggleDatabase;
			}
			MenuType editorConfig = this.CleanOptions();
			int currentXmlAttribute;
			// The editorConfig branch resets pos and writes its reference only when CleanOptions
			// returns a value and num5 exceeds the threshold.
			if ((editorConfig != null) && (num5 > PaneManagerContextEditor.AttachDrive(2652527)))
			{
				currentXmlAttribute = editorConfig.PublishReference(this.idAvailable, PaneManagerContextEditor.SaveLine(2652539));
				BookmarkLoader.OrderPartition(property.RemoveImage, this.idAvailable, PaneManagerContextEditor.SaveLine(2652543), currentXmlAttribute, PaneManagerContextEditor.SaveLine(2652547) != 0);
				pos = PaneManagerContextEditor.SaveLine(2652551);
			}
			int num3;
			// The AttachOptions branch adds to pos instead of resetting it, so both branches
			// together select a different prefix than either one alone.
			if (this.AttachOptions != null)
			{
				num3 = this.AttachOptions.PublishReference(this.idAvailable, PaneManagerContextEditor.SaveLine(2652555));
				BookmarkLoader.OrderPartition(property.RemoveImage, this.idAvailable, PaneManagerContextEditor.SaveLine(2652559), num3, PaneManagerContextEditor.SaveLine(2652563) != 0);
				pos += PaneManagerContextEditor.SaveLine(2652567);
			}
			if (num5 > PaneManagerContextEditor.AttachDrive(2652571))
			{
				BookmarkLoader.SaveLine(property.RemoveImage, new double[]
				{
					num5
				});
				BookmarkLoader.NavigateXmlFile(property.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31227));
			}
			// When relative is missing for this mode, it is derived from num5 by two fixed factors
			// before being written between the surrounding strings.
			if (apply == BookmarkEditor.lineAvailable)
			{
				if (relative == null)
				{
					relative = new double[]
					{
						num5 * PaneManagerContextEditor.AttachDrive(2652599),
						num5 * PaneManagerContextEditor.AttachDrive(2652611)
					};
				}
				BookmarkLoader.NavigateXmlFile(property.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184893));
				BookmarkLoader.NavigateXmlFile(property.RemoveImage, IconConverterContextEditor.NavigateXmlFile(21407));
				BookmarkLoader.SaveLine(property.RemoveImage, relative);
				BookmarkLoader.NavigateXmlFile(property.RemoveImage, IconConverterContextEditor.NavigateXmlFile(184902));
			}
			// Writes an array inset by num5: two fractions of num5 followed by width-num5 and
			// height-num5. Example: width 100, height 50 and num5 2 give 98 and 48 for the last
			// two values.
			BookmarkLoader.SaveLine(property.RemoveImage, new double[]
			{
				num5 / PaneManagerContextEditor.AttachDrive(2652627),
				num5 / PaneManagerContextEditor.AttachDrive(2652639),
				width - num5,
				height - num5
			});
			BookmarkLoader.NavigateXmlFile(property.RemoveImage, IconConverterContextEditor.NavigateXmlFile(664185));
			BookmarkLoader.NavigateXmlFile(property.RemoveImage, attributeNameBuffer[pos] + IconConverterContextEditor.NavigateXmlFile(31324));
			// The finished stream is passed through StubService.DisposeMethod, and the returned
			// object replaces it.
			property.RemoveImage = StubService.DisposeMethod(property.RemoveImage);
			property[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			AddinHelper tagValue2 = new AddinHelper();
			tagValue2[SelectionLoader.parentSyncObject] = property;
			// The record is nested under parentSyncObject inside a new AddinHelper before being
			// stored, replacing any earlier lastWindow entry.
			BatchBuildQueue[SelectionLoader.lastWindow] = tagValue2;
			this.managerHandle = new ContextSettings(property);
		}

		/// <summary>
		/// Opens the element with a fixed name. The return value comes from a constant and does not
		/// depend on element.
		/// </summary>
		protected override bool CleanAssistant(XmlWriter element)
		{
			element.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(34306));
			return PaneManagerContextEditor.SaveLine(2652655) != 0;
		}

		protected override void SelectMenu(XmlWriter element)
		{
			base.SelectMenu(element);
			MenuType attributeValue = this.AttachOptions;
			if (attributeValue != null)
			{
				// AttachOptions is serialized only when the getter returns non-null.
				// ResolveXmlFile reads the same key back through PackageSerializer.QuoteStore.
				element.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655019), attributeValue.ProcessMenu().IncreaseDrive());
			}
			if (this.lastSyncObject != null)
			{
				MenuType value = this.lastSyncObject.RemoveProcess;
				if (value != null)
				{
					element.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), value.ProcessMenu().IncreaseDrive());
				}
				// The invariant culture keeps the decimal separator stable, so ResolveXmlFile can
				// parse the value with InvariantCulture.
				element.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(98321), string.Format(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655059), this.lastSyncObject.EditConfig));
				double[] threadUsage = this.lastSyncObject.ToggleDatabase;
				if (threadUsage != null)
				{
					System.Text.StringBuilder threadUsageBuilder = new System.Text.StringBuilder();
					// Each element is appended with the same format string. ResolveXmlFile splits
					// this text on a single character to rebuild the array.
					for (int i = PaneManagerContextEditor.SaveLine(2652667); i < threadUsage.Length; i += PaneManagerContextEditor.SaveLine(2652679))
					{
						threadUsageBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(655080), threadUsage[i]);
					}
					element.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655109), threadUsageBuilder.ToString());
				}
				bool allowRedo = PaneManagerContextEditor.SaveLine(2652683) != 0;
				// allowRedo starts from a fixed flag and is recomputed only when a captionID
				// dictionary exists, by comparing its parentKeywords value with a threshold.
				AddinHelper property = BatchBuildQueue[SelectionLoader.captionID] as AddinHelper;
				if (property != null)
				{
					allowRedo = property.AttachConnection(SelectionLoader.parentKeywords, PaneManagerContextEditor.SaveLine(2652687)) > PaneManagerContextEditor.SaveLine(2652691);
				}
				// The AttachDrive attribute is written in lower case. ResolveXmlFile matches it
				// against five fixed strings.
				if ((allowRedo ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652695))
				{
					element.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(533535), this.lastSyncObject.AttachDrive.ToString().ToLower());
				}
			}
		}

		/// <summary>
		/// Reads back the attribute keys that SelectMenu writes. AttachOptions and CloseControl are
		/// assigned through their setters, so the existing dictionary entries are updated too.
		/// </summary>
		internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode element, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
		{
			base.ResolveXmlFile(element, managerInitialized);
			string value;
			if (element.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655019)), out value))
			{
				this.AttachOptions = PackageSerializer.QuoteStore(value);
			}
			// Always replaces CloseControl with a fresh ResourceDictionary, even if none of its
			// attributes are present. The non-null setter rebuilds immediately, before the fields
			// below are filled.
			this.CloseControl = new ResourceDictionary();
			string value2;
			if (element.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out value2))
			{
				this.CloseControl.RemoveProcess = PackageSerializer.QuoteStore(value2);
			}
			string @string;
			double num;
			if (element.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(98321)), out @string))
			{
				// The parse result is ignored. On failure TryParse yields 0, so EditConfig becomes
				// 0.
				bool syntaxXmlAttributes = double.TryParse(@string, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2652699), System.Globalization.CultureInfo.InvariantCulture, out num);
				this.CloseControl.EditConfig = num;
			}
			string string2;
			if (element.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655109)), out string2))
			{
				// Splits on a single fixed character with fixed split options. Any entry that
				// fails to parse is left as 0 in closeWait.
				string[] textBackground = string2.Split(new char[]
				{
					(char)PaneManagerContextEditor.SaveLine(2652711)
				}, (System.StringSplitOptions)PaneManagerContextEditor.SaveLine(2652715));
				double[] closeWait = new double[textBackground.Length];
				int num2 = PaneManagerContextEditor.SaveLine(2652719);
				while (num2 < textBackground.Length)
				{
					double.TryParse(textBackground[num2], (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2652723), System.Globalization.CultureInfo.InvariantCulture, out closeWait[num2]);
					num2 += PaneManagerContextEditor.SaveLine(2652727);
				}
				this.CloseControl.ToggleDatabase = closeWait;
			}
			string string3;
			bool flag = element.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(533535)), out string3);
			string text = string3;
			// Only five exact strings are recognized. A missing or unmatched attribute leaves
			// AttachDrive at whatever the new ResourceDictionary starts with.
			if (text == IconConverterContextEditor.NavigateXmlFile(655122))
			{
				this.CloseControl.AttachDrive = BookmarkEditor.managerInitialized;
			}
			else if (text == IconConverterContextEditor.NavigateXmlFile(655133))
			{
				this.CloseControl.AttachDrive = BookmarkEditor.activeMessage;
			}
			else if (text == IconConverterContextEditor.NavigateXmlFile(655146))
			{
				this.CloseControl.AttachDrive = BookmarkEditor.lastPropStore;
			}
			else if (text == IconConverterContextEditor.NavigateXmlFile(655161))
			{
				this.CloseControl.AttachDrive = BookmarkEditor.childVariable;
			}
			else if (text == IconConverterContextEditor.NavigateXmlFile(655172))
			{
				this.CloseControl.AttachDrive = BookmarkEditor.lineAvailable;
			}
		}

		#endregion
	}
}
