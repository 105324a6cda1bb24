/*
 * Builds a rows-by-columns int grid in which cells are tagged with a group number and a slot
 * within that group. DisposeMethod stores the dimensions in fields and marks every cell with a
 * starting value. It then sweeps the grid along diagonals, first one way and then the other,
 * handing each in-range cell that still holds a SaveLine marker to ReplaceComponent, which writes
 * an eight-cell shape for the next group number. At certain (i, j) positions it first runs one of
 * four edge shapes. Every write goes through RebuildAddin, which adjusts out-of-range coordinates
 * and packs the group and slot into one int.
 */
namespace MivaFen.Inspector
{
	/// <summary>
	/// Support class.
	/// </summary>
	internal class FileSite
	{
		/// <summary>
		/// Number of rows.
		/// </summary>
		private int lineAvailable;

		/// <summary>
		/// Number of columns.
		/// </summary>
		private int managerInitialized;

		/// <summary>
		/// Flat row-major grid: cell (row, column) is at row * columns + column, so with 10 rows
		/// and 12 columns, cell (2, 5) is index 29. Each DisposeMethod call replaces it with a new
		/// array.
		/// </summary>
		private int[] activeMessage;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal FileSite()
		{
		}

		/// <summary>
		/// Writes one cell; the parameters are row, column, group number and slot.
		/// </summary>
		private void RebuildAddin( int lineAvailable,
					    int managerInitialized,
					    int activeMessage,
					    int lastPropStore)
		{
			// A row below the SaveLine limit is moved down by the row count, and the column is
			// shifted by an amount computed from the row count modulo a SaveLine value.
			if ( lineAvailable < PaneManagerContextEditor.SaveLine(1236621))
			{
				lineAvailable = lineAvailable + this.lineAvailable;
				managerInitialized = managerInitialized + PaneManagerContextEditor.SaveLine(1236625) - (this.lineAvailable + PaneManagerContextEditor.SaveLine(1236629)) % PaneManagerContextEditor.SaveLine(1236633);
			}

			// The column adjustment runs after the row adjustment, so a cell off both edges gets
			// both shifts in this order. Coordinates still outside the grid afterward make the
			// array write throw IndexOutOfRangeException.
			if ( managerInitialized < PaneManagerContextEditor.SaveLine(1236637) )
			{
				managerInitialized = managerInitialized + this.managerInitialized;
			    lineAvailable = lineAvailable + PaneManagerContextEditor.SaveLine(1236641) - (this.managerInitialized + PaneManagerContextEditor.SaveLine(1236645)) % PaneManagerContextEditor.SaveLine(1236649);
			}
			// Stores the group number times a SaveLine multiplier plus the slot, overwriting
			// whatever the cell held before.
			this.activeMessage[lineAvailable * this.managerInitialized + managerInitialized] = PaneManagerContextEditor.SaveLine(1236653) * activeMessage + lastPropStore;
		}

