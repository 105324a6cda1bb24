/*
 * Holds a grid of four-channel values and implements these operations on top of ComponentInfo<T>:
 * filling, in-place channel reordering with alpha blending, copying a sub-region, extracting one
 * channel, and exporting rows. The grid is stored either as byte rows or as int rows, depending on
 * T. Every operation branches on typeof(T) because the layouts differ: byte rows keep one
 * element's channels in consecutive bytes, while int rows pack them into a single int through
 * shifts. Construction without an array hands the dimensions to DisposeActivator, and NavigateIcon
 * relies on that path to build its targets.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
namespace MivaFen.Inspector {
	public class MethodSettings<T> : ComponentInfo<T> where T : struct {
		/// <summary>
		/// The public constructors fill in the missing leading dimensions with HideSolution values
		/// and chain into the four-argument constructor. That constructor passes a null array, so
		/// the dimensions alone decide the content.
		/// </summary>
		public MethodSettings(int info, int activeAddress) :
			this(PaneScopeAspectDesigner.HideSolution(37736), PaneScopeAspectDesigner.HideSolution(37740), info, activeAddress) {
		}

		public MethodSettings() :
			this(PaneScopeAspectDesigner.HideSolution(37744), PaneScopeAspectDesigner.HideSolution(37748), PaneScopeAspectDesigner.HideSolution(37752), PaneScopeAspectDesigner.HideSolution(37756)) {
		}

		/// <summary>
		/// Chains with a null array, which makes the five-argument constructor call
		/// DisposeActivator with these four values instead of adopting existing rows.
		/// </summary>
		internal MethodSettings(int info, int activeAddress, int userDataDisposed, int currentNode)
			: this(null, info, activeAddress, userDataDisposed, currentNode)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal MethodSettings(T[][] info, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
			: base(info, activeAddress, userDataDisposed, currentNode, addressSet) {
			// addressMap and outputLength depend on the layout. outputLength is the per-element
			// factor that EditStub multiplies a requested width by when it checks a row's length.
			if (typeof(T) == typeof(byte)) {
				this.addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(37760);
				this.outputLength = PaneScopeAspectDesigner.HideSolution(37764);
			} else {
				this.addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(37768);
				this.outputLength = PaneScopeAspectDesigner.HideSolution(37772);
			}

			// The base constructor takes a supplied array as it is. The dimensions go to
			// DisposeActivator only when no array is given, so a caller passing rows must already
			// have sized them.
			if (info == null) {
				this.DisposeActivator(activeAddress, userDataDisposed, currentNode, addressSet);
			}

			this.handler = PaneScopeAspectDesigner.HideSolution(37776) != 0;
			this.previousContainer = PaneScopeAspectDesigner.HideSolution(37780);
		}

		internal override void DisposeActivator(int info, int activeAddress, int userDataDisposed, int currentNode) {
			base.DisposeActivator(info, activeAddress, userDataDisposed, currentNode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CheckTeltanex(byte info, byte activeAddress, byte userDataDisposed, byte currentNode) {
			// Writes the four byte arguments into every element. In byte rows they fill each
			// group's consecutive positions in argument order; in int rows they are first packed
			// into one int.
			if (typeof(T) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[][];

				for (int i = PaneScopeAspectDesigner.HideSolution(37224); i < data.Length; i += PaneScopeAspectDesigner.HideSolution(37248)) {
					var array = data[i];
					for (int j = PaneScopeAspectDesigner.HideSolution(37228); j < array.Length; j += PaneScopeAspectDesigner.HideSolution(37244)) {
						array[j] = info;
						array[j + PaneScopeAspectDesigner.HideSolution(37232)] = activeAddress;
						array[j + PaneScopeAspectDesigner.HideSolution(37236)] = userDataDisposed;
						array[j + PaneScopeAspectDesigner.HideSolution(37240)] = currentNode;
					}
				}
			} else {
				// Packing order differs from argument order. currentNode takes the first shift,
				// info the second, activeAddress the third, and userDataDisposed is added
				// unshifted, so it fills the low bits.
				int value = (currentNode << PaneScopeAspectDesigner.HideSolution(37252)) +
							(info << PaneScopeAspectDesigner.HideSolution(37256)) +
							(activeAddress << PaneScopeAspectDesigner.HideSolution(37260)) +
							userDataDisposed;
				var data = this.RemoveToolbar as int[][];

				for (int i = PaneScopeAspectDesigner.HideSolution(37264); i < data.Length; i += PaneScopeAspectDesigner.HideSolution(37276)) {
					var array = data[i];
					for (int j = PaneScopeAspectDesigner.HideSolution(37268); j < array.Length; j += PaneScopeAspectDesigner.HideSolution(37272)) {
						array[j] = value;
					}
				}
			}
		}

		internal override void PublishServer() {
			// For byte rows, first permutes each group's bytes in place; then, only when CleanPage
			// is set, processes each element whose leading channel is below a threshold. The int
			// branch skips the permutation and runs only the CleanPage pass.
			if (typeof(T) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[][];

				for (int i = PaneScopeAspectDesigner.HideSolution(37280); i < data.Length; i += PaneScopeAspectDesigner.HideSolution(37316)) {
					byte[] array = data[i];
					for (int j = PaneScopeAspectDesigner.HideSolution(37284); j < array.Length; j += PaneScopeAspectDesigner.HideSolution(37312)) {
						// The five assignments through temp cycle the group's bytes, and position
						// j is written last from temp. The later pass reads position j as alpha,
						// so the permutation must run before the blending loop or the wrong byte
						// would be tested.
						byte temp = array[j + PaneScopeAspectDesigner.HideSolution(37288)];
						array[j + PaneScopeAspectDesigner.HideSolution(37292)] = array[j + PaneScopeAspectDesigner.HideSolution(37296)];
						array[j + PaneScopeAspectDesigner.HideSolution(37300)] = array[j + PaneScopeAspectDesigner.HideSolution(37304)];
						array[j + PaneScopeAspectDesigner.HideSolution(37308)] = array[j];
						array[j] = temp;
					}
				}

				if (this.CleanPage) {
					for (int i = PaneScopeAspectDesigner.HideSolution(37320); i < data.Length; i += PaneScopeAspectDesigner.HideSolution(37404)) {
						byte[] array = data[i];
						for (int j = PaneScopeAspectDesigner.HideSolution(37324); j < array.Length; j += PaneScopeAspectDesigner.HideSolution(37400)) {
							byte alpha = array[j];
							// Elements at or above the threshold are left untouched. An alpha
							// equal to the special value sets all four bytes to one constant, and
							// any other alpha is blended.
							if (alpha < PaneScopeAspectDesigner.HideSolution(37328)) {
								if (alpha == PaneScopeAspectDesigner.HideSolution(37332)) {
									array[j] = array[j + PaneScopeAspectDesigner.HideSolution(37336)] = array[j + PaneScopeAspectDesigner.HideSolution(37340)] = array[j + PaneScopeAspectDesigner.HideSolution(37344)] = unchecked((byte)PaneScopeAspectDesigner.HideSolution(37348));
								} else {
									byte red = array[j + PaneScopeAspectDesigner.HideSolution(37352)];
									byte green = array[j + PaneScopeAspectDesigner.HideSolution(37356)];
									byte blue = array[j + PaneScopeAspectDesigner.HideSolution(37360)];
									// blend is the share of a fixed background weight that alpha
									// does not cover. Each channel becomes (alpha*channel + blend)
									// shifted right, so a larger alpha keeps more of the original
									// channel, and the alpha byte is then overwritten with a
									// constant.
									int blend = (PaneScopeAspectDesigner.HideSolution(37364) - alpha) * PaneScopeAspectDesigner.HideSolution(37368);

									red = (byte)((alpha * red + blend) >> PaneScopeAspectDesigner.HideSolution(37372));
									green = (byte)((alpha * green + blend) >> PaneScopeAspectDesigner.HideSolution(37376));
									blue = (byte)((alpha * blue + blend) >> PaneScopeAspectDesigner.HideSolution(37380));

									array[j] = (byte)PaneScopeAspectDesigner.HideSolution(37384);
									array[j + PaneScopeAspectDesigner.HideSolution(37388)] = red;
									array[j + PaneScopeAspectDesigner.HideSolution(37392)] = green;
									array[j + PaneScopeAspectDesigner.HideSolution(37396)] = blue;
								}
							}
						}
					}
				}
			} else {
				if (this.CleanPage) {
					var data = this.RemoveToolbar as int[][];

					for (int i = PaneScopeAspectDesigner.HideSolution(37408); i < data.Length; i += PaneScopeAspectDesigner.HideSolution(37480)) {
						var array = data[i];
						for (int j = PaneScopeAspectDesigner.HideSolution(37412); j < array.Length; j += PaneScopeAspectDesigner.HideSolution(37476)) {
							// The int layout reads alpha from the high bits by shifting. It
							// rebuilds the element by adding a constant to the shifted channels
							// rather than writing separate bytes.
							byte alpha = (byte)(array[j] >> PaneScopeAspectDesigner.HideSolution(37416));
							if (alpha < PaneScopeAspectDesigner.HideSolution(37420)) {

								if (alpha == PaneScopeAspectDesigner.HideSolution(37424)) {
									// Keeps only the bits selected by the mask and adds a constant
									// in place of the old alpha-carrying value.
									array[j] = (int)(PaneScopeAspectDesigner.HideSolution(37428) + (array[j] & PaneScopeAspectDesigner.HideSolution(37432)));
								} else {
									byte red = (byte)(array[j] >> PaneScopeAspectDesigner.HideSolution(37436));
									byte green = (byte)(array[j] >> PaneScopeAspectDesigner.HideSolution(37440));
									byte blue = (byte)(array[j]);
									int blend = (PaneScopeAspectDesigner.HideSolution(37444) - alpha) * PaneScopeAspectDesigner.HideSolution(37448);

									red = (byte)((alpha * red + blend) >> PaneScopeAspectDesigner.HideSolution(37452));
									green = (byte)((alpha * green + blend) >> PaneScopeAspectDesigner.HideSolution(37456));
									blue = (byte)((alpha * blue + blend) >> PaneScopeAspectDesigner.HideSolution(37460));

									array[j] = (int)(PaneScopeAspectDesigner.HideSolution(37464) + (red << PaneScopeAspectDesigner.HideSolution(37468)) + (green << PaneScopeAspectDesigner.HideSolution(37472)) + blue);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the HideSolution-derived flag when the grid has fewer rows than activeAddress.
		/// Otherwise it tests whether the first row is shorter than info times outputLength, so
		/// info acts as a width in elements and activeAddress as a row count.
		/// </summary>
		internal override bool EditStub(int info, int activeAddress) {
			var data = this.RemoveToolbar;

			return data.Length < activeAddress ? PaneScopeAspectDesigner.HideSolution(37492) != 0 : (data[PaneScopeAspectDesigner.HideSolution(37484)].Length < info * this.outputLength ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(37488);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ConfigFactory NavigateIcon(int info, int activeAddress, int userDataDisposed, int currentNode, bool addressSet) {
			// The target goes through the null-array constructor, so it is sized from the four
			// arguments. Without addressSet it is returned with that fresh content and nothing is
			// copied.
			var target = new MethodSettings<T>(info, activeAddress, userDataDisposed, currentNode);

			if (addressSet) {
				if (typeof(T) == typeof(byte)) {
					var source = this.RemoveToolbar as byte[][];
					var destination = target.RemoveToolbar as byte[][];

					// Copies currentNode rows of userDataDisposed elements, with rows and columns
					// offset by this instance's origin in generatorCache, so info and
					// activeAddress are absolute coordinates. For example, with origin row 10 and
					// activeAddress 12, target row 0 reads source row 2; in byte rows the start
					// column and length are also scaled per element.
					for (int i = PaneScopeAspectDesigner.HideSolution(37496); i < currentNode; i += PaneScopeAspectDesigner.HideSolution(37512)) {
						Array.Copy(source[activeAddress - this.generatorCache.activeAddress + i], (info - this.generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(37500), destination[i], PaneScopeAspectDesigner.HideSolution(37504), userDataDisposed * PaneScopeAspectDesigner.HideSolution(37508));
					}
				} else {
					var source = this.RemoveToolbar as int[][];
					var destination = target.RemoveToolbar as int[][];

					for (int i = PaneScopeAspectDesigner.HideSolution(37516); i < currentNode; i += PaneScopeAspectDesigner.HideSolution(37524)) {
						Array.Copy(source[activeAddress - this.generatorCache.activeAddress + i], info - this.generatorCache.firstContainer, destination[i], PaneScopeAspectDesigner.HideSolution(37520), userDataDisposed);
					}
				}
			}

			return target;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DeploymentTree HideTreeNode(bool info) {
			// Only int storage is handled; byte storage throws NotSupportedException. The result
			// is a Client sized from this instance's dimension properties and filled for
			// managerInstance rows by timer columns.
			if (typeof(T) == typeof(int)) {
				var container = new Client(this.DisableAspect, this.ChangeVector, this.DisconnectDirectory, this.ReplaceServer);

				var target = container.RemoveToolbar;
				var source = this.RemoveToolbar as int[][];

				// With info set, each output byte is the sum of three masked, shifted fields of
				// the packed int divided by a constant. Otherwise it is a single field taken by
				// shift and mask.
				if (info) {
					for (int i = PaneScopeAspectDesigner.HideSolution(37528); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(37564)) {
						for (int j = PaneScopeAspectDesigner.HideSolution(37532); j < this.timer; j += PaneScopeAspectDesigner.HideSolution(37560)) {
							target[i][j] = (byte)(((source[i][j] >> PaneScopeAspectDesigner.HideSolution(37536) & PaneScopeAspectDesigner.HideSolution(37540)) + (source[i][j] >> PaneScopeAspectDesigner.HideSolution(37544) & PaneScopeAspectDesigner.HideSolution(37548)) + (source[i][j] & PaneScopeAspectDesigner.HideSolution(37552))) / PaneScopeAspectDesigner.HideSolution(37556));
						}
					}
				} else {
					for (int i = PaneScopeAspectDesigner.HideSolution(37568); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(37588)) {
						for (int j = PaneScopeAspectDesigner.HideSolution(37572); j < this.timer; j += PaneScopeAspectDesigner.HideSolution(37584)) {
							target[i][j] = (byte)((source[i][j] >> PaneScopeAspectDesigner.HideSolution(37576)) & PaneScopeAspectDesigner.HideSolution(37580));
						}
					}
				}

				return container;
			} else {
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Writes managerInstance rows to the stream through the reused sequence buffer, so the
		/// stored rows keep their own byte order. activeAddress[i] receives the stream position
		/// where row i starts and userDataDisposed[i] its byte length, so both arrays need at least
		/// managerInstance entries.
		/// </summary>
		internal override void DisablePane(Stream info, int[] activeAddress, int[] userDataDisposed) {
			int pixelsRowLenght = this.timer * PaneScopeAspectDesigner.HideSolution(37592);
			var sequence = new byte[pixelsRowLenght];

			if (typeof(T) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[][];

				for (int i = PaneScopeAspectDesigner.HideSolution(37596); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(37644)) {
					Buffer.BlockCopy(data[i], PaneScopeAspectDesigner.HideSolution(37600), sequence, PaneScopeAspectDesigner.HideSolution(37604), pixelsRowLenght);

					for (int j = PaneScopeAspectDesigner.HideSolution(37608); j < pixelsRowLenght; j += PaneScopeAspectDesigner.HideSolution(37636)) {
						byte b = sequence[j];
						sequence[j] = sequence[j + PaneScopeAspectDesigner.HideSolution(37612)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37616)] = sequence[j + PaneScopeAspectDesigner.HideSolution(37620)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37624)] = sequence[j + PaneScopeAspectDesigner.HideSolution(37628)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37632)] = b;
					}

					// Position is read before Write, so the recorded offset is where this row
					// begins.
					activeAddress[i] = (int)info.Position;

					info.Write(sequence, PaneScopeAspectDesigner.HideSolution(37640), pixelsRowLenght);

					userDataDisposed[i] = pixelsRowLenght;
				}
			} else {
				var data = this.RemoveToolbar as int[][];

				for (int i = PaneScopeAspectDesigner.HideSolution(37648); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(37680)) {
					Buffer.BlockCopy(data[i], PaneScopeAspectDesigner.HideSolution(37652), sequence, PaneScopeAspectDesigner.HideSolution(37656), pixelsRowLenght);

					// For int rows only two bytes of each group trade places, while byte rows get
					// the four-way rotation above.
					for (int j = PaneScopeAspectDesigner.HideSolution(37660); j < sequence.Length; j += PaneScopeAspectDesigner.HideSolution(37672)) {
						byte p = sequence[j + PaneScopeAspectDesigner.HideSolution(37664)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37668)] = sequence[j];
						sequence[j] = p;
					}

					activeAddress[i] = (int)info.Position;

					info.Write(sequence, PaneScopeAspectDesigner.HideSolution(37676), pixelsRowLenght);

					userDataDisposed[i] = pixelsRowLenght;
				}
			}
		}

		/// <summary>
		/// Copies row info from its start into activeAddress at offset userDataDisposed, then
		/// reorders the copied bytes there. The destination must hold userDataDisposed plus
		/// rowLenght bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateIcon(int info, byte[] activeAddress, int userDataDisposed, int currentNode) {
			// rowLenght counts bytes: generatorCache.Publish elements times a per-element factor.
			// Buffer.BlockCopy takes byte counts for both int and byte arrays.
			int rowLenght = this.generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(37684);

			if (typeof(T) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[][];

				Buffer.BlockCopy(data[info], PaneScopeAspectDesigner.HideSolution(37688), activeAddress, userDataDisposed, rowLenght);

				// The loop walks only the copied span, from userDataDisposed up to
				// userDataDisposed plus rowLenght, so the rest of the caller's buffer is left as
				// it was.
				for (int i = userDataDisposed; i < rowLenght + userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(37716)) {
					var temp = activeAddress[i];
					activeAddress[i] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37692)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37696)] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37700)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37704)] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37708)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37712)] = temp;
				}
			} else {
				var data = this.RemoveToolbar as int[][];

				Buffer.BlockCopy(data[info], PaneScopeAspectDesigner.HideSolution(37720), activeAddress, userDataDisposed, rowLenght);

				for (int i = userDataDisposed; i < rowLenght + userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(37732)) {
					var temp = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37724)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37728)] = activeAddress[i];
					activeAddress[i] = temp;
				}
			}
		}
	}
}
