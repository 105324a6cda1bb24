/*
 * Tags the designer's items in place with a table-driven state machine, then hands them to the
 * designer span by span. ReplaceVector first runs RemoveVector, which walks BatchBuildProject from
 * state 31 through the IconTree tables. Whenever a transition's action closes a run of items,
 * SortCommand stamps each item in it with a byte packing a rolling serial and a kind.
 * ReplaceVector then takes successive end offsets from ListTextFile and passes each start and end
 * pair to JoinLine.
 */
using Android.Runtime;

namespace MivaFen.Xamarin.Android
{
	internal class MemoryLayout : global::MivaFen.Xamarin.Android.FunctionDictionary
	{
		public MemoryLayout ()
		{
		}

		/// <summary>
		/// Always returns false. When EnableSymbol is zero, lineCount stays 0 and the loop never
		/// runs, so only the tagging pass happens.
		/// </summary>
		public bool ReplaceVector (global::MivaFen.Xamarin.Android.Client client, global::MivaFen.Graphics.Fonts.Otf.OtfFont font, global::MivaFen.Xamarin.Android.FunctionDesigner designer)
		{
			RemoveVector (designer);
			int totalValue, lineCount;
			int iconSnapshot;

			totalValue = designer.EnableSymbol;
			iconSnapshot = 0;
			lineCount = totalValue != 0 ? designer.ListTextFile (0) : 0;

			// Each pass joins the span from iconSnapshot up to lineCount and makes its end the
			// next start. The loop stops once a start reaches or passes totalValue.
			while (iconSnapshot < totalValue) {
				designer.JoinLine (iconSnapshot, lineCount);
				iconSnapshot = lineCount;
				lineCount = designer.ListTextFile (iconSnapshot);
			}
			return false;
		}

		/// <summary>
		/// Puts serial in the high nibble and kind in the low nibble: serial 3 with kind 5 gives
		/// 0x35. Serial then wraps from 15 back to 1, so starting from 1 it always fits in four
		/// bits and is never 0.
		/// </summary>
		int SortCommand (global::MivaFen.Xamarin.Android.ToolboxScope[] items, int start, int end, int serial, int kind)
		{
			for (int index = start; index < end; index++) {
				items [index].FreeDomain = (byte)(serial << 4 | kind);
			}

			serial++;

			if (serial == 16)
				serial = 1;

			return serial;
		}

		void RemoveVector (global::MivaFen.Xamarin.Android.FunctionDesigner designer)
		{
			int i, n, j, k, m, back, current;
			global::MivaFen.Xamarin.Android.ToolboxScope[] trainStart = designer.BatchBuildProject;
			// k marks where the current run starts and back where it ends. m holds the kind that a
			// later action 6 applies.
			current = 31;
			k = 0;
			m = 0;
			back = 0;
			i = 0;
			n = j = designer.EnableSymbol;
			int pathId = 1;
			short[] keys = global::MivaFen.Xamarin.Android.IconTree.firstFilter;
			short[] leafDict = global::MivaFen.Xamarin.Android.IconTree.activeData;
			bool atEnd = i == n;

			while (true) {
				int transition;

				if (!atEnd) {
					short tag;

					tag = global::MivaFen.Xamarin.Android.IconTree.uriHeader [current];

					if (tag == 10)
						k = i;

					int num0 = current << 1;
					int num1 = global::MivaFen.Xamarin.Android.IconTree.nextWrapper [current];
					int num2 = global::MivaFen.Xamarin.Android.IconTree.reasonEnabled [current];
					int num4;

					// An item whose RemoveFunction lies in the state's key pair picks a column by
					// its offset from the low key. Any other item takes the state's default column
					// num2.
					if (num2 > 0 && keys [num0] <= trainStart [i].RemoveFunction && trainStart [i].RemoveFunction <= keys [num0 + 1]) {
						num4 = trainStart [i].RemoveFunction - keys [num0];
					} else {
						num4 = num2;
					}

					transition = leafDict [num1 + num4];
				} else {
					// Past the last item, a state gets one final transition only if its end entry
					// is positive; otherwise tagging stops.
					if (i != j || global::MivaFen.Xamarin.Android.IconTree.wrapperInitialized [current] <= 0)
						return;

					transition = global::MivaFen.Xamarin.Android.IconTree.wrapperInitialized [current] - 1;
				}

				current = global::MivaFen.Xamarin.Android.IconTree.nextLock [transition];

				switch (global::MivaFen.Xamarin.Android.IconTree.categoryInitialized [transition]) {
				case 2:
					back = i + 1;
					break;
				case 11:
					back = i + 1;
					pathId = SortCommand (trainStart, k, back, pathId, 5);
					break;
				case 13:
					back = i;
					// Stepping back cancels the i++ at the bottom, so the same item is read again
					// in the new state.
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 0);
					break;
				case 14:
					back = i;
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 1);
					break;
				case 17:
					back = i;
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 2);
					break;
				case 19:
					back = i;
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 3);
					break;
				case 15:
					back = i;
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 4);
					designer.dataCount |= 0x40;
					break;
				case 16:
					back = i;
					i--;
					pathId = SortCommand (trainStart, k, back, pathId, 5);
					break;
				case 1:
					// Tags the run up to the saved back position and resumes scanning right after
					// it.
					i = back - 1;
					pathId = SortCommand (trainStart, k, back, pathId, 0);
					break;
				case 3:
					i = back - 1;
					pathId = SortCommand (trainStart, k, back, pathId, 1);
					break;
				case 7:
					i = back - 1;
					pathId = SortCommand (trainStart, k, back, pathId, 2);
					break;
				case 8:
					i = back - 1;
					pathId = SortCommand (trainStart, k, back, pathId, 3);
					break;
				case 4:
					i = back - 1;
					pathId = SortCommand (trainStart, k, back, pathId, 4);
					designer.dataCount |= 0x40;
					break;
				case 6:
					// Applies the kind recorded earlier by action 18, 5 or 12. Any other value of
					// m tags nothing.
					switch (m) {
					case 1:
						i = back - 1;
						pathId = SortCommand (trainStart, k, back, pathId, 0);
						break;
					case 5:
						i = back - 1;
						pathId = SortCommand (trainStart, k, back, pathId, 4);
						designer.dataCount |= 0x40;
						break;
					case 6:
						i = back - 1;
						pathId = SortCommand (trainStart, k, back, pathId, 5);
						break;
					}
					break;
				case 18:
					back = i + 1;
					m = 1;
					break;
				case 5:
					back = i + 1;
					m = 5;
					break;
				case 12:
					back = i + 1;
					m = 6;
					break;
				}

				short storeTag;

				storeTag = global::MivaFen.Xamarin.Android.IconTree.propStorePosition [current];

				// Tag 9 resets the start of the next run to the first item.
				if (storeTag == 9)
					k = 0;

				i++;
				atEnd = i == n;
			}
		}
	}
}
