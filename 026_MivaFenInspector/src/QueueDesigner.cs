/*
 * Exposes a view object's border, colour, text-font and rotation settings as typed properties
 * backed by nested QueueType dictionaries in the inherited ViewOptions store. Three colour getters
 * share one decoding scheme: the number of stored components picks a one-, three- or four-value
 * colour type, and each colour setter checks the colour's space before writing. Font and text
 * colour live together in a generated text entry: RegisterStore parses that text back into
 * userDataID, and DisableResource rebuilds it through DeleteDisk whenever FormatDisk or
 * DeployDockingPane changes. ToggleAspect and ProcessMemory emit a four-corner outline through
 * StreamOptions, using the fill and border settings read from these same properties.
 */
using System;
using MivaFen;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Most properties keep no field of their own: they read and write ViewOptions under
	/// SolutionEventArgs keys, so a value set on one instance survives only as long as that
	/// dictionary entry.
	/// </summary>
	public class QueueDesigner : ContextSite
	{
		/// <summary>
		/// Backing store for DeleteResource; OrderProject relies on it being set, since it reads
		/// DeleteResource.EditStub without a null check.
		/// </summary>
		protected FunctionTable managerInstance;
		/// <summary>
		/// Filled by CloneMethod from the keywords dictionary and replaced by the ChangePartition
		/// setter, both under the same BuildDomain(183981) key.
		/// </summary>
		private OutlineOptions previousContainer;
		/// <summary>
		/// Counterpart of previousContainer for the BuildDomain(183988) key, used by SearchMemory
		/// and CloneMethod.
		/// </summary>
		private OutlineOptions generatorCache;
		/// <summary>
		/// Font object resolved by RegisterStore from the parsed text and replaced through
		/// FormatDisk; DisableResource serialises it together with the text colour.
		/// </summary>
		private ViewSet userDataID;
		protected ViewSet handler;

		/// <summary>
		/// Builds a fresh default: the activeOutput dictionary gets messageDisposed mapped to
		/// itself plus a queryToken number, which is the same shape the EditSelection setter
		/// creates when the entry is missing.
		/// </summary>
		internal QueueDesigner()
		{
			this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.userDataCache;

			QueueType borderStyle = new QueueType();
			borderStyle[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
			borderStyle[SolutionEventArgs.queryToken] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1636495));
			this.ViewOptions[SolutionEventArgs.activeOutput] = borderStyle;
			colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(1636503);
		}


		/// <summary>
		/// The order matters: RegisterStore reads the inherited ViewOptions to set userDataID, and
		/// CloneMethod then pulls previousContainer and generatorCache from the keywords entry, so
		/// both need the base constructor to have stored firstContainer first.
		/// </summary>
		internal QueueDesigner(QueueType firstContainer, bool activeAddress)
			: base(firstContainer, activeAddress)
		{
			colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(1636507);
			RegisterStore();
			CloneMethod();
		}

		public FunctionTable DeleteResource
		{
			get
			{
				return managerInstance;
			}
			internal set
			{
				managerInstance = value;
			}
		}


		/// <summary>
		/// Setting this both replaces the field and pushes the value into the resource table
		/// through RebuildProject under the same key that CloneMethod reads back.
		/// </summary>
		public OutlineOptions ChangePartition
		{
			get
			{
				return previousContainer;
			}
			set
			{
				previousContainer = value;
				RebuildProject(ImageOptionsAspectDesigner.BuildDomain(183981), previousContainer);
			}
		}


		public OutlineOptions SearchMemory
		{
			get
			{
				return generatorCache;
			}
			set
			{
				generatorCache = value;
				RebuildProject(ImageOptionsAspectDesigner.BuildDomain(183988), generatorCache);
			}
		}

		/// <summary>
		/// The getter looks up the BuildDomain(183995) entry inside the syncObjectHandle dictionary
		/// and returns null when either level is missing.
		/// </summary>
		public PluginResolver IncreaseTemplate
		{
			get
			{
				PluginResolver color = null;
				QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
				if (characteristics != null)
				{
					QueueOptions entry = characteristics.CloneMethod(ImageOptionsAspectDesigner.BuildDomain(183995), null);
					if (entry != null)
					{
						double[] components = entry.UpdatePage();
						// The component count, less an offset from HideSolution, picks the colour
						// type: case 0 builds a one-value AddinEditor, case 2 a three-byte
						// OptionsOptions, case 3 a four-value Activator, and any other count
						// leaves color null.
						switch (components.Length - PaneScopeAspectDesigner.HideSolution(1635435))
						{
							case 0:
								color = new AddinEditor(components[PaneScopeAspectDesigner.HideSolution(1635439)]);
								break;
							case 2:
								// Each byte is computed as scale times component plus offset, both
								// from ReduceAspect, and the (byte) cast truncates any fractional
								// part.
								color = new OptionsOptions(
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635443) * components[PaneScopeAspectDesigner.HideSolution(1635451)] + PaneScopeAspectDesigner.ReduceAspect(1635455)),
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635463) * components[PaneScopeAspectDesigner.HideSolution(1635471)] + PaneScopeAspectDesigner.ReduceAspect(1635475)),
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635483) * components[PaneScopeAspectDesigner.HideSolution(1635491)] + PaneScopeAspectDesigner.ReduceAspect(1635495)));
								break;
							case 3:
								color = new Activator(components[PaneScopeAspectDesigner.HideSolution(1635503)], components[PaneScopeAspectDesigner.HideSolution(1635507)], components[PaneScopeAspectDesigner.HideSolution(1635511)], components[PaneScopeAspectDesigner.HideSolution(1635515)]);
								break;
						}
					}
				}
				return color;
			}
			set
			{
				// A non-null value is range-checked by its colour space first, so an
				// ArgumentOutOfRangeException leaves ViewOptions unchanged.
				if (value != null)
				{
					int colorSpace = (int)value.ChangeNetwork.SortDisk;
					int unsupported;
					// If colorSpace equals either of the first two HideSolution values,
					// unsupported takes a third value directly; otherwise it depends on whether
					// colorSpace matches a fourth value.
					if (colorSpace != PaneScopeAspectDesigner.HideSolution(1635519) && colorSpace != PaneScopeAspectDesigner.HideSolution(1635523))
					{
						unsupported = ((colorSpace == PaneScopeAspectDesigner.HideSolution(1635527) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635531)) ? 1 : 0;
					}
					else
					{
						unsupported = PaneScopeAspectDesigner.HideSolution(1635535);
					}
					if (unsupported != 0) throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(184002), ImageOptionsAspectDesigner.BuildDomain(184025));
					// The syncObjectHandle dictionary is created on demand, so the first colour
					// written also creates the container shared with UpdateControl and
					// GenerateImage.
					QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
					if (characteristics == null)
					{
						characteristics = new QueueType();
						ViewOptions[SolutionEventArgs.syncObjectHandle] = characteristics;
					}
					// The raw component array from the colour is stored as-is; the getter later
					// decides the colour type from its length alone.
					double[] components = value.DisconnectXmlFile;
					QueueOptions entry = new QueueOptions(components);
					characteristics[SolutionEventArgs.activeUserData] = entry;
				}
				else
				{
					// Clearing only removes this property's activeUserData entry, because the same
					// dictionary also holds UpdateControl's firstSyncObject and GenerateImage's
					// nodeCount.
					QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
					if (characteristics != null)
					{
						characteristics[SolutionEventArgs.activeUserData] = null;
						// The shared dictionary is dropped from ViewOptions only when its
						// RemoveAction count matches the HideSolution value, so removing one
						// colour does not drop the others.
						if (characteristics.RemoveAction == PaneScopeAspectDesigner.HideSolution(1635539))
						{
							ViewOptions[SolutionEventArgs.syncObjectHandle] = null;
						}
					}
				}
				DisableProject(PaneScopeAspectDesigner.HideSolution(1635543) != 0);
			}
		}

		/// <summary>
		/// Returns the ReduceAspect default when no activeOutput dictionary exists, and otherwise
		/// ProcessMemory on that dictionary, which takes its own ReduceAspect fallback value.
		/// </summary>
		public double EditSelection
		{
			get
			{
				double width = PaneScopeAspectDesigner.ReduceAspect(1635547);
				QueueType borderStyle = ViewOptions[SolutionEventArgs.activeOutput] as QueueType;
				if (borderStyle != null)
				{
					width = borderStyle.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(14991), PaneScopeAspectDesigner.ReduceAspect(1635555));
				}
				return width;
			}
			set
			{
				// Values below the ReduceAspect threshold are rejected before anything is written.
				if (value < PaneScopeAspectDesigner.ReduceAspect(1635563))
				{
					throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(20505));
				}
				// The current value is read through the getter, and ViewOptions and DisableProject
				// are touched only when the outcome of this comparison matches the HideSolution
				// value.
				if ((value == EditSelection ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635571))
				{
					QueueType borderStyle = ViewOptions[SolutionEventArgs.activeOutput] as QueueType;
					// A missing activeOutput dictionary is rebuilt with messageDisposed mapped to
					// itself, as in the parameterless constructor, before the width is stored.
					if (borderStyle == null)
					{
						borderStyle = new QueueType();
						ViewOptions[SolutionEventArgs.activeOutput] = borderStyle;
						borderStyle[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
					}
					ConnectionLayout tokens = new ConnectionLayout(value);
					borderStyle[SolutionEventArgs.queryToken] = tokens;
					DisableProject(PaneScopeAspectDesigner.HideSolution(1635575) != 0);
				}
			}
		}

		/// <summary>
		/// Same decoding as IncreaseTemplate, but it reads the BuildDomain(184102) key of the
		/// syncObjectHandle dictionary; ToggleAspect uses the result as its colour.
		/// </summary>
		public PluginResolver UpdateControl
		{
			get
			{
				PluginResolver color = null;
				QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
				if (characteristics != null)
				{
					QueueOptions entry = characteristics.CloneMethod(ImageOptionsAspectDesigner.BuildDomain(184102), null);
					if (entry != null)
					{
						double[] components = entry.UpdatePage();
						switch (components.Length - PaneScopeAspectDesigner.HideSolution(1635579))
						{
							case 0:
								color = new AddinEditor(components[PaneScopeAspectDesigner.HideSolution(1635583)]);
								break;
							case 2:
								color = new OptionsOptions(
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635587) * components[PaneScopeAspectDesigner.HideSolution(1635595)] + PaneScopeAspectDesigner.ReduceAspect(1635599)),
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635607) * components[PaneScopeAspectDesigner.HideSolution(1635615)] + PaneScopeAspectDesigner.ReduceAspect(1635619)),
									(byte)(PaneScopeAspectDesigner.ReduceAspect(1635627) * components[PaneScopeAspectDesigner.HideSolution(1635635)] + PaneScopeAspectDesigner.ReduceAspect(1635639)));
								break;
							case 3:
								color = new Activator(components[PaneScopeAspectDesigner.HideSolution(1635647)], components[PaneScopeAspectDesigner.HideSolution(1635651)], components[PaneScopeAspectDesigner.HideSolution(1635655)], components[PaneScopeAspectDesigner.HideSolution(1635659)]);
								break;
						}
					}
				}
				return color;
			}
			set
			{
				// Validation and storage mirror the IncreaseTemplate setter, except that the entry
				// is written under firstSyncObject instead of activeUserData.
				if (value != null)
				{
					int colorSpace = (int)value.ChangeNetwork.SortDisk;
					int unsupported;
					if (colorSpace != PaneScopeAspectDesigner.HideSolution(1635663) && colorSpace != PaneScopeAspectDesigner.HideSolution(1635667))
					{
						unsupported = ((colorSpace == PaneScopeAspectDesigner.HideSolution(1635671) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635675)) ? 1 : 0;
					}
					else
					{
						unsupported = PaneScopeAspectDesigner.HideSolution(1635679);
					}
					if (unsupported != 0) throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(184109), ImageOptionsAspectDesigner.BuildDomain(184140));
					QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
					if (characteristics == null)
					{
						characteristics = new QueueType();
						ViewOptions[SolutionEventArgs.syncObjectHandle] = characteristics;
					}
					double[] components = value.DisconnectXmlFile;
					QueueOptions entry = new QueueOptions(components);
					characteristics[SolutionEventArgs.firstSyncObject] = entry;
				}
				else
				{
					QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
					if (characteristics != null)
					{
						characteristics[SolutionEventArgs.firstSyncObject] = null;
						if (characteristics.RemoveAction == PaneScopeAspectDesigner.HideSolution(1635683))
						{
							ViewOptions[SolutionEventArgs.syncObjectHandle] = null;
						}
					}
				}
				DisableProject(PaneScopeAspectDesigner.HideSolution(1635687) != 0);
			}
		}

		/// <summary>
		/// Unlike the other colour properties, this getter parses the text returned by
		/// LineCollection.HideSolution(ViewOptions) instead of a stored dictionary, and returns
		/// null for empty text.
		/// </summary>
		public PluginResolver DeployDockingPane
		{
			get
			{
				PluginResolver color = null;
				string appearance = LineCollection.HideSolution(ViewOptions);
				if (appearance != "")
				{
					// SplitBookmark fills the separator array sized by HideSolution, and the split
					// option is also a HideSolution value cast to StringSplitOptions.
					char[] separators = new char[PaneScopeAspectDesigner.HideSolution(1635691)];
					PaneScopeAspectDesigner.SplitBookmark(separators, 1635695);
					string[] tokens = appearance.Split(separators, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(1635702));
					// The index starts at tokens.Length minus an offset and goes down by a
					// HideSolution step on each pass, and the loop stops at the first token that
					// yields a colour (see the break after the branches).
					for (int i = tokens.Length - PaneScopeAspectDesigner.HideSolution(1635706); (i < PaneScopeAspectDesigner.HideSolution(1635938) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635942); i -= PaneScopeAspectDesigner.HideSolution(1635934))
					{
						string token = tokens[i];
						if (token == ImageOptionsAspectDesigner.BuildDomain(33474))
						{
							// Operands are read at fixed offsets before the matching keyword
							// token; if any of them is not a number, double.Parse throws instead
							// of skipping the token.
							double gray = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635710)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635714), System.Globalization.CultureInfo.InvariantCulture);
							color = new AddinEditor(gray);
						}
						else if (token == ImageOptionsAspectDesigner.BuildDomain(108531))
						{
							double blue = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635718)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635722), System.Globalization.CultureInfo.InvariantCulture);
							double green = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635726)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635730), System.Globalization.CultureInfo.InvariantCulture);
							double red = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635734)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635738), System.Globalization.CultureInfo.InvariantCulture);
							// The three parsed values are scaled with ReduceAspect factors and
							// offsets, then truncated to bytes in red, green, blue order.
							color = new OptionsOptions(
								(byte)(red * PaneScopeAspectDesigner.ReduceAspect(1635742) + PaneScopeAspectDesigner.ReduceAspect(1635750)),
								(byte)(green * PaneScopeAspectDesigner.ReduceAspect(1635758) + PaneScopeAspectDesigner.ReduceAspect(1635766)),
								(byte)(blue * PaneScopeAspectDesigner.ReduceAspect(1635774) + PaneScopeAspectDesigner.ReduceAspect(1635782)));
						}
						else if (token == ImageOptionsAspectDesigner.BuildDomain(34968))
						{
							double black = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635790)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635794), System.Globalization.CultureInfo.InvariantCulture);
							double yellow = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635798)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635802), System.Globalization.CultureInfo.InvariantCulture);
							double magenta = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635806)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635810), System.Globalization.CultureInfo.InvariantCulture);
							double cyan = double.Parse(tokens[i - PaneScopeAspectDesigner.HideSolution(1635814)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1635818), System.Globalization.CultureInfo.InvariantCulture);
							color = new Activator(cyan, magenta, yellow, black);
						}
						else if (token == ImageOptionsAspectDesigner.BuildDomain(55912))
						{
							// This branch collects a variable number of numeric tokens before the
							// keyword, stopping at the first token that TryParse rejects, then
							// sizes the colour by how many it found.
							System.Collections.Generic.List<double> range = new System.Collections.Generic.List<double>();
							for (int j = i - PaneScopeAspectDesigner.HideSolution(1635822); (j < PaneScopeAspectDesigner.HideSolution(1635842) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635846); j -= PaneScopeAspectDesigner.HideSolution(1635838))
							{
								double component;
								if (double.TryParse(tokens[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out component))
								{
									// Inserting at a fixed HideSolution position while walking
									// down keeps the collected values in an order decided by that
									// position, which the switch below then indexes.
									range.Insert(PaneScopeAspectDesigner.HideSolution(1635834), component);
								}
								else
								{
									break;
								}
							}
							// The count is decoded with the same case 0, 2 and 3 scheme as the
							// dictionary-backed getters; any other count yields no colour and the
							// outer scan goes on.
							switch (range.Count - PaneScopeAspectDesigner.HideSolution(1635850))
							{
								case 0:
									color = new AddinEditor(range[PaneScopeAspectDesigner.HideSolution(1635854)]);
									break;
								case 2:
									color = new OptionsOptions(
										(byte)(range[PaneScopeAspectDesigner.HideSolution(1635858)] * PaneScopeAspectDesigner.ReduceAspect(1635862) + PaneScopeAspectDesigner.ReduceAspect(1635870)),
										(byte)(range[PaneScopeAspectDesigner.HideSolution(1635878)] * PaneScopeAspectDesigner.ReduceAspect(1635882) + PaneScopeAspectDesigner.ReduceAspect(1635890)),
										(byte)(range[PaneScopeAspectDesigner.HideSolution(1635898)] * PaneScopeAspectDesigner.ReduceAspect(1635902) + PaneScopeAspectDesigner.ReduceAspect(1635910)));
									break;
								case 3:
									color = new Activator(range[PaneScopeAspectDesigner.HideSolution(1635918)], range[PaneScopeAspectDesigner.HideSolution(1635922)], range[PaneScopeAspectDesigner.HideSolution(1635926)], range[PaneScopeAspectDesigner.HideSolution(1635930)]);
									break;
							}
						}
						if (color != null) break;
					}
				}
				return color;
			}
			set
			{
				if (value != null)
				{
					int colorSpace = (int)value.ChangeNetwork.SortDisk;
					int unsupported;
					if (colorSpace != PaneScopeAspectDesigner.HideSolution(1635946) && colorSpace != PaneScopeAspectDesigner.HideSolution(1635950))
					{
						unsupported = ((colorSpace == PaneScopeAspectDesigner.HideSolution(1635954) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635958)) ? 1 : 0;
					}
					else
					{
						unsupported = PaneScopeAspectDesigner.HideSolution(1635962);
					}
					if (unsupported != 0) throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(19847), ImageOptionsAspectDesigner.BuildDomain(184225));
				}
				// The colour is not stored directly: DisableResource regenerates the text entry
				// from the current font and this colour, which is where the getter parses it from.
				DisableResource(userDataID, value);
				DisableProject(PaneScopeAspectDesigner.HideSolution(1635966) != 0);
			}
		}


		/// <summary>
		/// Reads the nodeCount-style number from the syncObjectHandle dictionary through
		/// DeleteXmlFile with a HideSolution default, returning another HideSolution default if the
		/// dictionary is absent.
		/// </summary>
		public override int GenerateImage
		{
			get
			{
				int rotation = PaneScopeAspectDesigner.HideSolution(1635970);
				QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
				if (characteristics != null)
				{
					rotation = characteristics.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(14981), PaneScopeAspectDesigner.HideSolution(1635974));
				}
				return rotation;
			}
			set
			{
				int invalid;
				// Zero and two HideSolution values set invalid directly; any other value is judged
				// by its match against a further HideSolution value, and a non-zero result throws.
				if (value == 0 || value == PaneScopeAspectDesigner.HideSolution(1635978) || value == PaneScopeAspectDesigner.HideSolution(1635982))
				{
					invalid = PaneScopeAspectDesigner.HideSolution(1635994);
				}
				else
				{
					invalid = ((value == PaneScopeAspectDesigner.HideSolution(1635986) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635990)) ? 1 : 0;
				}
				if (invalid != 0)
				{
					throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(14947));
				}
				// As in EditSelection, the number is written only when comparing against the
				// current getter value gives the HideSolution outcome; it is stored as a double
				// inside a ConnectionLayout.
				if ((value == GenerateImage ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1635998))
				{
					QueueType characteristics = ViewOptions[SolutionEventArgs.syncObjectHandle] as QueueType;
					if (characteristics == null)
					{
						characteristics = new QueueType();
						ViewOptions[SolutionEventArgs.syncObjectHandle] = characteristics;
					}
					ConnectionLayout number = new ConnectionLayout((double)value);
					characteristics[SolutionEventArgs.nodeCount] = number;
					DisableProject(PaneScopeAspectDesigner.HideSolution(1636002) != 0);
				}
			}
		}

		public ViewSet FormatDisk
		{
			get
			{
				return userDataID;
			}
			set
			{
				userDataID = value;
				// Only a TextFileStack font has its JoinFile flag set; other ViewSet types are
				// stored unchanged.
				if (userDataID is TextFileStack fontStack)
				{
					fontStack.JoinFile = PaneScopeAspectDesigner.HideSolution(1636006) != 0;
				}
				// Passing the current DeployDockingPane result keeps the text colour already in
				// the generated text when only the font changes.
				DisableResource(userDataID, DeployDockingPane);
				DisableProject(PaneScopeAspectDesigner.HideSolution(1636010) != 0);
			}
		}

		public ViewSet BuildPlugin
		{
			get
			{
				return handler;
			}
			set
			{
				handler = value;
			}
		}

		/// <summary>
		/// The getter derives its result from the PrintLine, ShowBitmap and FindProject flags in
		/// that priority order, not from the uri entry the setter writes.
		/// </summary>
		public ProcessCollection DisableDrive
		{
			get
			{
				ProcessCollection description = (ProcessCollection)PaneScopeAspectDesigner.HideSolution(1636014);
				int destination;
				if (PrintLine)
				{
					destination = PaneScopeAspectDesigner.HideSolution(1636022);
				}
				else if (ShowBitmap)
				{
					destination = PaneScopeAspectDesigner.HideSolution(1636026);
				}
				else if (FindProject)
				{
					destination = PaneScopeAspectDesigner.HideSolution(1636030);
				}
				else
				{
					destination = PaneScopeAspectDesigner.HideSolution(1636034);
				}
				// A destination with no matching case leaves description at the initial
				// HideSolution value.
				switch (destination)
				{
					case 3: description = (ProcessCollection)PaneScopeAspectDesigner.HideSolution(1636038); break;
					case 2: description = (ProcessCollection)PaneScopeAspectDesigner.HideSolution(1636042); break;
					case 1: description = (ProcessCollection)PaneScopeAspectDesigner.HideSolution(1636046); break;
					case 0: description = (ProcessCollection)PaneScopeAspectDesigner.HideSolution(1636050); break;
				}
				return description;
			}
			set
			{
				// The enum is stored as its integer value converted to double inside a
				// ConnectionLayout.
				ViewOptions[SolutionEventArgs.uri] = new ConnectionLayout((double)(int)value);
			}
		}

		/// <summary>
		/// Counts the siblings in lockDisposed.GenerateImage whose ExitConnection matches a
		/// HideSolution value, from the list start up to and including this item, so the result
		/// depends on this item's position in the list.
		/// </summary>
		public int FreeDirectory
		{
			get
			{
				int lat = PaneScopeAspectDesigner.HideSolution(1636054);
				if (lockDisposed != null)
				{
					for (int mapOffsetHigh = PaneScopeAspectDesigner.HideSolution(1636058); mapOffsetHigh < lockDisposed.GenerateImage.Count; mapOffsetHigh += PaneScopeAspectDesigner.HideSolution(1636070))
					{
						if ((int)lockDisposed.GenerateImage[mapOffsetHigh].ExitConnection == PaneScopeAspectDesigner.HideSolution(1636062))
						{
							lat += PaneScopeAspectDesigner.HideSolution(1636066);
						}
						// The match test runs before the identity test, so this item itself is
						// counted when it matches; for example, if this is the third item and the
						// first and third items match, the count gets two increments.
						if (lockDisposed.GenerateImage[mapOffsetHigh] == this)
						{
							break;
						}
					}
				}
				return lat;
			}
			set
			{
				// Values below the HideSolution minimum are replaced, not rejected.
				if (value < PaneScopeAspectDesigner.HideSolution(1636074))
				{
					value = PaneScopeAspectDesigner.HideSolution(1636078);
				}
				int sourceSize = FreeDirectory;
				// Nothing happens when the requested value equals the current count is mapped to a
				// false HideSolution value, or when lockDisposed is null.
				if ((sourceSize == value ? PaneScopeAspectDesigner.HideSolution(1636082) : (lockDisposed != null ? 1 : 0)) != 0)
				{
					int num = value - sourceSize;
					int docY = PaneScopeAspectDesigner.HideSolution(1636086);
					int mapIndex = lockDisposed.GenerateImage.IndexOf(this);
					// A negative difference walks toward the start of the list and a positive one
					// toward the end; docY moves one step per sibling passed, and num moves toward
					// its target only at matching siblings, until it reaches the HideSolution stop
					// value or the list ends.
					if (num < PaneScopeAspectDesigner.HideSolution(1636090))
					{
						for (int cellY = mapIndex - PaneScopeAspectDesigner.HideSolution(1636094); (cellY < PaneScopeAspectDesigner.HideSolution(1636118) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1636122); cellY -= PaneScopeAspectDesigner.HideSolution(1636114))
						{
							docY -= PaneScopeAspectDesigner.HideSolution(1636098);
							if ((int)lockDisposed.GenerateImage[cellY].ExitConnection == PaneScopeAspectDesigner.HideSolution(1636102))
							{
								num += PaneScopeAspectDesigner.HideSolution(1636106);
							}
							if (num == PaneScopeAspectDesigner.HideSolution(1636110))
							{
								break;
							}
						}
					}
					else
					{
						for (int frameIndex = mapIndex + PaneScopeAspectDesigner.HideSolution(1636126); frameIndex < lockDisposed.GenerateImage.Count; frameIndex += PaneScopeAspectDesigner.HideSolution(1636146))
						{
							docY += PaneScopeAspectDesigner.HideSolution(1636130);
							if ((int)lockDisposed.GenerateImage[frameIndex].ExitConnection == PaneScopeAspectDesigner.HideSolution(1636134))
							{
								num -= PaneScopeAspectDesigner.HideSolution(1636138);
							}
							if (num == PaneScopeAspectDesigner.HideSolution(1636142))
							{
								break;
							}
						}
					}
					// The accumulated offset is handed to the list's BuildDomain together with
					// this item; the returned flag is not used.
					bool scriptFrame = lockDisposed.GenerateImage.BuildDomain(this, docY);
				}
			}
		}

		public override void OrderProject(AspectContext firstContainer)
		{
			// DisposeCondition is captured before the base call, and lockDisposed is set to it
			// only for the removal below and cleared afterward.
			XmlFileInvoker proValue = DisposeCondition;
			base.OrderProject(firstContainer);
			lockDisposed = proValue;
			// When DeleteResource's EditStub count equals the HideSolution value, the whole
			// resource is removed from proValue.OrderProject; otherwise only this item is taken
			// out of its EditStub.
			if (DeleteResource.EditStub.Count == PaneScopeAspectDesigner.HideSolution(1636150))
			{
				bool hScroll = proValue.OrderProject.Remove(DeleteResource);
			}
			else
			{
				bool vScroll = DeleteResource.EditStub.Remove(this);
			}
			lockDisposed = null;
		}

		internal override void SelectProcess()
		{
			base.SelectProcess();
		}

		/// <summary>
		/// Recovers the font from the generated text: fontName and fontSize default to empty and a
		/// ReduceAspect size when no keyword is found.
		/// </summary>
		internal void RegisterStore()
		{
			string fontName = "";
			double fontSize = PaneScopeAspectDesigner.ReduceAspect(1636154);
			string appearance = LineCollection.HideSolution(ViewOptions);
			if (appearance != "")
			{
				char[] separators = new char[PaneScopeAspectDesigner.HideSolution(1636162)];
				PaneScopeAspectDesigner.SplitBookmark(separators, 1636166);
				string[] tokens = appearance.Split(separators, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(1636175));
				for (int i = tokens.Length - PaneScopeAspectDesigner.HideSolution(1636179); (i < PaneScopeAspectDesigner.HideSolution(1636211) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1636215); i -= PaneScopeAspectDesigner.HideSolution(1636207))
				{
					// The loop has no break, so each matching keyword token overwrites fontName
					// and fontSize, and the last one visited wins.
					if (tokens[i] == ImageOptionsAspectDesigner.BuildDomain(108566))
					{
						// The name is taken only when the index check on i minus an offset passes,
						// and it is prefixed with BuildDomain(1671) before lookup.
						if ((i - PaneScopeAspectDesigner.HideSolution(1636183) < PaneScopeAspectDesigner.HideSolution(1636187) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1636191))
						{
							fontName = ImageOptionsAspectDesigner.BuildDomain(1671) + tokens[i - PaneScopeAspectDesigner.HideSolution(1636195)];
						}
						// TryParse runs even when the name was skipped, and on failure it sets
						// fontSize to 0 through the out parameter, replacing the default.
						bool parsed = double.TryParse(tokens[i - PaneScopeAspectDesigner.HideSolution(1636199)], (System.Globalization.NumberStyles)PaneScopeAspectDesigner.HideSolution(1636203), System.Globalization.CultureInfo.InvariantCulture, out fontSize);
					}
				}
			}
			// With no parsed name, userDataID keeps whatever it held before; a name that
			// LineCollection.OrderPackage or ViewSet.FindEmulator cannot resolve also leaves it
			// unchanged.
			if (fontName != "")
			{
				QueueType fontObject = LineCollection.OrderPackage(ViewOptions, fontName);
				if (fontObject != null)
				{
					userDataID = ViewSet.FindEmulator(fontObject);
					if (userDataID != null)
					{
						userDataID.DisconnectToolbar = fontSize;
					}
				}
			}
		}

		internal override void CloneMethod()
		{
			base.CloneMethod();
			// These are the same two keys the ChangePartition and SearchMemory setters write, so
			// this reload and those setters round-trip through one dictionary.
			if (ViewOptions[SolutionEventArgs.keywords] is QueueType hdr)
			{
				UnregisterToolbar(hdr, ImageOptionsAspectDesigner.BuildDomain(183981), ref previousContainer);
				UnregisterToolbar(hdr, ImageOptionsAspectDesigner.BuildDomain(183988), ref generatorCache);
			}
		}

		/// <summary>
		/// Builds the text as a font part followed by a colour part, formatted with the invariant
		/// culture; either part is empty when its argument is null, so two nulls give an empty
		/// string.
		/// </summary>
		internal virtual string DeleteDisk(ViewSet firstContainer, string serverPath, PluginResolver userDataDisposed)
		{
			string path = "";
			if (firstContainer != null)
			{
				// A null serverPath falls back to the font's own HidePartition name before
				// ClientStack.ReduceAspect converts it.
				if (serverPath == null) serverPath = firstContainer.HidePartition;
				string fontFormat = ImageOptionsAspectDesigner.BuildDomain(184298);
				object[] fontArgs = new object[PaneScopeAspectDesigner.HideSolution(1636219)];
				fontArgs[PaneScopeAspectDesigner.HideSolution(1636223)] = ClientStack.ReduceAspect(serverPath, PaneScopeAspectDesigner.HideSolution(1636227) != 0);
				fontArgs[PaneScopeAspectDesigner.HideSolution(1636231)] = firstContainer.DisconnectToolbar;
				path = string.Format(System.Globalization.CultureInfo.InvariantCulture, fontFormat, fontArgs);
			}
			string defpath = "";
			if (userDataDisposed != null)
			{
				// PrintNetwork fills the inherited colorMap buffer and returns the component
				// count, which picks the one-, three- or four-argument format below; any other
				// count adds no colour text.
				int componentCount = userDataDisposed.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(1636235));
				switch (componentCount - PaneScopeAspectDesigner.HideSolution(1636239))
				{
					case 0:
						string grayFormat = ImageOptionsAspectDesigner.BuildDomain(184339);
						object[] grayArgs = new object[PaneScopeAspectDesigner.HideSolution(1636243)];
						grayArgs[PaneScopeAspectDesigner.HideSolution(1636247)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636251)];
						defpath = string.Format(System.Globalization.CultureInfo.InvariantCulture, grayFormat, grayArgs);
						break;
					case 2:
						string rgbFormat = ImageOptionsAspectDesigner.BuildDomain(184370);
						object[] rgbArgs = new object[PaneScopeAspectDesigner.HideSolution(1636255)];
						rgbArgs[PaneScopeAspectDesigner.HideSolution(1636259)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636263)];
						rgbArgs[PaneScopeAspectDesigner.HideSolution(1636267)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636271)];
						rgbArgs[PaneScopeAspectDesigner.HideSolution(1636275)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636279)];
						defpath = string.Format(System.Globalization.CultureInfo.InvariantCulture, rgbFormat, rgbArgs);
						break;
					case 3:
						string cmykFormat = ImageOptionsAspectDesigner.BuildDomain(184455);
						object[] cmykArgs = new object[PaneScopeAspectDesigner.HideSolution(1636283)];
						cmykArgs[PaneScopeAspectDesigner.HideSolution(1636287)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636291)];
						cmykArgs[PaneScopeAspectDesigner.HideSolution(1636295)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636299)];
						cmykArgs[PaneScopeAspectDesigner.HideSolution(1636303)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636307)];
						cmykArgs[PaneScopeAspectDesigner.HideSolution(1636311)] = colorMap[PaneScopeAspectDesigner.HideSolution(1636315)];
						defpath = string.Format(System.Globalization.CultureInfo.InvariantCulture, cmykFormat, cmykArgs);
						break;
				}
			}
			return path + defpath;
		}

		internal void DisableResource(ViewSet firstContainer, PluginResolver userDataDisposed)
		{
			string path2 = DeleteDisk(firstContainer, null, userDataDisposed);
			// The versionEnabled entry is replaced on every call, even when both arguments are
			// null.
			ViewOptions[SolutionEventArgs.versionEnabled] = new ControlConverter(path2);
			if (firstContainer != null)
			{
				// The idAvailable dictionary is created on demand, and its sessionCache entry is
				// replaced with a new dictionary holding only this font, so earlier fonts are
				// dropped from it; with a null font the entry is left as it was.
				QueueType dummyInfo = ViewOptions[SolutionEventArgs.idAvailable] as QueueType;
				if (dummyInfo == null)
				{
					dummyInfo = new QueueType();
					ViewOptions[SolutionEventArgs.idAvailable] = dummyInfo;
				}
				QueueType index = new QueueType();
				index[firstContainer.HidePartition] = firstContainer.ReplaceServer;
				dummyInfo[SolutionEventArgs.sessionCache] = index;
			}
		}

		/// <summary>
		/// Does nothing when UpdateControl is null; otherwise it emits a four-point outline from a
		/// ReduceAspect start point to (width, offset), (width, height) and (offset, height) in
		/// firstContainer's stream, then the colour space, the components and InsertProject in that
		/// order.
		/// </summary>
		internal virtual void ToggleAspect(StoreOptions firstContainer)
		{
			PluginResolver fillColor = UpdateControl;
			if (fillColor != null)
			{
				double width = firstContainer.ListConfig;
				double height = firstContainer.UpdateIcon;
				StreamOptions.SortDisk(firstContainer.CloneMethod.CleanEditor.ChangePartition, PaneScopeAspectDesigner.ReduceAspect(1636319), PaneScopeAspectDesigner.ReduceAspect(1636327));
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, width, PaneScopeAspectDesigner.ReduceAspect(1636335));
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, width, height);
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, PaneScopeAspectDesigner.ReduceAspect(1636343), height);
				StreamOptions.DisposeActivator(firstContainer.CloneMethod.CleanEditor.ChangePartition);
				StreamOptions.SearchConnection(firstContainer.CloneMethod.CleanEditor.ChangePartition, fillColor.ChangeNetwork.FreeCommand);
				// PrintNetwork refills the shared colorMap before SortActivator reads it, so the
				// count passed along must come from this call and not an earlier one.
				int componentCount = fillColor.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(1636351));
				StreamOptions.SortActivator(firstContainer.CloneMethod.CleanEditor.ChangePartition, fillColor.ChangeNetwork, colorMap, PaneScopeAspectDesigner.HideSolution(1636355), componentCount);
				StreamOptions.InsertProject(firstContainer.CloneMethod.CleanEditor.ChangePartition);
			}
		}

		/// <summary>
		/// Emits a border only when a stroke colour exists and EditSelection exceeds a ReduceAspect
		/// threshold, and returns the insets that border takes from each edge.
		/// </summary>
		internal virtual double[] ProcessMemory(StoreOptions firstContainer, bool activeAddress)
		{
			PluginResolver strokeColor = IncreaseTemplate;
			double borderWidth = EditSelection;
			double firstInset = PaneScopeAspectDesigner.ReduceAspect(1636359);
			double secondInset = PaneScopeAspectDesigner.ReduceAspect(1636367);
			double thirdInset = PaneScopeAspectDesigner.ReduceAspect(1636375);
			double fourthInset = PaneScopeAspectDesigner.ReduceAspect(1636383);
			if ((strokeColor == null ? PaneScopeAspectDesigner.HideSolution(1636399) : (borderWidth > PaneScopeAspectDesigner.ReduceAspect(1636391) ? 1 : 0)) != 0)
			{
				double width = firstContainer.ListConfig;
				double height = firstContainer.UpdateIcon;
				// Each corner is pulled inside by borderWidth divided by a ReduceAspect divisor,
				// so the outline runs along the middle of the stroke rather than outside the
				// bounds.
				StreamOptions.SortDisk(firstContainer.CloneMethod.CleanEditor.ChangePartition, borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636403), borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636411));
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, width - borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636419), borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636427));
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, width - borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636435), height - borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636443));
				StreamOptions.NavigateIcon(firstContainer.CloneMethod.CleanEditor.ChangePartition, borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636451), height - borderWidth / PaneScopeAspectDesigner.ReduceAspect(1636459));
				StreamOptions.DisposeActivator(firstContainer.CloneMethod.CleanEditor.ChangePartition);
				StreamOptions.NavigateDevice(firstContainer.CloneMethod.CleanEditor.ChangePartition, strokeColor.ChangeNetwork.FreeCommand);
				int componentCount = strokeColor.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(1636467));
				StreamOptions.FreeCommand(firstContainer.CloneMethod.CleanEditor.ChangePartition, strokeColor.ChangeNetwork, colorMap, PaneScopeAspectDesigner.HideSolution(1636471), componentCount);
				StreamOptions.DeployProject(firstContainer.CloneMethod.CleanEditor.ChangePartition, borderWidth);
				StreamOptions.DisconnectXmlFile(firstContainer.CloneMethod.CleanEditor.ChangePartition);
				// When a border is drawn, all four insets become the full border width; for
				// example a width of 2.5 gives 2.5 on every side, while without a border they keep
				// their ReduceAspect defaults.
				double backupWidth = borderWidth;
				fourthInset = backupWidth;
				thirdInset = backupWidth;
				secondInset = backupWidth;
				firstInset = backupWidth;
			}
			// The array is sized by HideSolution and filled in first-to-fourth order; callers read
			// the insets by these positions.
			double[] insets = new double[PaneScopeAspectDesigner.HideSolution(1636475)];
			insets[PaneScopeAspectDesigner.HideSolution(1636479)] = firstInset;
			insets[PaneScopeAspectDesigner.HideSolution(1636483)] = secondInset;
			insets[PaneScopeAspectDesigner.HideSolution(1636487)] = thirdInset;
			insets[PaneScopeAspectDesigner.HideSolution(1636491)] = fourthInset;
			return insets;
		}
	}
}
