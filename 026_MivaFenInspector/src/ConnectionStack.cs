/*
 * Holds a float buffer ps in which each column index owns a group of four consecutive floats. The
 * columns are split into two ranges, rootAddress to lineLength and cancelEnabled to valuesSet,
 * whose groups start at offsets chosen by logMap. firstContainer, valuesID and windowList fill ps
 * from outside data, and logID then rescales both ranges and runs four neighbour-sum passes over
 * them. Each pass uses values that earlier steps wrote, so the steps must run in the order given.
 */
namespace MivaFen.Inspector {
	using System;

	internal class ConnectionStack {
		public void logID() {
			int firstShift, secondShift;

			if (logMap == 0) {
				// Returns without touching ps when both lengths are at or below the thresholds;
				// logMap decides which threshold is checked first.
				if (variableLength <= ConfigSetDomainLoader.ReplaceFile(2495508) && lastFilter <= ConfigSetDomainLoader.ReplaceFile(2495512))
					return;

				firstShift = ConfigSetDomainLoader.ReplaceFile(2495516);
				secondShift = ConfigSetDomainLoader.ReplaceFile(2495520);
			} else {
				if (lastFilter <= ConfigSetDomainLoader.ReplaceFile(2495524) && variableLength <= ConfigSetDomainLoader.ReplaceFile(2495528))
					return;

				firstShift = ConfigSetDomainLoader.ReplaceFile(2495532);
				secondShift = ConfigSetDomainLoader.ReplaceFile(2495536);
			}

			// Both ranges are scaled first, each by its own factor from
			// ConfigSetDomainLoader.JoinControl, before any neighbour sums run.
			ScaleRange(ConfigSetDomainLoader.ReplaceFile(2495540) * firstShift, rootAddress, lineLength, ConfigSetDomainLoader.JoinControl(2495544));
			ScaleRange(ConfigSetDomainLoader.ReplaceFile(2495548) * secondShift, cancelEnabled, valuesSet, ConfigSetDomainLoader.JoinControl(2495552));

			// Each LiftRange adds into ps using values left by the calls before it, so the scaling
			// and these four calls must keep their order.
			LiftRange(ConfigSetDomainLoader.ReplaceFile(2495556) * secondShift, ConfigSetDomainLoader.ReplaceFile(2495560) * (firstShift + ConfigSetDomainLoader.ReplaceFile(2495564)), rootAddress, lineLength, (uint)DockingPaneCollection.LoadDirectory(lastFilter, variableLength - firstShift), ConfigSetDomainLoader.JoinControl(2495568));
			LiftRange(ConfigSetDomainLoader.ReplaceFile(2495572) * firstShift, ConfigSetDomainLoader.ReplaceFile(2495576) * (secondShift + ConfigSetDomainLoader.ReplaceFile(2495580)), cancelEnabled, valuesSet, (uint)DockingPaneCollection.LoadDirectory(variableLength, lastFilter - secondShift), ConfigSetDomainLoader.JoinControl(2495584));

			LiftRange(ConfigSetDomainLoader.ReplaceFile(2495588) * secondShift, ConfigSetDomainLoader.ReplaceFile(2495592) * (firstShift + ConfigSetDomainLoader.ReplaceFile(2495596)), rootAddress, lineLength, (uint)DockingPaneCollection.LoadDirectory(lastFilter, variableLength - firstShift), ConfigSetDomainLoader.JoinControl(2495600));
			LiftRange(ConfigSetDomainLoader.ReplaceFile(2495604) * firstShift, ConfigSetDomainLoader.ReplaceFile(2495608) * (secondShift + ConfigSetDomainLoader.ReplaceFile(2495612)), cancelEnabled, valuesSet, (uint)DockingPaneCollection.LoadDirectory(variableLength, lastFilter - secondShift), ConfigSetDomainLoader.JoinControl(2495616));
		}

