/*
 * Decodes a packed byte stream into a grid of samples and evaluates the function by interpolating
 * between neighbouring grid points. The constructors and property setters store the dimensions,
 * sample size, mode, positions, values and data as entries in EditSymbol. ToggleDatabase reads
 * those entries back and decodes the stream once through LoadSamples into the samples cache. It
 * then clamps and remaps each input, finds the surrounding grid cells and blends their samples for
 * every output frame, using the recursive Interpolate when neither direct branch applies.
 * EditConfig can replace the data, range and values arrays together when the options and array
 * shapes match.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Function that interpolates values sampled in a data stream.
	/// </summary>
	public class CommandCollection : ResourceSerializer
	{
		/// <summary>
		/// Passes source to the base and adds no entries, so every property reads whatever source
		/// already holds.
		/// </summary>
		internal CommandCollection(AddinHelper source) :
			base(source)
		{
		}

		/// <summary>
		/// Creates the function.
		/// </summary>
		public CommandCollection()
			: base()
		{
			// Every public constructor chains here, so this entry exists before any property
			// setter runs.
			EditSymbol[SelectionLoader.currentLog] = new Component(PaneManagerContextEditor.AttachDrive(1633508));
		}

		/// <summary>
		/// Cache filled by LoadSamples. The sample for frame f at grid point g sits at g *
		/// frameSize + f, so the frames of one grid point are contiguous.
		/// </summary>
		double[] samples;

		/// <summary>
		/// Creates the function with given parameters.
		/// </summary>
		public CommandCollection(int[] dimensions, int frameCount, ReferenceLoader weightsMode, double[] positions, double[] values, byte[] data)
			: this()
		{
			// The setters run after this() in this order. SelectMenuItem and ProcessMenu throw
			// ArgumentNullException on null. A null positions or values argument only clears that
			// entry.
			this.SelectMenuItem = dimensions;
			this.CopyMethod = frameCount;
			this.DisposeGroup = weightsMode;
			this.DisableAssistant = positions;
			this.AddAssembly = values;
			this.ProcessMenu = data;
		}

		/// <summary>
		/// Sets or gets the sample data.
		/// </summary>
		public byte[] ProcessMenu
		{
			get
			{
				// The as-cast yields null when EditSymbol is not a WindowType, and the member
				// access then throws NullReferenceException.
				return (EditSymbol as WindowType).AllocateBookmark;
			}
			set
			{
				// Null is rejected before the store, so AllocateBookmark is never replaced by null
				// through this setter.
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(181711));
				}
				(EditSymbol as WindowType).AllocateBookmark = value;
			}
		}

		/// <summary>
		/// Sets or gets the number of samples in each input dimension.
		/// </summary>
		public int[] SelectMenuItem
		{
			get
			{
				var dimensions = default(int[]);
				// Returns null when the entry is missing or holds something other than a
				// SolutionList.
				var dimensionsList = EditSymbol[SelectionLoader.firstWindow] as SolutionList;
				if (dimensionsList != null)
				{
					dimensions = dimensionsList.ExtractSelection();
				}
				return dimensions;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(181726));
				}
				// The caller's array is wrapped in a new SolutionList on each set.
				EditSymbol[SelectionLoader.firstWindow] = new SolutionList(value);
			}
		}

		/// <summary>
		/// Sets or gets the mapping of inputs to sample positions.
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
				// Storing null removes the mapping, and ToggleDatabase then builds a default from
				// the dimensions.
				if (value != null)
				{
					EditSymbol[SelectionLoader.valuesInitialized] = new SolutionList(value);
				}
				else
				{
					EditSymbol[SelectionLoader.valuesInitialized] = null;
				}
			}
		}

		/// <summary>
		/// Sets or gets the mapping of samples to output values.
		/// </summary>
		public double[] AddAssembly
		{
			get
			{
				var positions = default(double[]);
				var positionsList = EditSymbol[SelectionLoader.captionHandle] as SolutionList;
				if (positionsList != null)
				{
					positions = positionsList.SavePage();
				}
				return positions;
			}
			set
			{
				// A null value clears the entry, and ToggleDatabase then copies the range pairs as
				// the default.
				if (value != null)
				{
					EditSymbol[SelectionLoader.captionHandle] = new SolutionList(value);
				}
				else
				{
					EditSymbol[SelectionLoader.captionHandle] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of a sample in the data stream.
		/// </summary>
		public int CopyMethod
		{
			get
			{
				// Read through AttachConnection with a string key and a default, but written as a
				// double Component under dataLength. The value picks the decoding in LoadSamples
				// and the rewrite in EditConfig.
				return EditSymbol.AttachConnection(IconConverterContextEditor.NavigateXmlFile(181735), PaneManagerContextEditor.SaveLine(1632668));
			}
			set
			{
				EditSymbol[SelectionLoader.dataLength] = new Component((double) value);
			}
		}

		public ReferenceLoader DisposeGroup
		{
			get
			{
				return (ReferenceLoader) EditSymbol.AttachConnection(IconConverterContextEditor.NavigateXmlFile(181764), PaneManagerContextEditor.SaveLine(1632672));
			}
			set
			{
				// The enum is stored through its int value as a double Component.
				EditSymbol[SelectionLoader.keywordsToken] = new Component((double) (int) value);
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
			// Samples are decoded only on the first evaluation and reused by later calls on this
			// instance.
			if (samples == null)
			{
				LoadSamples();
			}

			// These scratch arrays have fixed lengths and are indexed by dimension, so a dimension
			// count above those lengths throws IndexOutOfRangeException.
			int[] lowIndexes = new int[PaneManagerContextEditor.SaveLine(1632676)];
			int[] highIndexes = new int[PaneManagerContextEditor.SaveLine(1632680)];
			int[] weights = new int[PaneManagerContextEditor.SaveLine(1632684)];
			double[] fractions = new double[PaneManagerContextEditor.SaveLine(1632688)];


			int[] dimensions = this.SelectMenuItem;
			int dimensionLength = this.AttachNetwork;
			int frameSize = this.AttachDrive;
			double[] outputs = new double[frameSize];

			// localize members.
			double[] domain = this.ReduceDialog;
			double[] range = this.JoinEmulator;
			double[] positions = this.DisableAssistant;

			if (positions == null)
			{
				// When no mapping is stored, each dimension gets a pair whose upper entry is
				// derived from its grid size through dimensions[dimensionIndex].
				positions = new double[PaneManagerContextEditor.SaveLine(1632692) * dimensionLength];

				for (int dimensionIndex = PaneManagerContextEditor.SaveLine(1632696); dimensionIndex < dimensionLength; dimensionIndex += PaneManagerContextEditor.SaveLine(1632724))
				{
					positions[PaneManagerContextEditor.SaveLine(1632700) * dimensionIndex] = PaneManagerContextEditor.AttachDrive(1632704);
					positions[PaneManagerContextEditor.SaveLine(1632712) * dimensionIndex + PaneManagerContextEditor.SaveLine(1632716)] = dimensions[dimensionIndex] - PaneManagerContextEditor.SaveLine(1632720);
				}
			}

			double[] values = this.AddAssembly;

			if (values == null)
			{
				// When no values are stored, each frame copies its pair straight from range.
				values = new double[PaneManagerContextEditor.SaveLine(1632728) * frameSize];

				for (int frameIndex = PaneManagerContextEditor.SaveLine(1632732); frameIndex < frameSize; frameIndex += PaneManagerContextEditor.SaveLine(1632760))
				{
					values[PaneManagerContextEditor.SaveLine(1632736) * frameIndex] = range[PaneManagerContextEditor.SaveLine(1632740) * frameIndex];
					values[PaneManagerContextEditor.SaveLine(1632744) * frameIndex + PaneManagerContextEditor.SaveLine(1632748)] = range[PaneManagerContextEditor.SaveLine(1632752) * frameIndex + PaneManagerContextEditor.SaveLine(1632756)];
				}
			}


			for (int dimensionIndex = PaneManagerContextEditor.SaveLine(1632764); dimensionIndex < dimensionLength; dimensionIndex += PaneManagerContextEditor.SaveLine(1632840))
			{
				// Clamps the input to its domain pair. The offset entry is the upper bound and the
				// scaled entry the lower bound, so for a domain of {0, 1} an input of 1.5 becomes
				// 1.
				double value = inputs[dimensionIndex] > domain[PaneManagerContextEditor.SaveLine(1632768) * dimensionIndex + PaneManagerContextEditor.SaveLine(1632772)] ? domain[PaneManagerContextEditor.SaveLine(1632784) * dimensionIndex + PaneManagerContextEditor.SaveLine(1632788)] :
					inputs[dimensionIndex] < domain[PaneManagerContextEditor.SaveLine(1632776) * dimensionIndex] ? domain[PaneManagerContextEditor.SaveLine(1632780) * dimensionIndex] : inputs[dimensionIndex];

				// Remaps the clamped input from the domain pair onto the position pair of this
				// dimension through MathHelper.Interpolate.
				value = MivaFen.NetCore.MathHelper.Interpolate(value, domain[PaneManagerContextEditor.SaveLine(1632792) * dimensionIndex], domain[PaneManagerContextEditor.SaveLine(1632796) * dimensionIndex + PaneManagerContextEditor.SaveLine(1632800)],
					positions[PaneManagerContextEditor.SaveLine(1632804) * dimensionIndex], positions[PaneManagerContextEditor.SaveLine(1632808) * dimensionIndex + PaneManagerContextEditor.SaveLine(1632812)]);

				// Clamps to the grid so that Ceiling below cannot index past the last sample of
				// the dimension.
				value = value > dimensions[dimensionIndex] - PaneManagerContextEditor.SaveLine(1632816) ? dimensions[dimensionIndex] - PaneManagerContextEditor.SaveLine(1632836) :
					value < PaneManagerContextEditor.AttachDrive(1632820) ? PaneManagerContextEditor.AttachDrive(1632828) : value;

				// Floor and Ceiling bracket the position, and the fraction is the blend weight. A
				// value of 2.25 gives 2, 3 and 0.25. An exact 3.0 gives low and high both 3 with
				// fraction 0, so both reads hit the same sample.
				lowIndexes[dimensionIndex] = (int) System.Math.Floor(value);
				highIndexes[dimensionIndex] = (int) System.Math.Ceiling(value);
				fractions[dimensionIndex] = value - lowIndexes[dimensionIndex];
			}

			// Seeds the stride table with frameSize, because frames are the innermost run of
			// samples.
			weights[PaneManagerContextEditor.SaveLine(1632844)] = frameSize;

			for (int dimensionIndex = PaneManagerContextEditor.SaveLine(1632848); dimensionIndex < dimensionLength; dimensionIndex += PaneManagerContextEditor.SaveLine(1632856))
			{
				// Each stride is the previous stride times the previous dimension's size, which
				// makes a multi-dimensional grid index flat.
				weights[dimensionIndex] = weights[dimensionIndex - PaneManagerContextEditor.SaveLine(1632852)] * dimensions[dimensionIndex - PaneManagerContextEditor.SaveLine(1632852)];
			}

			for (int frameIndex = PaneManagerContextEditor.SaveLine(1632860); frameIndex < frameSize; frameIndex += PaneManagerContextEditor.SaveLine(1633092))
			{
				if (dimensionLength == PaneManagerContextEditor.SaveLine(1632864))
				{
					// This branch reads a single low/high pair and blends the two samples by the
					// fraction.
					double v0 = this.samples[lowIndexes[PaneManagerContextEditor.SaveLine(1632868)] * frameSize + frameIndex];
					double v1 = this.samples[highIndexes[PaneManagerContextEditor.SaveLine(1632872)] * frameSize + frameIndex];

					double t1 = v0 + (v1 - v0) * fractions[PaneManagerContextEditor.SaveLine(1632876)];

					// The blended sample is remapped from a fixed source pair onto this frame's
					// values pair, then clamped to the frame's range pair.
					outputs[frameIndex] = MivaFen.NetCore.MathHelper.Interpolate(t1, PaneManagerContextEditor.AttachDrive(1632880), PaneManagerContextEditor.AttachDrive(1632888),
						values[PaneManagerContextEditor.SaveLine(1632896) * frameIndex], values[PaneManagerContextEditor.SaveLine(1632900) * frameIndex + PaneManagerContextEditor.SaveLine(1632904)]);
					outputs[frameIndex] = outputs[frameIndex] > range[PaneManagerContextEditor.SaveLine(1632908) * frameIndex + PaneManagerContextEditor.SaveLine(1632912)] ? range[PaneManagerContextEditor.SaveLine(1632924) * frameIndex + PaneManagerContextEditor.SaveLine(1632928)] :
						outputs[frameIndex] < range[PaneManagerContextEditor.SaveLine(1632916) * frameIndex] ? range[PaneManagerContextEditor.SaveLine(1632920) * frameIndex] : outputs[frameIndex];
				}

				else if (dimensionLength == PaneManagerContextEditor.SaveLine(1632932))
				{
					int innerStride = frameSize;
					// The inner dimension steps by frameSize and the outer dimension by frameSize
					// times the inner size. This matches the stride table that the general branch
					// uses.
					int outerStride = innerStride * dimensions[PaneManagerContextEditor.SaveLine(1632936)];

					// The four corner samples of the cell. The first index picks the inner
					// dimension's low or high sample and the second picks the outer one.
					double v00 = this.samples[lowIndexes[PaneManagerContextEditor.SaveLine(1632940)] * innerStride + lowIndexes[PaneManagerContextEditor.SaveLine(1632944)] * outerStride + frameIndex];
					double v01 = this.samples[highIndexes[PaneManagerContextEditor.SaveLine(1632948)] * innerStride + lowIndexes[PaneManagerContextEditor.SaveLine(1632952)] * outerStride + frameIndex];

					double v10 = this.samples[lowIndexes[PaneManagerContextEditor.SaveLine(1632956)] * innerStride + highIndexes[PaneManagerContextEditor.SaveLine(1632960)] * outerStride + frameIndex];
					double v11 = this.samples[highIndexes[PaneManagerContextEditor.SaveLine(1632964)] * innerStride + highIndexes[PaneManagerContextEditor.SaveLine(1632968)] * outerStride + frameIndex];

					// Blends along one dimension for each pair of corners, then blends the two
					// results along the other dimension.
					double v0 = v00 + (v01 - v00) * fractions[PaneManagerContextEditor.SaveLine(1632972)];
					double v1 = v10 + (v11 - v10) * fractions[PaneManagerContextEditor.SaveLine(1632976)];
					double t1 = v0 + (v1 - v0) * fractions[PaneManagerContextEditor.SaveLine(1632980)];

					outputs[frameIndex] = MivaFen.NetCore.MathHelper.Interpolate(t1, PaneManagerContextEditor.AttachDrive(1632984), PaneManagerContextEditor.AttachDrive(1632992),
						values[PaneManagerContextEditor.SaveLine(1633000) * frameIndex], values[PaneManagerContextEditor.SaveLine(1633004) * frameIndex + PaneManagerContextEditor.SaveLine(1633008)]);
					outputs[frameIndex] = outputs[frameIndex] > range[PaneManagerContextEditor.SaveLine(1633012) * frameIndex + PaneManagerContextEditor.SaveLine(1633016)] ? range[PaneManagerContextEditor.SaveLine(1633028) * frameIndex + PaneManagerContextEditor.SaveLine(1633032)] :
						outputs[frameIndex] < range[PaneManagerContextEditor.SaveLine(1633020) * frameIndex] ? range[PaneManagerContextEditor.SaveLine(1633024) * frameIndex] : outputs[frameIndex];
				}

				else
				{
					// For any other dimension count, the recursion starts at the outermost
					// dimension and works inward to the frame index.
					double value = Interpolate(samples, weights, lowIndexes, highIndexes, fractions, dimensionLength - PaneManagerContextEditor.SaveLine(1633036), frameIndex);

					outputs[frameIndex] = MivaFen.NetCore.MathHelper.Interpolate(value, PaneManagerContextEditor.AttachDrive(1633040), PaneManagerContextEditor.AttachDrive(1633048),
						values[PaneManagerContextEditor.SaveLine(1633056) * frameIndex], values[PaneManagerContextEditor.SaveLine(1633060) * frameIndex + PaneManagerContextEditor.SaveLine(1633064)]);
					outputs[frameIndex] = outputs[frameIndex] > range[PaneManagerContextEditor.SaveLine(1633068) * frameIndex + PaneManagerContextEditor.SaveLine(1633072)] ? range[PaneManagerContextEditor.SaveLine(1633084) * frameIndex + PaneManagerContextEditor.SaveLine(1633088)] :
						outputs[frameIndex] < range[PaneManagerContextEditor.SaveLine(1633076) * frameIndex] ? range[PaneManagerContextEditor.SaveLine(1633080) * frameIndex] : outputs[frameIndex];
				}
			}

			return outputs;
		}

		/// <summary>
		/// Blends along dimension dIndex, recursing inward for each bracketing index. With strides
		/// {2, 8}, low indexes {1, 2} and frame 0, the outer level gives 2 * 8 + 0 = 16, and the
		/// next level adds 1 * 2 to reach sample 18.
		/// </summary>
		double Interpolate(double[] animationData, int[] weightsReference, int[] indexesLower, int[] indexesHigher, double[] indexesBalance, int dIndex, int aIndex)
		{
			int indexLow = indexesLower[dIndex] * weightsReference[dIndex] + aIndex;
			int indexHigh = indexesHigher[dIndex] * weightsReference[dIndex] + aIndex;

			double value0;
			double value1;

			// At the innermost dimension the accumulated offsets point straight into the sample
			// array.
			if (dIndex == PaneManagerContextEditor.SaveLine(1633096))
			{
				value0 = animationData[indexLow];
				value1 = animationData[indexHigh];
			}
			else
			{
				value0 = Interpolate(animationData, weightsReference, indexesLower, indexesHigher, indexesBalance, dIndex - PaneManagerContextEditor.SaveLine(1633100), indexLow);
				value1 = Interpolate(animationData, weightsReference, indexesLower, indexesHigher, indexesBalance, dIndex - PaneManagerContextEditor.SaveLine(1633104), indexHigh);
			}

			// Linear blend weighted by this dimension's fraction. A fraction of 0 returns value0
			// unchanged.
			return value0 + (value1 - value0) * indexesBalance[dIndex];
		}

		/// <summary>
		/// Fills samples with frameSize times the product of all dimension sizes. Each sample is
		/// decoded from the stream in the format chosen by CopyMethod.
		/// </summary>
		void LoadSamples()
		{
			int sampleCount = this.AttachDrive;
			int dimensionLength = this.AttachNetwork;
			int[] dimensions = this.SelectMenuItem;


			for (var dimensionIndex = PaneManagerContextEditor.SaveLine(1633112); dimensionIndex < dimensionLength; dimensionIndex += PaneManagerContextEditor.SaveLine(1633116))
			{
				// A negative size is rejected as invalid data before it can flip the sign of the
				// product.
				if (dimensions[dimensionIndex] < 0)
				{
					throw new System.IO.InvalidDataException();
				}
				// checked makes an overflowing product throw OverflowException instead of
				// wrapping.
				sampleCount = checked(sampleCount * dimensions[dimensionIndex]);
			}

			// The count may not exceed the number of bits in the data. For 10 bytes that allows up
			// to 80 samples, so frame size 2 with dimensions {4, 3} (24 samples) passes.
			long availableBits = (long) this.ProcessMenu.Length * 8;
			if (sampleCount < 0 || sampleCount > availableBits)
			{
				throw new System.IO.InvalidDataException();
			}

			samples = new double[sampleCount];

			// Bytes are read sequentially, partly through ContextStack and partly through direct
			// ReadByte calls on the same stream, so both advance one shared position.
			var animationStream = (EditSymbol as WindowType).SaveMenu;
			var binaryReader = new ContextStack(animationStream);

			var type = this.CopyMethod;
			// value is declared outside the loop. When no branch matches the type, each sample
			// repeats the previous value, or this initial value for the first sample.
			double value = PaneManagerContextEditor.AttachDrive(1633120);
			uint frameUint;

			for (var frameIndex = PaneManagerContextEditor.SaveLine(1633132); frameIndex < sampleCount; frameIndex += PaneManagerContextEditor.SaveLine(1633260))
			{
				// The lower types are told apart by their offset from a base value, and each is
				// decoded by ContextStack and scaled by a divisor.
				if (type <= PaneManagerContextEditor.SaveLine(1633136))
				{
					var typeOffset = type - PaneManagerContextEditor.SaveLine(1633140);

					if (typeOffset == 0)
					{
						value = binaryReader.AttachDrive(PaneManagerContextEditor.SaveLine(1633164));
					}
					else if (typeOffset == 1)
					{
						value = binaryReader.AttachDrive(PaneManagerContextEditor.SaveLine(1633168)) / PaneManagerContextEditor.AttachDrive(1633172);
					}
					else if (typeOffset == 3)
					{
						value = binaryReader.AttachDrive(PaneManagerContextEditor.SaveLine(1633180)) / PaneManagerContextEditor.AttachDrive(1633184);
					}
					else if (type == PaneManagerContextEditor.SaveLine(1633144))
					{
						value = animationStream.ReadByte() / PaneManagerContextEditor.AttachDrive(1633192);
					}
					else if (type == PaneManagerContextEditor.SaveLine(1633148))
					{
						value = binaryReader.AttachDrive(PaneManagerContextEditor.SaveLine(1633200)) / PaneManagerContextEditor.AttachDrive(1633204);
					}
				}
				else if (type == PaneManagerContextEditor.SaveLine(1633152))
				{
					// Combines successive bytes into one unsigned value, shifting the earlier
					// bytes left before the last is OR'd in, then scales it to a double.
					frameUint = (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633212));
					frameUint |= (uint) animationStream.ReadByte();
					value = frameUint / PaneManagerContextEditor.AttachDrive(1633216);
				}
				else if (type == PaneManagerContextEditor.SaveLine(1633156))
				{
					frameUint = (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633224));
					frameUint |= (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633228));
					frameUint |= (uint) animationStream.ReadByte();
					value = frameUint / PaneManagerContextEditor.AttachDrive(1633232);
				}
				else if (type == PaneManagerContextEditor.SaveLine(1633160))
				{
					frameUint = (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633240));
					frameUint |= (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633244));
					frameUint |= (uint) (animationStream.ReadByte() << PaneManagerContextEditor.SaveLine(1633248));
					frameUint |= (uint) animationStream.ReadByte();
					value = frameUint / PaneManagerContextEditor.AttachDrive(1633252);
				}

				// Samples are written in stream order, which must match the frame-innermost layout
				// that ToggleDatabase indexes.
				this.samples[frameIndex] = value;
			}
		}

		/// <summary>
		/// Runs only for one options mode and one range length. It rewrites range, and the values
		/// array when it qualifies, as weighted sums of their entries. It replaces the data only
		/// when CopyMethod selects the convertible format.
		/// </summary>
		internal override void EditConfig(SolutionOptions options)
		{
			var fitValues = options.ResolveNetwork;

			// Any other mode leaves every property untouched.
			if ((int) fitValues != PaneManagerContextEditor.SaveLine(1633264))
			{
				return;
			}

			var range = this.JoinEmulator;

			// A range of any other length is left as is, and nothing else is changed either.
			if (range.Length != PaneManagerContextEditor.SaveLine(1633268))
			{
				return;
			}

			var transformedRange = new double[PaneManagerContextEditor.SaveLine(1633272)];

			transformedRange[PaneManagerContextEditor.SaveLine(1633276)] = PaneManagerContextEditor.AttachDrive(1633280) * range[PaneManagerContextEditor.SaveLine(1633288)] + PaneManagerContextEditor.AttachDrive(1633292) * range[PaneManagerContextEditor.SaveLine(1633300)] + PaneManagerContextEditor.AttachDrive(1633304) * range[PaneManagerContextEditor.SaveLine(1633312)];
			transformedRange[PaneManagerContextEditor.SaveLine(1633316)] = PaneManagerContextEditor.AttachDrive(1633320) * range[PaneManagerContextEditor.SaveLine(1633328)] + PaneManagerContextEditor.AttachDrive(1633332) * range[PaneManagerContextEditor.SaveLine(1633340)] + PaneManagerContextEditor.AttachDrive(1633344) * range[PaneManagerContextEditor.SaveLine(1633352)];

			var positions = this.AddAssembly;
			double[] transformedPositions = null;

			// transformedPositions stays null unless this condition holds, and then the stored
			// values array is kept.
			if (positions != null ? positions.Length == PaneManagerContextEditor.SaveLine(1633356) : PaneManagerContextEditor.SaveLine(1633360) != 0)
			{
				transformedPositions = new double[PaneManagerContextEditor.SaveLine(1633364)];

				transformedPositions[PaneManagerContextEditor.SaveLine(1633368)] = PaneManagerContextEditor.AttachDrive(1633372) * positions[PaneManagerContextEditor.SaveLine(1633380)] + PaneManagerContextEditor.AttachDrive(1633384) * positions[PaneManagerContextEditor.SaveLine(1633392)] + PaneManagerContextEditor.AttachDrive(1633396) * positions[PaneManagerContextEditor.SaveLine(1633404)];
				transformedPositions[PaneManagerContextEditor.SaveLine(1633408)] = PaneManagerContextEditor.AttachDrive(1633412) * positions[PaneManagerContextEditor.SaveLine(1633420)] + PaneManagerContextEditor.AttachDrive(1633424) * positions[PaneManagerContextEditor.SaveLine(1633432)] + PaneManagerContextEditor.AttachDrive(1633436) * positions[PaneManagerContextEditor.SaveLine(1633444)];
			}

			// Reads one entry of the dimensions array to size the new data, one byte per entry.
			var dimensionCount = this.SelectMenuItem[PaneManagerContextEditor.SaveLine(1633448)];

			byte[] grayData = null;

			var animationData = this.ProcessMenu;

			var type = this.CopyMethod;

			if (type == PaneManagerContextEditor.SaveLine(1633452))
			{
				grayData = new byte[dimensionCount];

				for (int dimensionIndex = PaneManagerContextEditor.SaveLine(1633456); dimensionIndex < dimensionCount; dimensionIndex += PaneManagerContextEditor.SaveLine(1633504))
				{
					// Each output byte is a weighted sum of a group of input bytes, truncated to a
					// byte.
					grayData[dimensionIndex] =
						(byte) (PaneManagerContextEditor.AttachDrive(1633460) * animationData[PaneManagerContextEditor.SaveLine(1633468) * dimensionIndex] +
						PaneManagerContextEditor.AttachDrive(1633472) * animationData[PaneManagerContextEditor.SaveLine(1633480) * dimensionIndex + PaneManagerContextEditor.SaveLine(1633484)] +
						PaneManagerContextEditor.AttachDrive(1633488) * animationData[PaneManagerContextEditor.SaveLine(1633496) * dimensionIndex + PaneManagerContextEditor.SaveLine(1633500)]);
				}
			}

			// Data, range and values are replaced only together, so a format that is not converted
			// keeps all three original arrays.
			if (grayData != null)
			{
				this.ProcessMenu = grayData;

				this.JoinEmulator = transformedRange;

				if (transformedPositions != null)
				{
					this.AddAssembly = transformedPositions;
				}
			}
		}
	}
}
