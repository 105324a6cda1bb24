/*
 * Links two neighbouring items by their anchors. RebuildRegistry finds the current item's entry
 * record in BuildAddin at 2*i and the other item's exit record at 2*i+1, then reads their x and y
 * through ViewDialog. It adjusts AddPackage fields according to the PrintMemory direction and
 * records a link from one item to the other. Before the new link is written, DefUpdate undoes any
 * link already stored at the source.
 */
using System;

 namespace MivaFen.Xamarin.Mac {
	internal class MenuItemSite : DomainQueue {
		ServerToken firstGenerator;
		// set in ctor.
		internal MenuItemSite(ServerToken ownerReport) : base(BookmarkSet.RegisterOutline(82841)) {
			this.firstGenerator = ownerReport;
		}

		public override bool RebuildRegistry(TemplateSet Holder) {
			AssistantInvoker ReplaceDockingPane = Holder.BatchBuildDatabase;
			int OrderBuilder = firstGenerator.RebuildToolbar.OpenOptions(ReplaceDockingPane.FormatVector().DeleteFile);
			// the current glyph needs an entry anchor.
			if (OrderBuilder == -1 || (2 * OrderBuilder >= firstGenerator.BuildAddin.Length || firstGenerator.BuildAddin[2 * OrderBuilder] == null)) {
				return false;
			}
			
			EditorType DeleteProcess = firstGenerator.BuildAddin[2 * OrderBuilder];
			Emulator ToggleNode = Holder.ReduceMemory;
			// The scan is positioned at SplitMemory. If ListTemplate finds no other item, the
			// range from QuoteBookmark[0] to SplitMemory + 1 is passed to SortDockingPane before
			// returning false.
			ToggleNode.DeleteOptions(ReplaceDockingPane.SplitMemory);
			int[] QuoteBookmark = new int[1] {
				0
			};
			if (ToggleNode.ListTemplate(QuoteBookmark) == false) {
				ReplaceDockingPane.SortDockingPane(QuoteBookmark[0], ReplaceDockingPane.SplitMemory + 1);
				return false;
			}

			// the preceding glyph needs an exit anchor.
			int EditDomain = firstGenerator.RebuildToolbar.OpenOptions(ReplaceDockingPane.ToggleTreeNode[
			    ToggleNode.OrderBuilder].DeleteFile);
			if (EditDomain == -1 || 2 * EditDomain + 1 >= firstGenerator.BuildAddin.Length || firstGenerator.BuildAddin[2 * EditDomain + 1] == null) {
				ReplaceDockingPane.SortDockingPane(ToggleNode.OrderBuilder, ReplaceDockingPane.SplitMemory + 1);
				return false;
			}

			EditorType TestCondition = firstGenerator.BuildAddin[2 * EditDomain + 1];
			int index0 = ToggleNode.OrderBuilder;
			int index1 = ReplaceDockingPane.SplitMemory;
			ReplaceDockingPane.ChangeCommand(index0, index1 + 1);

			double entryX, entryY, exitX, exitY;
			TestCondition.ViewDialog(Holder.TestCondition, out exitX, out exitY);
			DeleteProcess.ViewDialog(Holder.TestCondition, out entryX, out entryY);

			IconAttribute[] Status = ReplaceDockingPane.AddPackage;
			int delta;
			// Each direction sets one item's field from its anchor and shifts the other item by
			// its anchor, so the two anchors meet. For example, in case childData, exitX 300.4
			// with index0 QuoteBookmark 10 gives DeleteProcess 310. Then entryX 50.6 with index1
			// QuoteBookmark 5 gives delta 56, which is subtracted from both index1 fields.
			switch (Holder.PrintMemory) {
				case ToolbarFactory.childData:
					Status[index0].DeleteProcess = (int)Math.Round(exitX) + Status[index0].QuoteBookmark;
					delta = (int)Math.Round(entryX) + Status[index1].QuoteBookmark;
					Status[index1].DeleteProcess -= delta;
					Status[index1].QuoteBookmark -= delta;
					break;
				case ToolbarFactory.addressDisposed:
					delta = (int)Math.Round(exitX) + Status[index0].QuoteBookmark;
					Status[index0].DeleteProcess -= delta;
					Status[index0].QuoteBookmark -= delta;
					Status[index1].DeleteProcess = (int)Math.Round(entryX) + Status[index1].QuoteBookmark;
					break;
				case ToolbarFactory.sessionList:
					Status[index0].ToggleNode = (int)Math.Round(exitY) + Status[index0].EditDomain;
					delta = (int)Math.Round(entryY) + Status[index1].EditDomain;
					Status[index1].ToggleNode -= delta;
					Status[index1].EditDomain -= delta;
					break;
				case ToolbarFactory.nextOptions:
					delta = (int)Math.Round(exitY) + Status[index0].EditDomain;
					Status[index0].ToggleNode -= delta;
					Status[index0].EditDomain -= delta;
					Status[index1].ToggleNode = (int)Math.Round(entryY);
					break;
				// This value, like any value not listed, changes no fields.
				case ToolbarFactory.firstGenerator:
					break;
			}

			// Both differences are computed before the swap and negated with it. For example,
			// entryY 20 and exitY 50 give heightDiff -30, which becomes 30 after the swap.
			int widthDiff = (int)Math.Round(entryX - exitX);
			int heightDiff = (int)Math.Round(entryY - exitY);
			
			// swap them unless the right-to-left flag is set
			if ((Holder.ListVector & 1) == 0) {
				int local = index0;
				index0 = index1;
				index1 = local;
				widthDiff *= -1;
				heightDiff *= -1;
			}
			
			// Any link already stored at index0 is cleared before the new one of length index1 -
			// index0 is written.
			DefUpdate(Status, index0, Holder.PrintMemory, index1);
			Status[index0].LoadDevice = 0x02;	// 00000010B
			Status[index0].DeleteOptions = (short)(index1 - index0);
			
			ReplaceDockingPane.windowSet |= 0x08; // 00001000

			// StoreSite.ToggleNode decides whether the offset goes in EditDomain (from y) or
			// QuoteBookmark (from x), the same choice DefUpdate makes.
			if (StoreSite.ToggleNode(Holder.PrintMemory)) {
				Status[index0].EditDomain = heightDiff;
			} else {
				Status[index0].QuoteBookmark = widthDiff;
			}
			
			// When index1 already points back at index0 by the same length, its reverse link and
			// offset are cleared, leaving a single link.
			if (Status[index1].DeleteOptions == -Status[index0].DeleteOptions) { // negate in opposite order
				Status[index1].DeleteOptions = 0x00000000;
				
				if (StoreSite.ToggleNode(Holder.PrintMemory)) {
					Status[index1].EditDomain = 0x00000000;
				} else {
					Status[index1].QuoteBookmark = 0x00000000;
				}
			}

			// SplitMemory advances only on this path; the early false returns leave it as it was.
			ReplaceDockingPane.SplitMemory += 1;

			return true;
		}
		
		/// <summary>
		/// If index0 already holds a link, meaning nonzero DeleteOptions and bit 0x02 set in
		/// LoadDevice, the link is cleared. The chain starting at its target is then reversed so
		/// the target points back at index0 with negated length and offset, stopping at index1. For
		/// example, index0 2 with length 3 leaves index 5 with DeleteOptions -3.
		/// </summary>
		void DefUpdate(IconAttribute[] Status, int index0, ToolbarFactory Holder, int index1) {
			// prepare
			int prevSpanLen = Status[index0].DeleteOptions;
			int prevSpanStyle = Status[index0].LoadDevice;
			
			if (prevSpanLen == 0 || (prevSpanStyle & 0x02) == 0) {
				// no update required
				return;
			}
			
			Status[index0].DeleteOptions = 0x00000000;
			int index = index0 + prevSpanLen;
			if (index == index1) {
				return;
			}
			
			// Recursing first lets the target release its own onward link before it is turned back
			// toward index0.
			DefUpdate(Status, index, Holder, index1);

			if (StoreSite.ToggleNode(Holder)) {
				Status[index].EditDomain = -1 * Status[index0].EditDomain;
			} else {
				Status[index].QuoteBookmark = -1 * Status[index0].QuoteBookmark;
			}
			
			Status[index].DeleteOptions = (short)(-1 * prevSpanLen);
			Status[index].LoadDevice = (byte)(prevSpanStyle);
		}
	}
}
