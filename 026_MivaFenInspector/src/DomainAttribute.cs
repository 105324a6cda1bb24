/*
 * Chooses one of several child functions by where its first input falls among a sorted list of
 * bounds, remaps that input into the chosen child's own pair of limits, and returns that child's
 * result. The children live in partitionStream, which wraps the SolutionList stored under rootLog
 * in EditSymbol. EditConfig rewrites this function's range and then passes the same options down
 * to every child.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Function that passes its input to one of its child functions.
	/// </summary>
	public class DomainAttribute : ResourceSerializer
	{
		/// <summary>
		/// Wraps the same SolutionList that is stored under rootLog, so changes made through it
		/// show up in EditSymbol.
		/// </summary>
		protected PartitionStream partitionStream;

		internal DomainAttribute(AddinHelper source) :
			base(source)
		{
			partitionStream = null;

			// Reuses an existing child list from source, and stores a new empty list only when
			// none is present.
			var dataList = EditSymbol[SelectionLoader.rootLog] as SolutionList;

			if (dataList == null)
			{
				dataList = new SolutionList();
				EditSymbol[SelectionLoader.rootLog] = dataList;
			}

			partitionStream = new PartitionStream(dataList);
		}

		/// <summary>
		/// Creates the function.
		/// </summary>
		public DomainAttribute()
			: base()
		{
			partitionStream = null;

			// A new instance always starts with an empty child list, registered before
			// partitionStream wraps it.
			SolutionList dataList = new SolutionList();
			EditSymbol[SelectionLoader.rootLog] = dataList;

			partitionStream = new PartitionStream(dataList);

			EditSymbol[SelectionLoader.currentLog] = new Component(PaneManagerContextEditor.AttachDrive(1633768));
		}

		/// <summary>
		/// Gets the child functions.
		/// </summary>
		public PartitionStream ExitToolbar
		{
			get
			{
				return this.partitionStream;
			}
		}

		/// <summary>
		/// Sets or gets the bounds between the child functions.
		/// </summary>
		public double[] EditBuilder
		{
			get
			{
				var epochs = default(double[]);
				var epochsList = EditSymbol[SelectionLoader.keywordsCache] as SolutionList;
				if (epochsList != null)
				{
					epochs = epochsList.SavePage();
				}
				return epochs;
			}
			set
			{
				if (value == null)
				{
					// Null bounds are rejected. A missing entry still reads back as null through
					// the getter.
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30557));
				}
				EditSymbol[SelectionLoader.keywordsCache] = new SolutionList(value);
			}
		}

		/// <summary>
		/// Sets or gets the mapping of inputs for each child function.
		/// </summary>
		public double[] DisableAssistant
		{
			get
			{
				var positions = default(double[]);
				var positionsList = EditSymbol[SelectionLoader.valuesInitialized] as SolutionList;
				if (positionsList != null)
				{
					positions = positionsList.SavePage();
				}
				return positions;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(181777));
				}
				EditSymbol[SelectionLoader.valuesInitialized] = new SolutionList(value);
			}
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="inputs">Input values of the function.</param>
		/// <returns>Output values of the function.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] ToggleDatabase(double[] inputs)
		{
			// The bounds, domain and phases are read fresh on each call, so setter changes take
			// effect on the next evaluation.
			int animationsCount = partitionStream.Count;

			var times = this.EditBuilder;
			var domain = this.ReduceDialog;
			var phases = this.DisableAssistant;

			if (phases == null)
			{
				// Without stored phases, every child gets the same default pair of constant
				// limits.
				phases = new double[PaneManagerContextEditor.SaveLine(1633516) * animationsCount];

				for (int i = PaneManagerContextEditor.SaveLine(1633520); i < animationsCount; i += PaneManagerContextEditor.SaveLine(1633552))
				{
					phases[PaneManagerContextEditor.SaveLine(1633524) * i] = PaneManagerContextEditor.AttachDrive(1633528);
					phases[PaneManagerContextEditor.SaveLine(1633536) * i + PaneManagerContextEditor.SaveLine(1633540)] = PaneManagerContextEditor.AttachDrive(1633544);
				}
			}

			// Clamps the first input to the domain and writes it back, so the caller's inputs
			// array is changed in place.
			inputs[PaneManagerContextEditor.SaveLine(1633556)] = inputs[PaneManagerContextEditor.SaveLine(1633560)] > domain[PaneManagerContextEditor.SaveLine(1633564)] ? domain[PaneManagerContextEditor.SaveLine(1633584)] :
							inputs[PaneManagerContextEditor.SaveLine(1633568)] < domain[PaneManagerContextEditor.SaveLine(1633572)] ? domain[PaneManagerContextEditor.SaveLine(1633580)] : inputs[PaneManagerContextEditor.SaveLine(1633576)];

			int index;
			double timeLow;
			double timeHigh;


			// The scan stops at the first bound above the input. With bounds {0.3, 0.7}, an input
			// of 0.5 passes 0.3 and stops at index 1. An input above every scanned bound leaves
			// index at the loop limit.
			for (index = PaneManagerContextEditor.SaveLine(1633588); index < animationsCount - PaneManagerContextEditor.SaveLine(1633600); index += PaneManagerContextEditor.SaveLine(1633596))
			{
				if (inputs[PaneManagerContextEditor.SaveLine(1633592)] < times[index])
				{
					break;
				}
			}

			// define lower and higher bound.
			if (index == 0 ? animationsCount == PaneManagerContextEditor.SaveLine(1633604) : PaneManagerContextEditor.SaveLine(1633608) != 0)
			{
				timeLow = domain[PaneManagerContextEditor.SaveLine(1633612)];
				timeHigh = domain[PaneManagerContextEditor.SaveLine(1633616)];
			}
			else if (index == PaneManagerContextEditor.SaveLine(1633620))
			{
				timeLow = domain[PaneManagerContextEditor.SaveLine(1633624)];
				timeHigh = times[PaneManagerContextEditor.SaveLine(1633628)];
			}
			else if (index == animationsCount - PaneManagerContextEditor.SaveLine(1633632))
			{
				timeLow = times[animationsCount - PaneManagerContextEditor.SaveLine(1633636)];
				timeHigh = domain[PaneManagerContextEditor.SaveLine(1633640)];
			}
			else
			{
				timeLow = times[index - PaneManagerContextEditor.SaveLine(1633644)];
				timeHigh = times[index];
			}

			// Remaps the input from the chosen interval onto that child's phase pair, again
			// writing into the caller's array.
			inputs[PaneManagerContextEditor.SaveLine(1633648)] = MivaFen.NetCore.MathHelper.Interpolate(inputs[PaneManagerContextEditor.SaveLine(1633652)], timeLow, timeHigh,
				phases[PaneManagerContextEditor.SaveLine(1633656) * index], phases[PaneManagerContextEditor.SaveLine(1633660) * index + PaneManagerContextEditor.SaveLine(1633664)]);

			// The modified inputs array is passed on to the child, which returns the final result.
			return partitionStream[index].ToggleDatabase(inputs);
		}

		internal override void EditConfig(SolutionOptions options)
		{
			var fitValues = options.ResolveNetwork;

			// The range is transformed only for one mode and one range length, but the loop below
			// still runs either way.
			if ((int) fitValues == PaneManagerContextEditor.SaveLine(1633668))
			{
				var range = this.JoinEmulator;

				if (range.Length == PaneManagerContextEditor.SaveLine(1633672))
				{
					var transformedRange = new double[PaneManagerContextEditor.SaveLine(1633676)];

					transformedRange[PaneManagerContextEditor.SaveLine(1633680)] = PaneManagerContextEditor.AttachDrive(1633684) * range[PaneManagerContextEditor.SaveLine(1633692)] + PaneManagerContextEditor.AttachDrive(1633696) * range[PaneManagerContextEditor.SaveLine(1633704)] + PaneManagerContextEditor.AttachDrive(1633708) * range[PaneManagerContextEditor.SaveLine(1633716)];
					transformedRange[PaneManagerContextEditor.SaveLine(1633720)] = PaneManagerContextEditor.AttachDrive(1633724) * range[PaneManagerContextEditor.SaveLine(1633732)] + PaneManagerContextEditor.AttachDrive(1633736) * range[PaneManagerContextEditor.SaveLine(1633744)] + PaneManagerContextEditor.AttachDrive(1633748) * range[PaneManagerContextEditor.SaveLine(1633756)];

					this.JoinEmulator = transformedRange;
				}
			}

			// Every child receives the options, whether or not this function's range was
			// transformed.
			for (int i = PaneManagerContextEditor.SaveLine(1633760); i < this.partitionStream.Count; i += PaneManagerContextEditor.SaveLine(1633764))
			{
				this.partitionStream[i].EditConfig(options);
			}
		}
	}
}