		/// <summary>
		/// Copies up to four values per column from logID into that column's group in ps. The
		/// values are nodeInstance apart, starting at firstContainer + column, and valuesID decides
		/// how many of the four slots are read.
		/// </summary>
		public void firstContainer(float[] logID, int firstContainer, uint nodeInstance, uint valuesID) {
			int offset = ConfigSetDomainLoader.ReplaceFile(2495620) * logMap;
			uint start = rootAddress;
			uint end = lineLength;

			// Each pass after the first switches to the cancelEnabled..valuesSet range, moves the
			// group offset to the other logMap position and advances the source by lastFilter.
			for (int pass = ConfigSetDomainLoader.ReplaceFile(2495624); pass < ConfigSetDomainLoader.ReplaceFile(2495708); pass += ConfigSetDomainLoader.ReplaceFile(2495704)) {
				// The unrolled path runs only when valuesID reaches the threshold and the source
				// start, group offset and spacing all pass their masks. Otherwise the checked path
				// reads as many slots as valuesID allows.
				if (valuesID >= (uint)ConfigSetDomainLoader.ReplaceFile(2495628) && (firstContainer & ConfigSetDomainLoader.ReplaceFile(2495632)) == 0 && (offset & ConfigSetDomainLoader.ReplaceFile(2495636)) == 0 && ((int)nodeInstance & ConfigSetDomainLoader.ReplaceFile(2495640)) == 0) {
					for (uint column = start; column < end; column += (uint)ConfigSetDomainLoader.ReplaceFile(2495660)) {
						uint source = (uint)firstContainer + column;
						int target = offset + (int)column * ConfigSetDomainLoader.ReplaceFile(2495644);

						ps[target] = logID[(int)source];
						source += nodeInstance;

						ps[target + ConfigSetDomainLoader.ReplaceFile(2495648)] = logID[(int)source];
						source += nodeInstance;

						ps[target + ConfigSetDomainLoader.ReplaceFile(2495652)] = logID[(int)source];
						source += nodeInstance;

						ps[target + ConfigSetDomainLoader.ReplaceFile(2495656)] = logID[(int)source];
					}
				} else {
					for (uint column = start; column < end; column += (uint)ConfigSetDomainLoader.ReplaceFile(2495692)) {
						uint source = column;
						int target = offset + (int)column * ConfigSetDomainLoader.ReplaceFile(2495664);

						ps[target] = logID[firstContainer + (long)source];
						source += nodeInstance;

						// A further slot is read only if valuesID differs from the matching
						// constant, so a short count leaves the rest of the group unchanged.
						if ((int)valuesID != ConfigSetDomainLoader.ReplaceFile(2495668)) {
							ps[target + ConfigSetDomainLoader.ReplaceFile(2495672)] = logID[firstContainer + (long)source];
							source += nodeInstance;

							if ((int)valuesID != ConfigSetDomainLoader.ReplaceFile(2495676)) {
								ps[target + ConfigSetDomainLoader.ReplaceFile(2495680)] = logID[firstContainer + (long)source];
								source += nodeInstance;

								if ((int)valuesID != ConfigSetDomainLoader.ReplaceFile(2495684))
									ps[target + ConfigSetDomainLoader.ReplaceFile(2495688)] = logID[firstContainer + (long)source];
							}
						}
					}
				}

				offset = ConfigSetDomainLoader.ReplaceFile(2495696) * (ConfigSetDomainLoader.ReplaceFile(2495700) - logMap);
				firstContainer += lastFilter;

				start = cancelEnabled;
				end = valuesSet;
			}
		}

