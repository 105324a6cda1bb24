/*
 * Fills a run of packed int values by filtered sampling, where each cell's bytes come from the
 * lookup table given to the constructor. The table entry is the one SelectProcess picks for that
 * cell's column and reversed row. Generate walks the weighted window and refreshes the entry index
 * each time the cell changes. It then normalizes the weighted sums, clamps them, rescales one by
 * currentName and packs the results into one int. Cell indices reach SelectProcess unclamped.
 */
namespace MivaFen.Inspector
{
	internal class StubTable : ViewManager
	{
		internal StubTable(StubDictionary A_0, SpanInterpolator A_1, CommandManager A_2, byte[] A_3, byte A_4) : base(A_0, A_1, A_2, A_4)
		{
			this.rootUri = PaneManagerContextEditor.SaveLine(49485);
			// The table is held by reference, so later changes the caller makes to it are seen by
			// Generate.
			this.dataHeader = A_3;
			this.currentSyncObject = A_0.SaveAspect;
			this.pathCount = A_0.OrderComponent;
			this.currentCategory = ((object)A_0.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(49489)];
		}

		/// <summary>
		/// The base version ignores both arguments and returns one constant, so every cell reads
		/// the same table entry. Because the method is virtual, a derived class can map a column
		/// and row to different entries.
		/// </summary>
		internal virtual int SelectProcess(int A_0, int A_1)
		{
			return PaneManagerContextEditor.SaveLine(49113);
		}

		internal virtual void DetachVector(int A_0, int A_1, int A_2, int A_3, byte[] A_4)
		{
		}

