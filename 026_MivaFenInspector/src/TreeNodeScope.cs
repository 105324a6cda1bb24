/*
 * Fills a run of packed int values by filtered sampling of a byte grid taken from the source
 * object, optionally merging in values from a PdfSpanGenerator. Generate first has that generator
 * fill a scratch array for the same span. For each slot it then walks a weighted window of clamped
 * grid cells and accumulates four weighted byte reads. It normalizes the sums, clamps them and
 * packs them with one scaled by currentName. Afterwards, each written value keeps its bits under a
 * mask and gains a masked, currentName-scaled scratch value.
 */
namespace MivaFen.Inspector
{
	internal class TreeNodeScope : ViewManager
	{
		internal TreeNodeScope(StubDictionary A_0, SpanInterpolator A_1, CommandManager A_2, byte A_3, PdfSpanGenerator A_4) : base(A_0, A_1, A_2, A_3)
		{
			this.rootUri = PaneManagerContextEditor.SaveLine(49893);
			this.currentSyncObject = A_0.SaveAspect;
			this.pathCount = A_0.OrderComponent;
			// This may be null, in which case Generate skips both the extra generation and the
			// merge pass.
			this.categorySet = A_4;
			// If DetachVector is not a CommandQueue, the as-cast gives null and the indexer access
			// throws NullReferenceException during construction.
			this.currentCategory = ((object)A_0.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(49897)];
		}

