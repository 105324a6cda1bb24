/*
 * Fills a run of packed int values by filtered sampling of a two-dimensional byte grid taken from
 * the source object given to the constructor. The constructor caches the grid buffer, its width
 * and its height. Generate starts the inherited interpolator at the span origin. For each slot it
 * takes the next coordinate and walks a window of grid cells clamped against the grid size,
 * weighting each cell from the inherited weight table. It accumulates three weighted byte reads,
 * divides by the weight total, clamps the sums and packs them with a term derived from
 * currentName.
 */
namespace MivaFen.Inspector
{
	internal class DeploymentConverter : ViewManager
	{
		internal DeploymentConverter(StubDictionary A_0, SpanInterpolator A_1, CommandManager A_2, byte A_3) : base(A_0, A_1, A_2, A_3)
		{
			// rootUri is the per-cell byte stride that Generate multiplies into every buffer
			// offset, so it must match the buffer loaded below.
			this.rootUri = PaneManagerContextEditor.SaveLine(50221);
			this.currentSyncObject = A_0.SaveAspect;
			this.pathCount = A_0.OrderComponent;
			// If DetachVector is not a CommandQueue, the as-cast gives null and the indexer access
			// throws NullReferenceException here, at construction.
			this.currentCategory = ((object)A_0.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(50225)];
		}