		internal override void Generate(int[] A_0, int A_1, int A_2, int A_3, int A_4)
		{
			// The start coordinates are shifted by the inherited addressAvailable and lockMap
			// offsets, and A_4 is the number of slots to produce.
			this.interpolator.Begin((double)(A_2 + this.addressAvailable), (double)(A_3 + this.lockMap), (int)A_4);
			int[] array = new int[PaneManagerContextEditor.SaveLine(49117)];
			int num = PaneManagerContextEditor.SaveLine(49121);
			int exitAssistant = (int)this.nextWrapper.ExitAssistant;
			// num2 is the limit that both window loops compare their weight index against. num3
			// and num4 move each sample point back by a fraction of the window size taken from the
			// weight table.
			int num2 = exitAssistant << PaneManagerContextEditor.SaveLine(49125);
			int num3 = exitAssistant * this.managerEnabled >> PaneManagerContextEditor.SaveLine(49129);
			int num4 = exitAssistant * this.idAvailable >> PaneManagerContextEditor.SaveLine(49133);
			int num5 = exitAssistant * this.managerEnabled + PaneManagerContextEditor.SaveLine(49137) >> PaneManagerContextEditor.SaveLine(49141);
			short[] editSymbol = this.nextWrapper.EditSymbol;
			for (;;)
			{
				this.interpolator.Coordinates(ref A_2, ref A_3);
				A_2 += this.messageCollection - num3;
				A_3 += this.activeManager - num4;
				int[] array2 = array;
				int num6 = PaneManagerContextEditor.SaveLine(49145);
				int[] array3 = array;
				int num7 = PaneManagerContextEditor.SaveLine(49149);
				int[] array4 = array;
				int num8 = PaneManagerContextEditor.SaveLine(49153);
				int num9;
				// The accumulators are reset for every slot so that sums never carry from one slot
				// into the next.
				array[PaneManagerContextEditor.SaveLine(49157)] = (num9 = PaneManagerContextEditor.SaveLine(49161));
				array4[num8] = (num9 = num9);
				array3[num7] = (num9 = num9);
				array2[num6] = num9;
				// A shift splits each coordinate into a cell index, and a mask gives a remainder
				// that sets the first weight-table index. That index steps by sessionDisposed per
				// row and by rootWindow per column.
				int num10 = A_3 >> PaneManagerContextEditor.SaveLine(49165);
				int num11 = (PaneManagerContextEditor.SaveLine(49169) - (A_3 & PaneManagerContextEditor.SaveLine(49173))) * this.sessionDisposed >> PaneManagerContextEditor.SaveLine(49177);
				int num12 = PaneManagerContextEditor.SaveLine(49181);
				int num13 = A_2 >> PaneManagerContextEditor.SaveLine(49185);
				int num14 = (PaneManagerContextEditor.SaveLine(49189) - (A_2 & PaneManagerContextEditor.SaveLine(49193))) * this.rootWindow >> PaneManagerContextEditor.SaveLine(49197);
				int num15 = num14;
				// The entry for the window's first cell is fetched before the loops begin. The row
				// passed in is reversed to pathCount minus row minus a constant.
				num = this.SelectProcess(num13, this.pathCount - num10 - PaneManagerContextEditor.SaveLine(49201));
				int num16 = num13;
				int num17 = num10;
				for (;;)
				{
					int num18 = (int)editSymbol[num11];
					num14 = num15;
					for (;;)
					{
						// The row weight times the column weight is rounded and shifted down by
						// windowSet under a mask. num12 totals these products for normalization.
						int num19 = num18 * (int)editSymbol[num14] + PaneManagerContextEditor.SaveLine(49205) >> (this.windowSet & PaneManagerContextEditor.SaveLine(49209));
						// The entry index times the entry size gives a byte offset, and the four
						// reads sit at fixed offsets inside that entry.
						array[PaneManagerContextEditor.SaveLine(49213)] += (int)((uint)this.dataHeader[num * PaneManagerContextEditor.SaveLine(49217)]) * num19;
						array[PaneManagerContextEditor.SaveLine(49221)] += (int)((uint)this.dataHeader[num * PaneManagerContextEditor.SaveLine(49225) + PaneManagerContextEditor.SaveLine(49229)]) * num19;
						array[PaneManagerContextEditor.SaveLine(49233)] += (int)((uint)this.dataHeader[num * PaneManagerContextEditor.SaveLine(49237) + PaneManagerContextEditor.SaveLine(49241)]) * num19;
						array[PaneManagerContextEditor.SaveLine(49245)] += (int)((uint)this.dataHeader[num * PaneManagerContextEditor.SaveLine(49249) + PaneManagerContextEditor.SaveLine(49253)]) * num19;
						num12 += num19;
						num14 += this.rootWindow;
						if ((num14 < num2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(49257))
						{
							break;
						}
						num16 += PaneManagerContextEditor.SaveLine(49261);
						// The entry is refetched after each column step; without this, the whole
						// row would be read from the first cell's entry.
						num = this.SelectProcess(num16, this.pathCount - num17 - PaneManagerContextEditor.SaveLine(49265));
					}
					num11 += this.sessionDisposed;
					if ((num11 < num2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(49269))
					{
						break;
					}
					num16 = num13;
					num17 += PaneManagerContextEditor.SaveLine(49273);
					// Starting a new row resets the column to the window's first column and
					// refetches the entry for that cell.
					num = this.SelectProcess(num16, this.pathCount - num17 - PaneManagerContextEditor.SaveLine(49277));
				}
				// The sums are normalized by the weight total, and a zero total throws
				// DivideByZeroException.
				array[PaneManagerContextEditor.SaveLine(49281)] /= num12;
				array[PaneManagerContextEditor.SaveLine(49285)] /= num12;
				array[PaneManagerContextEditor.SaveLine(49289)] /= num12;
				array[PaneManagerContextEditor.SaveLine(49293)] /= num12;
				// Weights are signed shorts, so the sums get lower clamps here, while the upper
				// clamps are split around the rescaling below.
				if (array[PaneManagerContextEditor.SaveLine(49297)] < PaneManagerContextEditor.SaveLine(49301))
				{
					array[PaneManagerContextEditor.SaveLine(49305)] = PaneManagerContextEditor.SaveLine(49309);
				}
				if (array[PaneManagerContextEditor.SaveLine(49313)] < PaneManagerContextEditor.SaveLine(49317))
				{
					array[PaneManagerContextEditor.SaveLine(49321)] = PaneManagerContextEditor.SaveLine(49325);
				}
				if (array[PaneManagerContextEditor.SaveLine(49329)] < PaneManagerContextEditor.SaveLine(49333))
				{
					array[PaneManagerContextEditor.SaveLine(49337)] = PaneManagerContextEditor.SaveLine(49341);
				}
				if (array[PaneManagerContextEditor.SaveLine(49345)] < PaneManagerContextEditor.SaveLine(49349))
				{
					array[PaneManagerContextEditor.SaveLine(49353)] = PaneManagerContextEditor.SaveLine(49357);
				}
				if (array[PaneManagerContextEditor.SaveLine(49361)] > PaneManagerContextEditor.SaveLine(49365))
				{
					array[PaneManagerContextEditor.SaveLine(49369)] = PaneManagerContextEditor.SaveLine(49373);
				}
				// This sum is scaled by currentName with rounding after its upper clamp above, and
				// the remaining upper clamps follow.
				array[PaneManagerContextEditor.SaveLine(49377)] = array[PaneManagerContextEditor.SaveLine(49381)] * this.currentName + PaneManagerContextEditor.SaveLine(49385) >> PaneManagerContextEditor.SaveLine(49389);
				if (array[PaneManagerContextEditor.SaveLine(49393)] > PaneManagerContextEditor.SaveLine(49397))
				{
					array[PaneManagerContextEditor.SaveLine(49401)] = PaneManagerContextEditor.SaveLine(49405);
				}
				if (array[PaneManagerContextEditor.SaveLine(49409)] > PaneManagerContextEditor.SaveLine(49413))
				{
					array[PaneManagerContextEditor.SaveLine(49417)] = PaneManagerContextEditor.SaveLine(49421);
				}
				if (array[PaneManagerContextEditor.SaveLine(49425)] > PaneManagerContextEditor.SaveLine(49429))
				{
					array[PaneManagerContextEditor.SaveLine(49433)] = PaneManagerContextEditor.SaveLine(49437);
				}
				// The clamped values are packed into one int by shifting each into its own
				// position and adding.
				A_0[A_1] = ((array[PaneManagerContextEditor.SaveLine(49441)] << PaneManagerContextEditor.SaveLine(49445)) + (array[PaneManagerContextEditor.SaveLine(49449)] << PaneManagerContextEditor.SaveLine(49453)) + (array[PaneManagerContextEditor.SaveLine(49457)] << PaneManagerContextEditor.SaveLine(49461)) + array[PaneManagerContextEditor.SaveLine(49465)]);
				A_1 += PaneManagerContextEditor.SaveLine(49469);
				// The interpolator is stored back so that the next Coordinates call returns the
				// following position.
				this.interpolator = SpanInterpolator.Increment(this.interpolator);
				// The count is tested after the body, so one value is written even when A_4 starts
				// at or below the bound.
				A_4 -= PaneManagerContextEditor.SaveLine(49473);
				if (A_4 <= PaneManagerContextEditor.SaveLine(49477))
				{
					break;
				}
			}
		}

		/// <summary>
		/// This value is masked before use as the weight-product shift in Generate.
		/// </summary>
		protected int windowSet = PaneManagerContextEditor.SaveLine(49481);

		protected byte[] currentCategory;

		protected int currentSyncObject;

		/// <summary>
		/// Generate uses this only to reverse row indices before they are passed to SelectProcess.
		/// </summary>
		protected int pathCount;

		protected byte[] dataHeader;
	}
}
