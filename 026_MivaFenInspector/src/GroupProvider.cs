/*
 * Wraps the keyed entries of BatchBuildQueue, inherited from ToolbarTree, in typed properties,
 * converting between stored entries and richer values. Number arrays become MenuType values chosen
 * by how many components they hold, two string entries combine into one ClientScope state, and a
 * prefixed, escaped string becomes ViewResource. SelectMenu writes these values as XML attributes
 * and ResolveXmlFile reads them back through the same setters, so the attribute keys in the two
 * methods must stay paired. BuilderDesigner only holds fixed string constants.
 */
namespace MivaFen.Inspector
{
	using System.Xml;


	public class GroupProvider : ToolbarTree
	{
		/// <summary>
		/// Each string is fetched once, at type initialization, by numeric key through
		/// NavigateXmlFile.
		/// </summary>
		static string syncObjectID = IconConverterContextEditor.NavigateXmlFile(665959);
		static string nextMessage = IconConverterContextEditor.NavigateXmlFile(667629);
		static string captionInitialized = IconConverterContextEditor.NavigateXmlFile(668497);
		static string currentPropStore = IconConverterContextEditor.NavigateXmlFile(669791);
		static string namesLength = IconConverterContextEditor.NavigateXmlFile(670553);
		static string versionInitialized = IconConverterContextEditor.NavigateXmlFile(673609);
		static string timerEnabled = IconConverterContextEditor.NavigateXmlFile(673861);
		static string parentManager = IconConverterContextEditor.NavigateXmlFile(676803);
		static string pathDisposed = IconConverterContextEditor.NavigateXmlFile(678471);
		static string activeLog = IconConverterContextEditor.NavigateXmlFile(680245);
		static string variableCache = IconConverterContextEditor.NavigateXmlFile(680955);
		static string variableHandle = IconConverterContextEditor.NavigateXmlFile(681561);
		static string rootQuery = IconConverterContextEditor.NavigateXmlFile(681903);
		static string valuesEnabled = IconConverterContextEditor.NavigateXmlFile(682259);
		static string syncObjectCache = IconConverterContextEditor.NavigateXmlFile(682531);

		/// <summary>
		/// Seeds default entries for a new instance. SortRegistry runs last, so it sees every flag
		/// and entry already in place.
		/// </summary>
		public GroupProvider()
		{
			this.BatchBuildQueue[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.propStoreMap;
			this.BatchBuildQueue[SelectionLoader.variableList] = (OptionsConverter)SelectionLoader.uriPosition;

			// The array length and both element positions are looked-up values. The filled array
			// is stored as a SolutionList under activePropStore.
			double[] border = new double[PaneManagerContextEditor.SaveLine(2653315)];
			border[PaneManagerContextEditor.SaveLine(2653319)] = PaneManagerContextEditor.AttachDrive(2653323);
			border[PaneManagerContextEditor.SaveLine(2653331)] = PaneManagerContextEditor.AttachDrive(2653335);
			this.BatchBuildQueue[SelectionLoader.activePropStore] = (OptionsConverter)new SolutionList(border);

			double[] color = new double[PaneManagerContextEditor.SaveLine(2653343)];
			// ToggleDatabase fills the array from key 2653347 before it is wrapped. This entry
			// becomes the default that the AttachOptions getter decodes.
			PaneManagerContextEditor.ToggleDatabase(color, 2653347);
			this.BatchBuildQueue[SelectionLoader.valuesSet] = (OptionsConverter)new SolutionList(color);

			this.sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2653372);
			this.ProcessBookmark = PaneManagerContextEditor.SaveLine(2653376) != 0;
			this.AllocateConfig = PaneManagerContextEditor.SaveLine(2653380) != 0;
			this.Rebuild = PaneManagerContextEditor.SaveLine(2653384) != 0;
			this.SortRegistry(PaneManagerContextEditor.SaveLine(2653388) != 0);
		}

