/*
 * Stores a two-dimensional buffer as one array per row, either byte[][] or int[][], on top of
 * ComponentInfo<T>. At construction it sets addressMap and outputLength according to T, and
 * allocates rows through DisposeActivator when no array is given. CheckTeltanex fills every
 * element with one four-byte value, and PublishServer rewrites elements according to one byte
 * each. NavigateIcon and JoinForm build new buffers from this one, while DisablePane,
 * OpenDeployment and UpdateIcon move rows into streams or byte buffers. Row count and width come
 * from managerInstance and timer in some methods and from generatorCache in others.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector {
	public class ToolboxSerializer<T>: ComponentInfo<T> where T: struct {
		public ToolboxSerializer(int firstContainer, int activeAddress): this(PaneScopeAspectDesigner.HideSolution(41352), PaneScopeAspectDesigner.HideSolution(41356), firstContainer, activeAddress) { }

		public ToolboxSerializer(): this(PaneScopeAspectDesigner.HideSolution(41360), PaneScopeAspectDesigner.HideSolution(41364), PaneScopeAspectDesigner.HideSolution(41368), PaneScopeAspectDesigner.HideSolution(41372)) { }

		/// <summary>
		/// Passes a null array so the main constructor allocates the rows itself.
		/// </summary>
		internal ToolboxSerializer(int firstContainer, int activeAddress, int userDataDisposed, int currentNode): this((T[][])null, firstContainer, activeAddress, userDataDisposed, currentNode) { }

		/// <summary>
		/// The base constructor runs first with the same arguments. addressMap and outputLength are
		/// then fixed by T, and outputLength is the per-element factor EditStub uses when checking
		/// a row width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ToolboxSerializer(T[][] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet): base(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet) {
			if (typeof(T) == typeof(byte)) {
				addressMap = DirectoryList.Tga;
				outputLength = PaneScopeAspectDesigner.HideSolution(41380);
			} else {
				addressMap = DirectoryList.JNet;
				outputLength = PaneScopeAspectDesigner.HideSolution(41388);
			}

			// With no caller array, DisposeActivator builds the rows from the four sizes; a
			// supplied array is used as it is.
			if (firstContainer is null)
				DisposeActivator(activeAddress, userDataDisposed, currentNode, addressSet);

			// These two fields are set after any DisposeActivator call, so any value that call
			// left in them is overwritten.
			handler = PaneScopeAspectDesigner.HideSolution(41392) != 0;
			previousContainer = PaneScopeAspectDesigner.HideSolution(41396);
		}

		/// <summary>
		/// Only forwards to the base. The constructor relies on this override to size rows when no
		/// array is passed.
		/// </summary>
		internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) => base.DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);

		/// <summary>
		/// Fills every row with one four-byte value. Byte storage writes the four arguments, in
		/// argument order, into each step of each row. Int storage packs them into a single int and
		/// stores it in every element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode) {
			if (typeof(T) == typeof(byte)) {
				byte[][] b = RemoveToolbar as byte[][];

				for (int ai = PaneScopeAspectDesigner.HideSolution(40680); ai < b.Length; ai += PaneScopeAspectDesigner.HideSolution(40704)) {
					byte[] c = b[ai];

					for (int bi = PaneScopeAspectDesigner.HideSolution(40684); bi < c.Length; bi += PaneScopeAspectDesigner.HideSolution(40700)) {
						c[bi] = firstContainer;
						c[bi + PaneScopeAspectDesigner.HideSolution(40688)] = activeAddress;
						c[bi + PaneScopeAspectDesigner.HideSolution(40692)] = userDataDisposed;
						c[bi + PaneScopeAspectDesigner.HideSolution(40696)] = currentNode;
					}
				}
			} else {
				// The fields are combined by addition, so the result matches a bitwise OR only
				// while the shifted fields do not overlap.
				int d = (currentNode << PaneScopeAspectDesigner.HideSolution(40708)) + (firstContainer << PaneScopeAspectDesigner.HideSolution(40712)) + (activeAddress << PaneScopeAspectDesigner.HideSolution(40716)) + userDataDisposed;
				int[][] b = RemoveToolbar as int[][];

				for (int ai = PaneScopeAspectDesigner.HideSolution(40720); ai < b.Length; ai += PaneScopeAspectDesigner.HideSolution(40732)) {
					int[] c = b[ai];

					for (int bi = PaneScopeAspectDesigner.HideSolution(40724); bi < c.Length; bi += PaneScopeAspectDesigner.HideSolution(40728))
						c[bi] = d;
				}
			}
		}

		/// <summary>
		/// Rewrites elements in place according to their a byte, but only when CleanPage is set.
		/// Without CleanPage, int storage is instead repacked with its fields in another order, and
		/// byte storage is left unchanged.
		/// </summary>
		internal override void PublishServer() {
			if (typeof(T) == typeof(byte)) {
				if (CleanPage) {
					byte[][] b = RemoveToolbar as byte[][];

					for (int ai = PaneScopeAspectDesigner.HideSolution(40736); ai < b.Length; ai += PaneScopeAspectDesigner.HideSolution(40820)) {
						byte[] c = b[ai];

						for (int bi = PaneScopeAspectDesigner.HideSolution(40740); bi < c.Length; bi += PaneScopeAspectDesigner.HideSolution(40816)) {
							byte a = c[bi + PaneScopeAspectDesigner.HideSolution(40744)];

							// Elements whose a is at or above the threshold are skipped. One exact
							// a value resets all four bytes to a single constant; any other lower
							// a scales each colour byte.
							if (a < PaneScopeAspectDesigner.HideSolution(40748)) {
								if (a == PaneScopeAspectDesigner.HideSolution(40752))
									c[bi] = c[bi + PaneScopeAspectDesigner.HideSolution(40756)] = c[bi + PaneScopeAspectDesigner.HideSolution(40760)] = c[bi + PaneScopeAspectDesigner.HideSolution(40764)] = (byte)PaneScopeAspectDesigner.HideSolution(40768);
								else {
									byte r = c[bi], g = c[bi + PaneScopeAspectDesigner.HideSolution(40772)], b1 = c[bi + PaneScopeAspectDesigner.HideSolution(40776)];
									// Each colour byte becomes (a * value + di) >> shift with di =
									// (K - a) * M. So a weights the original byte and (K - a)
									// weights a fixed term, after which the fourth byte is set to
									// a constant.
									int di = (PaneScopeAspectDesigner.HideSolution(40780) - a) * PaneScopeAspectDesigner.HideSolution(40784);
									r = (byte)((a * r + di) >> PaneScopeAspectDesigner.HideSolution(40788));
									g = (byte)((a * g + di) >> PaneScopeAspectDesigner.HideSolution(40792));
									b1 = (byte)((a * b1 + di) >> PaneScopeAspectDesigner.HideSolution(40796));
									c[bi] = r;
									c[bi + PaneScopeAspectDesigner.HideSolution(40800)] = g;
									c[bi + PaneScopeAspectDesigner.HideSolution(40804)] = b1;
									c[bi + PaneScopeAspectDesigner.HideSolution(40808)] = (byte)PaneScopeAspectDesigner.HideSolution(40812);
								}
							}
						}
					}
				}
			} else {
				int[][] b = RemoveToolbar as int[][];

				if (CleanPage) {
					for (int ai = PaneScopeAspectDesigner.HideSolution(40824); ai < b.Length; ai += PaneScopeAspectDesigner.HideSolution(40908)) {
						int[] c = b[ai];

						for (int bi = PaneScopeAspectDesigner.HideSolution(40828); bi < c.Length; bi += PaneScopeAspectDesigner.HideSolution(40904)) {
							// Unpacks the int by shift and mask. a has no mask, so the byte cast
							// keeps only the low eight bits of the shifted value.
							byte r = (byte)((c[bi] >> PaneScopeAspectDesigner.HideSolution(40832)) & PaneScopeAspectDesigner.HideSolution(40836)), g = (byte)((c[bi] >> PaneScopeAspectDesigner.HideSolution(40840)) & PaneScopeAspectDesigner.HideSolution(40844)), b1 = (byte)(c[bi] & PaneScopeAspectDesigner.HideSolution(40848)), a = (byte)(c[bi] >> PaneScopeAspectDesigner.HideSolution(40852));

							if (a < PaneScopeAspectDesigner.HideSolution(40856)) {
								if (a == PaneScopeAspectDesigner.HideSolution(40860))
									r = g = b1 = a = (byte)PaneScopeAspectDesigner.HideSolution(40864);
								else {
									int di = (PaneScopeAspectDesigner.HideSolution(40868) - a) * PaneScopeAspectDesigner.HideSolution(40872);
									r = (byte)((a * r + di) >> PaneScopeAspectDesigner.HideSolution(40876));
									g = (byte)((a * g + di) >> PaneScopeAspectDesigner.HideSolution(40880));
									b1 = (byte)((a * b1 + di) >> PaneScopeAspectDesigner.HideSolution(40884));
								}
							}

							// Every element is repacked, whether changed or not. The last term is
							// a constant rather than the unpacked a.
							c[bi] = (r << PaneScopeAspectDesigner.HideSolution(40888)) + (g << PaneScopeAspectDesigner.HideSolution(40892)) + (b1 << PaneScopeAspectDesigner.HideSolution(40896)) + PaneScopeAspectDesigner.HideSolution(40900);
						}
					}
				} else {
					for (int ai = PaneScopeAspectDesigner.HideSolution(40912); ai < b.Length; ai += PaneScopeAspectDesigner.HideSolution(40964)) {
						int[] c = b[ai];

						for (int bi = PaneScopeAspectDesigner.HideSolution(40916); bi < c.Length; bi += PaneScopeAspectDesigner.HideSolution(40960)) {
							// Without CleanPage, each int is only re-laid out: four fields are
							// extracted, three are shifted into new places, and a is added
							// unshifted at the bottom.
							byte a = (byte)((c[bi] >> PaneScopeAspectDesigner.HideSolution(40920)) & PaneScopeAspectDesigner.HideSolution(40924)), r = (byte)((c[bi] >> PaneScopeAspectDesigner.HideSolution(40928)) & PaneScopeAspectDesigner.HideSolution(40932)), g = (byte)((c[bi] >> PaneScopeAspectDesigner.HideSolution(40936)) & PaneScopeAspectDesigner.HideSolution(40940)), b1 = (byte)(c[bi] & PaneScopeAspectDesigner.HideSolution(40944));
							c[bi] = (r << PaneScopeAspectDesigner.HideSolution(40948)) + (g << PaneScopeAspectDesigner.HideSolution(40952)) + (b1 << PaneScopeAspectDesigner.HideSolution(40956)) + a;
						}
					}
				}
			}
		}

		/// <summary>
		/// Because == binds tighter than ?:, this reads as follows. With fewer rows than
		/// activeAddress, the result is whether the first constant is nonzero. Otherwise it is
		/// whether the 0/1 outcome of comparing the selected row's length with firstContainer *
		/// outputLength equals the second constant.
		/// </summary>
		internal override bool EditStub(int firstContainer, int activeAddress) {
			T[][] b = RemoveToolbar;
			return (b.Length < activeAddress ? PaneScopeAspectDesigner.HideSolution(40976) : (b[PaneScopeAspectDesigner.HideSolution(40968)].Length < firstContainer * outputLength ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(40972) ? 1 : 0) != 0;
		}

		/// <summary>
		/// Creates a new buffer of the requested size. When addressSet is true it fills that buffer
		/// with the matching sub-region of this one, taking coordinates relative to
		/// generatorCache.firstContainer and generatorCache.activeAddress.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ConfigFactory NavigateIcon(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, bool addressSet) {
			ToolboxSerializer<T> ai = new ToolboxSerializer<T>(firstContainer, activeAddress, userDataDisposed, currentNode);

			if (addressSet) {
				if (typeof(T) == typeof(byte)) {
					byte[][] bi = RemoveToolbar as byte[][], ci = ai.RemoveToolbar as byte[][];

					// For byte storage Array.Copy counts bytes, so the column offset and the width
					// are both scaled by a per-element byte factor.
					for (int di = PaneScopeAspectDesigner.HideSolution(40980); di < currentNode; di += PaneScopeAspectDesigner.HideSolution(40996))
						Array.Copy(bi[activeAddress - generatorCache.activeAddress + di], (firstContainer - generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(40984), ci[di], PaneScopeAspectDesigner.HideSolution(40988), userDataDisposed * PaneScopeAspectDesigner.HideSolution(40992));
				} else {
					int[][] bi = RemoveToolbar as int[][], ci = ai.RemoveToolbar as int[][];

					// For ints Array.Copy counts elements. With a generatorCache origin of (100,
					// 50) and a request at (110, 60), the copy for row index di reads source row
					// 10 + di from element 10, userDataDisposed elements long.
					for (int di = PaneScopeAspectDesigner.HideSolution(41000); di < currentNode; di += PaneScopeAspectDesigner.HideSolution(41008))
						Array.Copy(bi[activeAddress - generatorCache.activeAddress + di], firstContainer - generatorCache.firstContainer, ci[di], PaneScopeAspectDesigner.HideSolution(41004), userDataDisposed);
				}
			}

			return ai;
		}

		/// <summary>
		/// Builds an AspectEventArgs with the same origin and size as generatorCache. It fills its
		/// byte rows from this buffer's rows, read as byte arrays, over managerInstance rows of
		/// timer elements each.
		/// </summary>
		internal AspectEventArgs JoinForm() {
			AspectEventArgs ai = new AspectEventArgs(generatorCache.firstContainer, generatorCache.activeAddress, generatorCache.Publish, generatorCache.ReduceAspect);
			byte[][] bi = RemoveToolbar as byte[][];
			byte[][] ci = ai.RemoveToolbar;

			for (int gs = PaneScopeAspectDesigner.HideSolution(41012); gs < managerInstance; gs += PaneScopeAspectDesigner.HideSolution(41088)) {
				for (int hs = PaneScopeAspectDesigner.HideSolution(41016); hs < timer; hs += PaneScopeAspectDesigner.HideSolution(41084)) {
					// The first destination byte of each element is a weighted sum of three source
					// bytes, with weights from ReduceAspect, converted by the byte cast. A further
					// source byte is then copied across unchanged.
					ci[gs][PaneScopeAspectDesigner.HideSolution(41020) * hs] = (byte)(PaneScopeAspectDesigner.ReduceAspect(41024) * bi[gs][PaneScopeAspectDesigner.HideSolution(41032) * hs] + PaneScopeAspectDesigner.ReduceAspect(41036) * bi[gs][(PaneScopeAspectDesigner.HideSolution(41044) * hs) + PaneScopeAspectDesigner.HideSolution(41048)] + PaneScopeAspectDesigner.ReduceAspect(41052) * bi[gs][(PaneScopeAspectDesigner.HideSolution(41060) * hs) + PaneScopeAspectDesigner.HideSolution(41064)]);
					ci[gs][(PaneScopeAspectDesigner.HideSolution(41068) * hs) + PaneScopeAspectDesigner.HideSolution(41072)] = bi[gs][(PaneScopeAspectDesigner.HideSolution(41076) * hs) + PaneScopeAspectDesigner.HideSolution(41080)];
				}
			}

			return ai;
		}

		/// <summary>
		/// Writes managerInstance rows of timer elements each to the stream. Each row's start
		/// position goes into activeAddress and its byte length into userDataDisposed, so both
		/// arrays need at least managerInstance entries.
		/// </summary>
		internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed) {
			if (typeof(T) == typeof(byte)) {
				byte[][] b = RemoveToolbar as byte[][];

				for (int ai = PaneScopeAspectDesigner.HideSolution(41092); ai < managerInstance; ai += PaneScopeAspectDesigner.HideSolution(41108)) {
					// The (int) cast limits recorded offsets to the int range.
					activeAddress[ai] = (int)firstContainer.Position;
					firstContainer.Write(b[ai], PaneScopeAspectDesigner.HideSolution(41096), timer * PaneScopeAspectDesigner.HideSolution(41100));
					userDataDisposed[ai] = timer * PaneScopeAspectDesigner.HideSolution(41104);
				}
			} else {
				// One scratch row is reused for all rows. Each int row is copied in as bytes and
				// reordered in place before writing, so the stored rows stay unchanged.
				byte[] ai = new byte[timer * PaneScopeAspectDesigner.HideSolution(41112)];
				int[][] bi = RemoveToolbar as int[][];

				for (int ai1 = PaneScopeAspectDesigner.HideSolution(41116); ai1 < managerInstance; ai1 += PaneScopeAspectDesigner.HideSolution(41176)) {
					Buffer.BlockCopy(bi[ai1], PaneScopeAspectDesigner.HideSolution(41120), ai, PaneScopeAspectDesigner.HideSolution(41124), timer * PaneScopeAspectDesigner.HideSolution(41128));

					for (int di = PaneScopeAspectDesigner.HideSolution(41132); di < ai.Length; di += PaneScopeAspectDesigner.HideSolution(41160)) {
						byte t = ai[di + PaneScopeAspectDesigner.HideSolution(41136)];
						ai[di + PaneScopeAspectDesigner.HideSolution(41140)] = ai[di];
						ai[di] = t;
						t = ai[di + PaneScopeAspectDesigner.HideSolution(41144)];
						ai[di + PaneScopeAspectDesigner.HideSolution(41148)] = ai[di + PaneScopeAspectDesigner.HideSolution(41152)];
						ai[di + PaneScopeAspectDesigner.HideSolution(41156)] = t;
					}

					activeAddress[ai1] = (int)firstContainer.Position;
					firstContainer.Write(ai, PaneScopeAspectDesigner.HideSolution(41164), timer * PaneScopeAspectDesigner.HideSolution(41168));
					userDataDisposed[ai1] = timer * PaneScopeAspectDesigner.HideSolution(41172);
				}
			}
		}

		/// <summary>
		/// Each row, Publish elements wide in bytes, is passed through one of two writers chosen by
		/// activeAddress, for ReduceAspect rows. userDataDisposed receives each row's start
		/// position and currentNode the bytes the row took in the stream.
		/// </summary>
		internal override void OpenDeployment(Stream firstContainer, GroupToken activeAddress, int[] userDataDisposed, int[] currentNode) {
			int ai = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(41180), bi = generatorCache.ReduceAspect;

			if (typeof(T) == typeof(byte)) {
				byte[][] b = RemoveToolbar as byte[][];

				if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(41184)) {
					for (int di = PaneScopeAspectDesigner.HideSolution(41188); di < bi; di += PaneScopeAspectDesigner.HideSolution(41196)) {
						userDataDisposed[di] = (int)firstContainer.Position;
						MemoryStream c = new MemoryStream(b[di], PaneScopeAspectDesigner.HideSolution(41192), ai);
						// ReplaceConnection returns a length, and Position is set to start plus
						// that length. This way the next row begins right after this one, wherever
						// the call left the stream.
						long gs = ToolbarLayout.ReplaceConnection(c, firstContainer);
						firstContainer.Position = userDataDisposed[di] + gs;
						currentNode[di] = (int)gs;
					}
				} else {
					for (int di = PaneScopeAspectDesigner.HideSolution(41200); di < bi; di += PaneScopeAspectDesigner.HideSolution(41208)) {
						userDataDisposed[di] = (int)firstContainer.Position;
						MemoryStream c = new MemoryStream(b[di], PaneScopeAspectDesigner.HideSolution(41204), ai);
						// In this branch a fresh ProjectSite is made per row, and the row's size
						// is taken from how far the stream position moved.
						ProjectSite gs = new ProjectSite(new QueueType());
						gs.UncheckEmulator(c, firstContainer);
						currentNode[di] = (int)(firstContainer.Position - userDataDisposed[di]);
					}
				}
			} else {
				// Int rows share one scratch buffer exactly one row of ai bytes long.
				// MemoryStream(b) therefore covers just the current reordered row.
				byte[] b = new byte[ai];
				int[][] c = RemoveToolbar as int[][];

				if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(41212)) {
					for (int di = PaneScopeAspectDesigner.HideSolution(41216); di < bi; di += PaneScopeAspectDesigner.HideSolution(41260)) {
						userDataDisposed[di] = (int)firstContainer.Position;
						Buffer.BlockCopy(c[di], PaneScopeAspectDesigner.HideSolution(41220), b, PaneScopeAspectDesigner.HideSolution(41224), ai);

						for (int gs = PaneScopeAspectDesigner.HideSolution(41228); gs < b.Length; gs += PaneScopeAspectDesigner.HideSolution(41256)) {
							byte t = b[gs + PaneScopeAspectDesigner.HideSolution(41232)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41236)] = b[gs];
							b[gs] = t;
							t = b[gs + PaneScopeAspectDesigner.HideSolution(41240)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41244)] = b[gs + PaneScopeAspectDesigner.HideSolution(41248)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41252)] = t;
						}

						MemoryStream d = new MemoryStream(b);
						long hs = ToolbarLayout.ReplaceConnection(d, firstContainer);
						firstContainer.Position = userDataDisposed[di] + hs;
						currentNode[di] = (int)hs;
					}
				} else {
					// Same reordering as the branch above, then the second writer; the size again
					// comes from the change in stream position.
					for (int di = PaneScopeAspectDesigner.HideSolution(41264); di < bi; di += PaneScopeAspectDesigner.HideSolution(41308)) {
						userDataDisposed[di] = (int)firstContainer.Position;
						Buffer.BlockCopy(c[di], PaneScopeAspectDesigner.HideSolution(41268), b, PaneScopeAspectDesigner.HideSolution(41272), ai);

						for (int gs = PaneScopeAspectDesigner.HideSolution(41276); gs < b.Length; gs += PaneScopeAspectDesigner.HideSolution(41304)) {
							byte t = b[gs + PaneScopeAspectDesigner.HideSolution(41280)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41284)] = b[gs];
							b[gs] = t;
							t = b[gs + PaneScopeAspectDesigner.HideSolution(41288)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41292)] = b[gs + PaneScopeAspectDesigner.HideSolution(41296)];
							b[gs + PaneScopeAspectDesigner.HideSolution(41300)] = t;
						}

						MemoryStream d = new MemoryStream(b);
						ProjectSite e = new ProjectSite(new QueueType());
						e.UncheckEmulator(d, firstContainer);
						currentNode[di] = (int)(firstContainer.Position - userDataDisposed[di]);
					}
				}
			}
		}

		/// <summary>
		/// Copies row firstContainer into the caller's buffer at userDataDisposed, Publish elements
		/// scaled to bytes. For int storage only the copied range is reordered, not the stored row.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode) {
			int ai = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(41312);

			if (typeof(T) == typeof(byte)) {
				byte[][] b = RemoveToolbar as byte[][];
				Buffer.BlockCopy(b[firstContainer], PaneScopeAspectDesigner.HideSolution(41316), activeAddress, userDataDisposed, ai);
			} else {
				int[][] b = RemoveToolbar as int[][];
				Buffer.BlockCopy(b[firstContainer], PaneScopeAspectDesigner.HideSolution(41320), activeAddress, userDataDisposed, ai);

				for (int ci = userDataDisposed; ci < ai + userDataDisposed; ci += PaneScopeAspectDesigner.HideSolution(41348)) {
					byte t = activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41324)];
					activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41328)] = activeAddress[ci];
					activeAddress[ci] = t;
					t = activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41332)];
					activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41336)] = activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41340)];
					activeAddress[ci + PaneScopeAspectDesigner.HideSolution(41344)] = t;
				}
			}
		}
	}
}
