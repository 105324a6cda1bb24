/*
 * Runs a chain of passes over a CommandLayout whose RemoveEmulator array holds BitmapOptions
 * entries; each entry carries a class (UncheckEmulator) and a numeric value (QuoteReference), and
 * the passes reclassify entries, assign values, group them and finally reverse value ranges.
 * Publish calls the passes in a fixed order and stops at the first one whose result meets its
 * early-exit test. The passes share their state through the CommandLayout, and each pass sets the
 * layout's GenerateForm and BuildFile as it works. PrintNetwork splits the entries into a linked
 * list of MethodToken runs, CopyConfig groups those runs into a list of ProcessHelper objects and
 * flattens each group's entries, and ReduceAspect then feeds the groups to FunctionInvoker passes
 * built once by the static constructor. Boundary classes for each group come from EditStub and
 * ListConfig, so these steps come before the ReduceAspect passes.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal partial class PartitionConverter
	{
		/// <summary>
		/// Table of FunctionInvoker passes, indexed in ReduceAspect by an OutlineContext cast to
		/// int. The static constructor writes it once and later code reads it. Method parameters in
		/// this class reuse the name firstContainer, so ReduceAspect must qualify the field with
		/// the class name to reach it.
		/// </summary>
		static FunctionInvoker[] firstContainer;

		/// <summary>
		/// Runs once, before the first use of the class, so the table exists before any
		/// ReduceAspect call. Each assigned slot pairs one of the TextFileCollection passes below
		/// with three values from ImageOptionsAspectDesigner.BuildDomain. Slots that the array size
		/// allows but no line assigns stay null, so each OutlineContext handed to ReduceAspect has
		/// to name one of the eleven assigned slots.
		/// </summary>
		static PartitionConverter()
		{
			FunctionInvoker[] invokers = new FunctionInvoker[PaneScopeAspectDesigner.HideSolution(1609991)];
			invokers[PaneScopeAspectDesigner.HideSolution(1609995)] = new FunctionInvoker(NavigateDevice, ImageOptionsAspectDesigner.BuildDomain(102812), ImageOptionsAspectDesigner.BuildDomain(102855), ImageOptionsAspectDesigner.BuildDomain(102860));
			invokers[PaneScopeAspectDesigner.HideSolution(1609999)] = new FunctionInvoker(SearchConnection, ImageOptionsAspectDesigner.BuildDomain(102911), ImageOptionsAspectDesigner.BuildDomain(102956), ImageOptionsAspectDesigner.BuildDomain(102961));
			invokers[PaneScopeAspectDesigner.HideSolution(1610003)] = new FunctionInvoker(FreeCommand, ImageOptionsAspectDesigner.BuildDomain(103014), ImageOptionsAspectDesigner.BuildDomain(103033), ImageOptionsAspectDesigner.BuildDomain(103038));
			invokers[PaneScopeAspectDesigner.HideSolution(1610007)] = new FunctionInvoker(AllocatePane, ImageOptionsAspectDesigner.BuildDomain(103063), ImageOptionsAspectDesigner.BuildDomain(103098), ImageOptionsAspectDesigner.BuildDomain(103103));
			invokers[PaneScopeAspectDesigner.HideSolution(1610011)] = new FunctionInvoker(SortActivator, ImageOptionsAspectDesigner.BuildDomain(103144), ImageOptionsAspectDesigner.BuildDomain(103181), ImageOptionsAspectDesigner.BuildDomain(103186));
			invokers[PaneScopeAspectDesigner.HideSolution(1610015)] = new FunctionInvoker(ChangeNetwork, ImageOptionsAspectDesigner.BuildDomain(103229), ImageOptionsAspectDesigner.BuildDomain(103256), ImageOptionsAspectDesigner.BuildDomain(103261));
			invokers[PaneScopeAspectDesigner.HideSolution(1610019)] = new FunctionInvoker(DisconnectXmlFile, ImageOptionsAspectDesigner.BuildDomain(103302), ImageOptionsAspectDesigner.BuildDomain(103321), ImageOptionsAspectDesigner.BuildDomain(103326));
			invokers[PaneScopeAspectDesigner.HideSolution(1610023)] = new FunctionInvoker(DeployProject, ImageOptionsAspectDesigner.BuildDomain(103351), ImageOptionsAspectDesigner.BuildDomain(103394), ImageOptionsAspectDesigner.BuildDomain(103399));
			invokers[PaneScopeAspectDesigner.HideSolution(1610027)] = new FunctionInvoker(InsertBookmark, ImageOptionsAspectDesigner.BuildDomain(103450), ImageOptionsAspectDesigner.BuildDomain(103499), ImageOptionsAspectDesigner.BuildDomain(103504));
			invokers[PaneScopeAspectDesigner.HideSolution(1610031)] = new FunctionInvoker(BuildFile, ImageOptionsAspectDesigner.BuildDomain(103563), ImageOptionsAspectDesigner.BuildDomain(103608), ImageOptionsAspectDesigner.BuildDomain(103613));
			invokers[PaneScopeAspectDesigner.HideSolution(1610035)] = new FunctionInvoker(GenerateForm, ImageOptionsAspectDesigner.BuildDomain(103668), ImageOptionsAspectDesigner.BuildDomain(103679), ImageOptionsAspectDesigner.BuildDomain(103684));
			// The array is filled completely in a local before it is stored in the static field,
			// so the field never holds a partly filled table.
			firstContainer = invokers;
		}

		internal static bool BuildDomain(int[] firstContainer)
		{
			// Scans the int array from a start index with a fixed step.
			// SelectionList.QuoteReference turns each element into a byte, and the first element
			// that qualifies decides the result.
			for (int index = PaneScopeAspectDesigner.HideSolution(1606907); index < firstContainer.Length; index += PaneScopeAspectDesigner.HideSolution(1606935))
			{
				byte value = SelectionList.QuoteReference(firstContainer[index]);

				// Masking the byte keeps only the bits that form the ImageContext class; the other
				// bits of the byte play no part in the test.
				ImageContext activeAddress = (ImageContext)(value & PaneScopeAspectDesigner.HideSolution(1606911));
				// If the class equals either of the first two values, the fixed HideSolution
				// outcome decides; otherwise the element qualifies only when its class equals the
				// third value. Because the method returns inside the loop, later elements are not
				// inspected once one qualifies.
				if (((int)activeAddress == PaneScopeAspectDesigner.HideSolution(1606915) || (int)activeAddress == PaneScopeAspectDesigner.HideSolution(1606919)) ? PaneScopeAspectDesigner.HideSolution(1606927) != 0 : (int)activeAddress == PaneScopeAspectDesigner.HideSolution(1606923))
				{
					return PaneScopeAspectDesigner.HideSolution(1606931) != 0;
				}
			}

			// Reached when no element qualified, which includes the case of an empty array.
			return PaneScopeAspectDesigner.HideSolution(1606939) != 0;
		}

		/// <summary>
		/// Groups the included entries into PathEditor segments. Each segment records where its
		/// first entry's CleanEditor value sits in a packed scratch array, how many consecutive
		/// included entries share its QuoteReference, and an orientation picked from that value's
		/// remainder. The segments then receive copies of their packed slices and are returned in
		/// entry order, or in reverse order when the DialogManager argument matches.
		/// </summary>
		internal static System.Collections.Generic.List<PathEditor> HideSolution(CommandLayout firstContainer, DialogManager activeAddress)
		{
			// Scratch array sized for the case where every entry is included; only the first
			// setAddress slots are filled.
			int[] header = new int[firstContainer.RemoveEmulator.Length];
			PathEditor subPath = null;
			List<PathEditor> segments = new List<PathEditor>();
			// setAddress is the next free slot in header. currentNode holds the QuoteReference of
			// the segment being built and starts from a value that the first included entry is
			// compared with.
			int setAddress = PaneScopeAspectDesigner.HideSolution(1606943), currentNode = PaneScopeAspectDesigner.HideSolution(1606947);

			for (int index = PaneScopeAspectDesigner.HideSolution(1606951); index < firstContainer.RemoveEmulator.Length; index += PaneScopeAspectDesigner.HideSolution(1606991))
			{
				// The equality test is turned into 0 or 1 and compared with a second value, so
				// that second value decides whether entries matching the QuoteReference are kept
				// or skipped.
				if ((firstContainer.RemoveEmulator[index].QuoteReference == PaneScopeAspectDesigner.HideSolution(1606955) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1606959))
				{
					// A QuoteReference that differs from the previous included entry's opens a new
					// segment; an unchanged value extends the current one.
					if ((currentNode == firstContainer.RemoveEmulator[index].QuoteReference ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1606963))
					{
						subPath = new PathEditor();
						segments.Add(subPath);
						// The segment remembers its starting slot in header so that the second
						// loop can copy its slice out.
						subPath.firstContainer = setAddress;
						subPath.activeAddress = PaneScopeAspectDesigner.HideSolution(1606967);
						// The orientation is chosen by the remainder of the QuoteReference, so
						// entries whose values differ only by a multiple of the divisor get the
						// same DialogManager.
						subPath.userDataDisposed = (DialogManager)(firstContainer.RemoveEmulator[index].QuoteReference % PaneScopeAspectDesigner.HideSolution(1606971) == 0 ? PaneScopeAspectDesigner.HideSolution(1606979) : PaneScopeAspectDesigner.HideSolution(1606975));
						currentNode = firstContainer.RemoveEmulator[index].QuoteReference;
					}
					else
					{
						// Extending relies on subPath having already been set by an earlier pass
						// through the branch above.
						subPath.activeAddress += PaneScopeAspectDesigner.HideSolution(1606983);
					}

					// Each included entry stores its CleanEditor value at the next packed slot, so
					// the slots of one segment are contiguous.
					header[setAddress] = firstContainer.RemoveEmulator[index].CleanEditor;
					setAddress += PaneScopeAspectDesigner.HideSolution(1606987);
				}
			}

			// Runs after all segments exist, because a segment's count is final only once the
			// first loop has moved past it.
			for (int index = PaneScopeAspectDesigner.HideSolution(1606995); index < segments.Count; index += PaneScopeAspectDesigner.HideSolution(1607011))
			{
				segments[index].currentNode = new int[segments[index].activeAddress];
				// Buffer.BlockCopy counts offsets and lengths in bytes, not in elements, so both
				// the segment's starting slot and its element count are multiplied by the
				// HideSolution factors before the copy into the new array.
				System.Buffer.BlockCopy(header, PaneScopeAspectDesigner.HideSolution(1606999) * segments[index].firstContainer, segments[index].currentNode, PaneScopeAspectDesigner.HideSolution(1607003), PaneScopeAspectDesigner.HideSolution(1607007) * segments[index].activeAddress);
			}

			// Reversing changes only the order of the segments in the list; the int array inside
			// each segment keeps its order.
			if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(1607015))
			{
				segments.Reverse();
			}

			return segments;
		}


		internal static int OrderPackage(CommandLayout firstContainer)
		{
			// Stores the limit that HideTreeNode and DeployRegistry compare their results with, so
			// it has to be set before Publish runs the passes that call them.
			firstContainer.SortActivator = PaneScopeAspectDesigner.HideSolution(1607019);

			int currentNode = Publish(firstContainer);

			return currentNode;
		}

		internal static int Publish(CommandLayout firstContainer)
		{
			// First pass. Join can fix the layout's PrintNetwork value from EnablePage or from the
			// first deciding entry, and CleanEditor then uses that value as the base on its stack.
			int currentNode = Join(firstContainer);

			// Each check below has the same shape: the pass result is compared with one value, and
			// the 0-or-1 outcome with another. When they agree, Publish stops and returns that
			// step's own HideSolution code, and the later passes do not run.
			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607023) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607027))
			{
				return PaneScopeAspectDesigner.HideSolution(1607031);
			}

			// Assigns a QuoteReference to the entries with the stack-based walk; the later passes
			// read those values.
			currentNode = CleanEditor(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607035) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607039))
			{
				return PaneScopeAspectDesigner.HideSolution(1607043);
			}

			// Overrides values for entries in a class range, and resets PrintNetwork and
			// CopyConfig on entries that hold a particular value.
			currentNode = UncheckEmulator(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607047) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607051))
			{
				return PaneScopeAspectDesigner.HideSolution(1607055);
			}

			// Builds the MethodToken run list in ClearDomain, copies each run's entries and sets
			// the boundary classes of the runs.
			currentNode = PrintNetwork(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607059) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607063))
			{
				return PaneScopeAspectDesigner.HideSolution(1607067);
			}

			// Groups the runs into ProcessHelper objects and flattens each group's entries. Every
			// ReduceAspect call below walks that group list, so this step has to come first.
			currentNode = CopyConfig(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607071) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607075))
			{
				return PaneScopeAspectDesigner.HideSolution(1607079);
			}

			// Seven ReduceAspect passes run in a fixed order, and three more follow here. Each
			// pass sees the entries as the previous pass left them.
			currentNode = SplitBookmark(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607083) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607087))
			{
				return PaneScopeAspectDesigner.HideSolution(1607091);
			}

			currentNode = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607095));

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607099) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607103))
			{
				return PaneScopeAspectDesigner.HideSolution(1607107);
			}

			currentNode = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607111));

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607115) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607119))
			{
				return PaneScopeAspectDesigner.HideSolution(1607123);
			}

			currentNode = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607127));

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607131) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607135))
			{
				return PaneScopeAspectDesigner.HideSolution(1607139);
			}

			// Runs after the last ReduceAspect pass, so it sees the classes those passes assigned.
			currentNode = QuoteReference(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607143) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607147))
			{
				return PaneScopeAspectDesigner.HideSolution(1607151);
			}

			// Resets values on entries according to their IncreaseDatabase class, including
			// trailing entries at the end of the CopyConfig range.
			currentNode = DisablePane(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607155) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607159))
			{
				return PaneScopeAspectDesigner.HideSolution(1607163);
			}

			// Last pass. It reverses the PrintNetwork values of entry stretches chosen by the
			// QuoteReference values that the earlier passes set, so it has to stay at the end.
			currentNode = OpenDeployment(firstContainer);

			if ((currentNode == PaneScopeAspectDesigner.HideSolution(1607167) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607171))
			{
				return PaneScopeAspectDesigner.HideSolution(1607175);
			}

			return PaneScopeAspectDesigner.HideSolution(1607179);
		}

		/// <summary>
		/// Applies one table pass to every ProcessHelper group. A single TextFileCollection is
		/// created up front, and its five fields are overwritten for each group, so the invoker
		/// sees the group's flattened entries, their count and the boundary classes that ListConfig
		/// stored. The return value depends on the result of the last invoker call made; with no
		/// groups it depends on the initial abort value.
		/// </summary>
		private static int ReduceAspect(CommandLayout firstContainer, OutlineContext activeAddress)
		{
			TextFileCollection currentNode = new TextFileCollection();
			// The OutlineContext value picks the invoker here, and it also picks the
			// DockingPaneInvoker code written after the loop.
			FunctionInvoker setAddress = PartitionConverter.firstContainer[(int)activeAddress];

			// Cleared before the loop so that afterwards it records whether any group reported a
			// change.
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607183);

			int abort = PaneScopeAspectDesigner.HideSolution(1607187);


			for (ProcessHelper helper = firstContainer.NavigateDevice; helper != null; helper = helper.ReplaceConnection)
			{
				// BuildFile holds the group's entries as flattened by EnablePage, and CleanEditor
				// holds their count; the passes index the entry array up to that count.
				currentNode.ReduceAspect = helper.BuildFile;
				currentNode.SplitBookmark = helper.CleanEditor;
				currentNode.Join = helper.IncreaseDatabase;
				// DeployProject and InsertBookmark were set by ListConfig from the classes
				// EditStub computed for the group's first and last run. Passes such as
				// NavigateDevice start from ToggleResource when no earlier entry decides.
				currentNode.ToggleResource = helper.DeployProject;
				currentNode.ReplaceConnection = helper.InsertBookmark;
				// One result value marks that the pass changed something; another ends the walk
				// early, so the later groups are not processed in this call.
				abort = setAddress.Publish(currentNode);

				if (abort == PaneScopeAspectDesigner.HideSolution(1607191))
				{
					firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607195);
				}
				else if (abort == PaneScopeAspectDesigner.HideSolution(1607199))
				{
					break;
				}
			}

			// Records which pass ran last as a DockingPaneInvoker code. An OutlineContext outside
			// the listed cases leaves BuildFile as it was.
			switch (activeAddress)
			{
				case OutlineContext.firstContainer:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607207);
					break;
				case OutlineContext.activeAddress:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607211);
					break;
				case OutlineContext.userDataDisposed:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607215);
					break;
				case OutlineContext.currentNode:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607219);
					break;
				case OutlineContext.addressSet:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607223);
					break;
				case OutlineContext.queryHeader:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607227);
					break;
				case OutlineContext.addressMap:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607231);
					break;
				case OutlineContext.timer:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607235);
					break;
				case OutlineContext.managerInstance:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607239);
					break;
				case OutlineContext.previousContainer:
					firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607243);
					break;
			}


			// Only the final abort value is compared, so a stop value from the early break and a
			// normal finish can map to different results.
			return abort == PaneScopeAspectDesigner.HideSolution(1607247) ? PaneScopeAspectDesigner.HideSolution(1607255) : PaneScopeAspectDesigner.HideSolution(1607251);
		}

		private static int SplitBookmark(CommandLayout firstContainer)
		{
			// Each step picks a different table slot through the OutlineContext cast. The first
			// step whose outcome meets the check ends the sequence, and its code is returned.
			int result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607259));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607263) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607267))
			{
				return PaneScopeAspectDesigner.HideSolution(1607271);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607275));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607279) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607283))
			{
				return PaneScopeAspectDesigner.HideSolution(1607287);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607291));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607295) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607299))
			{
				return PaneScopeAspectDesigner.HideSolution(1607303);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607307));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607311) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607315))
			{
				return PaneScopeAspectDesigner.HideSolution(1607319);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607323));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607327) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607331))
			{
				return PaneScopeAspectDesigner.HideSolution(1607335);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607339));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607343) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607347))
			{
				return PaneScopeAspectDesigner.HideSolution(1607351);
			}


			result = ReduceAspect(firstContainer, (OutlineContext)PaneScopeAspectDesigner.HideSolution(1607355));
			if ((result == PaneScopeAspectDesigner.HideSolution(1607359) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607363))
			{
				return PaneScopeAspectDesigner.HideSolution(1607367);
			}


			// Reached when all seven passes got past their checks.
			return PaneScopeAspectDesigner.HideSolution(1607371);
		}

		/// <summary>
		/// Settles the layout's PrintNetwork value before values are assigned. Depending on
		/// EnablePage, it either sets the value directly or scans entries from the start, skipping
		/// whole flagged spans, until an entry decides. An EnablePage that matches neither value
		/// leaves PrintNetwork unchanged.
		/// </summary>
		private static int Join(CommandLayout firstContainer)
		{
			if ((int)firstContainer.EnablePage == PaneScopeAspectDesigner.HideSolution(1607375))
			{
				firstContainer.PrintNetwork = PaneScopeAspectDesigner.HideSolution(1607379);
			}
			else if ((int)firstContainer.EnablePage == PaneScopeAspectDesigner.HideSolution(1607383))
			{
				int index = PaneScopeAspectDesigner.HideSolution(1607387);
				// The index advances inside the body rather than by a for step, because a flagged
				// entry jumps past its whole span instead of moving on by one entry.
				while (index < firstContainer.RemoveEmulator.Length)
				{
					ImageContext currentNode = firstContainer.RemoveEmulator[index].UncheckEmulator;
					// An entry of this class ends the scan and leaves PrintNetwork unchanged.
					if ((int)currentNode == PaneScopeAspectDesigner.HideSolution(1607391))
					{
						break;
					}

					// If the class equals the first value, the fixed HideSolution outcome decides;
					// otherwise the entry decides only when its class equals the second value.
					if ((int)currentNode == PaneScopeAspectDesigner.HideSolution(1607395) ? PaneScopeAspectDesigner.HideSolution(1607403) != 0 : (int)currentNode == PaneScopeAspectDesigner.HideSolution(1607399))
					{
						firstContainer.PrintNetwork = PaneScopeAspectDesigner.HideSolution(1607407);
						break;
					}
					else if (firstContainer.RemoveEmulator[index].InsertBookmark)
					{
						int setAddress;
						// A flagged entry opens a span. ReplaceConnection looks for the entry that
						// closes it, so the entries inside the span do not decide the value.
						bool homePath = ReplaceConnection(index, firstContainer.RemoveEmulator, out setAddress);
						if (homePath)
						{
							// Resumes just past the closing entry that was found.
							index = setAddress + PaneScopeAspectDesigner.HideSolution(1607411);
						}
						else
						{
							// An unclosed span ends the scan and leaves PrintNetwork as it was.
							break;
						}
					}
					else
					{
						index += PaneScopeAspectDesigner.HideSolution(1607415);
					}
				}
			}

			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607419);
			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607423);
			return PaneScopeAspectDesigner.HideSolution(1607427);
		}

		/// <summary>
		/// Makes the same decision as Join, but without span skipping, and it is bounded by the
		/// layout's CopyConfig count instead of the full array length. Flagged entries are
		/// therefore examined like any other entry.
		/// </summary>
		private static int ToggleResource(CommandLayout firstContainer)
		{
			if ((int)firstContainer.EnablePage == PaneScopeAspectDesigner.HideSolution(1607431))
			{
				firstContainer.PrintNetwork = PaneScopeAspectDesigner.HideSolution(1607435);
			}
			else if ((int)firstContainer.EnablePage == PaneScopeAspectDesigner.HideSolution(1607439))
			{
				BitmapOptions[] header = firstContainer.RemoveEmulator;
				// setAddress is read once, so a change to CopyConfig during the loop does not move
				// the bound.
				for (int subPath = PaneScopeAspectDesigner.HideSolution(1607443), setAddress = firstContainer.CopyConfig; subPath < setAddress; subPath += PaneScopeAspectDesigner.HideSolution(1607467))
				{
					ImageContext currentNode = header[subPath].UncheckEmulator;
					if ((int)currentNode == PaneScopeAspectDesigner.HideSolution(1607447))
					{
						break;
					}

					if ((int)currentNode == PaneScopeAspectDesigner.HideSolution(1607451) ? PaneScopeAspectDesigner.HideSolution(1607459) != 0 : (int)currentNode == PaneScopeAspectDesigner.HideSolution(1607455))
					{
						firstContainer.PrintNetwork = PaneScopeAspectDesigner.HideSolution(1607463);
						break;
					}
				}
			}

			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607471);
			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607475);
			return PaneScopeAspectDesigner.HideSolution(1607479);
		}

		/// <summary>
		/// Finds the entry that closes the span opened at firstContainer. The counter starts at a
		/// HideSolution value; each entry of the closing class subtracts from it and each further
		/// flagged entry adds to it, which lets inner spans balance before the outer one is
		/// matched. The closing index is written to userDataDisposed. If the array ends first,
		/// userDataDisposed keeps its initial value and the false-side result is returned.
		/// </summary>
		private static bool ReplaceConnection(int firstContainer, BitmapOptions[] activeAddress, out int userDataDisposed)
		{
			userDataDisposed = PaneScopeAspectDesigner.HideSolution(1607483);
			int currentNode = PaneScopeAspectDesigner.HideSolution(1607487);

			// The parameter itself serves as the cursor and starts one step past the opening
			// entry, so the opener is not counted.
			for (firstContainer += PaneScopeAspectDesigner.HideSolution(1607491); firstContainer < activeAddress.Length; firstContainer += PaneScopeAspectDesigner.HideSolution(1607515))
			{
				ImageContext setAddress = activeAddress[firstContainer].UncheckEmulator;
				if ((int)setAddress == PaneScopeAspectDesigner.HideSolution(1607495))
				{
					currentNode -= PaneScopeAspectDesigner.HideSolution(1607499);
					if (currentNode == PaneScopeAspectDesigner.HideSolution(1607503))
					{
						userDataDisposed = firstContainer;
						return PaneScopeAspectDesigner.HideSolution(1607507) != 0;
					}
				}
				else if (activeAddress[firstContainer].InsertBookmark)
				{
					currentNode += PaneScopeAspectDesigner.HideSolution(1607511);
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1607519) != 0;
		}

		/// <summary>
		/// Walks backward from activeAddress toward the exclusive lower bound userDataDisposed,
		/// decrementing before each read, so the starting entry is never examined. One class adds
		/// to the counter and four others subtract from it. The result is the true-side value as
		/// soon as the counter reaches its target, and the false-side value once the bound is
		/// reached.
		/// </summary>
		private static bool DetachControl(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed)
		{
			int currentNode = PaneScopeAspectDesigner.HideSolution(1607523);

			int abort = activeAddress;
			while (abort > userDataDisposed)
			{
				abort -= PaneScopeAspectDesigner.HideSolution(1607527);
				ImageContext setAddress = firstContainer[abort].UncheckEmulator;
				if ((int)setAddress == PaneScopeAspectDesigner.HideSolution(1607531))
				{
					currentNode += PaneScopeAspectDesigner.HideSolution(1607535);
				}
				else if (((int)setAddress == PaneScopeAspectDesigner.HideSolution(1607539) || (int)setAddress == PaneScopeAspectDesigner.HideSolution(1607543) || (int)setAddress == PaneScopeAspectDesigner.HideSolution(1607547)) ? PaneScopeAspectDesigner.HideSolution(1607555) != 0 : (int)setAddress == PaneScopeAspectDesigner.HideSolution(1607551))
				{
					currentNode -= PaneScopeAspectDesigner.HideSolution(1607559);
					if (currentNode == PaneScopeAspectDesigner.HideSolution(1607563))
					{
						return PaneScopeAspectDesigner.HideSolution(1607567) != 0;
					}
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1607571) != 0;
		}



		/// <summary>
		/// Assigns values with an explicit stack of DriveToken pairs held by a MemoryLoader;
		/// packagePath is the current value and abort the current PathQueue mode. An opening class
		/// computes the next value and pushes the current pair, and a closing class pops the stack
		/// and restores the pair. Ordinary entries receive the current value, and the mode may
		/// rewrite their class.
		/// </summary>
		private static int FormatPackage(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607575);

			// The walk starts from the layout value that Join decided.
			int packagePath = firstContainer.PrintNetwork;
			PathQueue abort = (PathQueue)PaneScopeAspectDesigner.HideSolution(1607579);
			MemoryLoader folderPath = new MemoryLoader();

			for (int index = PaneScopeAspectDesigner.HideSolution(1607583); index < firstContainer.RemoveEmulator.Length; index += PaneScopeAspectDesigner.HideSolution(1607675))
			{
				BitmapOptions activeAddress = firstContainer.RemoveEmulator[index];
				ImageContext currentNode = activeAddress.UncheckEmulator;

				// Subtracting the base maps each class onto the case labels below; a class whose
				// offset matches no label falls to default.
				switch ((int)currentNode - PaneScopeAspectDesigner.HideSolution(1607587))
				{
					case 9:
						{
							// For this case and case 10 the next value comes from HideTreeNode,
							// and for cases 7 and 8 from DeployRegistry. The opener takes effect
							// only when that result passes the test below; otherwise the current
							// pair stays in force.
							int setAddress = HideTreeNode(firstContainer, packagePath);
							if ((setAddress == PaneScopeAspectDesigner.HideSolution(1607591) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607595))
							{
								// The pushed pair is the one in force before the opener, so the
								// matching closer can restore it.
								DriveToken subPath = folderPath.HideSolution(packagePath, abort);

								folderPath.Publish(firstContainer, subPath);

								packagePath = setAddress;
								// Each opener starts its span in its own PathQueue mode, which the
								// default case uses to rewrite classes.
								abort = (PathQueue)PaneScopeAspectDesigner.HideSolution(1607599);
							}
						}
						break;
					case 7:
						{
							int setAddress = DeployRegistry(firstContainer, packagePath);
							if ((setAddress == PaneScopeAspectDesigner.HideSolution(1607603) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607607))
							{
								DriveToken subPath = folderPath.HideSolution(packagePath, abort);

								folderPath.Publish(firstContainer, subPath);

								packagePath = setAddress;
								abort = (PathQueue)PaneScopeAspectDesigner.HideSolution(1607611);
							}
						}
						break;
					case 10:
						{
							int setAddress = HideTreeNode(firstContainer, packagePath);
							if ((setAddress == PaneScopeAspectDesigner.HideSolution(1607615) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607619))
							{
								DriveToken subPath = folderPath.HideSolution(packagePath, abort);

								folderPath.Publish(firstContainer, subPath);

								packagePath = setAddress;
								abort = (PathQueue)PaneScopeAspectDesigner.HideSolution(1607623);
							}
						}
						break;
					case 8:
						{
							int setAddress = DeployRegistry(firstContainer, packagePath);
							if ((setAddress == PaneScopeAspectDesigner.HideSolution(1607627) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1607631))
							{
								DriveToken subPath = folderPath.HideSolution(packagePath, abort);

								folderPath.Publish(firstContainer, subPath);

								packagePath = setAddress;
								abort = (PathQueue)PaneScopeAspectDesigner.HideSolution(1607635);
							}
						}
						break;
					case 6:
						{
							// A closer pops the stack only when DetachControl, scanning back to
							// the HideSolution bound, reports a match; otherwise the current pair
							// stays.
							if (DetachControl(firstContainer.RemoveEmulator, index, PaneScopeAspectDesigner.HideSolution(1607639)))
							{
								// The popped token carries the value and mode that were current
								// when its opener was seen.
								DriveToken subPath = folderPath.ReduceAspect();

								packagePath = subPath.OrderPackage;
								abort = subPath.Publish;
							}
						}
						break;
					// Entries at this offset keep their values untouched.
					case 5:
						break;
					case 0:
						{
							// Takes the layout's own value rather than the value on the stack.
							activeAddress.QuoteReference = firstContainer.PrintNetwork;
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607643);
						}
						break;
					default:
						{
							// Ordinary entries take the current value. When the mode matches one
							// of two values, their class is replaced and DeployProject is set; a
							// mode that matches neither leaves the class alone.
							activeAddress.QuoteReference = packagePath;
							if ((int)abort == PaneScopeAspectDesigner.HideSolution(1607647))
							{
								activeAddress.UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1607651);
								activeAddress.DeployProject = PaneScopeAspectDesigner.HideSolution(1607655) != 0;
							}
							else if ((int)abort == PaneScopeAspectDesigner.HideSolution(1607659))
							{
								activeAddress.UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1607663);
								activeAddress.DeployProject = PaneScopeAspectDesigner.HideSolution(1607667) != 0;
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607671);
						}
						break;
				}
			}

			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1607679);
			return PaneScopeAspectDesigner.HideSolution(1607683);
		}

		/// <summary>
		/// Main value assignment. A MemoryLoader stack is seeded with the layout's PrintNetwork,
		/// and entries are handled by their class offset: openers push a new value, entries take
		/// the value on top, and closers pop. Three counters keep this consistent. packagePath
		/// counts refused openers of the cases 11 to 13 kind, lastConnection counts refused openers
		/// of the cases 7 to 10 kind, and currentNode counts accepted openers of the cases 11 to 13
		/// kind, so a closer can tell whether it cancels a refusal or pops.
		/// </summary>
		private static int CleanEditor(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607687);

			MemoryLoader folderPath = new MemoryLoader();
			// The base entry sits at the bottom of the stack, and openers and closers work above
			// it.
			DriveToken abort = folderPath.OrderPackage(firstContainer.PrintNetwork, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607691), PaneScopeAspectDesigner.HideSolution(1607695) != 0);

			folderPath.Publish(firstContainer, abort);

			int packagePath = PaneScopeAspectDesigner.HideSolution(1607699), lastConnection = PaneScopeAspectDesigner.HideSolution(1607703), currentNode = PaneScopeAspectDesigner.HideSolution(1607707);

			for (int index = PaneScopeAspectDesigner.HideSolution(1607711); index < firstContainer.RemoveEmulator.Length; index += PaneScopeAspectDesigner.HideSolution(1608115))
			{
				ImageContext subPath = firstContainer.RemoveEmulator[index].UncheckEmulator;

				switch ((int)subPath - PaneScopeAspectDesigner.HideSolution(1607715))
				{
					case 9:
						{
							abort = folderPath.SplitBookmark();

							// SplitBookmark peeks at the stack without changing it, and the next
							// value is derived from the value on top.
							int setAddress = HideTreeNode(firstContainer, abort.OrderPackage);
							// When the next value differs from the HideSolution value checked here
							// and packagePath is 0, lastConnection decides whether to push;
							// otherwise the fixed HideSolution outcome decides.
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607719) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607727) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607723))
							{
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607731), PaneScopeAspectDesigner.HideSolution(1607735) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								if (packagePath == PaneScopeAspectDesigner.HideSolution(1607739))
								{
									// A refused opener is counted only while packagePath holds the
									// tested value; case 6 later uses that count to absorb a
									// closer instead of popping.
									lastConnection += PaneScopeAspectDesigner.HideSolution(1607743);
								}
							}
						}
						break;
					case 7:
						{
							abort = folderPath.SplitBookmark();

							int setAddress = DeployRegistry(firstContainer, abort.OrderPackage);
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607747) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607755) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607751))
							{
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607759), PaneScopeAspectDesigner.HideSolution(1607763) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								if (packagePath == PaneScopeAspectDesigner.HideSolution(1607767))
								{
									lastConnection += PaneScopeAspectDesigner.HideSolution(1607771);
								}
							}
						}
						break;
					case 10:
						{
							abort = folderPath.SplitBookmark();

							int setAddress = HideTreeNode(firstContainer, abort.OrderPackage);
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607775) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607783) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607779))
							{
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607787), PaneScopeAspectDesigner.HideSolution(1607791) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								if (packagePath == PaneScopeAspectDesigner.HideSolution(1607795))
								{
									lastConnection += PaneScopeAspectDesigner.HideSolution(1607799);
								}
							}
						}
						break;
					case 8:
						{
							abort = folderPath.SplitBookmark();

							int setAddress = DeployRegistry(firstContainer, abort.OrderPackage);
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607803) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607811) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607807))
							{
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607815), PaneScopeAspectDesigner.HideSolution(1607819) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								if (packagePath == PaneScopeAspectDesigner.HideSolution(1607823))
								{
									lastConnection += PaneScopeAspectDesigner.HideSolution(1607827);
								}
							}
						}
						break;
					case 12:
						{
							abort = folderPath.SplitBookmark();
							// An opener of this kind first takes the value currently on top of the
							// stack for itself, and only then pushes the new value.
							firstContainer.RemoveEmulator[index].QuoteReference = abort.OrderPackage;

							// Casting both sides to uint makes this an unsigned comparison, so a
							// negative Publish value compares as a very large number. A mode at or
							// below the bound leaves the class unchanged.
							if ((uint)(int)abort.Publish > (uint)PaneScopeAspectDesigner.HideSolution(1607831))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1607835) ? PaneScopeAspectDesigner.HideSolution(1607843) : PaneScopeAspectDesigner.HideSolution(1607839));
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607847);

							int setAddress = HideTreeNode(firstContainer, abort.OrderPackage);
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607851) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607859) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607855))
							{
								// Counting accepted openers lets case 14 know whether a closer has
								// anything of its own to pop.
								currentNode += PaneScopeAspectDesigner.HideSolution(1607863);
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607867), PaneScopeAspectDesigner.HideSolution(1607871) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								// A refused opener is recorded here instead of being pushed, and a
								// later closer in case 14 decrements this count rather than
								// popping.
								packagePath += PaneScopeAspectDesigner.HideSolution(1607875);
							}
						}
						break;
					case 11:
						{
							abort = folderPath.SplitBookmark();
							firstContainer.RemoveEmulator[index].QuoteReference = abort.OrderPackage;

							if ((uint)(int)abort.Publish > (uint)PaneScopeAspectDesigner.HideSolution(1607879))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1607883) ? PaneScopeAspectDesigner.HideSolution(1607891) : PaneScopeAspectDesigner.HideSolution(1607887));
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607895);

							int setAddress = DeployRegistry(firstContainer, abort.OrderPackage);
							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607899) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607907) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607903))
							{
								currentNode += PaneScopeAspectDesigner.HideSolution(1607911);
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607915), PaneScopeAspectDesigner.HideSolution(1607919) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								packagePath += PaneScopeAspectDesigner.HideSolution(1607923);
							}
						}
						break;
					case 13:
						{
							int addPath;
							// Looks ahead through the span opened here, up to its closer or to the
							// end of the array when it has none. The first deciding class inside
							// the span chooses between HideTreeNode and DeployRegistry below.
							bool buildPath = ReplaceConnection(index, firstContainer.RemoveEmulator, out addPath);
							int updatePath;
							if (buildPath)
							{
								// The search starts one step past this entry, so the entry itself
								// does not decide.
								updatePath = CleanPage(firstContainer.RemoveEmulator, index + PaneScopeAspectDesigner.HideSolution(1607927), addPath);
							}
							else
							{
								updatePath = CleanPage(firstContainer.RemoveEmulator, index + PaneScopeAspectDesigner.HideSolution(1607931), firstContainer.RemoveEmulator.Length);
							}

							abort = folderPath.SplitBookmark();
							firstContainer.RemoveEmulator[index].QuoteReference = abort.OrderPackage;

							if ((uint)(int)abort.Publish > (uint)PaneScopeAspectDesigner.HideSolution(1607935))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1607939) ? PaneScopeAspectDesigner.HideSolution(1607947) : PaneScopeAspectDesigner.HideSolution(1607943));
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1607951);

							int setAddress;
							// The look-ahead result picks the increment rule, and any result other
							// than the tested one uses DeployRegistry.
							if (updatePath == PaneScopeAspectDesigner.HideSolution(1607955))
							{
								setAddress = HideTreeNode(firstContainer, abort.OrderPackage);
							}
							else
							{
								setAddress = DeployRegistry(firstContainer, abort.OrderPackage);
							}

							if (!(setAddress != PaneScopeAspectDesigner.HideSolution(1607959) && packagePath == 0) ? PaneScopeAspectDesigner.HideSolution(1607967) != 0 : lastConnection == PaneScopeAspectDesigner.HideSolution(1607963))
							{
								currentNode += PaneScopeAspectDesigner.HideSolution(1607971);
								abort = folderPath.OrderPackage(setAddress, (PathQueue)PaneScopeAspectDesigner.HideSolution(1607975), PaneScopeAspectDesigner.HideSolution(1607979) != 0);
								folderPath.Publish(firstContainer, abort);
							}
							else
							{
								packagePath += PaneScopeAspectDesigner.HideSolution(1607983);
							}
						}
						break;
					case 14:
						{
							// A closer first cancels a counted refused opener if there is one;
							// only otherwise does it unwind the stack.
							if (packagePath > PaneScopeAspectDesigner.HideSolution(1607987))
							{
								packagePath -= PaneScopeAspectDesigner.HideSolution(1607991);
							}
							else if (currentNode != PaneScopeAspectDesigner.HideSolution(1607995))
							{
								// Unwinding clears the count of refused cases 7 to 10 openers
								// before popping the entries above this closer's own.
								lastConnection = PaneScopeAspectDesigner.HideSolution(1607999);
								bool currentContainer = PaneScopeAspectDesigner.HideSolution(1608003) != 0;
								while (currentContainer)
								{
									// The loop pops while the top token's ReduceAspect flag passes
									// the test; one more pop follows, and currentNode is
									// decremented for it.
									abort = folderPath.SplitBookmark();
									if ((abort.ReduceAspect ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608007))
									{
										abort = folderPath.ReduceAspect();
									}
									else
									{
										currentContainer = PaneScopeAspectDesigner.HideSolution(1608011) != 0;
									}
								}
								abort = folderPath.ReduceAspect();
								currentNode -= PaneScopeAspectDesigner.HideSolution(1608015);
							}

							// Whether or not anything was popped, the closer itself takes the
							// value that is now on top.
							abort = folderPath.SplitBookmark();
							firstContainer.RemoveEmulator[index].QuoteReference = abort.OrderPackage;

							if ((uint)(int)abort.Publish > (uint)PaneScopeAspectDesigner.HideSolution(1608019))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1608023) ? PaneScopeAspectDesigner.HideSolution(1608031) : PaneScopeAspectDesigner.HideSolution(1608027));
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608035);
						}
						break;
					case 6:
						{
							// This break leaves only the switch, not the for loop; while a refused
							// cases 11 to 13 opener is pending, the entry is left as it is.
							if (packagePath > PaneScopeAspectDesigner.HideSolution(1608039))
							{
								break;
							}

							// A pending refused cases 7 to 10 opener absorbs this closer instead
							// of a pop.
							if (lastConnection > PaneScopeAspectDesigner.HideSolution(1608043))
							{
								lastConnection -= PaneScopeAspectDesigner.HideSolution(1608047);
							}
							else
							{
								abort = folderPath.SplitBookmark();
								if ((abort.ReduceAspect ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608051))
								{
									// The pop also requires the MemoryLoader's BuildDomain value,
									// compared with a HideSolution bound, to pass the test.
									if ((folderPath.BuildDomain < PaneScopeAspectDesigner.HideSolution(1608055) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608059))
									{
										abort = folderPath.ReduceAspect();
									}
								}
							}
						}
						break;
					case 5:
						{
							if (index > PaneScopeAspectDesigner.HideSolution(1608063))
							{
								// The index is checked against a HideSolution bound before the
								// preceding entry is read. If CleanEditor then matches, the entry
								// copies that predecessor's value.
								if (firstContainer.RemoveEmulator[index].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608067) ? PaneScopeAspectDesigner.HideSolution(1608075) != 0 : firstContainer.RemoveEmulator[index].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608071))
								{
									firstContainer.RemoveEmulator[index].QuoteReference = firstContainer.RemoveEmulator[index - PaneScopeAspectDesigner.HideSolution(1608079)].QuoteReference;
								}
							}
						}
						break;
					case 0:
						{
							firstContainer.RemoveEmulator[index].QuoteReference = firstContainer.PrintNetwork;
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608083);
						}
						break;
					default:
						{
							// Ordinary entries take the value on top of the stack, and the top
							// token's mode may rewrite their class, as in FormatPackage.
							abort = folderPath.SplitBookmark();
							firstContainer.RemoveEmulator[index].QuoteReference = abort.OrderPackage;

							if ((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1608087))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608091);
								firstContainer.RemoveEmulator[index].DeployProject = PaneScopeAspectDesigner.HideSolution(1608095) != 0;
							}
							else if ((int)abort.Publish == PaneScopeAspectDesigner.HideSolution(1608099))
							{
								firstContainer.RemoveEmulator[index].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608103);
								firstContainer.RemoveEmulator[index].DeployProject = PaneScopeAspectDesigner.HideSolution(1608107) != 0;
							}
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608111);
						}
						break;
				}
			}

			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1608119);
			return PaneScopeAspectDesigner.HideSolution(1608123);
		}

		/// <summary>
		/// Corrects values after CleanEditor. Entries whose class lies in a range get a fixed
		/// QuoteReference, and entries of one specific class get it only when their CleanEditor
		/// matches. Any entry that ends up with a particular QuoteReference then has its
		/// PrintNetwork and CopyConfig reset.
		/// </summary>
		private static int UncheckEmulator(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608127);

			for (int index = PaneScopeAspectDesigner.HideSolution(1608131); index < firstContainer.RemoveEmulator.Length; index += PaneScopeAspectDesigner.HideSolution(1608191))
			{
				ImageContext activeAddress = firstContainer.RemoveEmulator[index].UncheckEmulator;

				if ((int)activeAddress != PaneScopeAspectDesigner.HideSolution(1608135))
				{
					// The uint cast folds a two-sided range test into one comparison, because a
					// class below the base wraps to a huge unsigned number and fails. For
					// illustration, with a base of 10 and a range of 3, class 9 becomes 4294967295
					// and fails, while class 12 becomes 2 and passes.
					if ((uint)((int)activeAddress - PaneScopeAspectDesigner.HideSolution(1608139)) <= (uint)PaneScopeAspectDesigner.HideSolution(1608143))
					{
						firstContainer.RemoveEmulator[index].QuoteReference = PaneScopeAspectDesigner.HideSolution(1608147);
						firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608151);
					}
				}
				else if (firstContainer.RemoveEmulator[index].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608155) ? PaneScopeAspectDesigner.HideSolution(1608167) != 0 : (firstContainer.RemoveEmulator[index].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608159) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608163))
				{
					firstContainer.RemoveEmulator[index].QuoteReference = PaneScopeAspectDesigner.HideSolution(1608171);
					firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608175);
				}

				// This test comes after the branches above, so an entry whose value was just
				// overwritten is reset as well.
				if (firstContainer.RemoveEmulator[index].QuoteReference == PaneScopeAspectDesigner.HideSolution(1608179))
				{
					firstContainer.RemoveEmulator[index].PrintNetwork = PaneScopeAspectDesigner.HideSolution(1608183);
					firstContainer.RemoveEmulator[index].CopyConfig = PaneScopeAspectDesigner.HideSolution(1608187);
				}
			}

			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1608195);
			return PaneScopeAspectDesigner.HideSolution(1608199);
		}

		/// <summary>
		/// Looks through the StubCollection for a counterpart of the given CleanEditor key. Each
		/// round asks StubCollection.Publish for the candidate at position abort. A candidate
		/// matches on an equal key, or on one special pairing of keys; on a match, a Disk of its
		/// OrderPackage and the current position is added to the SymbolSet, and OrderPackage is
		/// called on the StubCollection with the slot.
		/// </summary>
		private static int IncreaseDatabase(StubCollection firstContainer, SymbolSet activeAddress, int userDataDisposed, int currentNode)
		{
			QueueHelper setAddress = null;
			int abort = PaneScopeAspectDesigner.HideSolution(1608203);
			while ((abort > PaneScopeAspectDesigner.HideSolution(1608247) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608251))
			{
				// setAddress is passed by ref, so each candidate found replaces the previous one.
				// It starts as null, so the first call must set it before its key is read.
				int folderPath = firstContainer.Publish(ref setAddress, abort);
				// One result value ends the search early, with no match recorded.
				if (folderPath == PaneScopeAspectDesigner.HideSolution(1608207))
				{
					return PaneScopeAspectDesigner.HideSolution(1608211);
				}

				int matched;
				if (setAddress.HideSolution == userDataDisposed || setAddress.HideSolution == PaneScopeAspectDesigner.HideSolution(1608215) && userDataDisposed == PaneScopeAspectDesigner.HideSolution(1608219))
				{
					matched = PaneScopeAspectDesigner.HideSolution(1608235);
				}
				else
				{
					// Otherwise, a candidate whose key differs from one HideSolution value gets a
					// fixed outcome. If the key equals that value, the candidate matches only when
					// the sought key equals another value.
					matched = setAddress.HideSolution != PaneScopeAspectDesigner.HideSolution(1608223) ? PaneScopeAspectDesigner.HideSolution(1608231) : userDataDisposed == PaneScopeAspectDesigner.HideSolution(1608227) ? 1 : 0;
				}

				if (matched != 0)
				{
					Disk packagePath = new Disk(setAddress.OrderPackage, currentNode);

					activeAddress.BuildDomain(packagePath);
					firstContainer.OrderPackage(abort);

					return PaneScopeAspectDesigner.HideSolution(1608239);
				}

				abort += PaneScopeAspectDesigner.HideSolution(1608243);
			}

			return PaneScopeAspectDesigner.HideSolution(1608255);
		}



		/// <summary>
		/// Runs over a group's entries with a StubCollection of open items and a SymbolSet of
		/// matched pairs. Entries of one GenerateForm kind are added to the StubCollection with
		/// their position, and other admitted entries are matched against it through
		/// IncreaseDatabase. Afterwards, if SymbolSet.OrderPackage is true, nothing more is done;
		/// otherwise its Publish, ReduceAspect (given the collection) and HideSolution are called
		/// in that order.
		/// </summary>
		private static int DeployProject(TextFileCollection firstContainer)
		{
			StubCollection activeAddress = new StubCollection();
			SymbolSet userDataDisposed = new SymbolSet();
			BitmapOptions[] header = firstContainer.ReduceAspect;
			// The upper bound is the group's count minus a HideSolution offset.
			int subPath = PaneScopeAspectDesigner.HideSolution(1608259), setAddress = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1608263);
			bool abort = PaneScopeAspectDesigner.HideSolution(1608267) != 0;

			// index walks the entries while folderPath runs alongside as the position handed to
			// the StubCollection and to IncreaseDatabase; each advances by its own step.
			for (int index = subPath, folderPath = PaneScopeAspectDesigner.HideSolution(1608271); (index > setAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608307); index += PaneScopeAspectDesigner.HideSolution(1608299), folderPath += PaneScopeAspectDesigner.HideSolution(1608303))
			{
				// The single & evaluates both sides, so the class test runs even when abort is
				// already true; either side alone admits the entry.
				if (((int)header[index].GenerateForm == PaneScopeAspectDesigner.HideSolution(1608275) ? PaneScopeAspectDesigner.HideSolution(1608283) != 0 : (int)header[index].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608279)) | abort)
				{
					int packagePath;
					if ((int)header[index].GenerateForm == PaneScopeAspectDesigner.HideSolution(1608287))
					{
						// Records the entry's BuildFile with its position; a failure result
						// abandons the pass for the whole group and leaves the SymbolSet
						// unapplied.
						packagePath = activeAddress.HideSolution(header[index].BuildFile, folderPath);
						if (packagePath == PaneScopeAspectDesigner.HideSolution(1608291))
						{
							return PaneScopeAspectDesigner.HideSolution(1608295);
						}
					}
					else
					{
						// An entry that is not of the recorded kind tries to pair, by its
						// CleanEditor key, with an item recorded earlier.
						packagePath = IncreaseDatabase(activeAddress, userDataDisposed, header[index].CleanEditor, folderPath);
					}
				}
			}

			if (userDataDisposed.OrderPackage)
			{
				return PaneScopeAspectDesigner.HideSolution(1608311);
			}

			userDataDisposed.Publish();
			userDataDisposed.ReduceAspect(firstContainer);
			userDataDisposed.HideSolution();
			return PaneScopeAspectDesigner.HideSolution(1608315);
		}

		/// <summary>
		/// Rewrites entries whose class RemoveEmulator accepts to one of two classes, chosen by the
		/// remainder of the entry's QuoteReference. The result is set to a HideSolution value once
		/// at least one entry has been rewritten.
		/// </summary>
		private static int BuildFile(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1608363);
			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;
			int currentNode = PaneScopeAspectDesigner.HideSolution(1608367);

			for (int setAddress = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1608371), abort = currentNode; (abort > setAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608399); abort += PaneScopeAspectDesigner.HideSolution(1608395))
			{
				if (RemoveEmulator(userDataDisposed[abort].UncheckEmulator))
				{
					// Entries whose values differ by a multiple of the divisor get the same class.
					if (userDataDisposed[abort].QuoteReference % PaneScopeAspectDesigner.HideSolution(1608375) == PaneScopeAspectDesigner.HideSolution(1608379))
					{
						userDataDisposed[abort].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608383);
					}
					else
					{
						userDataDisposed[abort].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608387);
					}
					activeAddress = PaneScopeAspectDesigner.HideSolution(1608391);
				}
			}

			return activeAddress;
		}


		/// <summary>
		/// Its table slot runs a pass that reads nothing and changes no entries, so ReduceAspect's
		/// result for this slot depends only on this value.
		/// </summary>
		private static int GenerateForm(TextFileCollection firstContainer)
		{
			return PaneScopeAspectDesigner.HideSolution(1608403);
		}

		/// <summary>
		/// Builds each group's flattened entry array. For every ProcessHelper it sums GenerateForm
		/// over the MethodTokens on its ConnectionHelper chain and stores the total in CleanEditor.
		/// It then copies each token's slice of its UncheckEmulator array, from IncreaseDatabase
		/// toward InsertBookmark, into one array in chain order. A total equal to the tested value
		/// makes the method return at once, so that helper and the ones after it get no new
		/// BuildFile.
		/// </summary>
		private static int EnablePage(ProcessHelper firstContainer)
		{
			if (firstContainer == null)
			{
				// An empty list gets its own result before any helper is touched.
				return PaneScopeAspectDesigner.HideSolution(1608479);
			}

			for (ProcessHelper helper = firstContainer; helper != null; helper = helper.ReplaceConnection)
			{
				int currentContainer = PaneScopeAspectDesigner.HideSolution(1608483);

				ConnectionHelper buildPath = helper.DetachControl;
				for (; buildPath != null; buildPath = buildPath.HideSolution)
				{
					// The total must match the number of entries copied in the second walk,
					// because updatePath is sized by it and filled without a bound check.
					currentContainer += buildPath.OrderPackage.GenerateForm;
				}

				helper.CleanEditor = currentContainer;

				// Returning here skips allocating and copying for this helper.
				if (currentContainer == PaneScopeAspectDesigner.HideSolution(1608487))
				{
					return PaneScopeAspectDesigner.HideSolution(1608491);
				}

				BitmapOptions[] updatePath = new BitmapOptions[currentContainer];

				buildPath = helper.DetachControl;
				// addPath keeps counting across tokens, so the second token's entries follow
				// straight after the first token's.
				int addPath = PaneScopeAspectDesigner.HideSolution(1608495);
				for (; buildPath != null; buildPath = buildPath.HideSolution)
				{
					MethodToken setPath = buildPath.OrderPackage;
					for (int logPath = setPath.IncreaseDatabase; (logPath > setPath.InsertBookmark ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608507); logPath += PaneScopeAspectDesigner.HideSolution(1608503))
					{
						updatePath[addPath] = setPath.UncheckEmulator[logPath];
						addPath += PaneScopeAspectDesigner.HideSolution(1608499);
					}
				}

				// ReduceAspect hands this array to the table passes, which read and rewrite its
				// entries.
				helper.BuildFile = updatePath;
			}

			return PaneScopeAspectDesigner.HideSolution(1608511);
		}

		/// <summary>
		/// Splits the entries into runs of one level and appends a MethodToken for each.
		/// CheckTeltanex returns false while more text remains; the final run is built with the
		/// line's last index as its end.
		/// </summary>
		private static int PrintNetwork(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608515);

			// packagePath numbers the runs in the order they are created, and setAddress is the
			// index where the next run starts.
			int packagePath = PaneScopeAspectDesigner.HideSolution(1608519);
			bool lastConnection = PaneScopeAspectDesigner.HideSolution(1608523) != 0;
			int setAddress = PaneScopeAspectDesigner.HideSolution(1608527), currentNode = PaneScopeAspectDesigner.HideSolution(1608531);

			while ((lastConnection ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608567))
			{
				int setPath, abort;
				// The search covers setAddress up to the last index. currentNode receives the
				// index where the next run starts, setPath the run's shared value and abort its
				// length.
				lastConnection = CheckTeltanex(firstContainer.RemoveEmulator, setAddress, firstContainer.RemoveEmulator.Length - PaneScopeAspectDesigner.HideSolution(1608535), out currentNode, out setPath, out abort);
				// A run whose value fails this test produces no MethodToken, but the start still
				// advances below.
				if ((setPath == PaneScopeAspectDesigner.HideSolution(1608539) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608543))
				{
					MethodToken folderPath;

					if (lastConnection)
					{
						// If the search reached the end, the run ends at the last index; otherwise
						// it ends one step before the next run's start.
						folderPath = UpdateIcon(packagePath, firstContainer.RemoveEmulator, setAddress, firstContainer.RemoveEmulator.Length - PaneScopeAspectDesigner.HideSolution(1608547), setPath, abort);
					}
					else
					{
						folderPath = UpdateIcon(packagePath, firstContainer.RemoveEmulator, setAddress, currentNode - PaneScopeAspectDesigner.HideSolution(1608551), setPath, abort);
					}

					if (folderPath == null)
					{
						return PaneScopeAspectDesigner.HideSolution(1608555);
					}
					// Appending keeps ClearDomain in entry order, which EditStub relies on when it
					// compares each run with its neighbours.
					DisposeActivator(firstContainer, folderPath);
				}

				if ((lastConnection ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608559))
				{
					// The next search begins where this run stopped, and packagePath advances so
					// the next MethodToken gets the following number.
					setAddress = currentNode;
					packagePath += PaneScopeAspectDesigner.HideSolution(1608563);
				}
			}

			// Copies each run's entries into an array of its own; a failing result ends the pass
			// before any boundary classes are set.
			int buildPath = ExitReference(firstContainer.ClearDomain);
			if ((buildPath == PaneScopeAspectDesigner.HideSolution(1608571) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608575))
			{
				return buildPath;
			}

			// The boundary classes need the complete list, so this step runs only after every run
			// exists.
			EditStub(firstContainer);

			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608579);
			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1608583);

			return PaneScopeAspectDesigner.HideSolution(1608587);
		}

		/// <summary>
		/// Groups runs into ProcessHelper objects. A selected run starts a new group numbered by
		/// editPath. When that run's BuildFile flag is set, later runs with EnablePage 0 and the
		/// same PrintNetwork, whose SaveActivator class passes the test, are joined to it, until a
		/// joined run's own flag ends the chain. EnablePage then flattens each group, and
		/// ListConfig sets its boundary classes.
		/// </summary>
		private static int CopyConfig(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608591);

			int addPath = PaneScopeAspectDesigner.HideSolution(1608595);
			int editPath = PaneScopeAspectDesigner.HideSolution(1608599);

			for (MethodToken token = firstContainer.ClearDomain; token != null; token = token.CleanEditor)
			{
				// Selects runs whose EnablePage still equals the tested value; runs joined to a
				// group have theirs replaced by the group number further down.
				if (token.EnablePage == PaneScopeAspectDesigner.HideSolution(1608603))
				{
					editPath += PaneScopeAspectDesigner.HideSolution(1608607);
					// Group numbers start after the HideSolution base value and rise by a fixed
					// step, so each group gets a distinct number.
					ProcessHelper propertyPath = new ProcessHelper(editPath, token);

					SortDisk(firstContainer, propertyPath);

					// Stores the group number on the run itself.
					token.EnablePage = editPath;

					if (token.BuildFile.InsertBookmark)
					{
						MethodToken setPath = token;
						int packagePath = token.PrintNetwork;
						while (setPath.CleanEditor != null)
						{
							setPath = setPath.CleanEditor;
							// A run with EnablePage 0 and the same value as the group's first run
							// is joined when the class that SaveActivator finds for it passes the
							// test; any other run gets the fixed HideSolution outcome instead.
							if (!(setPath.EnablePage == 0 && setPath.PrintNetwork == packagePath) ? PaneScopeAspectDesigner.HideSolution(1608619) != 0 : (int)SaveActivator(setPath) == PaneScopeAspectDesigner.HideSolution(1608615))
							{
								ConnectionHelper currentContainer = new ConnectionHelper();
								// The joined run takes the group number, so its EnablePage no
								// longer holds 0.
								setPath.EnablePage = editPath;
								currentContainer.OrderPackage = setPath;
								NavigateIcon(propertyPath, currentContainer);

								// A joined run whose flag matches the tested value ends the chain,
								// and the remaining runs are left for later groups.
								if ((setPath.BuildFile.InsertBookmark ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608627))
								{
									break;
								}
							}
						}
					}
				}
			}

			// Flattening has to come after all joins, because a group's entry count depends on the
			// runs added to it.
			addPath = EnablePage(firstContainer.NavigateDevice);
			ListConfig(firstContainer);

			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1608631);
			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1608635);

			return PaneScopeAspectDesigner.HideSolution(1608639);
		}

		/// <summary>
		/// Membership test for a set of classes. Any of the first three classes gets the fixed
		/// HideSolution outcome, a fourth class is accepted directly, and any other class is passed
		/// on to JoinFile.
		/// </summary>
		private static bool RemoveEmulator(ImageContext firstContainer)
		{
			if (((int)firstContainer == PaneScopeAspectDesigner.HideSolution(1608643) || (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1608647) || (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1608651)) ? PaneScopeAspectDesigner.HideSolution(1608659) != 0 : (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1608655))
			{
				return PaneScopeAspectDesigner.HideSolution(1608663) != 0;
			}
			else if (JoinFile(firstContainer))
			{
				return PaneScopeAspectDesigner.HideSolution(1608667) != 0;
			}

			return PaneScopeAspectDesigner.HideSolution(1608671) != 0;
		}

		/// <summary>
		/// Looks backward from just before userDataDisposed for an entry of class currentNode, with
		/// activeAddress as the lower bound. Entries whose QuoteReference equals a HideSolution
		/// value are stepped over, and any other entry stops the search with the false-side result.
		/// When the start equals the bound, the result comes straight from HideSolution.
		/// </summary>
		private static bool ClearDomain(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{
			if (userDataDisposed == activeAddress)
			{
				return PaneScopeAspectDesigner.HideSolution(1608675) != 0;
			}

			int setAddress = userDataDisposed - PaneScopeAspectDesigner.HideSolution(1608679);
			while ((setAddress < activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608699))
			{
				if (firstContainer[setAddress].UncheckEmulator == currentNode)
				{
					return PaneScopeAspectDesigner.HideSolution(1608683) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1608687))
				{
					setAddress -= PaneScopeAspectDesigner.HideSolution(1608691);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1608695) != 0;
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1608703) != 0;
		}

		/// <summary>
		/// Forward counterpart of ClearDomain; it starts just after userDataDisposed and moves
		/// toward activeAddress, which serves as the upper bound.
		/// </summary>
		private static bool Allocate(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{
			if (userDataDisposed == activeAddress)
			{
				return PaneScopeAspectDesigner.HideSolution(1608707) != 0;
			}

			int setAddress = userDataDisposed + PaneScopeAspectDesigner.HideSolution(1608711);
			while ((setAddress > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608731))
			{
				if (firstContainer[setAddress].UncheckEmulator == currentNode)
				{
					return PaneScopeAspectDesigner.HideSolution(1608715) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1608719))
				{
					setAddress += PaneScopeAspectDesigner.HideSolution(1608723);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1608727) != 0;
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1608735) != 0;
		}


		/// <summary>
		/// Gives entries of one class the class of the nearest earlier deciding entry, walking
		/// forward from the start of the group. The carried class starts as the group's
		/// ToggleResource, taken from ListConfig's boundary class, and is updated only from entries
		/// whose QuoteReference passes the test. Rewritten entries get DeployProject set when the
		/// carried class is one of two values.
		/// </summary>
		private static int NavigateDevice(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1608739);
			ImageContext userDataDisposed = firstContainer.ToggleResource;
			BitmapOptions[] currentNode = firstContainer.ReduceAspect;
			int abort = PaneScopeAspectDesigner.HideSolution(1608743), folderPath = firstContainer.SplitBookmark;

			for (; abort < folderPath; abort += PaneScopeAspectDesigner.HideSolution(1608779))
			{
				if ((int)currentNode[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608747))
				{
					currentNode[abort].UncheckEmulator = userDataDisposed;

					// If the carried class equals the first value, the fixed HideSolution outcome
					// decides; otherwise only the second value sets the flag.
					if ((int)userDataDisposed == PaneScopeAspectDesigner.HideSolution(1608751) ? PaneScopeAspectDesigner.HideSolution(1608759) != 0 : (int)userDataDisposed == PaneScopeAspectDesigner.HideSolution(1608755))
					{
						currentNode[abort].DeployProject = PaneScopeAspectDesigner.HideSolution(1608763) != 0;
					}
					activeAddress = PaneScopeAspectDesigner.HideSolution(1608767);
				}
				else if ((currentNode[abort].QuoteReference == PaneScopeAspectDesigner.HideSolution(1608771) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608775))
				{
					// Rewritten entries never update the carried class, so a consecutive run of
					// them all receive the same class.
					userDataDisposed = currentNode[abort].UncheckEmulator;
				}
			}

			return activeAddress;
		}

		/// <summary>
		/// Walks the group backward. For each entry of one class, it scans further back for the
		/// first of three classes, falling back to the group's ToggleResource when none is found or
		/// when the entry is at the start, and it rewrites the entry when the class found equals a
		/// particular one.
		/// </summary>
		private static int SearchConnection(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1608783);

			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;
			int currentNode = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1608787);

			for (int setAddress = currentNode; (setAddress < PaneScopeAspectDesigner.HideSolution(1608847) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608851); setAddress -= PaneScopeAspectDesigner.HideSolution(1608843))
			{
				if ((int)userDataDisposed[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608791))
				{
					ImageContext abort = firstContainer.ToggleResource;
					// At the first position there is nothing earlier to scan, so the boundary
					// class stands.
					if (setAddress > PaneScopeAspectDesigner.HideSolution(1608795))
					{
						for (int folderPath = setAddress - PaneScopeAspectDesigner.HideSolution(1608799); (folderPath < PaneScopeAspectDesigner.HideSolution(1608823) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608827); folderPath -= PaneScopeAspectDesigner.HideSolution(1608819))
						{
							if (((int)userDataDisposed[folderPath].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608803) || (int)userDataDisposed[folderPath].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608807)) ? PaneScopeAspectDesigner.HideSolution(1608815) != 0 : (int)userDataDisposed[folderPath].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608811))
							{
								abort = userDataDisposed[folderPath].UncheckEmulator;
								break;
							}
						}
					}

					// An entry whose lookup ends on any other class keeps its class.
					if ((int)abort == PaneScopeAspectDesigner.HideSolution(1608831))
					{
						userDataDisposed[setAddress].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608835);
						activeAddress = PaneScopeAspectDesigner.HideSolution(1608839);
					}
				}
			}

			return activeAddress;
		}

		/// <summary>
		/// Forward pass with two rules: one class is replaced outright, and another class copies
		/// the class of the entry before it when the position and CleanEditor tests pass. Because
		/// the copy reads the predecessor after any rewrite, a run of such entries can all take the
		/// class of the entry just before the run.
		/// </summary>
		private static int FreeCommand(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1608855);

			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;

			for (int currentNode = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1608859), setAddress = PaneScopeAspectDesigner.HideSolution(1608863); (setAddress > currentNode ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1608915); setAddress += PaneScopeAspectDesigner.HideSolution(1608911))
			{
				if ((int)userDataDisposed[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608867))
				{
					userDataDisposed[setAddress].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1608871);
					activeAddress = PaneScopeAspectDesigner.HideSolution(1608875);
				}
				else if ((int)userDataDisposed[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1608879))
				{
					// At positions at or below the HideSolution bound, the fixed outcome decides;
					// beyond it, the entry's CleanEditor decides.
					if (setAddress <= PaneScopeAspectDesigner.HideSolution(1608883) ? PaneScopeAspectDesigner.HideSolution(1608899) != 0 : userDataDisposed[setAddress].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608887) ? PaneScopeAspectDesigner.HideSolution(1608895) != 0 : userDataDisposed[setAddress].CleanEditor == PaneScopeAspectDesigner.HideSolution(1608891))
					{
						userDataDisposed[setAddress].UncheckEmulator = userDataDisposed[setAddress - PaneScopeAspectDesigner.HideSolution(1608903)].UncheckEmulator;
						activeAddress = PaneScopeAspectDesigner.HideSolution(1608907);
					}
				}
			}

			return activeAddress;
		}

		/// <summary>
		/// For each entry of a trigger class, rewrites neighbouring entries of another class on
		/// both sides and sets DeployProject on each of them. Each side stops at the first entry
		/// whose QuoteReference fails the test. The forward scan moves the main cursor to where it
		/// stopped, so the entries it passed are not visited again as triggers.
		/// </summary>
		private static int SortActivator(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1609019);

			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;
			// Lower bound for the backward scans.
			int currentNode = PaneScopeAspectDesigner.HideSolution(1609023);
			int setAddress = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1609027);

			int abort = PaneScopeAspectDesigner.HideSolution(1609031);
			while ((abort > setAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609123))
			{
				if ((int)userDataDisposed[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609035))
				{
					int folderPath;
					if (abort > PaneScopeAspectDesigner.HideSolution(1609039))
					{
						folderPath = abort - PaneScopeAspectDesigner.HideSolution(1609043);
						while ((folderPath < currentNode ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609075))
						{
							if ((int)userDataDisposed[folderPath].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609047))
							{
								userDataDisposed[folderPath].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1609051);
								userDataDisposed[folderPath].DeployProject = PaneScopeAspectDesigner.HideSolution(1609055) != 0;
								activeAddress = PaneScopeAspectDesigner.HideSolution(1609059);
							}
							else if ((userDataDisposed[folderPath].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609063) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609067))
							{
								break;
							}

							folderPath -= PaneScopeAspectDesigner.HideSolution(1609071);
						}
					}

					// At the last position there is nothing after the trigger, so the cursor only
					// steps on.
					if (abort < setAddress)
					{
						folderPath = abort + PaneScopeAspectDesigner.HideSolution(1609079);
						while ((folderPath > setAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609111))
						{
							if ((int)userDataDisposed[folderPath].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609083))
							{
								userDataDisposed[folderPath].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1609087);
								userDataDisposed[folderPath].DeployProject = PaneScopeAspectDesigner.HideSolution(1609091) != 0;
								activeAddress = PaneScopeAspectDesigner.HideSolution(1609095);
							}
							else if ((userDataDisposed[folderPath].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609099) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609103))
							{
								break;
							}

							folderPath += PaneScopeAspectDesigner.HideSolution(1609107);
						}

						// The entry where the scan stopped is examined on the next round, because
						// it may be a trigger itself.
						abort = folderPath;
					}
					else
					{
						abort += PaneScopeAspectDesigner.HideSolution(1609115);
					}
				}
				else
				{
					abort += PaneScopeAspectDesigner.HideSolution(1609119);
				}
			}

			return activeAddress;
		}

		/// <summary>
		/// Replaces each of three classes with a single class across the group, and sets the result
		/// value when at least one entry changed.
		/// </summary>
		private static int ChangeNetwork(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1609127);
			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;
			int setAddress = PaneScopeAspectDesigner.HideSolution(1609131);
			for (int currentNode = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1609135), abort = setAddress; (abort > currentNode ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609167); abort += PaneScopeAspectDesigner.HideSolution(1609163))
			{
				if (((int)userDataDisposed[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609139) || (int)userDataDisposed[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609143)) ? PaneScopeAspectDesigner.HideSolution(1609151) != 0 : (int)userDataDisposed[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609147))
				{
					userDataDisposed[abort].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1609155);
					activeAddress = PaneScopeAspectDesigner.HideSolution(1609159);
				}
			}

			return activeAddress;
		}

		/// <summary>
		/// Walks the group backward. For each entry of one class, it finds the class of the nearest
		/// earlier entry of one of two classes, or uses the group's ToggleResource when the scan
		/// reaches lowerBound first. It rewrites the entry and sets DeployProject when that class
		/// equals a particular value.
		/// </summary>
		private static int DisconnectXmlFile(TextFileCollection firstContainer)
		{
			int activeAddress = PaneScopeAspectDesigner.HideSolution(1609171);
			BitmapOptions[] userDataDisposed = firstContainer.ReduceAspect;
			int lowerBound = PaneScopeAspectDesigner.HideSolution(1609175);

			int setAddress = firstContainer.SplitBookmark - PaneScopeAspectDesigner.HideSolution(1609179);
			for (int abort = setAddress; (abort < lowerBound ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609235); abort -= PaneScopeAspectDesigner.HideSolution(1609231))
			{
				if ((int)userDataDisposed[abort].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609183))
				{
					// Starting value, kept when neither branch below assigns another.
					ImageContext folderPath = (ImageContext)PaneScopeAspectDesigner.HideSolution(1609187);

					if (abort == lowerBound)
					{
						folderPath = firstContainer.ToggleResource;
					}
					else
					{

						int currentContainer = abort - PaneScopeAspectDesigner.HideSolution(1609191);
						while ((currentContainer < lowerBound ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609211))
						{
							// folderPath is overwritten with the class of each entry scanned, so
							// when the loop ends on its own condition it holds the class of the
							// last entry read.
							folderPath = userDataDisposed[currentContainer].UncheckEmulator;
							if ((int)folderPath == PaneScopeAspectDesigner.HideSolution(1609195) ? PaneScopeAspectDesigner.HideSolution(1609203) != 0 : (int)folderPath == PaneScopeAspectDesigner.HideSolution(1609199))
							{
								break;
							}

							// Reaching the lower bound without a match puts the group's boundary
							// class in place of whatever that entry held.
							if (currentContainer == lowerBound)
							{
								folderPath = firstContainer.ToggleResource;
								break;
							}

							currentContainer -= PaneScopeAspectDesigner.HideSolution(1609207);
						}
					}

					// Only a match on this class leads to a rewrite; other outcomes leave both the
					// entry and the result untouched.
					if ((int)folderPath == PaneScopeAspectDesigner.HideSolution(1609215))
					{
						userDataDisposed[abort].UncheckEmulator = (ImageContext)PaneScopeAspectDesigner.HideSolution(1609219);
						userDataDisposed[abort].DeployProject = PaneScopeAspectDesigner.HideSolution(1609223) != 0;
						activeAddress = PaneScopeAspectDesigner.HideSolution(1609227);
					}
				}
			}
			return activeAddress;
		}

		/// <summary>
		/// Backward search like ClearDomain, but entries that RemoveEmulator accepts are stepped
		/// over too. Reaching the bound, or starting on it, returns whether currentNode equals a
		/// HideSolution value instead of a fixed answer. An entry of the searched class ends the
		/// search with one fixed result, and any other entry ends it with the other.
		/// </summary>
		internal static bool InsertProject(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{
			if (userDataDisposed == activeAddress)
			{
				return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609239);
			}

			int setAddress = userDataDisposed - PaneScopeAspectDesigner.HideSolution(1609243);
			while ((setAddress < activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609271))
			{
				if ((int)firstContainer[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609247))
				{
					return PaneScopeAspectDesigner.HideSolution(1609251) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609255))
				{
					setAddress -= PaneScopeAspectDesigner.HideSolution(1609259);
				}
				else if (RemoveEmulator(firstContainer[setAddress].UncheckEmulator))
				{
					setAddress -= PaneScopeAspectDesigner.HideSolution(1609263);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1609267) != 0;
				}
			}

			return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609275);
		}

		/// <summary>
		/// Forward mirror of InsertProject, starting after userDataDisposed and bounded above by
		/// activeAddress.
		/// </summary>
		private static bool FindBuilder(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{

			if (userDataDisposed == activeAddress)
			{
				return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609279);
			}

			int setAddress = userDataDisposed + PaneScopeAspectDesigner.HideSolution(1609283);
			while ((setAddress > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609311))
			{
				if ((int)firstContainer[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609287))
				{
					return PaneScopeAspectDesigner.HideSolution(1609291) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609295))
				{
					setAddress += PaneScopeAspectDesigner.HideSolution(1609299);
				}
				else if (RemoveEmulator(firstContainer[setAddress].UncheckEmulator))
				{
					setAddress += PaneScopeAspectDesigner.HideSolution(1609303);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1609307) != 0;
				}
			}

			return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609315);
		}

		/// <summary>
		/// The same backward search as InsertProject, with its own class and result values.
		/// </summary>
		private static bool PublishServer(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{
			if (userDataDisposed == activeAddress)
			{
				return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609319);
			}

			int setAddress = userDataDisposed - PaneScopeAspectDesigner.HideSolution(1609323);
			while ((setAddress < activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609351))
			{
				if ((int)firstContainer[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609327))
				{
					return PaneScopeAspectDesigner.HideSolution(1609331) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609335))
				{
					setAddress -= PaneScopeAspectDesigner.HideSolution(1609339);
				}
				else if (RemoveEmulator(firstContainer[setAddress].UncheckEmulator))
				{
					setAddress -= PaneScopeAspectDesigner.HideSolution(1609343);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1609347) != 0;
				}
			}
			return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609355);
		}

		/// <summary>
		/// The same forward search as FindBuilder, with its own class and result values.
		/// </summary>
		private static bool GenerateResource(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, ImageContext currentNode)
		{
			if (userDataDisposed == activeAddress)
			{
				return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609359);
			}

			int setAddress = userDataDisposed + PaneScopeAspectDesigner.HideSolution(1609363);
			while ((setAddress > activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609391))
			{
				if ((int)firstContainer[setAddress].UncheckEmulator == PaneScopeAspectDesigner.HideSolution(1609367))
				{
					return PaneScopeAspectDesigner.HideSolution(1609371) != 0;
				}
				else if (firstContainer[setAddress].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609375))
				{
					setAddress += PaneScopeAspectDesigner.HideSolution(1609379);
				}
				else if (RemoveEmulator(firstContainer[setAddress].UncheckEmulator))
				{
					setAddress += PaneScopeAspectDesigner.HideSolution(1609383);
				}
				else
				{
					return PaneScopeAspectDesigner.HideSolution(1609387) != 0;
				}
			}

			return (int)currentNode == PaneScopeAspectDesigner.HideSolution(1609395);
		}


		/// <summary>
		/// Appends to the run list, whose head is ClearDomain and whose tail is Allocate, linked
		/// through CleanEditor. The tail is read whenever the head is set, so any other code that
		/// edits the list must keep the two in step.
		/// </summary>
		private static void DisposeActivator(CommandLayout firstContainer, MethodToken activeAddress)
		{
			if (firstContainer.ClearDomain == null)
			{
				firstContainer.ClearDomain = activeAddress;
			}
			else
			{
				firstContainer.Allocate.CleanEditor = activeAddress;
			}

			firstContainer.Allocate = activeAddress;
		}

		/// <summary>
		/// Appends a group to the list headed by NavigateDevice, with SearchConnection as the tail,
		/// linked through ReplaceConnection; the same head and tail rule applies.
		/// </summary>
		private static void SortDisk(CommandLayout firstContainer, ProcessHelper activeAddress)
		{
			if (firstContainer.NavigateDevice == null)
			{
				firstContainer.NavigateDevice = activeAddress;
			}
			else
			{
				firstContainer.SearchConnection.ReplaceConnection = activeAddress;
			}

			firstContainer.SearchConnection = activeAddress;
		}

		/// <summary>
		/// Appends a ConnectionHelper to a group's chain, headed by DetachControl with
		/// FormatPackage as the tail and linked through HideSolution; ListConfig reads both ends of
		/// this chain.
		/// </summary>
		private static void NavigateIcon(ProcessHelper firstContainer, ConnectionHelper activeAddress)
		{
			if (firstContainer.DetachControl == null)
			{
				firstContainer.DetachControl = activeAddress;
			}
			else
			{
				firstContainer.FormatPackage.HideSolution = activeAddress;
			}

			firstContainer.FormatPackage = activeAddress;
		}

		/// <summary>
		/// Finds the extent of the run that starts at activeAddress. subPath records the
		/// QuoteReference of the first included entry, and the scan stops before the first included
		/// entry with a different value, or just after an entry with InsertBookmark set.
		/// queryHeader is the distance covered, so a scan that starts at 5 and stops on 8 reports
		/// 3. currentNode is where the scan stopped, unless it ran past userDataDisposed, in which
		/// case it takes a HideSolution value.
		/// </summary>
		private static bool CheckTeltanex(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed, out int currentNode, out int addressSet, out int queryHeader)
		{
			int header = activeAddress, subPath = PaneScopeAspectDesigner.HideSolution(1609487);

			while ((header > userDataDisposed ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609519))
			{
				int setAddress = firstContainer[header].QuoteReference;
				bool abort = PaneScopeAspectDesigner.HideSolution(1609491) != 0;

				// Only entries whose QuoteReference passes this test take part in the run value
				// and the flag check; other entries are passed over but still counted in the
				// length.
				if ((setAddress == PaneScopeAspectDesigner.HideSolution(1609495) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609499))
				{
					if (firstContainer[header].InsertBookmark)
					{
						abort = PaneScopeAspectDesigner.HideSolution(1609503) != 0;
					}

					if (subPath == PaneScopeAspectDesigner.HideSolution(1609507))
					{
						subPath = setAddress;
					}
					else if ((setAddress == subPath ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609511))
					{
						// Breaking before the increment leaves header on the entry with the new
						// value, so that entry starts the next run.
						break;
					}
				}

				header += PaneScopeAspectDesigner.HideSolution(1609515);

				// Breaking after the increment puts the flagged entry inside this run.
				if (abort)
				{
					break;
				}
			}

			addressSet = subPath;
			queryHeader = header - activeAddress;

			if (header > userDataDisposed)
			{
				currentNode = PaneScopeAspectDesigner.HideSolution(1609523);
				return PaneScopeAspectDesigner.HideSolution(1609527) != 0;
			}

			currentNode = header;
			return PaneScopeAspectDesigner.HideSolution(1609531) != 0;
		}

		/// <summary>
		/// Sets each run's two boundary classes from its neighbours. CopyConfig comes from the
		/// larger of this run's PrintNetwork and the previous run's, using the layout's own value
		/// for the first run. RemoveEmulator comes from the larger of this run's value and the next
		/// run's, using the layout's value for the last run. The larger value is divided by a
		/// HideSolution divisor and the remainder picks one of two classes; for example, a run at 3
		/// between runs at 2 and 4 uses 3 for its leading class and 4 for its trailing one.
		/// </summary>
		private static void EditStub(CommandLayout firstContainer)
		{
			MethodToken header = firstContainer.ClearDomain;

			if (header == null)
			{
				return;
			}

			int subPath = firstContainer.PrintNetwork;
			for (; header != null; header = header.CleanEditor)
			{
				int setAddress;
				if (header.CleanEditor == null)
				{
					setAddress = firstContainer.PrintNetwork;
				}
				else
				{
					setAddress = header.CleanEditor.PrintNetwork;
				}

				int abort = subPath > header.PrintNetwork ? subPath : header.PrintNetwork;
				header.CopyConfig = (ImageContext)(abort % PaneScopeAspectDesigner.HideSolution(1609535) == PaneScopeAspectDesigner.HideSolution(1609539) ? PaneScopeAspectDesigner.HideSolution(1609547) : PaneScopeAspectDesigner.HideSolution(1609543));

				abort = setAddress > header.PrintNetwork ? setAddress : header.PrintNetwork;
				header.RemoveEmulator = (ImageContext)(abort % PaneScopeAspectDesigner.HideSolution(1609551) == PaneScopeAspectDesigner.HideSolution(1609555) ? PaneScopeAspectDesigner.HideSolution(1609563) : PaneScopeAspectDesigner.HideSolution(1609559));

				// Carries this run's value forward as the previous value for the next run.
				subPath = header.PrintNetwork;
			}
		}

		/// <summary>
		/// Copies boundary classes onto each group: the leading class from the first run in its
		/// chain and the trailing class from the last. When the last run's BuildFile flag is set,
		/// the trailing class is recomputed from the larger of the layout's PrintNetwork and the
		/// group's IncreaseDatabase, using the same remainder rule as EditStub.
		/// </summary>
		private static void ListConfig(CommandLayout firstContainer)
		{
			for (ProcessHelper activeAddress = firstContainer.NavigateDevice; activeAddress != null; activeAddress = activeAddress.ReplaceConnection)
			{
				// DetachControl and FormatPackage are read without checks, so every group that
				// reaches this point needs at least one connection.
				activeAddress.DeployProject = activeAddress.DetachControl.OrderPackage.CopyConfig;
				activeAddress.InsertBookmark = activeAddress.FormatPackage.OrderPackage.RemoveEmulator;

				// Only the trailing class is recomputed; the leading class from the first run
				// stays.
				if (activeAddress.FormatPackage.OrderPackage.BuildFile.InsertBookmark)
				{
					int userDataDisposed = firstContainer.PrintNetwork;
					int currentNode = userDataDisposed > activeAddress.IncreaseDatabase ? userDataDisposed : activeAddress.IncreaseDatabase;

					activeAddress.InsertBookmark = (ImageContext)(currentNode % PaneScopeAspectDesigner.HideSolution(1609567) == PaneScopeAspectDesigner.HideSolution(1609571) ? PaneScopeAspectDesigner.HideSolution(1609579) : PaneScopeAspectDesigner.HideSolution(1609575));
				}
			}
		}



		/// <summary>
		/// Wraps the MethodToken constructor, passing the run index, entry array, start and end
		/// positions, run value and length in that order.
		/// </summary>
		private static MethodToken UpdateIcon(int firstContainer, BitmapOptions[] activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader)
		{
			MethodToken setAddress = new MethodToken(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet, queryHeader);

			return setAddress;
		}



		/// <summary>
		/// Class-set test used by RemoveEmulator and DisablePane. Any of three classes gets the
		/// fixed HideSolution outcome, and a fourth class is accepted by equality.
		/// </summary>
		private static bool JoinFile(ImageContext firstContainer)
		{
			return ((int)firstContainer == PaneScopeAspectDesigner.HideSolution(1609583) || (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1609587) || (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1609591)) ? PaneScopeAspectDesigner.HideSolution(1609599) != 0 : (int)firstContainer == PaneScopeAspectDesigner.HideSolution(1609595);
		}

		/// <summary>
		/// Returns the class of the first entry in the run's slice, scanning from IncreaseDatabase
		/// toward InsertBookmark, whose QuoteReference passes the test. A run with no such entry
		/// yields a HideSolution class.
		/// </summary>
		internal static ImageContext SaveActivator(MethodToken firstContainer)
		{
			for (int index = firstContainer.IncreaseDatabase; (index > firstContainer.InsertBookmark ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609615); index += PaneScopeAspectDesigner.HideSolution(1609611))
			{
				if ((firstContainer.UncheckEmulator[index].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609603) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609607))
				{
					return firstContainer.UncheckEmulator[index].UncheckEmulator;
				}
			}

			return (ImageContext)PaneScopeAspectDesigner.HideSolution(1609619);
		}

		/// <summary>
		/// Computes the next value for an opener. The current value is raised by one of two
		/// increments, chosen by its remainder. A result above the layout's SortActivator limit is
		/// replaced by a HideSolution value rather than clamped, and callers compare the result
		/// before pushing.
		/// </summary>
		private static int HideTreeNode(CommandLayout firstContainer, int activeAddress)
		{
			int userDataDisposed;
			if (activeAddress % PaneScopeAspectDesigner.HideSolution(1609623) == PaneScopeAspectDesigner.HideSolution(1609627))
			{
				userDataDisposed = activeAddress + PaneScopeAspectDesigner.HideSolution(1609631);
			}
			else
			{
				userDataDisposed = activeAddress + PaneScopeAspectDesigner.HideSolution(1609635);
			}

			return userDataDisposed > firstContainer.SortActivator ? PaneScopeAspectDesigner.HideSolution(1609639) : userDataDisposed;
		}

		/// <summary>
		/// Works like HideTreeNode, with its own remainder test and increments, but the limit is
		/// SortActivator lowered by a HideSolution amount.
		/// </summary>
		private static int DeployRegistry(CommandLayout firstContainer, int activeAddress)
		{
			int userDataDisposed;
			if (activeAddress % PaneScopeAspectDesigner.HideSolution(1609643) == PaneScopeAspectDesigner.HideSolution(1609647))
			{
				userDataDisposed = activeAddress + PaneScopeAspectDesigner.HideSolution(1609651);
			}
			else
			{
				userDataDisposed = activeAddress + PaneScopeAspectDesigner.HideSolution(1609655);
			}

			return userDataDisposed > firstContainer.SortActivator - PaneScopeAspectDesigner.HideSolution(1609659) ? PaneScopeAspectDesigner.HideSolution(1609663) : userDataDisposed;
		}

		/// <summary>
		/// Scans forward from activeAddress up to userDataDisposed for the first deciding entry.
		/// One class returns one result and two other classes a second. Flagged spans are skipped
		/// whole, an unclosed span returns a third result, and running out of entries returns a
		/// fourth. CleanEditor uses the result to choose between HideTreeNode and DeployRegistry.
		/// </summary>
		private static int CleanPage(BitmapOptions[] firstContainer, int activeAddress, int userDataDisposed)
		{
			int currentNode = activeAddress;
			while (currentNode < userDataDisposed)
			{
				ImageContext setAddress = firstContainer[currentNode].UncheckEmulator;
				if ((int)setAddress == PaneScopeAspectDesigner.HideSolution(1609667))
				{
					return PaneScopeAspectDesigner.HideSolution(1609671);
				}

				if ((int)setAddress == PaneScopeAspectDesigner.HideSolution(1609675) ? PaneScopeAspectDesigner.HideSolution(1609683) != 0 : (int)setAddress == PaneScopeAspectDesigner.HideSolution(1609679))
				{
					return PaneScopeAspectDesigner.HideSolution(1609687);
				}
				else if (firstContainer[currentNode].InsertBookmark)
				{
					int abort;
					bool folderPath = ReplaceConnection(currentNode, firstContainer, out abort);
					if (folderPath)
					{
						currentNode = abort + PaneScopeAspectDesigner.HideSolution(1609691);
					}
					else
					{
						return PaneScopeAspectDesigner.HideSolution(1609695);
					}
				}
				else
				{
					currentNode += PaneScopeAspectDesigner.HideSolution(1609699);
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1609703);
		}

		/// <summary>
		/// Gives every run an array of its own. ClearDomain is sized by GenerateForm and receives
		/// the slice from IncreaseDatabase toward InsertBookmark, rebased so the run's first entry
		/// lands in slot 0; for a run starting at entry 10, entry 12 goes to slot 2. GenerateForm
		/// must cover the slice length, or the copy goes out of range.
		/// </summary>
		private static int ExitReference(MethodToken firstContainer)
		{
			if (firstContainer == null)
			{
				// An empty list returns its own result and creates no arrays.
				return PaneScopeAspectDesigner.HideSolution(1609707);
			}

			for (; firstContainer != null; firstContainer = firstContainer.CleanEditor)
			{
				firstContainer.ClearDomain = new BitmapOptions[firstContainer.GenerateForm];
				for (int currentContainer = firstContainer.IncreaseDatabase; (currentContainer > firstContainer.InsertBookmark ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609715); currentContainer += PaneScopeAspectDesigner.HideSolution(1609711))
				{
					firstContainer.ClearDomain[currentContainer - firstContainer.IncreaseDatabase] = firstContainer.UncheckEmulator[currentContainer];
				}
			}

			return PaneScopeAspectDesigner.HideSolution(1609719);
		}

		/// <summary>
		/// Resets values according to the class kept in IncreaseDatabase rather than
		/// UncheckEmulator, which the passes above rewrite, working up to the layout's CopyConfig
		/// count. A qualifying entry takes the layout's PrintNetwork. The entries before it of one
		/// class, or of a JoinFile class, take it too, until an entry with a different EnablePage
		/// stops the walk.
		/// </summary>
		private static int DisablePane(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609723);

			BitmapOptions[] activeAddress = firstContainer.RemoveEmulator;
			int userDataDisposed = PaneScopeAspectDesigner.HideSolution(1609727), currentNode = firstContainer.CopyConfig;

			for (; userDataDisposed < currentNode; userDataDisposed += PaneScopeAspectDesigner.HideSolution(1609811))
			{
				if ((int)activeAddress[userDataDisposed].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1609731) ? PaneScopeAspectDesigner.HideSolution(1609739) != 0 : (int)activeAddress[userDataDisposed].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1609735))
				{
					if ((activeAddress[userDataDisposed].QuoteReference == firstContainer.PrintNetwork ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609743))
					{
						activeAddress[userDataDisposed].QuoteReference = firstContainer.PrintNetwork;
						firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609747);
					}

					if (userDataDisposed > PaneScopeAspectDesigner.HideSolution(1609751))
					{
						int setAddress = userDataDisposed - PaneScopeAspectDesigner.HideSolution(1609755);
						while ((setAddress < PaneScopeAspectDesigner.HideSolution(1609771) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609775))
						{
							if ((int)activeAddress[setAddress].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1609759))
							{
								activeAddress[setAddress].QuoteReference = firstContainer.PrintNetwork;
							}
							else if (JoinFile(activeAddress[setAddress].IncreaseDatabase))
							{
								activeAddress[setAddress].QuoteReference = firstContainer.PrintNetwork;
							}
							else if (activeAddress[setAddress].EnablePage != PaneScopeAspectDesigner.HideSolution(1609763))
							{
								break;
							}
							setAddress -= PaneScopeAspectDesigner.HideSolution(1609767);
						}
					}
				}

				// Trailing entries are reset only at the final entry, and this walk stops at an
				// entry whose QuoteReference fails the test rather than at an EnablePage change.
				if (userDataDisposed == currentNode - PaneScopeAspectDesigner.HideSolution(1609779))
				{
					int setAddress = userDataDisposed;
					while ((setAddress < PaneScopeAspectDesigner.HideSolution(1609803) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609807))
					{
						if ((int)activeAddress[setAddress].IncreaseDatabase == PaneScopeAspectDesigner.HideSolution(1609783))
						{
							activeAddress[setAddress].QuoteReference = firstContainer.PrintNetwork;
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609787);
						}
						else if (JoinFile(activeAddress[setAddress].IncreaseDatabase))
						{
							activeAddress[setAddress].QuoteReference = firstContainer.PrintNetwork;
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609791);
						}
						else if (activeAddress[setAddress].QuoteReference != PaneScopeAspectDesigner.HideSolution(1609795))
						{
							break;
						}
						setAddress -= PaneScopeAspectDesigner.HideSolution(1609799);
					}
				}
			}

			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1609815);
			return PaneScopeAspectDesigner.HideSolution(1609819);
		}

		/// <summary>
		/// Reverses the PrintNetwork values of entries activeAddress through userDataDisposed. The
		/// first loop writes each entry's mirror partner's value into the entry's CopyConfig as
		/// scratch, and the second loop copies the scratch back; a single loop would read values it
		/// had already overwritten. When the cursor moves up one entry as the mirror moves down one
		/// over the range 3 to 6, entry 3 receives entry 6's value, 4 receives 5's, 5 receives 4's
		/// and 6 receives 3's.
		/// </summary>
		private static void CopyAddin(CommandLayout firstContainer, int activeAddress, int userDataDisposed)
		{
			int currentNode = activeAddress, setAddress = userDataDisposed;
			for (; (currentNode > userDataDisposed ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609831); currentNode += PaneScopeAspectDesigner.HideSolution(1609823), setAddress -= PaneScopeAspectDesigner.HideSolution(1609827))
			{
				firstContainer.RemoveEmulator[currentNode].CopyConfig = firstContainer.RemoveEmulator[setAddress].PrintNetwork;
			}

			currentNode = activeAddress;
			for (; (currentNode > userDataDisposed ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609839); currentNode += PaneScopeAspectDesigner.HideSolution(1609835))
			{
				firstContainer.RemoveEmulator[currentNode].PrintNetwork = firstContainer.RemoveEmulator[currentNode].CopyConfig;
			}
		}

		/// <summary>
		/// Reverses stretches of PrintNetwork values level by level. The first loop finds the
		/// highest QuoteReference, and the lowest one that meets the remainder test, among the
		/// qualifying entries; if no entry qualifies, BuildFile is set and the pass ends. Then, for
		/// each level from the highest down to that lowest, each maximal stretch of entries that
		/// passes the level comparison, with entries of one specific value joined into it, is
		/// reversed through CopyAddin.
		/// </summary>
		private static int OpenDeployment(CommandLayout firstContainer)
		{
			firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609843);

			BitmapOptions[] activeAddress = firstContainer.RemoveEmulator;
			int userDataDisposed = PaneScopeAspectDesigner.HideSolution(1609847), currentNode = firstContainer.CopyConfig, setAddress = PaneScopeAspectDesigner.HideSolution(1609851), abort = PaneScopeAspectDesigner.HideSolution(1609855);
			bool folderPath = PaneScopeAspectDesigner.HideSolution(1609859) != 0;

			while (userDataDisposed < currentNode)
			{
				if ((activeAddress[userDataDisposed].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609863) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609867))
				{
					folderPath = PaneScopeAspectDesigner.HideSolution(1609871) != 0;
					// Tracks the highest value; the level loop starts from it.
					if (activeAddress[userDataDisposed].QuoteReference > setAddress)
					{
						setAddress = activeAddress[userDataDisposed].QuoteReference;
					}

					// A value that fails the remainder test takes the fixed HideSolution outcome;
					// a value that passes it replaces the minimum only when it is smaller.
					if (activeAddress[userDataDisposed].QuoteReference % PaneScopeAspectDesigner.HideSolution(1609875) != PaneScopeAspectDesigner.HideSolution(1609879) ? PaneScopeAspectDesigner.HideSolution(1609883) != 0 : activeAddress[userDataDisposed].QuoteReference < abort)
					{
						abort = activeAddress[userDataDisposed].QuoteReference;
					}
				}

				userDataDisposed += PaneScopeAspectDesigner.HideSolution(1609887);
			}

			if (folderPath)
			{
				firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1609891);
				return PaneScopeAspectDesigner.HideSolution(1609895);
			}

			for (int packagePath = setAddress; (packagePath < abort ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609979); packagePath -= PaneScopeAspectDesigner.HideSolution(1609975))
			{
				int lastConnection = PaneScopeAspectDesigner.HideSolution(1609899);
				// Each level rescans from the first entry. CopyAddin changes only PrintNetwork and
				// CopyConfig, so the QuoteReference values read here are the same on every level.
				activeAddress = firstContainer.RemoveEmulator;
				userDataDisposed = PaneScopeAspectDesigner.HideSolution(1609903);
				bool editPath = PaneScopeAspectDesigner.HideSolution(1609907) != 0;
				bool propertyPath = PaneScopeAspectDesigner.HideSolution(1609911) != 0;
				int logPath = PaneScopeAspectDesigner.HideSolution(1609915), buildPath = PaneScopeAspectDesigner.HideSolution(1609919);

				while (lastConnection < firstContainer.CopyConfig)
				{
					if ((activeAddress[userDataDisposed].QuoteReference < packagePath ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609923))
					{
						// The first entry at the level opens a stretch at logPath. Later entries
						// move its end to buildPath and mark that the stretch has more than one
						// entry.
						if ((editPath ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1609927))
						{
							editPath = PaneScopeAspectDesigner.HideSolution(1609931) != 0;
							logPath = lastConnection;
						}
						else
						{
							propertyPath = PaneScopeAspectDesigner.HideSolution(1609935) != 0;
							buildPath = lastConnection;
						}
					}
					else if (activeAddress[userDataDisposed].QuoteReference == PaneScopeAspectDesigner.HideSolution(1609939))
					{
						// An entry of this value extends an open stretch but never opens one.
						if (editPath)
						{
							buildPath = lastConnection;
						}
					}
					else
					{
						editPath = PaneScopeAspectDesigner.HideSolution(1609943) != 0;

						// A stretch is reversed only when its end lies after its start and
						// propertyPath is set; the single & evaluates both sides. Once any stretch
						// has set propertyPath, it stays set for the rest of the level.
						if (buildPath > logPath & propertyPath)
						{
							CopyAddin(firstContainer, logPath, buildPath);
							firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609947);
						}

						logPath = PaneScopeAspectDesigner.HideSolution(1609951);
						buildPath = PaneScopeAspectDesigner.HideSolution(1609955);
					}

					// lastConnection bounds the loop and userDataDisposed indexes the array; both
					// advance each round, so they stay aligned.
					lastConnection += PaneScopeAspectDesigner.HideSolution(1609959);
					userDataDisposed += PaneScopeAspectDesigner.HideSolution(1609963);
				}

				// A stretch that is still open when the entries run out is reversed here, under
				// the same conditions.
				if ((!editPath ? PaneScopeAspectDesigner.HideSolution(1609967) != 0 : buildPath > logPath) & propertyPath)
				{
					CopyAddin(firstContainer, logPath, buildPath);
					firstContainer.GenerateForm = PaneScopeAspectDesigner.HideSolution(1609971);
				}
			}

			firstContainer.BuildFile = (DockingPaneInvoker)PaneScopeAspectDesigner.HideSolution(1609983);
			return PaneScopeAspectDesigner.HideSolution(1609987);
		}
	}
}