		/// <summary>
		/// Wraps an existing AddinHelper through the base constructor, then repairs its values.
		/// Defaults are applied only where AttachOptions or SearchPage read as null, so loaded
		/// values are kept.
		/// </summary>
		internal GroupProvider(AddinHelper lineAvailable)
			: base(lineAvailable)
		{
			this.sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2653392);
			ResourceTree rect = this.UnregisterTreeNode;
			// If RemoveProcess is below the first threshold, the outcome is a fixed looked-up
			// flag. Otherwise the rectangle is resized only when DisposeMethod is below the second
			// threshold.
			bool resize = rect.RemoveProcess < PaneManagerContextEditor.AttachDrive(2653396)
				? PaneManagerContextEditor.SaveLine(2653412) != 0
				: rect.DisposeMethod < PaneManagerContextEditor.AttachDrive(2653404);
			if (resize)
			{
				rect.RemoveProcess = PaneManagerContextEditor.AttachDrive(2653416);
				// RebuildAddin is derived from ToggleDatabase rather than set directly, so it
				// moves along with that value.
				rect.RebuildAddin = rect.ToggleDatabase - PaneManagerContextEditor.AttachDrive(2653424);
			}
			if (this.AttachOptions == null)
			{
				this.AttachOptions = PackageSerializer.UncheckPath;
			}
			if (this.SearchPage == null)
			{
				this.SearchPage = PackageSerializer.AttachCommand;
			}
		}

