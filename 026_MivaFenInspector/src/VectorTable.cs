/*
 * Chooses one ByteValueSet entry from a static table built at type load, then uses that entry's
 * fields to size and lay out drawing calls. The static constructor fills four tables from
 * PaneManagerContextEditor.SaveLine and ToggleDatabase at fixed keys. ProcessMethod is the shared
 * selector: it returns either the entry indexed by ReplaceStore or the first entry that passes a
 * length test. The accessor overrides each rerun that selection and return one field of the entry.
 * NavigateActivity joins everything: it validates the input, gets the sizes and an ordered value
 * array, then emits rows through JoinPlugin, SelectBitmap and DisableStore.
 */
using System;
namespace MivaFen.Inspector
{
	public class VectorTable : PathResolver
	{
		/// <summary>
		/// Short table read by NavigateActivity at (Value4 + row) and (Value6 + row), each taken
		/// modulo a stored count; every entry read becomes one JoinPlugin call.
		/// </summary>
		private static short[] idAvailable;
		/// <summary>
		/// Second short table. It is read only when the chosen entry's Value5 passes the check in
		/// NavigateActivity, at index (Value5 + row).
		/// </summary>
		private static short[] rootWindow;
		/// <summary>
		/// The entries ProcessMethod searches, in index order. Each is placed by the index stored
		/// with it, so any slot that no stored record names stays null.
		/// </summary>
		private static MivaFen.NetCore.ByteValueSet[] sessionDisposed;
		/// <summary>
		/// Jagged arrays keyed by an entry's Value8; ClearWindow returns the shared array itself,
		/// so a caller that writes into it changes the data every instance sees.
		/// </summary>
		private static int[][] firstPath;
		/// <summary>
		/// Backing field for ReplaceStore. ProcessMethod casts it to int both for a comparison and
		/// as a direct index into sessionDisposed.
		/// </summary>
		private MenuItemProvider lineHeader;
		public VectorTable()
		{
			// NavigateActivity later passes this flag to FormatEmulator.
			nextWrapper = PaneManagerContextEditor.SaveLine(1250167) != 0;
		}
		static VectorTable()
		{
			// Each table takes its length from one key and its contents from ToggleDatabase at a
			// following key. It is built in a local and assigned to the static field only when
			// complete.
			short[] rowAddresses = new short[PaneManagerContextEditor.SaveLine(1250171)];
			PaneManagerContextEditor.ToggleDatabase(rowAddresses, 1250175);
			idAvailable = rowAddresses;
			short[] centerAddresses = new short[PaneManagerContextEditor.SaveLine(1250280)];
			PaneManagerContextEditor.ToggleDatabase(centerAddresses, 1250284);
			rootWindow = centerAddresses;
			MivaFen.NetCore.ByteValueSet[] editors = new MivaFen.NetCore.ByteValueSet[PaneManagerContextEditor.SaveLine(1250389)];
			// Each of the 34 records takes 36 key units: the slot index at key, then eight bytes
			// at key+4 through key+32. For row 2, key is 1250393 + 72 = 1250465, and the bytes
			// come from 1250469 through 1250497.
			for (int row = 0; row < 34; row++)
			{
				int key = 1250393 + row * 36;
				editors[PaneManagerContextEditor.SaveLine(key)] = new MivaFen.NetCore.ByteValueSet(
					(byte)PaneManagerContextEditor.SaveLine(key + 4),
					(byte)PaneManagerContextEditor.SaveLine(key + 8),
					(byte)PaneManagerContextEditor.SaveLine(key + 12),
					(byte)PaneManagerContextEditor.SaveLine(key + 16),
					(byte)PaneManagerContextEditor.SaveLine(key + 20),
					(byte)PaneManagerContextEditor.SaveLine(key + 24),
					(byte)PaneManagerContextEditor.SaveLine(key + 28),
					(byte)PaneManagerContextEditor.SaveLine(key + 32));
			}
			sessionDisposed = editors;
			int[] pathKeys = new int[] {
				1251621, 1251642, 1251667, 1251696, 1251729, 1251766, 1251807,
				1251852, 1251901, 1251954, 1252011, 1252072, 1252137, 1252206,
				1252279, 1252360, 1252453, 1252566, 1252704, 1252866, 1253052
			};
			// Each path key stores the target index, the length at +4 and the contents from +8.
			// Slots not named by one of the 21 keys stay null.
			int[][] paths = new int[PaneManagerContextEditor.SaveLine(1251617)][];
			foreach (int key in pathKeys)
			{
				int index = PaneManagerContextEditor.SaveLine(key);
				int[] path = new int[PaneManagerContextEditor.SaveLine(key + 4)];
				PaneManagerContextEditor.ToggleDatabase(path, key + 8);
				paths[index] = path;
			}
			firstPath = paths;
		}
		/// <summary>
		/// Plain get/set with no range check; the value steers which entry ProcessMethod returns.
		/// </summary>
		public MivaFen.Inspector.MenuItemProvider ReplaceStore
		{
			get
			{
				return this.lineHeader;
			}
			set
			{
				this.lineHeader = value;
			}
		}
		/// <summary>
		/// Passing null makes ProcessMethod search with DetachForm's output. With an entry, the
		/// result is (k1*Value2 + k2 + k3 + m + CopyRegistry + AttachReference) * reasonToken,
		/// where m switches on a Value5 test; with none, a stored default is returned.
		/// </summary>
		protected override double GenerateBuilder()
		{
			double a = PaneManagerContextEditor.AttachDrive(1249827);
			MivaFen.NetCore.ByteValueSet b = this.ProcessMethod(null);
			if (b != null)
			{
				double m = PaneManagerContextEditor.AttachDrive(1249835);
				if (((int)b.Value5 == PaneManagerContextEditor.SaveLine(1249843) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1249847))
				{
					m = PaneManagerContextEditor.AttachDrive(1249851);
				}
				a = ((PaneManagerContextEditor.SaveLine(1249859) * b.Value2 + PaneManagerContextEditor.SaveLine(1249863) + PaneManagerContextEditor.SaveLine(1249867) + m + this.CopyRegistry + this.AttachReference) * reasonToken);
			}
			return a;
		}
		protected override double ReduceOptions()
		{
			double a = PaneManagerContextEditor.AttachDrive(1249871);
			MivaFen.NetCore.ByteValueSet b = this.ProcessMethod(null);
			if (b != null)
			{
				// Value1 is scaled by nextWindow, not by reasonToken.
				a = (b.Value1 * nextWindow + (this.CopyMenu + this.IncreaseCommand) * reasonToken);
			}
			return a;
		}
		private MivaFen.NetCore.ByteValueSet ProcessMethod(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = null;
			// The 1-or-0 result of the lineHeader comparison is itself compared with a stored
			// value, so both values decide which branch runs.
			if (((int)this.lineHeader == PaneManagerContextEditor.SaveLine(1249879) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1249883))
			{
				a = VectorTable.sessionDisposed[(int)this.lineHeader];
			}
			else
			{
				if (lineAvailable == null)
				{
					// A null input is replaced by DetachForm's output, so the search still has a
					// length to test.
					lineAvailable = this.DetachForm();
				}
				// Start and step come from SaveLine. The first entry whose
				// Length-versus-Difference result equals the stored flag wins; if none does, null
				// is returned.
				for (int m = PaneManagerContextEditor.SaveLine(1249887); m < VectorTable.sessionDisposed.Length; m += PaneManagerContextEditor.SaveLine(1249895))
				{
					if ((lineAvailable.Length > VectorTable.sessionDisposed[m].Difference ? 1 : 0) == PaneManagerContextEditor.SaveLine(1249891))
					{
						a = VectorTable.sessionDisposed[m];
						break;
					}
				}
			}
			return a;
		}
		/// <summary>
		/// When managerEnabled matches a stored value, the base array is copied into a longer one,
		/// with one slot set to a stored value and the old data placed at a stored offset. The
		/// longer length changes what ProcessMethod's search sees.
		/// </summary>
		internal protected override short[] DetachForm()
		{
			short[] a = base.DetachForm();
			if ((int)this.managerEnabled == PaneManagerContextEditor.SaveLine(1249899))
			{
				short[] e = new short[a.Length + PaneManagerContextEditor.SaveLine(1249903)];
				e[PaneManagerContextEditor.SaveLine(1249907)] = (short)PaneManagerContextEditor.SaveLine(1249911);
				System.Array.Copy((System.Array)a, PaneManagerContextEditor.SaveLine(1249915), (System.Array)e, PaneManagerContextEditor.SaveLine(1249919), a.Length);
				a = null;
				a = e;
				e = null;
			}
			return a;
		}
		/// <summary>
		/// Each accessor reruns ProcessMethod, and with it DetachForm when given null, rather than
		/// caching the entry. With no entry it returns a stored value, except ClearWindow, which
		/// returns null.
		/// </summary>
		internal protected override int ResolveXmlFile(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = this.ProcessMethod(lineAvailable);
			if (a != null)
			{
				return a.Value1;
			}
			else
			{
				return PaneManagerContextEditor.SaveLine(1249923);
			}
		}
		internal protected override int CleanSolution(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = this.ProcessMethod(lineAvailable);
			if (a != null)
			{
				return a.Value2;
			}
			else
			{
				return PaneManagerContextEditor.SaveLine(1249927);
			}
		}
		internal protected override int ShowProject(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = this.ProcessMethod(lineAvailable);
			return a != null ? a.Value3 : PaneManagerContextEditor.SaveLine(1249931);
		}
		internal protected override int[] ClearWindow(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = this.ProcessMethod(lineAvailable);
			return a != null ? VectorTable.firstPath[(int)a.Value8] : null;
		}
		internal protected override int UncheckAction(short[] lineAvailable)
		{
			MivaFen.NetCore.ByteValueSet a = this.ProcessMethod(lineAvailable);
			return a != null ? a.Difference : PaneManagerContextEditor.SaveLine(1249935);
		}
		/// <summary>
		/// Run-length encodes fields taken from lineAvailable. Each step extracts x; equal
		/// consecutive values grow the counter e, and a change writes e to a[b], moves b by a
		/// stored step and resets e. For extracted values 1,1,0, the first two make one run that is
		/// written when 0 appears.
		/// </summary>
		private byte[] JoinPlugin(short lineAvailable, bool managerInitialized)
		{
			byte[] a = new byte[managerInitialized ? PaneManagerContextEditor.SaveLine(1249943) : PaneManagerContextEditor.SaveLine(1249939)];
			int b = PaneManagerContextEditor.SaveLine(1249947);
			byte e = (byte)PaneManagerContextEditor.SaveLine(1249951);
			int m = PaneManagerContextEditor.SaveLine(1249955);
			for (int o = PaneManagerContextEditor.SaveLine(1249959); o < PaneManagerContextEditor.SaveLine(1249987); o += PaneManagerContextEditor.SaveLine(1249983))
			{
				// The position o is masked before the shift, then the result is masked to isolate
				// one field.
				int x = lineAvailable >> (o & PaneManagerContextEditor.SaveLine(1249963)) & PaneManagerContextEditor.SaveLine(1249967);
				if (x == m)
				{
					e = (byte)(e + PaneManagerContextEditor.SaveLine(1249971));
				}
				else 
				{
					a[b] = e;
					b -= PaneManagerContextEditor.SaveLine(1249975);
					e = (byte)PaneManagerContextEditor.SaveLine(1249979);
				}
				m = x;
			}
			// The loop writes a run only on a change, so the final run is stored here.
			a[b] = e;
			if (managerInitialized)
			{
				// The longer array from the true case gets one extra slot near its end set to a
				// stored value.
				a[a.Length - PaneManagerContextEditor.SaveLine(1249991)] = (byte)PaneManagerContextEditor.SaveLine(1249995);
			}
			return a;
		}
		internal protected override void NavigateActivity()
		{
			short[] a = this.DetachForm();
			// Rejects input that FormatEmulator flags, before any sizing or drawing.
			if ((this.FormatEmulator(a, nextWrapper) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1249999))
			{
				throw new Resource(IconConverterContextEditor.NavigateXmlFile(51723));
			}
			// e bounds the outer row loop and m the inner loop. Because o is indexed as row*m +
			// column, OrderAssistant must return at least e*m values.
			int e = this.ResolveXmlFile(a);
			int m = this.CleanSolution(a);
			short[] o = this.OrderAssistant(a, e, m);
			// If no size fits, x is null and the x.DetachCommand read below throws.
			MivaFen.NetCore.ByteValueSet x = this.ProcessMethod(a);
			double y = PaneManagerContextEditor.AttachDrive(1250003);
			if (((int)x.Value5 == PaneManagerContextEditor.SaveLine(1250011) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1250015))
			{
				y = PaneManagerContextEditor.AttachDrive(1250019);
			}
			// by is read before RebuildAddin runs, so the row step uses nextWindow as it was then.
			double by = nextWindow;
			if (activeWindow != null)
			{
				syncObject.RebuildAddin(managerSet, nextVersion, EnableProject, UpdateWindow, activeWindow);
			}
			double gs = managerSet + PaneManagerContextEditor.AttachDrive(1250027) * reasonToken;
			double @if = nextVersion + PaneManagerContextEditor.AttachDrive(1250035) * reasonToken;
			// @in starts at Value7 and advances each row; the modulo makes the choice of
			// categorySet row cycle.
			int @in = x.Value7;
			for (int @is = PaneManagerContextEditor.SaveLine(1250043); @is < e; @is += PaneManagerContextEditor.SaveLine(1250163))
			{
				int[] on = PathResolver.categorySet[@in % PaneManagerContextEditor.SaveLine(1250047)];
				@in += PaneManagerContextEditor.SaveLine(1250051);
				// Each row draws a piece from idAvailable, an optional piece from rootWindow, and
				// a second idAvailable piece. The second piece's x offset, k1 + k2*m + y, places
				// it after all m values.
				byte[] @or = this.JoinPlugin(VectorTable.idAvailable[(x.Value4 + @is) % PaneManagerContextEditor.SaveLine(1250055)], PaneManagerContextEditor.SaveLine(1250059) != 0);
				this.DisableStore(gs, @if + @is * by, reasonToken, by, @or, this.cancelSet);
				if (((int)x.Value5 == PaneManagerContextEditor.SaveLine(1250063) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1250067))
				{
					@or = this.JoinPlugin(VectorTable.rootWindow[(x.Value5 + @is) % PaneManagerContextEditor.SaveLine(1250071)], PaneManagerContextEditor.SaveLine(1250075) != 0);
					this.DisableStore(gs + (PaneManagerContextEditor.SaveLine(1250079) + PaneManagerContextEditor.SaveLine(1250083) * (m / PaneManagerContextEditor.SaveLine(1250087))) * reasonToken, @if + @is * by, reasonToken, by, @or, this.cancelSet);
				}
				@or = this.JoinPlugin(VectorTable.idAvailable[(x.Value6 + @is) % PaneManagerContextEditor.SaveLine(1250091)], PaneManagerContextEditor.SaveLine(1250095) != 0);
				this.DisableStore(gs + (PaneManagerContextEditor.SaveLine(1250099) + PaneManagerContextEditor.SaveLine(1250103) * m + y) * reasonToken, @if + @is * by, reasonToken, by, @or, this.cancelSet);
				for (int @add = PaneManagerContextEditor.SaveLine(1250107); @add < m; @add += PaneManagerContextEditor.SaveLine(1250159))
				{
					double @and = PaneManagerContextEditor.AttachDrive(1250111);
					// If Value5 matches, a stored value is used directly; otherwise the test is
					// whether column < m/k agrees with a stored flag. The result is cast to byte
					// and tested for nonzero.
					if ((byte)(((int)x.Value5 == PaneManagerContextEditor.SaveLine(1250119) ? PaneManagerContextEditor.SaveLine(1250131) : (@add < m / PaneManagerContextEditor.SaveLine(1250123) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1250127) ? 1 : 0)) != 0)
					{
						@and = PaneManagerContextEditor.AttachDrive(1250135) * reasonToken;
					}
					int ari = o[@is * m + @add];
					// Each value is mapped through this row's categorySet array before
					// SelectBitmap; the x offset grows with the column, plus @and when the test
					// passed.
					this.DisableStore(gs + PaneManagerContextEditor.AttachDrive(1250143) * reasonToken * @add + PaneManagerContextEditor.AttachDrive(1250151) * reasonToken + @and, @if + @is * by, reasonToken, by, this.SelectBitmap(on[ari]), this.cancelSet);
				}
			}
		}
	}
}
