using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
	class MenuItemAttribute
	{
		NetworkDictionary resourceReference;
		DatabaseQueue testSettings;

		internal uint[] messageCollection;
		internal bool[] activeManager;
		internal uint[] addressAvailable;
		internal uint[] lockMap;

		/// <summary>
		/// One pending entry per page reference. Compare orders entries by page and then by
		/// position, so after sorting, repeats of a page sit next to each other in the order they
		/// were added.
		/// </summary>
		class BitmapEventArgs : IComparer<BitmapEventArgs>
		{
			internal TeltanexSite page;
			internal uint position;
			internal uint line;
			internal TeltanexInvoker type;
			internal uint stroke;
			internal uint[] context = new uint[PaneManagerContextEditor.SaveLine(2978018)];

			public int Compare(BitmapEventArgs x, BitmapEventArgs y)
			{
				if (x.page != y.page)
				{
					return x.page < y.page ? PaneManagerContextEditor.SaveLine(2978014) : PaneManagerContextEditor.SaveLine(2978010);
				}
				if (x.position < y.position)
				{
					return PaneManagerContextEditor.SaveLine(2978006);
				}
				if (x.position > y.position)
				{
					return PaneManagerContextEditor.SaveLine(2978002);
				}
				return PaneManagerContextEditor.SaveLine(2977998);
			}
		}

		List<BitmapEventArgs> info = new
			List<BitmapEventArgs>();

		class DiskEditor
		{
			internal uint line;
			internal BuilderEventArgs args;
		}
		List<DiskEditor>[] toolbar;

		uint[] nextPartition;

		bool command;

		/// <summary>
		/// Opens one context per entry of StubLayout.childVariable, filling the four parallel
		/// arrays at the same index. messageCollection, activeManager, addressAvailable and lockMap
		/// must stay aligned by that index, since later passes read them back together.
		/// </summary>
		internal MenuItemAttribute(
			NetworkDictionary resourceReference, DatabaseQueue testSettings)
		{
			this.resourceReference = resourceReference;
			this.testSettings = testSettings;

			nextPartition = new uint[PaneManagerContextEditor.SaveLine(1467934)];

			toolbar = new List<DiskEditor>[PaneManagerContextEditor.SaveLine(1467938)];
			toolbar[PaneManagerContextEditor.SaveLine(1467942)] = new List<DiskEditor>();
			toolbar[PaneManagerContextEditor.SaveLine(1467946)] = new List<DiskEditor>();

			messageCollection = new uint[PaneManagerContextEditor.SaveLine(1467950)];
			activeManager = new bool[PaneManagerContextEditor.SaveLine(1467954)];
			addressAvailable = new uint[PaneManagerContextEditor.SaveLine(1467958)];
			lockMap = new uint[PaneManagerContextEditor.SaveLine(1467962)];

			uint size1 = (uint)PaneManagerContextEditor.SaveLine(1467966),
				size2 = (uint)PaneManagerContextEditor.SaveLine(1467970);
			uint[] name = new uint[PaneManagerContextEditor.SaveLine(1467974)];
			uint[] size = new uint[PaneManagerContextEditor.SaveLine(1467978)];
			// Fills name and size before the loop because every context lookup below reuses the
			// same two buffers and their lengths.
			StubLayout.ExitAssistant(testSettings.AttachDrive,
				testSettings.lastPropStore, name,
				ref size1, size, ref size2);

			for (uint cell =
				(uint)PaneManagerContextEditor.SaveLine(1467982);
				cell < (uint)PaneManagerContextEditor.SaveLine(1467990); cell += (uint)PaneManagerContextEditor.SaveLine(1467986))
			{
				uint volume = StubLayout.childVariable[cell];

				activeManager[cell] = LineHelper.ReplaceComponent(
					resourceReference, volume, name, size1,
					out addressAvailable[cell], out messageCollection[cell]);
				// Needs the address that ReplaceComponent has just written for this index, so the
				// two calls must stay in this order.
				LineHelper.AttachDrive(
					resourceReference, volume, addressAvailable[cell], size, size2,
					out lockMap[cell]);
			}
		}

		internal bool ExitAssistant
		{
			get { return command; }
			set { command = value; }
		}

		/// <summary>
		/// Queues args for the given slot and tags it with that slot's current counter. The counter
		/// then advances, so entries queued later carry higher line values and toolbar stays
		/// ordered by line.
		/// </summary>
		void EditSymbol(uint bitmap, BuilderEventArgs args)
		{
			DiskEditor test = new DiskEditor();
			toolbar[bitmap].Add(test);

			test.line = nextPartition[bitmap];
			test.args = args;
			nextPartition[bitmap] += (uint)PaneManagerContextEditor.SaveLine(1467366);
		}

		/// <summary>
		/// Adds one range record per id returned by DisposeMethod, skipping ids that compare below
		/// the count from RemoveProcess. Every record added here shares the same flags and the same
		/// note value.
		/// </summary>
		void AttachNetwork(
			DriveResolver emulator, uint volume, uint name, uint selectHandler,
			int note, bool designRepository, bool dirAssistant, bool templateChapter,
			bool actionDescriptor, TeltanexSite lastPropStore)
		{
			uint timeStore =
				LineHelper.RemoveProcess(resourceReference,
					StubLayout.childVariable[volume]);
			ushort[] navigator = LineHelper.DisposeMethod(resourceReference,
				StubLayout.childVariable[volume], name, selectHandler);

			for (int cell =
				PaneManagerContextEditor.SaveLine(1467374);
				cell < navigator.Length; cell += PaneManagerContextEditor.SaveLine(1467382))
			{
				if ((navigator[cell] < timeStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467378))
				{
					continue;
				}

				DriveResolver.EmulatorLayout ranges =
					new DriveResolver.EmulatorLayout();

				emulator.messageCollection[volume].Add(ranges);

				ranges.messageCollection = note;
				ranges.lineAvailable = navigator[cell];
				ranges.managerInitialized = designRepository;
				ranges.activeMessage = dirAssistant;
				ranges.lastPropStore = templateChapter;
				ranges.childVariable = actionDescriptor;
				ranges.activeManager = lastPropStore;
			}
		}

		/// <summary>
		/// Stops at the first context that reports a match for end, so later contexts are not
		/// queried once one succeeds.
		/// </summary>
		internal bool ReduceDialog(uint end)
		{
			for (uint cell =
				(uint)PaneManagerContextEditor.SaveLine(1467386);
				cell < (uint)PaneManagerContextEditor.SaveLine(1467398); cell += (uint)PaneManagerContextEditor.SaveLine(1467394))
			{
				uint match;
				if (LineHelper.ToggleDatabase(
					resourceReference,
					StubLayout.childVariable[cell],
					addressAvailable[cell], lockMap[cell], end, out match))
				{
					return PaneManagerContextEditor.SaveLine(1467390) != 0;
				}
			}
			return PaneManagerContextEditor.SaveLine(1467402) != 0;
		}

		/// <summary>
		/// Records a page entry together with both counters as they stand at this moment. A later
		/// flush uses those counters to place the entry among the queued items. Position is the
		/// list count after adding, so entries stay distinct and keep their insertion order when
		/// sorted.
		/// </summary>
		internal void JoinEmulator(uint end,
			TeltanexInvoker drive = TeltanexInvoker.lineAvailable, uint handle = 1)
		{
			if ((int)end == PaneManagerContextEditor.SaveLine(1467406))
			{
				return;
			}
			BitmapEventArgs args = new BitmapEventArgs();
			info.Add(args);

			args.page = (TeltanexSite)end;
			args.position = (uint)info.Count;

			args.line = handle;
			args.type = drive;
			// stroke takes handle only when the tested bits of drive match. Otherwise it takes a
			// fixed value.
			args.stroke = (uint)(
				((int)drive & PaneManagerContextEditor.SaveLine(1467410)) == PaneManagerContextEditor.SaveLine(1467414)
				? (int)handle : PaneManagerContextEditor.SaveLine(1467418));

			args.context[PaneManagerContextEditor.SaveLine(1467422)] = nextPartition[PaneManagerContextEditor.SaveLine(1467426)];
			args.context[PaneManagerContextEditor.SaveLine(1467430)] = nextPartition[PaneManagerContextEditor.SaveLine(1467434)];
		}

		/// <summary>
		/// Same as JoinEmulator, but with extra type bits ORed into drive.
		/// </summary>
		internal void CopyLine(
			uint end, TeltanexInvoker drive = TeltanexInvoker.lineAvailable, uint handle = 1)
		{
			JoinEmulator(end, (TeltanexInvoker)(PaneManagerContextEditor.SaveLine(1467438) | (int)drive), handle);
		}

		internal void ReplaceTextFile(uint end)
		{
			JoinEmulator(end, (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1467442), (uint)PaneManagerContextEditor.SaveLine(1467446));
		}

		internal void HidePartition(BuilderEventArgs args)
		{
			EditSymbol((uint)PaneManagerContextEditor.SaveLine(1467450), args);
		}

		internal void DetachStore(BuilderEventArgs args)
		{
			EditSymbol((uint)PaneManagerContextEditor.SaveLine(1467454), args);
		}

		/// <summary>
		/// Flushes all pending entries into emulator. It sorts and merges entries, assigns each
		/// page a bit field inside an int mask, then replays the queued items per context. It
		/// clears info and adds a closing item to each slot, so every call starts a new batch.
		/// </summary>
		internal void PublishReference(
			DriveResolver emulator, BuilderSite site)
		{
			int number = PaneManagerContextEditor.SaveLine(1467458);

			// stub is a single bit whose shift is masked into the range 0 to 31, so the shift
			// never overflows an int.
			int stub = PaneManagerContextEditor.SaveLine(1467462)
				<< (number & PaneManagerContextEditor.SaveLine(1467466));

			emulator.ExitAssistant = stub;

			uint[]
				note = new uint[PaneManagerContextEditor.SaveLine(1467470)],
				stopTextRange = new uint[PaneManagerContextEditor.SaveLine(1467474)],
				data = new uint[PaneManagerContextEditor.SaveLine(1467478)];

			for (uint page = (uint)PaneManagerContextEditor.SaveLine(1467482); page <
			(uint)PaneManagerContextEditor.SaveLine(1467490);
			page += (uint)PaneManagerContextEditor.SaveLine(1467486))
			{
				emulator.activeMessage[page] = messageCollection[page];
				emulator.lastPropStore[page] = activeManager[page];

				LineHelper.EditSymbol(
					resourceReference,
					StubLayout.childVariable[page],
					addressAvailable[page], lockMap[page], out note[page],
					out stopTextRange[page]);
			}

			if (info.Count > PaneManagerContextEditor.SaveLine(1467494))
			{
				// Any element can act as the comparer, since Compare reads only its two arguments.
				info.Sort(info[PaneManagerContextEditor.SaveLine(1467498)]);

				int cell = PaneManagerContextEditor.SaveLine(1467502);

				// Compacts the list in place. cell points at the last kept entry, and each later
				// entry for the same page is folded into it instead of being kept.
				for (int anchor =
					PaneManagerContextEditor.SaveLine(1467506);
					anchor < info.Count;
					anchor += PaneManagerContextEditor.SaveLine(1467570))
				{
					if ((info[anchor].page == info[cell].page ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467510))
					{
						info[cell += PaneManagerContextEditor.SaveLine(1467514)] = info[anchor];
						continue;
					}

					// When the incoming entry carries the tested bit, its line and stroke replace
					// the kept ones. Otherwise the larger line wins and the kept entry's flag bit
					// is toggled off.
					if ((uint)((int)info[anchor].type & PaneManagerContextEditor.SaveLine(1467518)) > (uint)PaneManagerContextEditor.SaveLine(1467522))
					{
						BitmapEventArgs cache = info[cell];

						cache.type = (TeltanexInvoker)((int)cache.type | PaneManagerContextEditor.SaveLine(1467526));

						info[cell].line = info[anchor].line;
						info[cell].stroke = info[anchor].stroke;
					}
					else
					{
						if ((uint)((int)info[cell].type & PaneManagerContextEditor.SaveLine(1467530)) > (uint)PaneManagerContextEditor.SaveLine(1467534))
						{
							BitmapEventArgs type = info[cell];

							type.type = (TeltanexInvoker)((int)type.type ^ PaneManagerContextEditor.SaveLine(1467538));
						}

						info[cell].line = Math.Max(
							info[cell].line, info[anchor].line);
					}

					BitmapEventArgs length = info[cell];

					length.type = (TeltanexInvoker)((int)length.type |
						(int)info[anchor].type
						& PaneManagerContextEditor.SaveLine(1467542));

					// On a merge, each context keeps the smaller of the two recorded counters, so
					// a merged entry belongs to the earliest point any of its copies was recorded.
					info[cell].context[PaneManagerContextEditor.SaveLine(1467546)]
						= Math.Min(
						info[cell].context[PaneManagerContextEditor.SaveLine(1467550)],
						info[anchor].context[PaneManagerContextEditor.SaveLine(1467554)]);

					info[cell].context[PaneManagerContextEditor.SaveLine(1467558)]
						= Math.Min(
						info[cell].context[PaneManagerContextEditor.SaveLine(1467562)],
						info[anchor].context[PaneManagerContextEditor.SaveLine(1467566)]);
				}

				// Removes everything after the last kept entry. With a single entry, nothing is
				// removed.
				info.RemoveRange(cell + PaneManagerContextEditor.SaveLine(1467574), info.Count - cell - PaneManagerContextEditor.SaveLine(1467578));
			}

			Dictionary<int, int>[]
				access = new Dictionary<int, int>[PaneManagerContextEditor.SaveLine(1467582)];
			access[PaneManagerContextEditor.SaveLine(1467586)] = new Dictionary<int, int>();
			access[PaneManagerContextEditor.SaveLine(1467590)] = new Dictionary<int, int>();

			for (uint page =
				(uint)PaneManagerContextEditor.SaveLine(1467594); page < (uint)PaneManagerContextEditor.SaveLine(1467602);
				page += (uint)PaneManagerContextEditor.SaveLine(1467598))
			{
				LineHelper.AttachNetwork(resourceReference,
					StubLayout.childVariable[page],
					addressAvailable[page], lockMap[page], access[page]);
			}

			// max is the next free bit in the mask. Each entry that gets a field moves it up by
			// shift, so fields are packed one after another and never overlap.
			int
				max = PackageTable.OrderPartition(
					PaneManagerContextEditor.SaveLine(1467606), PaneManagerContextEditor.SaveLine(1467610)) + PaneManagerContextEditor.SaveLine(1467614),
				i = PaneManagerContextEditor.SaveLine(1467618);

			while (i < info.Count)
			{
				BitmapEventArgs current = info[i];

				// shift is the field width. Entries without the tested type bit, or with the
				// tested line value, get a fixed width. Otherwise the width comes from
				// NavigateXmlFile of line, capped by the Min.
				int shift
					= ((((int)current.type & PaneManagerContextEditor.SaveLine(1467622)) == 0
					? PaneManagerContextEditor.SaveLine(1467630)
					: (int)current.line == PaneManagerContextEditor.SaveLine(1467626) ? 1 : 0) != 0) ?
					PaneManagerContextEditor.SaveLine(1467634) :
					Math.Min(PaneManagerContextEditor.SaveLine(1467638),
					PackageTable.NavigateXmlFile(current.line,
					PaneManagerContextEditor.SaveLine(1467642)));

				// An entry is skipped when its line is 0, or when its field would pass the bound
				// number.
				if ((current.line == 0
					? PaneManagerContextEditor.SaveLine(1467650)
					: (max + shift < number ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467646) ? 1 : 0) == 0)
				{
					bool found = PaneManagerContextEditor.SaveLine(1467654) != 0;
					uint[] address = new uint[PaneManagerContextEditor.SaveLine(1467658)];

					for (int cell =
						PaneManagerContextEditor.SaveLine(1467662);
						cell < PaneManagerContextEditor.SaveLine(1467678);
						cell += PaneManagerContextEditor.SaveLine(1467674))
					{
						// data remembers this entry's counter for the context whose stop value
						// equals the page, so that context's range can later be inserted at that
						// point.
						if ((uint)current.page == stopTextRange[cell])
						{
							data[cell] = current.context[cell];
						}

						if (access[cell].ContainsKey((int)current.page))
						{
							address[cell] = (uint)access[cell][(int)current.page];

							found = PaneManagerContextEditor.SaveLine(1467666) != 0;
						}
						else
						{
							address[cell] = (uint)PaneManagerContextEditor.SaveLine(1467670);
						}
					}

					if ((found
						? PaneManagerContextEditor.SaveLine(1467690)
						: (uint)((int)current.type & PaneManagerContextEditor.SaveLine(1467682))
						> (uint)PaneManagerContextEditor.SaveLine(1467686) ? 1 : 0) != 0)
					{
						for (int cell = PaneManagerContextEditor.SaveLine(1467694);
							cell < PaneManagerContextEditor.SaveLine(1467702);
							cell += PaneManagerContextEditor.SaveLine(1467698))
						{
							// Looks up the missing addresses only when no context had the page
							// already mapped, or when the type bit asks for it.
							found |= LineHelper.EditConfig(resourceReference,
								StubLayout.childVariable[cell],
								(uint)current.page, out address[cell]);
						}
					}

					if ((found
						? PaneManagerContextEditor.SaveLine(1467714)
						: ((int)current.type & PaneManagerContextEditor.SaveLine(1467706))
						== PaneManagerContextEditor.SaveLine(1467710) ? 1 : 0) == 0)
					{
						DriveResolver.VectorProvider arguments =
							new DriveResolver.VectorProvider();

						emulator.childVariable.Add(arguments);

						arguments.lineAvailable = current.page;

						arguments.managerInitialized[PaneManagerContextEditor.SaveLine(1467718)] = address[PaneManagerContextEditor.SaveLine(1467722)];
						arguments.managerInitialized[PaneManagerContextEditor.SaveLine(1467726)] = address[PaneManagerContextEditor.SaveLine(1467730)];

						arguments.activeMessage[PaneManagerContextEditor.SaveLine(1467734)]
							= current.context[PaneManagerContextEditor.SaveLine(1467738)];
						arguments.activeMessage[PaneManagerContextEditor.SaveLine(1467742)]
							= current.context[PaneManagerContextEditor.SaveLine(1467746)];

						arguments.addressAvailable = ((int)current.type & PaneManagerContextEditor.SaveLine(1467750))
							== PaneManagerContextEditor.SaveLine(1467754);
						arguments.lockMap = ((int)current.type & PaneManagerContextEditor.SaveLine(1467758))
							== PaneManagerContextEditor.SaveLine(1467762);
						arguments.rootUri
							= (uint)((int)current.type & PaneManagerContextEditor.SaveLine(1467766))
							> (uint)PaneManagerContextEditor.SaveLine(1467770);
						arguments.currentName
							= (uint)((int)current.type & PaneManagerContextEditor.SaveLine(1467774))
							> (uint)PaneManagerContextEditor.SaveLine(1467778);

						if ((((int)current.type & PaneManagerContextEditor.SaveLine(1467782)) == 0
							? PaneManagerContextEditor.SaveLine(1467790)
							: (int)current.line == PaneManagerContextEditor.SaveLine(1467786) ? 1 : 0) != 0)
						{
							arguments.lastPropStore = number;
							arguments.childVariable = stub;
						}
						else
						{
							arguments.lastPropStore = max;
							// Mask covering bits max through max+shift-1. For example, max 3 and
							// shift 2 give (1<<5)-(1<<3) = 24, which is binary 11000.
							arguments.childVariable
								= (PaneManagerContextEditor.SaveLine(1467794)
								<< (max + shift & PaneManagerContextEditor.SaveLine(1467798)))
								- (PaneManagerContextEditor.SaveLine(1467802)
								<< (max & PaneManagerContextEditor.SaveLine(1467806)));

							max += shift;
							// Puts the stroke value into its field in the shared mask, clipped so
							// it cannot spill into neighbouring fields.
							emulator.ExitAssistant |=
								(int)(
								(current.stroke << (arguments.lastPropStore
								& PaneManagerContextEditor.SaveLine(1467810)))
								& arguments.childVariable);
						}
						arguments.messageCollection
							= PaneManagerContextEditor.SaveLine(1467814)
							<< (arguments.lastPropStore
							& PaneManagerContextEditor.SaveLine(1467818))
							& arguments.childVariable;

						arguments.activeManager = (found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467822);
					}
				}

				i += PaneManagerContextEditor.SaveLine(1467826);
			}

			info.Clear();

			// Adds a null closing item to each slot, so the replay below sees a final position
			// after all real items.
			HidePartition(null);
			DetachStore(null);

			for (uint page =
				(uint)PaneManagerContextEditor.SaveLine(1467830); page < (uint)PaneManagerContextEditor.SaveLine(1467930);
				page += (uint)PaneManagerContextEditor.SaveLine(1467926))
			{
				int head = PaneManagerContextEditor.SaveLine(1467834), next = PaneManagerContextEditor.SaveLine(1467838);

				int span = PaneManagerContextEditor.SaveLine(1467842);

				// Walks each counter value in order. At every step it emits the ranges due there,
				// merges ranges that share the same id, and attaches the queued item for that
				// step.
				while (span < nextPartition[page])
				{
					if (((int)note[page] == PaneManagerContextEditor.SaveLine(1467846)
						? PaneManagerContextEditor.SaveLine(1467850)
						: data[page] == span ? 1 : 0) != 0)
					{
						AttachNetwork(emulator, page, note[page],
							site.lineAvailable[page],
							stub,
							PaneManagerContextEditor.SaveLine(1467854) != 0,
							PaneManagerContextEditor.SaveLine(1467858) != 0,
							PaneManagerContextEditor.SaveLine(1467862) != 0,
							PaneManagerContextEditor.SaveLine(1467866) != 0,
							(TeltanexSite)PaneManagerContextEditor.SaveLine(1467870));
					}

					for (int anchor =
						PaneManagerContextEditor.SaveLine(1467874);
						anchor < emulator.childVariable.Count; anchor += PaneManagerContextEditor.SaveLine(1467878))
					{
						if ((uint)emulator.childVariable[anchor].activeMessage[page]
							== span)
						{
							AttachNetwork(emulator, page,
							emulator.childVariable[anchor].managerInitialized[page],
							site.lineAvailable[page],
							emulator.childVariable[anchor].childVariable,
							emulator.childVariable[anchor].addressAvailable,
							emulator.childVariable[anchor].lockMap,
							emulator.childVariable[anchor].rootUri,
							emulator.childVariable[anchor].currentName,
							emulator.childVariable[anchor].lineAvailable);
						}
					}

					if (next + PaneManagerContextEditor.SaveLine(1467882)
						<
						emulator.messageCollection[page].Count)
					{
						// Sorts and merges only the ranges added since the previous step. Earlier
						// ranges are already final, because next marks where they end.
						emulator.messageCollection[page].Sort(next,
							emulator.messageCollection[page].Count - next,
							emulator.messageCollection[page][PaneManagerContextEditor.SaveLine(1467886)]);

						int index = next;

						for (int anchor =
							index
							+ PaneManagerContextEditor.SaveLine(1467890);
							anchor < emulator.messageCollection[page].Count;
							anchor += PaneManagerContextEditor.SaveLine(1467902))
						{
							if ((emulator.messageCollection[page][anchor].lineAvailable
								==
								emulator.messageCollection[page][index].lineAvailable ? 1 : 0)
								== PaneManagerContextEditor.SaveLine(1467894))
							{
								emulator.messageCollection[page][index += PaneManagerContextEditor.SaveLine(1467898)]
									= emulator.messageCollection[page][anchor];
							}
							else
							{
								// Merged duplicates OR their mask bits together and AND their two
								// flags, so a flag stays set only if every copy had it set.
								emulator.messageCollection[page][index].messageCollection
									|= emulator.messageCollection[page][anchor].messageCollection;
								emulator.messageCollection[page][index].managerInitialized
									&= emulator.messageCollection[page][anchor].managerInitialized;
								emulator.messageCollection[page][index].activeMessage
									&= emulator.messageCollection[page][anchor].activeMessage;
							}
						}
						emulator.messageCollection[page].RemoveRange(
							index + PaneManagerContextEditor.SaveLine(1467906),
							emulator.messageCollection[page].Count - index - PaneManagerContextEditor.SaveLine(1467910));
					}
					next = emulator.messageCollection[page].Count;

					if ((head >= toolbar[page].Count
						? PaneManagerContextEditor.SaveLine(1467914)
						: toolbar[page][head].line == span ? 1 : 0) != 0)
					{
						DriveResolver.GroupResolver crossproduct =
							new DriveResolver.GroupResolver();

						emulator.DisposeMethod[page].Add(crossproduct);

						// The item records how many ranges came before it, which ties it to its
						// position in the range list.
						crossproduct.lineAvailable = (uint)next;
						crossproduct.managerInitialized
							= toolbar[page][head].args;

						head += PaneManagerContextEditor.SaveLine(1467918);
					}
					span += PaneManagerContextEditor.SaveLine(1467922);
				}
			}
		} // Fin
	} // Class
} // Namespace
