/*
 * Reads a record whose header gives offsets to two RegistryOptions tables, a ViewDictionary array
 * and a matrix, plus a column count num4. Each offset counts from the record start, and a zero
 * offset leaves its field null. The matrix holds a row count followed by rows times columns
 * offsets, each counting from the matrix start. RemoveGroup later looks cells up by row and
 * column.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class IconDictionary : StubContext
	{
		protected ushort managerList;

		private RegistryOptions previousUri;

		private RegistryOptions lastVersion;

		private ResourceSite[] previousSyncObject;

		private PaneService[][] valuesMap;

		internal ushort PrintDatabase {
			get { return this.managerList; }
			set { this.managerList = value; }
		}

		internal RegistryOptions UnregisterMenuItem {
			get { return this.previousUri; }
		}

		internal RegistryOptions AddDomain {
			get { return this.lastVersion; }
		}

		internal ResourceSite[] UncheckToolbox {
			get { return this.previousSyncObject; }
		}

		internal PaneService[][] InsertConnection {
			get { return this.valuesMap; }
		}

		internal static IconDictionary AttachView (Stream sessionCount)
		{
			long num = sessionCount.Position;
			IconDictionary iconDictionary = new IconDictionary();
			iconDictionary.managerList = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			ushort num2 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			ushort num3 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			ushort num4 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			ushort num5 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			ushort num6 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
			if (num2 > 0) {
				long offset = sessionCount.Seek (num + (long)num2, SeekOrigin.Begin);
				iconDictionary.previousUri = RegistryOptions.AttachView (sessionCount);
			}
			if (num3 > 0) {
				long offset2 = sessionCount.Seek (num + (long)num3, SeekOrigin.Begin);
				iconDictionary.lastVersion = RegistryOptions.AttachView (sessionCount);
			}
			if (num5 > 0) {
				long offset3 = sessionCount.Seek (num + (long)num5, SeekOrigin.Begin);
				iconDictionary.previousSyncObject = ViewDictionary.AttachView (sessionCount);
			}
			if (num6 > 0) {
				long offset4 = sessionCount.Seek (num + (long)num6, SeekOrigin.Begin);
				ushort num7 = (ushort)OtfTable.ClearAssistant (sessionCount, ref iconDictionary.isValid);
				// The offsets are stored row by row: with num4 = 3, row 1 column 2 is array[5].
				ushort[] array = new ushort[(int)num7 * num4];
				OtfTable.ListToolbar (sessionCount, array, ref iconDictionary.isValid);
				iconDictionary.valuesMap = new PaneService[(int)num7][];
				for (int i = 0; i < (int)num7; i++) {
					iconDictionary.valuesMap [i] = new PaneService[(int)num4];
					for (int j = 0; j < (int)num4; j++) {
						// A zero entry leaves the cell null, and RemoveGroup returns it as is.
						if (array [i * (int)num4 + j] != 0) {
							// Matrix cells add their offset to the matrix start, num plus num6,
							// not to the record start.
							long offset5 = sessionCount.Seek (num + (long)num6 + (long)array [i * (int)num4 + j], SeekOrigin.Begin);
							iconDictionary.valuesMap [i] [j] = PaneService.AttachView (sessionCount);
						}
					}
				}
			}
			return iconDictionary;
		}

		/// <summary>
		/// Returns null when the row is past the end, the row was never filled, or the column is
		/// past the row's length.
		/// </summary>
		internal PaneService RemoveGroup (int sessionCount, int activePath)
		{
			PaneService result = null;
			if (sessionCount < this.valuesMap.Length && this.valuesMap [sessionCount] != null && activePath < this.valuesMap [sessionCount].Length) {
				result = this.valuesMap [sessionCount] [activePath];
			}
			return result;
		}

		/// <summary>
		/// Only the first RegistryOptions table decides the result.
		/// </summary>
		internal override bool BatchBuildImage (int sessionCount)
		{
			return this.previousUri.BatchBuildImage (sessionCount);
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131810);
		}
	}
}
