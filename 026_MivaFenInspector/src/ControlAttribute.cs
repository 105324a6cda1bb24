using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Describes a color space whose values are indices into a lookup table of another color space.
	/// </summary>
	public class ControlAttribute : SolutionOptions
	{
		private SolutionOptions displayHeader;
		private byte[] allValues;
		private double[] upperDrive;

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlAttribute"/> class with transformer.
		/// </summary>
		/// <param name="availableDeviceIndex">MethodStack with transformation data.</param>
		internal ControlAttribute(SolutionList availableDeviceIndex) : base(availableDeviceIndex)
		{
			// Entry 1 of the stack names the base space of the lookup table.
			OptionsConverter source = LoadCommand.PublishPane(1);
			displayHeader = SolutionOptions.ViewVector(source);
			EditorManager compoTransformer = displayHeader as EditorManager;
			if (compoTransformer != null)
			{
				// A profile base is replaced by a default device space chosen by the kind of its
				// alternate.
				PaneLoader componentsWidth = compoTransformer.CleanComponent.ResolveNetwork;
				switch (componentsWidth)
				{
					case PaneLoader.lastPropStore:
						displayHeader = new DialogDictionary();
						break;
					case PaneLoader.managerInitialized:
						displayHeader = new PartitionLayout();
						break;
					case PaneLoader.activeMessage:
						displayHeader = new StubSite();
						break;
				}
			}
			addressAvailable = PaneLoader.lockMap;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlAttribute"/> class.
		/// </summary>
		public ControlAttribute() : base(new SolutionList())
		{
			// Stack order is fixed: marker, base space, highest index, lookup data; accessors read
			// entries 1 to 3 by position.
			LoadCommand.ExtractOutline(SelectionLoader.nodeMap);
			displayHeader = new PartitionLayout();
			LoadCommand.ExtractOutline(displayHeader.CloneMenuItem);
			// The stored highest index is count minus one, so 0 means a one-entry table.
			LoadCommand.ExtractOutline(new Component(0));
			WindowType obert = new WindowType();
			// A new table starts with a zero-filled buffer of fixed size.
			obert.AllocateBookmark = new byte[11484];
			LoadCommand.ExtractOutline(obert);
			addressAvailable = PaneLoader.lockMap;
		}

		internal SolutionList LoadCommand
		{
			get
			{
				return CloneMenuItem as SolutionList;
			}
		}

		/// <summary>
		/// Gets or sets the color space of the lookup table.
		/// </summary>
		public SolutionOptions IncreaseDockingPane
		{
			get
			{
				return displayHeader;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value), "TransformData is not set to an instance of an object.");
				}
				displayHeader = value;
				LoadCommand[1] = displayHeader.CloneMenuItem;
			}
		}

		/// <summary>
		/// Gets or sets count of entries in the lookup table.
		/// </summary>
		public int CheckAddin
		{
			get
			{
				// The stack keeps the highest index, so one is added; a stored 63 gives 64
				// entries.
				return LoadCommand.AddStub(2) + 1;
			}
			set
			{
				// Only the upper bound is checked; the stored value is count minus one.
				if (value > 64)
				{
					throw new ArgumentOutOfRangeException(nameof(value), @"Transform data type should be maximum 64. Limitation to 6 bits descriptor.");
				}
				LoadCommand[2] = new Component(value - 1);
			}
		}

		/// <summary>
		/// Gets or sets the lookup table data.
		/// </summary>
		public byte[] NavigateAssembly
		{
			get
			{
				byte[] data = null;
				WindowType obert = LoadCommand[3] as WindowType;
				if (obert != null)
				{
					data = (obert.SaveMenu as DirectoryContext).DetachVector();
				}
				else
				{
					BuilderResolver drive = LoadCommand.PublishPane(3) as BuilderResolver;
					if (drive != null)
					{
						data = drive.FindProcess;
					}
				}
				// A short or missing table is padded with zeros to count times base components,
				// e.g. 4 entries of 3 components need 12 bytes.
				if (data == null || data.Length < CheckAddin * displayHeader.SelectMenuItem)
				{
					var result = new byte[CheckAddin * displayHeader.SelectMenuItem];
					if (data == null)
					{
						for (int i = 0; i < result.Length; i++)
						{
							result[i] = 0;
						}
					}
					else
					{
						System.Buffer.BlockCopy(data, 0, result, 0, data.Length);
						for (int i = data.Length; i < result.Length; i++)
						{
							result[i] = 0;
						}
					}
					data = result;
				}
				return data;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value), "Value is not set to an instance of an object.");
				}
				WindowType obert = LoadCommand[3] as WindowType;
				if (obert != null)
				{
					// Drops the filter entry so the new bytes are read as they are given.
					obert[SelectionLoader.queryHandle] = null;
					obert.AllocateBookmark = value;
				}
				else
				{
					BuilderResolver drive = LoadCommand[3] as BuilderResolver;
					if (drive != null)
					{
						drive.FindProcess = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets the lookup table converted to 8bit values.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public byte[] FreeActivator
		{
			get
			{
				return allValues;
			}
		}

		/// <summary>
		/// Gets the lookup table converted to floating-point values.
		/// </summary>
		internal double[] ExtractTemplate
		{
			get
			{
				return upperDrive;
			}
		}

		/// <summary>
		/// Gets the component count.
		/// </summary>
		public override int SelectMenuItem
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Gets the kind of the lookup table color space.
		/// </summary>
		internal override PaneLoader DisableAssistant
		{
			get
			{
				return displayHeader.DisableAssistant;
			}
		}

		/// <summary>
		/// Prepares the converted lookup tables.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void OrderComponent()
		{
			// Each table is built only once; later changes to the base space or data do not
			// rebuild it.
			if (allValues == null)
			{
				PaneLoader rViewHeader = displayHeader.ResolveNetwork;
				switch (rViewHeader)
				{
					case PaneLoader.managerInitialized:
					case PaneLoader.messageCollection:
						// These kinds keep the raw table bytes unchanged.
						allValues = NavigateAssembly;
						break;
					case PaneLoader.lastPropStore:
					case PaneLoader.childVariable:
					{
						byte[] transform = NavigateAssembly;
						// One-component bases are widened to three equal bytes per entry, so value
						// 128 becomes 128, 128, 128.
						allValues = new byte[3 * transform.Length];
						for (int i = 0; i < transform.Length; i++)
						{
							allValues[3 * i] = transform[i];
							allValues[3 * i + 1] = transform[i];
							allValues[3 * i + 2] = transform[i];
						}
						break;
					}
					default:
					{
						var count = CheckAddin;
						allValues = new byte[3 * count];
						byte[] data = NavigateAssembly;
						var width = displayHeader.SelectMenuItem;
						var values = new double[width];
						for (int i = 0; i < count; i++)
						{
							for (int j = 0; j < width; j++)
							{
								// Bytes are scaled to 0 to 1 before the base space converts them
								// to three bytes.
								values[j] = data[i * width + j] / 255.0;
							}
							displayHeader.AddAssembly(values, 0, allValues, i * 3);
						}
						break;
					}
				}
			}
			if (upperDrive == null)
			{
				PaneLoader windowType = displayHeader.ResolveNetwork;
				switch (windowType)
				{
					case PaneLoader.managerInitialized:
					case PaneLoader.messageCollection:
						{
							// This also replaces the byte table with the raw lookup data.
							allValues = NavigateAssembly;
							upperDrive = new double[allValues.Length];
							for (int i = 0; i < allValues.Length; i++)
							{
								upperDrive[i] = allValues[i] / 255.0;
							}
						}
						break;
					case PaneLoader.lastPropStore:
					case PaneLoader.childVariable:
						{
							byte[] data = NavigateAssembly;
							upperDrive = new double[data.Length];
							for (int i = 0; i < data.Length; i++)
							{
								upperDrive[i] = data[i] / 255.0;
							}
						}
						break;
					case PaneLoader.currentName:
						{
							var count = CheckAddin;
							byte[] bytes = NavigateAssembly;
							PackageResolver compoTransformer = displayHeader as PackageResolver;
							// The output width is the alternate's component count, which may
							// differ from the input width.
							var width = compoTransformer.CleanComponent.SelectMenuItem;
							var value = displayHeader.SelectMenuItem;
							var instructions = new double[value];
							upperDrive = new double[width * count];
							for (int it = 0; it < count; it++)
							{
								for (int ig = 0; ig < value; ig++)
								{
									instructions[ig] = bytes[it * value + ig] / 255.0;
								}
								displayHeader.CopyMethod(instructions, 0, upperDrive, it * width);
							}
						}
						break;
					default:
						{
							var counti = CheckAddin;
							byte[] data1 = NavigateAssembly;
							var width1 = displayHeader.SelectMenuItem;
							var values1 = new double[width1];
							var width2 = width1;
							ResourceCollection compoTransformer1 = displayHeader as ResourceCollection;
							if (compoTransformer1 != null)
							{
								width2 = compoTransformer1.CleanComponent.SelectMenuItem;
							}
							upperDrive = new double[width2 * counti];
							for (var i = 0; i < counti; i++)
							{
								for (var j = 0; j < width1; j++)
								{
									values1[j] = data1[i * width1 + j] / 255.0;
								}
								// The write offset steps by the output width, width2.
								displayHeader.CopyMethod(values1, 0, upperDrive, i * width2);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Looks up the 8bit color of an index and stores it in the destination array.
		/// </summary>
		/// <param name="result">Array holding the index.</param>
		/// <param name="index">Position of the index within the array.</param>
		/// <param name="array">Destination array.</param>
		/// <param name="arrayIndex">Position within the destination array.</param>
		/// <param name="arrayWidth">Width of the destination.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddAssembly(double[] result, int index, byte[] array, int arrayIndex, int arrayWidth)
		{
			var o = (int)result[index];
			// Out-of-range indices leave the destination untouched rather than throwing.
			if (o < 0 || o >= allValues.Length / 3)
			{
				return;
			}
			var i = 3 * o;
			array[arrayIndex] = allValues[i];
			array[arrayIndex + 1] = allValues[i + 1];
			array[arrayIndex + 2] = allValues[i + 2];
		}

		/// <summary>
		/// Looks up the floating-point color of an index and stores it in the destination array.
		/// </summary>
		/// <param name="result">Array holding the index.</param>
		/// <param name="index">Position of the index within the array.</param>
		/// <param name="array">Destination array.</param>
		/// <param name="arrayIndex">Position within the destination array.</param>
		internal override void CopyMethod(double[] result, int index, double[] array, int arrayIndex)
		{
			var o = (int)result[index];
			var stride = displayHeader.SelectMenuItem;
			// The long cast keeps stride times index from overflowing before the bounds check.
			if (o < 0 || (long)stride * o + stride > upperDrive.Length)
			{
				return;
			}
			for (int width = stride, i = 0; i < width; i++)
			{
				array[arrayIndex + i] = upperDrive[width * o + i];
			}
		}

		/// <summary>
		/// Creates a color value from the data.
		/// </summary>
		/// <returns>Returns a new color value.</returns>
		internal override MenuType DisposeGroup(double[] point)
		{
			var result = new PluginDictionary(this);
			// The index is truncated toward zero when cast to int.
			result.SelectProcess = (int)point[0];
			return result;
		}
	}
}