		public ClientScope AddNode
		{
			get
			{
				// The state starts at a default, may be set from the first entry, and is then
				// overridden by any match on the second entry. When both entries match, the second
				// one decides.
				ClientScope state = (ClientScope)PaneManagerContextEditor.SaveLine(2652807);
				string rawResource = this.BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(504493), "");
				if (rawResource == IconConverterContextEditor.NavigateXmlFile(665780))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652811);
				}
				else if (rawResource == IconConverterContextEditor.NavigateXmlFile(665793))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652815);
				}

				// An entry that matches none of the strings leaves the state chosen from the first
				// entry unchanged.
				string displayedResource = this.BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(504480), "");
				if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665806))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652819);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665793))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652823);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665821))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652827);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665838))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652831);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665855))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652835);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665872))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652839);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(665891))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652843);
				}
				else if (displayedResource == IconConverterContextEditor.NavigateXmlFile(663905))
				{
					state = (ClientScope)PaneManagerContextEditor.SaveLine(2652847);
				}

				return state;
			}
			set
			{
				// Compares "value already equals the current state" against a looked-up constant,
				// so the writes below happen for only one of the two outcomes. Reading AddNode
				// here reruns the whole getter.
				if ((value == this.AddNode ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652851))
				{
					// One state value clears both entries. Every other value stores its enum name
					// and a companion filter string that the getter maps back.
					if ((int)value == PaneManagerContextEditor.SaveLine(2652855))
					{
						this.BatchBuildQueue[SelectionLoader.lastSession] = (OptionsConverter)null;
						this.BatchBuildQueue[SelectionLoader.currentFilter] = (OptionsConverter)null;
					}
					else
					{
						this.BatchBuildQueue[SelectionLoader.lastSession] = (OptionsConverter)new BuilderResolver(value.ToString());

						// Two state values select the first filter string. Every other stored
						// state selects the second one.
						bool reviewModel = (int)value == PaneManagerContextEditor.SaveLine(2652859)
							? PaneManagerContextEditor.SaveLine(2652867) != 0
							: (int)value == PaneManagerContextEditor.SaveLine(2652863);
						if (reviewModel)
						{
							this.BatchBuildQueue[SelectionLoader.currentFilter] = (OptionsConverter)new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(665793));
						}
						else
						{
							this.BatchBuildQueue[SelectionLoader.currentFilter] = (OptionsConverter)new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(665780));
						}
					}
				}
			}
		}

		public string ViewResource
		{
			get
			{
				// Reads the entry, with a looked-up default, and drops a fixed-length prefix with
				// Substring before unescaping. A stored string shorter than that offset makes
				// Substring throw.
				string iconName = this.BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), IconConverterContextEditor.NavigateXmlFile(1671)).Substring(PaneManagerContextEditor.SaveLine(2652871));
				return VectorAttribute.ToggleDatabase(iconName);
			}
			set
			{
				// Stored prefixed and escaped, the form the getter strips and unescapes.
				this.BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(30570)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(value));
			}
		}

		public MenuType AttachOptions
		{
			get
			{
				// Returns null when the entry is missing or is not a SolutionList.
				MenuType result = null;
				SolutionList list = this.BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;
				if (list != null)
				{
					double[] values = list.SavePage();
					int count = values.Length;

					// Branches on the component count relative to a looked-up base. Offset 0 gives
					// a one-value ReferenceFactory, offset 2 a three-byte PackageSerializer, and
					// offset 3 a four-value SolutionDictionary. Any other count, including offset
					// 1, returns null.
					switch (count - PaneManagerContextEditor.SaveLine(2652883))
					{
					case 0:
						result = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(2652887)]);
						break;
					case 2:
						// Each component is scaled and shifted, then cast to byte. The cast drops
						// the fraction and is not clamped to 0..255.
						result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2652891) * values[PaneManagerContextEditor.SaveLine(2652899)] + PaneManagerContextEditor.AttachDrive(2652903)), (byte)(PaneManagerContextEditor.AttachDrive(2652911) * values[PaneManagerContextEditor.SaveLine(2652919)] + PaneManagerContextEditor.AttachDrive(2652923)), (byte)(PaneManagerContextEditor.AttachDrive(2652931) * values[PaneManagerContextEditor.SaveLine(2652939)] + PaneManagerContextEditor.AttachDrive(2652943)));
						break;
					case 3:
						result = new SolutionDictionary(values[PaneManagerContextEditor.SaveLine(2652951)], values[PaneManagerContextEditor.SaveLine(2652955)], values[PaneManagerContextEditor.SaveLine(2652959)], values[PaneManagerContextEditor.SaveLine(2652963)]);
						break;
					}
				}

				return result;
			}
			set
			{
				// Null removes the entry. A non-null value is checked before anything is stored,
				// so a rejected value leaves the old entry in place.
				if (value != null)
				{
					int colorSpace = (int)value.EditBuilder.ResolveNetwork;
					bool unsupported;
					// Two space codes go to a fixed looked-up verdict, and a third code is judged
					// by comparing its match against a constant. Any other code falls into the
					// first branch with a failed match.
					if (colorSpace != PaneManagerContextEditor.SaveLine(2652967) && colorSpace != PaneManagerContextEditor.SaveLine(2652971))
					{
						unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2652975) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2652979);
					}
					else
					{
						unsupported = PaneManagerContextEditor.SaveLine(2652983) != 0;
					}

					if (unsupported)
					{
						throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
					}

					double[] components = value.FreeView;
					this.BatchBuildQueue[SelectionLoader.valuesSet] = (OptionsConverter)new SolutionList(components);
				}
				else
				{
					this.BatchBuildQueue[SelectionLoader.valuesSet] = (OptionsConverter)null;
				}

				// SortRegistry runs after both the store and the removal paths.
				this.SortRegistry(PaneManagerContextEditor.SaveLine(2652987) != 0);
			}
		}

		public MenuType SearchPage
		{
			get
			{
				// Starts from a fixed three-byte PackageSerializer, so this getter never returns
				// null. A missing entry or an unmatched count yields that fixed value.
				MenuType result = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(2652991), (byte)PaneManagerContextEditor.SaveLine(2652995), (byte)PaneManagerContextEditor.SaveLine(2652999));
				SolutionList list = this.BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] as SolutionList;
				if (list != null)
				{
					double[] values = list.SavePage();
					int count = values.Length;

					// The same count-based decoding as AttachOptions, with its own looked-up
					// constants and its own entry key.
					switch (count - PaneManagerContextEditor.SaveLine(2653003))
					{
					case 0:
						result = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(2653007)]);
						break;
					case 2:
						result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2653011) * values[PaneManagerContextEditor.SaveLine(2653019)] + PaneManagerContextEditor.AttachDrive(2653023)), (byte)(PaneManagerContextEditor.AttachDrive(2653031) * values[PaneManagerContextEditor.SaveLine(2653039)] + PaneManagerContextEditor.AttachDrive(2653043)), (byte)(PaneManagerContextEditor.AttachDrive(2653051) * values[PaneManagerContextEditor.SaveLine(2653059)] + PaneManagerContextEditor.AttachDrive(2653063)));
						break;
					case 3:
						result = new SolutionDictionary(values[PaneManagerContextEditor.SaveLine(2653071)], values[PaneManagerContextEditor.SaveLine(2653075)], values[PaneManagerContextEditor.SaveLine(2653079)], values[PaneManagerContextEditor.SaveLine(2653083)]);
						break;
					}
				}

				return result;
			}
			set
			{
				// Unlike AttachOptions, null is rejected here instead of clearing the entry.
				if (value == null)
				{
					throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(19830));
				}

				int colorSpace = (int)value.EditBuilder.ResolveNetwork;
				bool unsupported;
				if (colorSpace != PaneManagerContextEditor.SaveLine(2653087) && colorSpace != PaneManagerContextEditor.SaveLine(2653091))
				{
					unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2653095) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2653099);
				}
				else
				{
					unsupported = PaneManagerContextEditor.SaveLine(2653103) != 0;
				}

				if (unsupported)
				{
					throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19830), IconConverterContextEditor.NavigateXmlFile(655309));
				}

				double[] components = value.FreeView;
				// Stored only after the space check passes. The components come straight from
				// value.FreeView.
				this.BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] = (OptionsConverter)new SolutionList(components);

				this.SortRegistry(PaneManagerContextEditor.SaveLine(2653107) != 0);
			}
		}

		public bool ToggleBuilder
		{
			get
			{
				// Reads through SaveMemory with a looked-up key and default flag. The setter
				// addresses its entry through SelectionLoader.fontCache instead.
				return this.BatchBuildQueue.SaveMemory(IconConverterContextEditor.NavigateXmlFile(502747), PaneManagerContextEditor.SaveLine(2653111) != 0);
			}
			set
			{
				this.BatchBuildQueue[SelectionLoader.fontCache] = (OptionsConverter)new StubResolver(value);
			}
		}

		public override ContextSettings CleanPackage
		{
			get
			{
				return this.managerHandle;
			}
			set
			{
				// Writes only for one outcome of the reference comparison against a looked-up
				// constant. Value equality is not considered.
				if ((object.ReferenceEquals(this.managerHandle, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2653115))
				{
					this.managerHandle = value;

					if (this.managerHandle != null)
					{
						// A fresh AddinHelper holding ClearResource is built and stored under
						// lastWindow, replacing any earlier one.
						AddinHelper data = new AddinHelper();
						data[SelectionLoader.parentSyncObject] = (OptionsConverter)this.managerHandle.ClearResource;
						this.BatchBuildQueue[SelectionLoader.lastWindow] = (OptionsConverter)data;

						this.reasonPosition = PaneManagerContextEditor.SaveLine(2653119) != 0;

						// Two members of the existing scope object are overwritten in place. No
						// new NetworkScope is assigned here.
						NetworkScope scope = this.SearchControl;
						if (scope != null)
						{
							scope.ToggleDatabase = this.managerHandle.QuoteComponent;
							scope.EditConfig = this.managerHandle.ChangeDomain;

							// activePropStore is rebuilt from the scope only when keywordsLength
							// is set. Otherwise the earlier entry stays.
							if (this.keywordsLength != null)
							{
								ResourceTree stream = OutlineSite.RebuildAddin(scope, this.keywordsLength);
								this.BatchBuildQueue[SelectionLoader.activePropStore] = (OptionsConverter)stream.NavigateXmlFile;
							}
						}
					}
					else
					{
						// Assigning null removes lastWindow. The reasonPosition flag set on the
						// other path is not reset here.
						this.BatchBuildQueue[SelectionLoader.lastWindow] = (OptionsConverter)null;
					}
				}
			}
		}

		public ActionList ConnectAction
		{
			get
			{
				// Returns null when no scope exists. Otherwise it reads SearchControl again to
				// build the ActionList.
				NetworkScope vista = this.SearchControl;
				if (vista == null)
				{
					return null;
				}

				return new ActionList(this.SearchControl.ReplaceComponent, this.SearchControl.AttachDrive);
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21662));
				}

				// Builds a new NetworkScope from two members of the given list plus two looked-up
				// values, and assigns it through base. The overriding SearchControl setter is
				// therefore not run.
				base.SearchControl = new NetworkScope(value.SaveLine, value.RebuildAddin, PaneManagerContextEditor.AttachDrive(2653123), PaneManagerContextEditor.AttachDrive(2653131));
			}
		}

		public override NetworkScope SearchControl
		{
			get
			{
				return base.SearchControl;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));
				}

				// The caller's object is not kept. Only two of its members are copied, and the
				// last two constructor arguments are always looked-up values.
				base.SearchControl = new NetworkScope(value.ReplaceComponent, value.AttachDrive, PaneManagerContextEditor.AttachDrive(2653139), PaneManagerContextEditor.AttachDrive(2653147));
			}
		}

		protected override bool CleanAssistant(XmlWriter lineAvailable)
		{
			// Opens the element only. No end element is written here, and the returned flag is a
			// looked-up constant.
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(92593));
			return PaneManagerContextEditor.SaveLine(2653243) != 0;
		}

		protected override void SelectMenu(XmlWriter lineAvailable)
		{
			// XmlWriter accepts attributes only while the start tag is still open. The base call
			// and the writes below must therefore come before any element content is written.
			base.SelectMenu(lineAvailable);

			// The attribute is omitted when no entry decodes to a MenuType, for example when the
			// stored count matches no case.
			if (this.AttachOptions != null)
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), this.AttachOptions.ProcessMenu().IncreaseDrive());
			}

			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655388), this.ViewResource);

			// Compared as unsigned, so a negative state such as -1 becomes 4294967295 and still
			// passes.
			if ((uint)this.AddNode > (uint)PaneManagerContextEditor.SaveLine(2653247))
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(665927), this.AddNode.ToString());
				// The filter attribute is written but not read back. On load the AddNode setter
				// recomputes it from the state.
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(665938), this.BatchBuildQueue.CleanPackage(SelectionLoader.currentFilter, ""));
			}
		}

		internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode lineAvailable, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
		{
			// Each attribute is optional. A present one is applied through its property setter, so
			// the same checks and SortRegistry calls run as for direct assignment.
			base.ResolveXmlFile(lineAvailable, managerInitialized);

			string colorText;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out colorText))
			{
				// The text is parsed by PackageSerializer.QuoteStore. A parsed value whose space
				// code fails the setter's check throws ArgumentOutOfRangeException.
				this.AttachOptions = PackageSerializer.QuoteStore(colorText);
			}

			string iconName;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655388)), out iconName))
			{
				// Passes the unescaped text that SelectMenu wrote from the getter, and the setter
				// escapes it again, so the value round-trips.
				this.ViewResource = iconName;
			}

			string stateText;
			// Text that matches none of the seven strings leaves AddNode unchanged.
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(665927)), out stateText))
			{
				if (stateText == IconConverterContextEditor.NavigateXmlFile(665793))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653287);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(665821))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653291);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(665838))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653295);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(665855))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653299);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(665872))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653303);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(665891))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653307);
				}
				else if (stateText == IconConverterContextEditor.NavigateXmlFile(663905))
				{
					this.AddNode = (ClientScope)PaneManagerContextEditor.SaveLine(2653311);
				}
			}
		}
	}


	/// <summary>
	/// Fifteen constants with fixed word values. C# inlines const strings into the assemblies that
	/// use them, so changing a value needs those callers to be rebuilt.
	/// </summary>
	public class BuilderDesigner
	{
		public const string lineAvailable = "Comment";
		public const string managerInitialized = "Check";
		public const string activeMessage = "Circle";
		public const string lastPropStore = "Cross";
		public const string childVariable = "Help";
		public const string messageCollection = "Insert";
		public const string activeManager = "Key";
		public const string addressAvailable = "NewParagraph";
		public const string lockMap = "Note";
		public const string rootUri = "Paragraph";
		public const string currentName = "RightArrow";
		public const string categoryEnabled = "RightPointer";
		public const string childAddress = "Star";
		public const string logHeader = "UpArrow";
		public const string sessionEnabled = "UpLeftArrow";
	}
}