		/// <summary>
		/// For each of nodeInstance rows counted from firstContainer, reads one strip per range
		/// from the grid into ps, converting through AspectService.CloneDialog. The second range is
		/// shifted right by lastFilter columns.
		/// </summary>
		public void valuesID(BookmarkDesigner logID, uint firstContainer, uint nodeInstance) {
			for (uint i = (uint)ConfigSetDomainLoader.ReplaceFile(2495772); i < nodeInstance; i += (uint)ConfigSetDomainLoader.ReplaceFile(2495828)) {
				bool firstResult = logID.nodeInstance<float>(rootAddress, firstContainer + i, lineLength, firstContainer + i + (uint)ConfigSetDomainLoader.ReplaceFile(2495776), ps, ConfigSetDomainLoader.ReplaceFile(2495780) * (logMap + (uint)(ConfigSetDomainLoader.ReplaceFile(2495784) * (int)rootAddress)) + i, new Func<int, float>(AspectService.CloneDialog), (uint)ConfigSetDomainLoader.ReplaceFile(2495788), (uint)ConfigSetDomainLoader.ReplaceFile(2495792), ConfigSetDomainLoader.ReplaceFile(2495796) != 0);
				bool secondResult = logID.nodeInstance<float>((uint)lastFilter + cancelEnabled, firstContainer + i, (uint)lastFilter + valuesSet, firstContainer + i + (uint)ConfigSetDomainLoader.ReplaceFile(2495800), ps, ConfigSetDomainLoader.ReplaceFile(2495804) * (ConfigSetDomainLoader.ReplaceFile(2495808) - logMap + (uint)(ConfigSetDomainLoader.ReplaceFile(2495812) * (int)cancelEnabled)) + i, new Func<int, float>(AspectService.CloneDialog), (uint)ConfigSetDomainLoader.ReplaceFile(2495816), (uint)ConfigSetDomainLoader.ReplaceFile(2495820), ConfigSetDomainLoader.ReplaceFile(2495824) != 0);
			}
		}

		/// <summary>
		/// Works like valuesID with the axes swapped: the columns firstContainer to firstContainer
		/// + nodeInstance are read for the rows of each range, with the second range shifted down
		/// by lastFilter.
		/// </summary>
		public void windowList(BookmarkDesigner logID, uint firstContainer, uint nodeInstance) {
			bool firstResult = logID.nodeInstance<float>(firstContainer, rootAddress, firstContainer + nodeInstance, lineLength, ps, ConfigSetDomainLoader.ReplaceFile(2495832) * (logMap + (uint)(ConfigSetDomainLoader.ReplaceFile(2495836) * (int)rootAddress)), new Func<int, float>(AspectService.CloneDialog), (uint)ConfigSetDomainLoader.ReplaceFile(2495840), (uint)ConfigSetDomainLoader.ReplaceFile(2495844), ConfigSetDomainLoader.ReplaceFile(2495848) != 0);
			bool secondResult = logID.nodeInstance<float>(firstContainer, (uint)lastFilter + cancelEnabled, firstContainer + nodeInstance, (uint)lastFilter + valuesSet, ps, ConfigSetDomainLoader.ReplaceFile(2495852) * (ConfigSetDomainLoader.ReplaceFile(2495856) - logMap + (uint)(ConfigSetDomainLoader.ReplaceFile(2495860) * (int)cancelEnabled)), new Func<int, float>(AspectService.CloneDialog), (uint)ConfigSetDomainLoader.ReplaceFile(2495864), (uint)ConfigSetDomainLoader.ReplaceFile(2495868), ConfigSetDomainLoader.ReplaceFile(2495872) != 0);
		}

		/// <summary>
		/// Multiplies all four floats of each group from start up to end by factor; offset sets
		/// where this range's groups begin in ps.
		/// </summary>
		private void ScaleRange(int offset, uint start, uint end, float factor) {
			for (uint i = start; i < end; i += (uint)ConfigSetDomainLoader.ReplaceFile(2495892)) {
				int index = (int)((long)(uint)(i * ConfigSetDomainLoader.ReplaceFile(2495876)) + offset);

				ps[index] *= factor;
				ps[index + ConfigSetDomainLoader.ReplaceFile(2495880)] *= factor;

				ps[index + ConfigSetDomainLoader.ReplaceFile(2495884)] *= factor;
				ps[index + ConfigSetDomainLoader.ReplaceFile(2495888)] *= factor;
			}
		}

