/*
 * Upsamples the decoded rows of each colour component to the full output size and hands them out
 * in pieces that fit the caller's output space. The constructor compares each component's input
 * width and height with the output size and picks one expansion method per component, allocating a
 * private row buffer for components that need resampling. CopyMethod upsamples every component for
 * one input row group, then passes rows from colorBuffers to decompressor.syncObjectCache over as
 * many calls as the output space needs, moving to the next row group once all activeWindow rows
 * are out. AddAssembly must run first to prime the row counters.
 */
namespace MivaFen.Inspector {
	internal class AddinLayoutContextEditor : StoreTableContextEditor {
		/// <summary>
		/// Chosen once per component in the constructor and indexed by component number on every
		/// upsampling pass.
		/// </summary>
		private enum UpsampleMethod { NoOp, FullSize, H2V1, H2V2, Integer }
		private ProcessStackContextEditor decompressor;
		private DockingPaneContextContextEditor[] colorBuffers;
		private int[] bufferOffsets;
		private UpsampleMethod[] methods;
		private int currentComponent;
		private int inputRowOffset;
		private int nextRowOut;
		private int rowsToGo;
		/// <summary>
		/// Height in input rows of one row group per component, used to turn a row-group index into
		/// a starting row in the input buffer.
		/// </summary>
		private int[] rowGroupHeights;
		/// <summary>
		/// Horizontal and vertical factors, filled in only for components that use the Integer
		/// method.
		/// </summary>
		private byte[] horizontalExpand;
		private byte[] verticalExpand;

