/*
 * Splits integer or float sample data, level by level, into low and high parts along both axes,
 * and derives per-band step-size fields from two norm tables that the static constructor fills
 * from PaneManagerContextEditor. JoinEmulator walks the resolution array downward from the level
 * given by messageCollection. It passes each column and then each row through a chosen line
 * routine, and regroups the samples with EditSymbol and ExitAssistant. managerInitialized and
 * AttachDrive dispatch on decoder.pd. ReduceDialog handles whole levels and may spread rows and
 * columns over jobs given to a pool, while CopyMethod and DetachStore limit work to a region and
 * move data through a sparse object built by AddAssembly. Within each level the row work is issued
 * before the column work, and the horizontal and vertical helpers share one working array.
 */
using System;

namespace MivaFen.Inspector
{
	internal partial class ContextConverterContextEditor
	{
		private const int jd = 4;

		private const int je = 8;

		/// <summary>
		/// Norm table indexed first by orientation and then by level, read only by lastPropStore.
		/// The static constructor assigns it once, after all its rows are in place.
		/// </summary>
		private static double[][] reversibleNorms;

		/// <summary>
		/// Second norm table with the same [orientation][level] layout, read by EditConfig and by
		/// RemoveProcess when it computes a band's step size.
		/// </summary>
		private static double[][] irreversibleNorms;

		public ContextConverterContextEditor()
		{
		}

