/*
 * Labels runs of cells in a layout with a table-driven state machine, then hands the cells to the
 * layout span by span. OrderImage first calls ProcessDockingPane, which reads the cells of the
 * given TemplateDesigner and moves between states using transition tables held in Queue. When a
 * state ends a run, ResolveReference stamps every cell of that run with one byte: a cycling color
 * in the high nibble and a run kind in the low nibble. OrderImage then walks the layout in spans
 * marked by ChangeClient and passes each one to InsertBuilder.
 */
using System.Collections;
using System.Collections.Generic;

using Mivoza;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;


namespace MivaFen.Xamarin.iOS
{
	internal class SelectionTree : DiskSite
	{
		public SelectionTree()
		{

		}

		/// <summary>
		/// Always returns false. The cells must be labeled before the span walk begins, so the
		/// ProcessDockingPane call comes first.
		/// </summary>
		public bool OrderImage (BitmapOptions previousOutput, MivaFen.Graphics.Fonts.Otf.OtfFont activeLock, TemplateDesigner lastNames)
		{	
			this.ProcessDockingPane (lastNames);

			int count = lastNames.ReduceAddin;
			int index = 0;
			// With no cells, offset stays 0 and the loop never runs. Otherwise each span runs from
			// index up to the next boundary that ChangeClient reports.
			int offset = ((count != 0) ? lastNames.ChangeClient (0) : 0);
			while (index < count) {
				lastNames.InsertBuilder (index, offset);
				index = offset;
				offset = lastNames.ChangeClient (index);
			}
			return false;
		}

		/// <summary>
		/// Labels cells in the range [activeLock, lastNames) and returns the next color. Colors
		/// cycle from 1 to 15 and wrap back to 1, never 0. For example, color 3 with kind 5 stores
		/// 0x35, and the method returns 4.
		/// </summary>
		int ResolveReference (ProcessCollection[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{	
			for (int i = activeLock; i < lastNames; i++) {
				previousOutput[i].CleanAssistant = (byte)((firstColor << 4) | rootSession);
			}
			firstColor++;
			if (firstColor == 16) {
				firstColor = 1;
			}
			return firstColor;
		}

		void ProcessDockingPane (TemplateDesigner previousOutput)
		{	
			int previous, total, parentIndex, childIndex, lastClass, parentClass, color, current;
			ProcessCollection[] cells = previousOutput.EditIcon;

			current = 31;
			parentIndex = 0;
			childIndex = 0;

			parentClass = 0;

			lastClass = 0;
			total = previousOutput.ReduceAddin;
			previous = total;

			color = 1;
			int child;
			short[] priorityProperties = Queue.optionsAvailable;
			int index;
			short[] childSibling = Queue.previousSyncObject;
			// lastClass is the index of the cell being read. When it reaches total, the only move
			// left is the state's end-of-input transition.
			bool atEnd = lastClass == total;
			
			while (true) {
				if (!atEnd) {
					// States with code 10 mark the start of a run, so the run's first cell is
					// recorded here.
					if (Queue.windowMap [current] == 10) {
						parentIndex = lastClass;
					}

					// Each state owns a pair of bounds at index and index+1. If the cell's
					// OrderTemplate lies inside them, its distance from the lower bound picks the
					// transition. For bounds 10..20 and a value of 13, the offset is 3. Outside
					// the bounds, the state's default value from logCache is used instead.
					index = current << 1;
					int parentReason = Queue.parentReason[current];
					child = Queue.logCache[current];
					short[] transitions = childSibling;
					int baseIndex = parentReason;

					int offset;
					if (child > 0) {
						if (priorityProperties[index] <= cells[lastClass].OrderTemplate) {
							if (cells[lastClass].OrderTemplate <= priorityProperties[index + 1]) {
								offset = cells[lastClass].OrderTemplate - priorityProperties[index];
							}
							else {
								offset = child;
							}
						}
						else {
							offset = child;
						}
					}
					else {
						offset = child;
					}

					child = transitions[baseIndex + offset];
				}
				else if (lastClass == previous && Queue.propStorePosition[current] > 0) {
					child = Queue.propStorePosition[current] - 1;
				}
				else {
					break;
				}

				current = Queue.pathLength[child];
				if (Queue.outputInstance[child] != 0) {
					switch (Queue.outputInstance[child]) {
					case 2:
						// Extends the pending run to include the current cell.
						childIndex = lastClass + 1;
						break;

					case 11:
						childIndex = lastClass + 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 5);
						break;

					case 13:
						// Ends the run before the current cell. Decrementing lastClass makes the
						// loop read that cell again after the increment at the bottom.
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 0);
						break;

					case 14:
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 1);
						break;

					case 17:
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 2);
						break;

					case 19:
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 3);
						break;

					case 15:
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 4);
						previousOutput.nameAvailable |= 0x40;
						break;

					case 16:
						childIndex = lastClass;
						lastClass--;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 5);
						break;

					case 1:
						// Closes the run at the end recorded earlier, and scanning resumes just
						// after it.
						lastClass = childIndex - 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 0);
						break;

					case 3:
						lastClass = childIndex - 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 1);
						break;

					case 7:
						lastClass = childIndex - 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 2);
						break;

					case 8:
						lastClass = childIndex - 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 3);
						break;

					case 4:
						lastClass = childIndex - 1;
						color = this.ResolveReference (cells, parentIndex, childIndex, color, 4);
						previousOutput.nameAvailable |= 0x40;
						break;

					case 6:
						// Code 6 closes the run with the kind remembered by code 18, 5 or 12. With
						// any other parentClass, nothing happens.
						switch (parentClass) {
						case 1:
							lastClass = childIndex - 1;
							color = this.ResolveReference (cells, parentIndex, childIndex, color, 0);
							break;

						case 5:
							lastClass = childIndex - 1;
							color = this.ResolveReference (cells, parentIndex, childIndex, color, 4);
							previousOutput.nameAvailable |= 0x40;
							break;

						case 6:
							lastClass = childIndex - 1;
							color = this.ResolveReference (cells, parentIndex, childIndex, color, 5);
							break;
						}
						break;

					case 18:
						childIndex = lastClass + 1;
						parentClass = 1;
						break;

					case 5:
						childIndex = lastClass + 1;
						parentClass = 5;
						break;

					case 12:
						childIndex = lastClass + 1;
						parentClass = 6;
						break;
					}
				}

				// A state with code 9 clears the run start back to cell 0.
				if (Queue.previousFont[current] == 9) {
					parentIndex = 0;
				}

				atEnd = (lastClass = lastClass + 1) == total;
			}
		}
	}
}