		/// <summary>
		/// Places one group's eight cells around (row, column). Seven use SaveLine offsets
		/// subtracted from the row, the column or both, and the last uses the coordinates
		/// unchanged. Each cell gets its own slot value.
		/// </summary>
		private void ReplaceComponent(int lineAvailable, 
					       int managerInitialized, 
					       int activeMessage)
		{
			// The set of offsets fixes the shape, so changing one offset pair moves exactly one of
			// the eight cells.
			RebuildAddin(lineAvailable - PaneManagerContextEditor.SaveLine(1236657), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236661), 
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236665));
			RebuildAddin(lineAvailable - PaneManagerContextEditor.SaveLine(1236669), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236673), 
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236677));
			RebuildAddin(lineAvailable - PaneManagerContextEditor.SaveLine(1236681), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236685), 
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236689));
			RebuildAddin(lineAvailable - PaneManagerContextEditor.SaveLine(1236693), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236697),
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236701));
			RebuildAddin(lineAvailable - PaneManagerContextEditor.SaveLine(1236705), 
				  managerInitialized,
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236709));
			RebuildAddin(lineAvailable, 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236713), 
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236717));
			RebuildAddin(lineAvailable, 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236721), 
				  activeMessage, 
				  PaneManagerContextEditor.SaveLine(1236725));
			RebuildAddin(lineAvailable,
				  managerInitialized, 
				  activeMessage,
				  PaneManagerContextEditor.SaveLine(1236729));
		}

		/// <summary>
		/// Edge shape: three cells with rows counted back from the bottom and a fixed column, then
		/// five cells in fixed rows with columns counted back from the right edge. It reads the
		/// dimension fields, so it only works after DisposeMethod has set them.
		/// </summary>
		private void AttachDrive(int lineAvailable)
		{
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236733), 
				  PaneManagerContextEditor.SaveLine(1236737), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236741));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236745), 
				  PaneManagerContextEditor.SaveLine(1236749), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236753));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236757), 
				  PaneManagerContextEditor.SaveLine(1236761), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236765));

			// These five share fixed rows and step back from the right edge, so their positions
			// depend on the column count.
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236769), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236773), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236777));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236781), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236785), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236789));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236793), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236797), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236801));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236805), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236809), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236813));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236817), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236821), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236825));
		}

		/// <summary>
		/// Same three-plus-five layout as AttachDrive, with its own SaveLine offsets and slots.
		/// </summary>
		private void ToggleDatabase(int lineAvailable)
		{
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236829), 
				  PaneManagerContextEditor.SaveLine(1236833), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236837));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236841), 
				  PaneManagerContextEditor.SaveLine(1236845), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236849));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236853), 
				  PaneManagerContextEditor.SaveLine(1236857), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236861));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236865), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236869), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236873));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236877), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236881), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236885));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236889), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236893), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236897));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236901), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236905), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236909));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236913), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236917),
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236921));
		}

		/// <summary>
		/// Eight cells: three counted back from the bottom in a fixed column, then five in fixed
		/// rows counted back from the right.
		/// </summary>
		private void EditConfig(int lineAvailable)
		{
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236925), 
				  PaneManagerContextEditor.SaveLine(1236929), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236933));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236937), 
				  PaneManagerContextEditor.SaveLine(1236941), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236945));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1236949), 
				  PaneManagerContextEditor.SaveLine(1236953), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236957));

			RebuildAddin(PaneManagerContextEditor.SaveLine(1236961), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236965), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236969));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236973), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236977), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236981));

			RebuildAddin(PaneManagerContextEditor.SaveLine(1236985), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1236989), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1236993));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1236997), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237001), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1237005));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1237009), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237013), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1237017));
		}

		/// <summary>
		/// Eight cells: one counted back from the bottom in a fixed column, one counted back from
		/// both the bottom and the right, and six in fixed rows counted back from the right.
		/// </summary>
		private void RemoveProcess(int lineAvailable)
		{
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1237021), 
				  PaneManagerContextEditor.SaveLine(1237025), 
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1237029));
			RebuildAddin(this.lineAvailable - PaneManagerContextEditor.SaveLine(1237033), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237037),
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1237041));

			RebuildAddin(PaneManagerContextEditor.SaveLine(1237045), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237049),
				  lineAvailable,
				  PaneManagerContextEditor.SaveLine(1237053));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1237057), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237061), 
				  lineAvailable, 
				  PaneManagerContextEditor.SaveLine(1237065));


			RebuildAddin(PaneManagerContextEditor.SaveLine(1237069), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237073), 
				  lineAvailable, 
				  PaneManagerContextEditor.SaveLine(1237077));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1237081), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237085), 
				  lineAvailable, 
				  PaneManagerContextEditor.SaveLine(1237089));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1237093), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237097), 
				  lineAvailable, 
				  PaneManagerContextEditor.SaveLine(1237101));
			RebuildAddin(PaneManagerContextEditor.SaveLine(1237105), 
				  managerInitialized - PaneManagerContextEditor.SaveLine(1237109), 
				  lineAvailable, 
				  PaneManagerContextEditor.SaveLine(1237113));
		}

		/// <summary>
		/// Sets the dimension fields first, because every placement helper reads them instead of
		/// taking them as arguments.
		/// </summary>
		internal int[] DisposeMethod(int lineAvailable, int managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;

			activeMessage = new int[lineAvailable * managerInitialized];

		       // Marks every cell with one SaveLine value; the sweeps below start a group only at
		       // cells that equal a SaveLine value.
		       for (int k = PaneManagerContextEditor.SaveLine(1237117); k < lineAvailable; k += PaneManagerContextEditor.SaveLine(1237133))
		       {
			       for (int l = PaneManagerContextEditor.SaveLine(1237121); l < managerInitialized; l += PaneManagerContextEditor.SaveLine(1237129))
			       {
				       activeMessage[k * managerInitialized + l] = PaneManagerContextEditor.SaveLine(1237125);
			       }
		       }

	                // Next group number. Each placement takes the current value and then increases
	                // it, so groups are numbered in the order they are placed.
	                int currVal = PaneManagerContextEditor.SaveLine(1237137);

			int i = PaneManagerContextEditor.SaveLine(1237141);
			int j = PaneManagerContextEditor.SaveLine(1237145);
			do
			{
				// In each outer iteration, the edge shapes are tried before the diagonal sweeps.
				if ((i != lineAvailable ? PaneManagerContextEditor.SaveLine(1237153) : (j == PaneManagerContextEditor.SaveLine(1237149) ? 1 : 0)) != 0)
				{
					int _val = currVal;
					// The old value is kept in _val, so the helper receives the number from before
					// the increase.
					currVal = _val +	PaneManagerContextEditor.SaveLine(1237157);
					AttachDrive(_val);
				}


				// This check and the next two also test the column count modulo a SaveLine value,
				// so which edge shape runs can depend on the grid width.
				if ((!(i == lineAvailable - PaneManagerContextEditor.SaveLine(1237161) && j == 0) ? PaneManagerContextEditor.SaveLine(1237173) : (managerInitialized % PaneManagerContextEditor.SaveLine(1237165) != PaneManagerContextEditor.SaveLine(1237169) ? 1 : 0)) != 0)
				{
					int _val = currVal;
					currVal = _val + PaneManagerContextEditor.SaveLine(1237177);
					ToggleDatabase(_val);
				}


				if ((!(i == lineAvailable - PaneManagerContextEditor.SaveLine(1237181) && j == 0) ? PaneManagerContextEditor.SaveLine(1237193) : (managerInitialized % PaneManagerContextEditor.SaveLine(1237185) == PaneManagerContextEditor.SaveLine(1237189) ? 1 : 0)) != 0)
				{
					int _val = currVal;
					currVal = _val + PaneManagerContextEditor.SaveLine(1237197);
					EditConfig(_val);
				}

				if ((!(i == lineAvailable + PaneManagerContextEditor.SaveLine(1237201) && j == PaneManagerContextEditor.SaveLine(1237205)) ? PaneManagerContextEditor.SaveLine(1237217) : (managerInitialized % PaneManagerContextEditor.SaveLine(1237209) == PaneManagerContextEditor.SaveLine(1237213) ? 1 : 0)) != 0)
				{
					int _val = currVal;
					currVal = _val + PaneManagerContextEditor.SaveLine(1237221);
					RemoveProcess(_val);
				}

				// First sweep: each step subtracts a SaveLine value from i and adds one to j,
				// following one diagonal.
				do
				{
					// The bounds half of the ternary decides first, so the grid is read only when
					// (i, j) is in range.
					if ((!(i < lineAvailable && j >= PaneManagerContextEditor.SaveLine(1237225)) ? PaneManagerContextEditor.SaveLine(1237233) : (activeMessage[i * managerInitialized + j] == PaneManagerContextEditor.SaveLine(1237229) ? 1 : 0)) != 0)
					{
						int _i = i;
						int _j = j;
						int _val = currVal;
						currVal = _val + PaneManagerContextEditor.SaveLine(1237237);
						ReplaceComponent(_i, _j, _val);
					}

					i = i - PaneManagerContextEditor.SaveLine(1237241);
					j = j + PaneManagerContextEditor.SaveLine(1237245);
				}
				while ((i < PaneManagerContextEditor.SaveLine(1237249) ? PaneManagerContextEditor.SaveLine(1237253) : (j < managerInitialized ? 1 : 0)) != 0);

				// Moves the start point before the sweep runs back in the other direction.
				i = i + PaneManagerContextEditor.SaveLine(1237257);
				j = j + PaneManagerContextEditor.SaveLine(1237261);


				// The second sweep mirrors the first: it adds to i, subtracts from j, and uses the
				// same guarded read.
				do
				{
					if ((!(i >= PaneManagerContextEditor.SaveLine(1237265) && j < managerInitialized) ? PaneManagerContextEditor.SaveLine(1237273) : (activeMessage[i * managerInitialized + j] == PaneManagerContextEditor.SaveLine(1237269) ? 1 : 0)) != 0)
					{
						int _i = i;
						int _j = j;
						int _val = currVal;
						currVal = _val + PaneManagerContextEditor.SaveLine(1237277);
						ReplaceComponent(_i, _j, _val);
					}

					i = i + PaneManagerContextEditor.SaveLine(1237281);
					j = j - PaneManagerContextEditor.SaveLine(1237285);
				}
				while ((i >= lineAvailable ? PaneManagerContextEditor.SaveLine(1237297) : ((j < PaneManagerContextEditor.SaveLine(1237289) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1237293) ? 1 : 0)) != 0);

				// Steps to the next pair of diagonals; the outer test compares i with the row
				// count and j with the column count.
				i = i + PaneManagerContextEditor.SaveLine(1237301);
				j = j + PaneManagerContextEditor.SaveLine(1237305);
			}
			while ((i < lineAvailable ? PaneManagerContextEditor.SaveLine(1237309) : (j < managerInitialized ? 1 : 0)) != 0);

			// reset first and last pixel value
			if (activeMessage[lineAvailable * managerInitialized - PaneManagerContextEditor.SaveLine(1237313)] == PaneManagerContextEditor.SaveLine(1237317) )
			{
				// The second write indexes the row above the last, counted back from that row's
				// end; with 10 rows and 12 columns, its index is 108 minus a SaveLine value.
				activeMessage[lineAvailable * managerInitialized - PaneManagerContextEditor.SaveLine(1237321)] = PaneManagerContextEditor.SaveLine(1237325);
				activeMessage[lineAvailable * managerInitialized - managerInitialized - PaneManagerContextEditor.SaveLine(1237329)] = PaneManagerContextEditor.SaveLine(1237333);
			}

			// Returns the array held in the field; a later DisposeMethod call allocates a new one
			// rather than reusing it.
			return activeMessage;
		}
	}
}
