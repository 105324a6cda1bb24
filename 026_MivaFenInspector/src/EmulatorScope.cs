/*
 * Wraps a flat buffer of either byte or int elements behind the ConfigFactory members. At
 * construction it picks a Project for byte or a TemplateEventArgs for int as the backing object,
 * and rejects any other T. The backing object's array is cached in firstContainer and returned as
 * T[] through RemoveToolbar, so every DisposeActivator call re-reads it. Flag and region queries
 * go straight to the backing object. DisablePane and UpdateIcon read rows out of the cached array
 * and, for int elements, reorder bytes within each step before handing them on.
 */
using System;
using System.IO;

namespace MivaFen.Inspector {
	public class EmulatorScope<T>: ConfigFactory where T: struct {
		/// <summary>
		/// Typed as object so one field can hold either a byte[] or an int[]. RemoveToolbar casts
		/// it back with as, which yields null if the array is not a T[].
		/// </summary>
		object firstContainer;

		public EmulatorScope(int firstContainer, int activeAddress): this(PaneScopeAspectDesigner.HideSolution(40652), PaneScopeAspectDesigner.HideSolution(40656), firstContainer, activeAddress) { }

		public EmulatorScope(): this(PaneScopeAspectDesigner.HideSolution(40660), PaneScopeAspectDesigner.HideSolution(40664), PaneScopeAspectDesigner.HideSolution(40668), PaneScopeAspectDesigner.HideSolution(40672)) { }

		/// <summary>
		/// Forwards the four ints with a null array to the main constructor, where they become its
		/// last four arguments.
		/// </summary>
		internal EmulatorScope(int firstContainer, int activeAddress, int userDataDisposed, int currentNode): this((T[])null, firstContainer, activeAddress, userDataDisposed, currentNode) { }

		/// <summary>
		/// T is checked at run time because the struct constraint admits any value type. The
		/// backing object is built first, so its FindQueue and CheckDisk can be copied into
		/// addressMap and previousContainer. The last two ints are then kept in timer and
		/// managerInstance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal EmulatorScope(T[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet) {
			handler = PaneScopeAspectDesigner.HideSolution(40676) != 0;
			if (typeof(T) == typeof(byte)) {
				valuesPosition = new Project(activeAddress, userDataDisposed, currentNode, addressSet);
				this.firstContainer = (valuesPosition as Project).RemoveToolbar;
			} else if (typeof(T) == typeof(int)) {
				int[] e = firstContainer as int[];
				valuesPosition = new TemplateEventArgs(e, activeAddress, userDataDisposed, currentNode, addressSet);
				this.firstContainer = (valuesPosition as TemplateEventArgs).RemoveToolbar;
			} else {
				// Any T other than byte or int stops here, before addressMap, previousContainer,
				// timer or managerInstance are set.
				throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34036));
			}

			addressMap = valuesPosition.FindQueue;
			previousContainer = valuesPosition.CheckDisk;
			timer = currentNode;
			managerInstance = addressSet;
		}

		public T[] RemoveToolbar => firstContainer as T[];

		internal override bool CleanPage {
			// Reads and writes pass straight through, so this object and the backing object always
			// report the same flag.
			get => valuesPosition.CleanPage;

			set => valuesPosition.CleanPage = value;
		}

		/// <summary>
		/// timer and managerInstance take the third and fourth ints, the same positions the
		/// constructor uses. The backing object is resized first and its array cached again
		/// afterwards, so RemoveToolbar reflects whatever array the backing object now holds.
		/// </summary>
		internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) {
			timer = userDataDisposed;
			managerInstance = currentNode;
			valuesPosition.DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);

			if (typeof(T) == typeof(byte)) {
				this.firstContainer = (valuesPosition as Project).RemoveToolbar;
			} else if (typeof(T) == typeof(int)) {
				this.firstContainer = (valuesPosition as TemplateEventArgs).RemoveToolbar;
			}
		}

		/// <summary>
		/// Delegated unchanged to the backing object.
		/// </summary>
		internal override ControlScope ExitReference() => valuesPosition.ExitReference();

		internal override bool EditStub(int firstContainer, int activeAddress) => valuesPosition.EditStub(firstContainer, activeAddress);

		internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed) {
			// length is the byte size of one row: the Publish width times a per-element byte
			// factor. count rows of that size are written.
			int d = generatorCache.Publish, count = generatorCache.ReduceAspect, length = d * PaneScopeAspectDesigner.HideSolution(40564);

			if (typeof(T) == typeof(byte)) {
				// Byte storage is one contiguous array, so all rows go out in a single Write of
				// length * count bytes.
				byte[] b = RemoveToolbar as byte[];
				firstContainer.Write(b, PaneScopeAspectDesigner.HideSolution(40568), length * count);
			} else {
				// A single scratch row is reused for every row. Buffer.BlockCopy offsets count
				// bytes, not ints, so row ai starts at byte ai * length; with length 40, row 3
				// starts at byte 120.
				byte[] temp = new byte[length];
				int[] b = RemoveToolbar as int[];

				for (int ai = PaneScopeAspectDesigner.HideSolution(40572); ai < count; ai += PaneScopeAspectDesigner.HideSolution(40616)) {
					Buffer.BlockCopy(b, ai * length, temp, PaneScopeAspectDesigner.HideSolution(40576), length);

					// Reorders bytes within each element-sized step of the scratch copy. The int
					// array itself is left untouched before the row is written.
					for (int bi = PaneScopeAspectDesigner.HideSolution(40580); bi < temp.Length; bi += PaneScopeAspectDesigner.HideSolution(40608)) {
						byte t = temp[bi + PaneScopeAspectDesigner.HideSolution(40584)];
						temp[bi + PaneScopeAspectDesigner.HideSolution(40588)] = temp[bi];
						temp[bi] = t;
						t = temp[bi + PaneScopeAspectDesigner.HideSolution(40592)];
						temp[bi + PaneScopeAspectDesigner.HideSolution(40596)] = temp[bi + PaneScopeAspectDesigner.HideSolution(40600)];
						temp[bi + PaneScopeAspectDesigner.HideSolution(40604)] = t;
					}

					firstContainer.Write(temp, PaneScopeAspectDesigner.HideSolution(40612), length);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode) {
			// Copies the row chosen by firstContainer into the caller's buffer, starting at offset
			// userDataDisposed. The buffer needs room for length bytes from that offset.
			int length = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(40620);

			if (typeof(T) == typeof(byte)) {
				byte[] b = RemoveToolbar as byte[];
				Buffer.BlockCopy(b, firstContainer * length, activeAddress, userDataDisposed, length);
			} else {
				int[] b = RemoveToolbar as int[];
				Buffer.BlockCopy(b, firstContainer * length, activeAddress, userDataDisposed, length);

				// For int storage the reordering runs only over the copied destination range, so
				// the stored array keeps its own byte order.
				for (int ai = userDataDisposed; ai < length + userDataDisposed; ai += PaneScopeAspectDesigner.HideSolution(40648)) {
					byte t = activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40624)];
					activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40628)] = activeAddress[ai];
					activeAddress[ai] = t;
					t = activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40632)];
					activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40636)] = activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40640)];
					activeAddress[ai + PaneScopeAspectDesigner.HideSolution(40644)] = t;
				}
			}
		}
	}
}