		public AddinLayoutContextEditor(ProcessStackContextEditor decompressor) {
			colorBuffers = new DockingPaneContextContextEditor[PaneManagerContextEditor.SaveLine(2957107)];
			bufferOffsets = new int[PaneManagerContextEditor.SaveLine(2957111)];
			methods = new UpsampleMethod[PaneManagerContextEditor.SaveLine(2957115)];
			rowGroupHeights = new int[PaneManagerContextEditor.SaveLine(2957119)];
			horizontalExpand = new byte[PaneManagerContextEditor.SaveLine(2957123)];
			verticalExpand = new byte[PaneManagerContextEditor.SaveLine(2957127)];
			this.decompressor = decompressor;
			aia = PaneManagerContextEditor.SaveLine(2957131) != 0;
			if (decompressor.variableAvailable) decompressor.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2957135));
			for (int component = 0; component < decompressor.aad; component += 1) {
				DomainLayoutContextEditor info = decompressor.JoinAction[component];
				// The component's size before expansion, scaled from its own factors against
				// decompressor.cancelSet and decompressor.keywordsCollection.
				int inputWidth = info.CopyMethod * info.rootUri / decompressor.cancelSet;
				int inputHeight = info.DisposeGroup * info.currentName / decompressor.keywordsCollection;
				int outputWidth = decompressor.nextVersion;
				int outputHeight = decompressor.activeWindow;
				rowGroupHeights[component] = inputHeight;
				// The checks run in order, so an exact 2x1 or 2x2 ratio takes its own method even
				// though Integer would also fit. Example: input 8 wide and 8 high to output 24 by
				// 16 is neither, but divides evenly, giving Integer with factors 3 and 2.
				if (!info.logHeader) methods[component] = UpsampleMethod.NoOp;
				else if (inputWidth == outputWidth && inputHeight == outputHeight) methods[component] = UpsampleMethod.FullSize;
				else {
					if (inputWidth * 2 == outputWidth && inputHeight == outputHeight) methods[component] = UpsampleMethod.H2V1;
					else if (inputWidth * 2 == outputWidth && inputHeight * 2 == outputHeight) methods[component] = UpsampleMethod.H2V2;
					else if (outputWidth % inputWidth == 0 && outputHeight % inputHeight == 0) {
						methods[component] = UpsampleMethod.Integer;
						horizontalExpand[component] = (byte)(outputWidth / inputWidth);
						verticalExpand[component] = (byte)(outputHeight / inputHeight);
					} else decompressor.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2957175));
					// Only resampled components get their own buffer; FullSize points colorBuffers
					// at the input instead, and NoOp leaves the slot empty.
					DockingPaneContextContextEditor buffer = new DockingPaneContextContextEditor();
					buffer.lineAvailable(MenuItemEventArgsContextEditor.activeMessage(MenuItemQueueContextEditor.activeMessage(decompressor.optionsSet, decompressor.nextVersion), decompressor.activeWindow), null, PaneManagerContextEditor.SaveLine(2957179));
					colorBuffers[component] = buffer;
				}
			}
		}

		public override void AddAssembly() {
			// Setting nextRowOut to the full group height makes the first CopyMethod call upsample
			// a row group straight away; rowsToGo limits the total rows ever emitted.
			nextRowOut = decompressor.activeWindow;
			rowsToGo = decompressor.namesHeader;
		}

		public override void CopyMethod(DockingPaneContextContextEditor[] inputBuffers, ref int inputRowGroup, int inputRowGroupsAvailable, byte[][] output, ref int outputRow, int outputRowsAvailable) {
			// Upsample only once every row of the current group has been sent, so a group split
			// across calls is expanded just once.
			if (nextRowOut >= decompressor.activeWindow) {
				for (int component = 0; component < decompressor.aad; component += 1) {
					// Reset to 0 for every component; FullSize then replaces it with its row
					// offset into the shared input.
					bufferOffsets[component] = 0;
					currentComponent = component;
					inputRowOffset = inputRowGroup * rowGroupHeights[component];
					UpsampleComponent(inputBuffers[component]);
				}
				nextRowOut = 0;
			}
			// Emit the smallest of the rows left in the group, the rows left overall and the free
			// output rows. Example: group height 16, 10 free rows, outputRow 0 gives 10 now; the
			// next call sends the remaining 6.
			int rows = decompressor.activeWindow - nextRowOut;
			if (rows > rowsToGo) rows = rowsToGo;
			// From here outputRowsAvailable means the rows still free after outputRow, not the
			// total.
			outputRowsAvailable -= outputRow;
			if (rows > outputRowsAvailable) rows = outputRowsAvailable;
			decompressor.syncObjectCache.lineAvailable(colorBuffers, bufferOffsets, nextRowOut, output, outputRow, rows);
			outputRow = outputRow + rows;
			rowsToGo -= rows;
			nextRowOut += rows;
			// Moving to the next row group here is what causes the next call to upsample fresh
			// input.
			if (nextRowOut >= decompressor.activeWindow) inputRowGroup = inputRowGroup + 1;
		}

		/// <summary>
		/// Reads currentComponent and inputRowOffset, which CopyMethod sets just before each call.
		/// </summary>
		private void UpsampleComponent(DockingPaneContextContextEditor input) {
			switch (methods[currentComponent]) {
				case UpsampleMethod.NoOp:
					NoOpUpsample();
					return;
				case UpsampleMethod.FullSize:
					FullSizeUpsample(input);
					return;
				case UpsampleMethod.H2V1:
					H2V1Upsample(input);
					return;
				case UpsampleMethod.H2V2:
					H2V2Upsample(input);
					return;
				case UpsampleMethod.Integer:
					IntegerUpsample(input);
					return;
				default:
					decompressor.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2956983));
					return;
			}
		}

		private static void NoOpUpsample() {
		}

		/// <summary>
		/// No copying: the consumer reads straight from the input buffer, starting at this
		/// component's row offset.
		/// </summary>
		private void FullSizeUpsample(DockingPaneContextContextEditor input) {
			colorBuffers[currentComponent] = input;
			bufferOffsets[currentComponent] = inputRowOffset;
		}

		/// <summary>
		/// Writes each input sample twice across one output row, for each of the activeWindow rows.
		/// </summary>
		private void H2V1Upsample(DockingPaneContextContextEditor input) {
			DockingPaneContextContextEditor output = colorBuffers[currentComponent];
			for (int row = 0; row < decompressor.activeWindow; row += 1) {
				byte[] source = input[inputRowOffset + row];
				byte[] target = output[row];
				int inputIndex = 0;
				int outputIndex = 0;
				while (outputIndex < decompressor.optionsSet) {
					byte value = source[inputIndex];
					inputIndex += 1;
					target[outputIndex] = value;
					outputIndex += 1;
					target[outputIndex] = value;
					outputIndex += 1;
				}
			}
		}

		private void H2V2Upsample(DockingPaneContextContextEditor input) {
			DockingPaneContextContextEditor output = colorBuffers[currentComponent];
			int inputRow = 0;
			// outputRow steps by 2 while inputRow steps by 1, so each input row covers two output
			// rows.
			for (int outputRow = 0; outputRow < decompressor.activeWindow; outputRow += 2) {
				byte[] source = input[inputRowOffset + inputRow];
				byte[] target = output[outputRow];
				int inputIndex = 0;
				int outputIndex = 0;
				while (outputIndex < decompressor.optionsSet) {
					byte value = source[inputIndex];
					inputIndex += 1;
					target[outputIndex] = value;
					outputIndex += 1;
					target[outputIndex] = value;
					outputIndex += 1;
				}
				// The row just built is passed to childVariable together with the row below it and
				// a count of 1.
				MenuItemQueueContextEditor.childVariable(output, outputRow, output, outputRow + 1, 1, decompressor.optionsSet);
				inputRow += 1;
			}
		}

		private void IntegerUpsample(DockingPaneContextContextEditor input) {
			DockingPaneContextContextEditor output = colorBuffers[currentComponent];
			int hExpand = horizontalExpand[currentComponent];
			int vExpand = verticalExpand[currentComponent];
			int inputRow = 0;
			int outputRow = 0;
			while (outputRow < decompressor.activeWindow) {
				byte[] source = input[inputRowOffset + inputRow];
				byte[] target = output[outputRow];
				int inputIndex = 0;
				int outputIndex = 0;
				while (outputIndex < decompressor.optionsSet) {
					byte value = source[inputIndex];
					inputIndex += 1;
					// Example with hExpand 3: the first input sample fills output columns 0 to 2,
					// the next fills 3 to 5.
					for (int count = hExpand; count > 0; count -= 1) {
						target[outputIndex] = value;
						outputIndex += 1;
					}
				}
				// The further vExpand - 1 rows below the built row go to childVariable; the call
				// is skipped when vExpand is 0.
				if (vExpand > 0) MenuItemQueueContextEditor.childVariable(output, outputRow, output, outputRow + 1, vExpand - 1, decompressor.optionsSet);
				inputRow += 1;
				outputRow += vExpand;
			}
		}
	}
}