		internal override void Generate(int[] A_0, int A_1, int A_2, int A_3, int A_4)
		{
			// The start coordinates are shifted by the inherited addressAvailable and lockMap
			// offsets, and A_4 is the number of slots to produce.
			this.interpolator.Begin((double)(A_2 + this.addressAvailable), (double)(A_3 + this.lockMap), (int)A_4);
			int[] array = new int[PaneManagerContextEditor.SaveLine(49901)];
			int num = PaneManagerContextEditor.SaveLine(49905);
			// exitAssistant is the window size from the weight table. num2 scales it into the
			// limit that both weight loops compare against, and num3 and num4 move each sample
			// point back so the window starts before the coordinate.
			int exitAssistant = (int)this.nextWrapper.ExitAssistant;
			int num2 = exitAssistant << PaneManagerContextEditor.SaveLine(49909);
			int num3 = exitAssistant * this.managerEnabled >> PaneManagerContextEditor.SaveLine(49913);
			int num4 = exitAssistant * this.idAvailable >> PaneManagerContextEditor.SaveLine(49917);
			int num5 = exitAssistant * this.managerEnabled + PaneManagerContextEditor.SaveLine(49921) >> PaneManagerContextEditor.SaveLine(49925);
			short[] editSymbol = this.nextWrapper.EditSymbol;
			for (;;)
			{
				this.interpolator.Coordinates(ref A_2, ref A_3);
				A_2 += this.messageCollection - num3;
				A_3 += this.activeManager - num4;
				int[] array2 = array;
				int num6 = PaneManagerContextEditor.SaveLine(49929);
				int[] array3 = array;
				int num7 = PaneManagerContextEditor.SaveLine(49933);
				int num9;
				// The accumulators are reset for every slot so that one slot's sums never carry
				// into the next.
				array[PaneManagerContextEditor.SaveLine(49937)] = (num9 = PaneManagerContextEditor.SaveLine(49941));
				array3[num7] = (num9 = num9);
				array2[num6] = num9;
				// A shift splits each coordinate into a cell index, and a mask gives a remainder
				// that sets the first weight-table index. Rows then step that index by
				// sessionDisposed and columns step it by rootWindow.
				int num10 = A_3 >> PaneManagerContextEditor.SaveLine(49945);
				int num11 = (PaneManagerContextEditor.SaveLine(49949) - (A_3 & PaneManagerContextEditor.SaveLine(49953))) * this.sessionDisposed >> PaneManagerContextEditor.SaveLine(49957);
				int num12 = PaneManagerContextEditor.SaveLine(49961);
				int num13 = A_2 >> PaneManagerContextEditor.SaveLine(49965);
				int num14 = (PaneManagerContextEditor.SaveLine(49969) - (A_2 & PaneManagerContextEditor.SaveLine(49973))) * this.rootWindow >> PaneManagerContextEditor.SaveLine(49977);
				int num15 = num14;
				int num16 = num13;
				int num17 = num10;
				int num18 = num17;
				int num19 = num16;
				for (;;)
				{
					num18 = num17;
					// The row is clamped against the grid height, so a window reaching past the
					// top or bottom reuses a boundary row instead of reading outside the buffer.
					if (num18 < PaneManagerContextEditor.SaveLine(49981))
					{
						num18 = PaneManagerContextEditor.SaveLine(49985);
					}
					else if ((num18 < this.pathCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(49989))
					{
						num18 = this.pathCount - PaneManagerContextEditor.SaveLine(49993);
					}
					int num20 = (int)editSymbol[num11];
					num14 = num15;
					for (;;)
					{
						num19 = num16;
						if (num19 < PaneManagerContextEditor.SaveLine(49997))
						{
							num19 = PaneManagerContextEditor.SaveLine(50001);
						}
						else if ((num19 < this.currentSyncObject ? 1 : 0) == PaneManagerContextEditor.SaveLine(50005))
						{
							num19 = this.currentSyncObject - PaneManagerContextEditor.SaveLine(50009);
						}
						// Rows are stored in reverse: coordinate row r reads stored row pathCount
						// minus r minus a constant. The offset is that row times the width, plus
						// the column, times the cell stride.
						int num21 = ((this.pathCount - num18 - PaneManagerContextEditor.SaveLine(50013)) * this.currentSyncObject + num19) * this.rootUri;
						// The row weight times the column weight is rounded and shifted down by
						// windowSet under a mask. num12 totals these products for normalization.
						int num22 = num20 * (int)editSymbol[num14] + PaneManagerContextEditor.SaveLine(50017) >> (this.windowSet & PaneManagerContextEditor.SaveLine(50021));
						array[PaneManagerContextEditor.SaveLine(50025)] += (int)this.currentCategory[num21] * num22;
						array[PaneManagerContextEditor.SaveLine(50029)] += (int)this.currentCategory[num21 + PaneManagerContextEditor.SaveLine(50033)] * num22;
						array[PaneManagerContextEditor.SaveLine(50037)] += (int)this.currentCategory[num21 + PaneManagerContextEditor.SaveLine(50041)] * num22;
						num12 += num22;
						num14 += this.rootWindow;
						// The column loop's exit depends on comparing the advanced weight index
						// with num2, and the row loop below exits the same way. The window size
						// therefore follows the weight table rather than a fixed cell count.
						if ((num14 < num2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(50045))
						{
							break;
						}
						num16 += PaneManagerContextEditor.SaveLine(50049);
					}
					num11 += this.sessionDisposed;
					if ((num11 < num2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(50053))
					{
						break;
					}
					num16 = num13;
					num17 += PaneManagerContextEditor.SaveLine(50057);
				}
				// The sums are normalized by the weight total, and a zero total throws
				// DivideByZeroException.
				array[PaneManagerContextEditor.SaveLine(50061)] /= num12;
				array[PaneManagerContextEditor.SaveLine(50065)] /= num12;
				array[PaneManagerContextEditor.SaveLine(50069)] /= num12;
				// Weights are signed shorts, so the sums are clamped both below and above before
				// packing.
				if (array[PaneManagerContextEditor.SaveLine(50073)] < PaneManagerContextEditor.SaveLine(50077))
				{
					array[PaneManagerContextEditor.SaveLine(50081)] = PaneManagerContextEditor.SaveLine(50085);
				}
				if (array[PaneManagerContextEditor.SaveLine(50089)] < PaneManagerContextEditor.SaveLine(50093))
				{
					array[PaneManagerContextEditor.SaveLine(50097)] = PaneManagerContextEditor.SaveLine(50101);
				}
				if (array[PaneManagerContextEditor.SaveLine(50105)] < PaneManagerContextEditor.SaveLine(50109))
				{
					array[PaneManagerContextEditor.SaveLine(50113)] = PaneManagerContextEditor.SaveLine(50117);
				}
				if (array[PaneManagerContextEditor.SaveLine(50121)] > PaneManagerContextEditor.SaveLine(50125))
				{
					array[PaneManagerContextEditor.SaveLine(50129)] = PaneManagerContextEditor.SaveLine(50133);
				}
				if (array[PaneManagerContextEditor.SaveLine(50137)] > PaneManagerContextEditor.SaveLine(50141))
				{
					array[PaneManagerContextEditor.SaveLine(50145)] = PaneManagerContextEditor.SaveLine(50149);
				}
				if (array[PaneManagerContextEditor.SaveLine(50153)] > PaneManagerContextEditor.SaveLine(50157))
				{
					array[PaneManagerContextEditor.SaveLine(50161)] = PaneManagerContextEditor.SaveLine(50165);
				}
				// The first packed term comes from a constant scaled by currentName with rounding,
				// not from the grid. The clamped sums are shifted into the other positions.
				A_0[A_1] = ((PaneManagerContextEditor.SaveLine(50169) * this.currentName + PaneManagerContextEditor.SaveLine(50173) >> PaneManagerContextEditor.SaveLine(50177) << PaneManagerContextEditor.SaveLine(50181)) + (array[PaneManagerContextEditor.SaveLine(50185)] << PaneManagerContextEditor.SaveLine(50189)) + (array[PaneManagerContextEditor.SaveLine(50193)] << PaneManagerContextEditor.SaveLine(50197)) + array[PaneManagerContextEditor.SaveLine(50201)]);
				A_1 += PaneManagerContextEditor.SaveLine(50205);
				// The interpolator is stored back so that the next Coordinates call returns the
				// following position.
				this.interpolator = SpanInterpolator.Increment(this.interpolator);
				// The count is tested after the body, so one value is written even when A_4 starts
				// at or below the bound.
				A_4 -= PaneManagerContextEditor.SaveLine(50209);
				if (A_4 <= PaneManagerContextEditor.SaveLine(50213))
				{
					break;
				}
			}
		}

		protected int windowSet = PaneManagerContextEditor.SaveLine(50217);

		protected byte[] currentCategory;

		protected int currentSyncObject;

		protected int pathCount;
	}
}
