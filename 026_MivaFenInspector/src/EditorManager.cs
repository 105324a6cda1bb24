using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Describes a color space backed by a stream that holds the component count, the underlying options and metadata.
	/// </summary>
	public class EditorManager : SolutionOptions
	{
		private SolutionOptions buttonsRegister;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorManager"/> class from the method stack.
		/// </summary>
		/// <param name="methodStack">A method stack that stores transformation data.</param>
		internal EditorManager(SolutionList methodStack) : base(methodStack)
		{
			// Entry 1 of the method stack holds the dictionary with the count, the alternate space
			// and the metadata.
			WindowType obert = SaveDevice[1] as WindowType;
			OptionsConverter source = obert[SelectionLoader.activeGenerator];
			if (source != null)
			{
				// An explicit alternate space takes priority over one derived from the component
				// count.
				buttonsRegister = SolutionOptions.ViewVector(source);
			}
			if (buttonsRegister == null)
			{
				var transformerHeader = obert.AttachConnection(InspectConstants.ObertCount, 0);
				// Falls back to a default space chosen by component count; any other count leaves
				// the alternate unset.
				switch (transformerHeader)
				{
					case 1:
						buttonsRegister = new DialogDictionary();
						break;
					case 3:
						buttonsRegister = new PartitionLayout();
						break;
					case 4:
						buttonsRegister = new StubSite();
						break;
				}
			}
			// Both constructors mark this space as a profile space and set the same two names.
			addressAvailable = PaneLoader.addressAvailable;
			lastPropStore = "take";
			childVariable = "portfolio";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorManager"/> class.
		/// </summary>
		public EditorManager() : base(new SolutionList())
		{
			// The stack is built in order so the dictionary lands at index 1, where every accessor
			// reads it.
			SaveDevice.ExtractOutline(new DriveLoader(InspectConstants.ObertIndices));
			var methodStack = new WindowType();
			SaveDevice.ExtractOutline(methodStack);
			// Setting the alternate space needs the dictionary in place, so it must follow the
			// additions above.
			CleanComponent = new PartitionLayout();
			// A new profile space defaults to three components.
			AttachCommand = 3;
			addressAvailable = PaneLoader.addressAvailable;
			lastPropStore = "take";
			childVariable = "portfolio";
		}

		internal SolutionList SaveDevice
		{
			get
			{
				return CloneMenuItem as SolutionList;
			}
		}

		public byte[] ExtractStub
		{
			get
			{
				WindowType obert = SaveDevice[1] as WindowType;
				return obert.AllocateBookmark;
			}
			set
			{
				WindowType obert = SaveDevice[1] as WindowType;
				obert.AllocateBookmark = value;
			}
		}

		/// <summary>
		/// Gets or sets the underlying color space options.
		/// </summary>
		public SolutionOptions CleanComponent
		{
			get
			{
				return buttonsRegister;
			}
			set
			{
				WindowType obert = SaveDevice[1] as WindowType;
				if (value == null)
				{
					// Clearing the alternate removes its entry from the dictionary as well as the
					// field.
					obert[SelectionLoader.activeGenerator] = null;
				}
				buttonsRegister = value;
				if (buttonsRegister != null)
				{
					// Stores the alternate's own object, so the dictionary and the field stay in
					// step.
					obert[SelectionLoader.activeGenerator] = buttonsRegister.CloneMenuItem;
				}
			}
		}

		/// <summary>
		/// Gets or sets the component count.
		/// </summary>
		public int AttachCommand
		{
			get
			{
				WindowType obert = SaveDevice[1] as WindowType;
				// Reads 0 when the count entry is absent.
				return obert.AttachConnection(InspectConstants.ObertCount, 0);
			}
			set
			{
				// Only 1, 3 and 4 components are accepted; other counts throw before anything is
				// written.
				if (value != 1 && value != 3 && value != 4)
				{
					throw new ArgumentOutOfRangeException(nameof(value), "Transform data of type matrix, precise, reference required.");
				}
				WindowType obert = SaveDevice[1] as WindowType;
				obert[SelectionLoader.parentSyncObject] = new Component(value);
			}
		}

		/// <summary>
		/// Gets or sets transformation data as floating-point values.
		/// </summary>
		public double[] FormatTeltanex
		{
			get
			{
				double[] data = null;
				WindowType obert = SaveDevice[1] as WindowType;
				SolutionList list = obert[SelectionLoader.lastOutput] as SolutionList;
				if (list != null)
				{
					data = list.SavePage();
				}
				return data;
			}
			set
			{
				WindowType obert = SaveDevice[1] as WindowType;
				if (value != null)
				{
					// A null value removes the range entry rather than storing an empty list.
					obert[SelectionLoader.lastOutput] = new SolutionList(value);
				}
				else
				{
					obert[SelectionLoader.lastOutput] = null;
				}
			}
		}

		/// <summary>
		/// Gets the component count.
		/// </summary>
		public override int SelectMenuItem
		{
			get
			{
				return AttachCommand;
			}
		}

		/// <summary>
		/// Gets the kind of the underlying options.
		/// </summary>
		internal override PaneLoader DisableAssistant
		{
			get
			{
				return buttonsRegister.DisableAssistant;
			}
		}

		/// <summary>
		/// Converts the values through the underlying options and stores the result in the destination array.
		/// </summary>
		/// <param name="values">Source values.</param>
		/// <param name="valuesIndex">Position within the source values to start.</param>
		/// <param name="destination">Destination array.</param>
		/// <param name="destinationIndex">Position within the destination array where the result should be stored.</param>
		/// <param name="destinationWidth">Width of the destination.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddAssembly(double[] values, int valuesIndex, byte[] destination, int destinationIndex, int destinationWidth)
		{
			// The destination width is not passed on; the alternate space decides how much it
			// writes.
			buttonsRegister.AddAssembly(values, valuesIndex, destination, destinationIndex);
		}

		/// <summary>
		/// Converts the values through the underlying options and stores the result in the destination array.
		/// </summary>
		/// <param name="values">Source values.</param>
		/// <param name="valuesIndex">Position within the source values to start.</param>
		/// <param name="destination">Destination array.</param>
		/// <param name="destinationIndex">Position within the destination array where the result should be stored.</param>
		internal override void CopyMethod(double[] values, int valuesIndex, double[] destination, int destinationIndex)
		{
			buttonsRegister.CopyMethod(values, valuesIndex, destination, destinationIndex);
		}

		/// <summary>
		/// Creates a color value from the data.
		/// </summary>
		/// <param name="indices">Transformation data.</param>
		/// <returns>Returns a new color value.</returns>
		internal override MenuType DisposeGroup(double[] indices)
		{
			var result = new ReferenceList(this);
			result.FreeView = new double[AttachCommand];
			// Copies exactly the component count, so indices must hold at least that many values;
			// extra ones are ignored.
			Array.Copy(indices, result.FreeView, result.FreeView.Length);
			return result;
		}
	}
}