		internal override void Generate(int[] A_0, int A_1, int A_2, int A_3, int A_4)
		{
			// The start coordinates are shifted by the inherited addressAvailable and lockMap
			// offsets, and A_4 is the number of slots to produce.
			this.interpolator.Begin((double)(A_2 + this.addressAvailable), (double)(A_3 + this.lockMap), (int)A_4);
			int[] array = new int[PaneManagerContextEditor.SaveLine(49493)];
			int num = PaneManagerContextEditor.SaveLine(49497);
			// A_1 advances as values are written, so the first slot index is kept here for the
			// merge pass.
			int num2 = A_1;
			int exitAssistant = (int)this.nextWrapper.ExitAssistant;
			// num3 is the limit that both window loops compare their weight index against. num4
			// and num5 move each sample point back by a fraction of the window size from the
			// weight table.
			int num3 = exitAssistant << PaneManagerContextEditor.SaveLine(49501);
			int num4 = exitAssistant * this.managerEnabled >> PaneManagerContextEditor.SaveLine(49505);
			int num5 = exitAssistant * this.idAvailable >> PaneManagerContextEditor.SaveLine(49509);
			int num6 = exitAssistant * this.managerEnabled + PaneManagerContextEditor.SaveLine(49513) >> PaneManagerContextEditor.SaveLine(49517);
			short[] editSymbol = this.nextWrapper.EditSymbol;
			// The scratch array holds one entry per slot, and a negative A_4 makes this allocation
			// throw OverflowException.
			int[] array2 = new int[(int)A_4];
			if (this.categorySet != null)
			{
				// This runs before the main loop because Coordinates rewrites A_2 and A_3 through
				// ref; afterwards they would no longer hold the span origin.
				this.categorySet.Generate(array2, PaneManagerContextEditor.SaveLine(49521), A_2, A_3, (int)A_4);
			}
			for (;;)
			{
				this.interpolator.Coordinates(ref A_2, ref A_3);
				A_2 += this.messageCollection - num4;
				A_3 += this.activeManager - num5;
				int[] array3 = array;
				int num7 = PaneManagerContextEditor.SaveLine(49525);
				int[] array4 = array;
				int num8 = PaneManagerContextEditor.SaveLine(49529);
				int[] array5 = array;
				int num9 = PaneManagerContextEditor.SaveLine(49533);
				int num10;
				array[PaneManagerContextEditor.SaveLine(49537)] = (num10 = PaneManagerContextEditor.SaveLine(49541));
				array5[num9] = (num10 = num10);
				array4[num8] = (num10 = num10);
				array3[num7] = num10;
				// A shift splits each coordinate into a cell index, and a mask gives a remainder
				// that sets the first weight-table index for the row and column loops.
				int num11 = A_3 >> PaneManagerContextEditor.SaveLine(49545);
				int num12 = (PaneManagerContextEditor.SaveLine(49549) - (A_3 & PaneManagerContextEditor.SaveLine(49553))) * this.sessionDisposed >> PaneManagerContextEditor.SaveLine(49557);
				int num13 = PaneManagerContextEditor.SaveLine(49561);
				int num14 = A_2 >> PaneManagerContextEditor.SaveLine(49565);
				int num15 = (PaneManagerContextEditor.SaveLine(49569) - (A_2 & PaneManagerContextEditor.SaveLine(49573))) * this.rootWindow >> PaneManagerContextEditor.SaveLine(49577);
				int num16 = num15;
				int num17 = num14;
				int num18 = num11;
				for (;;)
				{
					int num19 = num18;
					// The row is clamped against the grid height, so a window reaching past the
					// top or bottom reuses a boundary row instead of reading outside
					// currentCategory.
					if (num19 < PaneManagerContextEditor.SaveLine(49581))
					{
						num19 = PaneManagerContextEditor.SaveLine(49585);
					}
					else if ((num19 < this.pathCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(49589))
					{
						num19 = this.pathCount - PaneManagerContextEditor.SaveLine(49593);
					}
					int num20 = (int)editSymbol[num12];
					num15 = num16;
					int num21;
					for (;;)
					{
						num21 = num17;
						// Columns get the same treatment, bounded by the grid width
						// currentSyncObject.
						if (num21 < PaneManagerContextEditor.SaveLine(49597))
						{
							num21 = PaneManagerContextEditor.SaveLine(49601);
						}
						else if ((num21 < this.currentSyncObject ? 1 : 0) == PaneManagerContextEditor.SaveLine(49605))
						{
							num21 = this.currentSyncObject - PaneManagerContextEditor.SaveLine(49609);
						}
						// Rows are stored in reverse: coordinate row r reads stored row pathCount
						// minus r minus a constant. The offset is that row times the width, plus
						// the column, times rootUri.
						int num22 = ((this.pathCount - num19 - PaneManagerContextEditor.SaveLine(49613)) * this.currentSyncObject + num21) * this.rootUri;
						// The row weight times the column weight is rounded and shifted down by
						// windowSet under a mask, and num13 totals these products.
						int num23 = num20 * (int)editSymbol[num15] + PaneManagerContextEditor.SaveLine(49617) >> (this.windowSet & PaneManagerContextEditor.SaveLine(49621));
						array[PaneManagerContextEditor.SaveLine(49625)] += (int)this.currentCategory[num22] * num23;
						array[PaneManagerContextEditor.SaveLine(49629)] += (int)this.currentCategory[num22 + PaneManagerContextEditor.SaveLine(49633)] * num23;
						array[PaneManagerContextEditor.SaveLine(49637)] += (int)this.currentCategory[num22 + PaneManagerContextEditor.SaveLine(49641)] * num23;
						array[PaneManagerContextEditor.SaveLine(49645)] += (int)this.currentCategory[num22 + PaneManagerContextEditor.SaveLine(49649)] * num23;
						num13 += num23;
						num15 += this.rootWindow;
						// Each loop's exit depends on comparing its advanced weight index with
						// num3. The window size therefore follows the weight table rather than a
						// fixed cell count.
						if ((num15 < num3 ? 1 : 0) == PaneManagerContextEditor.SaveLine(49653))
						{
							break;
						}
						num17 += PaneManagerContextEditor.SaveLine(49657);
					}
					num12 += this.sessionDisposed;
					if ((num12 < num3 ? 1 : 0) == PaneManagerContextEditor.SaveLine(49661))
					{
						break;
					}
					num17 = num14;
					num18 += PaneManagerContextEditor.SaveLine(49665);
				}
				// The sums are normalized by the weight total, and a zero total throws
				// DivideByZeroException.
				array[PaneManagerContextEditor.SaveLine(49669)] /= num13;
				array[PaneManagerContextEditor.SaveLine(49673)] /= num13;
				array[PaneManagerContextEditor.SaveLine(49677)] /= num13;
				array[PaneManagerContextEditor.SaveLine(49681)] /= num13;
				// Weights are signed shorts, so the sums are clamped below and then above before
				// packing.
				if (array[PaneManagerContextEditor.SaveLine(49685)] < PaneManagerContextEditor.SaveLine(49689))
				{
					array[PaneManagerContextEditor.SaveLine(49693)] = PaneManagerContextEditor.SaveLine(49697);
				}
				if (array[PaneManagerContextEditor.SaveLine(49701)] < PaneManagerContextEditor.SaveLine(49705))
				{
					array[PaneManagerContextEditor.SaveLine(49709)] = PaneManagerContextEditor.SaveLine(49713);
				}
				if (array[PaneManagerContextEditor.SaveLine(49717)] < PaneManagerContextEditor.SaveLine(49721))
				{
					array[PaneManagerContextEditor.SaveLine(49725)] = PaneManagerContextEditor.SaveLine(49729);
				}
				if (array[PaneManagerContextEditor.SaveLine(49733)] < PaneManagerContextEditor.SaveLine(49737))
				{
					array[PaneManagerContextEditor.SaveLine(49741)] = PaneManagerContextEditor.SaveLine(49745);
				}
				if (array[PaneManagerContextEditor.SaveLine(49749)] > PaneManagerContextEditor.SaveLine(49753))
				{
					array[PaneManagerContextEditor.SaveLine(49757)] = PaneManagerContextEditor.SaveLine(49761);
				}
				if (array[PaneManagerContextEditor.SaveLine(49765)] > PaneManagerContextEditor.SaveLine(49769))
				{
					array[PaneManagerContextEditor.SaveLine(49773)] = PaneManagerContextEditor.SaveLine(49777);
				}
				if (array[PaneManagerContextEditor.SaveLine(49781)] > PaneManagerContextEditor.SaveLine(49785))
				{
					array[PaneManagerContextEditor.SaveLine(49789)] = PaneManagerContextEditor.SaveLine(49793);
				}
				if (array[PaneManagerContextEditor.SaveLine(49797)] > PaneManagerContextEditor.SaveLine(49801))
				{
					array[PaneManagerContextEditor.SaveLine(49805)] = PaneManagerContextEditor.SaveLine(49809);
				}
				// One clamped sum is scaled by currentName with rounding before being shifted into
				// place, while the others are shifted in unchanged.
				A_0[A_1] = ((array[PaneManagerContextEditor.SaveLine(49813)] * this.currentName + PaneManagerContextEditor.SaveLine(49817) >> PaneManagerContextEditor.SaveLine(49821) << PaneManagerContextEditor.SaveLine(49825)) + (array[PaneManagerContextEditor.SaveLine(49829)] << PaneManagerContextEditor.SaveLine(49833)) + (array[PaneManagerContextEditor.SaveLine(49837)] << PaneManagerContextEditor.SaveLine(49841)) + array[PaneManagerContextEditor.SaveLine(49845)]);
				A_1 += PaneManagerContextEditor.SaveLine(49849);
				// The interpolator is stored back so that the next Coordinates call returns the
				// following position.
				this.interpolator = SpanInterpolator.Increment(this.interpolator);
				// The count is tested after the body, so one value is written even when A_4 starts
				// at or below the bound.
				A_4 -= PaneManagerContextEditor.SaveLine(49853);
				if (A_4 <= PaneManagerContextEditor.SaveLine(49857))
				{
					break;
				}
			}
			if (this.categorySet != null)
			{
				// Each scratch entry lines up with the output slot at the same offset from the
				// saved start index num2.
				for (int num24 = PaneManagerContextEditor.SaveLine(49861); num24 < array2.Length; num24 += PaneManagerContextEditor.SaveLine(49885))
				{
					// The written value keeps the bits under the first mask. The scratch value is
					// masked, scaled by currentName with rounding, shifted into place and then
					// added.
					A_0[num2 + num24] = (A_0[num2 + num24] & PaneManagerContextEditor.SaveLine(49865)) + ((array2[num24] & PaneManagerContextEditor.SaveLine(49869)) * this.currentName + PaneManagerContextEditor.SaveLine(49873) >> PaneManagerContextEditor.SaveLine(49877) << PaneManagerContextEditor.SaveLine(49881));
				}
			}
		}

		/// <summary>
		/// This value is masked before use as the weight-product shift in Generate.
		/// </summary>
		protected int windowSet = PaneManagerContextEditor.SaveLine(49889);

		protected byte[] currentCategory;

		/// <summary>
		/// This is the grid width, used as the column clamp limit and as the row stride in buffer
		/// offsets.
		/// </summary>
		protected int currentSyncObject;

		/// <summary>
		/// This is the grid height, used as the row clamp limit and as the base of the reversed row
		/// mapping.
		/// </summary>
		protected int pathCount;

		private PdfSpanGenerator categorySet;
	}
}