		/// <summary>
		/// stop is end trimmed by limit through DockingPaneCollection.CloneDialog. The loop covers
		/// start to stop, and the tail below handles a range that limit cuts short.
		/// </summary>
		private void LiftRange(int previous, int current, uint start, uint end, uint limit, float factor) {
			uint stop = DockingPaneCollection.CloneDialog(end, limit);

			// Past the threshold, current jumps to the group for start and previous moves a fixed
			// distance before it, replacing the values passed in.
			if (start > (uint)ConfigSetDomainLoader.ReplaceFile(2495896)) {
				current += ConfigSetDomainLoader.ReplaceFile(2495900) * (int)start;
				previous = current - ConfigSetDomainLoader.ReplaceFile(2495904);
			}

			float previous0 = ps[previous];
			float previous1 = ps[previous + ConfigSetDomainLoader.ReplaceFile(2495908)];

			float previous2 = ps[previous + ConfigSetDomainLoader.ReplaceFile(2495912)];
			float previous3 = ps[previous + ConfigSetDomainLoader.ReplaceFile(2495916)];

			for (uint i = start; i < stop; i += (uint)ConfigSetDomainLoader.ReplaceFile(2495952)) {
				float current0 = ps[current];
				float current1 = ps[current + ConfigSetDomainLoader.ReplaceFile(2495920)];

				float current2 = ps[current + ConfigSetDomainLoader.ReplaceFile(2495924)];
				float current3 = ps[current + ConfigSetDomainLoader.ReplaceFile(2495928)];

				// Each step adds factor times the sum of the previous and current groups into
				// slots at fixed distances before current, then slides the window forward by one
				// group.
				ps[current - ConfigSetDomainLoader.ReplaceFile(2495932)] += (previous0 + current0) * factor;
				ps[current - ConfigSetDomainLoader.ReplaceFile(2495936)] += (previous1 + current1) * factor;

				ps[current - ConfigSetDomainLoader.ReplaceFile(2495940)] += (previous2 + current2) * factor;
				ps[current - ConfigSetDomainLoader.ReplaceFile(2495944)] += (previous3 + current3) * factor;

				previous = current;
				current += ConfigSetDomainLoader.ReplaceFile(2495948);

				previous0 = current0;
				previous1 = current1;

				previous2 = current2;
				previous3 = current3;
			}

			// With no group after the last one, doubling factor counts the previous group twice:
			// previous * 2f equals (previous + previous) * f.
			if (limit < end) {
				factor += factor;

				ps[current - ConfigSetDomainLoader.ReplaceFile(2495956)] += ps[previous] * factor;
				ps[current - ConfigSetDomainLoader.ReplaceFile(2495960)] += ps[previous + ConfigSetDomainLoader.ReplaceFile(2495964)] * factor;

				ps[current - ConfigSetDomainLoader.ReplaceFile(2495968)] += ps[previous + ConfigSetDomainLoader.ReplaceFile(2495972)] * factor;
				ps[current - ConfigSetDomainLoader.ReplaceFile(2495976)] += ps[previous + ConfigSetDomainLoader.ReplaceFile(2495980)] * factor;
			}
		}

		public float[] ps;
		/// <summary>
		/// logID compares variableLength and lastFilter with thresholds; the copy methods also use
		/// lastFilter as the shift between the two ranges.
		/// </summary>
		public int variableLength, lastFilter;
		/// <summary>
		/// logMap picks which of the two group positions the first range takes, and the second
		/// range takes the other.
		/// </summary>
		public int logMap;

		public uint rootAddress;
		public uint lineLength;

		public uint cancelEnabled;
		public uint valuesSet;

		private const float LiftAlpha = 1.5861343f;

		private const float LiftBeta = 0.052980117f;
		private const float LiftGamma = -0.8829111f;

		private const float LiftDelta = -0.44350687f;
		private const float ScaleLow = 1.2301741f;

		private const float ScaleHigh = 1.6257324f;

		public ConnectionStack() {
		}
	}
}