		/// <summary>
		/// Builds both norm tables before any static member runs. SaveLine supplies the outer
		/// length and each row's index and length, and ToggleDatabase fills an allocated row in
		/// place, so each row must be created before it is filled. Four row assignments go into
		/// each table. An outer slot that is never assigned stays null, and a lookup that lands on
		/// it throws NullReferenceException.
		/// </summary>
		static ContextConverterContextEditor()
		{
			double[][] reversible = new double[PaneManagerContextEditor.SaveLine(2704129)][];
			int index = PaneManagerContextEditor.SaveLine(2704133);
			double[] row = new double[PaneManagerContextEditor.SaveLine(2704137)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704141);
			reversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704222);
			row = new double[PaneManagerContextEditor.SaveLine(2704226)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704230);
			reversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704303);
			row = new double[PaneManagerContextEditor.SaveLine(2704307)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704311);
			reversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704384);
			row = new double[PaneManagerContextEditor.SaveLine(2704388)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704392);
			reversible[index] = row;
			// The static field is set only after every row has been stored, so readers reach the
			// table through it only in its finished state.
			reversibleNorms = reversible;
			double[][] irreversible = new double[PaneManagerContextEditor.SaveLine(2704465)][];
			index = PaneManagerContextEditor.SaveLine(2704469);
			row = new double[PaneManagerContextEditor.SaveLine(2704473)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704477);
			irreversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704558);
			row = new double[PaneManagerContextEditor.SaveLine(2704562)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704566);
			irreversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704639);
			row = new double[PaneManagerContextEditor.SaveLine(2704643)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704647);
			irreversible[index] = row;
			index = PaneManagerContextEditor.SaveLine(2704720);
			row = new double[PaneManagerContextEditor.SaveLine(2704724)];
			PaneManagerContextEditor.ToggleDatabase(row, 2704728);
			irreversible[index] = row;
			irreversibleNorms = irreversible;
		}

		/// <summary>
		/// Runs the full multi-level pass of JoinEmulator on component's data in place. The flag
		/// from SaveLine chooses which PaneInvokerContextEditor line routine it uses, and
		/// ReplaceComponent below makes the same call with its own flag value.
		/// </summary>
		public static void lineAvailable(ConditionOptionsContextEditor component)
		{
			JoinEmulator(component, PaneManagerContextEditor.SaveLine(2702461) != 0);
		}

		/// <summary>
		/// Chooses the level pass for decoder. When decoder.pd is set, ReduceDialog processes whole
		/// levels and may use decoder.oy to run rows and columns as jobs; otherwise CopyMethod
		/// processes only the region stored on component. The bool from whichever runs is returned
		/// unchanged.
		/// </summary>
		public static bool managerInitialized(PartitionServiceContextEditor decoder, ConditionOptionsContextEditor component, uint resolutionCount)
		{
			if (decoder.pd)
			{
				return ReduceDialog(decoder.oy, component, resolutionCount);
			}
			return CopyMethod(component, resolutionCount);
		}

		/// <summary>
		/// Maps an orientation to one of three SaveLine values: one for zero, one shared by the two
		/// orientations matched in the second test, and one for all others. RemoveProcess uses the
		/// same three-way split when it chooses a band's gain.
		/// </summary>
		public static uint activeMessage(uint orientation)
		{
			if (orientation == 0u)
			{
				return (uint)PaneManagerContextEditor.SaveLine(2702465);
			}
			if ((int)orientation == PaneManagerContextEditor.SaveLine(2702469) || (int)orientation == PaneManagerContextEditor.SaveLine(2702473))
			{
				return (uint)PaneManagerContextEditor.SaveLine(2702477);
			}
			return (uint)PaneManagerContextEditor.SaveLine(2702481);
		}

		/// <summary>
		/// Looks up reversibleNorms[orientation][level] after capping level. Orientation zero and
		/// orientations above a threshold each have their own cap, so any level at or past that
		/// threshold reads one fixed column of the row. An orientation outside the table, or a
		/// level past a row's length that no cap catches, throws IndexOutOfRangeException.
		/// </summary>
		public static double lastPropStore(uint level, uint orientation)
		{
			if (orientation == 0u && level >= (uint)PaneManagerContextEditor.SaveLine(2702485))
			{
				level = (uint)PaneManagerContextEditor.SaveLine(2702489);
			}
			else if (orientation > (uint)PaneManagerContextEditor.SaveLine(2702493) && level >= (uint)PaneManagerContextEditor.SaveLine(2702497))
			{
				level = (uint)PaneManagerContextEditor.SaveLine(2702501);
			}
			return reversibleNorms[(int)orientation][(int)level];
		}

		/// <summary>
		/// Same call into JoinEmulator as lineAvailable, with a flag taken from a different
		/// SaveLine value.
		/// </summary>
		public static void ReplaceComponent(ConditionOptionsContextEditor component)
		{
			JoinEmulator(component, PaneManagerContextEditor.SaveLine(2702505) != 0);
		}

		/// <summary>
		/// Dispatches on decoder.pd like managerInitialized. When pd is set the work goes to
		/// DisposeMethod; otherwise it goes to DetachStore, which works on float rows through the
		/// sparse store.
		/// </summary>
		public static bool AttachDrive(PartitionServiceContextEditor decoder, ConditionOptionsContextEditor component, uint resolutionCount)
		{
			if (decoder.pd)
			{
				return DisposeMethod(component, resolutionCount);
			}
			return DetachStore(component, resolutionCount);
		}

		/// <summary>
		/// Returns one SaveLine value; orientation does not affect the result.
		/// </summary>
		public static uint ToggleDatabase(uint orientation)
		{
			return (uint)PaneManagerContextEditor.SaveLine(2702509);
		}

		/// <summary>
		/// Same capping and lookup as lastPropStore, but against irreversibleNorms, the table
		/// RemoveProcess also reads.
		/// </summary>
		public static double EditConfig(uint level, uint orientation)
		{
			if (orientation == 0u && level >= (uint)PaneManagerContextEditor.SaveLine(2702513))
			{
				level = (uint)PaneManagerContextEditor.SaveLine(2702517);
			}
			else if (orientation > (uint)PaneManagerContextEditor.SaveLine(2702521) && level >= (uint)PaneManagerContextEditor.SaveLine(2702525))
			{
				level = (uint)PaneManagerContextEditor.SaveLine(2702529);
			}
			return irreversibleNorms[(int)orientation][(int)level];
		}

		/// <summary>
		/// Fills the step-size entry of every band of component. For each band index it derives a
		/// resolution, an orientation and a level, and picks a gain from the orientation. It then
		/// computes a real step size: a fixed one when activeManager is zero, otherwise one divided
		/// by the band's irreversible norm. The scaled floor of that step goes to AttachNetwork
		/// together with precision plus gain. Results are written straight into
		/// component.addressAvailable[band] through ref.
		/// </summary>
		public static void RemoveProcess(ComponentDictionaryContextEditor component, uint precision)
		{
			// The band count grows linearly with component.managerInitialized, so each extra level
			// adds a fixed number of bands to the loop.
			uint bandCount = (uint)PaneManagerContextEditor.SaveLine(2702533) * component.managerInitialized - (uint)PaneManagerContextEditor.SaveLine(2702537);
			for (uint band = (uint)PaneManagerContextEditor.SaveLine(2702541); band < bandCount; band += (uint)PaneManagerContextEditor.SaveLine(2702629))
			{
				// Band zero gets its own resolution value. Every later band index is shifted,
				// divided and offset, so consecutive groups of band indexes share one resolution
				// number.
				uint resolution = (uint)(band == 0u ? PaneManagerContextEditor.SaveLine(2702557) : (int)((uint)((int)band - PaneManagerContextEditor.SaveLine(2702545)) / (uint)PaneManagerContextEditor.SaveLine(2702549)) + PaneManagerContextEditor.SaveLine(2702553));
				// The orientation uses the remainder of the same shifted index, so within one
				// resolution group the bands step through successive orientations.
				uint orientation = (uint)(band == 0u ? PaneManagerContextEditor.SaveLine(2702573) : (int)((uint)((int)band - PaneManagerContextEditor.SaveLine(2702561)) % (uint)PaneManagerContextEditor.SaveLine(2702565)) + PaneManagerContextEditor.SaveLine(2702569));
				// Level counts down from managerInitialized as resolution rises, and it indexes
				// the second dimension of irreversibleNorms below.
				uint level = component.managerInitialized - (uint)PaneManagerContextEditor.SaveLine(2702577) - resolution;
				// When messageCollection is zero, every band gets one gain. Otherwise the gain
				// follows the same three-way orientation split as activeMessage. The gain feeds
				// both the step-size shift and the bit count passed to AttachNetwork.
				int gain = component.messageCollection == 0u ? PaneManagerContextEditor.SaveLine(2702601) : (orientation == 0u ? PaneManagerContextEditor.SaveLine(2702597) : (((int)orientation == PaneManagerContextEditor.SaveLine(2702581) || (int)orientation == PaneManagerContextEditor.SaveLine(2702585)) ? PaneManagerContextEditor.SaveLine(2702593) : PaneManagerContextEditor.SaveLine(2702589)));
				double stepSize;
				// With activeManager zero the norm table is skipped, and every band takes the same
				// step size from PaneManagerContextEditor.AttachDrive.
				if (component.activeManager == 0u)
				{
					stepSize = PaneManagerContextEditor.AttachDrive(2702605);
				}
				else
				{
					double norm = irreversibleNorms[(int)orientation][(int)level];
					// A larger norm gives a smaller step. The gain shifts the numerator left, so
					// each extra gain bit doubles the step, and the shift count is masked before
					// use.
					stepSize = (PaneManagerContextEditor.SaveLine(2702613) << (gain & PaneManagerContextEditor.SaveLine(2702617))) / norm;
				}
				// The step is scaled and floored to an int before encoding. Precision plus gain is
				// summed in 64 bits and then narrowed to int.
				AttachNetwork((int)Math.Floor(stepSize * PaneManagerContextEditor.AttachDrive(2702621)), (int)((long)precision + gain), ref component.addressAvailable[(int)band]);
			}
		}

		/// <summary>
		/// Regroups one line held in source into a contiguous span of target starting at offset.
		/// The first lowCount entries are taken from source beginning at index parity. The next
		/// highCount entries come from a start that moves the opposite way as parity changes.
		/// JoinEmulator uses it for rows, where consecutive outputs sit next to each other.
		/// </summary>
		private static void ExitAssistant(int[] source, int[] target, int offset, int highCount, int lowCount, int parity)
		{
			int position = PaneManagerContextEditor.SaveLine(2702901);
			int index = parity;
			for (int i = PaneManagerContextEditor.SaveLine(2702905); i < lowCount; i += PaneManagerContextEditor.SaveLine(2702917))
			{
				target[offset + position] = source[index];
				position += PaneManagerContextEditor.SaveLine(2702909);
				index += PaneManagerContextEditor.SaveLine(2702913);
			}
			// The high group begins right after the low group, at offset + lowCount. With lowCount
			// 5 and offset 40, the first high entry lands at target[45].
			position = lowCount;
			index = PaneManagerContextEditor.SaveLine(2702921) - parity;
			for (int i = PaneManagerContextEditor.SaveLine(2702925); i < highCount; i += PaneManagerContextEditor.SaveLine(2702937))
			{
				target[offset + position] = source[index];
				position += PaneManagerContextEditor.SaveLine(2702929);
				index += PaneManagerContextEditor.SaveLine(2702933);
			}
		}

		/// <summary>
		/// Column form of ExitAssistant. The same two groups are written, but each output steps by
		/// stride, so the values go down one column of a row-major array. Both loops count down
		/// from lowCount and highCount, so a zero count copies nothing.
		/// </summary>
		private static void EditSymbol(int[] source, int[] target, int offset, int highCount, int lowCount, int stride, int parity)
		{
			int remaining = lowCount;
			int position = PaneManagerContextEditor.SaveLine(2702941);
			int index = parity;
			while (remaining != 0)
			{
				remaining -= PaneManagerContextEditor.SaveLine(2702949);
				target[offset + position] = source[index];
				position += stride;
				index += PaneManagerContextEditor.SaveLine(2702945);
			}
			// The high group starts lowCount rows down. With lowCount 5 and stride 64, its first
			// entry goes to target[offset + 320].
			position = lowCount * stride;
			index = PaneManagerContextEditor.SaveLine(2702953) - parity;
			remaining = highCount;
			while (remaining != 0)
			{
				remaining -= PaneManagerContextEditor.SaveLine(2702961);
				target[offset + position] = source[index];
				position += stride;
				index += PaneManagerContextEditor.SaveLine(2702957);
			}
		}

		/// <summary>
		/// Encodes a step size into two fields of a band entry. The exponent and the shift both
		/// derive from the same CopyLine value with opposite signs, so when that value rises by
		/// one, the exponent rises by one and the shift falls by one. The mantissa is stepSize
		/// shifted left when the shift reaches the threshold and right otherwise.
		/// </summary>
		private static void AttachNetwork(int stepSize, int bandBits, ref ResourceHelperContextEditor target)
		{
			int exponent = ProjectSerializerContextEditor.CopyLine(stepSize) - PaneManagerContextEditor.SaveLine(2702965);
			int shift = PaneManagerContextEditor.SaveLine(2702969) - ProjectSerializerContextEditor.CopyLine(stepSize);
			int mantissa;
			if (shift >= PaneManagerContextEditor.SaveLine(2702973))
			{
				mantissa = stepSize << (shift & PaneManagerContextEditor.SaveLine(2702977));
			}
			else
			{
				mantissa = stepSize >> (-shift & PaneManagerContextEditor.SaveLine(2702981));
			}
			// Only the masked bits of the mantissa are kept in managerInitialized. lineAvailable
			// receives bandBits minus exponent, so a step size with a larger CopyLine value lowers
			// that field.
			target.managerInitialized = mantissa & PaneManagerContextEditor.SaveLine(2702985);
			target.lineAvailable = bandBits - exponent;
		}

		/// <summary>
		/// Processes whole resolution levels of component.rootUri in place, starting from the
		/// resolution at a SaveLine index and moving up through the resolutions. Each pass runs a
		/// row phase through horizontal and a column phase through vertical. Either phase runs
		/// inline or is divided among jobs handed to pool, depending on pool.childVariable() and
		/// the size of the level. Returns early with a SaveLine-derived result when resolutionCount
		/// matches a SaveLine value or the largest dimension exceeds the buffer limit.
		/// </summary>
		private static bool ReduceDialog(MenuTreeContextEditor pool, ConditionOptionsContextEditor component, uint resolutionCount)
		{
			if ((int)resolutionCount == PaneManagerContextEditor.SaveLine(2702989))
			{
				return PaneManagerContextEditor.SaveLine(2702993) != 0;
			}
			uint resolutionIndex = (uint)PaneManagerContextEditor.SaveLine(2702997);
			GroupDictionaryContextEditor resolution = component.addressAvailable[(int)resolutionIndex];
			uint width = (uint)(resolution.activeMessage - resolution.lineAvailable);
			uint height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
			// Every row offset below is row * stride, so all levels share the one row pitch
			// computed here from resolution entries selected by activeManager.
			uint stride = (uint)(component.addressAvailable[(int)component.activeManager - PaneManagerContextEditor.SaveLine(2703001)].activeMessage - component.addressAvailable[(int)component.activeManager - PaneManagerContextEditor.SaveLine(2703005)].lineAvailable);
			int threadCount = pool.childVariable();
			// CopyLine gives the largest width or height among the resolutions being processed. It
			// is bounded before being multiplied by a SaveLine factor into the final length.
			uint bufferSize = CopyLine(component.addressAvailable, resolutionCount);
			if (bufferSize > (uint)PaneManagerContextEditor.SaveLine(2703009))
			{
				return PaneManagerContextEditor.SaveLine(2703013) != 0;
			}
			bufferSize *= (uint)PaneManagerContextEditor.SaveLine(2703017);
			// horizontal and vertical hold the same array in jh, so the inline row and column
			// phases reuse one allocation.
			PaneInvokerContextEditor horizontal = new PaneInvokerContextEditor { jh = new int[(int)bufferSize] };
			PaneInvokerContextEditor vertical = new PaneInvokerContextEditor { jh = horizontal.jh };
			// The loop decrements resolutionCount itself and stops when it reaches zero, advancing
			// resolutionIndex on each pass.
			while ((resolutionCount -= (uint)PaneManagerContextEditor.SaveLine(2703113)) != 0u)
			{
				resolutionIndex += (uint)PaneManagerContextEditor.SaveLine(2703021);
				resolution = component.addressAvailable[(int)resolutionIndex];
				// jj must take the previous level's size before width and height are overwritten;
				// ji is then the growth from that size to the new one. Going from width 16 to
				// width 32, for example, gives jj 16 and ji 16.
				horizontal.jj = (int)width;
				vertical.jj = (int)height;
				width = (uint)(resolution.activeMessage - resolution.lineAvailable);
				height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
				horizontal.ji = (int)width - horizontal.jj;
				// jk carries the remainder of the resolution's x origin by a SaveLine divisor into
				// the row routine.
				horizontal.jk = resolution.lineAvailable % PaneManagerContextEditor.SaveLine(2703025);
				int[] data = component.rootUri;
				// Rows run inline when the pool reports few threads or the level is short;
				// otherwise they are split into slices of rows.
				if (threadCount <= PaneManagerContextEditor.SaveLine(2703029) || height <= (uint)PaneManagerContextEditor.SaveLine(2703033))
				{
					for (uint row = (uint)PaneManagerContextEditor.SaveLine(2703037); row < height; row += (uint)PaneManagerContextEditor.SaveLine(2703041))
					{
						horizontal.activeMessage(data, (int)(row * stride));
					}
				}
				else
				{
					// jobCount is capped at height, and height is above zero on this path, so
					// every job gets at least one row. Height 3 with 8 threads gives 3 jobs of 1
					// row each.
					uint jobCount = (uint)threadCount;
					if (height < jobCount)
					{
						jobCount = height;
					}
					// Integer division can leave a remainder: height 10 over 4 jobs gives
					// rowsPerJob 2. The job matched by the check below has its end replaced with
					// height, which is how rows past jobCount * rowsPerJob (8 and 9 here) are
					// reached.
					uint rowsPerJob = height / jobCount;
					for (uint job = (uint)PaneManagerContextEditor.SaveLine(2703045); job < jobCount; job += (uint)PaneManagerContextEditor.SaveLine(2703057))
					{
						// Each job gets its own PaneInvokerContextEditor built from horizontal
						// and, below, its own fresh array, so jobs do not write into the shared
						// one. The row range is from childVariable up to messageCollection, and
						// the stride travels in activeMessage.
						StubQueueContextEditor work = new StubQueueContextEditor
						{
							lineAvailable = new PaneInvokerContextEditor(horizontal),
							managerInitialized = width,
							activeMessage = stride,
							lastPropStore = data,
							childVariable = job * rowsPerJob,
							messageCollection = (job + (uint)PaneManagerContextEditor.SaveLine(2703049)) * rowsPerJob
						};
						if ((int)job == (int)jobCount - PaneManagerContextEditor.SaveLine(2703053))
						{
							work.messageCollection = height;
						}
						work.lineAvailable.jh = new int[(int)bufferSize];
						// ReplaceTextFile is queued as the job body, with work as its state.
						pool.activeMessage(new MenuTreeContextEditor.AddinStackContextEditor(ReplaceTextFile), work);
					}
					// Called once all row jobs are queued and before the column phase, which reads
					// and writes the same data array.
					pool.lastPropStore(PaneManagerContextEditor.SaveLine(2703061));
				}
				// vertical's sizes are set only now, following the same pattern as rows: jj is the
				// previous height and ji the added height.
				vertical.ji = (int)height - vertical.jj;
				vertical.jk = resolution.managerInitialized % PaneManagerContextEditor.SaveLine(2703065);
				// The inline column path walks the columns in groups, each call given a SaveLine
				// count. A final call handles any columns left over, passing width - column as the
				// group width.
				if (threadCount <= PaneManagerContextEditor.SaveLine(2703069) || width <= (uint)PaneManagerContextEditor.SaveLine(2703073))
				{
					uint column = (uint)PaneManagerContextEditor.SaveLine(2703077);
					for (; (uint)((int)column + PaneManagerContextEditor.SaveLine(2703089)) <= width; column += (uint)PaneManagerContextEditor.SaveLine(2703085))
					{
						vertical.lastPropStore(data, (int)column, (int)stride, PaneManagerContextEditor.SaveLine(2703081));
					}
					if (column < width)
					{
						vertical.lastPropStore(data, (int)column, (int)stride, (int)(width - column));
					}
				}
				else
				{
					// Column jobs split width the same way rows were split by height, and the
					// matched job's end is set to width.
					uint jobCount = (uint)threadCount;
					if (width < jobCount)
					{
						jobCount = width;
					}
					uint columnsPerJob = width / jobCount;
					for (uint job = (uint)PaneManagerContextEditor.SaveLine(2703093); job < jobCount; job += (uint)PaneManagerContextEditor.SaveLine(2703105))
					{
						TextFileStackContextEditor work = new TextFileStackContextEditor
						{
							lineAvailable = new PaneInvokerContextEditor(vertical),
							managerInitialized = height,
							activeMessage = stride,
							lastPropStore = data,
							childVariable = job * columnsPerJob,
							messageCollection = (job + (uint)PaneManagerContextEditor.SaveLine(2703097)) * columnsPerJob
						};
						if ((int)job == (int)jobCount - PaneManagerContextEditor.SaveLine(2703101))
						{
							work.messageCollection = width;
						}
						// Each column job gets a fresh array, so concurrent jobs do not share one.
						work.lineAvailable.jh = new int[(int)bufferSize];
						pool.activeMessage(new MenuTreeContextEditor.AddinStackContextEditor(HidePartition), work);
					}
					pool.lastPropStore(PaneManagerContextEditor.SaveLine(2703109));
				}
			}
			// Drops the reference to the array shared by horizontal and vertical once every pass
			// has been issued.
			horizontal.jh = null;
			return PaneManagerContextEditor.SaveLine(2703117) != 0;
		}

		/// <summary>
		/// Runs the multi-level split in place on component.rootUri, starting at the resolution
		/// numbered by messageCollection and stepping downward. Each pass gathers every column into
		/// buffer, filters it with encodeLine and scatters it back with EditSymbol, then handles
		/// every row the same way with ExitAssistant. Low entries go first in each column and row,
		/// so they gather in the top-left previousWidth by previousHeight corner, which is the area
		/// the next pass reads. Returns without changes when the buffer would exceed a limit.
		/// </summary>
		private static void JoinEmulator(ConditionOptionsContextEditor component, bool irreversible)
		{
			ProjectTreeContextEditor encodeLine;
			if (irreversible)
			{
				encodeLine = new ProjectTreeContextEditor(PaneInvokerContextEditor.managerInitialized);
			}
			else
			{
				encodeLine = new ProjectTreeContextEditor(PaneInvokerContextEditor.lineAvailable);
			}
			// The row pitch is activeMessage minus pf on component. Every data access in the loops
			// below is column + row * stride.
			int stride = component.activeMessage - component.pf;
			int level = (int)component.messageCollection - PaneManagerContextEditor.SaveLine(2703121);
			int[] data = component.rootUri;
			GroupDictionaryContextEditor current = component.addressAvailable[level];
			// If the index would fall below zero, the cast to uint turns it into a large value.
			// The bounds test against Length then yields null instead of reading at a negative
			// index.
			uint previousIndex = (uint)(level - PaneManagerContextEditor.SaveLine(2703125));
			GroupDictionaryContextEditor previous = previousIndex < component.addressAvailable.Length ? component.addressAvailable[(int)previousIndex] : null;
			// CopyLine returns the largest width or height among the resolutions, so one buffer of
			// that length holds any single column or row gathered below.
			uint bufferSize = CopyLine(component.addressAvailable, component.messageCollection);
			if (bufferSize > (uint)PaneManagerContextEditor.SaveLine(2703129))
			{
				return;
			}
			int[] buffer = new int[(int)bufferSize];
			// The pass count equals level, and each pass reads previous, so a lower resolution
			// must exist for every pass.
			int remaining = level;
			while (remaining != 0)
			{
				remaining -= PaneManagerContextEditor.SaveLine(2703177);
				int width = current.activeMessage - current.lineAvailable;
				int height = current.lastPropStore - current.managerInitialized;
				int previousWidth = previous.activeMessage - previous.lineAvailable;
				int previousHeight = previous.lastPropStore - previous.managerInitialized;
				int columnParity = current.lineAvailable & PaneManagerContextEditor.SaveLine(2703133);
				int rowParity = current.managerInitialized & PaneManagerContextEditor.SaveLine(2703137);
				// The low group of a column has as many entries as the lower resolution is tall.
				// Height 9 over a previous height of 5 gives lowCount 5 and highCount 4.
				int lowCount = previousHeight;
				int highCount = height - previousHeight;
				// Columns go first. Each one is copied out of the row-major data, transformed, and
				// written back split into its low and high groups.
				for (int column = PaneManagerContextEditor.SaveLine(2703141); column < width; column += PaneManagerContextEditor.SaveLine(2703153))
				{
					for (int row = PaneManagerContextEditor.SaveLine(2703145); row < height; row += PaneManagerContextEditor.SaveLine(2703149))
					{
						buffer[row] = data[column + row * stride];
					}
					// encodeLine changes buffer in place, and EditSymbol then writes it back down
					// the same column.
					encodeLine(buffer, highCount, lowCount, rowParity);
					EditSymbol(buffer, data, column, highCount, lowCount, stride, rowParity);
				}
				// Rows reuse the same buffer with counts taken from the widths. Because the
				// columns were rewritten first, the row phase works on the column results.
				lowCount = previousWidth;
				highCount = width - previousWidth;
				for (int row = PaneManagerContextEditor.SaveLine(2703157); row < height; row += PaneManagerContextEditor.SaveLine(2703169))
				{
					for (int column = PaneManagerContextEditor.SaveLine(2703161); column < width; column += PaneManagerContextEditor.SaveLine(2703165))
					{
						buffer[column] = data[row * stride + column];
					}
					encodeLine(buffer, highCount, lowCount, columnParity);
					ExitAssistant(buffer, data, row * stride, highCount, lowCount, columnParity);
				}
				// Moves down to the next resolution. previous again becomes null through the
				// unsigned bounds test once the index would drop below zero.
				current = previous;
				previousIndex -= (uint)PaneManagerContextEditor.SaveLine(2703173);
				previous = previousIndex < component.addressAvailable.Length ? component.addressAvailable[(int)previousIndex] : null;
			}
		}

		/// <summary>
		/// Returns the largest width or height found while stepping index up from a SaveLine start
		/// until the decremented count reaches zero. Callers size their line buffers with it, so
		/// any row or column they gather fits.
		/// </summary>
		private static uint CopyLine(GroupDictionaryContextEditor[] resolutions, uint count)
		{
			uint largest = (uint)PaneManagerContextEditor.SaveLine(2703181);
			uint index = (uint)PaneManagerContextEditor.SaveLine(2703185);
			while ((count -= (uint)PaneManagerContextEditor.SaveLine(2703193)) != 0u)
			{
				index += (uint)PaneManagerContextEditor.SaveLine(2703189);
				GroupDictionaryContextEditor resolution = resolutions[(int)index];
				uint size = (uint)(resolution.activeMessage - resolution.lineAvailable);
				if (largest < size)
				{
					largest = size;
				}
				size = (uint)(resolution.lastPropStore - resolution.managerInitialized);
				if (largest < size)
				{
					largest = size;
				}
			}
			return largest;
		}

		/// <summary>
		/// Job body for a slice of rows. It runs the row routine on rows from childVariable up to
		/// messageCollection, each at row times the stride held in activeMessage, then releases the
		/// job's own array.
		/// </summary>
		private static void ReplaceTextFile(object state, TemplateStackContextEditor context)
		{
			StubQueueContextEditor work = (StubQueueContextEditor)state;
			for (uint row = work.childVariable; row < work.messageCollection; row += (uint)PaneManagerContextEditor.SaveLine(2703197))
			{
				work.lineAvailable.activeMessage(work.lastPropStore, (int)(row * work.activeMessage));
			}
			work.lineAvailable.jh = null;
		}

		/// <summary>
		/// Job body for a slice of columns. It walks from childVariable toward messageCollection in
		/// groups, handles a shorter last group, and finally releases the job's own array.
		/// </summary>
		private static void HidePartition(object state, TemplateStackContextEditor context)
		{
			TextFileStackContextEditor work = (TextFileStackContextEditor)state;
			uint column = work.childVariable;
			for (; (uint)((int)column + PaneManagerContextEditor.SaveLine(2703209)) <= work.messageCollection; column += (uint)PaneManagerContextEditor.SaveLine(2703205))
			{
				work.lineAvailable.lastPropStore(work.lastPropStore, (int)column, (int)work.activeMessage, PaneManagerContextEditor.SaveLine(2703201));
			}
			// Columns left over when the slice is not a whole number of groups go through one
			// call, with messageCollection - column as the count.
			if (column < work.messageCollection)
			{
				work.lineAvailable.lastPropStore(work.lastPropStore, (int)column, (int)work.activeMessage, (int)(work.messageCollection - column));
			}
			work.lineAvailable.jh = null;
		}

		/// <summary>
		/// Region-limited float form of the level pass. It loads block data into a sparse store
		/// with AddAssembly, then works through the resolutions upward from the start index. At
		/// each level it finds which rows and columns of the low and high parts touch the region
		/// (sessionEnabled, dataHeader, categorySet, nextWrapper) and widens them by margins. Only
		/// those rows and columns go through horizontal and vertical, with each chunk passed
		/// through the sparse store. Any failure returns a SaveLine-derived result at once.
		/// </summary>
		private static bool DetachStore(ConditionOptionsContextEditor component, uint resolutionCount)
		{
			int resolutionIndex = PaneManagerContextEditor.SaveLine(2703213);
			GroupDictionaryContextEditor resolution = component.addressAvailable[resolutionIndex];
			// fullResolution is the last resolution in use. Its extent is checked for emptiness,
			// and its rectangle is used in the final sparse call.
			GroupDictionaryContextEditor fullResolution = component.addressAvailable[(int)resolutionCount - PaneManagerContextEditor.SaveLine(2703217)];
			uint width = (uint)(resolution.activeMessage - resolution.lineAvailable);
			uint height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
			uint regionX0 = component.sessionEnabled;
			uint regionY0 = component.dataHeader;
			uint regionX1 = component.categorySet;
			uint regionY1 = component.nextWrapper;
			// A zero-width or zero-height full resolution ends the method before the sparse store
			// is built.
			if (fullResolution.lineAvailable == fullResolution.activeMessage || fullResolution.managerInitialized == fullResolution.lastPropStore)
			{
				return PaneManagerContextEditor.SaveLine(2703221) != 0;
			}
			DriveConverterContextEditor sparse = AddAssembly(component, resolutionCount);
			if (sparse == null)
			{
				return PaneManagerContextEditor.SaveLine(2703225) != 0;
			}
			// When resolutionCount matches a SaveLine value, no level passes run. Only the final
			// sparse.activeMessage call is made, with component.logHeader as the array.
			if ((int)resolutionCount == PaneManagerContextEditor.SaveLine(2703229))
			{
				sparse.activeMessage<int>((uint)((int)fullResolution.lockMap - fullResolution.lineAvailable), (uint)((int)fullResolution.rootUri - fullResolution.managerInitialized), (uint)((int)fullResolution.currentName - fullResolution.lineAvailable), (uint)((int)fullResolution.categoryEnabled - fullResolution.managerInitialized), component.logHeader, PaneManagerContextEditor.SaveLine(2703233), value => value, (uint)PaneManagerContextEditor.SaveLine(2703237), fullResolution.currentName - fullResolution.lockMap, PaneManagerContextEditor.SaveLine(2703241) != 0);
				return PaneManagerContextEditor.SaveLine(2703245) != 0;
			}
			// The buffer size is bounded twice, before and after padding, and only then
			// multiplied, so each step starts from a checked value.
			uint bufferSize = CopyLine(component.addressAvailable, resolutionCount);
			if (bufferSize > (uint)PaneManagerContextEditor.SaveLine(2703249))
			{
				return PaneManagerContextEditor.SaveLine(2703253) != 0;
			}
			bufferSize += (uint)PaneManagerContextEditor.SaveLine(2703257);
			if (bufferSize > (uint)PaneManagerContextEditor.SaveLine(2703261))
			{
				return PaneManagerContextEditor.SaveLine(2703265) != 0;
			}
			bufferSize *= (uint)PaneManagerContextEditor.SaveLine(2703269);
			// Both helpers hold the same float array in rb. The column phase below passes
			// horizontal.rb, which is that same array.
			SymbolEditorContextEditor horizontal = new SymbolEditorContextEditor { rb = new float[(int)bufferSize] };
			SymbolEditorContextEditor vertical = new SymbolEditorContextEditor { rb = horizontal.rb };
			for (uint level = (uint)PaneManagerContextEditor.SaveLine(2703273); level < resolutionCount; level += (uint)PaneManagerContextEditor.SaveLine(2703533))
			{
				resolutionIndex += PaneManagerContextEditor.SaveLine(2703277);
				resolution = component.addressAvailable[resolutionIndex];
				// lockMap keeps the previous level's size before width and height advance, and
				// addressAvailable becomes the added size.
				horizontal.lockMap = (int)width;
				vertical.lockMap = (int)height;
				width = (uint)(resolution.activeMessage - resolution.lineAvailable);
				height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
				horizontal.addressAvailable = (int)width - horizontal.lockMap;
				horizontal.rootUri = resolution.lineAvailable % PaneManagerContextEditor.SaveLine(2703281);
				vertical.addressAvailable = (int)height - vertical.lockMap;
				vertical.rootUri = resolution.managerInitialized % PaneManagerContextEditor.SaveLine(2703285);
				uint lowX0, lowY0, lowX1, lowY1;
				// Three SelectMenuItem calls map the region into band coordinates. The first band
				// value gives all four low bounds, the second supplies only the x bounds of the
				// high part, and the third only its y bounds. The outputs that are not needed go
				// into spareA and spareB.
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703289), regionX0, regionY0, regionX1, regionY1, out lowX0, out lowY0, out lowX1, out lowY1);
				uint highX0, spareA, highX1, spareB;
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703293), regionX0, regionY0, regionX1, regionY1, out highX0, out spareA, out highX1, out spareB);
				uint highY0, highY1;
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703297), regionX0, regionY0, regionX1, regionY1, out spareB, out highY0, out spareA, out highY1);
				// Origins from two entries of the resolution's band list adjust the bounds through
				// ProjectSerializerContextEditor.AttachDrive: the low bounds with the first pair,
				// the high bounds with the second.
				uint firstBandX = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703301)].oc;
				uint firstBandY = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703305)].managerInitialized;
				uint secondBandX = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703309)].oc;
				uint secondBandY = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703313)].managerInitialized;
				lowX0 = ProjectSerializerContextEditor.AttachDrive(lowX0, firstBandX);
				lowY0 = ProjectSerializerContextEditor.AttachDrive(lowY0, firstBandY);
				lowX1 = ProjectSerializerContextEditor.AttachDrive(lowX1, firstBandX);
				lowY1 = ProjectSerializerContextEditor.AttachDrive(lowY1, firstBandY);
				highX0 = ProjectSerializerContextEditor.AttachDrive(highX0, secondBandX);
				highX1 = ProjectSerializerContextEditor.AttachDrive(highX1, secondBandX);
				highY0 = ProjectSerializerContextEditor.AttachDrive(highY0, secondBandY);
				highY1 = ProjectSerializerContextEditor.AttachDrive(highY1, secondBandY);
				// Each bound pair is widened by a SaveLine amount, and its end is limited by the
				// size of its own part: lockMap for low, addressAvailable for high.
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703317), (uint)horizontal.lockMap, ref lowX0, ref lowX1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703321), (uint)horizontal.addressAvailable, ref highX0, ref highX1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703325), (uint)vertical.lockMap, ref lowY0, ref lowY1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703329), (uint)vertical.addressAvailable, ref highY0, ref highY1);
				uint windowX0, windowX1;
				// The window on the full line merges the scaled low and high bounds. Which of the
				// two is scaled by which factor swaps with the origin remainder in rootUri, and
				// the end is combined with width through NavigateXmlFile.
				if (horizontal.rootUri == 0)
				{
					windowX0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703333) * lowX0, (uint)PaneManagerContextEditor.SaveLine(2703337) * highX0 + (uint)PaneManagerContextEditor.SaveLine(2703341));
					windowX1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703345) * lowX1, (uint)PaneManagerContextEditor.SaveLine(2703349) * highX1 + (uint)PaneManagerContextEditor.SaveLine(2703353)), width);
				}
				else
				{
					windowX0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703357) * highX0, (uint)PaneManagerContextEditor.SaveLine(2703361) * lowX0 + (uint)PaneManagerContextEditor.SaveLine(2703365));
					windowX1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703369) * highX1, (uint)PaneManagerContextEditor.SaveLine(2703373) * lowX1 + (uint)PaneManagerContextEditor.SaveLine(2703377)), width);
				}
				uint windowY0, windowY1;
				if (vertical.rootUri == 0)
				{
					windowY0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703381) * lowY0, (uint)PaneManagerContextEditor.SaveLine(2703385) * highY0 + (uint)PaneManagerContextEditor.SaveLine(2703389));
					windowY1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703393) * lowY1, (uint)PaneManagerContextEditor.SaveLine(2703397) * highY1 + (uint)PaneManagerContextEditor.SaveLine(2703401)), height);
				}
				else
				{
					windowY0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703405) * highY0, (uint)PaneManagerContextEditor.SaveLine(2703409) * lowY0 + (uint)PaneManagerContextEditor.SaveLine(2703413));
					windowY1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703417) * highY1, (uint)PaneManagerContextEditor.SaveLine(2703421) * lowY1 + (uint)PaneManagerContextEditor.SaveLine(2703425)), height);
				}
				// The horizontal helper receives the low and high x bounds before the row loop
				// uses it.
				horizontal.currentName = lowX0;
				horizontal.categoryEnabled = lowX1;
				horizontal.childAddress = highX0;
				horizontal.logHeader = highX1;
				uint row = (uint)PaneManagerContextEditor.SaveLine(2703429);
				// Rows are handled in groups. A group is processed only when it overlaps the low y
				// window or the high y window shifted down by the low height in lockMap, so rows
				// outside both windows are skipped.
				for (; (uint)((int)row + PaneManagerContextEditor.SaveLine(2703473)) < height; row += (uint)PaneManagerContextEditor.SaveLine(2703469))
				{
					if (((uint)((int)row + PaneManagerContextEditor.SaveLine(2703433)) >= lowY0 && row < lowY1) || ((uint)((int)row + PaneManagerContextEditor.SaveLine(2703437)) >= (uint)((int)highY0 + vertical.lockMap) && row < (uint)((int)highY1 + vertical.lockMap)))
					{
						// Each processed group is handed to horizontal with a row count from
						// NavigateXmlFile of a SaveLine size and the rows remaining, then
						// transformed by lineAvailable. It is then passed to sparse.lastPropStore
						// for the window columns, and a false result aborts the whole method.
						horizontal.lastPropStore(sparse, row, ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703441), height - row));
						horizontal.lineAvailable();
						if (!sparse.lastPropStore<float>(windowX0, row, windowX1, row + (uint)PaneManagerContextEditor.SaveLine(2703445), horizontal.rb, (uint)(PaneManagerContextEditor.SaveLine(2703449) * (int)windowX0), DatabaseManagerContextEditor.OrderPartition, (uint)PaneManagerContextEditor.SaveLine(2703453), (uint)PaneManagerContextEditor.SaveLine(2703457), PaneManagerContextEditor.SaveLine(2703461) != 0))
						{
							return PaneManagerContextEditor.SaveLine(2703465) != 0;
						}
					}
				}
				// Rows left after the grouped loop get the same overlap test and are processed as
				// one final group of height - row rows.
				if (row < height && (((uint)((int)row + PaneManagerContextEditor.SaveLine(2703477)) >= lowY0 && row < lowY1) || ((uint)((int)row + PaneManagerContextEditor.SaveLine(2703481)) >= (uint)((int)highY0 + vertical.lockMap) && row < (uint)((int)highY1 + vertical.lockMap))))
				{
					horizontal.lastPropStore(sparse, row, height - row);
					horizontal.lineAvailable();
					if (!sparse.lastPropStore<float>(windowX0, row, windowX1, height, horizontal.rb, (uint)(PaneManagerContextEditor.SaveLine(2703485) * (int)windowX0), DatabaseManagerContextEditor.OrderPartition, (uint)PaneManagerContextEditor.SaveLine(2703489), (uint)PaneManagerContextEditor.SaveLine(2703493), PaneManagerContextEditor.SaveLine(2703497) != 0))
					{
						return PaneManagerContextEditor.SaveLine(2703501) != 0;
					}
				}
				// The vertical helper receives the low and high y bounds before the column loop.
				vertical.currentName = lowY0;
				vertical.categoryEnabled = lowY1;
				vertical.childAddress = highY0;
				vertical.logHeader = highY1;
				// Only columns inside the x window are processed, in groups no wider than a
				// SaveLine count or the columns left. Each group runs through vertical and is then
				// passed to sparse.lastPropStore over the y window.
				for (uint column = windowX0; column < windowX1; column += (uint)PaneManagerContextEditor.SaveLine(2703529))
				{
					uint count = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703505), windowX1 - column);
					vertical.childVariable(sparse, column, count);
					vertical.lineAvailable();
					if (!sparse.lastPropStore<float>(column, windowY0, column + count, windowY1, horizontal.rb, (uint)(PaneManagerContextEditor.SaveLine(2703509) * (int)windowY0), DatabaseManagerContextEditor.OrderPartition, (uint)PaneManagerContextEditor.SaveLine(2703513), (uint)PaneManagerContextEditor.SaveLine(2703517), PaneManagerContextEditor.SaveLine(2703521) != 0))
					{
						return PaneManagerContextEditor.SaveLine(2703525) != 0;
					}
				}
			}
			// After all levels, the full resolution's rectangle, taken relative to its origin, is
			// passed to sparse.activeMessage with component.logHeader as the array.
			sparse.activeMessage<int>((uint)((int)fullResolution.lockMap - fullResolution.lineAvailable), (uint)((int)fullResolution.rootUri - fullResolution.managerInitialized), (uint)((int)fullResolution.currentName - fullResolution.lineAvailable), (uint)((int)fullResolution.categoryEnabled - fullResolution.managerInitialized), component.logHeader, PaneManagerContextEditor.SaveLine(2703537), value => value, (uint)PaneManagerContextEditor.SaveLine(2703541), fullResolution.currentName - fullResolution.lockMap, PaneManagerContextEditor.SaveLine(2703545) != 0);
			return PaneManagerContextEditor.SaveLine(2703549) != 0;
		}

		/// <summary>
		/// Prepares one row of buffer for the integer path through two sparse.activeMessage calls.
		/// The low x range from lowStart to lowEnd is requested at row with a buffer offset that
		/// starts from parity. The high range is requested past the low width with an offset that
		/// starts from a value minus parity, so the two ranges move in opposite directions as
		/// parity changes.
		/// </summary>
		private static void PublishReference(int[] buffer, int parity, DriveConverterContextEditor sparse, uint row, uint lowWidth, uint lowStart, uint lowEnd, uint highStart, uint highEnd)
		{
			sparse.activeMessage<int>(lowStart, row, lowEnd, (uint)((int)row + PaneManagerContextEditor.SaveLine(2703553)), buffer, parity + (uint)(PaneManagerContextEditor.SaveLine(2703557) * (int)lowStart), value => value, (uint)PaneManagerContextEditor.SaveLine(2703561), (uint)PaneManagerContextEditor.SaveLine(2703565), PaneManagerContextEditor.SaveLine(2703569) != 0);
			sparse.activeMessage<int>(lowWidth + highStart, row, lowWidth + highEnd, (uint)((int)row + PaneManagerContextEditor.SaveLine(2703573)), buffer, PaneManagerContextEditor.SaveLine(2703577) - parity + (uint)(PaneManagerContextEditor.SaveLine(2703581) * (int)highStart), value => value, (uint)PaneManagerContextEditor.SaveLine(2703585), (uint)PaneManagerContextEditor.SaveLine(2703589), PaneManagerContextEditor.SaveLine(2703593) != 0);
		}

		/// <summary>
		/// Column counterpart of PublishReference. It makes the same low and high requests over
		/// columnCount columns, places the high y range after lowHeight, and scales parity and the
		/// start by SaveLine factors for the buffer offsets.
		/// </summary>
		private static void ProcessMenu(int[] buffer, int parity, DriveConverterContextEditor sparse, uint column, uint columnCount, uint lowHeight, uint lowStart, uint lowEnd, uint highStart, uint highEnd)
		{
			sparse.activeMessage<int>(column, lowStart, column + columnCount, lowEnd, buffer, parity * PaneManagerContextEditor.SaveLine(2703597) + (uint)(PaneManagerContextEditor.SaveLine(2703601) * (int)lowStart), value => value, (uint)PaneManagerContextEditor.SaveLine(2703605), (uint)PaneManagerContextEditor.SaveLine(2703609), PaneManagerContextEditor.SaveLine(2703613) != 0);
			sparse.activeMessage<int>(column, lowHeight + highStart, column + columnCount, lowHeight + highEnd, buffer, (PaneManagerContextEditor.SaveLine(2703617) - parity) * PaneManagerContextEditor.SaveLine(2703621) + (uint)(PaneManagerContextEditor.SaveLine(2703625) * (int)highStart), value => value, (uint)PaneManagerContextEditor.SaveLine(2703629), (uint)PaneManagerContextEditor.SaveLine(2703633), PaneManagerContextEditor.SaveLine(2703637) != 0);
		}

		/// <summary>
		/// Maps the region bounds onto one band at a level. levelCount is messageCollection minus
		/// level, except at level zero, which uses messageCollection minus a SaveLine value. The
		/// band value yields an x offset from its masked bits and a y offset from its shifted bits.
		/// When levelCount is nonzero, each bound either takes a fixed value, if it lies at or
		/// before the band's offset, or has the offset subtracted and goes to
		/// ProjectSerializerContextEditor.ReduceDialog with levelCount.
		/// </summary>
		private static void SelectMenuItem(ConditionOptionsContextEditor component, uint level, uint band, uint regionX0, uint regionY0, uint regionX1, uint regionY1, out uint bandX0, out uint bandY0, out uint bandX1, out uint bandY1)
		{
			uint levelCount = level == 0u ? component.messageCollection - (uint)PaneManagerContextEditor.SaveLine(2703641) : component.messageCollection - level;
			uint xOffset = band & (uint)PaneManagerContextEditor.SaveLine(2703645);
			uint yOffset = band >> PaneManagerContextEditor.SaveLine(2703649);
			uint result;
			if (levelCount != 0u)
			{
				// The comparison comes first because these values are unsigned. Subtracting an
				// offset larger than the bound would wrap, so bounds at or before the offset take
				// the fixed value instead.
				result = regionX0 <= (uint)((PaneManagerContextEditor.SaveLine(2703653) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703657)) & PaneManagerContextEditor.SaveLine(2703661))) * (int)xOffset) ? (uint)PaneManagerContextEditor.SaveLine(2703677) : ProjectSerializerContextEditor.ReduceDialog(regionX0 - (uint)(PaneManagerContextEditor.SaveLine(2703665) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703669)) & PaneManagerContextEditor.SaveLine(2703673))) * xOffset, levelCount);
			}
			else
			{
				result = regionX0;
			}
			bandX0 = result;
			// With levelCount zero, the region bounds pass through unchanged to all four outputs.
			bandY0 = levelCount == 0u ? regionY0 : (regionY0 <= (uint)((PaneManagerContextEditor.SaveLine(2703681) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703685)) & PaneManagerContextEditor.SaveLine(2703689))) * (int)yOffset) ? (uint)PaneManagerContextEditor.SaveLine(2703705) : ProjectSerializerContextEditor.ReduceDialog(regionY0 - (uint)(PaneManagerContextEditor.SaveLine(2703693) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703697)) & PaneManagerContextEditor.SaveLine(2703701))) * yOffset, levelCount));
			bandX1 = levelCount == 0u ? regionX1 : (regionX1 <= (uint)((PaneManagerContextEditor.SaveLine(2703709) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703713)) & PaneManagerContextEditor.SaveLine(2703717))) * (int)xOffset) ? (uint)PaneManagerContextEditor.SaveLine(2703733) : ProjectSerializerContextEditor.ReduceDialog(regionX1 - (uint)(PaneManagerContextEditor.SaveLine(2703721) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703725)) & PaneManagerContextEditor.SaveLine(2703729))) * xOffset, levelCount));
			bandY1 = levelCount == 0u ? regionY1 : (regionY1 <= (uint)((PaneManagerContextEditor.SaveLine(2703737) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703741)) & PaneManagerContextEditor.SaveLine(2703745))) * (int)yOffset) ? (uint)PaneManagerContextEditor.SaveLine(2703761) : ProjectSerializerContextEditor.ReduceDialog(regionY1 - (uint)(PaneManagerContextEditor.SaveLine(2703749) << (((int)levelCount - PaneManagerContextEditor.SaveLine(2703753)) & PaneManagerContextEditor.SaveLine(2703757))) * yOffset, levelCount));
		}

		/// <summary>
		/// Widens a start/end pair by amount through two ProjectSerializerContextEditor helpers,
		/// one for each end. It then combines end with limit through NavigateXmlFile, the same
		/// helper the callers use to bound window ends by width and height.
		/// </summary>
		private static void DisableAssistant(uint amount, uint limit, ref uint start, ref uint end)
		{
			start = ProjectSerializerContextEditor.AttachDrive(start, amount);
			end = ProjectSerializerContextEditor.ReplaceComponent(end, amount);
			end = ProjectSerializerContextEditor.NavigateXmlFile(end, limit);
		}

		/// <summary>
		/// Builds the sparse store for the full resolution and puts every block that has data into
		/// it. The store is created for the full width and height, with block sizes from
		/// NavigateXmlFile. Each resolution, band, precinct and block is then visited, and blocks
		/// with data are placed at their band-relative position, shifted past the low part when the
		/// band's flags say so. Returns null when the store cannot be created or any block cannot
		/// be stored.
		/// </summary>
		private static DriveConverterContextEditor AddAssembly(ConditionOptionsContextEditor component, uint resolutionCount)
		{
			GroupDictionaryContextEditor fullResolution = component.addressAvailable[(int)resolutionCount - PaneManagerContextEditor.SaveLine(2703765)];
			uint width = (uint)(fullResolution.activeMessage - fullResolution.lineAvailable);
			uint height = (uint)(fullResolution.lastPropStore - fullResolution.managerInitialized);
			DriveConverterContextEditor sparse = DriveConverterContextEditor.lineAvailable(width, height, ProjectSerializerContextEditor.NavigateXmlFile(width, (uint)PaneManagerContextEditor.SaveLine(2703769)), ProjectSerializerContextEditor.NavigateXmlFile(height, (uint)PaneManagerContextEditor.SaveLine(2703773)));
			if (sparse == null)
			{
				return null;
			}
			for (uint level = (uint)PaneManagerContextEditor.SaveLine(2703777); level < resolutionCount; level += (uint)PaneManagerContextEditor.SaveLine(2703833))
			{
				GroupDictionaryContextEditor resolution = component.addressAvailable[(int)level];
				for (uint bandIndex = (uint)PaneManagerContextEditor.SaveLine(2703781); bandIndex < resolution.activeManager; bandIndex += (uint)PaneManagerContextEditor.SaveLine(2703829))
				{
					AddinListContextEditor band = resolution.addressAvailable[(int)bandIndex];
					for (uint precinctIndex = (uint)PaneManagerContextEditor.SaveLine(2703785); precinctIndex < resolution.childVariable * resolution.messageCollection; precinctIndex += (uint)PaneManagerContextEditor.SaveLine(2703825))
					{
						EmulatorSiteContextEditor precinct = band.messageCollection[(int)precinctIndex];
						for (uint blockIndex = (uint)PaneManagerContextEditor.SaveLine(2703789); blockIndex < precinct.childVariable * precinct.messageCollection; blockIndex += (uint)PaneManagerContextEditor.SaveLine(2703821))
						{
							SelectionFactoryContextEditor block = precinct.addressAvailable[(int)blockIndex];
							// Blocks whose categorySet is null are skipped.
							if (block.categorySet != null)
							{
								uint x = (uint)(block.childVariable - band.oc);
								uint y = (uint)(block.messageCollection - band.managerInitialized);
								uint blockWidth = (uint)(block.activeManager - block.childVariable);
								uint blockHeight = (uint)(block.addressAvailable - block.messageCollection);
								// A band with this flag set lies after the low part horizontally,
								// so x is moved by the previous resolution's width. A block at
								// band-relative x 3 with a previous width of 16 lands at x 19. The
								// y test below does the same with the previous height.
								if (((int)band.childVariable & PaneManagerContextEditor.SaveLine(2703793)) != 0)
								{
									GroupDictionaryContextEditor previous = component.addressAvailable[(int)level - PaneManagerContextEditor.SaveLine(2703797)];
									x += (uint)(previous.activeMessage - previous.lineAvailable);
								}
								if (((int)band.childVariable & PaneManagerContextEditor.SaveLine(2703801)) != 0)
								{
									GroupDictionaryContextEditor previous = component.addressAvailable[(int)level - PaneManagerContextEditor.SaveLine(2703805)];
									y += (uint)(previous.lastPropStore - previous.managerInitialized);
								}
								// A failed store abandons the whole build and returns null, which
								// both callers turn into an early return.
								if (!sparse.lastPropStore<int>(x, y, x + blockWidth, y + blockHeight, block.categorySet, PaneManagerContextEditor.SaveLine(2703809), value => value, (uint)PaneManagerContextEditor.SaveLine(2703813), blockWidth, PaneManagerContextEditor.SaveLine(2703817) != 0))
								{
									return null;
								}
							}
						}
					}
				}
			}
			return sparse;
		}

		/// <summary>
		/// Region-limited integer level pass through the sparse store, with the same setup as
		/// DetachStore. It exits early on an empty full resolution, a failed AddAssembly, a
		/// matching resolutionCount or an oversize buffer. At each level the region is mapped to
		/// band bounds and windows. Rows and columns are prepared with PublishReference and
		/// ProcessMenu, transformed by the static PaneInvokerContextEditor.ReplaceComponent and
		/// AttachDrive with explicit bounds, and then passed to sparse.lastPropStore.
		/// </summary>
		private static bool CopyMethod(ConditionOptionsContextEditor component, uint resolutionCount)
		{
			int resolutionIndex = PaneManagerContextEditor.SaveLine(2703837);
			GroupDictionaryContextEditor resolution = component.addressAvailable[resolutionIndex];
			GroupDictionaryContextEditor fullResolution = component.addressAvailable[(int)resolutionCount - PaneManagerContextEditor.SaveLine(2703841)];
			uint width = (uint)(resolution.activeMessage - resolution.lineAvailable);
			uint height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
			uint regionX0 = component.sessionEnabled;
			uint regionY0 = component.dataHeader;
			uint regionX1 = component.categorySet;
			uint regionY1 = component.nextWrapper;
			if (fullResolution.lineAvailable == fullResolution.activeMessage || fullResolution.managerInitialized == fullResolution.lastPropStore)
			{
				return PaneManagerContextEditor.SaveLine(2703845) != 0;
			}
			DriveConverterContextEditor sparse = AddAssembly(component, resolutionCount);
			if (sparse == null)
			{
				return PaneManagerContextEditor.SaveLine(2703849) != 0;
			}
			if ((int)resolutionCount == PaneManagerContextEditor.SaveLine(2703853))
			{
				sparse.activeMessage<int>((uint)((int)fullResolution.lockMap - fullResolution.lineAvailable), (uint)((int)fullResolution.rootUri - fullResolution.managerInitialized), (uint)((int)fullResolution.currentName - fullResolution.lineAvailable), (uint)((int)fullResolution.categoryEnabled - fullResolution.managerInitialized), component.logHeader, PaneManagerContextEditor.SaveLine(2703857), value => value, (uint)PaneManagerContextEditor.SaveLine(2703861), fullResolution.currentName - fullResolution.lockMap, PaneManagerContextEditor.SaveLine(2703865) != 0);
				return PaneManagerContextEditor.SaveLine(2703869) != 0;
			}
			uint bufferSize = CopyLine(component.addressAvailable, resolutionCount);
			if (bufferSize > (uint)PaneManagerContextEditor.SaveLine(2703873))
			{
				return PaneManagerContextEditor.SaveLine(2703877) != 0;
			}
			// One array is shared by both helpers, sized once from the largest dimension times a
			// SaveLine factor.
			PaneInvokerContextEditor horizontal = new PaneInvokerContextEditor();
			bufferSize = bufferSize * (uint)PaneManagerContextEditor.SaveLine(2703881);
			horizontal.jh = new int[(int)bufferSize];
			PaneInvokerContextEditor vertical = new PaneInvokerContextEditor();
			vertical.jh = horizontal.jh;
			for (uint level = (uint)PaneManagerContextEditor.SaveLine(2703885); level < resolutionCount; level += (uint)PaneManagerContextEditor.SaveLine(2704109))
			{
				resolutionIndex += PaneManagerContextEditor.SaveLine(2703889);
				resolution = component.addressAvailable[resolutionIndex];
				horizontal.jj = (int)width;
				vertical.jj = (int)height;
				width = (uint)(resolution.activeMessage - resolution.lineAvailable);
				height = (uint)(resolution.lastPropStore - resolution.managerInitialized);
				// ji and jk are set for both directions before the level's row work begins,
				// because the margin and window steps below read jj, ji and jk of both helpers.
				horizontal.ji = (int)width - horizontal.jj;
				horizontal.jk = resolution.lineAvailable % PaneManagerContextEditor.SaveLine(2703893);
				vertical.ji = (int)height - vertical.jj;
				vertical.jk = resolution.managerInitialized % PaneManagerContextEditor.SaveLine(2703897);
				uint lowX0, lowY0, lowX1, lowY1;
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703901), regionX0, regionY0, regionX1, regionY1, out lowX0, out lowY0, out lowX1, out lowY1);
				uint highX0, spareA, highX1, spareB;
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703905), regionX0, regionY0, regionX1, regionY1, out highX0, out spareA, out highX1, out spareB);
				uint highY0, highY1;
				SelectMenuItem(component, level, (uint)PaneManagerContextEditor.SaveLine(2703909), regionX0, regionY0, regionX1, regionY1, out spareB, out highY0, out spareA, out highY1);
				uint firstBandX = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703913)].oc;
				uint firstBandY = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703917)].managerInitialized;
				uint secondBandX = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703921)].oc;
				uint secondBandY = (uint)resolution.addressAvailable[PaneManagerContextEditor.SaveLine(2703925)].managerInitialized;
				lowX0 = ProjectSerializerContextEditor.AttachDrive(lowX0, firstBandX);
				lowY0 = ProjectSerializerContextEditor.AttachDrive(lowY0, firstBandY);
				lowX1 = ProjectSerializerContextEditor.AttachDrive(lowX1, firstBandX);
				lowY1 = ProjectSerializerContextEditor.AttachDrive(lowY1, firstBandY);
				highX0 = ProjectSerializerContextEditor.AttachDrive(highX0, secondBandX);
				highX1 = ProjectSerializerContextEditor.AttachDrive(highX1, secondBandX);
				highY0 = ProjectSerializerContextEditor.AttachDrive(highY0, secondBandY);
				highY1 = ProjectSerializerContextEditor.AttachDrive(highY1, secondBandY);
				// Margins are limited by the low size jj and the added size ji of each direction.
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703929), (uint)horizontal.jj, ref lowX0, ref lowX1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703933), (uint)horizontal.ji, ref highX0, ref highX1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703937), (uint)vertical.jj, ref lowY0, ref lowY1);
				DisableAssistant((uint)PaneManagerContextEditor.SaveLine(2703941), (uint)vertical.ji, ref highY0, ref highY1);
				uint windowX0, windowX1;
				// When jk is zero, the low bounds lead the window; otherwise the high bounds do.
				// The else branch splits the end into a local before combining it with width,
				// which gives the same result as the nested form.
				if (horizontal.jk == 0)
				{
					windowX0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703945) * lowX0, (uint)PaneManagerContextEditor.SaveLine(2703949) * highX0 + (uint)PaneManagerContextEditor.SaveLine(2703953));
					windowX1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703957) * lowX1, (uint)PaneManagerContextEditor.SaveLine(2703961) * highX1 + (uint)PaneManagerContextEditor.SaveLine(2703965)), width);
				}
				else
				{
					windowX0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703969) * highX0, (uint)PaneManagerContextEditor.SaveLine(2703973) * lowX0 + (uint)PaneManagerContextEditor.SaveLine(2703977));
					uint end = ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2703981) * highX1, (uint)PaneManagerContextEditor.SaveLine(2703985) * lowX1 + (uint)PaneManagerContextEditor.SaveLine(2703989));
					windowX1 = ProjectSerializerContextEditor.NavigateXmlFile(end, width);
				}
				uint windowY0, windowY1;
				if (vertical.jk == 0)
				{
					windowY0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2703993) * lowY0, (uint)PaneManagerContextEditor.SaveLine(2703997) * highY0 + (uint)PaneManagerContextEditor.SaveLine(2704001));
					windowY1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2704005) * lowY1, (uint)PaneManagerContextEditor.SaveLine(2704009) * highY1 + (uint)PaneManagerContextEditor.SaveLine(2704013)), height);
				}
				else
				{
					windowY0 = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2704017) * highY0, (uint)PaneManagerContextEditor.SaveLine(2704021) * lowY0 + (uint)PaneManagerContextEditor.SaveLine(2704025));
					windowY1 = ProjectSerializerContextEditor.NavigateXmlFile(ProjectSerializerContextEditor.RebuildAddin((uint)PaneManagerContextEditor.SaveLine(2704029) * highY1, (uint)PaneManagerContextEditor.SaveLine(2704033) * lowY1 + (uint)PaneManagerContextEditor.SaveLine(2704037)), height);
				}
				// Rows are tested one at a time here, unlike the grouped rows of DetachStore.
				for (uint row = (uint)PaneManagerContextEditor.SaveLine(2704041); row < height; row += (uint)PaneManagerContextEditor.SaveLine(2704081))
				{
					// A row is processed when it falls in the low y window or in the high y window
					// moved down by jj. With jj 8 and a high window from 2 to 4, rows 10 and 11
					// qualify.
					if ((row >= lowY0 && row < lowY1) || (row >= (uint)((int)highY0 + vertical.jj) && row < (uint)((int)highY1 + vertical.jj)))
					{
						// Two buffer entries near windowX1 are set before the row is prepared. The
						// first test keeps windowX1 minus the SaveLine value from indexing below
						// zero, and both tests keep the writes inside width.
						if (windowX1 >= (uint)PaneManagerContextEditor.SaveLine(2704045) && windowX1 < width)
						{
							horizontal.jh[(int)windowX1 - PaneManagerContextEditor.SaveLine(2704049)] = PaneManagerContextEditor.SaveLine(2704053);
						}
						if (windowX1 < width)
						{
							horizontal.jh[(int)windowX1] = PaneManagerContextEditor.SaveLine(2704057);
						}
						// PublishReference passes the buffer to sparse for the low and high spans.
						// The buffer is then transformed in place within the low and high bounds
						// and passed to sparse.lastPropStore over the window, starting at buffer
						// index windowX0.
						PublishReference(horizontal.jh, horizontal.jk, sparse, row, (uint)horizontal.jj, lowX0, lowX1, highX0, highX1);
						PaneInvokerContextEditor.ReplaceComponent(horizontal.jh, horizontal.ji, horizontal.jj, horizontal.jk, (int)lowX0, (int)lowX1, (int)highX0, (int)highX1);
						if (!sparse.lastPropStore<int>(windowX0, row, windowX1, (uint)((int)row + PaneManagerContextEditor.SaveLine(2704061)), horizontal.jh, (long)windowX0, value => value, (uint)PaneManagerContextEditor.SaveLine(2704065), (uint)PaneManagerContextEditor.SaveLine(2704069), PaneManagerContextEditor.SaveLine(2704073) != 0))
						{
							return PaneManagerContextEditor.SaveLine(2704077) != 0;
						}
					}
				}
				uint column = windowX0;
				while (column < windowX1)
				{
					// Column groups are no wider than a SaveLine count or the columns left in the
					// window.
					uint count = ProjectSerializerContextEditor.NavigateXmlFile((uint)PaneManagerContextEditor.SaveLine(2704085), windowX1 - column);
					ProcessMenu(vertical.jh, vertical.jk, sparse, column, count, (uint)vertical.jj, lowY0, lowY1, highY0, highY1);
					PaneInvokerContextEditor.AttachDrive(vertical.jh, count, vertical.ji, vertical.jj, vertical.jk, (int)lowY0, (int)lowY1, (int)highY0, (int)highY1);
					if (!sparse.lastPropStore<int>(column, windowY0, column + count, windowY1, vertical.jh, (uint)(PaneManagerContextEditor.SaveLine(2704089) * (int)windowY0), value => value, (uint)PaneManagerContextEditor.SaveLine(2704093), (uint)PaneManagerContextEditor.SaveLine(2704097), PaneManagerContextEditor.SaveLine(2704101) != 0))
					{
						return PaneManagerContextEditor.SaveLine(2704105) != 0;
					}
					// Advances by the group just processed, so the last group may be narrower than
					// the others.
					column = column + count;
				}
			}
			sparse.activeMessage<int>((uint)((int)fullResolution.lockMap - fullResolution.lineAvailable), (uint)((int)fullResolution.rootUri - fullResolution.managerInitialized), (uint)((int)fullResolution.currentName - fullResolution.lineAvailable), (uint)((int)fullResolution.categoryEnabled - fullResolution.managerInitialized), component.logHeader, PaneManagerContextEditor.SaveLine(2704113), value => value, (uint)PaneManagerContextEditor.SaveLine(2704117), fullResolution.currentName - fullResolution.lockMap, PaneManagerContextEditor.SaveLine(2704121) != 0);
			return PaneManagerContextEditor.SaveLine(2704125) != 0;
		}

		/// <summary>
		/// Signature of the line routine that JoinEmulator picks. It receives the line, the high
		/// and low counts and the parity, and works on the line in place before the regrouping
		/// helpers read it.
		/// </summary>
		private delegate void ProjectTreeContextEditor(int[] line, int highCount, int lowCount, int parity);
	}
}
