/*
 * Keeps elements in one flat array and delegates storage and most queries to a backing object: a
 * TeltanexLoader when T0 is byte, a ContextCollection when T0 is int. Any other element type is
 * rejected in the constructor. The backing object's RemoveToolbar array is cached in
 * firstContainer, and DisposeActivator re-reads it after forwarding. DisablePane and UpdateIcon
 * address row i at offset i times the row length and reorder channel bytes on the copy.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	public class StubEditor <T0> : ConfigFactory where T0 : struct {
		/// <summary>
		/// Typed as object so one field serves both byte[] and int[]; RemoveToolbar casts it back
		/// to T0[].
		/// </summary>
		private object firstContainer;
	
		public StubEditor(int firstContainer, int activeAddress) : this(PaneScopeAspectDesigner.HideSolution(37912), PaneScopeAspectDesigner.HideSolution(37916), firstContainer, activeAddress) {
		
		}

		public StubEditor() : this(PaneScopeAspectDesigner.HideSolution(37920), PaneScopeAspectDesigner.HideSolution(37924), PaneScopeAspectDesigner.HideSolution(37928), PaneScopeAspectDesigner.HideSolution(37932)) {
		
		}

		internal StubEditor(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) : this(null, firstContainer, activeAddress, userDataDisposed, currentNode) {
		}
		

		/// <summary>
		/// The int branch passes the supplied array to ContextCollection, while the byte branch
		/// builds its TeltanexLoader from the dimensions alone. addressMap and previousContainer
		/// are read from the backing object, and the last two dimensions become timer and
		/// managerInstance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal StubEditor(T0[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet) {
			this.handler = PaneScopeAspectDesigner.HideSolution(37936) != 0;

			if (typeof(T0) == typeof(byte))
			{
				this.valuesPosition = new TeltanexLoader(activeAddress, userDataDisposed, currentNode, addressSet);
				this.firstContainer = (this.valuesPosition as TeltanexLoader).RemoveToolbar;
			}
			else if (typeof(T0) == typeof(int))
			{
				var data = firstContainer as int[];
				this.valuesPosition = new ContextCollection(data, activeAddress, userDataDisposed, currentNode, addressSet);
				this.firstContainer = (this.valuesPosition as ContextCollection).RemoveToolbar;
			}
			else
			{
				throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34036));
			}

			this.addressMap = this.valuesPosition.FindQueue;
			this.previousContainer = this.valuesPosition.CheckDisk;
			this.timer = currentNode;
			this.managerInstance = addressSet;
		}

		#region Public Properties

		public T0[] RemoveToolbar {
			get {
				return this.firstContainer as T0[];
			}
		}

		/// <summary>
		/// The flag lives on the backing object, so reads and writes here go straight to it.
		/// </summary>
		internal override bool CleanPage {
			get {
				return this.valuesPosition.CleanPage;
			}

			set {
				this.valuesPosition.CleanPage = value;
			}

		}

		#endregion

		/// <summary>
		/// timer and managerInstance take the third and fourth arguments, as in the constructor.
		/// The cached array is refreshed after forwarding so that RemoveToolbar returns the array
		/// the backing object exposes once the call is done.
		/// </summary>
		internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) {
			this.timer = userDataDisposed;
			this.managerInstance = currentNode;

			this.valuesPosition.DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);

			if (typeof(T0) == typeof(byte)) {
				this.firstContainer = (this.valuesPosition as TeltanexLoader).RemoveToolbar;
			}
			else if (typeof(T0) == typeof(int)) {
				this.firstContainer = (this.valuesPosition as ContextCollection).RemoveToolbar;
			}
		}

		internal override ControlScope ExitReference() {
			return this.valuesPosition.ExitReference();
		}

		internal override bool EditStub(int firstContainer, int activeAddress) {
			return this.valuesPosition.EditStub(firstContainer, activeAddress);
		}

		/// <summary>
		/// Rows are counted with generatorCache.ReduceAspect and located in the flat array at byte
		/// offset i times pixelsRowLenght. No stream offsets or lengths are recorded here.
		/// </summary>
		internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed) {
			int rowLenght = this.generatorCache.Publish;
			int colCount = this.generatorCache.ReduceAspect;
			int pixelsRowLenght = rowLenght* PaneScopeAspectDesigner.HideSolution(37784);
			var sequence = new byte[pixelsRowLenght];


			// Byte storage swaps two bytes per group and int storage rotates four, the reverse of
			// the pairing in MethodSettings.
			if (typeof(T0) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[];

				for (int i = PaneScopeAspectDesigner.HideSolution(37788); i < colCount; i += PaneScopeAspectDesigner.HideSolution(37816)) {
					Buffer.BlockCopy(data, i * pixelsRowLenght, sequence, PaneScopeAspectDesigner.HideSolution(37792), pixelsRowLenght);

					for (int j = PaneScopeAspectDesigner.HideSolution(37796); j < sequence.Length; j += PaneScopeAspectDesigner.HideSolution(37808)) {
						byte p = sequence[j + PaneScopeAspectDesigner.HideSolution(37800)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37804)] = sequence[j];
						sequence[j] = p;
					}

					firstContainer.Write(sequence, PaneScopeAspectDesigner.HideSolution(37812), pixelsRowLenght);
				}
			}
			else {
				var data = this.RemoveToolbar as int[];

				for (int i = PaneScopeAspectDesigner.HideSolution(37820); i < colCount; i += PaneScopeAspectDesigner.HideSolution(37864)) {
					Buffer.BlockCopy(data, i * pixelsRowLenght, sequence, PaneScopeAspectDesigner.HideSolution(37824), pixelsRowLenght);

					for (int j = PaneScopeAspectDesigner.HideSolution(37828); j < sequence.Length; j += PaneScopeAspectDesigner.HideSolution(37856)) {
						byte p = sequence[j];
						sequence[j] = sequence[j + PaneScopeAspectDesigner.HideSolution(37832)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37836)] = sequence[j + PaneScopeAspectDesigner.HideSolution(37840)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37844)] = sequence[j + PaneScopeAspectDesigner.HideSolution(37848)];
						sequence[j + PaneScopeAspectDesigner.HideSolution(37852)] = p;
					}

					firstContainer.Write(sequence, PaneScopeAspectDesigner.HideSolution(37860), pixelsRowLenght);
				}
			}
		}

		/// <summary>
		/// Copies row firstContainer from the flat array, starting at firstContainer times
		/// rowLenght, into activeAddress at userDataDisposed, then reorders only that span.
		/// rowLenght is a byte count for both element types because Buffer.BlockCopy measures in
		/// bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode) {
			int rowLenght = this.generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(37868);

			if (typeof(T0) == typeof(byte)) {
				var data = this.RemoveToolbar as byte[];

				Buffer.BlockCopy(data, firstContainer * rowLenght, activeAddress, userDataDisposed, rowLenght);

				for (int i = userDataDisposed; i < rowLenght + userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(37880)) {
					var temp = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37872)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37876)] = activeAddress[i];
					activeAddress[i] = temp;
				}

			}
			else {
				var data = this.RemoveToolbar as int[];

				Buffer.BlockCopy(data, firstContainer * rowLenght, activeAddress, userDataDisposed, rowLenght);

				for (int i = userDataDisposed; i < rowLenght + userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(37908)) {
					var temp = activeAddress[i];
					activeAddress[i] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37884)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37888)] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37892)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37896)] = activeAddress[i + PaneScopeAspectDesigner.HideSolution(37900)];
					activeAddress[i + PaneScopeAspectDesigner.HideSolution(37904)] = temp;
				}
			}
		}
	}
}
