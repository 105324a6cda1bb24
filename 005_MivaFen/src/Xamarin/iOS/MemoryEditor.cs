/*
 * Reads a record laid out like IconDictionary's, except that the column count is kept in
 * parentCaption, exposed through EditAssembly, and comes before the ViewDictionary offset. The two
 * RegistryOptions offsets, the ViewDictionary offset and the matrix offset all count from the
 * record start, and a zero offset leaves its field null. Each matrix cell is read through an
 * offset from the matrix's own start, and ViewAction returns a cell by row and column.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class MemoryEditor : StubContext
	{
		protected ushort managerList;

		private RegistryOptions rootUrl;

		private RegistryOptions lineHandle;

		private int parentCaption;

		private ResourceSite[] activeValues;

		private PaneService[][] lockLength;

		internal ushort PrintDatabase {
			get { return this.managerList; }
			set { this.managerList = value; }
		}

		internal RegistryOptions CloseDomain {
			get { return this.rootUrl; }
		}

		internal RegistryOptions RemoveConfig {
			get { return this.lineHandle; }
		}

		internal int EditAssembly {
			get { return this.parentCaption; }
		}

		internal ResourceSite[] CleanContext {
			get { return this.activeValues; }
		}

		internal PaneService[][] SaveNetwork {
			get { return this.lockLength; }
		}

		internal static MemoryEditor AttachView (Stream sessionCount)
		{
			long num = sessionCount.Position;
			MemoryEditor memoryEditor = new MemoryEditor();

			memoryEditor.managerList = (ushort)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			ushort num2 = (ushort)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			ushort num3 = (ushort)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			// The column count for the matrix; a count of 0 gives rows with no cells.
			memoryEditor.parentCaption = (int)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			ushort num4 = (ushort)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			ushort num5 = OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
			if (num2 > 0) {
				long offset = sessionCount.Seek (num + (long)num2, SeekOrigin.Begin);
				memoryEditor.rootUrl = RegistryOptions.AttachView (sessionCount);
			}
			if (num3 > 0) {
				long offset2 = sessionCount.Seek (num + (long)num3, SeekOrigin.Begin);
				memoryEditor.lineHandle = RegistryOptions.AttachView (sessionCount);
			}
			if (num4 > 0) {
				long offset3 = sessionCount.Seek (num + (long)num4, SeekOrigin.Begin);
				memoryEditor.activeValues = ViewDictionary.AttachView (sessionCount);
			}
			if (num5 > 0) {
				long offset4 = sessionCount.Seek (num + (long)num5, SeekOrigin.Begin);
				ushort num6 = (ushort)OtfTable.ClearAssistant (sessionCount, ref memoryEditor.isValid);
				// Offsets are stored row by row, parentCaption per row: with 4 columns, row 2
				// column 1 is entry 9.
				ushort[] array = new ushort[(int)num6 * memoryEditor.parentCaption];
				OtfTable.ListToolbar (sessionCount, array, ref memoryEditor.isValid);
				memoryEditor.lockLength = new PaneService[(int)num6][];
				for (int i = 0; i < (int)num6; i++) {
					memoryEditor.lockLength [i] = new PaneService[memoryEditor.parentCaption];
					for (int j = 0; j < memoryEditor.parentCaption; j++) {
						if (array [i * memoryEditor.parentCaption + j] != 0) {
							// Cell offsets are added to the matrix start, num plus num5; a zero
							// entry leaves the cell null.
							long offset5 = sessionCount.Seek (num + (long)num5 + (long)array [i * memoryEditor.parentCaption + j], SeekOrigin.Begin);
							memoryEditor.lockLength [i] [j] = PaneService.AttachView (sessionCount);
						}
					}
				}
			}
			return memoryEditor;
		}

		/// <summary>
		/// Returns null when the row is out of range or unfilled, or when the column exceeds the
		/// row's length.
		/// </summary>
		internal PaneService ViewAction (int sessionCount, int activePath)
		{
			PaneService result = null;
			if (sessionCount < this.lockLength.Length && this.lockLength [sessionCount] != null && activePath < this.lockLength [sessionCount].Length) {
				result = this.lockLength [sessionCount] [activePath];
			}
			return result;
		}

		/// <summary>
		/// Only rootUrl decides the result.
		/// </summary>
		internal override bool BatchBuildImage (int sessionCount)
		{
			return this.rootUrl.BatchBuildImage (sessionCount);
		}
		public override string ToString (){      return PaneToken.SplitClient (131636);   }
	}
}
